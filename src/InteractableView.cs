using UnityEngine;

/// <summary>
/// Handles press and release through InputEventManager and outlines the object while the cursor
/// points at it.
/// </summary>
public abstract class InteractableView : BaseView
{
	[SerializeField]
	private bool m_onOver;
	protected System.Action ClickedCallback;
	protected System.Action OnOverAction;

	protected OutlineObject m_outLiner;

	public bool OnOver { get => m_onOver; private set => m_onOver = value; }

	/// <summary>
	/// Subscribes while enabled and unsubscribes when disabled, so hidden objects ignore presses.
	/// </summary>
	protected void OnEnable()
    {
        //Subscribe to delegate OnPress
        InputEventManager.OnPressMinigame += new System.Action(OnAction);
    }

	protected void OnDisable()
    {
        InputEventManager.OnPressMinigame -= new System.Action(OnAction);
    }

	/// <summary>
	/// A release handler still subscribed by a press goes with the object, so a later release
	/// never reaches a destroyed view.
	/// </summary>
	protected void OnDestroy()
    {
        InputEventManager.OnReleaseMinigame -= new System.Action(OnActionUp);
    }

    protected bool action = false;
    /// <summary>
    /// Release is subscribed only once a press lands while the cursor pad is enabled.
    /// </summary>
    protected void OnAction()
    {
        if (cursorPad != null && cursorPad.enabled)
        {
            action = true;

            //Subscribe to delegate OnRelease
            InputEventManager.OnReleaseMinigame += new System.Action(OnActionUp);
        }
    }

    /// <summary>
    /// The hit test runs even when the pad is disabled, as long as a pad exists.
    /// </summary>
    protected void OnActionUp()
	{
        if (cursorPad != null && cursorPad.enabled)
        {
            action = false;

            //Unsubscribe to delegate OnRelease
            InputEventManager.OnReleaseMinigame -= new System.Action(OnActionUp);
        }

        if (cursorPad != null)
        {
            //Cast Raytrace from screen to the interactuable in game.
            RaycastHit hit;
            Ray ray = Game.instance.cameras.mainCamera.ScreenPointToRay(cursorPad.ScreenPosition());

            //If raycasted hit with a objext, check if is this object
            if (Physics.Raycast(ray, out hit, 1000.0f))
            {
                // Only a hit on this exact transform counts; a hit on a child collider is ignored.
                if (hit.transform == transform )
                {
                    // The class's own reaction runs before the outside callback.
                    ClickedAction();
                    //Trigger click callback like an event/delegate to communicate the controllers if exist.
                    if (ClickedCallback != null)
                        ClickedCallback();
                }
            }
        }
    }

    public abstract void ClickedAction();
    /// <summary>
    /// Reads the outline component after the base Init has built the model and UI; it may be
    /// absent.
    /// </summary>
    public virtual void Init(string model3D, Transform position, System.Action clickedCallback, System.Action onOverAction)
    {
        base.Init(model3D, position);

        m_outLiner = GetComponent<OutlineObject>();
        ClickedCallback = clickedCallback;
        OnOverAction = onOverAction;
    }

	public void SetOutlineColor(Color color)
	{
		if (m_outLiner)
		{
			m_outLiner.colorOutline = color;
		}
	}

    public void SetOutLine(bool outLine)
    {
        if (m_outLiner)
        {
            m_outLiner.isOutlined = outLine;
        }
    }
    /// <summary>
    /// The hit test runs every frame; exit is called whenever another object or nothing is hit.
    /// </summary>
    private void LateUpdate()
    {
        if (cursorPad != null)
        {
            //Cast Raytrace from screen to the interactuable in game.
            RaycastHit hit;
            Ray ray = Game.instance.cameras.mainCamera.ScreenPointToRay(cursorPad.ScreenPosition());

            //If raycasted hit with a objext, check if is this object
            if (Physics.Raycast(ray, out hit, 1000.0f))
            {
                if (hit.transform == transform)
                {
                    OnMouseEnter();
                }
                else
                {
                    OnMouseExit();
                }
            }
            else
            {
                OnMouseExit();
            }
        }
    }

    public void OnMouseEnter()
	{
		if (OnOverAction != null)
		{
			OnOverAction();
		}
	}

	/// <summary>
	/// Leaving removes the outline; entering runs OnOverAction instead.
	/// </summary>
	public void OnMouseExit()
	{
		SetOutLine(false);
	}

}
