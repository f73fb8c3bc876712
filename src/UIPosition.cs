/*
 * Moves a UI element to a position chosen per aspect ratio while it is enabled, and restores it
 * when disabled. Awake records the starting anchored position and anchors of the RectTransform, or
 * the local position if there is none. OnEnable asks Utils.CheckAspectRatio which of the three
 * PositionValues sets applies, with any ratio other than 4:3 or 16:9 falling back to the 16:10
 * set. It applies that set's position and, optionally, a preset anchor. OnDisable puts back the
 * recorded position, and restores the anchors only when the applied set changed them.
 */
using UnityEngine;

[System.Serializable]
public class PositionValues
{
	/// <summary>
	/// When false, the anchors stay untouched and newAnchor is ignored.
	/// </summary>
	public bool changeAnchor = false;
	public Anchor newAnchor;
    public Vector2 newPosition = Vector2.zero;
}

public class UIPosition : MonoBehaviour
{
    [SerializeField]
    public PositionValues values_4_3;

    [SerializeField]
    public PositionValues values_16_9;

    [SerializeField]
    public PositionValues values_16_10;

    /// <summary>
    /// Captured once in Awake, so every disable restores the position the element had before its
    /// first enable.
    /// </summary>
    private Vector2 originalPosition;
    private RectTransform rectTransform;
    private Vector2 originalAnchorMax;
    private Vector2 originalAnchorMin;

    /// <summary>
    /// Copied from the chosen set on enable and read again on disable to decide whether the anchors
    /// need restoring.
    /// </summary>
    private bool changeAnchor = false;
    private Anchor newAnchor;
    private EAspectRatio currentAspectRatio;
    private Vector2 newPosition = Vector2.zero;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();

        if(rectTransform)
        {
            originalPosition = rectTransform.anchoredPosition;
            originalAnchorMax = rectTransform.anchorMax;
            originalAnchorMin = rectTransform.anchorMin;
        }
        else if(transform)
        {
            originalPosition = transform.localPosition;
        }
    }

    private void OnEnable()
    {
        if(rectTransform)
        {
            currentAspectRatio = Utils.CheckAspectRatio();

            if (currentAspectRatio == EAspectRatio.AR_4_3)
            {
                newPosition = values_4_3.newPosition;
                changeAnchor = values_4_3.changeAnchor;
                newAnchor = values_4_3.newAnchor;
            }
            else if (currentAspectRatio == EAspectRatio.AR_16_9)
            {
                newPosition = values_16_9.newPosition;
                changeAnchor = values_16_9.changeAnchor;
                newAnchor = values_16_9.newAnchor;

            }
            else
            {
                newPosition = values_16_10.newPosition;
                changeAnchor = values_16_10.changeAnchor;
                newAnchor = values_16_10.newAnchor;
            }

            // The position is set before the anchors change, so the same anchoredPosition value is
            // then measured from the new anchor point.
            rectTransform.anchoredPosition = newPosition;

            if(changeAnchor)
            {
                setAnchor();
            }
        }
        else if(transform)
        {
            // Without a RectTransform, only x and y of the local position change; z is kept and no
            // anchor is applied.
            currentAspectRatio = Utils.CheckAspectRatio();
            PositionValues values = currentAspectRatio == EAspectRatio.AR_4_3 ? values_4_3 : currentAspectRatio == EAspectRatio.AR_16_9 ? values_16_9 : values_16_10;
            newPosition = values.newPosition;
            transform.localPosition = new Vector3(newPosition.x, newPosition.y, transform.localPosition.z);
        }
    }

    private void OnDisable()
    {
        if(rectTransform)
        {
            rectTransform.anchoredPosition = originalPosition;
            if (changeAnchor)
            {
                rectTransform.anchorMax = originalAnchorMax;
                rectTransform.anchorMin = originalAnchorMin;
            }
        }
        else if(transform)
        {
            transform.localPosition = new Vector3(originalPosition.x, originalPosition.y, transform.localPosition.z);
        }
    }

    /// <summary>
    /// Maps each Anchor value to one point used for both min and max, so the element keeps a fixed
    /// size; TOP_RIGHT, for example, gives (1,1). Any value not listed leaves both at (0,0), the
    /// bottom-left corner.
    /// </summary>
    private void setAnchor()
    {
        Vector2 newMax = Vector2.zero;
        Vector2 newMin = Vector2.zero;

        if(newAnchor == Anchor.BOTTOM_CENTER)
        {
            newMax = new Vector2(0.5f, 0);
            newMin = new Vector2(0.5f, 0);
        }
        else if (newAnchor == Anchor.BOTTOM_LEFT)
        {
            newMax = new Vector2(0, 0);
            newMin = new Vector2(0, 0);
        }
        else if (newAnchor == Anchor.BOTTOM_RIGHT)
        {
            newMax = new Vector2(1, 0);
            newMin = new Vector2(1, 0);
        }
        else if (newAnchor == Anchor.CENTER)
        {
            newMax = new Vector2(0.5f, 0.5f);
            newMin = new Vector2(0.5f, 0.5f);
        }
        else if (newAnchor == Anchor.CENTER_LEFT)
        {
            newMax = new Vector2(0, 0.5f);
            newMin = new Vector2(0, 0.5f);
        }
        else if (newAnchor == Anchor.CENTER_RIGHT)
        {
            newMax = new Vector2(1, 0.5f);
            newMin = new Vector2(1, 0.5f);
        }
        else if (newAnchor == Anchor.TOP_CENTER)
        {
            newMax = new Vector2(0.5f, 1);
            newMin = new Vector2(0.5f, 1);
        }
        else if (newAnchor == Anchor.TOP_LEFT)
        {
            newMax = new Vector2(0, 1);
            newMin = new Vector2(0, 1);
        }
        else if (newAnchor == Anchor.TOP_RIGHT)
        {
            newMax = new Vector2(1, 1);
            newMin = new Vector2(1, 1);
        }

        rectTransform.anchorMax = newMax;
        rectTransform.anchorMin = newMin;
    }
}
