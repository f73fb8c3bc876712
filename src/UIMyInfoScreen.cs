/*
 * Drives the profile screen for the main youtuber and its collaborators: team list, profile and
 * channel tabs, skills, personality, relation box, and a contract or income panel. In subscribes
 * the input handlers and calls FillData, which rebuilds the list and then FillUserInfo for the
 * shown youtuber. Clicking a row calls YoutuberClicked, which switches the shown youtuber and
 * refills while keeping the open tab. OnDisable unsubscribes the handlers.
 * OnButtonContratarDespedir starts hiring or firing the shown youtuber and hides the screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMyInfoScreen : UIGenericScreen, IScrollable
{
	#region attributes
	[Header("Tabs")]
	public Button[] tabs;

	[Header("Left menu")]
	public UIMyInfoMenuYoutuber menuMyTeam;

	/// <summary>
	/// Youtuber shown as a hire row. It is cleared in In and Out, and FillUserInfo sets it when the
	/// shown youtuber has no team row.
	/// </summary>
	public YoutuberController youtuberToHire;

	[Header("Box Top Right")]
	public UIMyInfoRelation relationInfo;

	[Header("Personalidad")]
	public Image personalidadIcon;
	public Text personalidadHover;
	public Text personalidadName;
	public Sprite[] personalidadIcons;

	[Header("Other")]
	public GameObject boxProfile;
	public UIMyInfoScreenSpecific screenSpecific;
	public UIMyInfoScreenSpecific screenSpecificCooking;

	[Header("Box Center")]
	public GameObject goContrato;
	public GameObject goNoContrato;
	public GameObject goBalance;
	public UICustomBar[] skills;

	[Header("Canal")]
	public Text tChannelName;
	public Text tChannelDescription;
	public Image channelImage;
	public Sprite[] channelIcons;

	/// <summary>
	/// Read by every list row in Fill to find its channel icon.
	/// </summary>
	public List<DAO.Channel> channelList { get { return _channelList; } }
	public Text labelBalance;
	public Image imagebalance;
	public Sprite imageBalanceOk;
	public Sprite imageBalanceBad;
	public Text textSalaryContract;
	public Text textButtonContract;
	public Text textContractAlert;

	public GameObject fireLegend;

	int tabIndex = 0;

	public Animator animPanelTabs;

	public GameObject topMenu;


	List<DAO.Channel> _channelList;

	YoutuberController firstSelectedYoutuber;
	YoutuberController youtuber;
	ChannelDAO.ChannelType channelType;

	bool accionColaboradorPendiente = false;

	/// <summary>
	/// True from In until the first YoutuberClicked call, which then skips its refill.
	/// </summary>
	bool firstTime = true;

	#endregion

	#region methods
	/// <summary>
	/// Returns true while nothing is shown yet, so a row's OnSelect then skips its callback.
	/// </summary>
	public bool IsCurrentYoutuber(YoutuberController _youtuber)
	{
		if (youtuber == null)
			return true;

		if (youtuber.GetID() != _youtuber.GetID())
			return false;

		return true;
	}

	public void ActivateFireLegend(bool activate)
	{
		if (fireLegend != null)
			fireLegend.SetActive(activate);
	}

	/////
	public override void OnDisable()
	{
		base.OnDisable();

		InputEventManager.OnHUDOption -= OnHUDOption;
		InputEventManager.OnCancel -= OnButtonClose;
		InputEventManager.OnTabRight -= RBClick;
		InputEventManager.OnTabLeft -= LBClick;
	}

	//Funciones relativas al menú izquierdo: CLICK DE UN JUGADOR DEL EQUIPO
	void YoutuberClicked(YoutuberController _youtuber, UIMyInfoMenuYoutuberItem item)
	{
		// Later clicks reload for the clicked youtuber. tabIndex is saved first because FillData
		// calls FillUserInfo, which resets the screen to the profile tab.
		if (!firstTime)//the first time is okay to be false to avoid reloading all the info.
		{
			SetYoutuber(_youtuber);
			int ind = tabIndex;
			FillData();
			SelectScreen(ind);
		}

		firstTime = false;

	}
	void ResetData()
	{
		menuMyTeam.Empty();
	}

	/// <summary>
	/// Skipped while loading. The list is emptied before it is rebuilt, and an unset youtuber
	/// defaults to the main one. The channel tab and top menu show only when Engine reports a
	/// channel type.
	/// </summary>
	protected override void FillData()
	{
		if (Game.instance.loading)
			return;

		channelType = (ChannelDAO.ChannelType)ChannelDAO.getChannel().Type;

		ResetData();

		// Must be loaded before FillUserInfo, because each row's Fill reads it.
		_channelList = ChannelDAO.GetAllChannelsList();

		if (youtuber == null)
			SetYoutuber(Engine.Get().youtuber);

		FillUserInfo();

		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Undefined)
		{
			tabs[1].gameObject.SetActive(false);
			topMenu.SetActive(false);
		}
		else
		{
			tabs[1].gameObject.SetActive(true);
			topMenu.SetActive(true);
		}
	}

	/// <summary>
	/// Runs SetActiveLastAdded one frame after it is started, not during the FillUserInfo call that
	/// starts it.
	/// </summary>
	public IEnumerator showSelectedWait(UIMyInfoMenuYoutuber menuSelected, int id)
	{
		yield return null;

		menuSelected.SetActiveLastAdded(id);

		yield return null;
	}


	public void SetYoutuber(YoutuberController y)
	{
		// While loading, the shown youtuber stays unchanged.
		if (Game.instance.loading)
			return;

		youtuber = y;
	}

	public bool IsMainYoutuber()
	{
		return (youtuber != null && youtuber.GetID() == Engine.Get().youtuber.GetID());
	}

	public void OnHUDOption(UIGame.HUDOptions op)
	{
		switch (op)
		{
			case UIGame.HUDOptions.Profile: OnButtonClose(); break;
		}
	}
	public void OnButtonClose()
	{
		// Ignored while the gamepad controller is inside this screen or a tutorial runs. Otherwise
		// the previous screen is restored, or this one leaves through Out when none exists.
		if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject))
			return;

		if (Engine.Get().tutorial.istutorialActive)
			return;

		bool openedLast = UIController.instance.HideAndActiveLastScreen();
		if (!openedLast)
			Out();

		if (UIController.instance.uiGame.fromMenuHud)
			UIController.instance.uiGame.ShowBoxOptions();
	}

	public void OnButtonViewChannel()
	{
		UIChannelScreen.current_section = 0;
		UIController.instance.ShowScreen(UIController.EPopup.Channel);
	}

	public void OnButtonPlay()
	{
	}


	public void ScrollDown() { }
	public void ScrollUp() { }

	#endregion

	/// <summary>
	/// firstTime is reset, so the next row callback is ignored. Handlers are subscribed only after
	/// FillData and base.In.
	/// </summary>
	public override void In(delegate_InFinished callback = null)
	{


		this.gameObject.SetActive(true);

		firstTime = true;
		firstSelectedYoutuber = youtuber;
		youtuberToHire = null;

		FillData();
		base.In();

		if (callback != null) callback();

		InputEventManager.OnHUDOption += OnHUDOption;
		InputEventManager.OnCancel += OnButtonClose;
		InputEventManager.OnTabRight += RBClick;
		InputEventManager.OnTabLeft += LBClick;

	}

	public override void Out(delegate_OutFinished callback = null)
	{
		base.Out();
		if (callback != null) callback();


		youtuberToHire = null;
		accionColaboradorPendiente = false;
	}

	/// <summary>
	/// Acts only with a channel and only from the profile tab. It triggers the slide animation and
	/// switches the data after a delay.
	/// </summary>
	public void RBClick()
	{
		channelType = (ChannelDAO.ChannelType)ChannelDAO.getChannel().Type;
		if (channelType != ChannelDAO.ChannelType.Undefined)
		{
			if (tabIndex == 0)
			{
				animPanelTabs.SetTrigger("Left");
				StartCoroutine(DelaySwitchTabData());
			}
		}
	}

	/// <summary>
	/// After 0.08 seconds it toggles between tabs 0 and 1 based on tabIndex at that moment.
	/// </summary>
	IEnumerator DelaySwitchTabData()
	{
		yield return new WaitForSeconds(0.08f);
		if (tabIndex == 0)
		{
			SelectScreen(1);
		}
		else
		{
			SelectScreen(0);
		}
	}

	public void LBClick()
	{
		channelType = (ChannelDAO.ChannelType)ChannelDAO.getChannel().Type;
		if (channelType != ChannelDAO.ChannelType.Undefined)
		{

			if (tabIndex == 1)
			{
				animPanelTabs.SetTrigger("Right");

				StartCoroutine(DelaySwitchTabData());
			}
		}
	}

	/// <summary>
	/// Tab 0 shows the profile box and hides both specific screens. Tab 1 initializes the music or
	/// cooking screen. Other channel types leave the profile box as it was. The current tab's
	/// button becomes non-interactable.
	/// </summary>
	public void SelectScreen(int index)
	{
		tabIndex = index;

		if (index == 0) //Perfil
		{
			boxProfile.SetActive(true);
			screenSpecific.hide();
			screenSpecificCooking.hide();
			tabs[0].interactable = false;
			tabs[1].interactable = true;
		}
		else if (index == 1) //Música
		{
			channelType = (ChannelDAO.ChannelType)ChannelDAO.getChannel().Type;

			if (channelType == ChannelDAO.ChannelType.Music)
			{
				screenSpecific.initialize(youtuber);
				boxProfile.SetActive(false);
			}
			else if (channelType == ChannelDAO.ChannelType.Cocina)
			{
				screenSpecificCooking.initialize(youtuber);
				boxProfile.SetActive(false);
			}

			tabs[0].interactable = true;
			tabs[1].interactable = false;
		}
	}

	//función principal de rellenado que engloba a los jugadores del equipo (players)
	public void FillUserInfo()
	{
		SelectScreen(0);//reset screen (0 is the profile one)

		bool odd = true;

		UIMyInfoMenuYoutuber menuSelected = null;

		List<YoutuberController> ly = Engine.Get().collaborators.Get();
		YoutuberController ymain = ly.Find(y => y.GetID() == Engine.Get().youtuber.GetID());
		if (ymain == null) { ly.Add(Engine.Get().youtuber); }//añadimos el youtuber principal a la lista de colaboradores si no esta

		// The odd flag alternates per added row, and null entries are skipped without flipping it.
		// menuSelected is set when the shown youtuber has a team row.
		for (int i = 0; i < ly.Count; i++)
		{
			YoutuberController c = ly[i];
			if (c == null) continue;

			menuMyTeam.Add(c, YoutuberClicked, odd, this, false);
			odd = !odd;
			if (c.GetID() == youtuber.GetID())
			{
				menuSelected = menuMyTeam;
			}
		}

		// A hire row is added when the shown youtuber has no team row, in which case it becomes
		// youtuberToHire, or when a hire target is still pending.
		if (menuSelected == null || youtuberToHire != null)
		{
			if (menuSelected == null)
			{
				menuSelected = menuMyTeam;
				youtuberToHire = youtuber;
			}

			menuMyTeam.Add(youtuberToHire, YoutuberClicked, odd, this, true);
		}

		// Close then Open hides and re-shows every row and sets isOpen. By here menuSelected is
		// never null.
		menuMyTeam.Close();

		if (menuSelected != null)
		{
			menuSelected.Open();
		}

		List<DAO.Channel> channels;
		// Another youtuber shows the relation box and its own channels. The main youtuber hides
		// the box and uses the player's channels.
		if (youtuber.GetID() != Engine.Get().youtuber.GetID())
		{
			relationInfo.gameObject.SetActive(true);
			relationInfo.SetRelation(youtuber);
			channels = ChannelDAO.getChannelsList(youtuber.GetID());
		}
		else
		{

			relationInfo.gameObject.SetActive(false);
			channels = ChannelDAO.getChannelsList();
		}


		// Only the first channel is shown, and its type picks both the name key and the index into
		// channelIcons. With no channels, the widgets are hidden and channelType becomes
		// Undefined.
		if (channels.Count > 0)
		{
			DAO.Channel channel = channels[0];
			ChannelDAO.ChannelType channelTypeI = (ChannelDAO.ChannelType)channel.Type;

			tChannelName.text = LocaleManager.getLiteral("channel_" + channelTypeI.ToString().ToLower());
			tChannelDescription.text = GetChannelDescription(channelTypeI);
			channelImage.sprite = channelIcons[(int)channelTypeI];
			tChannelName.gameObject.SetActive(true);
			tChannelDescription.gameObject.SetActive(true);
			channelImage.gameObject.SetActive(true);
		}
		else
		{
			channelType = ChannelDAO.ChannelType.Undefined;
			tChannelName.gameObject.SetActive(false);
			tChannelDescription.gameObject.SetActive(false);
			channelImage.gameObject.SetActive(false);
		}

		// Each skill is drawn as a percent of 100.
		skills[0].SetPercent(youtuber.scripting, 100);
		skills[1].SetPercent(youtuber.acting, 100);
		skills[2].SetPercent(youtuber.sound, 100);
		skills[3].SetPercent(youtuber.editing, 100);
		skills[4].SetPercent(youtuber.effects, 100);

		personalidadName.text = LocaleManager.getLiteral(youtuber.perks.ToString().ToLower());
		personalidadHover.text = LocaleManager.getLiteral(youtuber.perks.ToString().ToLower() + "_hover_good");

		// Indexed by the raw perk value, unlike UIMyInfoPerk's minus-one lists.
		personalidadIcon.sprite = personalidadIcons[(int)youtuber.perks];

		//SI ES MI PERSONAJE
		if (youtuber.GetID() == Engine.Get().youtuber.GetID())
		{
			goBalance.SetActive(true);
			goContrato.SetActive(false);
			goNoContrato.SetActive(false);

			// Last month's income. Zero or less shows the bad balance sprite.
			float balance = ChannelDAO.GetIncomeLastMonth();
			labelBalance.text = LocaleManager.getLiteral("_income_per_month_n", "money", LocaleManager.formatMoney(balance, 0));

			if (balance > 0)
				imagebalance.sprite = imageBalanceOk;
			else
				imagebalance.sprite = imageBalanceBad;

			//SI ES UN COLABORADOR
		}
		else
		{
			goBalance.SetActive(false);


			long friendStatus = -1;
			float friendLevel = 0;
			DAO.Friend_data f = FriendData.GetByYoutuber(youtuber.GetID());
			if (f != null)
			{
				friendStatus = f.Relation;
				friendLevel = f.Level;
			}


			//SI NO ESTOY EN CASA NO LE PUEDO CONTRATAR.
			if (Engine.Get().current_house < 2)
			{
				goContrato.SetActive(false);
				goNoContrato.SetActive(true);
				textContractAlert.text = LocaleManager.getLiteral("_no_contratar_colaboradores");
			}

			//SIN RELACION COLABORADOR O EXCOLABORADOR. SIN OPCION A CONTRATAR
			else if (!(friendStatus == (int)FriendData.EFriendRelation.Friend || friendStatus == (int)FriendData.EFriendRelation.Colaborator) ||
				(friendStatus == (int)FriendData.EFriendRelation.Friend && friendLevel < 95))
			{
				//CONTRATO SIN BOTON
				goContrato.SetActive(true);
				// Reached by anyone not Friend or Colaborator, or by a Friend below level 95 (for
				// example 90). The salary is filled, but the contract box ends hidden because
				// goNoContrato is shown.
				goNoContrato.SetActive(true);

				textContractAlert.text = LocaleManager.getLiteral("_no_puedes_contratar");

				float salary = Engine.Get().collaborators.GetCollaboratorSalary(youtuber.GetID());
				textSalaryContract.text = LocaleManager.getLiteral("_salary_per_week_", "money", LocaleManager.formatMoney(salary, 0));
				//CONTRATO CON BOTON
			}
			else
			{
				// A Colaborator, or a Friend at level 95 or more. The button reads the fire text
				// when the collaborators list already holds this youtuber, otherwise the hire
				// text.
				goContrato.SetActive(true);
				goNoContrato.SetActive(false);

				float salary = Engine.Get().collaborators.GetCollaboratorSalary(youtuber.GetID());
				textSalaryContract.text = LocaleManager.getLiteral("_salary_per_week_", "money", LocaleManager.formatMoney(salary, 0));

				if (Engine.Get().collaborators.Get(youtuber.GetID()) != null)
				{
					textButtonContract.text = LocaleManager.getLiteral("_despedir");
				}
				else
				{
					textButtonContract.text = LocaleManager.getLiteral("_contratar");
				}
			}

		}

		// goNoContrato takes precedence: while it is shown, the contract box is hidden.
		if (goNoContrato.activeSelf) goContrato.SetActive(false);

		// Until the first row callback after In, the highlight goes to the hire row, otherwise to
		// the shown youtuber.
		if (menuSelected)
		{
			if (youtuberToHire != null && firstTime)
				StartCoroutine(showSelectedWait(menuSelected, youtuberToHire.GetID()));
			else
				StartCoroutine(showSelectedWait(menuSelected, youtuber.GetID()));

		}
	}

	/// <summary>
	/// Returns an empty string for any type without a case, such as Undefined.
	/// </summary>
	public string GetChannelDescription(ChannelDAO.ChannelType channel)
	{
		string desc = string.Empty;

		switch (channel)
		{
			case ChannelDAO.ChannelType.Cocina:
				desc = LocaleManager.getLiteral("_descripcion_canal_cocina");
				break;

			case ChannelDAO.ChannelType.Gaming:
				desc = LocaleManager.getLiteral("_descripcion_canal_juegos");
				break;

			case ChannelDAO.ChannelType.Music:
				desc = LocaleManager.getLiteral("_descripcion_canal_musica");
				break;

			case ChannelDAO.ChannelType.Fashion:
				desc = LocaleManager.getLiteral("_descripcion_canal_moda");
				break;
		}

		return desc;
	}

	public void OnButtonContratarDespedir()
	{
		if (youtuber.GetID() == Engine.Get().youtuber.GetID()) return;

		//if our house level is less than 2, we cant do anything.
		long friendStatus = -1;
		// Missing friend data leaves the status at -1, which fails the gate below.
		DAO.Friend_data f = FriendData.GetByYoutuber(youtuber.GetID());
		if (f != null)
		{
			friendStatus = f.Relation;
		} 
		// Same gate as the contract panel: house level 2 or more and a Friend (to hire) or
		// Colaborator (to fire) relation, else nothing happens.
		if (Engine.Get().current_house < 2 || (friendStatus != (int)FriendData.EFriendRelation.Friend && friendStatus != (int)FriendData.EFriendRelation.Colaborator)) return;

		PlayerStateManager psm2 = Game.instance.GetPlayerInSceneWithId(youtuber.GetID());

		// A non-collaborator is hired only while there is room. If the youtuber is in the scene,
		// the player queues an ask-collaboration action; otherwise the relation is raised
		// directly. Either way the screen hides.
		if (!Engine.Get().collaborators.IsCollaborator(youtuber.GetID()))
		{
			if (Engine.Get().collaborators.CanHireMorecollaborators())
			{
				if (psm2 != null)
				{
					Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_AskCollaboration, psm2, psm2.GetComponentInChildren<TPlayer>(), true, PlayerTalkState.ETalkSubject.None, 1));
					accionColaboradorPendiente = true;
					UIController.instance.HideActiveScreen(false);
				}
				else//he is not in game. No animation
				{
					FriendData.IncreaseRelation(FriendData.GetByYoutuber(youtuber.GetID()));
					accionColaboradorPendiente = true;

					UIController.instance.HideActiveScreen(false);
				}
			}
		}
		else
		{
			// In the scene, firing asks for confirmation in a popup with the youtuber's photo, and
			// only a confirmed answer performs StopColaboration. The screen hides at once without
			// waiting for the answer.
			if (psm2 != null)
			{
				Game.instance.youtubeGen.GetPhoto(youtuber, delegate (Sprite s, UnityEngine.Object data)
				{
					UIController.instance.ShowGenericPopupBiOkCancel(LocaleManager.getLiteral(youtuber.name), LocaleManager.getLiteral("_are_you_firing_me"), LocaleManager.getLiteral("minihistoria_positive_button_5"), LocaleManager.getLiteral("minihistoria_negative_button_5"), s, delegate (bool ok)
					{
						if (ok)
						{
							Engine.Get().npc.PerformAction(Game.instance.player[0], psm2, FriendData.EFriendActions.StopColaboration, psm2.GetComponentInChildren<TPlayer>(), FriendData.GetByYoutuber(youtuber.GetID()));
						}
					}, 0);
				});
				accionColaboradorPendiente = true;
				UIController.instance.HideActiveScreen(false);
			}
			else//he is not in game. No animation
			{
				Debug.Log(52);
				// Out of the scene, the relation is broken straight to Hater.
				FriendData.BreakRelation(FriendData.GetByYoutuber(youtuber.GetID()), FriendData.EFriendRelation.Hater);
				accionColaboradorPendiente = true;
				UIController.instance.HideActiveScreen(false);
			}
		}
	}
}
