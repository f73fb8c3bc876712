/*
 * Drives the in-game HUD: the channel's subscriber and view counts, the fan-status icon, the
 * strike alert, the game clock and date, and the game-speed and pause controls. Game events
 * subscribed in OnEnable spawn floating delta numbers. Update polls ChannelDAO totals and
 * refreshes the text, colour animations and clock. Speed requests pass UserCanChangeSpeed and then
 * SetSpeed, while the speed icons change only when an EventSpeedFactorChange arrives. ShowPause
 * and HidePause share a per-frame flag that Update clears, so at most one of them gets through per
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIRec : MonoBehaviour
{
    /// <summary>
    /// Prefab spawned under the views or subscribers text for each nonzero delta; its
    /// UIHUDEffectText component shows the floating number.
    /// </summary>
    public GameObject UIHUDEffectText;

    public GameObject alert_strikes;
    public Text alert_strikes_number;

    /// <summary>
    /// One icon per fan-status level; UpdateChannelStats leaves at most one of them active.
    /// </summary>
    public Image[] subscribers_status;
    public Text subscribers_status_desc;
    public Text subscribers;
    public Text views;

    public GameObject viewsEffect;
    public GameObject subsEffect;

    public Animator subsAnimator;
    public Animator viewsAnimator;

    /// <summary>
    /// Desktop and mobile references come in pairs; everywhere in this class the desktop one is
    /// used when assigned, otherwise the mobile one, never both.
    /// </summary>
    public Button buttonPause;
    public Button buttonFastNormal;
    public Button buttonPause_mobile;
    public Button buttonFastNormal_mobile;

    public Color color_green;
    public Color color_red;
    public Color color_normal;

    public GameObject channelAlertBox;
    public Text channelAlertText;

    /// <summary>
    /// Mirror of Engine.game_paused, set by TogglePause; Update compares it with the engine flag to
    /// notice an unpause and hide the pause screen.
    /// </summary>
    bool isPaused = false;

    /// <summary>
    /// Real time, in seconds since startup, of the last ShowPause or HidePause that got past its
    /// guards.
    /// </summary>
    public float LastPauseToggle { get { return _lastPauseToggle; } }

    public Image icon_speed_paused;
    public Image icon_speed_normal;
    public Image icon_speed_fast;
    public Image icon_speed_paused_mobile;
    public Image icon_speed_normal_mobile;
    public Image icon_speed_fast_mobile;


    UIBoxCursorPad cursorPad;


    float elapsedTimeToShow = 0;
    /// <summary>
    /// Set by ShowPause and HidePause and cleared at the start of each Update, so a show and a hide
    /// cannot both happen in one frame; Update returns before clearing it while loading, so it
    /// stays set during a load.
    /// </summary>
    bool clickedStartThisFrame = false;

    public Text textDate;
    public Text textTime;

    /// <summary>
    /// Localized texts, read once in Start and reused by UpdateTime every frame.
    /// </summary>
    string literal_hora_short;
    string literal_pause;

    float _lastPauseToggle;

    /// <summary>
    /// Game-event and input subscriptions exist only while the component is enabled; the tutorial
    /// and loading subscriptions made in Start last until OnDestroy.
    /// </summary>
    void OnEnable()
    {
        EventMessagingManager.AddListener<EventChannelSubsChange>(onSubsChange);
        EventMessagingManager.AddListener<EventChannelViewsChange>(onViewChange);
        EventMessagingManager.AddListener<EventSpeedFactorChange>(OnGameSpeedFactorChange);

        InputEventManager.OnStart += ShowPause;
        InputEventManager.OnSpeedToggle += ToggleSpeed;
        InputEventManager.OnSpeedChange += ChangeSpeed;
    }

    void OnDisable()
    {
        EventMessagingManager.RemoveListener<EventChannelSubsChange>(onSubsChange);
        EventMessagingManager.RemoveListener<EventChannelViewsChange>(onViewChange);
        EventMessagingManager.RemoveListener<EventSpeedFactorChange>(OnGameSpeedFactorChange);

        InputEventManager.OnStart -= ShowPause;
        InputEventManager.OnSpeedToggle -= ToggleSpeed;
        InputEventManager.OnSpeedChange -= ChangeSpeed;
    }

    void Start()
    {
        TutorialManager.OnTutorialLoaded += OnTutorialReady;
        TutorialManager.OnTutorialChange += OnTutorialChange;
        Game.eventLoadingCompleted += OnSceneLoaded;

        literal_hora_short = LocaleManager.getLiteral("_hora_short");
        literal_pause = LocaleManager.getLiteral("pause_short");

        cursorPad = UIBoxCursorPad.instance;
    }

    /// <summary>
    /// Runs after every completed load: speed goes back to normal through SetSpeed directly,
    /// skipping UserCanChangeSpeed, and the fast button is interactable only inside the house.
    /// </summary>
    public void OnSceneLoaded()
    {
        SetSpeed(1);
         
        if(Loader.IsInHouse() == false)
        {
            if (buttonFastNormal)
            {
                buttonFastNormal.interactable = false;
            }
            else if (buttonFastNormal_mobile)
            {
                buttonFastNormal_mobile.interactable = false;
            }

        }
        else
        {
            if (buttonFastNormal)
            {
                buttonFastNormal.interactable = true;
            }
            else if (buttonFastNormal_mobile)
            {
                buttonFastNormal_mobile.interactable = true;
            }

        }
         
    }
    /// <summary>
    /// Speed changes are refused outside the house and while the TimeWait, CreateVideo or
    /// VideoCardsGame screen is active.
    /// </summary>
    private bool UserCanChangeSpeed()
    {
        if (Loader.IsInHouse() == false)
            return false;

        if (UIController.instance.IsScreenActive(UIController.EPopup.TimeWait) || UIController.instance.IsScreenActive(UIController.EPopup.CreateVideo)
            || UIController.instance.IsScreenActive(UIController.EPopup.VideoCardsGame))
            return false;

        return true;
    }

    /// <summary>
    /// Cycles the factor: 3 or more goes to pause, 0 goes to normal, 1 goes to fast. Any other
    /// factor, such as 2 or 0.5, falls through with no change.
    /// </summary>
    public void ToggleSpeed()
    {
        if (UserCanChangeSpeed()) {

            if (Game.instance.GetEngine().SpeedFactor >= 3f)
            {
                SetSpeed(0);
            }
            else if (Game.instance.GetEngine().SpeedFactor == 0f)
            {
                SetSpeed(1);
            }
            else if (Game.instance.GetEngine().SpeedFactor == 1f)
            {
                SetSpeed(2);
            }

        }
    }

    /// <summary>
    /// Takes the same 0/1/2 code as SetSpeed; any other code is ignored there.
    /// </summary>
    public void ChangeSpeed(int speed)
    {
        if (UserCanChangeSpeed())
        {
            SetSpeed(speed);
        }
    }

    public void SetPauseSpeed()
    {
        if (UserCanChangeSpeed())
        {
            SetSpeed(0);
        }
    }

    public void SetPlaySpeed()
    {
        if (UserCanChangeSpeed())
        {
            SetSpeed(1);
        }
    }

    public void SetFastSpeed()
    {
        if (UserCanChangeSpeed())
        {
            SetSpeed(2);
        }
    }

    /// <summary>
    /// Maps a speed code to an engine factor: 0 to 0, 1 to 1, 2 to 3. Fast is 3 so it matches the
    /// "&gt;= 3" tests in ToggleSpeed and OnGameSpeedFactorChange.
    /// </summary>
    void SetSpeed(int speed)
    {
        if (speed == 0)
        {
            Game.instance.GetEngine().SetSpeedFactor(0f);
        }
        else if (speed == 1)
        {
            Game.instance.GetEngine().SetSpeedFactor(1f);
        }
        else if (speed == 2)
        {
            Game.instance.GetEngine().SetSpeedFactor(3f);
        }
    }

    /// <summary>
    /// Drops fast speed to normal without the UserCanChangeSpeed check; a paused or normal game is
    /// left as it is.
    /// </summary>
    public void NormalSpeed()
    {
        if (Game.instance.GetEngine().SpeedFactor > 1f)
        {
            SetSpeed(1);
        }
    }

    /// <summary>
    /// Reads the engine flag rather than the cached one, so the toggle follows the engine. If
    /// ShowPause returns at a guard and the engine stays unpaused, the next Update sees isPaused
    /// with no engine pause and calls HidePause.
    /// </summary>
    public void TogglePause()
    {
        isPaused = Engine.Get().game_paused;
        isPaused = !isPaused;

        if (isPaused)
        {
            ShowPause();
        }
        else
        {
            HidePause();
        }
    }

    /// <summary>
    /// Shows one speed icon: 0 or below shows paused, exactly 1 shows normal, 3 or more shows fast.
    /// Values in between, such as 2, leave the icons unchanged.
    /// </summary>
    private void OnGameSpeedFactorChange(EventSpeedFactorChange speedEvent)
    {
        if (speedEvent.newSpeed <= 0f)
        {
            // Paused
            if (icon_speed_paused)
            {
                icon_speed_paused.gameObject.SetActive(true);
            }
            else if (icon_speed_paused_mobile)
            {
                icon_speed_paused_mobile.gameObject.SetActive(true);
            }

            if (icon_speed_normal)
            {
                icon_speed_normal.gameObject.SetActive(false);
            }
            else if (icon_speed_normal_mobile)
            {
                icon_speed_normal_mobile.gameObject.SetActive(false);
            }

            if (icon_speed_fast)
            {
                icon_speed_fast.gameObject.SetActive(false);
            }
            else if (icon_speed_fast_mobile)
            {
                icon_speed_fast_mobile.gameObject.SetActive(false);
            }

        }
        else if (speedEvent.newSpeed == 1f)
        {
            // Normal
            if (icon_speed_paused)
            {
                icon_speed_paused.gameObject.SetActive(false);
            }
            else if (icon_speed_paused_mobile)
            {
                icon_speed_paused_mobile.gameObject.SetActive(false);
            }
             
            if (icon_speed_normal)
            {
                icon_speed_normal.gameObject.SetActive(true);
            }
            else if (icon_speed_normal_mobile)
            {
                icon_speed_normal_mobile.gameObject.SetActive(true);
            }

            if (icon_speed_fast)
            {
                icon_speed_fast.gameObject.SetActive(false);
            }
            else if (icon_speed_fast_mobile)
            {
                icon_speed_fast_mobile.gameObject.SetActive(false);
            }

        }
        else if (speedEvent.newSpeed >= 3f)// Rapida
        {
            if (icon_speed_paused)
            {
                icon_speed_paused.gameObject.SetActive(false);
            }
            else if (icon_speed_paused_mobile)
            {
                icon_speed_paused_mobile.gameObject.SetActive(false);
            }

            if (icon_speed_normal)
            {
                icon_speed_normal.gameObject.SetActive(false);
            } else if (icon_speed_normal_mobile)
            {
                icon_speed_normal_mobile.gameObject.SetActive(false);
            }

            if (icon_speed_fast)
            {
                icon_speed_fast.gameObject.SetActive(true);
            }
            else if (icon_speed_fast_mobile)
            {
                icon_speed_fast_mobile.gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// The pause screen opens only if no toggle happened this frame, nothing is loading, pause
    /// isn't already active, no DesafioCocina countdown is running, MiniJuego.instance is null, no
    /// popup, screen or minigame is visible and the options box is closed.
    /// </summary>
    public void ShowPause()
    {
        if (clickedStartThisFrame)
        {
            return;
        }

        if(Game.instance.loading)
        {
            return;
        }

        if(UIController.instance.IsPauseActive())
        {
            return;
        }

        if (DesafioCocina.Instance != null && DesafioCocina.Instance.IsCountingDown == true)
            return;

        if(MiniJuego.instance != null)
        {
            return;
        }

        if (UIController.instance.IsTherePopupVisible() || UIController.instance.IsThereScreenVisible()  || UIController.instance.IsMiniGameVisible())
        {
            return;
        }

        if (UIController.instance.uiGame.IsBoxOptionsOpen())
        {
            return;
        }
        // Cyan in all three button states marks pause as on; HidePause restores white.
        if (buttonPause)
        {
            var selectedColors = buttonPause.colors;
            selectedColors.normalColor = Color.cyan;
            selectedColors.highlightedColor = Color.cyan;
            selectedColors.pressedColor = Color.cyan;
            buttonPause.colors = selectedColors;
        }
        else if (buttonPause_mobile)
        {
            var selectedColors = buttonPause_mobile.colors;
            selectedColors.normalColor = Color.cyan;
            selectedColors.highlightedColor = Color.cyan;
            selectedColors.pressedColor = Color.cyan;
            buttonPause_mobile.colors = selectedColors;
        }

        Debug.Log("UIREC showpause");

        UIController.instance.ShowPause();
        
        // Set after opening so that a HidePause in the same frame, from TogglePause or input,
        // returns at once.
        clickedStartThisFrame = true;
        _lastPauseToggle = Time.realtimeSinceStartup;

    }

    /// <summary>
    /// Unlike ShowPause, only the per-frame guard applies here.
    /// </summary>
    public void HidePause()
    {
        if (clickedStartThisFrame)
        {
            return;
        }

        if (buttonPause)
        {
            var selectedColors = buttonPause.colors;
            selectedColors.normalColor = Color.white;
            selectedColors.highlightedColor = Color.white;
            selectedColors.pressedColor =  Color.white;
            buttonPause.colors = selectedColors;
        }
        else if (buttonPause_mobile)
        {
            var selectedColors = buttonPause_mobile.colors;
            selectedColors.normalColor = Color.white;
            selectedColors.highlightedColor = Color.white;
            selectedColors.pressedColor = Color.white;
            buttonPause_mobile.colors = selectedColors;
        }

        UIController.instance.HidePause();
        clickedStartThisFrame = true;

        _lastPauseToggle = Time.realtimeSinceStartup;
    }

    void OnTutorialReady()
    {
        if (!Engine.Get().tutorial.IsCompleted<TutorialStateVideo>())
        {
        }
    }

    void OnTutorialChange(TutorialState.EObjective objCompleted)
    {
        if (!Engine.Get().tutorial.IsCompleted<TutorialStateVideo>() &&
                objCompleted == TutorialState.EObjective.Publicar)
        {
        }
    }

    /// <summary>
    /// Removes the handlers added in Start; removing a delegate that was never added does nothing
    /// to a C# event.
    /// </summary>
    void OnDestroy()
    {
        TutorialManager.OnTutorialLoaded -= OnTutorialReady;
        TutorialManager.OnTutorialChange -= OnTutorialChange;
        Game.eventLoadingCompleted -= OnSceneLoaded;
    }

    /// <summary>
    /// current_day holds fractional days. For example, 12.75 gives day 12, and the fraction 0.75
    /// times 24 gives hour 18, shown as "18 " plus the hour literal. While paused only the pause
    /// literal is shown, and the date keeps its last value.
    /// </summary>
    void UpdateTime()
    {
        int current_day = (int)Mathf.Floor(Game.instance.GetEngine().current_day);
        float current_hour = Game.instance.GetEngine().current_day - current_day;

        // convert to a range 0-24
        current_hour *= 24;

        if(Engine.Get().game_paused)
        {
            textTime.text = literal_pause;
        }
        else
        {
            textTime.text = Mathf.Floor(current_hour) + " " + literal_hora_short;

            textDate.text = LocaleManager.formatDate(Game.instance.GetEngine().current_day, "default", true);
        }
    }

    /// <summary>
    /// -1 means the totals have not been read yet; last_update holds the whole real-time second of
    /// the last poll.
    /// </summary>
    int last_update = -1;
    long old_subs = -1;
    long old_views = -1;

    long new_subs = -1;
    long new_views = -1;
    

    /// <summary>
    /// The ChannelDAO poll runs only when the whole second of real time changes. The first run
    /// seeds old and new with the same totals and writes the text directly, so no colour animation
    /// plays on first display. The comparison below runs every frame. It updates the text and fires
    /// the animation before copying new into old, because SetSubsColor and SetViewsColor compare
    /// old against new.
    /// </summary>
    void UpdateChannelStats() 
    {
        int currentTime = (int)Time.realtimeSinceStartup;
        if (currentTime != last_update)
        {
            if (old_subs == -1)
            {
                old_subs = ChannelDAO.total_subscribers;
                old_views = ChannelDAO.total_views;

                new_subs = ChannelDAO.total_subscribers;
                new_views = ChannelDAO.total_views;

                subscribers.text = LocaleManager.formatNumber(ChannelDAO.total_subscribers);
                views.text = LocaleManager.formatNumber(ChannelDAO.total_views);
            }
            else
            {
                new_subs = ChannelDAO.total_subscribers;
                new_views = ChannelDAO.total_views;
            }

            // Scales average_status, read as a 0 to 100 value, to an icon index and clamps it.
            // With 5 icons, 73 gives floor(3.65) = 3, and 100 gives 5, which is clamped to 4.
            int current_subscribers_status = Mathf.Clamp((int)Mathf.Floor(ChannelDAO.average_status / 100f * subscribers_status.Length)
                                                            ,0, subscribers_status.Length - 1);

            // With no subscribers the index is forced to 2, but the loop below still hides every
            // icon because it also requires subscribers above zero.
            if (ChannelDAO.total_subscribers <= 0)
            {
                current_subscribers_status = 2;

                subscribers_status_desc.text = string.Empty;
            }
            else
            {
                // With indexes 0 to 4 this gives 5 down to 1; merging 1 into 2 and 3 into 4 leaves
                // only the keys _fans_state_5, _fans_state_4 and _fans_state_2.
                int reverseStatus = 5 - current_subscribers_status;
                if (reverseStatus == 1)
                    reverseStatus = 2;
                if (reverseStatus == 3)
                    reverseStatus = 4;
                subscribers_status_desc.text = LocaleManager.getLiteral("_fans_state_" + reverseStatus);
            }

            for (var i = 0; i < subscribers_status.Length; i++)
            {
                if( i == current_subscribers_status && ChannelDAO.total_subscribers > 0)
                    subscribers_status[i].gameObject.SetActive(true);
                else
                    subscribers_status[i].gameObject.SetActive(false);
            }

            // The alert shows the strike count; the number text is optional and is skipped when
            // unassigned.
            if(ChannelDAO.num_strikes > 0)
            {
                alert_strikes.SetActive(true);

                if (alert_strikes_number != null)
                {
                    alert_strikes_number.text = string.Empty + ChannelDAO.num_strikes;
                }
            }else
            {
                alert_strikes.SetActive(false);
            }

            last_update = currentTime;
        }

        if (old_subs != new_subs)
        {
            subscribers.text = LocaleManager.formatNumber(new_subs);
            SetSubsColor();
            old_subs = new_subs;
        }

        if (old_views != new_views)
        {
            views.text = LocaleManager.formatNumber(new_views);
            SetViewsColor();
            old_views = new_views;
        }
    }


    /// <summary>
    /// Does nothing while loading. Otherwise it first clears the per-frame toggle flag, then hides
    /// the pause screen if the engine was unpaused while isPaused was still true.
    /// </summary>
    void Update () 
    {
        if(Game.instance.loading)
        {
            return;
        }

        clickedStartThisFrame = false;

        if(isPaused && !Engine.Get().game_paused)
        {
            isPaused = false;
            HidePause();
        }


        UpdateChannelStats();
        UpdateTime();
    }

    /// <summary>
    /// Must run before old_views is overwritten: "Verde" fires on a rise and "Rojo" on a fall, and
    /// only once the animator is initialized.
    /// </summary>
    void SetViewsColor()
    {

        if (viewsAnimator != null)
        {
            if (old_views < new_views)
            {
                if (viewsAnimator.isInitialized)
                    viewsAnimator.SetTrigger("Verde");
            }
            else if (old_views > new_views)
            {
                if (viewsAnimator.isInitialized)
                    viewsAnimator.SetTrigger("Rojo");
            }
        }


    }

    void SetSubsColor()
    {
        if (subsAnimator != null)
        {
            
            if (old_subs < new_subs)
            {
                if(subsAnimator.isInitialized)
                    subsAnimator.SetTrigger("Verde");
                
            }
            else if (old_subs > new_subs)
            {
                if (subsAnimator.isInitialized)
                    subsAnimator.SetTrigger("Rojo");
            } 
        }
    }


    /// <summary>
    /// Each nonzero delta spawns a floating number under the views text and plays "Good" or "Bad"
    /// on viewsEffect; the total itself is refreshed by the UpdateChannelStats poll.
    /// </summary>
    private void onViewChange(EventChannelViewsChange viewsEvent)
    {
        if (viewsEvent.deltaViews == 0)
        {
            return;
        }

        if (viewsEvent.deltaViews > 0 || viewsEvent.deltaViews < 0 )
        {
            GameObject numberGainObj = Instantiate(UIHUDEffectText, views.transform);

            UIHUDEffectText numberGain = numberGainObj.GetComponent<UIHUDEffectText>();
            if (viewsEvent.deltaViews > 0)
            {
                viewsEffect.GetComponent<Animator>().SetTrigger("Good");
            }
            else
            {
                viewsEffect.GetComponent<Animator>().SetTrigger("Bad");
            }

            numberGain.InitNumber(viewsEvent.deltaViews);
        }

        
    }


     /// <summary>
     /// Same as onViewChange, for subscriber deltas under the subscribers text.
     /// </summary>
     private void onSubsChange(EventChannelSubsChange subsEvent)
    {
        if (subsEvent.deltaSubs == 0)
        {
            return;
        }

        if (subsEvent.deltaSubs > 0 || subsEvent.deltaSubs <0 )
        {
            GameObject numberGainObj = Instantiate(UIHUDEffectText, subscribers.transform);

            UIHUDEffectText numberGain = numberGainObj.GetComponent<UIHUDEffectText>();
            if (subsEvent.deltaSubs > 0)
            {
                subsEffect.GetComponent<Animator>().SetTrigger("Good");
            }
            else
            {
                subsEffect.GetComponent<Animator>().SetTrigger("Bad");
            }
            numberGain.InitNumber(subsEvent.deltaSubs);
        }   
    }
}
