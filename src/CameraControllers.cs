/*
 * Switches between the main camera and one active alternative camera, recording the camera left
 * behind as PreviousCamera. A null ActiveCamera means the main camera is in use, and
 * GetActiveCamera maps that case to mainCamera. MoveCameraTo tweens a camera and calls back when
 * the move ends.
 */
using UnityEngine;
using UnityEngine.Events;

public class CameraControllers : MonoBehaviour
{
    public Camera           mainCamera;
    public Camera           closetCamera;
	public Camera           PreviousCamera;
	public Camera           ActiveCamera;
    private bool _isMovingCamera = false;
    private UnityAction _moveCameraCallback;

    public void SetCamera(Camera cam)
	{
        SetCamera(cam, true);
	}

    /// <summary>
    /// Choosing the camera that is already active returns early, without any change or cursor
    /// reset. Coming from the main view, PreviousCamera becomes mainCamera. The main camera is
    /// always turned off before cam is activated, and the cursor is reset to normal.
    /// </summary>
    public void SetCamera(Camera cam, bool SetPrev)
    {
        if (ActiveCamera != null)
        {
            if (ActiveCamera == cam)
                return;

            ActiveCamera.gameObject.SetActive(false);
            if(SetPrev)
                PreviousCamera = ActiveCamera;
        }
        else
        {
            if (SetPrev)
                PreviousCamera = mainCamera;
        }
        mainCamera.gameObject.SetActive(false);
        ActiveCamera = cam;
        ActiveCamera.gameObject.SetActive(true);
        GameCursor.instance.SetCursor(GameCursor.CursorType.NORMAL);
    }

    public void SetMainCamera()
    {
        SetMainCamera(true);
    }

    /// <summary>
    /// Turns off the alternative camera, clears ActiveCamera to null and activates the main camera.
    /// </summary>
    public void SetMainCamera(bool setPrev)
    {
        if (ActiveCamera != null)
        {
            ActiveCamera.gameObject.SetActive(false);
            if(setPrev)
                PreviousCamera = ActiveCamera;
            ActiveCamera = null;

        }
        mainCamera.gameObject.SetActive(true);
    }

    public Camera GetActiveCamera()
    {
        if (ActiveCamera == null)
            return mainCamera;
        return ActiveCamera;
    }

    public bool IsMovingCamera
    {
        get { return _isMovingCamera; }
    }

    /// <summary>
    /// MoveTo calls MoveCameraCallback on this object when the move completes, and the rotation
    /// runs as a separate tween with the same duration. A new call replaces any pending callback.
    /// </summary>
    public void MoveCameraTo(Camera movingCamera, Vector3 destPosition,Vector3 destRotationEuler, float duration, UnityAction callback)
    {
        _moveCameraCallback = callback;
        _isMovingCamera = true;
        iTween.MoveTo(movingCamera.gameObject, iTween.Hash("position", destPosition, "time", duration, 
            "oncompletetarget", gameObject, "oncomplete", "MoveCameraCallback"));
        iTween.RotateTo(movingCamera.gameObject, destRotationEuler, duration);
    }

    private void MoveCameraCallback()
    {
        _isMovingCamera = false;
        if (_moveCameraCallback != null)
            _moveCameraCallback();
    }
}
