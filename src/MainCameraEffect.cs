/*
 * Sways the camera and a UI rect with the mouse. Update adds scaled mouse movement to an angle
 * offset, and LateUpdate clamps it, tilts rectMain and rebuilds the camera pose from the pose
 * saved in Start.
 */
using UnityEngine;

public class MainCameraEffect : MonoBehaviour
{
    public RectTransform rectMain = null;
    private Quaternion rotation;

    private Vector3 originalPosition;
    private Quaternion originalRotation;

    public float speed = 10.0f;
    public float maxX = 200.0f;
    public float maxY = 200.0f;
    Vector2 currentPos = Vector2.zero;
    // Use this for initialization
    void Start()
    {
        originalRotation = transform.rotation;
        originalPosition = transform.position;
    }
    private void Update()
    {
        // X is inverted. At speed 10, a mouse delta of 1 over a 0.02 s frame moves the offset by
        // -0.2 degrees.
        currentPos.x += Input.GetAxis("Mouse X") * speed * Time.deltaTime * -1;
        currentPos.y += Input.GetAxis("Mouse Y") * speed * Time.deltaTime;
    }
    // Update is called once per frame
    void LateUpdate()
    {
        currentPos.x = Mathf.Clamp(currentPos.x, -maxX, maxX);
        currentPos.y = Mathf.Clamp(currentPos.y, -maxY, maxY);

        rectMain.localRotation = Quaternion.Euler(-currentPos.y, -currentPos.x, rectMain.localRotation.z);

        // Restoring the saved pose before rotating makes the offset absolute, so rotations do not
        // compound from frame to frame.
        transform.position = originalPosition;
        transform.rotation = originalRotation;
        transform.RotateAround(transform.position, Vector3.up, currentPos.x);
        transform.RotateAround(transform.position, transform.right, currentPos.y);
    }
    private Vector3 RotatePointAroundPivot(Vector3 point, Vector3 pivot, Vector3 angles)
    {
        Vector3 dir = point - pivot; // get point direction relative to pivot
        dir = Quaternion.Euler(angles) * dir; // rotate it
        point = dir + pivot; // calculate rotated point
        return point; // return it
    }

}
