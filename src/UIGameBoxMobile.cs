/*
 * Runs the phone widget on the game HUD. It shows the in-game date and hour, picks a frame sprite
 * from the owned phone models, and every 0.35 seconds enables or disables the app buttons from the
 * tutorial, party and location state. Tutorial and loading events decide when the widget is shown,
 * and Update reruns StartInGame once after each enable or completed load. The Open*Button handlers
 * switch player 0's phone screen and queue an OA_Mobile order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIGameBoxMobile : MonoBehaviour {

	public Text textDate;
	public Text textTime;
	string literal_hora_short;
	string literal_pause;

	public Button buttonSelfie;
	public Button buttonSocial;
	public Button buttonFriends;
	public Button buttonNews;
	public Button buttonAgenda;

	public GameObject content;
	public GameObject menuBox;

	public Image frame;
	Sprite KoniaFrame;
	Sprite BlackberryFrame;
	Sprite SamsungFrame;
	Sprite IPhoneFrame;

	/// <summary>
	/// Cleared on enable and on each completed load so the next Update after loading reruns
	/// StartInGame.
	/// </summary>
	bool initialized;

	/// <summary>
	/// Refreshed only in StartInGame and OnTutorialChange; cUpdate reads the stored value.
	/// </summary>
	bool isHabitacio;

	public TechnologyDAO.EMobiles mobile;

	void Awake() {

		TutorialManager.OnTutorialLoaded += OnTutorialReady;
		TutorialManager.OnTutorialChange += OnTutorialChange;

		Game.eventLoadingCompleted += Game_eventLoadingCompleted;

	}

	private void OnEnable()
	{
		Game_eventLoadingCompleted();
	}

	private void Game_eventLoadingCompleted()
	{
		initialized = false;
	}

	/// <summary>
	/// Picks mobile by priority Samsung, Blackberry, Iphone, with Nokia as the default, and starts
	/// the button loop only when buttonSelfie is assigned.
	/// </summary>
	void StartInGame() {

		if (Game.instance.loading == true)
			return;

		literal_hora_short = LocaleManager.getLiteral("_hora_short");
		literal_pause = LocaleManager.getLiteral("pause_short");

		mobile = TechnologyDAO.EMobiles.Nokia;
		if (TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Samsung))
		{
			mobile = TechnologyDAO.EMobiles.Samsung;
		}
		else
		{
			if (TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Blackberry))
			{
				mobile = TechnologyDAO.EMobiles.Blackberry;
			}
			else
			{
				if (TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Iphone))
				{
					mobile = TechnologyDAO.EMobiles.Iphone;
				}
			}
		}

		KoniaFrame = Resources.Load<Sprite> ("mobileCarcass_nokia");
		SamsungFrame = Resources.Load<Sprite> ("mobileCarcass_sgalaxy");
		IPhoneFrame = Resources.Load<Sprite> ("mobileCarcass_iphone");
		BlackberryFrame = Resources.Load<Sprite> ("mobileCarcass_blackberry");
		SetMobileFrame ();


        isHabitacio = Loader.IsInHouse();

        if ( buttonSelfie )
        {
			StartCoroutine (cUpdate ());
		}

	}

	private void OnDestroy()
	{
		TutorialManager.OnTutorialLoaded -= OnTutorialReady;
		TutorialManager.OnTutorialChange -= OnTutorialChange;

		Game.eventLoadingCompleted -= Game_eventLoadingCompleted;
	}

	/// <summary>
	/// Outside the tutorial, during a party or away from the house, only selfie can be on, and only
	/// for Samsung or Iphone. At home, friends, news and agenda are on, and social needs a
	/// non-Nokia phone or an active AbreMuro. During the tutorial only selfie changes, following
	/// AbreSelfie. While loading it checks every frame.
	/// </summary>
	IEnumerator cUpdate()
	{
        while (true)
        {

            if (Game.instance.loading == false)
            {
                if (Engine.Get().tutorial.istutorialActive == false)
                {
                    if (Game.instance.isParty == true || isHabitacio == false) //OFF
                    {

                        if (mobile == TechnologyDAO.EMobiles.Samsung || mobile == TechnologyDAO.EMobiles.Iphone)
                            buttonSelfie.interactable = true;
                        else
                            buttonSelfie.interactable = false;

                        buttonSocial.interactable = false;
                        buttonFriends.interactable = false;
                        buttonNews.interactable = false;
                        buttonAgenda.interactable = false;

                    }
                    else //ON
                    {

                        buttonFriends.interactable = true;
                        buttonNews.interactable = true;
                        buttonAgenda.interactable = true;

                        if (mobile == TechnologyDAO.EMobiles.Samsung || mobile == TechnologyDAO.EMobiles.Iphone)
                            buttonSelfie.interactable = true;
                        else
                            buttonSelfie.interactable = false;

                        if (mobile != TechnologyDAO.EMobiles.Nokia || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.AbreMuro))
                            buttonSocial.interactable = true;
                        else
                            buttonSocial.interactable = false;
                    }

                }
                else
                {

                    if (Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.AbreSelfie))
                        buttonSelfie.interactable = true;
                    else
                        buttonSelfie.interactable = false;
                }


                yield return new WaitForSeconds(.35f);
            }

            yield return null;

        }

	}

	/// <summary>
	/// Frame priority is Samsung, Iphone, Blackberry, falling back to KoniaFrame. Each non-default
	/// pick is also passed to narrativa.OnConfigureMobileEvent.
	/// </summary>
	public void SetMobileFrame ()
	{
		if (!frame) {
			return;
		}

		Sprite frameSprite = KoniaFrame;
		if (TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Samsung))
		{
			frameSprite = SamsungFrame;

			Engine.Get().narrativa.OnConfigureMobileEvent(TechnologyDAO.EMobiles.Samsung);
		}
		else
		{
			if (TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Iphone))
			{
				frameSprite = IPhoneFrame;

				Engine.Get().narrativa.OnConfigureMobileEvent(TechnologyDAO.EMobiles.Iphone);
			}
			else
			{
				if (TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Blackberry))
				{
					frameSprite = BlackberryFrame;

					Engine.Get().narrativa.OnConfigureMobileEvent(TechnologyDAO.EMobiles.Blackberry);
				}
			}
		}
		frame.sprite = frameSprite;
	}

	void OnTutorialReady() {
		if (Engine.Get().tutorial.IsCompleted<TutorialStateEstudiar>() == false)
		{
			gameObject.SetActive(false);

		}
	}

	/// <summary>
	/// Shows the widget once TutorialStateEstudiar is complete or Estudiar2 was just completed.
	/// StopAllCoroutines before restarting cUpdate leaves a single loop.
	/// </summary>
	void OnTutorialChange(TutorialState.EObjective objCompleted) {

		if (Engine.Get().tutorial.IsCompleted<TutorialStateEstudiar>() == true  || objCompleted == TutorialState.EObjective.Estudiar2)
		{
			gameObject.SetActive(true);

			isHabitacio = Loader.IsInHouse();

			StopAllCoroutines();

			if (buttonSelfie)
			{
				StartCoroutine(cUpdate());
			}
		}
	}


	void Update () {

		if (Game.instance.loading == true)
			return;

		if (initialized == false) {
			StartInGame ();
			initialized = true;
		}

		// The fraction of current_day is the time of day: 12.75 gives days 12 and hours 0.75 * 24
		// = 18, shown as "18 " plus the short-hour literal.
		int days = (int)Mathf.Floor (Game.instance.GetEngine ().current_day);
		float hours = Game.instance.GetEngine ().current_day - days;

		hours *= 24;

		// While paused, the date text keeps its last value.
		if (Engine.Get().game_paused)
		{
			textTime.text = literal_pause;
		}
		else
		{ 
			textTime.text = Mathf.Floor(hours) + " " + literal_hora_short;
			textDate.text = LocaleManager.formatDate(Game.instance.GetEngine().current_day, "default", false);
		}

		bool isActive = UIController.instance.isMobileActive();

		// content is hidden while the full phone UI is open; SetActive is called only on a change.
		if (isActive && content.activeSelf) {
			content.SetActive(false);
		} else
			if (!isActive && !content.activeSelf) {
			content.SetActive(true);
		}
	}

	/// <summary>
	/// Each Open handler sets the screen before queueing the OA_Mobile order; agenda, selfie and
	/// network also complete a tutorial objective.
	/// </summary>
	public void OpenAgendaButton()
	{
		Game.instance.player[0].SetMobileScreen(UIMobileDevice.ScreenType.Agenda);
		Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Mobile, Game.instance.player[0]));
		Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreFiestas);
		Debug.Log("Boton Agenda");
	}

	public void OpenNewsButton()
	{
		Game.instance.player[0].SetMobileScreen(UIMobileDevice.ScreenType.Notifications);
		Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Mobile, Game.instance.player[0]));
	}

	public void OpenSelfieButton()
	{
		// Opens the selfie screen only when player 0 has no current action.
		if (Game.instance.player[0].currentAction == EPlayerActions.PA_None)
		{
			Game.instance.player[0].SetMobileScreen(UIMobileDevice.ScreenType.Selfie);
			Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Mobile, Game.instance.player[0]));
			Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreSelfie);
			Debug.Log("Boton Selfie");
		}
	}

	public void OpenFriendsButton()
	{
		if (menuBox.activeInHierarchy) {
			menuBox.SetActive (false);
		}
		Game.instance.player[0].SetMobileScreen(UIMobileDevice.ScreenType.Friends);
		Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Mobile, Game.instance.player[0]));
	}

	public void OpenNetworkButton()
	{
		Game.instance.player[0].SetMobileScreen(UIMobileDevice.ScreenType.Wall);
		Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Mobile, Game.instance.player[0]));
		Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreMuro);
	}


}
