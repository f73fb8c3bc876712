/*
 * Spins the object 100 degrees per second about local X and world Y.
 */
using UnityEngine;


public class Rotation : MonoBehaviour
{
    private void Update()
    {
        transform.Rotate(Vector3.right * Time.deltaTime * 100f);
        transform.Rotate(Vector3.up * Time.deltaTime * 100f, Space.World);
    }
}
