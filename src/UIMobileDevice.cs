/*
 * Runs an in-game phone screen. In picks a phone model from the player's owned technology, sets
 * the frame and tab locks, then opens the tab named by the static screenToOpen: wall, friends,
 * agenda, notifications, selfie or main. Each tab's Show method calls HideAllScreens, turns its
 * own panel on and fills rows from DAO lists into prefab rows pooled by id, mostly through
 * coroutines. The cancel input runs HideMobile, which steps back one level or closes the phone; on
 * the wall, left and right tab input cycle four feed filters. Posts are made either from a
 * prepared wall message or from a publish option queued as a player order, and both paths end by
 * closing the phone with Out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DAO;
using Event = DAO.Event;
using YoutubersEnums;
using Random = UnityEngine.Random;

public class UIMobileDevice : UIGenericScreen
{
    /// <summary>
    /// Set only in ShowMobile from the owned phones; SetMobileFrame, HideAllScreens and
    /// SetAllButtonsActive read it to choose the frame and to lock the wall and selfie tabs.
    /// </summary>
    private TechnologyDAO.EMobiles mobileType;
    /// <summary>
    /// Targets for LoadAllFuckingAsync. Main shows the home panel, and Selfie leaves the phone and
    /// puts the player into the selfie state.
    /// </summary>
    public enum ScreenType
    {
        Wall,
        Friends,
        Agenda,
        Selfie,
        Notifications,
        Main
    }

    /// <summary>
    /// Each tab has a button, an "Active" marker shown while it is the current tab, and a "Lock"
    /// marker shown when the current model cannot use it.
    /// </summary>
    [Header("Buttons")] public Button wallButton;
    public Button friendsButton;
    public Button agendaButton;
    public Button selfieButton;
    public Button notificationsButton;
    public GameObject wallActive;
    public GameObject friendsActive;
    public GameObject agendaActive;
    public GameObject selfieActive;
    public GameObject notisActive;
    public GameObject wallLock;
    public GameObject friendsLock;
    public GameObject agendaLock;
    public GameObject selfieLock;
    public GameObject notisLock;
    [Header("Mobile common")] 
    public GameObject mainScreen;
    public GameObject wallScreen;
    public GameObject friendsScreen;
    public GameObject agendaScreen;
    public GameObject selfieScreen;
    public GameObject notificationsScreen;
    public GameObject RecentScreen;
    public GameObject PublishScreen;
    public GameObject AllScreen;

    [Header("Destacados")] 
    public GameObject destacado1;
    public GameObject destacado2;
    public GameObject destacado3;

    [Header("Publish")] 
    public Image Photo;
    public Image HappyImg;
    public Text publishText;
    public Button OtherOptions;
    public Button PublicshButton;
    /// <summary>
    /// Hidden by HideAllScreens; from this screen HideMobile goes back to the agenda detail box.
    /// </summary>
    public UIMobileEventFriends eventFriendsScreen;
    /// <summary>
    /// Player photo, cached by the GetPhoto callback in LoadAllFuckingAsync and used as the avatar
    /// of a prepared wall message. It stays null until that callback runs.
    /// </summary>
    private Sprite avatar;
    public Image frame;
    public Sprite KoniaFrame;
    public Sprite BlackberryFrame;
    public Sprite SamsungFrame;
    public Sprite IPhoneFrame;
    public GameObject option;
    public Text TitleDestacados;

    /// <summary>
    /// Indexed 0 to 3 by motivation band in FillNextPublishMessage, so it needs at least four
    /// sprites.
    /// </summary>
    public Sprite[] happyfaces;
    /// <summary>
    /// Built by FillPublishList: special options at the front, then the general options followed by
    /// the channel-type options, in DAO order.
    /// </summary>
    private List<Socialmedia_publish_data> publishlist;
    /// <summary>
    /// Index of the option FillNextPublishMessage shows next; it wraps to 0 after the last entry.
    /// </summary>
    private int publishindex;
    /// <summary>
    /// Wall filter index from 0 to 3, moved by leftTab and rightTab: all, fans, brand, influencers.
    /// </summary>
    private int tab;
    /// <summary>
    /// Static so that other code can choose the tab before the phone opens. In passes it to
    /// ShowMobile, and Start uses it to choose the first gamepad focus.
    /// </summary>
    public static ScreenType screenToOpen = ScreenType.Wall;
    /// <summary>
    /// Set by PrepareNewMessage. When it is true, ButtonSendNewMessageWall applies the selfie moral
    /// change for inside or outside the house.
    /// </summary>
    private bool is_tweet_selfie;

    private AnimatorStateInfo[] animatorInfos;

    [Header("Notifications")] 
    public Transform notificationsContainer;
    public GameObject notificationsRowPrefab;
    /// <summary>
    /// Pool of notification rows indexed by position, grown by GetNotificationBox.
    /// </summary>
    private List<UIMobileNotificationBox> notificationsBoxes;

    [Header("Facebook")] 
    public Button sendWall;
    public Button cancelWall;
    public Image newWallAvatar;
    public Text newWallText;
    public Image newWallimage;
    public GameObject wallnewMessageContainer;
    public Transform wallContainer;
    public GameObject wallRowPrefab;
    public Button shareTwitterButton;
    /// <summary>
    /// Wall rows keyed by Social_network id, so switching filters reuses the same row for an entry
    /// that shows up again.
    /// </summary>
    private Dictionary<int, UIMobileWallBox> wallBoxes;
    /// <summary>
    /// True from PrepareNewMessage until the message is sent or cancelled. While it is true,
    /// ShowWall leaves the compose container visible.
    /// </summary>
    private bool hasPreparedMessage = false;
    /// <summary>
    /// Reset to 0 by each LoadWall; ButtonSendNewMessageWall uses its parity to pick a row color.
    /// </summary>
    private int extraWallInserted = 0;
    /// <summary>
    /// Label naming the current wall filter, set by each filter loader.
    /// </summary>
    public Text filterText;
    
    [Header("Friends")] 
    public Transform friendsContainer;
    public GameObject friendRowPrefab;
    /// <summary>
    /// List and detail views of the friends tab; HideMobile goes from the detail back to the list.
    /// </summary>
    public GameObject friendListBox;
    public GameObject friendInfoBox;
    public UIMobileFriendBoxInfo uiFriendInfoBox;
    /// <summary>
    /// Friend rows keyed by the friend's youtuber id.
    /// </summary>
    private Dictionary<int, UIMobileFriendBox> friendBoxes;

    [Header("Agenda")] 
    public Transform agendaContainer;
    public GameObject agendaRowPrefab;
    /// <summary>
    /// List and detail views of the agenda tab; LoadAgenda and HideMobile both return to the list.
    /// </summary>
    public GameObject agendaListBox;
    public GameObject agendaInfoBox;
    public UIMobileAgendaBox uiMobileAgendaInfoBox;
    /// <summary>
    /// Agenda rows keyed by agenda Id.
    /// </summary>
    private Dictionary<int, UIMobileAgendaBoxList> agendaBoxes;
    /// <summary>
    /// Month and year offsets moved by the month buttons. The previous-month button stops at month
    /// 1 of year 0, and moving past either end of the year wraps the month and changes the year.
    /// </summary>
    private int agendaMonth = -1;
    private int agendaYear = 0;
    /// <summary>
    /// Stripe color. Wall and friend rows alternate between this and a fixed light gray (231, 230,
    /// 230).
    /// </summary>
    public Color pijamaGray = new Color32(216, 216, 216, 255);
    /// <summary>
    /// Flipped once per friend row by LoadFriends to alternate colors. As a field, its value
    /// carries over from one load to the next.
    /// </summary>
    private bool isPairRow = true;

    [Header("Hora")] 
    public Text textDate;
    public Text textTime;
    /// <summary>
    /// Localized hour suffix read in In and appended to the clock by Update.
    /// </summary>
    private string literal_hora_short;

    /// <summary>
    /// These tutorial subscriptions last for the object's lifetime and are removed in OnDestroy.
    /// Both handlers only refresh the tab buttons, so the locks follow tutorial progress.
    /// </summary>
    private void Awake()
    {
        TutorialManager.OnTutorialLoaded += OnTutorialReady;
        TutorialManager.OnTutorialChange += OnTutorialChange;
    }

    /// <summary>
    /// Also removes the input handlers that In and ShowWall add, so none stay attached if the
    /// object is destroyed while the phone is open.
    /// </summary>
    private void OnDestroy()
    {
        TutorialManager.OnTutorialLoaded -= OnTutorialReady;
        TutorialManager.OnTutorialChange -= OnTutorialChange;
        InputEventManager.OnCancel -= HideMobile;
        InputEventManager.OnTabLeft -= leftTab;
        InputEventManager.OnTabRight -= rightTab;
    }

    private void OnTutorialReady()
    {
        SetAllButtonsActive();
    }

    private void OnTutorialChange(TutorialState.EObjective objCompleted)
    {
        SetAllButtonsActive();
    }

    /// <summary>
    /// Gives gamepad focus to the button of the tab being opened, and Main focuses the agenda
    /// button. This is skipped when there is no GamepadGUIController instance.
    /// </summary>
    private void Start()
    {
        // Gestionar el primer seleccionado del gamepad
        FirstSelected firstSelected = null;
        Button firstButtonSelected = null;
        switch (screenToOpen)
        {
            case ScreenType.Wall:
                firstButtonSelected = wallButton;
                break;
            case ScreenType.Friends:
                firstButtonSelected = friendsButton;
                break;
            case ScreenType.Agenda:
                firstButtonSelected = agendaButton;
                break;
            case ScreenType.Notifications:
                firstButtonSelected = notificationsButton;
                break;
            case ScreenType.Selfie:
                firstButtonSelected = selfieButton;
                break;
            case ScreenType.Main:
                firstButtonSelected = agendaButton;
                break;
        }

        if (firstButtonSelected != null && GamepadGUIController.instance != null)
            GamepadGUIController.instance.SetFirstItem(firstButtonSelected);
    }
    #region Posts
    /// <summary>
    /// Replaces the highlights panel with the publish picker, rebuilds the option list, shows the
    /// next option and moves gamepad focus to the OtherOptions button.
    /// </summary>
    public void OnClickOpenPostScreen()
    {
        Debug.Log("abriendo el post message");
        RecentScreen.SetActive(false);
        PublishScreen.SetActive(true);
        option.SetActive(false);
        FillPublishList();
        FillNextPublishMessage();
        
        GamepadGUIController.instance.ResetPanel();
        GamepadGUIController.instance.SetFirstItem(OtherOptions);
        
    }
    /// <summary>
    /// Merges two DAO queries: options stored under the Undefined channel type and options stored
    /// under the current channel's type. Both go through publishOpciones with the player's level. A
    /// rebuild replaces publishlist but keeps publishindex.
    /// </summary>
    public void FillPublishList()
    {
        string publish = ChannelDAO.ChannelType.Undefined.ToString();
        List<Socialmedia_publish_data> listEvery=DAOExcel.Socialmedia_publish_data.fillByChannelType(publish);
        Debug.Log("filled by:"+publish);
        Channel channel = ChannelDAO.getChannel();
        publish = ((ChannelDAO.ChannelType)channel.Type).ToString();
        Debug.Log("filled by:"+publish);
        List<Socialmedia_publish_data> listchannel = DAOExcel.Socialmedia_publish_data.fillByChannelType(publish);
        int level = Game.instance.player[0].youtuber.GetLevel();
        publishlist = new List<Socialmedia_publish_data>();
        // The order matters. General options are appended first and channel options after them,
        // while specials from either list are inserted at index 0, so the last special added ends
        // up first.
        publishOpciones(listEvery,level);
        UnityEngine.Debug.Log("creamos :" + listchannel.Count);
        publishOpciones(listchannel, level);
    }
    /// <summary>
    /// Shows publishlist[publishindex], binds the publish button to that option, then advances the
    /// index. publishlist must not be empty, because the indexing below runs without a check.
    /// </summary>
    public void FillNextPublishMessage()
    {
        
        UnityEngine.Debug.Log("NExt publish message");
        // The photo arrives through a callback, and Photo is updated only when avatar has already
        // been cached.
        Game.instance.youtubeGen.GetPhoto(Game.instance.GetEngine().youtuber, (s, o) =>
        {
            if (avatar != null)
            {
                Photo.sprite = s;                
            }
        });
        // Special options mention the upcoming party: the literal key gets an "event" parameter
        // holding that event's Name.
        if (publishlist[publishindex].Special == 1)
        {
            Debug.Log("evt.Name antes");
            DAO.Event evt= Game.instance.GetEngine().youtuber.GetFutureParty();
            Debug.Log("evt.Name despues:" + evt.Name);
            publishText.text = LocaleManager.getLiteral(publishlist[publishindex].Keys, "event", evt.Name);

        }
        else
        {
            publishText.text = LocaleManager.getLiteral(publishlist[publishindex].Keys);
        }


        // Motivation bands, with fallbacks of 5, 10 and 15 for any balance value that is null.
        // With the fallbacks, motivation 3 picks face 0, 7 picks face 1, 12 picks face 2, and 15
        // or more picks face 3.
        long mid=5;
        long high = 10;
        long bonus = 15;
        if (DAOExcel.Game_balance.socialmedia_publish_score_mid != null)
        {
            mid = (long)DAOExcel.Game_balance.socialmedia_publish_score_mid;
        }
        if (DAOExcel.Game_balance.socialmedia_publish_score_high != null)
        {
            high = (long)DAOExcel.Game_balance.socialmedia_publish_score_high;
        }
        if (DAOExcel.Game_balance.socialmedia_publish_score_bonus != null)
        {
            bonus = (long)DAOExcel.Game_balance.socialmedia_publish_score_bonus;
        }
        
        if (publishlist[publishindex].Motivation < mid)
        {
            HappyImg.sprite = happyfaces[0];
        }
        else if (publishlist[publishindex].Motivation < high)
        {
            HappyImg.sprite = happyfaces[1];
        }
        else if (publishlist[publishindex].Motivation < bonus)
        {
            HappyImg.sprite = happyfaces[2];
        }
        else
        {
            HappyImg.sprite = happyfaces[3];
        }
        
        // Listeners are cleared first so that one click publishes only the option on screen. The
        // option is copied into the local spd, so the delegate keeps this option after
        // publishindex moves on.
        PublicshButton.onClick.RemoveAllListeners();
        Socialmedia_publish_data spd = publishlist[publishindex];
        PublicshButton.onClick.AddListener(
            delegate { Publicar(spd, spd.Motivation); });
        // IR AL SIGUIENTE PUBLISH EN EL IDNEX
        publishindex++;
        // Example: with three options, index 2 is shown, the index becomes 3 and wraps to 0.
        if (publishindex >= publishlist.Count)
        {
            publishindex = 0;
        }
    }

    /// <summary>
    /// Keeps options whose Level is at or below the player's level. A special option is kept only
    /// when its Event text, parsed ignoring case as a Loader.Escenario, equals the current scene.
    /// Specials go to the front of publishlist and the rest go to the end.
    /// </summary>
    private void publishOpciones(List<Socialmedia_publish_data>lspd,int level)
    {
        for (var i = 0; i < lspd.Count ; i++)
        {
            if (level >= lspd[i].Level)
            {
                bool add = true;
                if (lspd[i].Special == 1)
                {
                    add = false;
                    Loader.Escenario mEscenario=Loader.Escenario.Unknown;
                    // If parsing fails, mEscenario stays Unknown, so the option is still kept when
                    // Loader.ActualScene is Unknown.
                    try
                    {
                       mEscenario= (Loader.Escenario)Enum.Parse(typeof(Loader.Escenario), lspd[i].Event, true);
                    }
                    catch
                    {
                        Debug.Log("no se puede parsear:" + lspd[i].Event);
                        add = false;
                    }
          
                    //el parseo solo sucede si se rellena una correcta, si no añadira cualquier de los casos
                    if (Loader.ActualScene == mEscenario)
                    {
                        add = true;
                    }
               
                }
                if (add)
                {
                    //si es especial lo meto en top
                    if (lspd[i].Special == 1)
                        publishlist.Insert(0,lspd[i]);
                    else
                    {
                        publishlist.Add(lspd[i]);
                    }
                    
                }
            }
        }
    }
    /// <summary>
    /// Hides the picker and resets gamepad navigation; the other wall sub-panels keep whatever
    /// state they had.
    /// </summary>
    public void CancelPost()
    {
        PublishScreen.SetActive(false);
        GamepadGUIController.instance.ResetPanel();
    }


    /// <summary>
    /// Rebuilds the text the same way FillNextPublishMessage does, including the party name for
    /// specials. It then queues an OA_Tweeting OrderQueue on player 0 carrying the text and the
    /// motivation, and closes the phone.
    /// </summary>
    public void Publicar(Socialmedia_publish_data data_publish, long motivation)
    {
        string literal =String.Empty;
        if (data_publish.Special == 1)
        {
            Debug.Log("evento antes del name:");
            DAO.Event evt = Game.instance.GetEngine().youtuber.GetFutureParty();
            Debug.Log("evento nombre:" + evt.Name);
            literal = LocaleManager.getLiteral(data_publish.Keys, "event", evt.Name);
        }
        else
        {
            literal = LocaleManager.getLiteral(data_publish.Keys);
        }


        PlayerTweetState.StateData data;
        data = new PlayerTweetState.StateData();
        data.literal = literal;
        Debug.Log("literal:"+literal);
        data.motivacion = motivation;
        Debug.Log("motivacion:"+motivation);
        OrderQueue order = new OrderQueue(EOrderActions.OA_Tweeting, Game.instance.player[0], data);
        Game.instance.player[0].EnqueueAction(order);
        // HideMobile either closes the phone, when the main panel is active, or steps back one
        // level. Out runs next, so the phone ends up closed whichever branch was taken.
        HideMobile();
        Out();
    }
    #endregion

    /// <summary>
    /// Picks the model from owned phones in the order checked below: the first one owned wins, and
    /// if none is owned the value assigned first stays. The buttons and the frame are then
    /// refreshed before the tab loads.
    /// </summary>
    private void ShowMobile(ScreenType where)
    {
        mobileType = TechnologyDAO.EMobiles.Nokia;
        if (TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Samsung))
        {
            mobileType = TechnologyDAO.EMobiles.Samsung;
        }
        else if (TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Blackberry))
        {
            mobileType = TechnologyDAO.EMobiles.Blackberry;
        }
        else if (TechnologyDAO.IsMobileOwned(TechnologyDAO.EMobiles.Iphone))
        {
            mobileType = TechnologyDAO.EMobiles.Iphone;
        }
        // Both of these calls read mobileType, so the model must be chosen before them.
        SetAllButtonsActive();
        SetMobileFrame();
        StartCoroutine(LoadAllFuckingAsync(where));
    }

    /// <summary>
    /// This is a coroutine, but it does all its work before its only yield break. StartCoroutine
    /// therefore finishes it in the same call, and the tab is fully set up when ShowMobile returns.
    /// The chosen tab's button is made non-interactable so that tab cannot be reopened while it is
    /// current.
    /// </summary>
    public IEnumerator LoadAllFuckingAsync(ScreenType where)
    {
        // Caches the player photo only once; avatar is set only when the callback runs.
        if (avatar == null)
        {
            Game.instance.youtubeGen.GetPhoto(Game.instance.GetEngine().youtuber, (s, o) =>
            {
                avatar = s;
            });
        }
        // SetAllButtonsActive locks the wall on the model ShowMobile falls back to, so a Wall
        // request on that model opens Friends instead.
        if (mobileType == TechnologyDAO.EMobiles.Nokia && where == ScreenType.Wall)
        {
            where = ScreenType.Friends;
        }

        // Clears every marker and lock so that only the chosen tab turns its own marker on.
        wallActive.SetActive(false);
        friendsActive.SetActive(false);
        agendaActive.SetActive(false);
        notisActive.SetActive(false);
        selfieActive.SetActive(false);
        wallLock.SetActive(false);
        friendsLock.SetActive(false);
        agendaLock.SetActive(false);
        notisLock.SetActive(false);
        selfieLock.SetActive(false);
        switch (where)
        {
            case ScreenType.Wall:
                ShowWall();
                wallButton.interactable = false;
                wallActive.SetActive(true);
                break;
            case ScreenType.Friends:
                ShowFriends();
                friendsButton.interactable = false;
                friendsActive.SetActive(true);
                break;
            case ScreenType.Agenda:
                ShowAgenda();
                agendaButton.interactable = false;
                agendaActive.SetActive(true);
                break;
            case ScreenType.Notifications:
                ShowNotifications();
                notificationsButton.interactable = false;
                notisActive.SetActive(true);
                break;
            case ScreenType.Selfie:
                // The request is spent: the phone reopened with the photo must not start another selfie.
                screenToOpen = ScreenType.Main;
                ShowSelfie();
                selfieActive.SetActive(true);
                break;
            case ScreenType.Main:
                mainScreen.SetActive(true);
                break;
        }
        GamepadGUIController.instance.ResetPanel();
        yield break;
    }

    /// <summary>
    /// The frame sprite follows mobileType; any value not matched below keeps KoniaFrame.
    /// </summary>
    private void SetMobileFrame()
    {
        Sprite m = KoniaFrame;
        if (mobileType == TechnologyDAO.EMobiles.Samsung)
        {
            m = SamsungFrame;
        }
        else if (mobileType == TechnologyDAO.EMobiles.Iphone)
        {
            m = IPhoneFrame;
        }
        else if (mobileType == TechnologyDAO.EMobiles.Blackberry)
        {
            m = BlackberryFrame;
        }
        frame.sprite = m;
    }

    /// <summary>
    /// The steps run in this order: base.In, the hour suffix, the cancel subscription, ShowMobile
    /// with screenToOpen, the open-phone tutorial objective, then the callback. The callback is not
    /// passed to base.In and only runs here, after the tab has been built.
    /// </summary>
    public override void In(UIGenericScreen.delegate_InFinished callback = null)
    {
        base.In();

        literal_hora_short = LocaleManager.getLiteral("_hora_short");
        
        // OnCancel is subscribed on every In and removed in Out and OnDestroy. In and Out must
        // stay paired, or HideMobile will run more than once per cancel; it is subscribed before
        // ShowMobile, whose selfie request closes the phone again.
        InputEventManager.OnCancel += HideMobile;
        ShowMobile(screenToOpen);
        
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbrirMobil);

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Hides every panel, closes the base screen and completes the close-phone objective. It then
    /// removes FirstSelected components, runs the callback and drops all three input handlers.
    /// Posting, the selfie path, sending a message and HideMobile all end here.
    /// </summary>
    public override void Out(UIGenericScreen.delegate_OutFinished callback = null)
    {
        HideAllScreens();
        Debug.Log("hidemovil");
        base.Out();
        
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.CerraraMobil);

        // DestroyImmediate removes every FirstSelected component under this object straight away
        // instead of at the end of the frame.
        foreach (FirstSelected fSel in GetComponentsInChildren<FirstSelected>())
        {
            DestroyImmediate(fSel);
        }

        if (callback != null)
        {
            callback();
        }

        // Removing a handler that was never added does nothing in C#, so this also works when the
        // wall tab was never opened.
        InputEventManager.OnCancel -= HideMobile;
        InputEventManager.OnTabLeft -= leftTab;
        InputEventManager.OnTabRight -= rightTab;
    }

    #region Notifications
    
    /// <summary>
    /// Creates the pool on first use; on later calls it hides every pooled row that is still
    /// active.
    /// </summary>
    private void LoadNotifications()
    {
        

        if (notificationsBoxes == null)
        {
            notificationsBoxes = new List<UIMobileNotificationBox>();
        }
        else
        {
            // Hide all
            foreach (UIMobileNotificationBox box in notificationsBoxes)
            {
                if (box.gameObject.activeSelf)
                {
                    box.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Position-based pool: it shows and returns the row at index ida if one exists, otherwise it
    /// instantiates a row and appends it. Only one row is added per call, so indexes should be
    /// requested in order from 0. With three rows, ida 1 reuses the second row and ida 3 creates a
    /// fourth.
    /// </summary>
    private UIMobileNotificationBox GetNotificationBox(int ida)
    {
        if (notificationsBoxes.Count > ida)
        {
            notificationsBoxes[ida].gameObject.SetActive(true);
            return notificationsBoxes[ida];
        }
        GameObject go = Instantiate(notificationsRowPrefab, Vector3.one, Quaternion.identity) as GameObject;
        go.transform.SetParent(notificationsContainer, false);
        UIMobileNotificationBox box = go.GetComponent<UIMobileNotificationBox>();
        notificationsBoxes.Add(box);
        return box;
    }


    /// <summary>
    /// Shows the notifications panel alone and rebuilds gamepad navigation, logging an error when
    /// no GamepadGUIController exists.
    /// </summary>
    private void ShowNotifications()
    {
        HideAllScreens();
        notificationsScreen.SetActive(true);

        LoadNotifications();

        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }
    }
    #endregion

    #region Wall
    /// <summary>
    /// Stops at once while the game is loading. The friends filter uses GetFriendMessages and every
    /// other filter uses GetMessages. Each entry's row comes from the id pool, is moved to its list
    /// position and is initialised in turn, waiting for each Init coroutine to finish.
    /// </summary>
    public IEnumerator LoadWall(Socialmedia_Type filter)
    {
        if (Game.instance.loading)
        {
            yield break;
        }
        
        if (wallBoxes == null)
        {
            wallBoxes = new Dictionary<int, UIMobileWallBox>();
        }
        List<Social_network> socialEntries;
        if (filter == Socialmedia_Type.friends)
        {
            socialEntries = Game.instance.GetEngine().socialNetworkDAO.GetFriendMessages(filter);
        }
        else
        {
           socialEntries  = Game.instance.GetEngine().socialNetworkDAO.GetMessages(filter);
        } 
        // count sets both the position and the stripe: even rows get pijamaGray and odd rows the
        // light gray. Entries A, B and C land at positions 0, 1 and 2 with gray, light and gray.
        int count = 0;
        extraWallInserted = 0;
        Color colorRow=new Color32(231, 230, 230, 255);
        
        foreach (Social_network sn in socialEntries)
        {
            UIMobileWallBox box = GetWallBox((int)sn.Id);
            // Reused rows keep the sibling index from their last load, so setting it here makes
            // the on-screen order follow the current result order.
            box.transform.SetSiblingIndex(count);
            if (count % 2 == 0)
            {
                colorRow = pijamaGray;
            }
            else
            {
                colorRow = new Color32(231, 230, 230, 255);
            }
            yield return StartCoroutine(box.Init(sn,colorRow));
            count++;
        }
    }

    /// <summary>
    /// Shows and returns the row for this id, or instantiates a new active row under wallContainer
    /// and records it. wallBoxes must already exist; LoadWall creates it before asking for rows.
    /// </summary>
    public UIMobileWallBox GetWallBox(int idw)
    {
        if (wallBoxes != null && wallBoxes.ContainsKey(idw))
        {
            wallBoxes[idw].gameObject.SetActive(true);
            return wallBoxes[idw];
        }
        GameObject go = Instantiate(wallRowPrefab, Vector3.one, Quaternion.identity);
        go.transform.SetParent(wallContainer, false);
        go.SetActive(true);
        UIMobileWallBox box = go.GetComponent<UIMobileWallBox>();
        wallBoxes.Add(idw, box);
        return box;
    }

    /// <summary>
    /// Hides every wall row and stops all coroutines on this component, so a LoadWall still running
    /// for the previous filter stops filling rows. It also stops any other coroutine started here,
    /// such as LoadDestacados or LoadFriends.
    /// </summary>
    public void HideAllBoxes()
    {
        foreach (KeyValuePair<int, UIMobileWallBox> um in wallBoxes)
        {
            um.Value.gameObject.SetActive(false);
        }

        StopAllCoroutines();
    }

    #endregion
    
    #region Destacado
    /// <summary>
    /// Shows the wall in highlights mode, with the picker and the full feed hidden, and marks the
    /// wall tab as current. It starts LoadDestacados and completes the open-wall objective only
    /// when that objective is the active one.
    /// </summary>
    public void OpenDestacados()
    {
        HideAllScreens();
        wallScreen.SetActive(true);
        RecentScreen.SetActive(true);
        PublishScreen.SetActive(false);
        AllScreen.SetActive(false);
        SetAllButtonsActive();
        wallButton.interactable = false;
        wallActive.SetActive(true);
        StartCoroutine(LoadDestacados());
        if(Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.AbreMuro))
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreMuro);
    }

    /// <summary>
    /// Fills up to three fixed rows, in order, from getDestacados; entries after the third are
    /// ignored. Rows are shown up front, and the last step hides any row that got no entry or has
    /// no UIMobileWallBox. With two entries, destacado3 ends up hidden.
    /// </summary>
    public IEnumerator LoadDestacados()
    {
        bool dd1 = false, dd2 = false, dd3 = false;
        TitleDestacados.text = Game.instance.player[0].youtuber.name;

        destacado1.SetActive(true); destacado2.SetActive(true); destacado3.SetActive(true);

        List<Social_network> socialEntries = Game.instance.GetEngine()
            .socialNetworkDAO.getDestacados();
        UnityEngine.Color colorRow = new Color32(231, 230, 230, 255);
        for (var i = 0; i < socialEntries.Count; i++)
        {
            if (i == 0)
            {
                
                UIMobileWallBox box1 = destacado1.GetComponent<UIMobileWallBox>();
                if (box1 != null)
                {
                    yield return StartCoroutine(box1.Init(socialEntries[i], colorRow));
                    destacado1.SetActive(true);
                    UnityEngine.Debug.Log("destacado1:" + i);
                    dd1 = true;
                }
            }
            else if (i == 1)
            {
                
                UIMobileWallBox box2 = destacado2.GetComponent<UIMobileWallBox>();
                if (box2 != null)
                {
                    yield return StartCoroutine(box2.Init(socialEntries[i], colorRow));
                    destacado2.SetActive(true);
                    UnityEngine.Debug.Log("destacado2:" + i);
                    dd2 = true;
                }
            }
            else if (i == 2)
            {

                UIMobileWallBox box3 = destacado3.GetComponent<UIMobileWallBox>();
                if (box3 != null)
                {
                    yield return StartCoroutine(box3.Init(socialEntries[i], colorRow));
                    destacado3.SetActive(true);
                    UnityEngine.Debug.Log("destacado3:" + i);
                    dd3 = true;
                }
            }
            
        }

        destacado1.SetActive(dd1);destacado2.SetActive(dd2);destacado3.SetActive(dd3);
        GamepadGUIController.instance.ResetPanel();
        yield return null;
    }

    #endregion
    /// <summary>
    /// Finds the poster's name by the entry's Type: a company by Company_id for all, and a youtuber
    /// by Youtuber_id for own, fan, friends and influencer. It writes the name into md.userName,
    /// plus the company image into md.avatar for companies, and returns the name. Any other Type,
    /// or a company or youtuber that is not found, returns an empty string and leaves md unchanged.
    /// </summary>
    private string getTitleTweet(DAO.Social_network s, UIMobileWallBox md)
    {
        switch (s.Type)
        {
            case (int)YoutubersEnums.Socialmedia_Type.all: // si el type es all. 
                DAO.Company_data cd = CompanyDAO.GetCompanyById(s.Company_id); // obtenes esa marca. 
                if (cd != null)
                {
                    md.userName.text = cd.Name;
                    md.avatar.sprite = CompanyDAO.GetCompanyImage(cd); // poner imagen. 
                    return (cd.Name);
                }
                break;
            case (int)YoutubersEnums.Socialmedia_Type.own:
                
                DAO.Youtuber youtuberown = YoutuberDAO.GetYoutuber(s.Youtuber_id);
                if (youtuberown != null)
                {
                    md.userName.text =youtuberown.Name;
                    
                    return (youtuberown.Name);
                }

                break;
            case (int)YoutubersEnums.Socialmedia_Type.fan:
                
                DAO.Youtuber yt = YoutuberDAO.GetYoutuber(s.Youtuber_id);
                if (yt != null)
                {
                    md.userName.text =yt.Name;
                    return (yt.Name);
                }

                break;
            case (int)YoutubersEnums.Socialmedia_Type.friends: // si el type es amigo
                DAO.Youtuber yf = YoutuberDAO.GetYoutuber(s.Youtuber_id); // obtenes youtuber. 
                if (yf != null)
                {
                    md.userName.text =yf.Name ;
                    return (yf.Name);
                }

                break;
            case (int)YoutubersEnums.Socialmedia_Type.influencer:
                DAO.Youtuber yi = YoutuberDAO.GetYoutuber(s.Youtuber_id);
                if (yi != null)
                {
                    md.userName.text =yi.Name ;
                    return (yi.Name);
                }
                break;
        }

        return String.Empty;
    }
    
  

    /// <summary>
    /// Opens the full feed with the all filter. The compose container stays visible only while a
    /// prepared message exists. Tab handlers are removed before being added, so repeated calls
    /// still leave exactly one subscription of each.
    /// </summary>
    public void ShowWall()
    {
        UnityEngine.Debug.LogError("pub1");
        HideAllScreens();
        wallScreen.SetActive(true);
        AllScreen.SetActive(true);
        
        if (!hasPreparedMessage)
        {
            wallnewMessageContainer.SetActive(false);
        }
      
        UnityEngine.Debug.LogError("pub2");
        StartCoroutine(LoadWall(Socialmedia_Type.all));
        filterText.text = LocaleManager.getLiteral("_uiAll");
        InputEventManager.OnTabLeft -= leftTab;
        InputEventManager.OnTabRight -= rightTab;
        InputEventManager.OnTabLeft += leftTab;
        InputEventManager.OnTabRight += rightTab;
    }

    /// <summary>
    /// Stops at 0, as rightTab stops at 3, and each step reloads the wall with the filter for the
    /// new index. From tab 1, left loads all; at tab 3, right does nothing.
    /// </summary>
    public void leftTab()
    {
        if (tab > 0)
        {
            tab--;
            loadTab(tab);
        }

    }

    public void rightTab()
    {
        if (tab < 3)
        {
            tab++;
            loadTab(tab);
        }
    }
    /// <summary>
    /// Index to filter: 0 all, 1 fans, 2 brand, 3 influencers. Any other value does nothing.
    /// </summary>
    private void loadTab(int index)
    {
        switch (index)
        {
            case 0:
                LoadWallAll();
                break;
            case 1:
                LoadWallFans();
                break;
            case 2:
                LoadWallBrand();
                break;
            case 3:
                LoadWallInfluencers();
                break;
        }
    }
    /// <summary>
    /// Each filter loader first hides the old rows and stops any running load, then starts the new
    /// load and sets the filter label.
    /// </summary>
    public void LoadWallAll()
    {
        HideAllBoxes();
        StartCoroutine(LoadWall(Socialmedia_Type.all));
        filterText.text = LocaleManager.getLiteral("_uiAll");
    }
    
    public void LoadWallFans()
    {
        HideAllBoxes();
        StartCoroutine(LoadWall(Socialmedia_Type.fan));
        
        filterText.text = LocaleManager.getLiteral("_uiFans");
    }

    public void LoadWallBrand()
    {
        HideAllBoxes();
        StartCoroutine(LoadWall(Socialmedia_Type.brand));
        filterText.text = LocaleManager.getLiteral("_uiBrand");

    }

    public void LoadWallInfluencers()
    {
        HideAllBoxes();
        StartCoroutine(LoadWall(Socialmedia_Type.influencer));
        
        filterText.text = LocaleManager.getLiteral("_uiInfluencers");
    }

    /// <summary>
    /// Fills the compose area with the text, the image and the cached avatar, hiding the text or
    /// image when it is empty. Any image advances the mis_selfie mission by 1, whatever is_selfie
    /// says. The phone screen is then requested through UIController.
    /// </summary>
    public void PrepareNewMessage(string text, Sprite img, bool is_selfie = false)
    {
        is_tweet_selfie = is_selfie;
        if (!String.IsNullOrEmpty(text))
        {
            newWallText.gameObject.SetActive(true); 
        }
        else
        {
            newWallText.gameObject.SetActive(false);
        }
        newWallText.text = text;
        if (img != null)
        {
            newWallimage.gameObject.SetActive(true);
            Engine.Get().missions.SetProgressByObjective("mis_selfie", 1);
        }
        else
        {
            newWallimage.gameObject.SetActive(false); 
        }
        newWallimage.sprite = img;
        newWallAvatar.sprite = avatar;

        // Mostrar la pantalla de madobile
        UIController.instance.ShowScreen(UIController.EPopup.Mobile);

        // Runs after the screen request, so any tab opened along the way is hidden again and only
        // the compose container stays visible; gamepad focus is cleared too.
        HideAllScreens();
        wallnewMessageContainer.SetActive(true);
        hasPreparedMessage = true;
        GamepadGUIController.instance.ResetPanel();
        GamepadGUIController.instance.SetFirstItem((Button)null);
    }

    /// <summary>
    /// Creates an own-type entry for the player when there is an image or non-empty text, then
    /// clears the compose fields that were used. mis_publish_post advances whether or not an entry
    /// was created, and the phone closes at the end.
    /// </summary>
    public void ButtonSendNewMessageWall()
    {
        Color colorRow = new Color32(231, 230, 230, 255); ;
        if (extraWallInserted % 2 == 0)
        {
            colorRow = new Color32(231, 230, 230, 255);
        }
        else
        {
            colorRow = pijamaGray;
        }
        if (newWallimage.sprite != null)
        {
            // create a new youtuber post
            Social_network sn = Game.instance.GetEngine().socialNetworkDAO.CreateNewRow(Game.instance.GetEngine().youtuber.GetID(), newWallText.text, 
                newWallimage.sprite,0,Socialmedia_Type.own);

            newWallText.text = string.Empty;
            newWallimage.sprite = null;
        }
        else if(!String.IsNullOrEmpty(newWallText.text))
        {
            Social_network sn = Game.instance.GetEngine().socialNetworkDAO.CreateNewRow(Game.instance.GetEngine().youtuber.GetID(), newWallText.text,null, 0, Socialmedia_Type.own);
            
            newWallText.text = string.Empty;
        }
        Game.instance.GetEngine().missions.SetProgressByObjective("mis_publish_post", 1);
        wallnewMessageContainer.SetActive(false);
        hasPreparedMessage = false;

        // The player's location decides the moral action: selfie_in_house when Loader.IsInHouse()
        // is true, otherwise selfie_outside, each with amount 1.
        if (is_tweet_selfie)
        {
            if (Loader.IsInHouse())
            {
                ChannelDAO.UpdateMoral(ChannelDAO.getChannel(), MoralSystemDAO.Action.selfie_in_house,1);
            }
            else
            {
                ChannelDAO.UpdateMoral(ChannelDAO.getChannel(), MoralSystemDAO.Action.selfie_outside,1);
            }
        }
        
        
        
        
        Out();
    }

    /// <summary>
    /// Clears the text and the prepared flag. The image sprite and is_tweet_selfie are left as they
    /// are; the next PrepareNewMessage overwrites both.
    /// </summary>
    public void ButtonCancelMessageWall()
    {
        newWallText.text = string.Empty;
        hasPreparedMessage = false;
        wallnewMessageContainer.SetActive(false);
        GamepadGUIController.instance.ResetPanel();
    }

    #region Friends
    /// <summary>
    /// Hides every pooled friend row, then takes each friend's row by youtuber id and waits for its
    /// Fill to finish. Null friends, friends with no youtuber and null rows are skipped. When
    /// isPairRow is true the row gets the light gray, otherwise pijamaGray.
    /// </summary>
    public IEnumerator LoadFriends()
    {
       
        if (friendBoxes == null)
        {
            friendBoxes = new Dictionary<int, UIMobileFriendBox>();
        }
        List<SocialNetworkFriend> friends = Game.instance.GetEngine().socialNetworkDAO.friendList; 
        foreach (UIMobileFriendBox box in friendBoxes.Values)
        {
            if (box == null) continue;
            if (box.gameObject.activeSelf)
            {
                box.gameObject.SetActive(false);
            }
        }
        foreach (SocialNetworkFriend sn in friends)
        {
            if (sn == null || sn.youtuber == null)
            {
                continue;
            }
            UIMobileFriendBox box = GetFriendBox(sn.youtuber.GetID());
            if (box == null) continue;
            Color32 colorRow = new Color32(231, 230, 230, 255);
            if (!isPairRow)
            {
                colorRow = pijamaGray;
            }

            isPairRow = !isPairRow;
            yield return  StartCoroutine(box.Fill(-1, sn.youtuber.GetID(), colorRow));
        }
        
    }

    /// <summary>
    /// Returns the pooled row for this id without changing whether it is active, or instantiates
    /// one under friendsContainer and records it.
    /// </summary>
    public UIMobileFriendBox GetFriendBox(int idf)
    {
        if (friendBoxes.ContainsKey(idf))
        {
            return friendBoxes[idf];
        }
        GameObject go = Instantiate(friendRowPrefab, Vector3.one, Quaternion.identity) as GameObject;
        go.transform.SetParent(friendsContainer, false);
        UIMobileFriendBox box = go.GetComponent<UIMobileFriendBox>();
        friendBoxes.Add(idf, box);
        return box;
    }

    /// <summary>
    /// Does nothing while the game is loading, so the panels already on screen stay as they are.
    /// </summary>
    public void ShowFriends()
    {
        if (Game.instance.loading)
        {
            return;
        }

        HideAllScreens();
        friendsScreen.SetActive(true);
        StartCoroutine(LoadFriends());
    }
    #endregion
    #region Agenda
    /// <summary>
    /// Hides the pooled agenda rows, switches from detail to list and shows the entries GetNextTen
    /// returns for current_day in that order. Rows are reused by agenda Id and placed by position.
    /// </summary>
    public void LoadAgenda()
    {
        
        if (agendaBoxes == null)
        {
            agendaBoxes = new Dictionary<int, UIMobileAgendaBoxList>();
            
        }
        else
        {
            foreach (UIMobileAgendaBoxList box in agendaBoxes.Values)
            {
                if (box.gameObject.activeSelf)
                {
                    box.gameObject.SetActive(false);
                }
            }
        }

        agendaListBox.SetActive(true);
        agendaInfoBox.SetActive(false);

        int count=0;
        List<Agenda> agendas = Game.instance.GetEngine()
            .agendaDAO.GetNextTen(Game.instance.GetEngine().current_day);
        foreach (Agenda a in agendas)
        {
            UIMobileAgendaBoxList box = GetAgendaBox((int)a.Id);
            box.Init(a);
            box.gameObject.transform.SetSiblingIndex(count);
            box.gameObject.SetActive(true);
            count++;
        }
        
    }

    /// <summary>
    /// Scrolls the list back to the top by setting the container's local y to 0, loads the list,
    /// then completes the party and calendar-selection tutorial objectives.
    /// </summary>
    public void ShowAgenda()
    {
        HideAllScreens();
        agendaContainer.localPosition = new UnityEngine.Vector3(agendaContainer.localPosition.x, 0, agendaContainer.localPosition.z); //Vuelve arriba
        agendaScreen.SetActive(true);
        LoadAgenda();

        UnityEngine.Debug.Log("Evaluamos tutorial agenda");
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreFiestas);

        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
        }
        else
        {
            
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
            
        }
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.CalendarioSeleccionar);
    }

    /// <summary>
    /// Returns the pooled row for this id, or instantiates one under agendaContainer and records
    /// it.
    /// </summary>
    public UIMobileAgendaBoxList GetAgendaBox(int ida)
    {
        if (agendaBoxes.ContainsKey(ida))
        {
            return agendaBoxes[ida];
        }
        GameObject go = Instantiate(agendaRowPrefab, Vector3.one, Quaternion.identity) as GameObject;
        go.transform.SetParent(agendaContainer, false);
        UIMobileAgendaBoxList box = go.GetComponent<UIMobileAgendaBoxList>();
        agendaBoxes.Add(ida, box);
        return box;
    }

    /// <summary>
    /// Month 1 of year 1 goes to month 12 of year 0, while month 1 of year 0 stays put. Going
    /// forward, month 12 of year 0 becomes month 1 of year 1.
    /// </summary>
    public void ButtonAgendaPrevMonth()
    {
        if (agendaMonth == 1 && agendaYear == 0) return;
        agendaMonth--;
        if (agendaMonth < 1)
        {
            agendaMonth = 12;
            agendaYear--;
        }
        LoadAgenda();
    }

    public void ButtonAgendaNextMonth()
    {
        agendaMonth++;
        if (agendaMonth > 12)
        {
            agendaMonth = 1;
            agendaYear++;
        }
        LoadAgenda();
    }
    #endregion
    
    #region Selfie
    /// <summary>
    /// Puts player 0 into PS_Selfie, completes the open-selfie objective and marks the selfie tab
    /// as current.
    /// </summary>
    public void LoadSelfie()
    {
        UnityEngine.Debug.Log("LoadSelfie");

        Game.instance.player[0].ChangeState(EPlayerStates.PS_Selfie);
        
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreSelfie);
        SetAllButtonsActive();
        selfieActive.SetActive(true);
        
    }

    /// <summary>
    /// Acts only when player 0 has no current action; otherwise nothing changes. Out runs first
    /// because its HideAllScreens would hide selfieScreen, so turning that screen on afterwards
    /// keeps it visible.
    /// </summary>
    public void ShowSelfie()
    {
        if (Game.instance.player[0].currentAction == EPlayerActions.PA_None)
        {
            Out();
            LoadSelfie();
            selfieScreen.SetActive(true);
        }
    }

    #endregion

    /// <summary>
    /// Turns off every panel and tab marker and makes the wall, friends and agenda buttons
    /// clickable again. The selfie button is clickable only when mobileType is one of the two
    /// models tested below; otherwise its lock is shown. It leaves the notifications button and the
    /// wall lock unchanged.
    /// </summary>
    public void HideAllScreens()
    {
        PublishScreen.SetActive(false);
        wallScreen.SetActive(false);
        friendsScreen.SetActive(false);
        agendaScreen.SetActive(false);
        selfieScreen.SetActive(false);
        notificationsScreen.SetActive(false);
        mainScreen.SetActive(false);
        RecentScreen.SetActive(false);
        PublishScreen.SetActive(false);
        AllScreen.SetActive(false);
        eventFriendsScreen.gameObject.SetActive(false);
        wallActive.SetActive(false);
        friendsActive.SetActive(false);
        agendaActive.SetActive(false);
        selfieActive.SetActive(false);
        notisActive.SetActive(false);
        wallButton.interactable = true;
        friendsButton.interactable = true;
        agendaButton.interactable = true;
        if (mobileType == TechnologyDAO.EMobiles.Iphone || mobileType == TechnologyDAO.EMobiles.Samsung)
        {
            selfieButton.interactable = true;
        }
        else
        {
            selfieButton.interactable = false;
            selfieLock.SetActive(true);
        }
    }

    #region Botonera

    /// <summary>
    /// SetAllButtonsActive runs after ShowWall to reapply the locks that HideAllScreens does not
    /// set, and then the wall is marked as current.
    /// </summary>
    public void ButtonOpenWall()
    {
        UnityEngine.Debug.Log("a ver este wall");

        ShowWall();
        SetAllButtonsActive();
        wallButton.interactable = false;
        wallActive.SetActive(true);
        GamepadGUIController.instance.ResetPanel();
    }

    /// <summary>
    /// Also returns the friends tab from the detail view to the list.
    /// </summary>
    public void ButtonOpenFriends()
    {
        ShowFriends();
        SetAllButtonsActive();
        friendsButton.interactable = false;
        friendsActive.SetActive(true);
        friendListBox.SetActive(true);
        friendInfoBox.SetActive(false);
        GamepadGUIController.instance.ResetPanel();
    }

    /// <summary>
    /// The disabled state survives ShowNotifications because HideAllScreens never resets the
    /// notifications button.
    /// </summary>
    public void ButtonOpenNotifications()
    {
        SetAllButtonsActive();
        notificationsButton.interactable = false;
        ShowNotifications();
        notisActive.SetActive(true);
        
        GamepadGUIController.instance.ResetPanel();
    }

    /// <summary>
    /// The marker is set after ShowAgenda because its HideAllScreens clears every marker.
    /// </summary>
    public void ButtonOpenAgenda()
    {
        SetAllButtonsActive();
        agendaButton.interactable = false;
        ShowAgenda();
        agendaActive.SetActive(true);
        GamepadGUIController.instance.ResetPanel();
    }

    /// <summary>
    /// Nothing opens while player 0 has a current action, since ShowSelfie needs PA_None.
    /// </summary>
    public void ButtonOpenSelfie()
    {
        
        ShowSelfie();
       
        GamepadGUIController.instance.ResetPanel();
    }

    /// <summary>
    /// Hides everything, including the main panel; HideMobile follows this with ShowMobile(Main),
    /// which shows the main panel again.
    /// </summary>
    public void ButtonMainScreen()
    {
        HideAllScreens();
        mainScreen.SetActive(false);
    }

    /// <summary>
    /// Works out tab availability from mobileType. The wall is off with its lock shown on the
    /// fallback model. Selfie is on for the two selfie models, or while the open-selfie objective
    /// is active, and locked otherwise. Locks are only turned on here, never off.
    /// </summary>
    public void SetAllButtonsActive()
    {
        if (mobileType != TechnologyDAO.EMobiles.Nokia)
        {
            wallButton.interactable = true;
        }
        else
        {
            wallButton.interactable = false;
            wallLock.SetActive(true);
        }

        friendsButton.interactable = true;
        agendaButton.interactable = true;
        if (mobileType == TechnologyDAO.EMobiles.Iphone || mobileType == TechnologyDAO.EMobiles.Samsung || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.AbreSelfie))
        {
            selfieButton.interactable = true;
        }
        else
        {
            selfieButton.interactable = false;
            selfieLock.SetActive(true);
        }
        
        notificationsButton.interactable = true;
    }

    #endregion

    /// <summary>
    /// Every frame outside loading, the fractional part of current_day times 24 gives the hour,
    /// shown rounded down with the suffix; current_day 12.75 shows hour 18. The date text comes
    /// from formatDate on the full value.
    /// </summary>
    private void Update()
    {
        if (Game.instance.loading)
        {
            return;
        }

        int day = (int)Mathf.Floor(Game.instance.GetEngine().current_day);
        float hour = Game.instance.GetEngine().current_day - day;
        day %= 7;
        hour *= 24.0f;
        textTime.text = (Mathf.Floor(hour)) + " " + literal_hora_short;
        textDate.text = LocaleManager.formatDate(Game.instance.GetEngine().current_day);
    }

    /// <summary>
    /// Cancel handler. It returns early when GamepadGUIController.InItem is true for this object,
    /// and closes the phone from the main panel. Otherwise it steps back one level in this
    /// priority: agenda detail to list, friend detail to list, picker or full feed to highlights,
    /// event friends to agenda detail, and anything else to the main panel.
    /// </summary>
    public void HideMobile()
    {
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject))
        {
            return;
        }
        if (mainScreen.activeSelf)
        {
            Debug.Log("OUTTTTT");
            Out();
        }
        else
        {
            
            // Tab handlers are dropped for the back step and added again only in the full-feed
            // branch, so tabs still cycle the wall filters from the highlights view reached that
            // way.
            InputEventManager.OnTabLeft -= leftTab;
            InputEventManager.OnTabRight -= rightTab;
            
            if (agendaInfoBox.activeSelf)
            {
                Debug.Log("agenda");
                uiMobileAgendaInfoBox.toggleDetail();
                agendaInfoBox.SetActive(false);
                agendaListBox.SetActive(true);
            }
            else if (friendInfoBox.activeSelf)
            {
                
                Debug.Log("amigos");
                friendInfoBox.SetActive(false);
                friendListBox.SetActive(true);
            }
            else if (PublishScreen.activeSelf)
            {
                Debug.Log("network");
                RecentScreen.SetActive(true);
                PublishScreen.SetActive(false);
                OpenDestacados();
            }
            else if (AllScreen.activeSelf)
            {
               
                RecentScreen.SetActive(true);
                AllScreen.SetActive(false);
                OpenDestacados();
                InputEventManager.OnTabLeft += leftTab;
                InputEventManager.OnTabRight += rightTab;
            }
            else if (eventFriendsScreen.gameObject.activeSelf)
            {
                eventFriendsScreen.gameObject.SetActive(false);
                agendaInfoBox.SetActive(true);


            }
            else
            {
                Debug.Log("Show Mobile Main");
                ButtonMainScreen();
                // ButtonMainScreen hides everything, then ShowMobile picks the model again and
                // shows the main panel.
                ShowMobile(ScreenType.Main);
            }
            GamepadGUIController.instance.ResetPanel();
        }
    }

    public void OtherMessage()
    {
        
    }

}
