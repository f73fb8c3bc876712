/*
 * Moves the object each frame along a direction fixed once in Start, scaled by speed, and
 * optionally shifts it by gravity too.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
    public float speed = 30.0f;
    public Vector3 baseDir = Vector3.zero;
    public Vector3 axis = Vector3.forward;
    public bool gravity;

    private Vector3 dir;

    void Start()
    {
        // Components are drawn from 0–360 before normalizing, so none is negative; scaling by the
        // default axis (0,0,1) keeps only z, a value between 0 and 1.
        dir = new Vector3(Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f), Random.Range(0.0f, 360.0f)).normalized;
        dir.Scale(axis);
        dir += baseDir;
    }

    void Update()
    {
        transform.Translate(dir * speed * Time.deltaTime);
        if (gravity)
        {
            // Gravity is applied as a fixed offset per frame, not as a velocity that builds up.
            transform.Translate(Physics.gravity * Time.deltaTime);
        }
    }
}
