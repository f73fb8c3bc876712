/*
 * Places a UI element over a world position by converting it to viewport coordinates and then to
 * CanvasRect-centred anchored coordinates, and tracks the follow transform each frame when it is
 * set.
 */
using UnityEngine;

public class CanvasLookAtCam : MonoBehaviour
{
    RectTransform trect;
    public Transform follow;
    public RectTransform CanvasRect;

    // Start is called before the first frame update
    void Start()
    {
        // If setPosition already ran before Start, the element is left visible instead of being
        // hidden.
        if (trect != null) return;
        trect = (RectTransform)transform;
        this.gameObject.SetActive(false);
    }

    public void setPosition(Vector3 pos) {
      if (trect == null) trect = (RectTransform)transform;
      Vector3 viewportPosition = Camera.main.WorldToViewportPoint(pos);
      // Viewport 0.75 on an 800-wide canvas gives 600 - 400 = 200 from the centre.
      Vector2 screenPoint = new Vector2(
        viewportPosition.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f,
        viewportPosition.y * CanvasRect.sizeDelta.y - CanvasRect.sizeDelta.y * 0.5f
      );
      trect.anchoredPosition = screenPoint;
      this.gameObject.SetActive(true);
    }

    public void Hide() {
      this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if(follow != null) {
          setPosition(follow.position + Vector3.up);
        }
    }
}
