/*
 * Drives the gameplay HUD for the selected youtuber: name, avatar, level, experience bar, energy,
 * money and alert badges, plus buttons that open menu screens. Update does a one-time setup after
 * each scene load, then polls the engine every frame. While a youtuber is known, it also refreshes
 * energy, the talent and card alerts and the animated XP bar. Money changes arrive as events and
 * are shown as a delayed tween of the money text with a floating delta. Changing the selected
 * youtuber goes through UpdateCollaboratorsState, which resets the cached youtuber and snaps the
 * bar and money text without animating.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;

public class UIUserInfo : MonoBehaviour {

    public Text textName;
    public Text textLevel;
    public Text textMoney;

    public Image imageAvatar;
    public Image imageTalent;

    public Button buttonProfilePC;

    public GameObject UIHUDEffectText;

    [Header("Energy")]
    public Text textEnergy;
    public Animator animBombilla;
    /// <summary>
    /// Last energy value shown; it is compared with each new reading to pick the bulb animation
    /// trigger.
    /// </summary>
    long numEnergy = 0;

    [Header("MoneyBox")]
    public Animator moneyAnimator;
    public Text textmoneyAnimate;
    public Text hoverText;
    public NewHover hover;
    public GameObject expensesAlert;
    public GameObject animMoneyEffect;

    [Header("XPBar")]
    public Image imgExpBar;
    public GameObject animEffectEXP;
    public GameObject maxEXPText;
    public NewHover hoverXP;
    public Text hoverXPText;


    public Color colorDefault = Color.black;
    public Color colorWarning = Color.yellow;
    public Color colorAlert = Color.red;

    float timeCount;

    YoutuberController youtuber = null;
    /// <summary>
    /// A sentinel of -1 means no month has been recorded yet; the first Update sets it.
    /// </summary>
    int lastMonth = -1;
    int lastYoutuberLevel = -1;
    /// <summary>
    /// Cached level and XP that UpdateEXPBar compares against to tell when the bar needs a new
    /// target; -1 forces the first check to count as changed.
    /// </summary>
    float lastYoutuberXP = -1;
    bool initialized = false;
    /// <summary>
    /// Target fill for the bar, measured within levelDisplay's range. It can exceed 1 when several
    /// levels were gained, and the bar then fills and rolls over once per level.
    /// </summary>
    float wantedAmount = -1;
    [Header("Hovers")]
    public Animator animAvatar;

    [Header("Alerts")]
    public GameObject talentAlert;
    public Text talentAlertText;
    public GameObject cardsAlert;
    public Text cardsAlertText;

    [Header("Colaborators")]
    public GameObject collaboratorsBox;
    public UIGameCollaboratorButton[] collaboratorButtons;
    public GameObject collaboratorsControllerButton;

    /// <summary>
    /// These listeners stay for the whole object lifetime and are removed in OnDestroy, unlike the
    /// enable-scoped ones below.
    /// </summary>
    void Awake() {

        EventMessagingManager.AddListener<EventMoneyChange>(OnMoneyChange);

        TutorialManager.OnTutorialLoaded += OnTutorialReady;
        TutorialManager.OnTutorialChange += OnTutorialChange;

        Game.eventYoutuberSelected += UpdateCollaboratorsState;

        textEnergy.text = System.String.Empty;

        if (buttonProfilePC != null) {
            buttonProfilePC.onClick.RemoveAllListeners();
            buttonProfilePC.onClick.AddListener(OnButtonStatsClicked);
        }
    }

    void OnDestroy() {
        EventMessagingManager.RemoveListener<EventMoneyChange>(OnMoneyChange);

        TutorialManager.OnTutorialLoaded -= OnTutorialReady;
        TutorialManager.OnTutorialChange -= OnTutorialChange;

        Game.eventYoutuberSelected -= UpdateCollaboratorsState;
    }

    /// <summary>
    /// Player toggling and scene-load callbacks are active only while the component is enabled.
    /// </summary>
    void OnEnable() {
        InputEventManager.OnPlayerToggle += OnPlayerChange;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelLoaded;
    }

    void OnDisable() {
        InputEventManager.OnPlayerToggle -= OnPlayerChange;
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnLevelLoaded;
    }

    void OnPlayerChange() {
        // The index returned by the engine is used directly as an index into collaboratorButtons,
        // so the button array must line up with the engine's youtuber order.
        int newYt = Engine.Get().SelectNextYoutuber();
        collaboratorButtons[newYt].OnSelectButton();
    }

    void OnTutorialReady() {
        if (Engine.Get().tutorial.IsCompleted<TutorialStateVideo>() == false) {
        }
    }

    void OnTutorialChange(TutorialState.EObjective objCompleted) {
        if (Engine.Get().tutorial.IsCompleted<TutorialStateVideo>() == true) {
        }
    }

    /// <summary>
    /// Not available in the cine scene, and it only acts while the main camera is the active one.
    /// </summary>
    public void OnButtonCenterCharacter() {
        if (Loader.ActualScene == Loader.Escenario.cine) {
            return;
        }

        PlayerStateManager character = Game.instance.player[0];

        if (character != null && Game.instance.cameras.GetActiveCamera() == Game.instance.cameras.mainCamera) {
            Vector3 fwd = Game.instance.cameras.mainCamera.transform.forward;
            // Forward is flattened onto the ground plane so the new centre sits half a unit in
            // front of the character, whatever the camera's pitch.
            fwd.y = 0.0f;
            Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(character.transform.position + fwd.normalized * 0.5f, 0, true, -1, 2);
        }
    }

    /// <summary>
    /// Clearing the flag makes the next non-loading Update redo the per-scene setup.
    /// </summary>
    void OnLevelLoaded( UnityEngine.SceneManagement.Scene _scene, UnityEngine.SceneManagement.LoadSceneMode _mode ) {
        timeCount = 0;
        initialized = false;
    }

    void Update() {
        if (Game.instance.loading)
            return;
        // One-time setup after each load: unread cards, money colour, current month and an instant
        // snap of the XP bar to the real level.
        if (!initialized) {
            CardsDAO.InitUnread();
            SetMoneyColor();
            initialized = true;
            lastMonth = LocaleManager.getDateTime(Engine.Get().current_day).Month;
            UpdateEXPBar(true);
        }

        if (youtuber != null) {
            if (timeCount + 1 < Time.timeSinceLevelLoad) {
                timeCount = Time.timeSinceLevelLoad;
            }
            UpdateEXPBar();
            long numx = VideoMaker.GetCurrentEnergyYoutuber(youtuber);
            if (animBombilla != null) {
                // Energy starts at 0, so the first positive reading fires "Ganar" once.
                if(numx > numEnergy) {
                    animBombilla.SetTrigger("Ganar");
                } else if(numx < numEnergy) {
                    animBombilla.SetTrigger("Perder");
                }
            }
            numEnergy = numx;
            string value = numEnergy + " / " + VideoMaker.getMaxEnergyPoints(VideoMaker.getAnyYoutuberChannelLevel(youtuber.data));
            // Assigning only on change avoids rebuilding the text every frame.
            if (textEnergy.text != value)
                textEnergy.text = value;


            //Talents alert
            int alert_value = Game.instance.GetEngine().youtuber.talentPoints;
            // The count is written only when the badge turns on; it is hidden again once no talent
            // points remain.
            if (alert_value > 0 && !talentAlert.activeSelf) {
                talentAlert.SetActive(true);
                if (talentAlertText != null) {
                    talentAlertText.text = alert_value.ToString();
                }
            } else if (alert_value == 0 && talentAlert.activeSelf) {
                talentAlert.SetActive(false);
            }

            //Cards Album alert
            if (CardsDAO.cards_unread > 0 && !cardsAlert.activeSelf) {
                cardsAlert.SetActive(true);
                if (cardsAlertText != null) {
                    cardsAlertText.text = CardsDAO.cards_unread.ToString();
                }
            }else if (CardsDAO.cards_unread <=0 && cardsAlert.activeSelf) {
                cardsAlert.SetActive(false);
            }
        }

        // The month check runs even with no youtuber. The expenses alert is raised on every month
        // change when a house is owned, and only OnButtonWeeklyExpensesClicked hides it.
        int monthx = LocaleManager.getDateTime(Engine.Get().current_day).Month;
        if (lastMonth != monthx) {
            //Monthly expenses alert
            if(Engine.Get().current_house > 0 && !expensesAlert.activeSelf) {
                expensesAlert.SetActive(true);
            }
            lastMonth = monthx;
        }
    }
    int levelDisplay;
    /// <summary>
    /// Records the level and XP the target was computed from. Fill is XP above the threshold of
    /// levelDisplay, divided by the span up to levelDisplay+1. For example, thresholds 100 and 200
    /// with 250 XP give 1.5. The guard keeps a zero span from dividing and yields 0.
    /// </summary>
    void UpdateXpValues() {
        lastYoutuberLevel = youtuber.GetLevel();
        lastYoutuberXP = youtuber.GetCurrentMainExp();
        float neededforNextLevel = youtuber.GetCurrentMainExp() - YoutuberController.getExperienciePerLevel(levelDisplay);
        float totalNeededXpForNextLevel = YoutuberController.getExperienciePerLevel(levelDisplay + 1) - YoutuberController.getExperienciePerLevel(levelDisplay);
        if (totalNeededXpForNextLevel > 0.0001f) {
            wantedAmount = neededforNextLevel / totalNeededXpForNextLevel;
        } else {
            wantedAmount = 0;
        }
    }

    /// <summary>
    /// With instant set, the bar snaps to the real level. Otherwise it animates from the displayed
    /// level toward the target, rolling over level by level.
    /// </summary>
    void UpdateEXPBar(bool instant = false) {
        if (youtuber == null) {
            Debug.Log("Youtuber iba a ser null");
            // The youtuber is fetched lazily here, so Update can start drawing once the engine has
            // a selected youtuber.
            youtuber = Engine.Get().GetSelectedYoutuber();
        }
        if (youtuber == null) {
            return;
        }

        // Check if contraint is dirty
        if (lastYoutuberLevel != youtuber.GetLevel() || lastYoutuberXP != youtuber.GetCurrentMainExp() || instant) {
            if (instant) levelDisplay = youtuber.GetLevel();   // the snap's fill is measured within the real level
            UpdateXpValues();

            if (instant) {
                if (imgExpBar != null) {
                    imgExpBar.fillAmount = wantedAmount;
                }
                levelDisplay = lastYoutuberLevel;
                if (textLevel != null) {
                    textLevel.text = levelDisplay.ToString();
                }
                if (imageTalent != null) {
                    imageTalent.gameObject.SetActive(youtuber.talentPoints > 0);
                }

                return;
            }
        }

        if (imgExpBar != null) {

            // On reaching full, the displayed level advances, the bar resets and the target is
            // recomputed. In the example, with a next threshold of 350, the new target is
            // (250-200)/150, about 0.33.
            if (imgExpBar.fillAmount > 0.9999f) {
                levelDisplay++;
                imgExpBar.fillAmount = 0;
                if (textLevel != null) {
                    textLevel.text = levelDisplay.ToString();
                }
                if (imageTalent != null) {
                    imageTalent.gameObject.SetActive(youtuber.talentPoints > 0);
                }
                UpdateXpValues();
            }

            if (imgExpBar.fillAmount < wantedAmount) {
                // The bar fills at 0.4 per second, so one full level takes 2.5 s. On a long frame
                // (over 0.2 s) the rate drops to 0.05 so a hitch doesn't jump the bar.
                float tempo = 0.4f;
                if (Time.deltaTime > 0.2f) {
                    tempo = 0.05f;
                }
                imgExpBar.fillAmount = imgExpBar.fillAmount + Time.deltaTime * tempo;
            } else if (imgExpBar.fillAmount > wantedAmount) {
                imgExpBar.fillAmount = wantedAmount;
            }


            // At the MaxHome progress stage the bar is pinned at 0.99 in red. That stays below the
            // 0.9999 roll-over check, so no further level-ups are shown.
            if (Engine.Get() != null && Engine.Get().progress != null && Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.MaxHome)) {
                imgExpBar.color = new Color32(204, 63, 63, 255);
                maxEXPText.SetActive(true);
                imgExpBar.fillAmount = 0.99f;
            } else {
                maxEXPText.SetActive(false);
                imgExpBar.color = new Color32(255, 167, 0, 255);
            }
        }
    }

    /// <summary>
    /// Unlike the other openers, this hides the box options right away instead of in the ShowScreen
    /// callback.
    /// </summary>
    public void OnMyChannelButtonClicked() {
        if(UIController.instance.uiGame.canShowHudOptions() == false) {
            return;
        }

        UIController.instance.uiGame.UpdateBoxOptionsAlerts();

        UIController.instance.uiGame.fromMenuHud = false;
        // Tab and section are reset so the channel screen opens at its first view.
        UIChannelScreen.current_tab = 0;
        UIChannelScreen.current_section = 0;
        UIController.instance.ShowScreen(UIController.EPopup.Channel);
        UIController.instance.uiGame.HideBoxOptions();
    }

    /// <summary>
    /// With a pending level-up, the button shows the level-up popup (except while a tutorial is
    /// active) and clears the notification. Otherwise it opens the profile.
    /// </summary>
    public void OnButtonStatsClicked() {
        if (UIController.instance.uiGame.canShowHudOptions() == false) {
            return;
        }

        if (UIController.instance.hasleveledup) {
            if (Engine.Get().tutorial.istutorialActive == false) {
                List<UIGenericPopup.Data.DataLevelUpItem> items = YoutuberDAO.GetItemsForLevel(Engine.Get().youtuber.mainLevel);
                UIController.instance.ShowPopupLevelup(Engine.Get().youtuber.mainLevel, string.Empty, items.ToArray());
            }
            UIController.instance.HideLevelNotification();
        } else {

            UIController.instance.uiGame.UpdateBoxOptionsAlerts();
            UIController.instance.uiGame.fromMenuHud = false;
            Game.instance.ShowProfile(null);
        }
    }

    public void OnButtonTalentsClicked() {
        if (UIController.instance.uiGame.canShowHudOptions() == false) {
            return;
        }

        UIController.instance.uiGame.UpdateBoxOptionsAlerts();

        UIController.instance.uiGame.fromMenuHud = false;
        UIController.instance.ShowScreen(UIController.EPopup.Talents, () => {
            UIController.instance.uiGame.HideBoxOptions();
        });
    }

    /// <summary>
    /// With unread cards and awarded cards, new cards go to the new-card popup and the album is not
    /// opened. If none come back, or none were awarded, the unread count is zeroed and the album
    /// opens instead.
    /// </summary>
    public void OnButtonCardsClicked() {
        if (UIController.instance.uiGame.canShowHudOptions() == false) {
            return;
        }

        bool showcards = false;
        if (CardsDAO.cards_unread > 0) {
            UIController.instance.uiGame.UpdateBoxOptionsAlerts();
            if (Engine.Get().savegameData.Cards_awarded > 0) {
                DAO.Action_cards cardx = CardsDAO.getNewCardsIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 3);
                if (cardx.Count > 0) {
                    UIController.instance.ShowPopupNewCard(cardx);
                } else {
                    CardsDAO.cards_unread = 0;
                    showcards = true;
                }
            } else {
                CardsDAO.cards_unread = 0;
                showcards = true;
            }
        } else {
            showcards = true;
        }
        
        if (showcards) {
            UIController.instance.ShowScreen(UIController.EPopup.CardsAlbum, ()=> {
                UIController.instance.uiGame.HideBoxOptions();
            }); 
        }
    }

    /// <summary>
    /// Opening the expenses screen is what clears the monthly expenses alert raised in Update.
    /// </summary>
    public void OnButtonWeeklyExpensesClicked() {
        if (UIController.instance.uiGame.canShowHudOptions() == false) {
            return;
        }

        UIController.instance.uiGame.UpdateBoxOptionsAlerts();

        UIController.instance.uiGame.fromMenuHud = false;
        expensesAlert.SetActive(false);
        UIController.instance.ShowScreen(UIController.EPopup.WeeklyExpenses, () => {
            UIController.instance.uiGame.HideBoxOptions();
        });
    }

    public void OpenNetworks() {
        if (UIController.instance.uiGame.canShowHudOptions() == false) {
            return;
        }

        UIController.instance.uiGame.UpdateBoxOptionsAlerts();

        UIController.instance.uiGame.fromMenuHud = false;
        UIChannelScreen.current_tab = 0;
        UIChannelScreen.current_section = 0;
        UIController.instance.ShowScreen(UIController.EPopup.Networks, ()=> {
            UIController.instance.uiGame.HideBoxOptions();
        });
    }

    public void OpenMissions() {
        if (UIController.instance.uiGame.canShowHudOptions() == false) {
            return;
        }

        UIController.instance.uiGame.UpdateBoxOptionsAlerts();
        UIController.instance.uiGame.fromMenuHud = false;
        UIController.instance.ShowScreen(UIController.EPopup.MissionPopup, () => {
            UIController.instance.uiGame.HideBoxOptions();
        });
    }

    /// <summary>
    /// Max() is treated as the highest usable slot index, inclusive. With Max 2, buttons 0 to 2 are
    /// initialized (slots beyond the youtuber list get null) and the rest are hidden.
    /// </summary>
    public void InitCollaborators() {
        
        int len = Engine.Get().collaborators.Max();
        List<YoutuberController> youtubers = Engine.Get().collaborators.Get();

        for (int i = 0; i < collaboratorButtons.Length; i++) {
            if(i <= len) {
                collaboratorButtons[i].Init(i, youtubers.Count > i ? youtubers[i] : null, this);
            } else {
                collaboratorButtons[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < collaboratorButtons.Length; i++) {
            collaboratorButtons[i].UpdateSelectState(Engine.Get().youtuberSelected);
        }
        // The switch-player button appears only when more than one youtuber exists.
        if (youtubers.Count > 1) {
            collaboratorsControllerButton.SetActive(true);
        } else {
            collaboratorsControllerButton.SetActive(false);
        }
    }

    /// <summary>
    /// Runs on every youtuber-selection event. It replaces the cached youtuber and snaps the XP bar
    /// to that youtuber's real level.
    /// </summary>
    public void UpdateCollaboratorsState() {
        youtuber = Engine.Get().GetSelectedYoutuber();
        if(youtuber == null) {
            return;
        }

        UpdateEXPBar(true);

        textMoney.text = LocaleManager.formatMoney((int)Game.instance.GetEngine().Money, 0);
        // Setting the tween origin to the current money keeps the next money animation from
        // starting at a stale value.
        previousMoneyDest = Game.instance.GetEngine().Money;

        if (textName != null) {
            textName.text = youtuber.name;
        }

        // The avatar arrives through a callback, so the sprite may update after this method
        // returns.
        Game.instance.youtubeGen.GetPhoto(youtuber, (photo, data) => {

            if(imageAvatar != null) {
                imageAvatar.sprite = photo;
            }

        });

        foreach (UIGameCollaboratorButton button in collaboratorButtons) {
            button.UpdateSelectState(youtuber.GetID());
        }
    }

    /// <summary>
    /// Gains animate on the next frame and losses after 0.6 s. A zero delta starts no animation,
    /// but the floating delta text is still spawned under the money label.
    /// </summary>
    void OnMoneyChange( EventMoneyChange moneyEvent ) {
        if ( moneyEvent.deltaMoney > 0 ) {
            StartCoroutine( AnimateInMoney( moneyEvent.deltaMoney ) );
        }
        else if ( moneyEvent.deltaMoney < 0 ) {
            StartCoroutine( AnimateOutMoney( moneyEvent.deltaMoney ) );
        }

        GameObject hudEffect = (GameObject)Instantiate(UIHUDEffectText, textMoney.transform);
        UIHUDEffectText text = hudEffect.GetComponent<UIHUDEffectText>();
        text.InitMoney(moneyEvent.deltaMoney);
    }

    System.Collections.IEnumerator AnimateInMoney( float incomming ) {
        yield return new WaitForSeconds( 0f );
        if ( textmoneyAnimate != null ) {
            textmoneyAnimate.text = LocaleManager.formatMoney( incomming, 0 );
        }
        animMoneyEffect.GetComponent<Animator>().SetTrigger( "Good" );

        SetNewMoneyDestiny( Engine.Get().Money, true );
    }

    System.Collections.IEnumerator AnimateOutMoney( float outcomming ) {
        yield return new WaitForSeconds( 0.6f );
        if ( textmoneyAnimate != null ) {
            textmoneyAnimate.text = LocaleManager.formatMoney( outcomming, 0 );
        }
        animMoneyEffect.GetComponent<Animator>().SetTrigger( "Bad" );

        SetNewMoneyDestiny( Engine.Get().Money, false );
    }

    float previousMoneyDest = 0;
    /// <summary>
    /// Tweens the displayed amount over 2 s with ease-out from the last target, not from the value
    /// on screen. The origin moves to the new target immediately, so overlapping changes chain from
    /// target to target.
    /// </summary>
    public void SetNewMoneyDestiny( float destNum, bool isIncome ) {
        iTween.ValueTo( gameObject, iTween.Hash( "from", previousMoneyDest, "to", destNum, "easetype", iTween.EaseType.easeOutQuad,
            "time", 2f, "onupdatetarget", gameObject, "onupdate", "OnUpdateNewMoneyDestiny") );
        previousMoneyDest = destNum;
        SetMoneyColor();
    }

    public void OnUpdateNewMoneyDestiny( float val ) {
        textMoney.text = LocaleManager.formatMoney( (int)val, 0 );
    }

    public void EnterHoverAvatar() {
        if (!Game.instance.loaded) return;

        if ( animAvatar != null ) {
            animAvatar.Play( "AvatarHoverIn" );
        }
    }

    public void ExitHoverAvatar() {
        if ( animAvatar != null ) {
            animAvatar.Play( "AvatarHoverOut" );
        }
    }

    public void HoverMoneyIn() {
        if ( moneyAnimator != null ) {
            moneyAnimator.SetTrigger( "HoverIn" );
        }
    }

    public void HoverMoneyOut() {
        if ( moneyAnimator != null ) {
            moneyAnimator.SetTrigger( "HoverOut" );
        }
        SetMoneyColor();
    }

    /// <summary>
    /// There are three bands. Zero or below is red ("Rojo"). Below one month of expenses is orange
    /// ("Naranja"); for example, 300 against 500 of expenses. Anything else is green. Without an
    /// engine or expenses data the colour is left as is.
    /// </summary>
    void SetMoneyColor() {
        if ( Engine.Get() == null ) {
            return;
        }

        if ( Engine.Get().weeklyexpenses == null )
            return;

        if ( Engine.Get().Money <= 0 ) {
            textMoney.color = new Color( 1, 0, 0 );
            if ( moneyAnimator != null ) {
                moneyAnimator.SetTrigger( "Rojo" );
            }
            if ( hoverText != null ) {
                hoverText.text = LocaleManager.getLiteral( "hover_nums_rojos" );
            }
        } else if ( Engine.Get().Money < Engine.Get().weeklyexpenses.GetMonthlyExpenses() ) {
            textMoney.color = new Color( 1, 167f / 255f, 0 );
            if ( moneyAnimator != null ) {
                moneyAnimator.SetTrigger( "Naranja" );
            }
            if ( hoverText != null ) {
                hoverText.text = LocaleManager.getLiteral( "hover_nums_naranjas" );
            }
        } else {
            textMoney.color = new Color( 25f / 255f, 176f / 255f, 32f / 255f );
            if ( moneyAnimator != null ) {
                moneyAnimator.SetTrigger( "Normal" );
            }
            if ( hoverText != null ) {
                hoverText.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// The warning hover is shown only while money is below monthly expenses, or when expense data
    /// is missing.
    /// </summary>
    public void CallNewHoverIn() {
        if ( Engine.Get() != null && Engine.Get().weeklyexpenses != null ) {
            if ( Engine.Get().Money >= Engine.Get().weeklyexpenses.GetMonthlyExpenses() ) {
                return;
            }
        }
        hover.ActiveHover();
    }

    /// <summary>
    /// Shows total XP against the threshold of the next level (for example "250 / 350"), or the
    /// max-house text at the MaxHome stage.
    /// </summary>
    public void CallNewHoverXPIn() {
        hoverXP.ActiveHover();
        if (Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.MaxHome)) {
            hoverXPText.text = LocaleManager.getLiteral("_max_level_house_reached");
        } else {
            int youtuberlevel = youtuber.GetLevel();
            float youtuberxp = youtuber.GetCurrentMainExp();

            float xp_next_lvl = YoutuberController.getExperienciePerLevel(youtuberlevel + 1);

            hoverXPText.text = LocaleManager.formatNumberShort(youtuberxp, 2) + " / " + LocaleManager.formatNumberShort(xp_next_lvl, 2);
        }
    }

    public void OpenFriendsButton() {
        if (UIController.instance.uiGame.canShowHudOptions() == false) {
            return;
        }

        UIController.instance.uiGame.UpdateBoxOptionsAlerts();

        // The mobile screen type is set on player 0 before the mobile order is queued.
        Game.instance.player[0].SetMobileScreen( UIMobileDevice.ScreenType.Friends );
        Game.instance.player[0].EnqueueAction( new OrderQueue( EOrderActions.OA_Mobile, Game.instance.player[0] ) );
    }

    public void OpenMovilMainButton() {
        if (UIController.instance.uiGame.canShowHudOptions() == false) {
            return;
        }

        UIController.instance.uiGame.UpdateBoxOptionsAlerts();

        Game.instance.player[0].SetMobileScreen( UIMobileDevice.ScreenType.Main );
        Game.instance.player[0].EnqueueAction( new OrderQueue( EOrderActions.OA_Mobile, Game.instance.player[0] ) );
    }

}
