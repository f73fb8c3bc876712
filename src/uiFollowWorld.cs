using UnityEngine;

public class UIFollowWorld : MonoBehaviour {
    public Transform target;
    public Vector3 offset = Vector3.zero;

    void LateUpdate() {
        // Transform's bool conversion also treats a destroyed target as missing.
        if (!target) {
            return;
        }

        // World to screen point
        Vector3 targPoint = Game.instance.cameras.mainCamera.WorldToScreenPoint( target.position + offset );
        // Screen point to world point in UI local space
        Vector3 worldPoint;
        // Converts through the parent rect and the UI camera, so the anchored position matches the
        // parent's local space.
        RectTransformUtility.ScreenPointToWorldPointInRectangle( transform.parent as RectTransform, new Vector2( targPoint.x, targPoint.y ), UISpawner.myCamera, out worldPoint );
        // move it to the transform in local space
        ( transform as RectTransform ).anchoredPosition3D = transform.parent.InverseTransformPoint( worldPoint );
    }

}
