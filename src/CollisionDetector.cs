/*
 * Shows the detect label at this object's position when a collider named "entrador" enters its
 * trigger, and hides it when that collider leaves.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour
{
    public CanvasLookAtCam detect;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        if(other.name == "entrador") {
          detect.setPosition(transform.position);
        }
        
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.name == "entrador") {
          detect.Hide();
        }
    }
}
