/*
 * Spins this object around its up axis every physics step, then after _time seconds activates
 * nextObj, if set, and deactivates itself.
 */
using UnityEngine;

public class ActivatingDemo01 : MonoBehaviour
{
    public GameObject nextObj;
    public float _time = 8f;

    private void Start()
    {
        Invoke("ShowNext", _time);
    }

    private void ShowNext()
    {
        if(nextObj!= null)
        {
            nextObj.SetActive(true);
        }
        gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        transform.Rotate(Vector3.up * 1);
    }
}
