/*
 * Turns this object to face the main camera each frame, skipping any frame where a reference in
 * the chain is null.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour
{
   void Update()
    {
        if(Game.instance != null && Game.instance.cameras != null && Game.instance.cameras.mainCamera != null)
        {
            gameObject.transform.LookAt(Game.instance.cameras.mainCamera.transform);
        }
        
    }
}
