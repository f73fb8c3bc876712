/*
 * Drives one box in the on-screen action list, bound to the player-0 order whose id equals index.
 * AssignOrder copies that order's type and reference into e_order and theOrder, and SetWantedY
 * slides the box vertically with an iTween tween. Each frame, Update reads the box Animator and
 * picks which of the play, pause or close icons to show, which handler the single actionButton
 * calls, and which colour set to use. The click handlers pass the same index to the player's
 * pause, resume and cancel calls, and Disable resets the state so the box can be bound again.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class UIGameBoxAction : MonoBehaviour {

	public Animator animBox;
	public GameObject buttonClose;
	public GameObject buttonPlay;
	public GameObject buttonPause;
	public Button actionButton;
	public Image bar;
	public Image icon;
	public EOrderActions e_order;
	/// <summary>
	/// Element 0 receives the *Bg colours and element 1 the *Icon colours, so at least two entries
	/// are needed.
	/// </summary>
	public Image[] currentColorsImages;
	public Color32 colorGreenBg;
	public Color32 colorGreenIcon;
	public Color32 colorGreyBg;
	public Color32 colorGreyIcon;
	public Color32 colorBlueBg;
	public Color32 colorBlueIcon;
	public GameObject currentEffectGo;

	[HideInInspector] public OrderQueue theOrder;
	[HideInInspector] public UIGameActions actionsReference; // the list this order belongs
	[HideInInspector] public RectTransform rectTransform;

	/// <summary>
	/// Matched against OrderQueue.id in AssignOrder and passed to every player call; Disable sets
	/// it to -1.
	/// </summary>
	public int index;

	public bool isAnimatingIn;
	public bool isAnimatingOut;
	public bool readyToAppear;
	public bool isBeingDragged;
	/// <summary>
	/// Set by SetWantedY when a move to position 0 starts; in Update only the first box gets green
	/// and the effect.
	/// </summary>
	public bool isFirst;
	/// <summary>
	/// Target anchored y of the latest tween; SetWantedY drops targets within 0.01 of it.
	/// </summary>
	float wantedY;
	public bool isMoving;
	Vector2 offset;
	bool coroutineFired;

	Canvas    myCanvas;

	/// <summary>
	/// Cached colour set: 0 none yet, 1 green, 2 blue, 3 grey. The Color* methods return early on a
	/// match, so colours are written only on a change.
	/// </summary>
	int current_state;

	void Awake() {

		rectTransform = gameObject.GetComponent<RectTransform>();

		wantedY = rectTransform.anchoredPosition3D.y;
		isMoving = false;
		coroutineFired = false;
		isBeingDragged = false;
		myCanvas = UIController.instance.uiGame.GetComponentInParent<Canvas>();
        bar.fillAmount = 0.4f;
	}

	void OnEnable() {

		// Skipped while the game is loading, so boxes enabled during a load stay silent.
		if (Game.instanceLight != null && Game.instance.loading == false)
		{
			SoundManager.playSound("nueva_tarea", 0.0f);
		}
		currentEffectGo.SetActive(false);
	}

	public void activeFX(bool b)
	{
		currentEffectGo.SetActive(b);
	}
    /// <summary>
    /// Looks at the running order first and then at the waiting queue. If neither has an order with
    /// this id, e_order stays OA_None and the box cancels itself; for example, index 3 with a
    /// current order id of 2 and no id 3 in the queue ends in OnButtonCancelOrderClicked. The early
    /// returns for a missing game or player leave OA_None without cancelling.
    /// </summary>
    public void AssignOrder() {

        e_order = EOrderActions.OA_None;

        if (Game.instance == null)
        {
            return;
        }
        if (Game.instance.player == null)
        {
            return;
        }
        if (Game.instance.player.Length < 1)
        {
            return;
        }

        PlayerStateManager player = Game.instance.player[0];

        if (player == null)
        {
            return;
        }


		if (player.currentOrderQueue != null && player.currentOrderQueue.id == index) {
			e_order = player.currentOrderQueue.order;
			theOrder = player.currentOrderQueue;
		}
		else if (player.actionQueue != null) {

            OrderQueue oq = player.actionQueue.Find(o => o != null && o.id == index);

            if (oq != null)
            {
                e_order = oq.order;
            }

			// Assigned even when the lookup fails, so theOrder becomes null in that case.
			theOrder = oq;
		}

		if (e_order == EOrderActions.OA_None)
			OnButtonCancelOrderClicked();
	}


	/// <summary>
	/// Calls are dropped while a tween runs or when value is within 0.01 of wantedY, and isFirst
	/// then keeps its old value. For example, with wantedY 100, value 100.005 returns at once,
	/// while value 120 with position 0 starts a tween and marks the box as first.
	/// </summary>
	public void SetWantedY(float value, int position) {

		if(Mathf.Abs(value-wantedY)<=0.01f || isMoving)
			return;

		if(isMoving==true) {
			iTween.StopByName("moving");
			coroutineFired = false;

		}

		if(coroutineFired==true)
			return;

		coroutineFired = true;
		StartCoroutine(cSetWantedY(value));

		if (position == 0)
			isFirst = true;
		else
			isFirst = false;

	}

	/// <summary>
	/// Runs synchronously up to yield break inside StartCoroutine, so the linear "moving" tween
	/// (speed 800) starts before SetWantedY returns. It feeds OnUpdateValueTo and ends in
	/// OnCompleteValueTo.
	/// </summary>
	IEnumerator cSetWantedY(float value) {

		wantedY = value;
		coroutineFired = false;
		isMoving = true;

		iTween.ValueTo(                       gameObject,
			iTween.Hash(
				"name",           "moving",
				"from",            rectTransform.anchoredPosition3D.y,
				"to",              wantedY,
				"easetype",        iTween.EaseType.linear,
				"speed",           800,
				"onupdatetarget",  gameObject,
				"onupdate",       "OnUpdateValueTo",
				"oncompletetarget", gameObject,
				"oncomplete",      "OnCompleteValueTo"
			)
		);

		yield break;

	}

	public void Disable() {
		readyToAppear = false;
		isAnimatingIn = false;
		isAnimatingOut = false;
		isBeingDragged = false;
		isMoving = false;
		coroutineFired = false;
		index = -1;

		e_order = EOrderActions.OA_None;
		theOrder = null;

		// Far from any target, so the next SetWantedY call farther than 0.01 from -10000 starts a
		// tween.
		wantedY = -10000;
		if(gameObject!=null) {
			gameObject.SetActive(false);
		}
	}
	void OnDisable() {
		e_order = EOrderActions.OA_None;
		activeFX(false);
	}

	/// <summary>
	/// Ignored during the tutorial. An OA_CreateVideo order outside the house with a pending Vlog
	/// or Interview video has that video and the order cancelled, and the pause call still follows;
	/// an OA_Course order is cancelled instead of paused.
	/// </summary>
	public void OnButtonPauseClicked() {

        if (Engine.Get() == null) { return; }

        if (Engine.Get().tutorial != null)
        {
            if (Engine.Get().tutorial.istutorialActive == true) { return; }
        }
       

        if (e_order == EOrderActions.OA_CreateVideo)
        {
            if (!Loader.IsInHouse() && Engine.Get().pendingWorkingVideoMaker != null)
            {
                if (Engine.Get().pendingWorkingVideoMaker.videoType == VideoMaker.VideoType.Vlog || Engine.Get().pendingWorkingVideoMaker.videoType == VideoMaker.VideoType.Interview)
                {
                    Engine.Get().CancelCurrentWorkingVideo(Engine.Get().youtuber.GetID());
                    OnButtonCancelOrderClicked();
                }
            }
        }
        else if (e_order == EOrderActions.OA_Course)
        {
            OnButtonCancelOrderClicked();
            return;
        }
        
        Game.instance.player[0].PauseCurrentAction(index);

        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.EndPanel(UIController.instance.uiGame.gameObject);
        }
        UIController.instance.uiGame.guiPadOnHUD = false;


	}

	/// <summary>
	/// Refuses to resume an OA_CreateVideo order outside the house while its pending video is a
	/// Vlog or Interview.
	/// </summary>
	public void OnButtonResumClicked() {

        Debug.Log("RESUME");
        if (e_order == EOrderActions.OA_CreateVideo )
        {
            if (!Loader.IsInHouse() && Engine.Get().pendingWorkingVideoMaker != null)
            {
                if (Engine.Get().pendingWorkingVideoMaker.videoType == VideoMaker.VideoType.Vlog || Engine.Get().pendingWorkingVideoMaker.videoType == VideoMaker.VideoType.Interview)
                    return;
            }
        }

		Game.instance.player[0].ResumAction(index);
		if (GamepadGUIController.instance != null)
		{
			GamepadGUIController.instance.EndPanel(UIController.instance.uiGame.gameObject);
		}
		UIController.instance.uiGame.guiPadOnHUD = false;
    }

	public void OnButtonCancelOrderClicked() {
		// The six listed order types cannot be cancelled here, matching Update, which shows them
		// no close icon. The tutorial also blocks cancelling.
		if(e_order == EOrderActions.OA_GoParty || e_order == EOrderActions.OA_PartyInvite || e_order == EOrderActions.OA_GoExam || e_order == EOrderActions.OA_ClothingPreparty || e_order == EOrderActions.OA_VideoOutside || e_order == EOrderActions.OA_Move)
			return;

		if (Engine.Get().tutorial.istutorialActive == true) { return; }

		if(e_order == EOrderActions.OA_GoParty || e_order == EOrderActions.OA_PartyInvite || e_order == EOrderActions.OA_GoExam || e_order == EOrderActions.OA_ClothingPreparty || e_order == EOrderActions.OA_VideoOutside || e_order == EOrderActions.OA_Move)
			return;

		if(buttonClose.gameObject.activeSelf==true) {
			buttonClose.gameObject.SetActive(false);
		}

		if(buttonPause.gameObject.activeSelf==true) {
			buttonPause.gameObject.SetActive(false);
		}

		if(buttonPlay.gameObject.activeSelf==true) {
			buttonPlay.gameObject.SetActive(false);
		}

        Game.instance.player[0].CancelCurrentAction(index);

		SoundManager.playSound("cancelar_tarea", 0.0f);

		if (GamepadGUIController.instance != null)
		{
			GamepadGUIController.instance.EndPanel(UIController.instance.uiGame.gameObject);
		}
		UIController.instance.uiGame.guiPadOnHUD = false;
		
        currentEffectGo.SetActive(false);
			
	}

	/// <summary>
	/// Buttons and colours are worked out only while layer 0 sits in "visible" with no transition;
	/// in any other state all icons and the effect are hidden.
	/// </summary>
	void Update () {

		AnimatorStateInfo stateInfo = animBox.GetCurrentAnimatorStateInfo(0);
		if(readyToAppear==true && stateInfo.IsName("visible")) {
			readyToAppear = false;
			isAnimatingIn = false;
		}

		// Recomputed every frame, so it is true during any transition, not only the exit one.
		isAnimatingOut = animBox.IsInTransition(0) || stateInfo.IsName("BoxActionOut");

		if(animBox.IsInTransition(0) == false && stateInfo.IsName("visible")==true) {

			bool buttonIconPause = false;
			bool buttonIconClose = false;
			bool buttonIconPlay = false;
			bool bar_NotActive = false;
			bool bar_NotFirstActive = false;

			// Running video and course orders show pause, and stopped ones show play. A running
			// Duet OA_CreateVideo or a running OA_WaitVideo gets neither icon, and that case uses
			// grey, like the play case.
			if(e_order == EOrderActions.OA_CreateVideo ||  e_order == EOrderActions.OA_WaitVideo || e_order == EOrderActions.OA_Course)
			{
				if (theOrder.isActive)
				{
					buttonIconPause = true;

					if (e_order == EOrderActions.OA_CreateVideo)
					{
						VideoMaker pendingWorkingVideo = Engine.Get().GetMyYoutuberWorkingVideo();
						if (pendingWorkingVideo != null)
						{
							if (pendingWorkingVideo.videoType  == VideoMaker.VideoType.Duet)
								buttonIconPause = false;				
						}
					}
					else if (e_order == EOrderActions.OA_WaitVideo)
						buttonIconPause = false;				
				}
				else
					buttonIconPlay = true;


				if (!buttonIconPause && !buttonIconPlay)
				{
					bar_NotActive = true;
					bar_NotFirstActive = false;
				}
				else
				{
					if (buttonIconPlay == true)
					{
						bar_NotActive = true;
						bar_NotFirstActive = false;
					}

					if (buttonIconPause == true)
					{
						bar_NotActive = false;
						bar_NotFirstActive = true;
					}
					
				}	
			}
			else if (e_order == EOrderActions.OA_GoParty || e_order == EOrderActions.OA_PartyInvite || e_order == EOrderActions.OA_GoExam || e_order == EOrderActions.OA_ClothingPreparty  || e_order == EOrderActions.OA_VideoOutside || e_order == EOrderActions.OA_Move)
			{
				buttonIconClose = false;
				bar_NotFirstActive = true;
				bar_NotActive = false;
			}
			else
			{
				buttonIconClose = true;
				bar_NotFirstActive = true;
				bar_NotActive = false;
			}

			// An icon is toggled only when its flag changes, and turning it on replaces all
			// actionButton listeners with its handler. At most one flag is true, so a visible icon
			// and the button's action agree.
			if (buttonPlay.gameObject.activeSelf != buttonIconPlay)
			{
				if (buttonIconPlay) {
					actionButton.onClick.RemoveAllListeners();
					actionButton.onClick.AddListener(OnButtonResumClicked);
				}

				buttonPlay.gameObject.SetActive(buttonIconPlay);
			}

			if (buttonPause.gameObject.activeSelf != buttonIconPause) {
				if (buttonIconPause) {
					actionButton.onClick.RemoveAllListeners();
					actionButton.onClick.AddListener(OnButtonPauseClicked);
				}

				buttonPause.gameObject.SetActive(buttonIconPause);
			}

			if (buttonClose.gameObject.activeSelf != buttonIconClose) {
				if (buttonIconClose) {
					actionButton.onClick.RemoveAllListeners();
					actionButton.onClick.AddListener(OnButtonCancelOrderClicked);

				}
				
				buttonClose.gameObject.SetActive(buttonIconClose);
			}

			// Only the first box is green with the effect, which is held back while moving; later
			// boxes are blue and bar_NotActive boxes grey.
			if (bar_NotFirstActive == true)
			{
				if (isFirst)
				{
					if (isMoving == false && currentEffectGo.activeSelf == false)
						currentEffectGo.SetActive(true);

					ColorActiveAction();
				}
				else
				{
					ColorWaitingAction();
				}

			}
			else if (bar_NotActive == true)
			{
				ColorPauseAction();
			}
			else 
			{
				ColorWaitingAction();			
			}

			if(isMoving==true && currentEffectGo.activeSelf)
				currentEffectGo.SetActive(false);
		}
		else {

			if(buttonPlay.gameObject.activeSelf!=false)
				buttonPlay.gameObject.SetActive(false);

			if(buttonPause.gameObject.activeSelf!=false)
				buttonPause.gameObject.SetActive(false);

			if(buttonClose.gameObject.activeSelf!=false)
				buttonClose.gameObject.SetActive(false);

			if(currentEffectGo.activeSelf!=false)
				currentEffectGo.SetActive(false);
		}
	}

	/// <summary>
	/// Clearing isMoving lets SetWantedY accept new targets again.
	/// </summary>
	void OnCompleteValueTo() {
		isMoving = false;
	}

	void OnUpdateValueXTo(float value) {

		Vector3 pos =  rectTransform.anchoredPosition3D;
		pos.x = value;
		rectTransform.anchoredPosition3D = pos;
	}

	void OnUpdateValueTo(float value) {

		Vector3 pos = rectTransform.anchoredPosition3D;
		pos.y = value;
		rectTransform.anchoredPosition3D = pos;
	}

	/// <summary>
	/// Because of the early return, this runs once per state change; Update turns the effect on
	/// again on later frames.
	/// </summary>
	private void ColorActiveAction()
	{
		if (current_state == 1) { return; }

		current_state = 1;

		currentColorsImages[0].color = colorGreenBg;
		currentColorsImages[1].color = colorGreenIcon;

		if (!currentEffectGo.activeSelf) { 
		if(!isMoving)
			currentEffectGo.SetActive(true);
		}
	}

	private void ColorWaitingAction()
	{
		if (current_state == 2) { return; }

		current_state = 2;

		currentColorsImages[0].color = colorBlueBg;
		currentColorsImages[1].color = colorBlueIcon;

	}

	private void ColorPauseAction()
	{
		if (current_state == 3) { return; }

		current_state = 3;

		currentColorsImages[0].color = colorGreyBg;
		currentColorsImages[1].color = colorGreyIcon;

		if (currentEffectGo.activeSelf)
			currentEffectGo.SetActive(false);
	}
}
