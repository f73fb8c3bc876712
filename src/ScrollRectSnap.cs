/*
 * Snaps a horizontal ScrollRect of card-like children so that one card sits centred, and scales,
 * sorts and fades the cards by their distance from it. Init must be called from outside, since
 * Start is empty: it pads the layout, records in _positions the container x at which each active
 * child is centred, then calls UpdateContent to gather each child's Canvas and AlphaUIComponent
 * and jump to StartingScreen. Drag end, clicks and the arrow buttons each choose a target index,
 * stored in lastTargetIndex, and set _lerp_target. Update then eases the container toward that
 * target and rescales the cards. _positions, lElements and alphaElements are all read with the
 * same index counter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ScrollRectSnap : MonoBehaviour
{
    /// <summary>
    /// Number of active children, recounted in Init and used as the divisor for normalized
    /// positions.
    /// </summary>
    private int Screens = 1;

    [Tooltip("the container the screens or pages belong to")]
    public RectTransform ScreensContainer;

    /// <summary>
    /// Used as a zero-based index: UpdateContent clamps it to 0..Screens-1, and FindClosestFrom and
    /// the arrow buttons overwrite it with the current target.
    /// </summary>
    [Tooltip("which screen or page to start on (starting at 1 for you designers)")]
    public int StartingScreen;

	/// <summary>
	/// Card width, used both for the layout padding in Init and for the sortingOrder steps in
	/// UpdateElementsSize.
	/// </summary>
	public float boxWidth = 300f;
	/// <summary>
	/// Scale at distance 0, reduced by resizeBoxDecrease for every resizeBoxDistance of offset.
	/// With the defaults, an offset of 550 gives 1.6 and 1100 gives 1.4.
	/// </summary>
	public float resizeBoxPercentage = 1.8f;
	public float resizeBoxDecrease = 0.2f;
	/// <summary>
	/// Three times this value is the cutoff past which a card's Canvas is disabled and its scale is
	/// reset to 1 (1650 with the defaults).
	/// </summary>
	public float resizeBoxDistance = 550f;

	public List<Canvas> lElements;
	/// <summary>
	/// Container localPosition.x at which each active child is centred, in child order.
	/// </summary>
	public List<float> _positions;
	/// <summary>
	/// Scratch vector reused by Update so the x component can be changed and written back.
	/// </summary>
	private Vector3 vAux = Vector3.zero;
	public List<AlphaUIComponent> alphaElements;

    private ScrollRect _scroll_rect;
    private RectTransform myRect;
    private float _lerp_target;
    private bool _lerp;

	/// <summary>
	/// Index of the targeted card, shared by FindClosestFrom, the arrow buttons, DragEnd, Onclick
	/// and UpdateShowDownBoxes.
	/// </summary>
	private int lastTargetIndex = 0;
	/// <summary>
	/// While true (the first 1.5 s after Init), UpdateElementsSize still scales cards but never
	/// re-enables a disabled Canvas.
	/// </summary>
	private bool firstSeconds = true;

    private void Start()
    {
    }

    public void Init()
    {
        myRect = this.gameObject.GetComponent<RectTransform>();
        _scroll_rect = this.gameObject.GetComponent<ScrollRect>();
        // Without inertia, content stops on release, so ScrollRect velocity cannot keep moving it
        // while Update lerps the position.
        _scroll_rect.inertia = false;
        _lerp = false;
        if (_scroll_rect.horizontal)
        {
            HorizontalLayoutGroup horizontalLayoutGroup = ScreensContainer.GetComponent<HorizontalLayoutGroup>();
            if (horizontalLayoutGroup != null)
            {
				// Half the viewport minus half a card on each side lets the first and last card
				// reach the centre. For example, a width of 1080 and a boxWidth of 300 give 390.
				horizontalLayoutGroup.padding.left = (int)(myRect.rect.width / 2f - boxWidth / 2f);
				horizontalLayoutGroup.padding.right = (int)(myRect.rect.width / 2f - boxWidth / 2f);
            }
        }

		_positions = new List<float>();
        // Active children are counted before sampling, because the normalized position of each
        // card needs Screens - 1. For example, 5 cards sample at 0, 0.25, 0.5, 0.75 and 1.
        Screens = 0;
        foreach (Transform screen_transform in ScreensContainer)
        {
            if (screen_transform.gameObject.activeSelf)
            {
                Screens++;
            }
        }

        int index = 0;
        foreach (Transform screen_transform in ScreensContainer)
        {
            if (screen_transform.gameObject.activeSelf)
            {
                // Each card's rest position is found by setting the normalized scroll and reading
                // back the container x. With a single active card the position is 0.
                _scroll_rect.horizontalNormalizedPosition = Screens > 1 ? (float)(index) / (float)(Screens - 1) : 0f;
                _positions.Add(ScreensContainer.localPosition.x);
                index++;
            }
        }

        UpdateContent();

        // The method is called by name after 1.5 s, which ends the firstSeconds window.
        Invoke("EndFirstSeconds", 1.5f);
    }

    void EndFirstSeconds()
    {
        firstSeconds = false;
    }

    /// <summary>
    /// Rebuilds the component lists from the active children and jumps straight to StartingScreen
    /// without easing. It returns early until Init has set _scroll_rect.
    /// </summary>
    public void UpdateContent()
    {
        if (_scroll_rect == null)
        {
            return;
        }

        lElements = new List<Canvas>();
        alphaElements = new List<AlphaUIComponent>();

        Canvas lElement;
        AlphaUIComponent alphaElement;
        foreach (Transform screen_transform in ScreensContainer)
        {
            if (screen_transform.gameObject.activeSelf)
            {
                lElement = screen_transform.GetComponent<Canvas>();
                if (lElement != null)
                {
                    lElements.Add(lElement);
                }
                alphaElement = screen_transform.GetComponent<AlphaUIComponent>();
                if (alphaElement != null)
                {
                    alphaElements.Add(alphaElement);
                }
            }
        }

        // With no active children, Clamp(x, 0, -1) yields -1 for any x of 0 or more, which
        // UpdateShowDownBoxes' range check then ignores.
        StartingScreen = Mathf.Clamp(StartingScreen, 0, Screens - 1);
        _scroll_rect.horizontalNormalizedPosition = Screens > 1 ? (float)(StartingScreen) / (float)(Screens - 1) : 0f;
        lastTargetIndex = StartingScreen;

        UpdateElementsSize();
        UpdateShowDownBoxes();
    }

    /// <summary>
    /// Eases the container x toward _lerp_target with a factor of 10 * deltaTime (about 0.17 of the
    /// remaining gap per frame at 60 fps). It stops once within 0.001.
    /// </summary>
    void Update()
    {
        if (_lerp)
        {
            vAux = ScreensContainer.localPosition;
            vAux.x = Mathf.Lerp(ScreensContainer.localPosition.x, _lerp_target, 10.0f * Time.deltaTime);
            ScreensContainer.localPosition = vAux;
            if (Mathf.Abs(ScreensContainer.localPosition.x - _lerp_target) < 0.001f)
            {
                _lerp = false;
            }
            UpdateElementsSize();
        }
    }

	/// <summary>
	/// For each card, posAbs is the distance between its rest position and the current container x,
	/// and it drives scale, sortingOrder and alpha.
	/// </summary>
	public void UpdateElementsSize()
    {
        float containerPos = ScreensContainer.localPosition.x;

		int index = 0;
		Transform lTransform;
		Vector3 lScale;
		float resizeMax = resizeBoxDistance * 3;
		float sizePercentage = 1;

		foreach (Canvas lElement in lElements)
		{
			// A null Canvas is skipped without advancing index.
			if (lElement == null)
            {
				continue;
			}

			if (index >= _positions.Count) {
				break ;
			}
			
			float hijaPos = _positions[index];
			float posAbs = Mathf.Abs(hijaPos - containerPos);

            if (resizeMax <= posAbs)
            {
                // The Canvas is disabled and its scale reset only once, on the frame it first
                // moves out of range.
                if (lElement.enabled)
                {
                    lElement.enabled = false;
                    lElement.transform.localScale = Vector3.one;
                }
            }
            else {
                if (!lElement.enabled && !firstSeconds)
                {
                    lElement.enabled = true;
                }

				lTransform = lElement.transform;
				lScale = lElement.transform.localScale;
				sizePercentage = resizeBoxPercentage - resizeBoxDecrease*(posAbs/resizeBoxDistance);
				lScale.x = sizePercentage;
				lScale.y = sizePercentage;
				lTransform.localScale = lScale;

				// Draw order drops one step every half card width. With boxWidth 300, posAbs 0
				// gives 5, 150 gives 4 and 300 gives 3.
				lElement.sortingOrder = 5 - (int)Mathf.Floor(posAbs * 2 / boxWidth);
				if (alphaElements.Count > index)
				{
					AlphaUIComponent aElement = alphaElements[index];
					// Alpha stays 1 until posAbs reaches three quarters of resizeMax (1237.5 with
					// the defaults), then falls linearly to 0 at 1650.
					aElement.ApplyAlpha(Mathf.Clamp(4 * (resizeMax - posAbs) / resizeMax , 0, 1));
				}
            }

            index++;
        }
    }


	/// <summary>
	/// Stores the press position so that DragEnd can tell a tap from a drag.
	/// </summary>
	public void DragBegin(BaseEventData basedata)
	{
		startDragPoint = ((PointerEventData)basedata).position;
	}

    /// <summary>
    /// Hides the down box and closes the box on every child, active or not, and cancels any easing
    /// so it does not fight the finger.
    /// </summary>
    public void OnDrag()
    {
        foreach (Transform screen_transform in ScreensContainer)
        {
            UICollectionGenericBox box = screen_transform.GetComponent<UICollectionGenericBox>();
            box.HideDownBox();

            box.CloseBox();
        }

        _lerp = false;
    }

	/// <summary>
	/// DragEnd calls arriving within 0.1 s of the last handled one are ignored.
	/// </summary>
	public const float DragTimeBlock = 0.1f;
	float m_LastDragTime = 0;

	public void DragEnd(BaseEventData basedata)
    {
		if (Time.timeSinceLevelLoad - m_LastDragTime < DragTimeBlock) {
			return ;
		}
		m_LastDragTime = Time.timeSinceLevelLoad;

        if (lElements.Count > 0 && _positions.Count > 0)
        {
			PointerEventData _drag = ((PointerEventData)basedata);

			// A pointer that moved under 5 pixels since DragBegin is handled as a click instead of
			// a snap.
			if ((startDragPoint - _drag.position).magnitude < 5.0f) {
				Onclick(basedata);
				return ;
			} 
       
            // FindClosestFrom also updates lastTargetIndex, which the next lines use to show the
            // target's down box at once, before easing finishes.
            _lerp_target = FindClosestFrom(ScreensContainer.localPosition.x);
            _lerp = true;

			UICollectionGenericBox box = lElements[lastTargetIndex].GetComponent<UICollectionGenericBox>();
			box.ShowDownBox();
        }
    }

	/// <summary>
	/// Turns the click's horizontal offset from screen centre, doubled, into a container x relative
	/// to the current card, then snaps to the nearest card. For example, with Screen.width 1920, a
	/// click at 1260 gives an offset of 600, so the lookup starts 600 below the current card's
	/// position.
	/// </summary>
	public void Onclick(BaseEventData basedata)
	{
		PointerEventData _click = ((PointerEventData)basedata);
		if (_click.button == PointerEventData.InputButton.Left) {

			// Screen.width is an int, so width / 2 is integer division.
			float position = 2f * (_click.position.x - Screen.width / 2);
			position = _positions[lastTargetIndex] - position;
			float lClosest = FindClosestFrom(position);

			_lerp = true;
			_lerp_target = lClosest;
			UpdateShowDownBoxes();
		}
    }

	Vector2 startDragPoint = Vector2.zero;
    /// <summary>
    /// Linear scan for the nearest position among indices below lElements.Count. The strict &lt;
    /// keeps the earlier card on ties. If no index qualifies, it returns 0 with lastTargetIndex 0.
    /// </summary>
    float FindClosestFrom(float start)
    {
        float closest = 0;
        float distance = float.PositiveInfinity;
		lastTargetIndex = 0;

		int index = 0;
        foreach (float position in _positions)
        {
            if (Mathf.Abs(start - position) < distance && index < lElements.Count)
            {
                distance = Mathf.Abs(start - position);
                closest = position;
                lastTargetIndex = index;
            }
			index ++;
        }

		// Written back so that a later UpdateContent reopens on this card.
		StartingScreen = lastTargetIndex;

        return closest;
    }

	/// <summary>
	/// Stays at 0 at the first card. With an empty lElements the index check returns before
	/// _positions is read.
	/// </summary>
	public void ButtonArrowPrevious()
	{
		if (lastTargetIndex > 0) {
			lastTargetIndex --;
		}

		if (lastTargetIndex >= lElements.Count) {
			return ;
		}
		_lerp = true;
		_lerp_target = _positions [lastTargetIndex];
		StartingScreen = lastTargetIndex;
		UpdateShowDownBoxes();
	}

	/// <summary>
	/// Stays at the last card. With an empty lElements, Count - 1 is -1, so there is no increment,
	/// and 0 &gt;= 0 returns early.
	/// </summary>
	public void ButtonArrowNext()
	{
		if (lastTargetIndex < lElements.Count - 1) {
			lastTargetIndex ++;
		}

		if (lastTargetIndex >= lElements.Count) {
			return ;
		}
		_lerp = true;
		_lerp_target = _positions [lastTargetIndex];
		StartingScreen = lastTargetIndex;
		UpdateShowDownBoxes();
	}

	/// <summary>
	/// Hides the down box on every child, then shows it only on the targeted card when
	/// lastTargetIndex is in range.
	/// </summary>
	private void UpdateShowDownBoxes()
	{
		UICollectionGenericBox box;
		foreach (Transform screen_transform in ScreensContainer)
		{
			box = screen_transform.GetComponent<UICollectionGenericBox>();
			box.HideDownBox();
		}

		if (lElements.Count == 0 || lastTargetIndex < 0 || lastTargetIndex >= lElements.Count) {
			return ;
		}

		if (lElements[lastTargetIndex] != null) {
			box = lElements[lastTargetIndex].GetComponent<UICollectionGenericBox>();
			box.ShowDownBox();
		}
	}

};
