/*
 * Hides a hover panel once the mouse leaves the parent rectangle. Awake takes the UI camera and
 * hover container from UIController when it exists, and otherwise from the HoverContainer
 * singleton. While open, Update polls isInRect and calls HideHover after a short grace period.
 */
using UnityEngine;

public class Hover : MonoBehaviour {
    public bool InFrontOfEverything;
    public float ShowDelay = 0.2f;

    private Transform parent;
    
    private GameObject myObject;

    private RectTransform parentRT;

    private bool isOpen;
    
    private Vector3 boxPos;
    private Vector2 boxSize;
    private float timeCount;
	Transform hoverContainer;
	Camera cameraui;

	public void Awake()
	{
		myObject = gameObject;

		if (UIController.instance == null) {
			cameraui = HoverContainer.Instance.theCamera;
			hoverContainer = HoverContainer.Instance.transform;
		}
		else {
			cameraui = UIController.instance.uiCamera;
			hoverContainer = UIController.instance.HoverContainer;
		}
	}

	void Update () {
		if (isOpen) {
			bool res = isInRect();
			if (!res)
				if (timeCount + 0.15f < Time.timeSinceLevelLoad) {
					HideHover();
				}
		}
	}

    public void ShowHover()
    {
        
    }

    private void ShowHoverDelay()
    {

    }

    public void HideHover()
    {
        // Cancels a pending delayed show, so a hide is not followed by a late show.
        CancelInvoke("ShowHoverDelay");

        if (InFrontOfEverything)
        {
            // Passing true keeps the panel's world position when it moves back under parent.
            transform.SetParent(parent, true);
        }

        if (myObject.activeSelf)
        {
            myObject.SetActive(false);
        }
        
        isOpen = false;
    }

    public bool isInRect()
    {
        Vector2 posBox;

		// Converts the mouse position into parentRT local space through the UI camera and tests it
		// against the rect. A failed conversion counts as outside.
		if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRT, Input.mousePosition, cameraui, out posBox))
        {
            if (parentRT.rect.Contains(posBox))
            {
                return true;
            }

        }

        return false;
    }
}
