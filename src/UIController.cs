/*
 * Central UI hub, a single scene instance reached through a lazily found static accessor, that
 * owns the six canvases, opens full screens and queues small popups. Screens are loaded on demand
 * from Resources prefabs into a slot array indexed by their EPopup value. Each fetch timestamps
 * the screen, and screens left hidden longer than the discard time are destroyed. ShowScreen
 * closes the current screen first, remembering it as lastPopup so HideAndActiveLastScreen can
 * bring it back, then runs a coroutine that pauses the engine if needed and shows the new screen.
 * Popup requests are queued in queuePopups, and Update passes them to CheckQueuePopups, which
 * shows at most one per frame when the game state allows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects one instance in the scene: Awake wires the popup references and canvas scalers,
/// Initialize clears leftover screens, and Update drives the popup queue every frame.
/// </summary>
public class UIController : MonoBehaviour {
    //Canvas
    [Header("Canvas")]
    public Canvas canvasHUD;
    /// <summary>
    /// The Show/Hide canvas methods below switch canvasExtra together with canvasHUD, and
    /// canvasNotification together with canvasPopups.
    /// </summary>
    public Canvas canvasExtra;
    public Canvas canvasNotification;
    public Canvas canvasScreens;
    public Canvas canvasPopups;
    public Canvas canvasTutorial;

    /// <summary>
    /// None of the scalers are set in the inspector. Awake fills each one from its canvas with
    /// GetComponent, so a canvas without a CanvasScaler leaves its field null.
    /// </summary>
    [HideInInspector]
    public CanvasScaler canvasScalerHUD;

    [HideInInspector]
    public CanvasScaler canvasScalerExtra;

    [HideInInspector]
    public CanvasScaler canvasScalerNotification;

    [HideInInspector]
    public CanvasScaler canvasScalerScreens;

    [HideInInspector]
    public CanvasScaler canvasScalerPopups;

    [HideInInspector]
    public CanvasScaler canvasScalerTutorial;

    /// <summary>
    /// Holds the entry most recently dequeued by CheckQueuePopups.
    /// </summary>
    UIGenericPopup.Data lastpopup;
    /// <summary>
    /// Backing field for instance. OnDestroy clears it so the next access searches the scene again.
    /// </summary>
    private static UIController _instance;
    //UI references
    [Header("UI references")]
    public UIGame uiGame; //add the game UI reference to the script
    public GameObject uiGameOver;
    public Transform screenscontainer;
    public Transform HoverContainer;
    /// <summary>
    /// The screen that was closed to make way for the current one. HideAndActiveLastScreen reopens
    /// it, and HideActiveScreen compares it with the closing screen's parent.
    /// </summary>
    public UIGenericScreen lastPopup;
    /// <summary>
    /// The screen last opened by InternalShowScreen. Out does not clear it, so code here tests
    /// gameObject.activeSelf rather than null to decide whether it is on screen.
    /// </summary>
    public UIGenericScreen activePopup;

    public UINotificationsManager uiNotificationsManager;

    //Cameras
    [Header("Cameras")]
    public Camera uiCamera;
    public SelfieCamera selfieCamera;

    /// <summary>
    /// Seconds of Time.realtimeSinceStartup a loaded screen may go without a fetch before
    /// CheckScreenDiscardTimes destroys it, provided it is hidden. Example: a screen last fetched
    /// at 100 s is destroyed by the first check after 140 s if it is inactive.
    /// </summary>
    const int ScreenDiscardTime = 40;
    /// <summary>
    /// Last fetch time per screen type. GetScreen writes it and CheckScreenDiscardTimes reads it.
    /// MissionBrief is never added, so it is never discarded by age.
    /// </summary>
    public Dictionary<EPopup, float> screenTimeTable = new Dictionary<EPopup, float>();

    float last_time_popup_blocked = 0;

    const float popup_block_delay_time = 2;

    /// <summary>
    /// Prefab paths inside Resources, which GetScreen prefixes with "New_GUI/". Every value passed
    /// to GetScreen needs a key here, or the lookup throws KeyNotFoundException. Promote and
    /// Promocionar use the same prefab but load into separate slots, so each gets its own instance.
    /// </summary>
    public Dictionary<EPopup, string> screenPrefabs = new Dictionary<EPopup, string>() {
        {EPopup.Empty,string.Empty},
        {EPopup.Friends, "UIFriends/UIFriends"},
        {EPopup.CreateVideo, "UIcreateVideo/UICreateVideo"},
        {EPopup.Food, "UIFood/UIFood"},
        {EPopup.ProductionPhase, string.Empty},
        {EPopup.Shop, "UIShop/UIMonitorShop"},
        {EPopup.Party, string.Empty},
        {EPopup.Channel, "UIChannel/UIChannel"},
        {EPopup.Options, "UIOptions/UIOptions"},
        {EPopup.Courses, "UICourse/UICourse"},
        {EPopup.Closet, "UICloset/UICloset"},
        {EPopup.VdeoDetail, "UIVideoDetails/UIVideoDetails"},
        {EPopup.Promote, "UIPromocionar/UIPromocionar"},
        {EPopup.Stats, "UIProfile/UIMyInfo"},
        { EPopup.CollectionGames, "UIClosetGames/UIGameCollection"},
        {EPopup.MiniGames, "UIVideoMiniGame"},
        {EPopup.Creativity, "UICreativity/UICreativity"},
        {EPopup.SellItem, "UISellItem/UISellItem"},
        {EPopup.Work, "UIWork/UIWork" },
        {EPopup.Selfie, "UISelfie/UISelfie" },
        {EPopup.TimeWait, "UITime/UITime" },
        {EPopup.InfoPC, "UIInfoPc/UIInfoPc"},
        {EPopup.InfoHouse, "UIInfoHouse/UIInfoHouse"},
        {EPopup.CollectionConsoles, "UIClosetConsoles/UIClosetConsoles"},
        {EPopup.Mobile, "UIMobile/UIMobile"},
        {EPopup.ExamPreview, "UIInfoExamen/UIInfoExamen"},
        {EPopup.EventComplete, "UICompleteEvent/UICompleteEvent" },
        {EPopup.MissionBrief, "UIGame/UIInfoMission" },
        {EPopup.VideoResult, "UIResultadoVideo/UIResultadoVideo" },
        {EPopup.VideoComments, "UIComentarios/UIComentarios" },
        {EPopup.Promocionar, "UIPromocionar/UIPromocionar" },
        {EPopup.VideoCardsGame, "UIVideoCardsGame/UIVideoCardsGame" },
        {EPopup.CourseResults, "UIResultadoVideo/UIResultadoCurso" },
        {EPopup.WeeklyExpenses, "UIInfoGastos/UIInfoGastos" },
        {EPopup.CardsAlbum, "UIProfile/UIAlbum" },
        {EPopup.Talents, "UIProfile/UITalents" },
        {EPopup.CollectionMusic, "Music/MusicLibrary/UIMusicCollection"},
        {EPopup.Concert, "Music/MusicConcert/UIConcert"},
        {EPopup.ConcertResult, "Music/MusicConcert/UIConcertResult"},
        {EPopup.CreativityMusic, "Music/MusicCreativity/UICreativityMusic" },
        {EPopup.CreateComposition, "Music/MusicComposicion/UIComposition" },
        /// COCINA
        { EPopup.Despensa, "Cocina/CookingDespensa/UIDespensa" },
        { EPopup.CollectionRecetas, "Cocina/CookingLibrary/UICookingCollection" },
        { EPopup.CrearReceta, "Cocina/CookingCrearReceta/UICrearReceta" },
        { EPopup.DesafioCocina, "Cocina/CookingDesafioCocina/UIDesafioCocina" },
        { EPopup.Recetario, "Cocina/CookingRecetario/UIRecetario" },
        { EPopup.DesafioCocinaResult, "Cocina/CookingDesafioCocina/UIDesafioCocinaResult" },
        { EPopup.MissionPopup, "UIMissions/UIMissions"},
        { EPopup.Networks, "UINetworks/UINetworks" },
        {EPopup.EncargosNetwork, "UIEncargos/UIEncargos" },
        {EPopup.NewCard, "UIProfile/UINewCard" },
       
    };

    /// <summary>
    /// The first access after startup or after OnDestroy searches the scene with FindObjectOfType
    /// and caches the result. If no UIController exists, it returns null and searches again on the
    /// next access.
    /// </summary>
    public static UIController instance { 
        get{
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(UIController)) as UIController;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Subscribes to the disk-full event here and unsubscribes in OnDestroy. It also fills the
    /// popup arrays and canvas scalers, then starts with the loading indicator and the level-up
    /// notification hidden.
    /// </summary>
    public void Awake()
    {
        SaveGameDataManager.DiskFullExceptionAction += ShowDiskFullAdvise;
        // Sized to the number of EPopup members, Empty included, so each value from 0 upward
        // indexes its own slot directly without a lookup.
        popups = new UIGenericScreen[System.Enum.GetValues(typeof(EPopup)).Length];

        genericPopups = new UIGenericPopup[5];
        genericPopups[0] = popBi;
        genericPopups[1] = popupMark;
        genericPopups[2] = popLevelup;
        genericPopups[3] = popRival;
        genericPopups[4] = popMiniHistorias;

        canvasScalerHUD = canvasHUD.GetComponent<CanvasScaler>();
        canvasScalerExtra = canvasExtra.GetComponent<CanvasScaler>();
        canvasScalerNotification = canvasNotification.GetComponent<CanvasScaler>();
        canvasScalerScreens = canvasScreens.GetComponent<CanvasScaler>();
        canvasScalerPopups = canvasPopups.GetComponent<CanvasScaler>();
        canvasScalerTutorial = canvasTutorial.GetComponent<CanvasScaler>();
        screenLoadingAlert.SetActive(false);
        HideLevelNotification();
    }

    [HeaderAttribute("Popups")]

    public UIGenericPopup popBi;
    public UIGenericPopup popupMark;
    public UIGenericPopupLevelup popLevelup;
    public UIGenericPopupRival popRival;
    public UIGenericPopupMiniHistoria popMiniHistorias;
    public UIStrikeResolvePopup popup_resolve;
    public UIAssignEncargo assignEncargo;


    public UIMenuConfirmation globalAlertPopup;
    public GameObject notificationLevelUp;
    public bool hasleveledup = false;

    
    [Space(5)]
    public GameObject screenLoadingAlert;

    [HideInInspector]
    public UIGenericScreen[] popups;
    UIGenericPopup[] genericPopups;

    [HideInInspector]
    public UITutorial tutorial;
    
    [HideInInspector]
    public bool openStore = false;

    [HideInInspector]
    public bool openVideoEditor = false;

    // PARA LLAMAR UIPromote
    [HideInInspector]
    public int pc_group_selected = 0;

    //Sprites
    Sprite friendFace;
    Sprite oldMeFace;
    
    bool enMinijuego = false;
    DAO.Video lastVideoShown;

    VideoMaker videoMakerCheckPopups;
    
    public Queue<UIGenericPopup.Data> queuePopups = new Queue<UIGenericPopup.Data>();

    /// <summary>
    /// Resets the store, video-editor and PC-group flags and destroys every loaded screen through
    /// RemoveAllScreensAtStart. Screens are only removed if Awake has already allocated popups.
    /// </summary>
    public void Initialize()
    {
        openStore = false;
        openVideoEditor = false;
        pc_group_selected = 0;
        RemoveAllScreensAtStart();
        uiNotificationsManager.Init();
        if (ScreenSizeChecker.isSmallScreen())
        {
        }
    }


    // Use this for initialization
    void Start()
    {
        tutorial = GetComponentInChildren<UITutorial>();
        setUISizes();
    }

    void setUISizes()
    {
    }

    /// <summary>
    /// Unsubscribing matters because the event is static and would otherwise still point at this
    /// destroyed component.
    /// </summary>
    void OnDestroy(){
        _instance = null;
        SaveGameDataManager.DiskFullExceptionAction -= ShowDiskFullAdvise;
        }

    /// <summary>
    /// Returns the UI to a neutral state. It drops the cached faces so GetFriendFace and
    /// GetOldMeFace fetch again, hides generic popups without animation, empties the popup queue,
    /// closes the resolve, assign and alert popups, and clears HUD alerts. Unity also calls a
    /// MonoBehaviour method named Reset when the component is reset in the editor.
    /// </summary>
    public void Reset()
    {
        friendFace = null;
        oldMeFace = null;
        openStore = false;
        openVideoEditor = false;
        if (popBi!=null) popBi.OutSilent();
        if (popLevelup != null) popLevelup.OutSilent();
        if (popMiniHistorias != null) popMiniHistorias.OutSilent();
        if (popRival != null) popRival.OutSilent();
        if(queuePopups!=null) queuePopups.Clear();
        if (popup_resolve != null) popup_resolve.Close();
        if (assignEncargo != null) assignEncargo.Close();
        if (globalAlertPopup != null) globalAlertPopup.Out();
        HideLevelNotification();
        if (uiGame.userInfo != null) uiGame.userInfo.expensesAlert.SetActive(false);
        if (uiGame.uiRec != null) uiGame.uiRec.alert_strikes.SetActive(false);
        UISpawner.Reset();
        tutorial.Reset();
    }    

	/// <summary>
	/// Fires the "InSupCanvas" trigger when the game UI has an Animator. It re-enables the
	/// notifications manager only inside the house, while HideSupCanvasHUD disables it in every
	/// scene.
	/// </summary>
	public void ShowSupCanvasHUD()
	{
		Animator anim = uiGame.GetComponent<Animator>();
		if(anim != null)
		{
			anim.SetTrigger("InSupCanvas");
		}

        if (Loader.IsInHouse()) instance.uiNotificationsManager.gameObject.SetActive(true);
	}

	public void HideSupCanvasHUD()
	{
		Animator anim = uiGame.GetComponent<Animator>();
		if(anim != null)
		{
			anim.SetTrigger("OutSupCanvas");
		}
        instance.uiNotificationsManager.gameObject.SetActive(false);

    }
	
	/// <summary>
	/// The "In" trigger fires only when canvasHUD was disabled before the call, so two calls in a
	/// row play the entry animation once. canvasExtra's earlier state plays no part.
	/// </summary>
	public void ShowCanvasHUD()
	{
		bool wasEnabled = canvasHUD.enabled;
		canvasHUD.enabled = true;
		canvasExtra.enabled = true;

		if (!wasEnabled) {
			Animator anim = uiGame.GetComponent<Animator> ();
			if (anim != null) {
				anim.SetTrigger ("In");
			}
		}
	}

	/// <summary>
	/// Mirror of ShowCanvasHUD: "Out" fires only when canvasHUD goes from enabled to disabled.
	/// </summary>
	public void HideCanvasHUD()
	{
		bool wasEnabled = canvasHUD.enabled;
		canvasHUD.enabled = false;
		canvasExtra.enabled = false;
		if (wasEnabled) {
			Animator anim = uiGame.GetComponent<Animator> ();
			if (anim != null) {
				anim.SetTrigger ("Out");
			}
		}
	}

	public void ShowCanvasScreens()
	{
		canvasScreens.enabled = true;
	}

	public void HideCanvasScreens()
	{
		canvasScreens.enabled = false;
	}

	/// <summary>
	/// Popups and notifications share one switch, so hiding popups also hides notifications.
	/// </summary>
	public void ShowCanvasPopups()
	{
		canvasPopups.enabled = true;
        canvasNotification.enabled = true;
       
    }

	public void HideCanvasPopups()
	{
		canvasPopups.enabled = false;
        canvasNotification.enabled = false;
        
    }

    
	
    public void ShowCanvasTutorial()
    {
        canvasTutorial.enabled = true;

    }

    public void HideCanvasTutorial()
    {
        canvasTutorial.enabled = false;
    }

    //Aquí se comprueba si un popup está activo o no. Si quieres añadir tutoriales antes del inicio del tutorial coloca el popup ANTES de que actives el tute en el tutocontroller.
    public bool IsScreenActive(EPopup type)
    {
        // Uses activeSelf, so a screen whose own object is on counts even while its parent is off;
        // IsScreenLoadedAndActive uses activeInHierarchy instead. Pass only real screen values,
        // because Empty would index -1.
        return popups[(int)type] != null && popups[(int)type].gameObject.activeSelf;
    }

    public bool isMobileActive()
    {
        return IsScreenActive(EPopup.Mobile);
    }

    // consult to see if all popups are closed, if they are it's resume game time.
    public bool canResumeTime()
    {
        // One visible loaded screen flagged StopsTime is enough to keep time stopped. Example:
        // with two screens open, only one of them flagged, closing the unflagged one still returns
        // false.
        foreach (UIGenericScreen p in popups)
        {
            //Se tiene que coprobar el valor de stopstime. Porque en el final hay q varios popups ambos activos y si uno para el tiempo al acabar seguira parado
            if (p != null && p.StopsTime && p.gameObject != null && p.gameObject.activeSelf)
            {
                return false;
            }
        }
        // The options box inside the game UI also keeps time stopped, even though it is not one of
        // the screens.
        if (uiGame.uiBoxOptions.activeSelf)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// First dismisses any visible generic popup without animation. Then it either closes the
    /// current screen and opens the new one from the exit callback, or opens the new one directly.
    /// Passing Empty only closes the active screen. The callback runs one frame after the new
    /// screen's In.
    /// </summary>
    public void ShowScreen(EPopup pop,System.Action callback=null)
    {
        if (IsTherePopupVisible())
        {
            if (popBi.isVisible) popBi.OutSilent();
            if (popRival.isVisible) popRival.OutSilent();
            if (popupMark.isVisible) popupMark.OutSilent();
            if (popLevelup.isVisible) popLevelup.OutSilent();
            if (popMiniHistorias.isVisible) popMiniHistorias.OutSilent();
        }

        // When activePopup is set but its object is inactive, the request is dropped. Only the
        // loading indicator is cleared, and for the two collection screens the shelf camera
        // transition is started.
        if (activePopup != null && !activePopup.gameObject.activeSelf == true)
        {
            if (pop==EPopup.CollectionGames||pop==EPopup.CollectionConsoles)
            {
                Game.instance.GetEngine().gamesShelf.StartCloseCameraTransition();
            }
            screenLoadingAlert.SetActive(false);
            return;
        }
        
        if (pop == EPopup.Empty)
        {
            if (activePopup != null)
            {
                activePopup.Out();
            }
        }
        else
        {            
            // A visible current screen is closed first unless it is VideoCardsGame, CreateVideo or
            // Shop. Example: with Shop open, ShowScreen(Closet) leaves Shop up, clears lastPopup
            // and opens Closet directly through the path below.
            if (activePopup != null && activePopup.gameObject.activeSelf)
            {
                                
                if (popups[(int)EPopup.VideoCardsGame] == null || activePopup != popups[(int)EPopup.VideoCardsGame])
                {
                    
                    if (popups[(int)EPopup.CreateVideo] == null ||  activePopup != popups[(int)EPopup.CreateVideo])
                    {
                        if (popups[(int)EPopup.Shop] == null || activePopup != popups[(int)EPopup.Shop])
                        {
                            // VdeoDetail never overwrites lastPopup, so backing out of a video
                            // detail returns to the screen that was open before it.
                            if (pop != EPopup.VdeoDetail) lastPopup = activePopup;

                            // The next screen starts only inside the Out callback, so two screens
                            // never animate at once. The early return keeps the direct path below
                            // from starting it a second time.
                            activePopup.Out(delegate ()
                            {
                                StartCoroutine(InternalShowScreen(pop, callback));
                            });
                            return; // Exit this flow !
                        }
                    }
                }
            }
            // Direct path: closes any open circle menu and clears lastPopup, except when opening
            // VdeoDetail, so back navigation has nothing stale to restore.
            UISpawner.RemoveMenu(-1);
            if (pop != EPopup.VdeoDetail) lastPopup = null;

            StartCoroutine(InternalShowScreen(pop, callback));
        }
    }
    /// <summary>
    /// Loads or reuses the screen and records it as activePopup. It pauses the engine when the
    /// screen stops time and the game is not already paused. The loading indicator then shows for
    /// three frames before In is called, and the callback runs one frame after the indicator is
    /// hidden.
    /// </summary>
    IEnumerator InternalShowScreen(EPopup pop,System.Action callback =null)
    {
        GetScreen(pop);
        activePopup = popups[(int)pop];


        if (activePopup.StopsTime && Engine.Get() != null && !Engine.Get().game_paused) {
            Engine.Get().pause();
        }

        screenLoadingAlert.SetActive(true);

        //Wait a couple frames to activate the immort
        yield return null;
        yield return null;
        yield return null;

        if (activePopup != null)
        {
            activePopup.In();
            SoundManager.playSound("show_popup");
        }

        screenLoadingAlert.SetActive(false);

        yield return null;
        if (callback != null) callback.Invoke();
     
    }


	// consults whether the UI Popup is currently active
	public bool IsScreenLoadedAndActive( EPopup type )
	{
		return popups[(int)type] != null && popups[(int)type].gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Returns the cached instance for the type, loading it first if the slot is empty. Empty
	/// returns null before the array is touched.
	/// </summary>
	public UIGenericScreen GetScreen( EPopup type )
	{
		if(type == EPopup.Empty)
		{
			return null;
		}

		// The instance is parented to screenscontainer with worldPositionStays false, so it takes
		// the container's layout, then deactivated until someone calls In. If Resources.Load finds
		// nothing, a warning is logged and the slot stays null, so null is returned.
		if( popups[(int)type] == null ) //If popup doesn't exist, create it and add it to popups list
		{  
      
			string path = "New_GUI/" + screenPrefabs[type];
            
			GameObject prefab = Resources.Load<GameObject>( path );

            
            

            if (prefab != null)
			{
                GameObject popup_gameobject = GameObject.Instantiate( prefab, Vector3.zero, Quaternion.identity );
				popup_gameobject.transform.SetParent(screenscontainer,false);
				popups[(int)type] =  popup_gameobject.GetComponent<UIGenericScreen>();
				popup_gameobject.SetActive(false);
			}
			else
			{  
                Debug.LogWarning("Warning! Prefab Screen to show not found. PATH = " + path);
			}
            
        }
        
        
        if (type != EPopup.MissionBrief) { //we don't track when we enter MissionBrief because we destroy everything at inroom
            // Every fetch refreshes the timestamp, so a screen fetched at least once every 40
            // seconds is never discarded.
            if (screenTimeTable.ContainsKey(type)) {
                screenTimeTable[type] = Time.realtimeSinceStartup;
            } else {
                screenTimeTable.Add(type, Time.realtimeSinceStartup);
            }
        }
                
        // The discard pass runs on every fetch, after this type's timestamp was refreshed, so the
        // screen being returned cannot be destroyed by this same call.
        CheckScreenDiscardTimes();    

		return popups[(int)type];
	}

    /// <summary>
    /// Walks the timetable. Stale entries whose screen is hidden are destroyed, and stale entries
    /// whose slot is already empty are simply dropped. Stale screens that are still visible keep
    /// their old timestamp and are checked again on later fetches.
    /// </summary>
    private void CheckScreenDiscardTimes () {

        List<EPopup> discardScreens = new List<EPopup>();
        foreach (EPopup curPop in screenTimeTable.Keys) {
            float getTime = screenTimeTable[curPop];

            // Zero timestamps are skipped. Example: at realtime 200 an entry stored at 150 is 50 s
            // old, more than 40, and is discarded if hidden; one stored at 170 is 30 s old and
            // stays.
            if (getTime > 0 && Time.realtimeSinceStartup - getTime > ScreenDiscardTime) {
                if (popups[(int)curPop] != null) {
                    if (!popups[(int)curPop].gameObject.activeSelf) {
                        // Passes false because the table entries are removed in the second loop;
                        // removing from screenTimeTable while enumerating its Keys would throw
                        // InvalidOperationException.
                        DestroyGenericScreen(popups[(int)curPop], false);
                        discardScreens.Add(curPop);
                    }
                } else {
                    discardScreens.Add(curPop);
                }
            }
        }
        foreach (EPopup pop in discardScreens) { //loop outside forEach
            if (screenTimeTable.ContainsKey(pop)) {
                screenTimeTable.Remove(pop);
            }
        }

        // Resources.UnloadUnusedAssets is called only when at least one screen was released, so
        // ordinary fetches skip it.
        if (discardScreens.Count > 0) {
            Resources.UnloadUnusedAssets();
        }

    }

    /// <summary>
    /// Calls In on every loaded screen, whether or not it is already visible, and skips empty
    /// slots.
    /// </summary>
    public void ShowAllScreens()
    {
        foreach (UIGenericScreen screen in popups)
        {
			if(screen==null)
			{
				continue;
			}
            screen.In();
        }
    }
	/// <summary>
	/// Hides the active screen. If /ignoreParent is true, you're already setting the screen to show directly. ONLY USED IN CLOSET
	/// </summary>
	/// <param name="ignoreParent">If set to <c>true</c> ignore parent screen when closing.</param>
	public void HideActiveScreen(bool ignoreParent=false)
	{
		if (activePopup!=null) {
			
            
            UIGenericScreen commingfrom = activePopup;
			// The parent is reopened only when ignoreParent is false, the screen has a parent, and
			// lastPopup is that parent's loaded instance. The Empty test comes first, so popups is
			// never indexed with -1.
			commingfrom.Out(delegate() 
				{    
					if (!ignoreParent && commingfrom.parentScreen!=EPopup.Empty && lastPopup== popups[(int)commingfrom.parentScreen]) {
						ShowScreen (commingfrom.parentScreen);

                    }
				});
		}
	}		

	/// <summary>
	/// Animates out only the screen in that slot. activePopup and lastPopup are left as they are.
	/// </summary>
	public void HideScreen(EPopup pop)
	{
		if(popups.Length > (int)pop)
		{
			UIGenericScreen popup = popups [(int)pop];
			if (popup != null) {
				popup.Out();
			}
		}
	}

	public bool HideAndActiveLastScreen()
	{
        // Returns true as soon as a close starts; whatever gets restored is decided later in the
        // Out callback.
        if (activePopup != null)
        {
            // Computed before Out, so it reflects the screens at call time. When both the active
            // and the previous screen are channel screens, nothing is restored and both references
            // are cleared.
            bool isandWasChannelScreen = activePopup != null && lastPopup != null && activePopup is UIChannelScreen && lastPopup is UIChannelScreen;

            activePopup.Out(delegate ()
            {
                if (isandWasChannelScreen)
                {
                    lastPopup = null;
                    activePopup = null;
                }
                else if (lastPopup != null)
                {
                    // The previous screen becomes active again and is reopened with In directly,
                    // not through ShowScreen, so the engine pause and loading frames are skipped.
                    activePopup = lastPopup;
                    lastPopup = null;

                    // A restored details screen has lastVideoShown set again before In; that is
                    // the video from the last ShowVideoDetail call.
                    if (activePopup is UIVideoDetailsScreen)
                    {
                        ((UIVideoDetailsScreen)activePopup).video = lastVideoShown;
                    }
                    activePopup.In();
                }
                else
                {
                    activePopup = null;
                }
            });
            return true;

        }
        else
        {
            return false;
        }
    }

   

    

    /// <summary>
    /// Closet screens are switched off directly, without their exit animation. Other screens get
    /// Out only while active and enabled. activePopup is then sent Out as well, and the game-over
    /// object is hidden.
    /// </summary>
    public void HideAllScreens()
    {

        foreach (UIGenericScreen screen in popups)
        {
			
            if (screen == null) continue;
            if (screen as UIClosetScreen != null) {
                screen.gameObject.SetActive(false);
            } else {
                if (screen.isActiveAndEnabled) screen.Out();
            }
           
        }

        if (uiGameOver) uiGameOver.SetActive(false);

        if (activePopup != null)
        {
            activePopup.Out();
            
        }

       
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, but the slot is cleared at once, so
    /// the next GetScreen for this type loads a fresh instance.
    /// </summary>
    public void DestroyGenericScreen(UIGenericScreen screen, bool removeFromTimetable)
    {
        
        Destroy(screen.gameObject);
        int popSlot=System.Array.IndexOf<UIGenericScreen>(popups, screen);
        if (popSlot!=-1)
        {
            popups[popSlot] = null;
        }
        else
        {
            Debug.LogWarning(screen.name+" not found in popup List on UIController -> already removed?");
            
        }
       
        if (removeFromTimetable) {
            // The slot index equals the enum value, so slot 10 maps back to VdeoDetail.
            EPopup evalue = (EPopup)popSlot;
            if (screenTimeTable.ContainsKey(evalue)) {
                screenTimeTable.Remove(evalue);
            }
        }
    }   

    // FUNCION PARA INICIAR EL JUEGO, SI ELIMINAS ESTO VAN A SALIR UN MONTON DE POPUPS RESIDUALES
    public void RemoveAllScreensAtStart() {
        // popups is allocated in Awake; before that there is nothing to remove.
        if (popups == null) {
            return;
        }
        // Clearing array elements inside this foreach is allowed because array enumeration does
        // not detect changes, unlike the dictionary walk in CheckScreenDiscardTimes.
        foreach (UIGenericScreen screen in popups) {
            if (screen == null) continue;
            DestroyGenericScreen(screen, true);
        }
    }

    /// <summary>
    /// Confirm and alert popups skip the queue and show at once on globalAlertPopup, whatever else
    /// is visible. The alert version has a single button whose text comes from a locale key.
    /// </summary>
    public void ShowConfirmPopup(string _message, string _ok, string _cancel, UIMenuConfirmation.delegate_Result _callback)
    {
        SoundManager.playSound("people_popup_enter");
        globalAlertPopup.In(_message, _ok, _cancel, _callback);
    }

    public void ShowAlertPopup(string _message, UIMenuConfirmation.delegate_Result _callback = null)
    {
        SoundManager.playSound("people_popup_enter");
        globalAlertPopup.In(_message, LocaleManager.getLiteral("_aceptar"), _callback);
    }

    // CONSULTA PARA PAUSAR LA MUSICA CUANDO HAY ALGO ENCIMA Y EL JUEGO COMPLETO PIERDE EL FOCO. SI HAY ALGO ENCIMA .mp3's will continue playing.

    public bool IsThereSomePopupOrScreenVisible()
    {
        // Restaurant scenes count as visible on their own through IsMiniGameVisible, so this is
        // true there even with no popup or screen open.
        return IsTherePopupVisible() || IsThereScreenVisible() || IsCicleMenuVisible()||IsMiniGameVisible();
    }

    public bool IsThereScreenVisible() {
        // With activePopup null this is false even if Options is visible, because every other test
        // sits behind that check. Options is tested with activeInHierarchy, the rest with
        // activeSelf.
        return activePopup != null && (
            activePopup.gameObject.activeInHierarchy ||
        IsScreenLoadedAndActive(EPopup.Options) ||
        IsScreenActive(EPopup.VdeoDetail) ||
        IsScreenActive(EPopup.VideoResult) ||
        IsScreenActive(EPopup.VideoComments) ||
        IsScreenActive(EPopup.VideoCardsGame) ||
        IsScreenActive(EPopup.CreateVideo) ||
        IsScreenActive(EPopup.CourseResults)
            );
    }

    //CONSULTA DEL POPUP ACTIVO
    public bool IsTherePopupVisible() {
        // Only these five generic popups count. globalAlertPopup, popup_resolve, assignEncargo and
        // the full screens opened from the queue are not checked.
        return popBi.isVisible ||
        popRival.isVisible ||
        popupMark.isVisible ||
        popLevelup.isVisible ||
        popMiniHistorias.isVisible;
    }

    /// <summary>
    /// Determines whether there is a circle  menu (revive/continue/...) visible.
    /// </summary>
    /// <returns><c>true</c> if there is a circle menu visible; otherwise, <c>false</c>.</returns>
    public bool IsCicleMenuVisible()
    {
        return UISpawner.IsMenuOpen();
    }

    public bool IsMiniGameVisible()
    {

        // The three concert scenes count only when their event is a game (Is_game == 1); otherwise
        // they fall through to the current mini-game check. The three restaurant scenes count
        // unconditionally.
        if (Loader.ActualScene == Loader.Escenario.Conciertos1)
        {
            if (Concierto.musicBand.evento.Is_game == 1) return true;

        }
        else if (Loader.ActualScene == Loader.Escenario.Conciertos2)
        {
            if (Concierto.musicBand.evento.Is_game == 1) return true;

        }
        else if (Loader.ActualScene == Loader.Escenario.Conciertos3)
        {
            if (Concierto.musicBand.evento.Is_game == 1) return true;

        }
        else if (Loader.ActualScene == Loader.Escenario.Restaurante1)
        {
            return true;
        }
        else if (Loader.ActualScene == Loader.Escenario.Restaurante2)
        {
            return true;
        }
        else if (Loader.ActualScene == Loader.Escenario.Restaurante3)
        {
            return true;
        }
        return MiniGameController.currentMiniGame != null;
    }

    public void HideAllPopups( UIGenericPopup.delegate_OutFinished _callback=null)
    {
        // Only popBi, popupMark and popLevelup are closed, and the callback goes only to popBi, so
        // it runs only if popBi was visible.
        if (popBi.isVisible) popBi.Out(_callback);
        if (popupMark.isVisible) popupMark.Out();
        if (popLevelup.isVisible) popLevelup.Out();

         }

    //**CRITERIO PARA SABER SI VER O NO LOS POPUPS DE LOGROS**

    bool pedoMostrarPopUps() {
        // False only inside a concert scene whose event is a game. In that case Update holds the
        // queue unless enMinijuego is set.
        if (Loader.ActualScene == Loader.Escenario.Conciertos1)
        {
            if (Concierto.musicBand.evento.Is_game == 1) return false;
            
        }
        else if (Loader.ActualScene == Loader.Escenario.Conciertos2)
        {
            if (Concierto.musicBand.evento.Is_game == 1) return false;
            
        }
        else if (Loader.ActualScene == Loader.Escenario.Conciertos3)
        {
            if (Concierto.musicBand.evento.Is_game == 1) return false;

        }
        
            return true;
    }
    

    public void ShowGenericPopupHomoYoutuber(string _title, string _text, YoutuberController _you, UIGenericPopup.delegate_Result _callback = null, float waitTime = 0f, bool estoyEnMinijuego = false)
    {
        // With no Game instance, nothing is queued and enMinijuego keeps its value.
        if (Game.instance == null) return;
        // Each of the three HOMO variants overwrites enMinijuego, so a later call with the default
        // false turns off the mini-game bypass set by an earlier call. resetEnMinijuego clears it
        // too.
        enMinijuego = estoyEnMinijuego;
        // The entry is enqueued inside the photo callback, so it joins the queue only once the
        // photo arrives, and its place among other requests follows that arrival.
        Game.instance.youtubeGen.GetPhoto(_you,  delegate (Sprite s, UnityEngine.Object d)
        {
            UIGenericPopup.Data data = new UIGenericPopup.Data(_title, _text, UIGenericPopup.EType.HOMO, s, _callback);
            data.waitTime = waitTime;
            data.hasCancel = false;
            queuePopups.Enqueue(data);
        });
    }

    /// <summary>
    /// Same flow as ShowGenericPopupHomoYoutuber but with the MARKET_HOMO layout: two texts, a
    /// market sprite, an 8-second default wait and no cancel button.
    /// </summary>
    public void ShowGenericPopupSuperHomoYoutuber(string _title, string _textUp, string _textDown, Sprite _marketSprite, YoutuberController _you, UIGenericPopup.delegate_Result _callback = null, float waitTime = 8, bool estoyEnMinijuego = false)
    {
        if (Game.instance == null) return;
        enMinijuego = estoyEnMinijuego;
        Game.instance.youtubeGen.GetPhoto(_you, delegate (Sprite s, UnityEngine.Object d)
        {
            UIGenericPopup.Data data = new UIGenericPopup.Data(_title, _textUp, _textDown, string.Empty, UIGenericPopup.EType.MARKET_HOMO, s, _marketSprite,_callback);
            data.waitTime = waitTime;
            data.hasCancel = false;
            queuePopups.Enqueue(data);
        });
    }

    /// <summary>
    /// MARKET_BI variant with a cancel option and a custom button text. Unlike the HOMO variants it
    /// leaves enMinijuego untouched.
    /// </summary>
    public void ShowGenericPopupSuperBiYoutuber(string _title, string _textUp, string _textDown, string _textButton, Sprite _marketSprite, YoutuberController _you, UIGenericPopup.delegate_Result _callback = null, float waitTime = 8)
    {
        if (Game.instance == null) return;
        Game.instance.youtubeGen.GetPhoto(_you, delegate (Sprite s, UnityEngine.Object d)
        {
            UIGenericPopup.Data data = new UIGenericPopup.Data(_title, _textUp, _textDown, _textButton, UIGenericPopup.EType.MARKET_BI,s, _marketSprite, _callback);
            data.waitTime = waitTime;
            data.hasCancel = true;
            queuePopups.Enqueue(data);
        });
    }

    public void ShowPopupMark(int _mark, UIGenericPopup.delegate_Result _callback = null)
    {
        Debug.Log("enqueueing pop up  mark " + _mark);
        // The popup type is set by this Data constructor from the mark; CheckQueuePopups then
        // dispatches on it like any other entry.
        UIGenericPopup.Data data = new UIGenericPopup.Data(_mark, _callback);
        queuePopups.Enqueue(data);
    }

    public void ShowGenericPopupHomo(string _title, string _text, Sprite _sprite, UIGenericPopup.delegate_Result _callback = null, float waitTime = 0, bool estoyEnMinijuego = false)
    {
        enMinijuego = estoyEnMinijuego;
        // Here the wait time goes through the constructor rather than being assigned afterwards.
        UIGenericPopup.Data data = new UIGenericPopup.Data(_title, _text, UIGenericPopup.EType.HOMO, _sprite, _callback,waitTime);
        data.hasCancel = false;
        queuePopups.Enqueue(data);
    }
    public void resetEnMinijuego() {
        enMinijuego = false;
    }
    /// <summary>
    /// Same as ShowGenericPopupBi, but with caller-supplied texts for the confirm and cancel
    /// buttons.
    /// </summary>
    public void ShowGenericPopupBiOkCancel(string _title, string _text,string ok,string nook, Sprite _sprite, UIGenericPopup.delegate_Result _callback, float waitTime = 0)
    {
        UIGenericPopup.Data data = new UIGenericPopup.Data(_title, _text, UIGenericPopup.EType.BI, _sprite, _callback);
        data.waitTime = waitTime;
        data.hasCancel = true;
        data.textOK = ok;
        data.textNO = nook;
        queuePopups.Enqueue(data);
    }

    public void ShowGenericPopupBi(string _title, string _text, Sprite _sprite, UIGenericPopup.delegate_Result _callback, float waitTime = 0)
    {
        UIGenericPopup.Data data = new UIGenericPopup.Data(_title, _text, UIGenericPopup.EType.BI, _sprite, _callback);
        data.waitTime = waitTime;
        data.hasCancel = true;
        queuePopups.Enqueue(data);
    }

    /// <summary>
    /// Shows at once without queuing, even when another popup is visible. LEVELUP entries arriving
    /// through the queue use the same popLevelup.
    /// </summary>
    public void ShowPopupLevelup(int lvl, string _text, UIGenericPopup.Data.DataLevelUpItem[] _unlocks)
    {
		UIGenericPopup.Data data = new UIGenericPopup.Data(string.Empty, UIGenericPopup.EType.LEVELUP, lvl, _unlocks, null);
        SoundManager.playSound("new_relation");
		popLevelup.Show (data);
    }

    public void ShowPopupNewCard(DAO.Action_cards cards)
    {
        // The screen is fetched before ShowScreen so the cards are set on the same instance
        // ShowScreen will reuse from the slot.
        UINewCard newCard = (UINewCard)GetScreen(EPopup.NewCard);
        newCard.cards = cards;
        ShowScreen(EPopup.NewCard);
    }

    public void ShowVideoDetail(DAO.Video v)
    {
        // Kept so HideAndActiveLastScreen can put this video back on the details screen when it
        // restores it.
        lastVideoShown = v;
        UIVideoDetailsScreen screen = (UIVideoDetailsScreen)GetScreen(EPopup.VdeoDetail);
        screen.video = v;
        ShowScreen(EPopup.VdeoDetail);
    }

    public void ShowCardsGameScreen(VideoMaker vm,System.Action callback) {
        // Focuses the first player's floor, selects youtuber 0 and stores the video maker on the
        // engine before the cards game opens.
        Game.instance.SetCurrentFloor(Game.instance.player[0].currentFloor);
        Engine.Get().SelectYoutuberAt(0); //main youtuber
        Engine.Get().currentWorkingVideoMaker = vm;

        ShowScreen(EPopup.VideoCardsGame,callback);
    }

    public void ShowCreativityScreen(VideoMaker vm)
    {
        // The video maker is stored even when the channel type matches none of the branches below,
        // in which case no screen opens. Gaming and Cocina share Creativity.
        Engine.Get().currentWorkingVideoMaker = vm;
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
        {
            ShowScreen(EPopup.Creativity);
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            ShowScreen(EPopup.CreativityMusic);
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            ShowScreen(EPopup.Creativity);
        }
    }

    public void ShowVideoResult(VideoMaker vm) {
		// The video maker is set on a static field before the delayed show, so it is in place when
		// the screen opens 0.1 s later.
		UIVideoResult.videoMaker = vm;
       
        Invoke("LateShowVideo", 0.1f);  //here!11 The screen was destroyed before getting the click, launched by the popup continue after closing the screen

    }

    void LateShowVideo() {
        ShowScreen(EPopup.VideoResult);
    }

    public void ShowVideoComments(DAO.Video v) {

        // Queued rather than shown. Outside the house, CheckQueuePopups moves or drops comment
        // entries.
        UIGenericPopup.Data data = new UIGenericPopup.Data(UIGenericPopup.EType.VIDEO_COMMENTS, v);
        queuePopups.Enqueue(data);
    }

    public void ShowMissionBrief(Story s) {
        if (s != null) {
            // Opened with In directly instead of ShowScreen, so activePopup, lastPopup and the
            // engine pause are left unchanged. A null story does nothing.
            UIMissionHover missionScreen = (UIMissionHover)GetScreen(EPopup.MissionBrief);

            missionScreen.In();
            missionScreen.FillStory(s, false);
        }
    }

    public void ShowMiniHistoria(string title, string _question,string _textOK,string _textNO,Sprite _sprite, UIGenericPopup.delegate_Result _callback) {
        // When anything is queued or visible, the request is dropped rather than postponed.
        if (!IsTherePopupOrQueue()) {
            
            UIGenericPopup.Data data = new UIGenericPopup.Data(UIGenericPopup.EType.MINI_HISTORIAS,title, _question, _textOK, _textNO,_sprite,  _callback);
            queuePopups.Enqueue(data);
        }
    }

    public void ShowMiniHistoriaResult(DAO.Mini_historia historia,string text, bool positive) {
        SoundManager.playSound("people_popup_enter");
        // Shows the answer on popMiniHistorias at once, without going through the queue.
        popMiniHistorias.Response(historia, text, positive);
    }


    public bool IsPopupQueued(UIGenericPopup.EType type) {
        // Linear scan of the queue; it does not look at popups already on screen.
        foreach (UIGenericPopup.Data d in queuePopups) {
            if (d.type == type) return true;
        }
        return false;
    }

    public bool IsTherePopupOrQueue() {
        return queuePopups.Count > 0 || IsTherePopupVisible();
    }

    public void ShowGenericPopupRival(string _title, string _text, YoutuberController youtuber, UIGenericPopup.delegate_Result _callback = null )
    {
        UIGenericPopup.Data data = new UIGenericPopup.Data(UIGenericPopup.EType.RIVAL, _title, _text, youtuber, _callback);
        queuePopups.Enqueue(data);
    }

    //ESTA ES LA FUNCION GRANDE! SALEN UNO A UNO LOS POPUPS
    void CheckQueuePopups()
    {
        
        // Shows at most one queued entry per call. It leaves the queue alone while loading, or,
        // outside the Premis scene, while the first player is missing or inactive.
        if (Game.instance.loading) return;
        if (Loader.ActualScene != Loader.Escenario.Premis)
        {
            if (Game.instance.player == null || Game.instance.player.Length == 0 || Game.instance.player[0] == null || !Game.instance.player[0].gameObject.activeInHierarchy) return;
        }

        // Update only calls this with a non-empty queue. Peek leaves the head in place, so each
        // early return retries it on a later frame.
        UIGenericPopup.Data d = queuePopups.Peek();
        if (Engine.Get().tutorial.istutorialActive) return;


        // Outside the house, every VIDEO_COMMENTS entry is removed and only the head is added back
        // at the end. Example: [C1, BI, C2] becomes [BI, C1], so C2 is dropped and C1 waits.
        if (!Loader.IsInHouse() && d.type == UIGenericPopup.EType.VIDEO_COMMENTS)
        {

            List<UIGenericPopup.Data> tmpQueue = new List<UIGenericPopup.Data>(queuePopups.ToArray());

            tmpQueue.RemoveAll(o => o.type == UIGenericPopup.EType.VIDEO_COMMENTS);
            queuePopups.Clear();

            queuePopups = new Queue<UIGenericPopup.Data>(tmpQueue.ToArray());
            queuePopups.Enqueue(d);
            return;
        }

        

        if (queuePopups.Count<=0) return;
        // Nothing is shown while a cards game or video editor screen is active in the hierarchy.
        if (activePopup != null && (activePopup is UIVideoCardsGame) && activePopup.gameObject.activeInHierarchy) return;
        if (activePopup != null && (activePopup is UIVideoEditor) && activePopup.gameObject.activeInHierarchy) return;
        
        if (Game.instance.player != null && Game.instance.player[0] != null)
        {
            EPlayerStates ps = Game.instance.player[0].currentStateEnum;
            // Holds the queue while the first player uses a console, computer, portable device,
            // tablet or the kitchen, or plays music inside the house.
            if (ps == EPlayerStates.PS_ConsoleUse || ps == EPlayerStates.PS_PlayConsoleDuo || ps == EPlayerStates.PS_UsePortable || ps == EPlayerStates.PS_PlayPortableDuo || ps == EPlayerStates.PS_ComputerUse || ps == EPlayerStates.PS_PlayComputerDuo || ps == EPlayerStates.PS_UseTablet || ps == EPlayerStates.PS_PlayTabletDuo || ps == EPlayerStates.PS_HouseCocina || ps == EPlayerStates.PS_HouseCocinaTecnica || ps == EPlayerStates.PS_HouseCocinaDuo || (Loader.IsInHouse() && (ps == EPlayerStates.PS_PlayMusic || ps==EPlayerStates.PS_PlayMusicDuo)))  return; 
        }
        
        VideoMaker VM = Engine.Get().GetCurrentWorkingVideo(Engine.Get().youtuber.GetID());

        // Only a manual video (Automatic 0) that is editing or pending holds the queue; automatic
        // videos do not.
        if (VM != null && VM.data.Automatic == 0)
        {
            if (VM.status == VideoMaker.EState.Editing || VM.status == VideoMaker.EState.Pending)
            {
                return;
            }
        }

        // The one place where an entry leaves the queue.
        d = queuePopups.Dequeue();
        lastpopup = d;
        
        // HOMO, MARKET_HOMO, MARKET_BI and BI all go to popBi. A type with no branch below is
        // dequeued and dropped without showing anything.
        if (d.type == UIGenericPopup.EType.HOMO)
        {
            SoundManager.playSound("people_popup_enter");
            (popBi as UIGenericPopupBi).Show(d);
        }
        else if (d.type == UIGenericPopup.EType.MARKET_HOMO)
        {
            SoundManager.playSound("people_popup_enter");
            (popBi as UIGenericPopupBi).Show(d);
        }
        else if (d.type == UIGenericPopup.EType.MARKET_BI)
        {
            SoundManager.playSound("people_popup_enter");
            (popBi as UIGenericPopupBi).Show(d);
        }
        else if (d.type == UIGenericPopup.EType.BI)
        {
            SoundManager.playSound("people_popup_enter");
            (popBi as UIGenericPopupBi).Show(d);
        }
        else if (d.type == UIGenericPopup.EType.LEVELUP)
        {
            SoundManager.playSound("new_relation");
            popLevelup.Show(d);
        }
        else if (d.type == UIGenericPopup.EType.EXAM)
        {
            SoundManager.playSound("people_popup_enter");
            (popupMark as UIGenericPopupMarkExam).Show(d);
        }
        else if (d.type == UIGenericPopup.EType.VIDEO_END)
        {
            SoundManager.playSound("people_popup_enter");
            // VIDEO_END and VIDEO_COMMENTS open full screens with In directly. activePopup is not
            // updated, and IsTherePopupVisible does not see these screens, so the next queued
            // entry can appear while they are open.
            UIVideoDetailsScreen screen = (UIVideoDetailsScreen)GetScreen(EPopup.VdeoDetail);
            screen.video = d.video;
            screen.In();
        }
        else if (d.type == UIGenericPopup.EType.RIVAL)
        {
            SoundManager.playSound("people_popup_enter");
            popRival.Show(d);
        }
        else if (d.type == UIGenericPopup.EType.VIDEO_COMMENTS)/// ASI VE AL POPUP !!!!!///
        {
            SoundManager.playSound("people_popup_enter");
            UIVideoComments screen = (UIVideoComments)GetScreen(EPopup.VideoComments);
            screen.video = d.video;
            screen.In();
        }else if(d.type == UIGenericPopup.EType.MINI_HISTORIAS)/// ASI VE AL POPUP !!!!!///
        {
            SoundManager.playSound("people_popup_enter");
            popMiniHistorias.Show(d);
        }
        
    }

    void Update()
    {
        
        // While there is no game, it is loading or the engine is paused, the queue waits
        // untouched.
        if (Game.instance == null || Game.instance.loading) { last_time_popup_blocked = Time.realtimeSinceStartup + popup_block_delay_time; return; }
        if (Game.instance.GetEngine() == null || Game.instance.GetEngine().game_paused) { last_time_popup_blocked = Time.realtimeSinceStartup + popup_block_delay_time; return; }

        // Inside a concert mini-game the queue waits unless enMinijuego was set by a HOMO request.
        if (!pedoMostrarPopUps()&&!enMinijuego) { last_time_popup_blocked = Time.realtimeSinceStartup; return; }

        // A visible generic popup holds the queue, so entries shown on those popups appear one
        // after another, never together.
        if (queuePopups.Count <= 0 || IsTherePopupVisible()) { last_time_popup_blocked = Time.realtimeSinceStartup; return; }

        UIGenericPopup.Data d = null;
        if(queuePopups != null && queuePopups.Count > 0)
        {
            d = queuePopups.Peek();
        }

        // Nothing is shown during the first 2 seconds of realtime after startup.
        if (Time.realtimeSinceStartup>2) 
        {
            CheckQueuePopups();
        }

    }

    /// <summary>
    /// Pauses the engine, shows the game-over object and opens the rival popup directly, skipping
    /// the queue. Its callback sets loading, which stops Update from handing out popups, then loads
    /// the checkpoint scene.
    /// </summary>
    public void ShowGameOver() {
        Engine.Get().pause();
        uiGameOver.SetActive(true);
        UIGenericPopup.Data data = new UIGenericPopup.Data(UIGenericPopup.EType.RIVAL, LocaleManager.getLiteral("title_game_over_final"), LocaleManager.getLiteral("game_over_final"), Narrativa.GetOldMeController(), delegate (bool ok) {
            Debug.Log("game over");
            Game.instance.loading = true;
            Loader.LoadScene("checkpoint_loader");
            
        });
		// Starts the game-over animation on the render texture that popRival displays.
		RealtimeCharacterGenerator.Instance.SetTrigger (RealtimeCharacterGenerator.eAnimTrigger.Gameover, instance.popRival.renderTextureId);
        SoundManager.playSound("people_popup_enter");
        popRival.Show(data);
    }

    public void ShowDiskFullAdvise()
    {
        Debug.Log("TE HE AVISADO DE QUE TIENES EL DISCO LLENO!!!!!");
        // The alert is shown only while Game.instanceLight exists; otherwise the event is only
        // logged.
        if (Game.instanceLight != null)
        {
            UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_disk_is_full_error_message"), delegate (bool ok) {

            });
        }
        else {
            //if the game is not running, we'll have to wait for loading.
        }
        
    }

    public void GetFriendFace(GenerateYoutubers.OnComplete callback)
    {
        // The first call fetches the photo and caches it, and later calls answer from the cache
        // until Reset clears it. Two calls made before the first photo arrives each start a fetch.
        if (friendFace == null)
        {
            Game.instance.youtubeGen.GetPhoto(Narrativa.GetYoutuberController(), delegate (Sprite sprite, UnityEngine.Object data)
            {
                friendFace = sprite;
                callback(friendFace, null);
            });
        }
        else {
            callback(friendFace, null);
        }
    }
    /// <summary>
    /// Shows the level notification.
    /// </summary>
    public void ShowLevelNotification()
    {
        notificationLevelUp.SetActive(true);
        // hasleveledup tracks whether the notification is shown. Awake and Reset hide it through
        // HideLevelNotification.
        hasleveledup = true;
        if (uiGame.alertProfile != null) uiGame.alertProfile.SetActive(true);
        
    }
    /// <summary>
    /// Removes the level notification.
    /// </summary>
    public void HideLevelNotification()
    {
        notificationLevelUp.SetActive(false);
        hasleveledup = false;
        if (uiGame.alertProfile != null) uiGame.alertProfile.SetActive(false);
    }

    public void GetOldMeFace(GenerateYoutubers.OnComplete callback)
    {
        if (oldMeFace == null)
        {
            // Same caching as GetFriendFace, for the old-me character.
            Game.instance.youtubeGen.GetPhoto(Narrativa.GetOldMeController(), delegate (Sprite sprite, UnityEngine.Object data)
            {
                oldMeFace = sprite;
                callback(oldMeFace, null);
            });
        }
        else {
            callback(oldMeFace, null);
        }
    }

    public void GetPersonRender(YoutuberController controller, RealtimeCharacterGenerator.OnComplete callback)
    {
        // The id passed to the callback identifies the render texture and is what
        // ReleasePersonRender expects later.
        RealtimeCharacterGenerator.Instance.GetRT(controller, delegate (RenderTexture rt, int id)
        {
            callback(rt, id);
        });
    }

    public void ReleasePersonRender(int id)
    {
            RealtimeCharacterGenerator.Instance.Release(id);
    }

	UIGenericScreen _pauseScreen;
	public void ShowPause()
	{
		// The Options screen is fetched once and its reference kept, so later calls skip
		// GetScreen. The sound plays even when the pause screen is already up, but In is called
		// only when it is not.
		if (_pauseScreen == null)
			_pauseScreen = GetScreen (UIController.EPopup.Options);

        SoundManager.playSound("show_popup");

        if (!IsPauseActive ()) {
			_pauseScreen.In ();
		}
	}

	public void HidePause()
	{
		if (_pauseScreen == null) return;
		_pauseScreen.Out ();
	}

	public bool IsPauseActive()
	{
		// Stays false until ShowPause has run at least once.
		if (_pauseScreen == null) return false;// never shown
		return _pauseScreen.gameObject.activeSelf;
	}

    /// <summary>
    /// Values index popups directly and key screenPrefabs, so they must stay dense from 0 to fit
    /// the array Awake sizes by member count, and each new value needs a prefab entry. Empty (-1)
    /// means no screen: ShowScreen with it only closes the active screen, and GetScreen returns
    /// null.
    /// </summary>
    public enum EPopup
    {
        Empty = -1,
        Friends = 0,
        CreateVideo = 1,
        Food = 2,
        ProductionPhase = 3,
        Shop = 4,
        Party = 5,
        Channel = 6,
        Options = 7,
        Courses = 8,
        Closet = 9,
        VdeoDetail = 10,
        Promote = 11,
        Stats = 12,
        CollectionGames = 13,
        MiniGames = 14,
        Creativity = 15,
        SellItem = 16,
        Work = 17,
        Selfie = 18,
        TimeWait = 19,
        InfoPC = 20,
        InfoHouse = 21,
        CollectionConsoles = 22,
        Mobile = 23,
        ExamPreview = 24,
        EventComplete = 25,
        MissionBrief = 26,
        VideoResult = 27,
        VideoComments = 28,
        Promocionar = 29,
        VideoCardsGame = 30,
        CourseResults = 31,
        WeeklyExpenses = 32,
        CardsAlbum = 33,
        Talents = 34,
        CollectionMusic = 35,
        Concert = 36,
        ConcertResult = 37,
        CreativityMusic = 38,
        CreateComposition = 39,
        Despensa = 40,
        CollectionRecetas = 41,
        CrearReceta = 42,
        DesafioCocina = 43,
        Recetario = 44,
        DesafioCocinaResult = 45,
        MissionPopup = 46,
        Networks = 47,
        EncargosNetwork = 48,
        NewCard = 49,
    }

}
