/*
 * When enabled, including in the editor, sets the camera's field of view from
 * Utils.CheckAspectRatio. 4:3 uses fov_IPAD, 16:9 uses fov_16_9_MOBILE and any other ratio uses
 * fov_16_10_MOBILE.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class CameraAspectFixer : MonoBehaviour
{
    public float fov_IPAD = 55.0f;
    public float fov_16_9;
    public float fov_16_9_MOBILE = 55f;
    public float fov_4_3;
    public float fov_16_10;
    public float fov_16_10_MOBILE = 55f;

    Camera cam;
    EAspectRatio currentAspectRatio;
    /// <summary>
    /// Runs only on enable, so a later change of aspect ratio takes effect only after the component
    /// is enabled again.
    /// </summary>
    void OnEnable()
    {
        if (cam == null)
            cam = GetComponent<Camera>();

        currentAspectRatio = Utils.CheckAspectRatio();
        if (cam != null)
        {
            if (currentAspectRatio == EAspectRatio.AR_4_3)
            {
                cam.fieldOfView = fov_IPAD;
            }
            else if (currentAspectRatio == EAspectRatio.AR_16_9)
            {
                cam.fieldOfView = fov_16_9_MOBILE;
            }
            else
            {
                cam.fieldOfView = fov_16_10_MOBILE;
            }
        }
    }
}
