/*
 * Turns the camera by rotation input from InputEventManager events, pivoting around the point
 * where the screen centre meets the y=0 ground plane, while holding it at the anchor offset
 * captured in Start.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour
{
    Plane ground;
    Vector3 screen_center;

    float speed = 100f;
    float x, y;

    public Transform anchor;
    Vector3 offset;

    void OnEnable() {
      InputEventManager.OnCameraRotate += OnCameraRotate;
    }

    void OnDisable()
    {
      InputEventManager.OnCameraRotate -= OnCameraRotate;
    }

    /// <summary>
    /// The latest input is kept and reapplied every frame until the next event replaces it.
    /// </summary>
    void OnCameraRotate(float rx, float ry) {
      x = rx;
      y = ry;
    }

    void Start()
    {
      ground = new Plane(Vector3.up, Vector3.zero);
      screen_center = new Vector3( Screen.width /2, Screen.height /2, 0 );
      offset = this.transform.position - anchor.position;
    }

    public Vector3 getHitPoint(Vector3 pos) {
        var ray = Camera.main.ScreenPointToRay(pos);

        float distance = 0;
        if(ground.Raycast(ray, out distance)) {
          return ray.GetPoint(distance);
        }
        return Vector3.up;
    }

    // Update is called once per frame
    void Update()
    {
      Vector3 hit = getHitPoint(screen_center);

      this.transform.RotateAround(hit, Vector3.up, x * Time.deltaTime*speed);
      this.transform.RotateAround(hit, this.transform.right, y * Time.deltaTime*speed);
      // Overwriting the position after both turns restores the anchor offset, so only the change
      // of orientation from RotateAround remains.
      this.transform.position = anchor.position + offset;
    }
}
