/*
 * Runs the in-game HUD. Init chooses from the current place or scene which parts show (the HUD
 * canvas and the missions, videos and actions boxes), fills the three channel status bars and
 * subscribes to channel-status and buff messages. OnEnable and OnDisable attach and detach the
 * input handlers for the options menu, option shortcuts, phone, cancel and gamepad panel focus.
 * Those handlers share one 0.2-second debounce timestamp, and most refuse while loading, paused,
 * in a tutorial or behind a popup. Opening the options box pauses the engine, and closing it may
 * resume it.
 */
using System;
using System.Collections.Generic;

using DAO;

using UnityEngine;
using UnityEngine.UI;

public class UIGame : MonoBehaviour {
    public GameObject goBoxActions;
    public GameObject goBoxVideos;

    public UIUserInfo userInfo;
    public UIRec uiRec;
    public UIGameBoxVideosControl uiBoxVideos;
    public UIGameBoxMobile uiBoxMobile;
    public UIHUDMissions uiBoxMissions;
    public UITopEventCounter uiTopEvents;
    public GameObject uiBoxOptions;
    public GameObject uiControlsInfo;
    public GameObject uiActionsPanel;
    public GameObject uiVideosPanel;
    public GameObject uiLevelBox;
    public GameObject uiMoneyBox;
    public Animator animatorMobile;
    public Animator animatorMissions;
    public RectTransform iconTutorialMobile;
    /// <summary>
    /// World transform that the tutorial phone icon is placed over. SetTargetIconTutorialMobile
    /// sets it and HideIconTutorialMobile clears it; both the show and hide methods do nothing
    /// unless the icon and this target are non-null.
    /// </summary>
    private Transform targetIconTutorialMobile = null;

    [HideInInspector]
    public bool guiPadOnHUD = false;

    public bool screen = false;
    /// <summary>
    /// Set true when the options box is opened through the menu toggle, and false when an option
    /// shortcut is used instead.
    /// </summary>
    public bool fromMenuHud = false;

    /// <summary>
    /// Fill images for the three channel bars. fillAmount is the channel value divided by 100, so a
    /// value of 45 gives 0.45.
    /// </summary>
    public Image contentslider;
    public Image publicationslider;
    public Image eventslider;

    /// <summary>
    /// The Animator on each of these gets the "Good" trigger once a particle effect reaches its
    /// bar.
    /// </summary>
    public GameObject animEffectContent;
    public GameObject animEffectPublications;
    public GameObject animEffectEvents;

    /// <summary>
    /// Background, frame, icon and text sets per bar, passed together to setStatusBarEnabled to
    /// grey out or restore a whole bar.
    /// </summary>
    public Image contentsliderBg;
    public Image publicationsliderBg;
    public Image eventsliderBg;

    public Image contentsliderFrame;
    public Image publicationsliderFrame;
    public Image eventsliderFrame;

    public Image contentsliderIcon;
    public Image publicationsliderIcon;
    public Image eventsliderIcon;

    public Text contentsliderText;
    public Text publicationsliderText;
    public Text eventsliderText;

    /// <summary>
    /// Buff indicators; UpdateBuf shows at most one of the two.
    /// </summary>
    public Image BonusUp;
    public Image BonusDown;

    [Header("Alerts")]
    public GameObject alertMenuTalents;
    public GameObject alertMenuCards;
    public GameObject alertMenuStrikes;
    public GameObject alertMenuMoney;
	public GameObject alertProfile;

    [Header("options menu")]
    public Button menuButton;
    /// <summary>
    /// Indexed by (int)HUDOptions, so element order must match the enum (Profile = 0 … Bussiness =
    /// 6). buttonBoxOptionsBar uses the same indices for Talents and Bussiness.
    /// </summary>
    public Button[] buttonBoxOptions;
    public Button[] buttonBoxOptionsBar;

    /// <summary>
    /// Applied to the background and frame of a disabled status bar; null restores the default UI
    /// material.
    /// </summary>
    public Material greyscaleMat;

    /// <summary>
    /// Values double as indices into buttonBoxOptions and buttonBoxOptionsBar, so reordering them
    /// changes which button an input invokes.
    /// </summary>
    public enum HUDOptions {
        Profile,
        Talents,
        Cards,
        Channel,
        Money,
        Missions,
        Bussiness
    }

    /// <summary>
    /// Shared debounce for every input handler here. It uses unscaled real time, so it still works
    /// while the engine is paused. Example: an accepted press at 10.00 s blocks a press at 10.15 s
    /// but not one at 10.25 s.
    /// </summary>
    private float lastDPadActionTime = 0f;
    private const float DPadDelayTime = 0.2f;

    /// <summary>
    /// True while a particle is flying towards that bar. The matching Change*Value method ignores
    /// updates until the post-particle callback clears the flag.
    /// </summary>
    private bool contentValueBlockedByParticles = false;
    private bool publicationsValueBlockedByParticles = false;
    private bool eventsValueBlockedByParticles = false;

    /// <summary>
    /// Uses icon.enabled as the bar's current state, so materials and components are rewritten only
    /// when the state actually flips. Enabling clears the materials; disabling swaps in greyscale
    /// and hides the icon, text and fill.
    /// </summary>
    private void setStatusBarEnabled(Image bg, Image frame, Image icon, Image slider, Text t, bool enabled) {
        if (enabled) {
            if (!icon.enabled) {
                bg.material = null;
                frame.material = null;
                icon.enabled = true;
                t.enabled = true;
                slider.enabled = true;
            }
        } else {
            if (icon.enabled) {
                bg.material = greyscaleMat;
                frame.material = greyscaleMat;
                icon.enabled = false;
                t.enabled = false;
                slider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Expects Game.instance, the engine and ChannelDAO to be ready. Resets the boxes to their
    /// default visibility, then lets the place or scene checks below hide parts.
    /// </summary>
    public void Init() {
        uiBoxMissions.gameObject.SetActive(true);
        uiBoxMissions.Init();
        uiBoxMissions.Show();
        goBoxVideos.SetActive (true);
        goBoxActions.SetActive(true);
        uiBoxOptions.SetActive(false);
        uiControlsInfo.SetActive(false);
        if(alertProfile != null)
            alertProfile.SetActive(false);

        // No place means the full HUD. Wedding and giveaway places hide the whole HUD.
        if (Game.instance.place == null) {
            EnableHUD(true);
        } else if (Game.instance.place is Wedding || Game.instance.place is PrizeGiveAway) {
            EnableHUD (false);
        } else if (Game.instance.place is Concierto) {
            // For a concert, only an upcoming party of concert type 1–3 matters. Is_game == 1
            // hides the HUD; otherwise only missions and videos are hidden. With no upcoming
            // party, the defaults set above stay.
            DAO.Event actualConcert = Game.instance.GetEngine().youtuber.GetFutureParty();
            if (actualConcert != null) {
                Event_data data = EventDAO.GetEventData((int)actualConcert.Id_event);
                EventDAO.EType type = (EventDAO.EType)data.Type;
                    
                if (type == EventDAO.EType.Concierto1 || type == EventDAO.EType.Concierto2 || type == EventDAO.EType.Concierto3) {
                    if (actualConcert.Is_game == 1) {
                        EnableHUD(false);

                    } else {
                        uiBoxMissions.Hide();
                        goBoxVideos.SetActive (false);
                    }
                }
            }
        } else if (Loader.ActualScene == Loader.Escenario.Restaurante1 ||
                   Loader.ActualScene == Loader.Escenario.Restaurante2 ||
                   Loader.ActualScene == Loader.Escenario.Restaurante3) {
            EnableHUD(false);
        } else {
            // Any other place keeps the HUD but hides missions and videos, and an Actes place also
            // hides the actions box.
            EnableHUD(true);

            if (Game.instance.place is Actes)
                goBoxActions.SetActive(false);

            uiBoxMissions.Hide();
            goBoxVideos.SetActive (false);
        }

        uiTopEvents.CheckHasToShow();

        // Initial fills come straight from stored channel data, before any fx-driven updates
        // arrive.
        Channel channel = ChannelDAO.getChannel();
        contentslider.fillAmount = channel.ContentDesire / 100f;
        publicationslider.fillAmount = channel.PublicationDesire / 100f;
        eventslider.fillAmount = channel.ExposureDesire / 100f;

        // The publications bar is shown only if at least one of the three phones is owned; the
        // events bar needs narrative access to fairs.
        if (!TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Blackberry) && !TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Iphone) && !TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Samsung))
            publicationslider.enabled = false;
        else
            publicationslider.enabled = true;

        if (!Engine.Get().narrativa.CanAccessFerias())
            eventslider.enabled = false;
        else
            eventslider.enabled = true;

        // Clearing listeners first keeps repeated Init calls from stacking OnHUDMenu on the
        // button. Button clicks therefore pass the same debounce as the gamepad.
        if (menuButton != null) {
            menuButton.onClick.RemoveAllListeners();
            menuButton.onClick.AddListener (OnHUDMenu);
        }

        // Added here but removed in OnDisable and not re-added in OnEnable, so Init must run again
        // after a re-enable for bar and buff updates to resume.
        EventMessagingManager.AddListener<EventChangeChannelStatus>(UpdateChannelStatus);
        EventMessagingManager.AddListener<EventBufChange>(UpdateBuf);

        UpdateBoxOptionsAlerts();
    }

    /// <summary>
    /// Mirrors OnDisable. The controls-info handler is attached only when gamepad control is active
    /// at enable time, and OnDisable checks the same flag.
    /// </summary>
    private void OnEnable() {
        InputEventManager.OnHUDMenu += OnHUDMenu;
        InputEventManager.OnHUDOption += OnHUDOption;
        InputEventManager.OnShowMobilePhone += OnShowMobilePhone; 
        InputEventManager.OnCancel += OnCancelHUD;

        if(InputEventManager.IsGamePadControlled) {
            InputEventManager.OnShowControlsInfo += OnShowControlsInfo;
        }
        InputEventManager.OnFocusVideos += OnFocusVideos;
        InputEventManager.OnFocusActions += OnFocusActions;

        guiPadOnHUD = false;

        // Re-applies the bar gating from Init. Here the events bar is guarded against a missing
        // engine or narrative.
        if (!TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Blackberry) && !TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Iphone) && !TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Samsung))
            publicationslider.enabled = false;
        else
            publicationslider.enabled = true;

        if (Engine.Get() != null && Engine.Get().narrativa != null) {
            if (!Engine.Get().narrativa.CanAccessFerias())
                eventslider.enabled = false;
            else
                eventslider.enabled = true;
        }
    }

    /// <summary>
    /// Toggles the controls info panel. The hidden-canvas check runs before the debounce so it
    /// doesn't consume the timestamp. Every later rejection still updates it, so a refused press
    /// blocks the next 0.2 s.
    /// </summary>
    private void OnShowControlsInfo() {
         if (!UIController.instance.canvasHUD.enabled)
            return;

        if (Time.realtimeSinceStartup - lastDPadActionTime < DPadDelayTime) {
            return;
        }
        lastDPadActionTime = Time.realtimeSinceStartup;

        if(Game.instance == null || Game.instance.loading)
            return;

        if(Engine.Get().game_paused)
            return;

        if(UIController.instance.IsPauseActive())
            return;

        if(Engine.Get().tutorial.istutorialActive)
            return;
        
        if(UIController.instance.IsThereSomePopupOrScreenVisible())
            return;

        // Not while the options box or either gamepad panel is open.
        if(uiBoxOptions.activeSelf || GamepadGUIController.instance.IsPanelActive(uiActionsPanel) || GamepadGUIController.instance.IsPanelActive(uiVideosPanel))
            return;
            
        if(uiControlsInfo.activeSelf) {
            uiControlsInfo.SetActive(false);
        }
        else {
            uiControlsInfo.SetActive(true);
        }
    }

    /// <summary>
    /// Gives gamepad focus to the actions panel, ending the videos panel first.
    /// </summary>
    private void OnFocusActions() {
        if (!UIController.instance.canvasHUD.enabled)
            return;

        if (Time.realtimeSinceStartup - lastDPadActionTime < DPadDelayTime) {
            return;
        }
        lastDPadActionTime = Time.realtimeSinceStartup;

        if(Game.instance == null || Game.instance.loading)
            return;

        if(Engine.Get().game_paused)
            return;

        if(UIController.instance.IsPauseActive())
            return;

        if(Engine.Get().tutorial.istutorialActive)
            return;

        if(UIController.instance.IsThereSomePopupOrScreenVisible())
            return;

        if(uiBoxOptions.activeSelf)
            return;

        if(GamepadGUIController.instance.IsPanelActive(uiActionsPanel))
            return;

        // The videos panel is ended even if the queue check below then returns without starting
        // the actions panel.
        if(GamepadGUIController.instance.IsPanelActive(uiVideosPanel)) {
            GamepadGUIController.instance.EndPanel(uiVideosPanel);
        }

        if(goBoxActions.GetComponent<UIGameActions>().GetNumOrdersInQueue() == 0)
            return;

        uiControlsInfo.SetActive(false);
        GamepadGUIController.instance.StartPanel(uiActionsPanel);
    }

    /// <summary>
    /// Gives focus to the videos box, ending the actions panel first. It opens through
    /// uiBoxVideos.Open rather than StartPanel.
    /// </summary>
    private void OnFocusVideos() {
        if (!UIController.instance.canvasHUD.enabled)
            return;

        if (Time.realtimeSinceStartup - lastDPadActionTime < DPadDelayTime) {
            return;
        }
        lastDPadActionTime = Time.realtimeSinceStartup;

        if(Game.instance == null || Game.instance.loading)
            return;

        if(Engine.Get().game_paused)
            return;

        if(UIController.instance.IsPauseActive())
            return;

        if (Engine.Get().tutorial.istutorialActive)
            return;

        if (UIController.instance.IsThereSomePopupOrScreenVisible())
            return;

        if(uiBoxOptions.activeSelf)
            return;

        if(GamepadGUIController.instance.IsPanelActive(uiVideosPanel))
            return;

        if(GamepadGUIController.instance.IsPanelActive(uiActionsPanel)) {
            GamepadGUIController.instance.EndPanel(uiActionsPanel);
        }

        if (GamepadGUIController.instance.IsPanelActive(uiVideosPanel))
            return;

        // Needs at least one entry in videoMaker, and the player must be in the house.
        if (Engine.Get().videoMaker.Count == 0)
            return;

        if (!Loader.IsInHouse())
            return;

        uiControlsInfo.SetActive(false);
        uiBoxVideos.Open();
    }

    /// <summary>
    /// Opens the phone for player 0. The scene and canvas checks run before the debounce, so those
    /// rejections leave the timestamp untouched.
    /// </summary>
    public void OnShowMobilePhone() {
        if (Engine.Get().game_paused)
            return;

        if(Game.instance.loading)
            return;

        if (uiBoxOptions.activeSelf || GamepadGUIController.instance.IsPanelActive(uiActionsPanel) || GamepadGUIController.instance.IsPanelActive(uiVideosPanel))
            return;

        if (Loader.ActualScene == Loader.Escenario.cine || Loader.ActualScene == Loader.Escenario.Presentacion|| Loader.ActualScene == Loader.Escenario.Premis)
            return;

        if (!UIController.instance.canvasHUD.enabled) 
            return;

        if (Time.realtimeSinceStartup - lastDPadActionTime < DPadDelayTime) {
            return;
        }
        lastDPadActionTime = Time.realtimeSinceStartup;

        // Also blocked in every state that canShowHudOptions rejects, such as console or kitchen
        // use.
        if(!canShowHudOptions()) 
            return;

        // During a tutorial, only the Muro, Selfie and Evento tutorial states allow the phone.
        if(Engine.Get().tutorial.istutorialActive && !(Engine.Get().tutorial.actualTutorial is TutorialStateMuro) && !(Engine.Get().tutorial.actualTutorial is TutorialStateSelfie) && !(Engine.Get().tutorial.actualTutorial is TutorialStateEvento))
			return;

        if (UIController.instance.IsThereSomePopupOrScreenVisible())
            return;

        uiControlsInfo.SetActive(false);
        // The main screen is selected before the OA_Mobile order is queued, so the phone opens on
        // that screen when the action runs.
        Game.instance.player[0].SetMobileScreen(UIMobileDevice.ScreenType.Main);
		Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Mobile, Game.instance.player[0]));
    }

    /// <summary>
    /// Not a pure check: once past the scene and house tests it stamps lastDPadActionTime, so a
    /// second call within 0.2 s returns false. Restaurant and concert scenes and anywhere outside
    /// the house always refuse.
    /// </summary>
    private bool CanShowHUDMenu() {
        if(Loader.ActualScene == Loader.Escenario.Restaurante1 ||
                Loader.ActualScene == Loader.Escenario.Restaurante2 ||
                Loader.ActualScene == Loader.Escenario.Restaurante3 ||
                Loader.ActualScene == Loader.Escenario.Conciertos1 ||
                Loader.ActualScene == Loader.Escenario.Conciertos2 ||
                Loader.ActualScene == Loader.Escenario.Conciertos3) {
            return false;
        }

        if (!Loader.IsInHouse())
            return false;

        if (Time.realtimeSinceStartup - lastDPadActionTime < DPadDelayTime) {
            return false;
        }
        lastDPadActionTime = Time.realtimeSinceStartup;

        if(Game.instance == null || Game.instance.loading || UIController.instance.IsThereSomePopupOrScreenVisible() || UIController.instance.IsPauseActive())
            return false;

        // An active tutorial allows the menu only in the Muro, Selfie and Evento states; any other
        // active tutorial falls through to false.
        if(Engine.Get().tutorial.istutorialActive) {
            if(Engine.Get().tutorial.actualTutorial is TutorialStateMuro || Engine.Get().tutorial.actualTutorial is TutorialStateSelfie || Engine.Get().tutorial.actualTutorial is TutorialStateEvento) {
                return true;
            }            
        }

        if(Engine.Get().tutorial.istutorialActive)
            return false;

        return true;
    }

    /// <summary>
    /// Menu toggle with three outcomes in priority order: close an open options box; else turn a
    /// visible level-up notification into the full level-up popup (skipped during tutorials) and
    /// hide the notification; else open the options box.
    /// </summary>
    public void OnHUDMenu() {
        if(!CanShowHUDMenu())
            return;

        if (uiBoxOptions.activeInHierarchy) {
            HideBoxOptions();
        } else if (UIController.instance.notificationLevelUp.activeSelf) {
			if (!Engine.Get().tutorial.istutorialActive) {
				List<UIGenericPopup.Data.DataLevelUpItem> itemsList = YoutuberDAO.GetItemsForLevel (Engine.Get ().youtuber.mainLevel);
				UIController.instance.ShowPopupLevelup (Engine.Get ().youtuber.mainLevel,string.Empty, itemsList.ToArray());
			}
            UIController.instance.HideLevelNotification();
        } else {
            fromMenuHud = true;
            ShowBoxOptions();
        }
    }

    /// <summary>
    /// Shortcut to one options entry. Alerts and button interactability are refreshed first, so
    /// level and house locks are current before the click is invoked. A locked button is ignored.
    /// </summary>
    private void OnHUDOption(UIGame.HUDOptions op) {
        if(!CanShowHUDMenu())
            return;

        UpdateBoxOptionsAlerts();
        fromMenuHud = false;
        if (buttonBoxOptions[(int)op].IsInteractable()) {
            buttonBoxOptions[(int)op].onClick.Invoke();
        }
    }

    /// <summary>
    /// Copies state into the menu alert badges. The money and strikes badges mirror alerts already
    /// shown in userInfo and uiRec.
    /// </summary>
    public void UpdateBoxOptionsAlerts() {
        YoutuberController youtuber = Engine.Get().youtuber;
        if (youtuber != null) {
            if (youtuber.talentPoints > 0) {
                alertMenuTalents.SetActive(true);
            } else {
                alertMenuTalents.SetActive(false);
            }
        } else {
            alertMenuTalents.SetActive(false);
        }

        if (CardsDAO.cards_unread > 0) {
            alertMenuCards.SetActive(true);
        } else
            alertMenuCards.SetActive(false);

        if (userInfo.expensesAlert.activeSelf) {
            alertMenuMoney.SetActive(true);
        } else
            alertMenuMoney.SetActive(false);

        if (uiRec.alert_strikes.activeSelf) {
            alertMenuStrikes.SetActive(true);
        } else
            alertMenuStrikes.SetActive(false);

        // Talents unlock at main level 2 and Bussiness at house 3. For example, level 1 or house 2
        // leaves them locked. Each chained assignment gives the bar component and the button's
        // interactable flag the same value.
        if (youtuber != null && youtuber.mainLevel >= 2) {
            if (buttonBoxOptions[(int)HUDOptions.Talents] != null && buttonBoxOptionsBar[(int)HUDOptions.Talents] != null) {
                buttonBoxOptionsBar[(int)HUDOptions.Talents].enabled = buttonBoxOptions[(int)HUDOptions.Talents].interactable = true;
            }
        } else {
            if (buttonBoxOptions[(int)HUDOptions.Talents] != null && buttonBoxOptionsBar[(int)HUDOptions.Talents] != null) {
                buttonBoxOptionsBar[(int)HUDOptions.Talents].enabled = buttonBoxOptions[(int)HUDOptions.Talents].interactable = false;
            }
        }

		if (Engine.Get ().current_house >= 3) {
			if (buttonBoxOptions [(int)HUDOptions.Bussiness] != null && buttonBoxOptionsBar [(int)HUDOptions.Bussiness] != null) {
				buttonBoxOptionsBar [(int)HUDOptions.Bussiness].enabled = buttonBoxOptions[(int)HUDOptions.Bussiness].interactable = true;
			}
		} else {
			if (buttonBoxOptions [(int)HUDOptions.Bussiness] != null && buttonBoxOptionsBar [(int)HUDOptions.Bussiness] != null) {
				buttonBoxOptionsBar [(int)HUDOptions.Bussiness].enabled = buttonBoxOptions[(int)HUDOptions.Bussiness].interactable = false;
			}
		}
    }

    /// <summary>
    /// Opens the options box only when canShowHudOptions allows it. The engine is paused unless it
    /// is already paused.
    /// </summary>
    public void ShowBoxOptions() {
        if(canShowHudOptions()) {
            UpdateBoxOptionsAlerts();
            uiBoxOptions.SetActive(true);

            if((Engine.Get() != null) && !Engine.Get().game_paused)
                Engine.Get().pause();
        }
    }

    /// <summary>
    /// Reads player 0's state first, so the player must exist. Computer use is allowed only while
    /// chatting with a friend or responding to comments.
    /// </summary>
    public bool canShowHudOptions() {
        EPlayerStates state = Game.instance.player[0].currentStateEnum;
        if (UIController.instance.IsPauseActive() || UIController.instance.IsTherePopupVisible()) 
            return false;

        if(Game.instance.cameras.IsMovingCamera)
            return false;

        if (Loader.ActualScene == Loader.Escenario.Premis || Loader.ActualScene == Loader.Escenario.Presentacion|| Loader.ActualScene == Loader.Escenario.cine)
            return false;

        if(state == EPlayerStates.PS_ComputerUse) {
            if(Game.instance.player[0].youtuber.action != YoutuberController.YoutuberAction.ChatingFriend && Game.instance.player[0].youtuber.action != YoutuberController.YoutuberAction.RespondingComments)
                return false;
        }
        
        // Console, portable, tablet, kitchen and music activities, solo or duo, block the menu, as
        // does an active selfie camera.
        if(state  == EPlayerStates.PS_ConsoleUse || state == EPlayerStates.PS_PlayConsoleDuo || state == EPlayerStates.PS_UsePortable || state == EPlayerStates.PS_PlayPortableDuo
           || state  == EPlayerStates.PS_PlayComputerDuo || state == EPlayerStates.PS_UseTablet || state == EPlayerStates.PS_PlayTabletDuo || state == EPlayerStates.PS_HouseCocina
           || state == EPlayerStates.PS_HouseCocinaTecnica || state == EPlayerStates.PS_HouseCocinaDuo || state == EPlayerStates.PS_PlayMusic || state == EPlayerStates.PS_PlayMusicDuo || UIController.instance.selfieCamera.gameObject.activeSelf)
            return false;

        return true;
    }

    /// <summary>
    /// Does nothing if the box is already hidden. Time resumes only when UIController.canResumeTime
    /// reports true.
    /// </summary>
    public void HideBoxOptions() {

        if(!uiBoxOptions.activeSelf)
            return;

        uiBoxOptions.SetActive(false);

        if(Engine.Get() != null && UIController.instance.canResumeTime())
            Engine.Get().resume();
    }

    public bool IsBoxOptionsOpen() {
        return uiBoxOptions.activeSelf;
    }

    /// <summary>
    /// Closes at most one layer per press, in this order: options box, controls info, videos panel,
    /// actions panel. It has no debounce.
    /// </summary>
    public void OnCancelHUD() {
        if(Game.instance.loading)
            return;

        if(Engine.Get().tutorial.istutorialActive || UIController.instance.IsThereSomePopupOrScreenVisible())
            return;

        if(uiBoxOptions.activeInHierarchy) {
            HideBoxOptions();
        } else if(uiControlsInfo.activeSelf) {
            uiControlsInfo.SetActive(false);
        } else if(GamepadGUIController.instance.IsPanelActive(uiVideosPanel)) {
            GamepadGUIController.instance.EndPanel(uiVideosPanel);
        } else if(GamepadGUIController.instance.IsPanelActive(uiActionsPanel)) {
            GamepadGUIController.instance.EndPanel(uiActionsPanel);
        }
    }


    private void OnDisable() {
        InputEventManager.OnHUDMenu -= OnHUDMenu;
        InputEventManager.OnHUDOption -= OnHUDOption;
        InputEventManager.OnCancel -= OnCancelHUD;
        InputEventManager.OnShowMobilePhone -= OnShowMobilePhone;

        if(InputEventManager.IsGamePadControlled) {
            InputEventManager.OnShowControlsInfo -= OnShowControlsInfo;
        }
        InputEventManager.OnFocusVideos -= OnFocusVideos;
        InputEventManager.OnFocusActions -= OnFocusActions;

        // Undoes the message listeners added in Init.
        EventMessagingManager.RemoveListener<EventChangeChannelStatus>(UpdateChannelStatus);
        EventMessagingManager.RemoveListener<EventBufChange>(UpdateBuf);
    }

    /// <summary>
    /// Each bar is gated on its own: content needs subscribers, publications needs an owned phone,
    /// events needs fairs access. A positive gain with fx set starts a particle 0.6 units above the
    /// event's 3D position and flying to the bar; otherwise the total is applied at once.
    /// </summary>
    private void UpdateChannelStatus(EventChangeChannelStatus ev) {
        if(ChannelDAO.total_subscribers > 0) {
            setStatusBarEnabled(contentsliderBg, contentsliderFrame, contentsliderIcon, contentslider, contentsliderText, true);

            // Example: content 5, total 60, fx set. The bar is blocked, a non-fx update to 62 in
            // the meantime is dropped, and on arrival the callback sets 0.60 from the captured
            // total.
            if(ev.content > 0.0f && ev.fx) {
                contentValueBlockedByParticles = true;
                UISpawner.StartExpFX(ev.object3Position + Vector3.up * 0.6f, () => { 
                    PostParticle_ContentValue(ev.totalcontent); 
                }, YoutubersEnums.FXType.content, contentslider.gameObject);
            } else {
                ChangeContentValue(ev.totalcontent);
            }
        } else {
            setStatusBarEnabled(contentsliderBg, contentsliderFrame, contentsliderIcon, contentslider, contentsliderText, false);
        }

        if(TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Blackberry) || TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Iphone) || TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Samsung)) {
            setStatusBarEnabled(publicationsliderBg, publicationsliderFrame, publicationsliderIcon, publicationslider, publicationsliderText, true);

            if(ev.publications > 0.0f && ev.fx) {
                publicationsValueBlockedByParticles = true;
                UISpawner.StartExpFX(ev.object3Position + Vector3.up * 0.6f, () => {
                                                                                              PostParticle_PublicationsValue(ev.totalpublications); 
                    										 },
                                                                                              YoutubersEnums.FXType.publish, publicationslider.gameObject); 
            } else {
                ChangePublicationsValue(ev.totalpublications);
            }
        } else {
            setStatusBarEnabled(publicationsliderBg, publicationsliderFrame, publicationsliderIcon, publicationslider, publicationsliderText, false);
        }

        if(Engine.Get().narrativa.CanAccessFerias()) {
            setStatusBarEnabled(eventsliderBg, eventsliderFrame, eventsliderIcon, eventslider, eventsliderText, true);

            if(ev.events > 0.0f && ev.fx) {
                eventsValueBlockedByParticles = true;
                UISpawner.StartExpFX(ev.object3Position + Vector3.up * 0.6f, () => { 
                    PostParticle_EventsValue(ev.totalevents); 
                }, YoutubersEnums.FXType.exposure, eventslider.gameObject); 
            } else {
                ChangeEventsValue(ev.totalevents);
            }
        } else {
            setStatusBarEnabled(eventsliderBg, eventsliderFrame, eventsliderIcon, eventslider, eventsliderText, false);
        }
    }

    /// <summary>
    /// The flag is cleared before the value is applied, since ChangeContentValue skips updates
    /// while it is set.
    /// </summary>
    private void PostParticle_ContentValue(float newValue) {
        contentValueBlockedByParticles = false;
        ChangeContentValue(newValue);
        animEffectContent.GetComponent<Animator>().SetTrigger("Good"); 
    }

    private void PostParticle_PublicationsValue(float newValue) {
        publicationsValueBlockedByParticles = false;
        ChangePublicationsValue(newValue);
        animEffectPublications.GetComponent<Animator>().SetTrigger("Good"); 
    }

    private void PostParticle_EventsValue(float newValue) {
        eventsValueBlockedByParticles = false;
        ChangeEventsValue(newValue);
        animEffectEvents.GetComponent<Animator>().SetTrigger("Good"); 
    }

    /// <summary>
    /// Takes totals on a 0–100 scale; the division maps them to fillAmount.
    /// </summary>
    private void ChangeContentValue(float newValue) {
        if(!contentValueBlockedByParticles) {
            contentslider.fillAmount = newValue / 100f;
        }
    }

    private void ChangePublicationsValue(float newValue) {
        if(!publicationsValueBlockedByParticles) {
            publicationslider.fillAmount = newValue / 100f;
        }
    }

    private void ChangeEventsValue(float newValue) {
        if(!eventsValueBlockedByParticles) {
            eventslider.fillAmount = newValue / 100f;
        }
    }
    
    /// <summary>
    /// A positive duration shows up-arrow for a positive mod and down-arrow otherwise, so a mod of
    /// 0 shows down. A duration of 0 or less hides both.
    /// </summary>
    private void UpdateBuf(EventBufChange ev) {
        if(ev.duration > 0.0f) {
            if(ev.mod > 0.0f) {
                BonusUp.gameObject.SetActive(true);
                BonusDown.gameObject.SetActive(false);
            } else {
                BonusUp.gameObject.SetActive(false);
                BonusDown.gameObject.SetActive(true);
            }
        } else {
            BonusUp.gameObject.SetActive(false);
            BonusDown.gameObject.SetActive(false);
        }
    }

    public void HideVideos () {
        goBoxVideos.SetActive (false);
    }

    public void ShowVideos () {
        goBoxVideos.SetActive (true);
    }

    /// <summary>
    /// Drives the missions animator through UIController.instance.uiGame rather than this
    /// instance's field. The opposite trigger is reset so a pending one cannot fire afterwards.
    /// </summary>
    public void EnableHUD (bool enable) {
        if (enable) {
            UIController.instance.ShowCanvasHUD();

			UIController.instance.uiGame.animatorMissions.ResetTrigger ("out");
			UIController.instance.uiGame.animatorMissions.SetTrigger ("in");

        } else {
            UIController.instance.HideCanvasHUD();

			UIController.instance.uiGame.animatorMissions.ResetTrigger ("in");
			UIController.instance.uiGame.animatorMissions.SetTrigger ("out");
        }
    }

    /// <summary>
    /// Toggles only the canvas and leaves the missions animator untouched.
    /// </summary>
    public void EnableHUDMobile(bool enable) {
        if(enable) {
            UIController.instance.ShowCanvasHUD();
        }
        else {
            UIController.instance.HideCanvasHUD();
        }
    }

    public void SetTargetIconTutorialMobile(Transform target) {
        targetIconTutorialMobile = target;
    }

    /// <summary>
    /// Places the icon once per call, so it must be called again to follow a moving target. The
    /// viewport point (0–1) is scaled to the parent's size and shifted by half, giving an offset
    /// from the centre. Example: width 1920, x 0.75 gives 1440 − 960 = 480.
    /// </summary>
    public void ShowIconTutorialMobile() {
        if(iconTutorialMobile && targetIconTutorialMobile) {
            iconTutorialMobile.gameObject.SetActive(true);
            RectTransform rect = transform.parent.GetComponent<RectTransform>();
            Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(targetIconTutorialMobile.position);
            Vector2 proportionalPosition = new Vector2(ViewportPosition.x * rect.sizeDelta.x - rect.sizeDelta.x * 0.5f,  ViewportPosition.y * rect.sizeDelta.y - rect.sizeDelta.y * 0.5f);
            iconTutorialMobile.anchoredPosition = proportionalPosition;
        }
    }

    /// <summary>
    /// Also forgets the target, so ShowIconTutorialMobile does nothing until a new target is set.
    /// </summary>
    public void HideIconTutorialMobile() {
        if(iconTutorialMobile && targetIconTutorialMobile) {
            iconTutorialMobile.gameObject.SetActive(false);
            targetIconTutorialMobile = null;
        }
    }
}
