/*
 * Loads a scene's gameplay state, spawns the characters in it and forwards engine events to them,
 * and is kept as a singleton reachable through instance. Initialize resets the per-scene lists and
 * flags, sets loading and starts cUpdate, a looping coroutine. While loading is set and loaded is
 * not, cUpdate finds scene components, takes the Engine from the previous scene, a new game or a
 * save slot, spawns the main player and NPCs, then sets loaded and raises the static events.
 * Update ticks the engine only after that point. Party and event flows (InitParty, cSetUpParty,
 * OnPlayerExitDoor) enqueue orders, spawn guests and switch scenes, handing the Engine to the next
 * scene through the static currentEngine. Per-group use queues, lookups over tObjects and a debug
 * OnGUI panel make up the rest.
 */
using DAO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour {

	#region Gameplay variables

	/// <summary>
	/// Non-main characters present in the scene, such as party guests, the technician and
	/// intruders. SpawnOtherYoutuber and SpawnTechnician append to it, cSetUpParty and
	/// cDismissFriendsParty clear it, and cAppearLover/cAppearCompanion treat its last entry as the
	/// one just spawned. SpawnMom does not add the mom here; she is tracked only through
	/// momReference.
	/// </summary>
	public List<PlayerStateManager> friends;
	/// <summary>
	/// Assigned by SpawnMom. cSetupIntruderMom reads it to decide whether to spawn a new mom, wait
	/// for the current one to become null, or swap the AI on the existing one.
	/// </summary>
	public PlayerStateManager momReference = null;
	public PlayerStateManager companionReference = null;
	public PlayerStateManager loverReference = null;

	/// <summary>
	/// Main characters. SpawnUserPlayer replaces the whole array with a one-element array holding
	/// the user's character, and many methods index player[0] directly, so they assume a spawn has
	/// already happened.
	/// </summary>
	public PlayerStateManager[] player;
	public List<ObjectFloor> floorObjects;
	/// <summary>
	/// Written through SetCurrentFloor, which also raises eventSceneChangeFloor so that
	/// floor-visibility listeners can react.
	/// </summary>
	public int currentActiveFloor = 0;
	public LayerMask wallShooterLayerMask;
	/// <summary>
	/// Copy of engine.current_house taken during loading. Ghost PC buyers are only offered when it
	/// is greater than 1 and the scene is a house.
	/// </summary>
	public int num_house = 0;
	/// <summary>
	/// isParty is set by cSetUpParty and cleared by cDismissFriendsParty. isPartyOutside gates
	/// quickDissmiss. Initialize resets both to false before each load.
	/// </summary>
	public bool isParty = false;
	public bool isPartyOutside = false;

	[HideInInspector]
	public Door door;

	/// <summary>
	/// Interactive scene objects, searched by runtime type (TDoor, TComputer, TConsole,
	/// TGenericConsole and others) throughout this class. The loading pass reads it through
	/// instance.tObjects, so it must be filled before that point.
	/// </summary>
	public List<TObject> tObjects = null;
	[HideInInspector]
	public GenerateYoutubers youtubeGen;
	[HideInInspector]
	public GameObject[] glassArrow;
	#endregion

	[HideInInspector]
	public Shader myShader;
	[HideInInspector]
	public Shader myShaderDoubleSided;

	/// <summary>
	/// eventLoadingCompleted fires once at the end of each loading pass, and CheckDebug is
	/// subscribed to it in OnEnable.
	/// </summary>
	public static event Action eventLoadingCompleted = null;
	/// <summary>
	/// Raised only through FireYoutuberChangedEvent.
	/// </summary>
	public static event Action eventYoutuberSelected = null;
	/// <summary>
	/// Raised by SetCurrentFloor, CheckChangeFloorEvent, after a ghost PC purchase and near the end
	/// of loading, so listeners can run more than once per load.
	/// </summary>
	public static event Action eventSceneChangeFloor = null;
	/// <summary>
	/// Raised once per load, before the loading screen is hidden and before loaded becomes true.
	/// </summary>
	public static event Action eventUIShouldInit = null;

	/// <summary>
	/// Engine used by Update and the event handlers. cUpdate assigns it from currentEngine or from
	/// a new Engine, while the save-slot branch relies on GameSaver.LoadGame. Right after those
	/// branches cUpdate reads engine.current_house, so the engine must be set whichever branch ran.
	/// </summary>
	private Engine engine = null;

	public Engine GetEngine() {
		return engine;
	}

	public void SetEngine(Engine _new) {
		engine = _new;
	}

	/// <summary>
	/// loading and loaded together drive cUpdate and Update. cUpdate runs its body only while
	/// loading is true and loaded is false, and Update ticks the engine only when loading is false
	/// and loaded is true. Scene-switch code sets loading again just before calling
	/// Loader.LoadScene, which stops Update.
	/// </summary>
	public bool loading = false;
	public bool loaded = false;

	[HideInInspector]
	public AssetsLoader assets;
	[HideInInspector]
	public int numberOfZones;

	/// <summary>
	/// Initialize replaces this list, so registrations made before Initialize are dropped.
	/// AddPausableElement ignores duplicates, and Pause and Resum skip null entries.
	/// </summary>
	public List<IPausable> pausableElements;
	[HideInInspector]
	public ActionPositions actionPositions = null;
	[HideInInspector]
	public CameraControllers cameras = null;
	[HideInInspector]
	public ItemsAssigner itemsAssigner = null;
	[HideInInspector]
	public Place place = null;
	[HideInInspector]
	public BoxPresent box = null;

	[HideInInspector]
	public List<PlayerSpawn> spawns = new List<PlayerSpawn> ();
	/// <summary>
	/// Backing field for both singleton accessors. Awake sets it only when it is still null, so the
	/// first Game to wake keeps the role.
	/// </summary>
	private static Game _instance = null;

	/// <summary>
	/// Carries the Engine across a scene load. Scene-switch code stores Engine.Get() here, and the
	/// next loading pass takes it, clears it and only calls InitEngine instead of creating a new
	/// game or loading a save.
	/// </summary>
	public static Engine currentEngine;
	public static YoutuberController createdYoutuber;

	public List<GameObject> ghosts = new List<GameObject>();
	/// <summary>
	/// Holds the queue of players waitting for using an object
	/// </summary>
	private Dictionary<int, List<PlayerStateManager>> objectUseQueue;

	public GameObject prefabPlayer;

	public static string newChannelName = string.Empty;
	/// <summary>
	/// slotToLoad of -1 makes cUpdate start a new game; any other value is passed to
	/// GameSaver.LoadGame. When the scene was not reached through the main menu, Initialize points
	/// both slots at the newest save.
	/// </summary>
	public static int slotToSave;
	public static int slotToLoad = -1;

	/// <summary>
	/// debug_gui is enabled by CheckDebug. debug_visible is toggled with Ctrl+F12 in OnGUI, and
	/// time_last_change holds the realtime of the last toggle for its one-second debounce.
	/// </summary>
	bool debug_visible;
	bool debug_gui;
	float time_last_change = 0.0f;

	/// <summary>
	/// Filled by cLoadNeededPlayers depending on the scene and cleared by ReleaseLoadedPlayers.
	/// SetupIntruderArrow uses arrow0 in house 0 and arrow1 otherwise. SpawnMom gives up while
	/// prefabMom is null, and SpawnTechnician instantiates prefabTechnician.
	/// </summary>
	UnityEngine.Object arrow0;
	UnityEngine.Object arrow1;
	UnityEngine.GameObject prefabMom;
	UnityEngine.GameObject prefabTechnician;

	#region Getters

	/// <summary>
	/// Gets the instance minimizing checks
	/// </summary>
	/// <value>The instance light.</value>
	public static Game instanceLight {
		// Returns the cached field without searching, so it is null until some Game has run Awake
		// or instance has found one.
		get {
			return _instance;
		}
	}

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static Game instance {
		get {
			// Unity's overloaded equality treats a destroyed component as null, so a cached Game
			// that was destroyed also triggers a new scene search here.
			if (_instance == null) {
				_instance = GameObject.FindObjectOfType<Game>();
			}

			return _instance;
		}
	}

	#endregion

	#region MonoBehaviour

	/// <summary>
	/// Subscribes to static events on Engine and InputEventManager. OnDisable removes exactly the
	/// same handlers, so a disabled or destroyed Game is not left referenced by these static
	/// events.
	/// </summary>
	void OnEnable() {
		Engine.eventVideoCompleted += OnVideoFinished;
		Engine.eventRestingCompleted += OnRestingComplete;
		Engine.eventCourseCompleted += OnCourseComplete;
		Engine.eventVideoStateChanged += OnVideoStateChanged;
		Engine.eventOnFriendComplete += OnCompleteSomething;
		Engine.eventJobFinished += OnJobFinished;
		eventLoadingCompleted += CheckDebug;
		InputEventManager.OnAlt1 += quickDissmiss;
	}

	void OnDisable() {
		Engine.eventVideoCompleted -= OnVideoFinished;
		Engine.eventRestingCompleted -= OnRestingComplete;
		Engine.eventCourseCompleted -= OnCourseComplete;
		Engine.eventVideoStateChanged -= OnVideoStateChanged;
		Engine.eventOnFriendComplete -= OnCompleteSomething;
		Engine.eventJobFinished -= OnJobFinished;
		eventLoadingCompleted -= CheckDebug;
		InputEventManager.OnAlt1 -= quickDissmiss;
	}

	/// <summary>
	/// Only the first Game to wake claims the singleton; a later one leaves _instance pointing at
	/// the first. Both shader fields end up holding the same shader.
	/// </summary>
	void Awake() {
		if (_instance == null) {
			_instance = this;
		}

		AudioListenerFollower.instance.CleanOtherListeners();
		myShader = Shader.Find("Legacy Shaders/Diffuse");
		myShaderDoubleSided = myShader;
	}

	/// <summary>
	/// Starts a loading pass. The early return while loading is set keeps two passes from running
	/// at once. The method resets per-scene state and floor 0, sets loading, and hands over to
	/// StartGame, which starts cUpdate.
	/// </summary>
	public void Initialize() {
		if (loading) {
			return;
		}

		UnityEngine.Debug.Log("Game.Initialize 1");

		// if manager doesn't exist
		if (gameObject.GetComponent<EventMessagingManager>() == null) {
			gameObject.AddComponent<EventMessagingManager>();
		}

		isPartyOutside = false;
		isParty = false;
		// SetCurrentFloor raises eventSceneChangeFloor at once, before loading has begun.
		SetCurrentFloor (0);
		loading = true;
		UISpawner.HideRelationBox();
		floorObjects = new List<ObjectFloor>();
		pausableElements = new List<IPausable>();
		friends = new List<PlayerStateManager>();
		// Outside the main-menu flow, the comparer sorts saves by Save_date descending, so
		// savegames[0] is the newest save. With no saves the slots keep their current values, and
		// slotToLoad stays -1 by default, which makes cUpdate start a new game.
		if (!UIMain.Test_CameThroughMainMenu) {
			Savegames savegames = new Savegames();
			savegames.FillData(null, (p1, p2) => p2.Save_date.CompareTo(p1.Save_date), 1);
			if (savegames.Count >= 1) {
				Game.slotToSave = (int)savegames[0].Id;
				Game.slotToLoad = (int)savegames[0].Id;
			}
		}

		StartGame();
	}

	/// <summary>
	/// StopAllCoroutines also ends any party, intruder or spawn coroutines running on this
	/// component. The coroutine is started only when the object is active, because Unity refuses to
	/// start coroutines on an inactive GameObject.
	/// </summary>
	private void StartGame() {
		door = (Door)GameObject.FindObjectOfType(typeof(Door));
		StopAllCoroutines();
		if (gameObject.activeSelf) {
			StartCoroutine(cUpdate());
		}
	}

	/// <summary>
	/// Runs for the object's lifetime and yields one frame per loop. The whole loading sequence
	/// runs only while loading is true and loaded is false. Its many yields spread scene searches
	/// and setup over frames, and UILoading progress rises from 0.2 to 1.0 along the way. Once
	/// loaded is set, the loop just idles.
	/// </summary>
	private System.Collections.IEnumerator cUpdate() {
		while (true) {
			if (loading && !loaded) {
				ClothDAO.GetAll();
				yield return null;

				youtubeGen = GameObject.FindObjectOfType<GenerateYoutubers>();

				glassArrow = GameObject.FindGameObjectsWithTag("GlassArrow");

				actionPositions = (ActionPositions)GameObject.FindObjectOfType(typeof(ActionPositions));
				yield return null;
				cameras = (CameraControllers)GameObject.FindObjectOfType(typeof(CameraControllers));
				yield return null;
				itemsAssigner = GameObject.FindObjectOfType<ItemsAssigner>();

				yield return null;
				place = GameObject.FindObjectOfType<Place>();
				yield return null;
				box = GameObject.FindObjectOfType<BoxPresent>();

				yield return null;
				spawns = new List<PlayerSpawn>(GameObject.FindObjectsOfType<PlayerSpawn>());

				yield return null;

				// The main camera stays off during loading and is switched back on near the end of
				// the pass, after the engine is resumed.
				if (cameras != null && cameras.mainCamera != null) {
					cameras.mainCamera.enabled = false;
				}

				yield return null;

				UILoading.instance.SetPercent(0.2f);
				// itemsAssigner comes from a scene search just above; if none exists, this
				// dereference fails, so scenes that use Game need an ItemsAssigner.
				yield return itemsAssigner.Inizialize(true);
				UILoading.instance.SetPercent(0.4f);
				yield return StartCoroutine(AssetsLoader.Instance.cLoadUIImages());
				// Chooses the engine source: an engine carried from the previous scene only gets
				// InitEngine, slotToLoad -1 creates a new game in house 0 and sends analytics
				// events, and any other slot is loaded through GameSaver.
				if (currentEngine != null) {
					engine = currentEngine;
					currentEngine = null;
					engine.InitEngine();
					UILoading.instance.SetPercent(0.7f);

				} else if (slotToLoad == -1) {
					engine = new Engine ();
					UnityEngine.Debug.Log("ENGINE createNewGame");
					UILoading.instance.SetPercent(0.56f);
					yield return null;
					yield return engine.createNewGame(Engine.InitialChannelType);
					UILoading.instance.SetPercent(0.66f);
					yield return null;
					engine.InitEngine();
					engine.current_house = 0;
					num_house = 0;
					UILoading.instance.SetPercent(0.7f);
					yield return null;

					AnalyticsTracker.TrackEvent("Game", "GameSettings", "NewGame", 1);
					AnalyticsTracker.TrackEvent("Game", "GameSettings", "Channel_" + Engine.GetChannelType().ToString(), 1);
					AnalyticsTracker.TrackEvent("Game", "GameSettings", "CharSex_" + engine.youtuber.data.Sex, 1);
					// Perk is stored as a number; the cast to the Perks enum lets ToString produce
					// its name for the analytics label.
					AnalyticsTracker.TrackEvent("Game", "GameSettings", "CharPerk_" + ((YoutuberDAO.Perks)(int)engine.youtuber.data.Perk).ToString(), 1);
					engine.TrackGameState("Progression_house_" + Engine.GetChannelType().ToString(), "House_" + Engine.Get().current_house);
				} else {
					GameSaver.LoadGame(Game.slotToLoad);
					UILoading.instance.SetPercent(0.7f);
				}
				num_house = engine.current_house;

				yield return null;
				UILoading.instance.SetPercent(0.72f);

				// Must finish before any spawning, because SpawnMom, SpawnTechnician and
				// SetupIntruderArrow instantiate the prefabs this coroutine loads.
				yield return StartCoroutine(cLoadNeededPlayers());

				// House scenes reset intruder state, build the scene's objects, zero the
				// youtuber's base need speeds and spawn the main player plus collaborators. Other
				// scenes spawn the main player, with a fixed dresscode and color in the three
				// restaurant scenes, and then run the place's setup if a Place exists.
				if (Loader.IsInHouse()) {
					engine.unexpectedIntruders.isThereIntruder = false;
					engine.unexpectedIntruders.ResetMom();
					engine.unexpectedIntruders.ResetTechnician();
					// Items and generating data
					UILoading.instance.SetPercent(0.73f);
					yield return Engine.Get().objectsLoader.InitScene();
					yield return null;
					UILoading.instance.SetPercent(0.77f);

					// check if database musst be clean and init
					Engine.Get().progress.CheckBDProgress();

					// cSetUpParty sets these speeds from event data; zeroing them here clears any
					// event-derived rates once the player is back in the house.
					engine.youtuber.base_energy_speed = 0.0f;
					engine.youtuber.base_hunger_speed = 0.0f;
					engine.youtuber.base_motivation_speed = 0.0f;
					engine.youtuber.base_social_speed = 0.0f;
					yield return null;
					UILoading.instance.SetPercent(0.8f);
					yield return SpawnPlayer();
					yield return engine.collaborators.Init();
					UILoading.instance.SetPercent(0.88f);
				} else {
					if (Loader.ActualScene == Loader.Escenario.Restaurante1
						|| Loader.ActualScene == Loader.Escenario.Restaurante2
						|| Loader.ActualScene == Loader.Escenario.Restaurante3) {
						yield return StartCoroutine(SpawnPlayer(dresscode: 3, dresscode_color: 5));
					} else {
						yield return StartCoroutine(SpawnPlayer());
					}
					if (place != null)
						yield return StartCoroutine(place.cSetup());
				}


				UILoading.instance.SetPercent(0.89f);

				yield return null;
				yield return null;
				UILoading.instance.SetPercent(0.9f);
				if (UIController.instance != null)
					UIController.instance.HideAllScreens();

				yield return null;

				// GetPlayerFromId falls back to player[0], so this is only null when player[0]
				// itself is null; the floor then stays at 0.
				PlayerStateManager currentP = GetSelectedPlayerStateManager();
				if (currentP != null) {
					SetCurrentFloor(currentP.currentFloor);
				}

				// Every non-null floor object gathers its children and refreshes visibility. Null
				// entries are only logged and remain in the list.
				foreach (ObjectFloor item in floorObjects) {
					if (item != null) {
						item.CollectChildcomponents();
						item._UpdateFloorVisibility (true);
					} else {
						UnityEngine.Debug.LogWarning("Warning! item ObjectFloor is null in floorObjects List");
					}
				}

				UILoading.instance.SetPercent(0.95f);
				// numberOfZones ends as the highest group among computers, or 0 with none.
				// Example: computers in groups 0, 1 and 3 give 3, so the loop checks zones 0 to 3,
				// offering a ghost buyer for each incomplete zone and enabling the PC of each
				// complete one. Outside a house, or with num_house of 1 or less, the loop changes
				// nothing.
				numberOfZones = 0;

				List<TObject> pcs = instance.tObjects.FindAll(o => o is TComputer);

				foreach (TObject item in pcs) {
					if (item.GetGroup() > numberOfZones) {
						numberOfZones = item.GetGroup();
					}
				}

				for (int i = 0; i <= numberOfZones; i++) {
					if (Loader.IsInHouse() && num_house > 1) {
						if (!IsPCGroupComplete(i)) {
							CreateGhostPCBasic(i);
						} else {
							EnablePcAt(i);
						}
					}
				}

				UILoading.instance.SetPercent(0.98f);

				// Automatic videos that are unpublished and not marked Publish_asap are restarted
				// on their owner's character. The loop yields once per video maker to spread the
				// work over frames.
				for (int i = 0; i < Engine.Get().videoMaker.Count; i++) {
					VideoMaker vm = Engine.Get().videoMaker[i];
					if (vm == null || vm.data == null)
						continue;

					if(vm.data.Automatic == 1 && !VideoMaker.IsVideoPublished(vm) && vm.data.Publish_asap == 0) {
						// GetPlayerFromId is called without forceOne, so an unknown owner maps to
						// null rather than the main player.
						PlayerStateManager managerProvitional = GetPlayerFromId((int)vm.data.Id_youtuber, false);
						if (managerProvitional == null)
							continue;
						UnityEngine.Debug.Log("frito estoy");
						managerProvitional.CreateVideo ();
					}

					yield return null;
				}

				yield return null;
				// Resumes the engine at normal speed only after all characters and videos are set
				// up.
				Engine.Get().resume();
				Engine.Get().SetSpeedFactor(1.0f);

				yield return null;

				if (cameras != null && cameras.mainCamera != null) {
					cameras.mainCamera.enabled = true;
				}

				yield return null;

				if (eventUIShouldInit != null)
					eventUIShouldInit();

				yield return null;

				// Frees assets left unreferenced by the previous scene before the loading screen
				// goes away.
				UnityEngine.Resources.UnloadUnusedAssets ();

				yield return null;

				UILoading.instance.HideLoading ();

				// When a house change is pending and the scene has an intro controller, the
				// animation plays with the main camera off, and the main player is warped to the
				// door's end point and set to enter the house.
				IntroStartHouseController introHouse = GameObject.FindObjectOfType<IntroStartHouseController> ();
				if (introHouse != null && UIInfoHouse.changeHouse) {
					introHouse.StartAnimation ();
					cameras.mainCamera.enabled = false;
					TDoor door = (TDoor)Game.instance.tObjects.Find (o => o is TDoor);
					if (door != null) {
						Game.instance.player [0].chrMoveto.GetAgent ().Warp (door.trEndPosition.position);
						Game.instance.player [0].ChangeState (EPlayerStates.PS_EnterHouse);
					}
				}

				// loading is cleared only after a frame ends, so Update starts ticking the engine
				// on a later frame, once all the setup above is in place.
				yield return new WaitForEndOfFrame ();

				loading = false;
				loaded = true;

				yield return null;

				// uiGame.Init runs after loaded is true, so UI code that checks loaded sees the
				// finished state.
				UIController.instance.uiGame.Init ();

				yield return null;

				// Order of notifications: floor change, loading completed, the narrative's
				// scene-load hook, then 100 percent and the EventOnSceneLoaded message.
				if (eventSceneChangeFloor != null)
					eventSceneChangeFloor ();

				if (eventLoadingCompleted != null)
					eventLoadingCompleted();

				Engine.Get ().narrativa.OnLoadSceneEvent ();

				yield return null;

				UILoading.instance.SetPercent(1.0f);

				EventMessagingManager.TriggerEvent(new EventOnSceneLoaded());

				// Unlocks one achievement for each house index from 1 to 5; house 0 unlocks
				// nothing.
				if (Engine.Get().current_house == 1) {
					Logros.Unlock(Logros.LogroID.ACH_HOUSE2);
				} else if (Engine.Get().current_house == 2) {
					Logros.Unlock(Logros.LogroID.ACH_HOUSE3);
				} else if (Engine.Get().current_house == 3) {
					Logros.Unlock(Logros.LogroID.ACH_HOUSE4);
				} else if (Engine.Get().current_house == 4) {
					Logros.Unlock(Logros.LogroID.ACH_HOUSE5);
				} else if (Engine.Get().current_house == 5) {
					Logros.Unlock(Logros.LogroID.ACH_HOUSE6);
				}
			}
			yield return null;
		}
	}
	#endregion
	/// <summary>
	/// Sets the current floor.
	/// </summary>
	/// <param name="nFloor">N floor.</param>
	public void SetCurrentFloor (int nFloor) {
		// The event is raised even when nFloor equals the current floor.
		this.currentActiveFloor = nFloor;

		if (eventSceneChangeFloor != null)
			eventSceneChangeFloor ();
	}

	/// <summary>
	/// Re-raises the floor event without changing the floor, for callers that changed
	/// visibility-relevant state.
	/// </summary>
	public void CheckChangeFloorEvent() {
		if (eventSceneChangeFloor != null)
			eventSceneChangeFloor ();
	}

	/// <summary>
	/// Nothing runs until a loading pass has completed. Each frame ticks the engine and then
	/// handles a pending wedding.
	/// </summary>
	void Update ()
	{
		if (loading || !loaded) {
			return;
		}

		engine.Update ();
		// A wedding is pending while justMarriedYoutuberID is not -1. The spouse's relation is
		// raised, every other friend still marked Married has that marriage broken, and the ID is
		// reset so this runs once. Example: marrying friend 7 while friend 3 is Married breaks
		// friend 3's marriage.
		if (Wedding.justMarriedYoutuberID != -1)
		{
			FriendData.IncreaseRelation (FriendData.GetByYoutuber (Wedding.justMarriedYoutuberID), true);
			List<DAO.Friend_data> all = FriendData.GetAll ();
			List<Friend_data> toBreak = all.FindAll (obj => obj.Relation == (long)FriendData.EFriendRelation.Married && obj.Youtuber != Wedding.justMarriedYoutuberID);
			for (int i = 0; i < toBreak.Count; i++) {
				if (toBreak [i] == null)
					continue;
				FriendData.BreakMarriedBecauseAlreadyMarriedOther (toBreak[i]);
			}
			Wedding.justMarriedYoutuberID = -1;
		}
	}

	/// <summary>
	/// Shows the ghost buyer for a zone. The callback gets the zone back as boxed data and tries
	/// PurchaseBasicPC with the fixed argument 500. On success it removes the ghost, reloads tech
	/// objects, raises the floor event and informs the narrative. On failure nothing changes and
	/// the ghost stays.
	/// </summary>
	private void CreateGhostPCBasic(int zone) {
		instance.EnablePositionObjectChooser(
			zone,
			(data) => {
				int pcZone = (int)data;
				if (instance.GetEngine().PurchaseBasicPC(pcZone, 500)) {
					RemoveGhosts(pcZone);
					Engine.Get().objectsLoader.ReUpdateTech();
					if (eventSceneChangeFloor != null)
						eventSceneChangeFloor ();
					Engine.Get ().narrativa.OnNewPCPurchasedEvent ();
				}
			}
		);
	}

	private void RemoveGhosts(int zone) {
		Engine.Get().objectsLoader.DisableGhostAt(zone);
	}

	/// <summary>
	/// Activates the first TComputer in tObjects with the given group; does nothing if none exists.
	/// </summary>
	public void EnablePcAt(int zone) {
		TComputer compu = (TComputer)tObjects.Find(c => (c.GetGroup() == zone && c is TComputer));
		if (compu != null) {
			compu.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Brings the main player back after a job. The player is reactivated, warped to the door's end
	/// point unless their order is eating, set to idle animation and EnterHouse, and the time-wait
	/// popup is closed. A TDoor must exist in tObjects, since its end position is read directly.
	/// </summary>
	public void OnJobFinished(int p) {
		if (!instance.player[0].gameObject.activeSelf) {
			instance.player[0].gameObject.SetActive(true);
		}

		TDoor door = (TDoor)tObjects.Find(o => (o is TDoor));
		if (instance.player[0].currentOrder != EOrderActions.OA_Eat) {
			instance.player[0].chrMoveto.GetAgent().Warp(door.trEndPosition.position);
		}
		instance.player[0].AnimatorPlay("anim_stand_idle", 0);
		instance.player[0].ChangeState(EPlayerStates.PS_EnterHouse);
		instance.player[0].currentAction = EPlayerActions.PA_None;
		UIController.instance.HideScreen(UIController.EPopup.TimeWait);
	}

	/// <summary>
	/// Puts the main player at the door entrance with movement disabled and the action queue
	/// cleared, then opens the Door found by StartGame, if any.
	/// </summary>
	private void OnPartyFinished(int p) {
		instance.player[0].gameObject.SetActive(true);
		instance.player[0].chrMoveto.Disable();
		instance.player[0].transform.position = instance.actionPositions.trDoorEntrance.position;
		instance.player[0].chrMoveto.MakeStatic();
		instance.player[0].actionQueue.Clear();
		instance.player[0].ChangeState(EPlayerStates.PS_Idle);
		instance.player[0].AnimatorPlay("anim_stand_idle", 0);
		instance.player[0].currentAction = EPlayerActions.PA_None;
		if (door != null) {
			door.OpenDoor();
		}
	}

	/// <summary>
	/// GetPlayerFromId uses forceOne here, so an unknown youtuber ID resolves to player[0]. The
	/// action is cleared only when the youtuber's next action is Idle, so a queued follow-up keeps
	/// its state. OnCourseComplete and OnCompleteSomething follow the same rule.
	/// </summary>
	private void OnVideoFinished(int youtuberId) {
		//Doing checks about the player and the internal state
		PlayerStateManager webAnalyticsPlayer = instance.GetPlayerFromId(youtuberId);
		if (webAnalyticsPlayer.youtuber.nextAction == YoutuberController.YoutuberAction.Idle) {
			webAnalyticsPlayer.currentAction = EPlayerActions.PA_None;
		}
	}

	/// <summary>
	/// The main youtuber is handled like the other completion events. Any other character is
	/// brought back in: reactivated, queue cleared, set to Idle, warped to the door's end point and
	/// given an order toward the door with action EnterHouse. This also needs a TDoor in tObjects.
	/// </summary>
	private void OnRestingComplete(int youtuberId) {
		PlayerStateManager webAnalyticsPlayer = instance.GetPlayerFromId(youtuberId);
		if (webAnalyticsPlayer.youtuberID == Engine.Get().youtuber.GetID()) {
			if (webAnalyticsPlayer.youtuber.nextAction == YoutuberController.YoutuberAction.Idle) {
				webAnalyticsPlayer.currentAction = EPlayerActions.PA_None;
			}
		} else {
			webAnalyticsPlayer.gameObject.SetActive(true);
			webAnalyticsPlayer.actionQueue.Clear();
			webAnalyticsPlayer.youtuber.setAction(YoutuberController.YoutuberAction.Idle);
			TDoor door = (TDoor)instance.tObjects.Find(o => (o is TDoor));
			webAnalyticsPlayer.chrMoveto.GetAgent().Warp(door.trEndPosition.position);
			webAnalyticsPlayer.currentOrderQueue = new OrderQueue(EOrderActions.OA_None, webAnalyticsPlayer, door);
			webAnalyticsPlayer.currentAction = EPlayerActions.PA_EnterHouse;
			webAnalyticsPlayer.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Idle);
		}
	}

	private void OnCourseComplete(int youtuberId) {
		PlayerStateManager webAnalyticsPlayer = instance.GetPlayerFromId(youtuberId);
		if (webAnalyticsPlayer.youtuber.nextAction == YoutuberController.YoutuberAction.Idle) {
			webAnalyticsPlayer.currentAction = EPlayerActions.PA_None;
		}
	}

	private void OnCompleteSomething(int youtuberId) {
		PlayerStateManager webAnalyticsPlayer = instance.GetPlayerFromId(youtuberId);
		if (webAnalyticsPlayer.youtuber.nextAction == YoutuberController.YoutuberAction.Idle) {
			webAnalyticsPlayer.currentAction = EPlayerActions.PA_None;
		}
	}

	/// <summary>
	/// Maps the working video's status to character behaviour: Recording sends the owner to record,
	/// Editing to edit, and Thinking to think. Unboxing videos first fire the box-opening trigger
	/// before editing. Other statuses and a missing video do nothing.
	/// </summary>
	private void OnVideoStateChanged(int youtuberId) {
		VideoMaker vm = engine.GetCurrentWorkingVideo(youtuberId);
		if(vm == null)
			return;
		if (vm.status == VideoMaker.EState.Recording) {
			PlayerCreateVideoHelper.GoRecord(instance.GetPlayerFromId(youtuberId));
		} else if (vm.status == VideoMaker.EState.Editing) {
			if (vm.videoType == VideoMaker.VideoType.Game_Unboxing) {
				instance.GetPlayerFromId(youtuberId).AnimatorSetTrigger("finish_box_open");
			}
			PlayerCreateVideoHelper.GoEdit(instance.GetPlayerFromId(youtuberId));
		} else if (vm.status == VideoMaker.EState.Thinking) {
			PlayerCreateVideoHelper.GoThink(instance.GetPlayerFromId(youtuberId));
		}
	}

	/// <summary>
	/// Contains keeps each element registered once, so repeated calls are harmless.
	/// </summary>
	public void AddPausableElement(IPausable p) {
		if (!pausableElements.Contains(p)) {
			pausableElements.Add(p);
		}
	}

	/// <summary>
	/// Null entries are skipped, so destroyed elements left in the list do not stop the others from
	/// pausing.
	/// </summary>
	public void Pause()
	{
		foreach (IPausable element in pausableElements) {
			if (element == null)
				continue;

			element.OnPause();
		}
	}

	public void Resum()
	{
		foreach (IPausable element in pausableElements) 
		{
			if (element == null)
				continue;

			element.OnResum();
		}
	}

	void OnApplicationFocus(bool hasFocus)
	{
    }

	#region Party
	/// <summary>
	/// These wrappers start coroutines on this component, so a later StartGame call, which runs
	/// StopAllCoroutines, ends any of them still running.
	/// </summary>
	public void SetUpParty() {
		StartCoroutine(cSetUpParty());
	}

	public void SetUpIntruderAsync() {
		StartCoroutine(cSetUpIntruder());
	}

	public void OnPartyOutsideFinished() {
		StartCoroutine(place.cEnd());
	}

	public void AppearCompanion() {
		StartCoroutine(cAppearCompanion());
	}

	public void AppearLover(int id_youtuber) {
		StartCoroutine(cAppearLover(id_youtuber));
	}

	/// <summary>
	/// Spawns the in-house mom through SpawnPlayer. If no mom reference exists afterwards, for
	/// example outside Casa1 or without the loaded prefab, nothing else happens; otherwise the mom
	/// is set to idle.
	/// </summary>
	public void AppearMomClean() {
		StartCoroutine(instance.SpawnPlayer(ai:typeof(AI_MomInHouse)));
		if (momReference == null)
			return;
		momReference.ChangeState(EPlayerStates.PS_Idle);
	}

	/// <summary>
	/// SpawnOtherYoutuber appends the new character to friends, so the last entry is taken as the
	/// lover once the spawn coroutine has finished.
	/// </summary>
	private System.Collections.IEnumerator cAppearLover(int id_youtuber) {
		YoutuberController yc = YoutuberDAO.GetYoutuberController (id_youtuber);
		yield return StartCoroutine(instance.SpawnPlayer(yc.data, typeof(AI_Lover)));
		if (friends != null && friends.Count > 0) {
			loverReference = friends[friends.Count - 1];
		}
		yield break;
	}

	private System.Collections.IEnumerator cAppearCompanion() {
		YoutuberController yc = Narrativa.GetYoutuberController ();
		yield return StartCoroutine(instance.SpawnPlayer(yc.data, typeof(AI_Companion)));
		if (friends != null && friends.Count > 0) {
			companionReference = friends[friends.Count - 1];
		}
		yield break;
	}

	/// <summary>
	/// Three cases. With no mom, a new AI_Mom is spawned. If she already runs AI_Mom, the coroutine
	/// waits until momReference becomes null and then spawns a fresh one. Otherwise her current AI
	/// is removed, her action cleared, and once she is idle an AI_Mom with the intruder behaviour
	/// is added and she re-enters.
	/// </summary>
	private IEnumerator cSetupIntruderMom() {
		// Unity's equality reports a destroyed Game as null, so the coroutine stops if this
		// component is gone.
		if (this == null) {
			yield break;
		}
		AI_Base ai = null;
		if (momReference != null) {
			ai = momReference.GetComponent<AI_Base>();
		}
		if (momReference == null) {
			StartCoroutine(SpawnPlayer(ai: typeof(AI_Mom)));
			yield break;
		}
		if (ai != null && ai is AI_Mom) {
			while(momReference != null) {
				yield return null;
			}
			StartCoroutine(SpawnPlayer(ai: typeof(AI_Mom)));
			yield break;            
		}
		if (ai != null) {
			Destroy(ai);
		}
		momReference.currentAction = EPlayerActions.PA_None;
		// Loops while the mom exists and is not idle; she may be destroyed during the wait, which
		// the next check handles.
		while (momReference != null && momReference.currentStateEnum != EPlayerStates.PS_Idle)
		{
			yield return null;
		}
		if (momReference != null && momReference.gameObject != null) {
			AI_Mom aiMom = momReference.gameObject.AddComponent<AI_Mom>();
			if (aiMom != null) {
				momReference.currentAI = aiMom;
				if (engine.unexpectedIntruders != null) {
					aiMom.SetTodo(engine.unexpectedIntruders.momBehaviour);
				}
				momReference.ChangeState(EPlayerStates.PS_EnterHouse);
				aiMom.Init();
			}
		}
		yield break;
	}

	/// <summary>
	/// Spawns the arrow prefab matching the current house and hides the active camera while it
	/// plays. The listener's callback resets the intruder arrow state and shows the camera again.
	/// </summary>
	void SetupIntruderArrow() {
		GameObject arrow = Instantiate(Engine.Get().current_house == 0 ? arrow0 : arrow1) as GameObject;
		if (arrow != null) {
			cameras.GetActiveCamera().gameObject.SetActive(false);
			arrow.GetComponent<ArrowPrefabsEventListener>().Init(
				delegate
				{
					engine.unexpectedIntruders.ResetArrow();
					cameras.GetActiveCamera().gameObject.SetActive(true);
				});
		}
	}

    /// <summary>
    /// Dispatches on the current intruder code: 201 spawns the mom or re-purposes her, 200 spawns
    /// nothing, 202 spawns the technician, 203 shows the arrow, and any other value is used as a
    /// youtuber ID spawned with AI_Dummy. The flags below are set right away in every case, before
    /// the started spawn coroutines have finished.
    /// </summary>
    private IEnumerator cSetUpIntruder()
    {
        if(engine.unexpectedIntruders != null)
        {

            if (engine.unexpectedIntruders.currentIntruder == 201)
			{
				if (momReference == null) {
					StartCoroutine (SpawnPlayer (ai: typeof(AI_Mom)));
				}
				else {
					StartCoroutine(cSetupIntruderMom());
				}
			}
            else if(engine.unexpectedIntruders.currentIntruder == 200)
            {
            }
            else if(engine.unexpectedIntruders.currentIntruder == 202)
            {
				StartCoroutine(SpawnPlayer(ai: typeof(AI_Technician)));
            }
			else if(engine.unexpectedIntruders.currentIntruder == 203)
			{
				SetupIntruderArrow();
			}
			else
			{
				//intruder
				YoutuberController currentNPC = YoutuberDAO.GetYoutuberController(engine.unexpectedIntruders.currentIntruder);
				StartCoroutine(SpawnPlayer(youtuber:currentNPC.data,ai:typeof(AI_Dummy)));
            }
            engine.unexpectedIntruders.isThereIntruder = true;
            engine.unexpectedIntruders.willShow = true;
            engine.unexpectedIntruders.isGeneratingIntruder = false;

        }
		yield break;
    }

	/// <summary>
	/// Outside scenes whose name contains "habitacio" every object counts as free; inside them the
	/// object's isBeingUsed flag decides.
	/// </summary>
	public bool IsActionOccupied(EPlayerActions action, TObject obj) {
		if(!SceneManager.GetActiveScene().name.Contains("habitacio")) {
			return false;
		}
		return obj.isBeingUsed;
	}

	/// <summary>
	/// Marks the chosen party as attended and saved, and sets the youtuber's base need speeds to
	/// the event's per-hour rates times 24. Example: Energy_per_hour of -2 gives base_energy_speed
	/// -48. Each invited friend is then spawned with AI_Party, two seconds apart, before the event
	/// controller receives the event and the dresscode score.
	/// </summary>
	private IEnumerator cSetUpParty() {
		isParty = true;
		friends.Clear();

		DAO.Event partySelected = instance.GetEngine ().youtuber.GetFutureParty();
		partySelected.Assisted = 1;
		partySelected.Save();
		instance.GetEngine().events.PlayerAssistedToEvent((int)partySelected.Id);
		DAO.Event_data eventData = EventDAO.GetEventData((int)partySelected.Id_event);
		instance.GetEngine ().youtuber.base_energy_speed = eventData.Energy_per_hour * 24;
		instance.GetEngine ().youtuber.base_social_speed = eventData.Social_per_hour * 24;
		instance.GetEngine ().youtuber.base_motivation_speed = eventData.Motivation_per_hour * 24;
		instance.GetEngine ().youtuber.base_hunger_speed = eventData.Hunger_per_hour * 24;

		//add friends
		for (int i = 0; i < instance.GetEngine().youtuber.currentFriendsParty.Length; i++)
		{
			DAO.Friend_data friend = instance.GetEngine().youtuber.currentFriendsParty[i];
			StartCoroutine(SpawnPlayer(youtuber:YoutuberDAO.GetYoutuber((int)friend.Youtuber),ai:typeof(AI_Party)));
			yield return new WaitForSeconds(2);
		}
		instance.GetEngine().eventController.SetEvent(partySelected, engine.youtuber.data);
        instance.GetEngine().eventController.AddDresscodeScore();
		yield break;
	}

	/// <summary>
	/// Schedules the main player for an event. The call is ignored if a party order is already
	/// queued or the time popup is open. Invited friends are matched, a clothing order at the
	/// closet is queued, and then either a party invite is queued for home events or a trip through
	/// the door to the event.
	/// </summary>
	public void InitParty(DAO.Event eventToDo) {
		UnityEngine.Debug.Log("**** InitParty");
		if (instance.player[0].IsOrderEnqueued(EOrderActions.OA_GoParty)) {
			return;
		}
		if (instance.player[0].IsOrderEnqueued(EOrderActions.OA_PartyInvite)) {
			return;
		}
		if (UIController.instance.activePopup != null && UIController.instance.activePopup.GetType() == typeof(UITime)) {
			// there is a clock you should close it or wait
			UnityEngine.Debug.Log("RETURN PORQUE HAY RELOJ");
			return;
		}
		List<Friend_data> friendsToAdd = new List<Friend_data>();
		string invited_friends = eventToDo.Friends_ids;
		// Friends_ids is split on '_' and a friend matches when its Youtuber ID text equals any
		// token. Example: "12_x" gives tokens "12" and "x"; friend 12 matches, while "x" matches
		// nobody.
		string[] invFriendsArr = invited_friends.Split('_');

		List<DAO.Friend_data> invitedFriends = new List<Friend_data>();
		if (invFriendsArr.Length > 0) {
			invitedFriends = FriendData.GetAll ().FindAll (f => Array.IndexOf (invFriendsArr, f.Youtuber.ToString ()) >= 0);
		}
			
		foreach (Friend_data item in invitedFriends) {
			friendsToAdd.Add (item);
		}

		// With no matched friends, currentFriendsParty becomes null instead of an empty array.
		if(friendsToAdd.Count == 0) {
			instance.GetEngine().youtuber.currentFriendsParty = null;
		}
		else {
			instance.GetEngine().youtuber.currentFriendsParty = friendsToAdd.ToArray();
		}

		DAO.Event_data eventData = EventDAO.GetEventData((int)eventToDo.Id_event);
		EventDAO.EType type = (EventDAO.EType)((int)eventData.Type);

		//load
		instance.GetEngine().youtuber.SetFutureParty(eventToDo);
		// The event's Time value divided by 24 is stored as the remaining party time. Example:
		// Time 6 gives 0.25.
		instance.GetEngine().youtuber.SetPartyRemainingTime(eventData.Time / 24.0f);
		instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_ClothingPreparty, instance.player[0], instance.tObjects.Find(o => (o is TClothCloset))));
		// Event types whose enum name contains "casa" are held at home and only queue an invite.
		// All others reset the presentation targets and queue a walk through the door with the
		// EventParty exit action, which OnPlayerExitDoor uses to load the event scene.
		if (type.ToString().ToLower().Contains("casa")) {
			instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_PartyInvite, instance.player[0], null));
		} else {
			// All three targets are reset to -1 first so values from an earlier presentation do
			// not carry over. For presentations with a positive Param1, Is_game 2 selects a
			// technology ID, 1 a game index, and anything else a console.
			Actes.consoleToPresent = -1;
			Actes.indexGameToPresentInGames = -1;
			Actes.idTechToPresent = -1;
			if (type == EventDAO.EType.Presentacion && eventToDo.Param1>0) {
				if (eventToDo.Is_game == 2) {
					Actes.idTechToPresent = (int)eventToDo.Param1;
				} else if (eventToDo.Is_game == 1) {
					Actes.indexGameToPresentInGames = (int)eventToDo.Param1;
				} else {
					Actes.consoleToPresent = (int)eventToDo.Param1;
				}
			}
			TDoor door = (TDoor)instance.tObjects.Find(o => (o is TDoor));
			instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_GoParty, instance.player[0], door, YoutuberController.YoutuberAction.EventParty));
			Game.instance.GetEngine().missions.SetProgressByObjective("mis_go_disco", 1);
		}
		instance.GetEngine().lifeObjectives.CheckObjective("obj_fiestas");
	}

	public void DismissFriendsParty() {
		StartCoroutine(cDismissFriendsParty());
	}
	/// <summary>
	/// Runs when a character leaves through the door. Comment boxes for that character are closed,
	/// or all of them when the main youtuber leaves. Other characters' videos still thinking or not
	/// started are cancelled. When the main youtuber leaves, videos are saved and speed reset. Then
	/// player[0]'s order decides between loading an event scene and fast-forwarding a job, exam,
	/// outside video or rest.
	/// </summary>
	public void OnPlayerExitDoor(YoutuberController youtuber)
    {
		UnityEngine.Debug.Log("Exit door " + youtuber.name + " " + youtuber.nextAction);

		UIBoxComments[] allcomments = (UIBoxComments[])GameObject.FindObjectsOfType(typeof(UIBoxComments));
		for(int i=0;i<allcomments.Length;i++) {
			if (allcomments[i].gameObject.activeSelf && allcomments[i].Youtuber != null) {
				if (allcomments[i].Youtuber.GetID() == youtuber.GetID() || Engine.Get().youtuber.GetID() == youtuber.GetID()) {
					// Tweet boxes are only hidden; every other box type ends its comments.
					if(allcomments[i].GetBoxType != UIBoxComments.BoxType.Tweet) {
						allcomments[i].endComments();
					} else {
						allcomments[i].Hide();
					}
				}
			}
		}

		for (int i = 0; i < player.Length; i++) {
			if (player[i] == null || player[i].youtuberID == engine.youtuber.GetID())
				continue;
			VideoMaker vm = Engine.Get().GetCurrentWorkingVideo(player[i].youtuberID);
			if (vm != null && vm.data.Id_youtuber != Engine.Get().youtuber.GetID()) {
				if (vm.status == VideoMaker.EState.Thinking || vm.status == VideoMaker.EState.None) {
					Engine.Get().CancelCurrentWorkingVideo(vm.data.Id_youtuber);
				}
			}
		}
		if (youtuber.GetID() == Engine.Get().youtuber.GetID()) {
			Engine.Get().SaveVideos();
			if (Engine.Get().SpeedFactor != 1.0f)
				Engine.Get().SetSpeedFactor (1.0f);
		}
		// The branch depends on player[0]'s current order, whichever character triggered the exit.
		// Each event type stores the engine in currentEngine and sets loading before loading its
		// scene, so the next scene's Game reuses this engine.
		if (instance.player[0].currentOrderQueue != null && instance.player[0].currentOrderQueue.exitDoorAction == YoutuberController.YoutuberAction.EventParty) {
			DAO.Event eventToLoad = instance.GetEngine().youtuber.GetFutureParty();
			DAO.Event_data eventData = EventDAO.GetEventData((int)eventToLoad.Id_event);
			EventDAO.EType type = (EventDAO.EType)((int)eventData.Type);
			if (type == EventDAO.EType.Disco) {
				//discoteca
				youtuber.setAction(YoutuberController.YoutuberAction.Idle);
				currentEngine = Engine.Get();
				instance.loading = true;
				Loader.LoadScene("discoteca");
			} else if (type == EventDAO.EType.Cine) {
				Game.instance.GetEngine().missions.SetProgressByObjective("mis_go_cinema", 1);
				currentEngine = Engine.Get();
				instance.loading = true;
				Loader.LoadScene("Photocall");
			} else if (type == EventDAO.EType.Feria1) {
				currentEngine = Engine.Get();
				instance.loading = true;
				Loader.LoadScene("convenciones1");
			} else if (type == EventDAO.EType.Feria2) {
				currentEngine = Engine.Get();
				instance.loading = true;
				Loader.LoadScene("convenciones2");
			} else if (type == EventDAO.EType.Feria3) {
				currentEngine = Engine.Get();
				instance.loading = true;
				Loader.LoadScene("convenciones3");
			} else if (type == EventDAO.EType.Presentacion) {
				Game.instance.GetEngine().missions.SetProgressByObjective("mis_go_presentation", 1);
				currentEngine = Engine.Get();
				instance.loading = true;
				Loader.LoadScene("sala_actes");
			} else if (type == EventDAO.EType.Yate) {
				youtuber.setAction(YoutuberController.YoutuberAction.Idle);
				currentEngine = Engine.Get();
				instance.loading = true;
				Loader.LoadScene("barco");
			} else if (type == EventDAO.EType.Premio) {
				currentEngine = Engine.Get();
				instance.loading = true;
				Loader.LoadScene("entrega premio");
			} else if (type == EventDAO.EType.Boda) {
				// Uses the first invited friend as the partner. The wedding scene loads only if
				// that friend is Engaged; otherwise the main player's current action is cancelled.
				int userId = (int)engine.youtuber.currentFriendsParty[0].Youtuber;
				Friend_data webAnalyticsfriend =  FriendData.GetByYoutuber(userId);
				if(webAnalyticsfriend.Relation != (long)FriendData.EFriendRelation.Engaged){
					player[0].CancelCurrentAction();
				}else{
					youtuber.setAction(YoutuberController.YoutuberAction.Idle);
					currentEngine = Engine.Get();
					instance.loading = true;
					Loader.LoadScene("Cinematica Boda");
				}
			} else if (type.ToString().Contains("Concierto")) {
				Concierto.SetConcertData(eventToLoad, type);

				currentEngine = Engine.Get();
				instance.loading = true;
				if (eventToLoad.Is_game == 0) {
					Game.instance.GetEngine().missions.SetProgressByObjective("mis_go_concert", 1);
				}
				if (type == EventDAO.EType.Concierto1) {
					UnityEngine.Debug.Log("concierto 0");
					Loader.LoadScene("Sala_Conciertos_00");
					Logros.Unlock(Logros.LogroID.ACH_CONCERT1);
				} else if (type == EventDAO.EType.Concierto2) {
					UnityEngine.Debug.Log("concierto 1");
					Loader.LoadScene("Sala_Conciertos_01");
					Logros.Unlock(Logros.LogroID.ACH_CONCERT2);
				} else if (type == EventDAO.EType.Concierto3) {
					UnityEngine.Debug.Log("concierto 2");
					Concert_data concertData = ConcertDAO.GetConcertData(eventToLoad);
					if (Engine.Get().current_house == 4) {
						if(concertData != null && concertData.Score_to_beat > 0) {
							Loader.LoadScene("Sala_Conciertos_02");
						} else {
							Loader.LoadScene("Sala_Conciertos_02");
						}
					} else {
						Loader.LoadScene("Sala_Conciertos_02");
                    }
				}
			} else if (type.ToString().Contains("Restaurante")) {
				// The challenge data is read from the event and handed to DesafioCocina before the
				// minigame scene loads.
				Cocina_desafio_data currentDesafio = DesafioDAO.GetDesafioData(eventToLoad);
				DesafioCocina.SetDesafioData(currentDesafio);
				//cargamos el desafio
				currentEngine = Engine.Get();
				instance.loading = true;
				Game.instance.GetEngine().missions.SetProgressByObjective("mis_go_restaurant", 1);
				if (type == EventDAO.EType.Restaurante1) {
					Loader.LoadScene("CocinaMinigame");
					Logros.Unlock(Logros.LogroID.ACH_RESTAURANT1);
				} else if (type == EventDAO.EType.Restaurante2) {
					Loader.LoadScene("CocinaMinigame_01");
					Logros.Unlock(Logros.LogroID.ACH_RESTAURANT2);
				} else if (type == EventDAO.EType.Restaurante3) {
					Loader.LoadScene("CocinaMinigame_02");
				}
			}
		} else if (youtuber.nextAction == YoutuberController.YoutuberAction.DoingJob) {
			youtuber.JumpState(YoutuberController.YoutuberAction.DoingJob);
			SoundManager.playSound("tiempo_rapido", 0);
			UIController.instance.ShowScreen(UIController.EPopup.TimeWait, new Action(() => {
				if (Engine.Get().SpeedFactor != 1.0f)
					Engine.Get().SetSpeedFactor(1.0f);
			}));
		} else if (youtuber.nextAction == YoutuberController.YoutuberAction.Exam) {
			youtuber.JumpState(YoutuberController.YoutuberAction.Exam);
			SoundManager.playSound("tiempo_rapido", 0);
			UIController.instance.ShowScreen(UIController.EPopup.TimeWait, new Action(() => {
				if (Engine.Get().SpeedFactor != 1.0f)
					Engine.Get().SetSpeedFactor(1.0f);
			}));
		} else if (youtuber.nextAction == YoutuberController.YoutuberAction.VideoOutside) {
			youtuber.JumpState(YoutuberController.YoutuberAction.VideoOutside);
			SoundManager.playSound("tiempo_rapido", 0);
			UIController.instance.ShowScreen(UIController.EPopup.TimeWait, new Action(() => {
				if (Engine.Get().SpeedFactor != 1.0f)
					Engine.Get().SetSpeedFactor(1.0f);
			}));
		} else if (youtuber.nextAction == YoutuberController.YoutuberAction.Resting) {
			youtuber.JumpState(YoutuberController.YoutuberAction.Resting);
		}
	}

	/// <summary>
	/// Sends guests away one by one. Each friend leaves the pause list, its party or play AI is
	/// told to exit, and NavMesh obstacle avoidance is turned off so the guests do not block each
	/// other, with half a second between friends. Afterwards all main players lose their action,
	/// the list is cleared, any minigame closes and the future party is reset.
	/// </summary>
	private IEnumerator cDismissFriendsParty() {
		isParty = false;
		for(int i = 0; i < friends.Count; i++) {
			if (friends[i] == null) {
				continue;
			}
			if (pausableElements.Contains(friends[i])) {
				pausableElements.Remove(friends[i]);
			}
			AI_Party aiP = friends[i].gameObject.GetComponent<AI_Party>();
			AI_IntruderPlay aiPlay = friends[i].gameObject.GetComponent<AI_IntruderPlay>();
			if (aiP != null) {
				aiP.exitNow = true;
			}
			if (aiPlay != null) {
				aiPlay.exitNow = true;
			}
			friends[i].GetComponent<UnityEngine.AI.NavMeshAgent>().obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;
			yield return new WaitForSeconds(0.5f);
		}

		for (int i = 0; i < player.Length; i++) {
			player[i].currentAction = EPlayerActions.PA_None;
		}

		friends.Clear();
		MiniGameController.CloseCurrentMinigame();
		Engine.Get().youtuber.SetFutureParty(null);

		yield break;
	}
	#endregion
	#region PC
	/// <summary>
	/// Checks if the group's PC is complete
	/// </summary>
	/// <returns><c>true</c>, if PC group complete was ised, <c>false</c> otherwise.</returns>
	/// <param name="g">The group number</param>
	public bool IsPCGroupComplete(int g) {
		// Only the first TComputer with group g found in tObjects is checked.
		TComputer compu = (TComputer)tObjects.Find(o => (o is TComputer && o.GetGroup() == g));
		if (compu == null) {
			// the computer doesn't exists in the scene!
			return false;
		}
		return compu.IsComplete();
	}
	/// <summary>
	/// Checks if any console / instrument is being used in the group
	/// </summary>
	/// <returns><c>true</c>, if any console / instrument is being used in group, <c>false</c> otherwise.</returns>
	/// <param name="g">The group to check</param>
	public bool IsAnyConsoleBeingUsedInGroup(int g) {
		// Computers that pass the TGenericConsole filter are skipped, so only consoles and
		// instruments count.
		List<TObject> items = tObjects.FindAll(o => (o is TGenericConsole && ((o as TGenericConsole).group == g)));
		for (int i = 0; i < items.Count; i++) {
			if (items[i] is TComputer) {
				continue;
			}
			if (items[i].isBeingUsed) {
				return true;
			}
		}
		return false;
	}
	#endregion

	#region Objects interaction

	/// <summary>
	/// data must be a boxed int zone, since it is cast for both the ghost lookup and its group. The
	/// ghost buyer keeps the data and passes it back to the callback when a purchase is chosen.
	/// </summary>
	public void EnablePositionObjectChooser(object data, OnPositionChose _callback) {
		TBasicPCBuyer g = Engine.Get().objectsLoader.EnableGhostAt((int)data);
		g.SetGroup((int)data);
		g.SetData(data);
		g.SetCallback(_callback);
		g.trStart = g.transform;
	}

    public bool CheckIfAnyPlayerIsWillBeUsing(TObject _object,PlayerStateManager _playerExclude)
    {
        return false;
    }

	public bool IsTherePlayerInSceneWithAITalk() {
		return false;
	}


	/// <summary>
	/// Checks if any player is going to be using a concrete object or another in the same group
	/// </summary>
	/// <returns>the player that is going to use it, null if nobody is</returns>
	/// <param name="_object">The object to check</param>
	/// <param name="_playerExclude">The player to exclude from the check</param>
	public PlayerStateManager PlayerIsWillBeUsingObjectOrOtherFromSameGroup(TObject _object, PlayerStateManager _playerExclude) {
		// Despite its summary, only the exact object is compared; other objects in the same group
		// are not checked. Main players are searched before friends, and the first match wins.
		if (_object == null) {
			return null;
		}
		for (int i = 0; i < instance.player.Length; i++) {
			if (instance.player[i] == null || instance.player[i] == _playerExclude) {
				continue;
			}
			if (instance.player[i].currentOrderQueue != null && instance.player[i].currentOrderQueue.targetObject == _object) {
				return instance.player[i];
			}
		}
		for (int i = 0; i < instance.friends.Count; i++) {
			if (instance.friends[i] == null || instance.friends[i] == _playerExclude) {
				continue;
			}
			if (instance.friends[i].currentOrderQueue != null && instance.friends[i].currentOrderQueue.targetObject == _object) {
				return instance.friends[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Checks if any player is going to be using a concrete object
	/// </summary>
	/// <returns>The player that is going to use the object, null if nobody is</returns>
	/// <param name="_object">The object to check</param>
	/// <param name="_playerExclude">The player to exclude from the check</param>
    public PlayerStateManager PlayerIsWillBeUsing(TObject _object, PlayerStateManager _playerExclude)
    {
        // Same search as the method above but without the null guard, so a null _object matches
        // any character whose order has no target.
        for (int i = 0; i < instance.player.Length; i++)
        {
            if(instance.player[i] == null || instance.player[i] == _playerExclude)
            {
                continue;
            }
            if(instance.player[i].currentOrderQueue != null && instance.player[i].currentOrderQueue.targetObject == _object)
            {
                return instance.player[i];
            }
        }
        for(int i=0;i<instance.friends.Count;i++)
        {
            if(instance.friends[i] == null || instance.friends[i] == _playerExclude)
            {
                continue;
            }
            if (instance.friends[i].currentOrderQueue != null && instance.friends[i].currentOrderQueue.targetObject == _object)
            {
                return instance.friends[i];
            }
        }
        return null;
    }

	/// <summary>
	/// Checks if any main player is going to be using a concrete object
	/// </summary>
	/// <returns><c>true</c> if the main youtuber or a collaborator creating a video is going to use the object</returns>
	/// <param name="_object">The object to check</param>
	/// <param name="_playerExclude">The player to exclude from the check</param>
	public bool MainPlayersAnyIsWillBeUsing(TObject _object, PlayerStateManager _playerExclude) {
		// A collaborator without a character resolves to player[0], since forceOne is true. A
		// match counts only for the main youtuber or for an order to create a video.
		// _playerExclude must be non-null.
		List<YoutuberController> colaboradores = engine.collaborators.Get ();
		for (int i = 0; i < colaboradores.Count; i++) {
			PlayerStateManager pm = GetPlayerFromId (colaboradores [i].GetID (), true);
			if (pm == null || pm.youtuberID == _playerExclude.youtuberID) {
				continue;
			}
			if (pm.currentOrderQueue != null && pm.currentOrderQueue.targetObject == _object) {
				if (pm.youtuberID == engine.youtuber.GetID () || pm.currentOrderQueue.order == EOrderActions.OA_CreateVideo) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Checks if the computer is free for a player
	/// </summary>
	/// <param name="computer">The computer to check</param>
	/// <param name="_playerExclude">The player that asks about it</param>
	public bool IsComputerFree(TComputer computer, PlayerStateManager _playerExclude) {
		// The computer counts as free when no one is queued next or the asking player is the next
		// user.
		PlayerStateManager next = computer.NextUser ();
		if (next != null && next.youtuberID != _playerExclude.youtuberID) {
			return false;
		}
		return true;
	}

	public TComputer GetRealFreeComputer(PlayerStateManager _playerExclude) {
		TComputer comp;
		// Only computers whose group is complete are considered, in tObjects order; the first one
		// that is unclaimed or claimed by the asker is returned.
		List<TObject> items = instance.tObjects.FindAll(o => o is TComputer && IsPCGroupComplete(o.GetGroup()));
		for (int i = 0; i < items.Count; i++) {
			comp = (TComputer)items[i];
			PlayerStateManager next = comp.NextUser();
			if (next == null || next.youtuberID == _playerExclude.youtuberID) {
				return comp;
			}
		}
		return null;
	}

	public TComputer GetBestRealComputer() {
        TComputer comp;
        // Picks the complete computer with the highest group; on equal groups the first one found
        // is kept.
        List<TObject> items = instance.tObjects.FindAll(o => o is TComputer && IsPCGroupComplete(o.GetGroup()));
        TComputer ultimo = null;
		for (int i = 0; i < items.Count; i++)
        {
			comp = (TComputer)items[i];
            if(ultimo == null)
            {
                ultimo = comp;
            }else if(comp.group > ultimo.group)
            {
                ultimo = comp;
            }
		}
        return ultimo;
	}

	public void CreateBestVideoTechnology(VideoMaker vm)
    {
        // Uses the complete PC with the highest group number. With no complete PC,
        // GetBestRealComputer returns null and no video is created.
        TComputer bestComputer = GetBestRealComputer();
        if (bestComputer == null)
            return;
        int groupForComputer = bestComputer.group;
        // Webcam and microphone are looked up for the chosen computer's group, while the chroma
        // item is always looked up in group 0. Without both webcam and microphone no video is
        // created.
        Technology_item webCamItem = TechnologyDAO.GetItemTypeOwned(groupForComputer, TechonolgyItem.TYPE.WEBCAM);
        Technology_item micItem = TechnologyDAO.GetItemTypeOwned(groupForComputer, TechonolgyItem.TYPE.MICRO);
		Technology_item cromaItem = TechnologyDAO.GetItemTypeOwned(0, TechonolgyItem.TYPE.CROMA);
		if (webCamItem == null || micItem == null)
			return;

		long webCamValue = 1;

		if (webCamItem != null)
		{
			webCamValue = webCamItem.Special_feature_1;
		}

		long micValue1 = 1, micValue2 = 1;

        if(micItem != null)
        {
			micValue1 = micItem.Special_feature_1;
			micValue2 = micItem.Special_feature_2;
        }

		// Non-music channels pass -1. Music channels pass 0 without a chroma, otherwise
		// Model_level*2+2 capped at 5; example: level 0 gives 2, 1 gives 4, 2 gives 6 capped to 5.
		// Any music video other than a VideoClip is forced back to 0.
		long cromaValue = -1;

		if (Engine.GetChannelType () == ChannelDAO.ChannelType.Music) {
			cromaValue = 0;
			if (cromaItem != null) {
				cromaValue = cromaItem.Model_level*2+2;
				if (cromaValue > 5)
					cromaValue = 5;
			}

			VideoMaker.VideoType webAnalyticsType = vm.videoType;
			if(webAnalyticsType != VideoMaker.VideoType.VideoClip)
				cromaValue = 0; 
		}

		vm.CreateVideo (1.0f, groupForComputer, (int)webCamValue, (int)micValue1, (int)micValue2, (int)cromaValue);
	}

	/// <summary>
	/// Gets real free console.
	/// </summary>
	/// <returns>The real free console.</returns>
	/// <param name="_playerExclude">Player exclude.</param>
	public TConsole GetRealFreeConsole(PlayerStateManager _playerExclude)
	{
		TConsole comp;
		// Unlike the group-based lookups, any TConsole in the scene qualifies, and the first
		// unclaimed or self-claimed one is returned.
		List<TObject> items = instance.tObjects.FindAll(o => o is TConsole);
		for (int i = 0; i < items.Count; i++)
		{
			comp = (TConsole)items[i];
			PlayerStateManager next = comp.NextUser();
			if (next == null || next.youtuberID == _playerExclude.youtuberID)
			{
				return comp;
			}
		}
		return null;
	}

	/// <summary>
	/// Gets the used console in the group
	/// </summary>
	/// <returns>the console available in the group, null if there isn't</returns>
	/// <param name="_playerExclude">The player to exclude from the check</param>
	/// <param name="_objectExclude">The console to exclude from the results</param>
	public TGenericConsole GetUsedConsoleInGroup(PlayerStateManager _playerExclude, TGenericConsole _objectExclude) {
		TGenericConsole obj;
		// Candidates share _objectExclude's group and exclude computers. A console is returned
		// only if another character is queued next on it and its platform differs from
		// _objectExclude's. Both arguments must be non-null.
		List<TObject> items = instance.tObjects.FindAll(o => o is TGenericConsole && o.GetGroup() == _objectExclude.GetGroup() && !(o is TComputer));
		for (int i = 0; i < items.Count; i++) {
			obj = (TGenericConsole)items[i];
			PlayerStateManager next = obj.NextUser();
			if (next != null && next.youtuberID != _playerExclude.youtuberID && (_objectExclude.platform != obj.platform)) {
				return obj;
			}
		}
		return null;
	}

	public void SetConsoleOntheTable(TGenericConsole console) {
		// Marks the console's platform active for its group in the data layer, then has the loader
		// rebuild the console objects to match.
		GamingPlatformDAO.SetActive(console.platform, console.GetGroup());
		Engine.Get().objectsLoader.ReUpdateConsoles();
    }

	/// <summary>
	/// Adds the pmanager to the use queue. This queue will be FIFO
	/// </summary>
	/// <param name="groupNum">Group number.</param>
	/// <param name="pmanager">Pmanager.</param>
	public void AddToUseQueue(int groupNum, PlayerStateManager pmanager) {
		// The dictionary and the group's list are created lazily. No duplicate check is made, so
		// adding the same player twice puts them in the queue twice.
		if (objectUseQueue == null) {
			objectUseQueue = new Dictionary<int, List<PlayerStateManager>>();
		}
		if (!objectUseQueue.ContainsKey(groupNum)) {
			objectUseQueue.Add (groupNum, new List<PlayerStateManager>());
		}
		objectUseQueue[groupNum].Add(pmanager);
	}

	/// <summary>
	/// Returns the nexter user that is on the queue for the group,
	/// verifies that anyone doesn't go, or you don't change your mind
	/// </summary>
	/// <returns>The user.</returns>
	/// <param name="groupNum">Group number.</param>
	public PlayerStateManager NextUser(int groupNum) {
		// Returns the head of a group's FIFO queue after lazily pruning it. An unknown group gets
		// an empty list and null. If no entry has an order with a target, null is returned and
		// nothing is pruned. Otherwise entries that are null, lack an order or target, or now aim
		// at a different group are removed before the head is read.
		if (objectUseQueue == null) {
			objectUseQueue = new Dictionary<int, List<PlayerStateManager>>();
		}
		if (!objectUseQueue.ContainsKey(groupNum)) {
			objectUseQueue.Add(groupNum, new List<PlayerStateManager>());
			return null;
		}
		// lazy verification over the queue
		List<PlayerStateManager> queue = objectUseQueue[groupNum];
		if (queue == null) {
			return null;
		}
		bool setToNull = true;
		foreach (PlayerStateManager pm in queue) {
			if (pm != null && pm.currentOrderQueue != null && pm.currentOrderQueue.targetObject != null) {
				setToNull = false;
			}
		}
		if (setToNull) {
			return null;
		}
		int i = 0;
		while (queue != null && i < queue.Count) {
			if (queue[i] == null || queue[i].currentOrderQueue == null) {
				// someone left the game completely or had no orders scheduled (big issue)
				queue.RemoveAt(i);
				continue;
			}
			if (queue[i].currentOrderQueue.targetObject != null) {
				int groupVerif = queue[i].currentOrderQueue.targetObject.GetGroup();

				// Computer queues use key group+10, so they never mix with console queues of the
				// same group. Example: a target TComputer in group 2 belongs to queue 12, and a
				// console in group 2 to queue 2.
				if (queue[i].currentOrderQueue.targetObject is TComputer) {
					groupVerif += 10;
				}

				if (groupVerif != groupNum) {
					// the player decided to move from this queue
					queue.RemoveAt(i);
					continue;
				}
			} else {
				Debug.LogError("Game.NextUser() found a manager with no targetObject!!");
				queue.RemoveAt(i);
				continue;
			}
			i++;
		}
		if (queue != null && queue.Count > 0) {
			return queue[0];
		}
		return null;
	}

	public bool IsNextUser(int groupNum, PlayerStateManager pmanager) {
		// An empty queue lets anyone use the object. A null manager is refused when someone is
		// queued, and otherwise the youtuber IDs are compared.
		PlayerStateManager next = NextUser(groupNum);
		if (next == null) {
			return true;
		}
		if (pmanager == null) {
			return false;
		}
		return next.youtuberID == pmanager.youtuberID;
	}

	/// <summary>
	/// Removes the given user from the queue
	/// </summary>
	/// <param name="groupNum">Group number.</param>
	/// <param name="pmanager">Pmanager.</param>
	public void RemoveFromQueue(int groupNum, PlayerStateManager pmanager) {
		if (objectUseQueue == null) {
			objectUseQueue = new Dictionary<int, List<PlayerStateManager>>();
		}
		if (!objectUseQueue.ContainsKey(groupNum)) {
			objectUseQueue.Add(groupNum, new List<PlayerStateManager>());
		}
		List<PlayerStateManager> queue = objectUseQueue[groupNum];
		// Only the first entry with the same youtuber ID is removed; a duplicate added by
		// AddToUseQueue stays in the queue.
		for (int i = 0; i < queue.Count; i++) {
			if (queue[i].youtuberID == pmanager.youtuberID) {
				queue.RemoveAt(i);
				break;
			}
		}
	}
	#endregion

	public void RemoveGhosts() {
		// Destroys every object in ghosts; this overload is separate from RemoveGhosts(int), which
		// disables a zone's ghost buyer through the objects loader.
		foreach (GameObject g in ghosts ) {
			Destroy(g);
		}
	}

	public void AutoSave()
	{
		UnityEngine.Debug.Log ("AutoSave Game");
		// The save result is only logged; a failed save does not change game state.
		GameSaver.SaveGameAuto (
			(saved_ok) => {
				if(saved_ok)
					{UnityEngine.Debug.Log ("AutoSave Game Ok");}
				else
					{UnityEngine.Debug.Log ("AutoSave Game failed --> No Disk Space?");}
			}
		);
	}

	#region UI / Players

	/// <summary>
	/// Searches only the main player array, skipping null entries. When nothing matches, the
	/// default forceOne returns player[0], which the event handlers rely on; pass false to get null
	/// instead.
	/// </summary>
	public PlayerStateManager GetPlayerFromId(long youtuberID, bool forceOne = true) {
		foreach (PlayerStateManager playerState in player) {
			if (playerState == null)
				continue;
			if (playerState.youtuberID == youtuberID) {
				return playerState;
			}
		}
		return forceOne ? player[0] : null;
	}

	/// <summary>
	/// Static, so any code can announce a youtuber selection without a Game reference.
	/// </summary>
	public static void FireYoutuberChangedEvent() {
		if (eventYoutuberSelected != null)
			eventYoutuberSelected();
	}

	public PlayerStateManager GetPlayerInSceneWithId(int id) {
		// Checks main players first, without the player[0] fallback, then friends; returns null if
		// the ID is in neither.
		PlayerStateManager player = null;
		player = instance.GetPlayerFromId(id,false);
		if (player == null)
		{
			player = friends.Find(f => (f!=null && f.youtuberID == id));
		}
		return player;
	}


	public PlayerStateManager GetSelectedPlayerStateManager(){
		// Falls back to player[0] when the selected youtuber has no character.
		return GetPlayerFromId(instance.GetEngine().youtuberSelected);
	}

	public bool IsInPlayers(int youtuberId) {
		// Null entries are skipped; the player array itself must be non-null.
		return Array.Exists(instance.player, pm => pm != null && pm.youtuberID == youtuberId);
	}

	#endregion

	public delegate bool GetCloser_ExtraQuery(TObject obj);
	/// <summary>
	/// Gets the closer object of a certain type
	/// </summary>
	/// <returns>The closer.</returns>
	/// <param name="pmanager">The manager to calculate this on</param>
	/// <param name="objectType">The type of the object to search</param>
	/// <param name="extraQuery">An extra boolean query of the object used to differentiate objects of the same class</param>
	public TObject GetCloser(PlayerStateManager pmanager, Type objectType, GetCloser_ExtraQuery extraQuery) {
		TObject closer = null;
		float minDist = Mathf.Infinity;
		List<TObject> items;
		if (extraQuery != null) {
			items = instance.tObjects.FindAll(o =>
				o.GetType() == objectType
				&& extraQuery(o)
			);
		} else {
			items = instance.tObjects.FindAll(o =>
				o.GetType() == objectType
			);
		}
		for (int j = 0; j < items.Count; j++) {
			float dist = (items[j].transform.position - pmanager.transform.position).magnitude;
			if (Mathf.Abs(items[j].transform.position.y - pmanager.transform.position.y) > 1.5) {
				dist *= 2.0f; // this '2.0f' forces to use more consoles in the floor where the user is right now
			}
			if (dist < minDist) {
				minDist = dist;
				closer = items[j];
			}
		}

		return closer;
	}

	/// <summary>
	/// True when any video maker in Rendering or Uploading state is bound to this computer's group;
	/// the loop stops at the first match.
	/// </summary>
	public bool IsComputerRenderingOrUploading(TComputer wantedPc) {
		bool editing = false;
		foreach (VideoMaker vm in Engine.Get().videoMaker) {
			if (vm != null) {
				if (vm.status == VideoMaker.EState.Rendering || vm.status == VideoMaker.EState.Uploading){
						if (wantedPc.GetGroup() == (int)vm.data.Id_group_pc) {
							editing = true;
							break;
						}
				}
			}
		}
		return editing;
	}

	/// <summary>
	/// Gets the used instrument in the group
	/// </summary>
	/// <returns>the instrument available in the group, null if there isn't</returns>
	/// <param name="_playerExclude">The player to exclude from the check</param>
	/// <param name="_objectExclude">The instrument to exclude from the results</param>
	public TGenericInstrument GetUsedInstrumentInGroup(PlayerStateManager _playerExclude, TGenericInstrument _objectExclude) {
		TGenericInstrument obj = null;
		// Same pattern as GetUsedConsoleInGroup, but the instrument must differ from
		// _objectExclude's instrument instead of the platform.
		List<TObject> items = instance.tObjects.FindAll(o => o is TGenericInstrument && o.GetGroup() == _objectExclude.GetGroup());
		for (int i = 0; i < items.Count; i++) {
			obj = (TGenericInstrument)items[i];
			PlayerStateManager next = obj.NextUser();
			if (next != null && next.youtuberID != _playerExclude.youtuberID && (_objectExclude.instrument!=obj.instrument)) {
				return obj;
			}
		}

		return null;
	}

	/// <summary>
	/// A null npc means the main youtuber. Collaborators, or anyone when contratar is set, open the
	/// stats screen, which returns to the event-complete screen when parentScreen is set. Everyone
	/// else is shown on the phone's friend info page.
	/// </summary>
	public void ShowProfile(YoutuberController npc, bool contratar = false, bool parentScreen = false) {
		if (npc == null) {
			npc = Engine.Get().youtuber;
		}
		List<YoutuberController> colaboradores = Engine.Get().collaborators.Get();
		if (colaboradores.Find(c => c.GetID() == npc.GetID()) != null || contratar) {
			UIMyInfoScreen infoScreen = (UIMyInfoScreen)UIController.instance.GetScreen(UIController.EPopup.Stats);
			infoScreen.SetYoutuber(npc);
			if (parentScreen) {
				infoScreen.parentScreen = UIController.EPopup.EventComplete;
			}
			UIController.instance.ShowScreen(UIController.EPopup.Stats);
		} else {
			player[0].SetMobileScreen(UIMobileDevice.ScreenType.Friends);
			UIController.instance.ShowScreen(UIController.EPopup.Mobile);
			UIMobileDevice mobile = (UIMobileDevice)UIController.instance.GetScreen(UIController.EPopup.Mobile);
			mobile.friendListBox.SetActive(false);
			mobile.friendInfoBox.SetActive(true);
			mobile.uiFriendInfoBox.FillData(npc, null);
		}
	}

	/// <summary>
	/// Handler for Alt1. It asks for confirmation only during an outside party with no minigame
	/// open. On confirmation it unsubscribes itself before ending the party, so the shortcut works
	/// once until sQuickDissmiss adds it back.
	/// </summary>
	public void quickDissmiss() {
		if (MiniGameController.currentMiniGame == null && instance.isPartyOutside) {
			UnityEngine.Debug.Log("quick dismiss:" + instance.isPartyOutside);
			UIController.instance.ShowConfirmPopup(LocaleManager.getLiteral("_dismiss_party"), LocaleManager.getLiteral("_aceptar"), LocaleManager.getLiteral("_cancelar"), (ok) => {
				if (ok) {
					InputEventManager.OnAlt1 -= quickDissmiss;
					OnPartyOutsideFinished();
				}
			});
		}
	}

	public void sQuickDissmiss() {
		// Removing first keeps the handler from being subscribed twice; removing a handler that is
		// not subscribed does nothing.
		InputEventManager.OnAlt1 -= quickDissmiss;
		InputEventManager.OnAlt1 += quickDissmiss;
	}

    #region Debug

    /// <summary>
    /// Debuging section
    /// not to be used in final builds
    /// </summary>

    public bool DebugVisible {
        get { return debug_visible; }
        set { debug_visible = value; }
    }

	/// <summary>
	/// Enables the debug panel only inside a house when the youtuber's and channel's names match
	/// fixed values, and shows the debug button if a DebugInfoManager exists.
	/// </summary>
	void CheckDebug() {
		if (Loader.IsInHouse () && Engine.Get ().youtuber.name == "UPLAY" && ChannelDAO.getChannel().Name == "NORVELIANS") {
			debug_gui = true;
			DebugInfoManager d = FindObjectOfType<DebugInfoManager>();
			if (d) {
				d.ShowDebugButton();		
			}
		}
	}

    /// <summary>
    /// Draws the debug panel in a grid: columns step by 13% and rows by 7% of the screen, with
    /// buttons at 12% by 6%, leaving a gap. Example: at 1920 by 1080 columns are 249.6 px apart
    /// with 230.4 px wide buttons, starting at (38.4, 21.6).
    /// </summary>
    void OnGUI()
    {
        if (debug_gui)
        {
			float w = Screen.width * 0.13f;
			float h = Screen.height * 0.07f;
			float w2 = Screen.width * 0.12f;
			float h2 = Screen.height * 0.06f;

			float x = Screen.width * 0.02f;
			float y = Screen.height * 0.02f;

            if (Input.GetKeyDown(KeyCode.F12)) //F12 key
            {
                if (Input.GetKey(KeyCode.RightControl) || Input.GetKey(KeyCode.LeftControl))
                {
					// OnGUI runs several times per frame and GetKeyDown stays true for the whole
					// frame, so the one-second realtime debounce keeps one press from toggling
					// twice.
					if (Time.realtimeSinceStartup - time_last_change > 1.0f) {
						UnityEngine.Debug.Log ("f12=" + Input.GetKeyDown (KeyCode.F12));
						UnityEngine.Debug.Log ("ctrl=" + (Input.GetKey (KeyCode.RightControl) || Input.GetKey (KeyCode.LeftControl)));
						debug_visible = !debug_visible;
						time_last_change = Time.realtimeSinceStartup;
					}
                }
            }

            if (!debug_visible)
            {
                return;
            }

			// The panel is hidden during loading because most buttons use player[0] and the
			// engine.
			if (instance.loading)
				return;


			if (Input.GetKey(KeyCode.RightControl) && Input.GetKey(KeyCode.Delete))
				instance.player[0].CancelAllOrders();

			if(GUI.Button(new Rect(x, y, w2, h2), "RESET"))
				Engine.Get ().SetSpeedFactor (1.0f);
			
			if(GUI.Button(new Rect(x+w, y, w2, h2), "x5"))
				Engine.Get ().SetSpeedFactor (5.0f);
			
			if(GUI.Button(new Rect(x+w*2, y, w2, h2), "x10"))
				Engine.Get ().SetSpeedFactor (10.0f);
			
            if(GUI.Button(new Rect(x+w*3, y, w2, h2), "x25"))
				Engine.Get().SetSpeedFactor(25.0f);

			if (GUI.Button(new Rect(x + w * 4, y, w2, h2), "x50"))
				Engine.Get().SetSpeedFactor(50.0f);

			if (GUI.Button(new Rect(x + w *5 , y, w2, h2), "x100"))
				Engine.Get().SetSpeedFactor(100.0f);

			GUI.Label(new Rect(x+w*6, y, w2, h2), "x"+instance.GetEngine().SpeedFactor.ToString("0"));

			if (GUI.Button(new Rect(x, y + h, w2, h2), "H-"))
				instance.GetEngine().GetSelectedYoutuber().hunger -= 25;

			if (GUI.Button(new Rect(x + w, y + h, w2, h2), "H+"))
				instance.GetEngine().GetSelectedYoutuber().hunger += 25;


			if (GUI.Button(new Rect(x + w * 2, y + h, w2, h2), "MINI"))
				Engine.Get().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.Periodico, null, true);

			if(GUI.Button(new Rect(x+w*3, y + h, w2, h2), "E-"))
				instance.GetEngine().GetSelectedYoutuber().energy -= 25;

			if(GUI.Button(new Rect(x+w*4, y + h , w2, h2), "E+"))
				instance.GetEngine().GetSelectedYoutuber().energy += 25;

            // Completes a channel-specific list of narrative steps for the current house (0 to 4).
            // It then hands the engine over through currentEngine, raises the house index up to 5
            // and reloads the room, playing the final movie first when the index reaches 5.
            if (GUI.Button(new Rect(x + w * 5, y + h, w2 , h2), "CASA++"))
            {
                switch (Engine.GetChannelType())
				{
				case ChannelDAO.ChannelType.Gaming:
					switch (Engine.Get().current_house)
					{
					case 0:
						Engine.Get().narrativa.CompletarPaso(2);
						Engine.Get().narrativa.CompletarPaso(3);
						Engine.Get().narrativa.CompletarPaso(4);
						Engine.Get().narrativa.CompletarPaso(5);
						Engine.Get().narrativa.CompletarPaso(6);
						Engine.Get().narrativa.CompletarPaso(7);
						Engine.Get().narrativa.CompletarPaso(8);
						break;
					case 1:
						Engine.Get().narrativa.CompletarPaso(9);
						Engine.Get().narrativa.CompletarPaso(10);
						Engine.Get().narrativa.CompletarPaso(11);
						Engine.Get().narrativa.CompletarPaso(12);
						Engine.Get().narrativa.CompletarPaso(32);
						Engine.Get().narrativa.CompletarPaso(13);
						Engine.Get().narrativa.CompletarPaso(14);
						break;
					case 2:
						Engine.Get().narrativa.CompletarPaso(15);
						Engine.Get().narrativa.CompletarPaso(16);
						Engine.Get().narrativa.CompletarPaso(18);
						Engine.Get().narrativa.CompletarPaso(19);
						Engine.Get().narrativa.CompletarPaso(20);
						break;
					case 3:
						Engine.Get().narrativa.CompletarPaso(21);
						Engine.Get().narrativa.CompletarPaso(33);
						Engine.Get().narrativa.CompletarPaso(22);
						Engine.Get().narrativa.CompletarPaso(23);
						Engine.Get().narrativa.CompletarPaso(24);
						Engine.Get().narrativa.CompletarPaso(34);
						Engine.Get().narrativa.CompletarPaso(25);
						break;
					case 4:
						Engine.Get().narrativa.CompletarPaso(26);
						Engine.Get().narrativa.CompletarPaso(27);
						Engine.Get().narrativa.CompletarPaso(28);
						Engine.Get().narrativa.CompletarPaso(29);
						Engine.Get().narrativa.CompletarPaso(30);
						break;
					}
					break;
				case ChannelDAO.ChannelType.Music:
					switch (Engine.Get().current_house)
					{
					case 0:
						Engine.Get().narrativa.CompletarPaso(2);
						Engine.Get().narrativa.CompletarPaso(3);
						Engine.Get().narrativa.CompletarPaso(4);
						Engine.Get().narrativa.CompletarPaso(5);
						Engine.Get().narrativa.CompletarPaso(6);
						Engine.Get().narrativa.CompletarPaso(7);
						Engine.Get().narrativa.CompletarPaso(8);
						Engine.Get().narrativa.CompletarPaso(9);
						break;
					case 1:
						Engine.Get().narrativa.CompletarPaso(10);
						Engine.Get().narrativa.CompletarPaso(11);
						Engine.Get().narrativa.CompletarPaso(12);
						Engine.Get().narrativa.CompletarPaso(13);
						Engine.Get().narrativa.CompletarPaso(14);
						Engine.Get().narrativa.CompletarPaso(38);
						Engine.Get().narrativa.CompletarPaso(15);
						Engine.Get().narrativa.CompletarPaso(16);
						break;
					case 2:
						Engine.Get().narrativa.CompletarPaso(17);
						Engine.Get().narrativa.CompletarPaso(18);
						Engine.Get().narrativa.CompletarPaso(20);
						Engine.Get().narrativa.CompletarPaso(21);
						Engine.Get().narrativa.CompletarPaso(22);
						break;
					case 3:
						Engine.Get().narrativa.CompletarPaso(23);
						Engine.Get().narrativa.CompletarPaso(39);
						Engine.Get().narrativa.CompletarPaso(24);
						Engine.Get().narrativa.CompletarPaso(25);
						Engine.Get().narrativa.CompletarPaso(26);
						Engine.Get().narrativa.CompletarPaso(40);
						Engine.Get().narrativa.CompletarPaso(27);
						break;
					case 4:
						Engine.Get().narrativa.CompletarPaso(28);
						Engine.Get().narrativa.CompletarPaso(29);
						Engine.Get().narrativa.CompletarPaso(30);
						Engine.Get().narrativa.CompletarPaso(32);
						Engine.Get().narrativa.CompletarPaso(33);
						Engine.Get().narrativa.CompletarPaso(31);
						Engine.Get().narrativa.CompletarPaso(34);
						break;
					}
					break;
				case ChannelDAO.ChannelType.Cocina:
					switch (Engine.Get().current_house)
					{
					case 0:
						Engine.Get().narrativa.CompletarPaso(2);
						Engine.Get().narrativa.CompletarPaso(3);
						Engine.Get().narrativa.CompletarPaso(4);
						Engine.Get().narrativa.CompletarPaso(5);
						Engine.Get().narrativa.CompletarPaso(6);
						Engine.Get().narrativa.CompletarPaso(7);
						Engine.Get().narrativa.CompletarPaso(8);
						Engine.Get().narrativa.CompletarPaso(9);
						break;
					case 1:
						Engine.Get().narrativa.CompletarPaso(10);
						Engine.Get().narrativa.CompletarPaso(11);
						Engine.Get().narrativa.CompletarPaso(12);
						Engine.Get().narrativa.CompletarPaso(13);
						Engine.Get().narrativa.CompletarPaso(14);
						Engine.Get().narrativa.CompletarPaso(37);
						Engine.Get().narrativa.CompletarPaso(15);
						Engine.Get().narrativa.CompletarPaso(16);
						break;
					case 2:
						Engine.Get().narrativa.CompletarPaso(17);
						Engine.Get().narrativa.CompletarPaso(18);
						Engine.Get().narrativa.CompletarPaso(20);
						Engine.Get().narrativa.CompletarPaso(21);
						Engine.Get().narrativa.CompletarPaso(22);
						break;
					case 3:
						Engine.Get().narrativa.CompletarPaso(23);
						Engine.Get().narrativa.CompletarPaso(38);
						Engine.Get().narrativa.CompletarPaso(24);
						Engine.Get().narrativa.CompletarPaso(25);
						Engine.Get().narrativa.CompletarPaso(26);
						Engine.Get().narrativa.CompletarPaso(39);
						Engine.Get().narrativa.CompletarPaso(27);
						break;
					case 4:
						Engine.Get().narrativa.CompletarPaso(28);
						Engine.Get().narrativa.CompletarPaso(29);
						Engine.Get().narrativa.CompletarPaso(30);
						Engine.Get().narrativa.CompletarPaso(32);
						Engine.Get().narrativa.CompletarPaso(33);
						Engine.Get().narrativa.CompletarPaso(31);
						Engine.Get().narrativa.CompletarPaso(34);
						break;
					}
						break;
					}

					instance.loading = true;
					currentEngine = Engine.Get();
					if(Engine.Get().current_house < 5) {
						Engine.Get().current_house ++;
					}
					if (Engine.Get().current_house == 5) {
						Handheld.PlayFullScreenMovie("FinalCinematic.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
						Loader.LoadRoom();
					} else {
						Loader.LoadRoom();
					}
			}

			// Adds 25 plus half the current subscribers, floored. Example: 1000 subscribers gives
			// 525 more.
			if(GUI.Button(new Rect(x+w*6, y+h, w2, h2), "SUBS+"))
				ChannelDAO.IncreaseChannelSubscribers(ChannelDAO.getChannel(), 25 + Mathf.FloorToInt(ChannelDAO.getChannel().Subscribers * 0.5f));
			
            // After the effect plays, the main youtuber gains the experience between the current
            // and next level thresholds, which is enough to reach the next level.
            if (GUI.Button(new Rect(x, y + h * 2, w2, h2), "XP!"))
				UISpawner.StartExpFX(instance.player [0].gameObject.GetComponentInChildren<BipedBones>().transform.position + Vector3.up * 0.6f, () => {
					long mine = YoutuberController.getExperienciePerLevel(instance.GetEngine().youtuber.GetLevel());
					long next = YoutuberController.getExperienciePerLevel(instance.GetEngine().youtuber.GetLevel() + 1);
					instance.GetEngine().youtuber.AddMainExp(next - mine);
				}, YoutubersEnums.FXType.xp, null);
            
            // After the money effect reaches the money box, the youtuber gains half of the current
            // money, taken as an absolute value.
            if (GUI.Button(new Rect(x + w, y + h * 2, w2, h2), "$$"))
				UISpawner.StartExpFX(instance.player [0].gameObject.GetComponentInChildren<BipedBones>().transform.position + Vector3.up * 0.6f, () =>  {
					instance.GetEngine().AddMoney(Mathf.Abs(50f * instance.GetEngine().Money / 100f));
				}, YoutubersEnums.FXType.money, UIController.instance.uiGame.uiMoneyBox, true);

			// Event shortcuts that only make sense inside a house.
			if (Loader.IsInHouse ()) {
				if (GUI.Button(new Rect(x+w*2, y+h*2, w2, h2), "CINE")){
					DAO.Event cin = new DAO.Event ();
					cin.Id_event = 4;
					cin.Id_savegame = Engine.GetSavegame ();
					cin.Cost = 0;
					cin.Day = instance.GetEngine ().current_day;
					cin.Payed = 1;
					// The first friend's ID followed by "_x" lets InitParty's split find that
					// friend as the sole guest.
					cin.Friends_ids = FriendData.GetAll() [0].Youtuber.ToString () + "_x";
					cin.Dresscode = -1;
					cin.Name = "Cine";
					PlayerStateManager playerStateManager = instance.player [0];
					// When three or more actions are queued, every one that is not a video, exam
					// or video-wait order is cancelled before the event starts.
					if (playerStateManager.actionQueue != null && playerStateManager.actionQueue.Count >= 3) {
						for (int i = 0; i < playerStateManager.actionQueue.Count; ++i) {
							if (playerStateManager.actionQueue [i].order != EOrderActions.OA_CreateVideo
								&& playerStateManager.actionQueue [i].order != EOrderActions.OA_GoExam
								&& playerStateManager.actionQueue [i].order != EOrderActions.OA_WaitVideo) {
								playerStateManager.CancelCurrentAction (playerStateManager.actionQueue [i].id);
							}
						}
					}
					instance.GetEngine().events.letsParty(cin);
				}
                
                if (GUI.Button(new Rect(x + w * 3, y + h * 2, w2, h2), "FERIA.1"))
                {
                    
                    DAO.Event fer = new DAO.Event();
                    fer.Id_event = 6;
                    fer.Id_savegame = Engine.GetSavegame();
                    fer.Cost = 0;
					fer.Day = instance.GetEngine ().current_day;
					fer.Payed = 1;
                    fer.Friends_ids = string.Empty;
					fer.Dresscode = -1;
                    instance.GetEngine().events.letsParty(fer);
                }
                
                if (GUI.Button(new Rect(x + w * 4, y + h * 2, w2, h2), "FERIA.2"))
                {
                    
                    DAO.Event fer = new DAO.Event();
                    fer.Id_event = 7;
                    fer.Id_savegame = Engine.GetSavegame();
                    fer.Cost = 0;
                    fer.Day = instance.GetEngine().current_day;
                    fer.Payed = 1;
                    fer.Friends_ids = string.Empty;
                    fer.Dresscode = -1;
                    instance.GetEngine().events.letsParty(fer);
                }
                
                if (GUI.Button(new Rect(x + w * 5, y + h * 2, w2, h2), "FERIA.3"))
                {
                    
                    DAO.Event fer = new DAO.Event();
                    fer.Id_event = 8;
                    fer.Id_savegame = Engine.GetSavegame();
                    fer.Cost = 0;
                    fer.Day = instance.GetEngine().current_day;
                    fer.Payed = 1;
                    fer.Friends_ids = string.Empty;
                    fer.Dresscode = -1;
                    instance.GetEngine().events.letsParty(fer);
                }
                
                if (GUI.Button(new Rect(x + w * 6, y + h * 2, w2, h2), "DISCO"))
				{
					DAO.Event disc = new DAO.Event ();
					disc.Id_event = 1;
					disc.Id_savegame = Engine.GetSavegame ();
					disc.Cost = 0;
					disc.Day = instance.GetEngine ().current_day;
					disc.Payed = 1;
					disc.Friends_ids = FriendData.GetAll() [0].Youtuber.ToString () + "_x";
					disc.Dresscode = -1;
					disc.Name = "disco";
					instance.GetEngine().events.letsParty(disc);
				}

                if (GUI.Button(new Rect(x, y + h * 3, w2, h2), "EVENTO"))
                {
					// Creates a reference cinema event two days ahead and an agenda row for it.
					DAO.Event newEvent = Engine.Get().storyFactory.CreateReferenceEvent(EventDAO.EType.Cine, Mathf.FloorToInt(Engine.Get().current_day + 2.0f), "X_X_X",0L, false);
					Engine.Get().agendaDAO.InsertNewRow(newEvent.Day, Mathf.FloorToInt(Engine.Get().current_day - 1.0f), "Cinecito", YoutubersEnums.AgendaDAORowType.evento, newEvent.Id.ToString());
				}

				// Promotes a random friend to collaborator with full hunger and energy,
				// reinitialises collaborators, rewards a card, and gives music or cooking
				// collaborators initial skills if they have none. A notification with the friend's
				// photo is queued once the photo is ready.
				if (GUI.Button(new Rect(x + w, y + h * 3, w2, h2), "GET.COLLABORATOR"))
				{
					Friend_data frienData = FriendData.GetRandomFriend();
					frienData.Relation = (long)FriendData.EFriendRelation.Colaborator;
					PlayerStateManager.OnEvent_event_IncreasedRelation((int)frienData.Youtuber);
					frienData.Level = FriendData.GetNextLevel(frienData) * 0.1f;
					frienData.Save();
					YoutuberController controller = YoutuberDAO.GetYoutuberController((int)frienData.Youtuber);
					controller.hunger = 100f;
					controller.energy = 100f;
					instance.StartCoroutine(Engine.Get().collaborators.Init());

                    //give cards
                    CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 80, "CardColaborator");
                    System.Collections.Generic.List<DAO.Youtuber_skill> webAnalyticsskills = YoutuberSkillDAO.getAllYoutuberSkills(controller.GetID());
                    if(webAnalyticsskills.Count == 0)
                    {
                        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music || Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
                        {
                            YoutuberSkillDAO.generatePlayerInitialSkills(controller.data, Engine.GetChannelType());
                        }
                    }


					instance.youtubeGen.GetPhoto(controller, delegate(Sprite s, UnityEngine.Object data) {
						UINotification.Data dat = new UINotification.Data(UINotification.EType.RELATION_CHANGE);
						dat.des = LocaleManager.getLiteral("_noti_new_relation_" + FriendData.EFriendRelation.Colaborator.ToString());
						dat.sprite = s;
						dat.fromRelation = 1;
						dat.toRelation = 4;
						dat.title = controller.name;
						UIController.instance.uiNotificationsManager.EnqueueNotification(dat);
					});
                    
				}

				if (GUI.Button(new Rect(x + w * 2, y + h * 3, w2, h2), "PC30%"))
				{
					TComputer co = (TComputer)instance.tObjects.Find(o => o is TComputer);
					// Sets the stored tech health of the first computer to 30, keyed by its unique
					// ID.
					instance.GetEngine().techHealth.objects[co.GetUniqueID()] = 30.0f;
				}

                
                // Builds and saves a concert event with its concert data before starting it
                // through the events system.
                if (GUI.Button(new Rect(x + w * 3, y + h * 3, w2, h2), "CONCERT.1"))
                {
                    DAO.Event concert1 = new DAO.Event();
					concert1.Id_event = (int)EventDAO.EType.Concierto1;
					concert1.Day = instance.GetEngine().current_day;
					concert1.Name = "Pepino Concierto";
					concert1.Assisted = 0;
					concert1.Dresscode_color = 0;
                    concert1.Id_savegame = Engine.GetSavegame();
                    concert1.Cost = 0;
                    concert1.Payed = 1;
					concert1.Is_game = 0;
                    concert1.Friends_ids = "10_x_x";
                    concert1.Dresscode = 0;
					concert1.Param1 = ConcertDAO.CreateConcertData(concert1, 2, 1, 0, false);
					Concert_data concert_data_webAnalytics = ConcertDAO.GetConcertById(concert1.Param1);
					ConcertDAO.UpdateConcertData(concert_data_webAnalytics, new int[] {20, 13}, null, null);
					concert1.Save();
					instance.GetEngine().events.letsParty(concert1);
                    
                }
                if (GUI.Button(new Rect(x + w * 4, y + h * 3, w2, h2), "CONCCERT.2"))
                {
                    DAO.Event concert1 = new DAO.Event();
					concert1.Id_event = (int)EventDAO.EType.Concierto2;
					concert1.Day = instance.GetEngine().current_day;
					concert1.Name = "Pepino Concierto";
					concert1.Assisted = 0;
					concert1.Dresscode_color = 0;
                    concert1.Id_savegame = Engine.GetSavegame();
                    concert1.Cost = 0;
                    concert1.Payed = 1;
					concert1.Is_game = 0;
                    concert1.Friends_ids = "10_x_x";
                    concert1.Dresscode = 0;
					concert1.Param1 = ConcertDAO.CreateConcertData(concert1, 2, 1, 0, false);
					Concert_data concert_data_webAnalytics = ConcertDAO.GetConcertById(concert1.Param1);
					ConcertDAO.UpdateConcertData(concert_data_webAnalytics, new int[] {20, 13}, null, null);
					concert1.Save();
					instance.GetEngine().events.letsParty(concert1);

                }
                
                if (GUI.Button(new Rect(x + w * 5, y + h * 3, w2, h2), "MY.CONCERT.1"))
                {
					// ispres is added to the base value passed to CreateConcertData and is passed
					// again as its own argument. The concert gets two performers and two
					// instruments before the event is saved and started.
					int ispres = 0;
                    DAO.Event concert1 = new DAO.Event();
					concert1.Id_event = (int)EventDAO.EType.Concierto1;
					concert1.Day = instance.GetEngine().current_day;
					concert1.Name = "Pepino Concierto";
					concert1.Assisted = 0;
					concert1.Dresscode_color = 0;
                    concert1.Id_savegame = Engine.GetSavegame();
                    concert1.Cost = 0;
                    concert1.Payed = 1;
                    concert1.Friends_ids = "10_x_x";
                    concert1.Dresscode = 0;
					concert1.Is_game = 1L;
					concert1.Param1 = ConcertDAO.CreateConcertData(concert1, 2 + ispres, MusicLibraryDAO.GetRandomSong().Id, ispres, true);
					YoutuberController[] col_list = new YoutuberController[]{
						Engine.Get().youtuber,
						YoutuberDAO.GetYoutuberController(10)
					};
					DAO.Instrument_data[] inst_list = new DAO.Instrument_data[]{
						DAO.DAOExcel.Instrument_data.getByid(1), //h40
						DAO.DAOExcel.Instrument_data.getByid(10) //polybass
					};
					ConcertDAO.UpdateConcertData(ConcertDAO.GetConcertData(concert1), col_list, inst_list, null);

					concert1.Save();
					instance.GetEngine().events.letsParty(concert1);

                }
                
                if (GUI.Button(new Rect(x + w * 6, y + h * 3, w2, h2), "MY.CONCERT.2"))
                {
					int ispres = 1;
                    DAO.Event concert1 = new DAO.Event();
					concert1.Id_event = (int)EventDAO.EType.Concierto2;
					concert1.Day = instance.GetEngine().current_day;
					concert1.Name = "Pepino Concierto";
					concert1.Assisted = 0;
					concert1.Dresscode_color = 0;
                    concert1.Id_savegame = Engine.GetSavegame();
                    concert1.Cost = 0;
                    concert1.Payed = 1;
                    concert1.Friends_ids = "10_x_x";
                    concert1.Dresscode = 0;
					concert1.Is_game = 1L;
					concert1.Param1 = ConcertDAO.CreateConcertData(concert1, 2 + ispres, MusicLibraryDAO.GetRandomSong().Id, ispres, true);
					YoutuberController[] col_list = new YoutuberController[]{
						Engine.Get().youtuber,
						YoutuberDAO.GetYoutuberController(10)
					};
					DAO.Instrument_data[] inst_list = new DAO.Instrument_data[]{
						DAO.DAOExcel.Instrument_data.getByid(1), //h40
						DAO.DAOExcel.Instrument_data.getByid(10) //polybass
					};
					ConcertDAO.UpdateConcertData(ConcertDAO.GetConcertData(concert1), col_list, inst_list, null);

					concert1.Save();
					instance.GetEngine().events.letsParty(concert1);

                }
                
                if (GUI.Button(new Rect(x, y + h * 4, w2, h2), "MY.CONCERT.3"))
                {
					int ispres = 2;
                    DAO.Event concert1 = new DAO.Event();
					concert1.Id_event = (int)EventDAO.EType.Concierto3;
					concert1.Day = instance.GetEngine().current_day;
					concert1.Name = "Pepino Concierto";
					concert1.Assisted = 0;
					concert1.Dresscode_color = 0;
                    concert1.Id_savegame = Engine.GetSavegame();
                    concert1.Cost = 0;
                    concert1.Payed = 1;
                    concert1.Friends_ids = "10_x_x";
                    concert1.Dresscode = 0;
					concert1.Is_game = 1L;
					concert1.Param1 = ConcertDAO.CreateConcertData(concert1, 2 + ispres, MusicLibraryDAO.GetRandomSong().Id, ispres, true);
					YoutuberController[] col_list = new YoutuberController[]{
						Engine.Get().youtuber,
						YoutuberDAO.GetYoutuberController(10)
					};
					DAO.Instrument_data[] inst_list = new DAO.Instrument_data[]{
						DAO.DAOExcel.Instrument_data.getByid(1), //h40
						DAO.DAOExcel.Instrument_data.getByid(10) //polybass
					};
					ConcertDAO.UpdateConcertData(ConcertDAO.GetConcertData(concert1), col_list, inst_list, null);

					concert1.Save();
					instance.GetEngine().events.letsParty(concert1);

                }

                if (GUI.Button(new Rect(x + w, y + h * 4, w2, h2), "RESTAURANT.1"))
                {
                    // The return leaves OnGUI entirely for this pass, so controls after this point
                    // are not drawn during that call.
                    if (Engine.GetChannelType() != ChannelDAO.ChannelType.Cocina)
                        return;

                    DAO.Event restaurantEvent1 = new DAO.Event();
					restaurantEvent1.Id_event = (int)EventDAO.EType.Restaurante1;
                    restaurantEvent1.Id_savegame = Engine.GetSavegame();
                    restaurantEvent1.Cost = 0;
                    restaurantEvent1.Payed = 1;
                    restaurantEvent1.Friends_ids = string.Empty;
					restaurantEvent1.Day = Engine.Get().current_day + 4.0f;
                    restaurantEvent1.Dresscode = -1;
                    // Creates a challenge for the event, fills it with fixed dish data and a
                    // rival, and stores its ID in Param1 before saving and starting the event.
                    long desafioId = DesafioDAO.OrganizeDesafio(restaurantEvent1, 0, true);
                    UnityEngine.Debug.Log("ID = " + desafioId);
                    Cocina_desafio_data desafio = DesafioDAO.GetDesafioById((int)desafioId);
                    UnityEngine.Debug.Log("ID DESFIO = " + desafio.Id);
                    DesafioDAO.UpdateDesafioData(desafio, new int[]{2, -1, -1}, new int[]{3,5,4}, true, 0L);
                    DesafioCocina.m_isThereRival = true;
                    restaurantEvent1.Param1 = desafioId;
                    restaurantEvent1.Save();
                    instance.GetEngine().events.letsParty(restaurantEvent1);
                }

                if (GUI.Button(new Rect(x + w * 2, y + h * 4, w2, h2), "RESTAURANT.2"))
                {
                    if (Engine.GetChannelType() != ChannelDAO.ChannelType.Cocina)
                        return;

                    DAO.Event restaurantEvent1 = new DAO.Event();
					restaurantEvent1.Id_event = (int)EventDAO.EType.Restaurante2;
                    restaurantEvent1.Id_savegame = Engine.GetSavegame();
                    restaurantEvent1.Cost = 0;
                    restaurantEvent1.Payed = 1;
                    restaurantEvent1.Friends_ids = string.Empty;
					restaurantEvent1.Day = Engine.Get().current_day + 4.0f;
                    restaurantEvent1.Dresscode = -1;
                    long desafioId = DesafioDAO.OrganizeDesafio(restaurantEvent1, 0, true);
                    UnityEngine.Debug.Log("ID = " + desafioId);
                    Cocina_desafio_data desafio = DesafioDAO.GetDesafioById((int)desafioId);
                    UnityEngine.Debug.Log("ID DESFIO = " + desafio.Id);
                    DesafioDAO.UpdateDesafioData(desafio, new int[]{2, -1, -1}, new int[]{3,5,4}, true, 0L);
                    DesafioCocina.m_isThereRival = true;
					restaurantEvent1.Param1 = desafioId;
					restaurantEvent1.Save();
					instance.GetEngine().events.letsParty(restaurantEvent1);
                }

                if (GUI.Button(new Rect(x + w * 3, y + h * 4, w2, h2), "RESTAURANT.3"))
                {
                    if (Engine.GetChannelType() != ChannelDAO.ChannelType.Cocina)
                        return;

                    DAO.Event restaurantEvent1 = new DAO.Event();
					restaurantEvent1.Id_event = (int)EventDAO.EType.Restaurante3;
                    restaurantEvent1.Id_savegame = Engine.GetSavegame();
                    restaurantEvent1.Cost = 0;
                    restaurantEvent1.Payed = 1;
                    restaurantEvent1.Friends_ids = string.Empty;
					restaurantEvent1.Day = Engine.Get().current_day + 4.0f;
                    restaurantEvent1.Dresscode = -1;
                    long desafioId = DesafioDAO.OrganizeDesafio(restaurantEvent1, 0, true);
                    UnityEngine.Debug.Log("ID = " + desafioId);
                    Cocina_desafio_data desafio = DesafioDAO.GetDesafioById((int)desafioId);
                    UnityEngine.Debug.Log("ID DESFIO = " + desafio.Id);
                    DesafioDAO.UpdateDesafioData(desafio, new int[]{2, -1, -1}, new int[]{3,5,4}, true, 0L);
                    DesafioCocina.m_isThereRival = true;
					restaurantEvent1.Param1 = desafioId;
					restaurantEvent1.Save();
					instance.GetEngine().events.letsParty(restaurantEvent1);
                }
			}
			if(GUI.Button(new Rect(x+w*4, y+h*4, w2, h2), "CANCEL.ORDERS"))
				instance.player[0].CancelAllOrders();

			// Ranks up every talent in the tree, passing true to each call.
			if (GUI.Button (new Rect (x + w * 5, y + h * 4, w2, h2), "TALENTS")) {
				TalentTreeController tal = Engine.Get ().talentController;
				foreach (var item in tal.talentTree.talentsData) {
					tal.rankUp (item.Value.id, true);
				}
			}

			// Picks a random good friend, shows a popup with their photo, and on acceptance runs
			// the invite-party action for the main player.
			if (GUI.Button (new Rect (x + w * 6, y + h * 4, w2, h2), "INV.PARTY")) {
				YoutuberController yc = new YoutuberController();
				DAO.Friend_data f = FriendData.GetRandomGoodFriend ();
				yc.Init (YoutuberDAO.GetYoutuber ((int)f.Youtuber));
				instance.youtubeGen.GetPhoto (yc, delegate(Sprite s, UnityEngine.Object data) {
					UIController.instance.ShowGenericPopupBi(LocaleManager.getLiteral(yc.name), LocaleManager.getLiteral("_npc_proactive_" + FriendData.EFriendActions.InviteParty), s, delegate(bool ok) {
						if(ok) {
							FriendData.EFriendActions act = FriendData.EFriendActions.InviteParty;
							Engine.Get().npc.PerformAction(instance.player[0], null, act, null, f);
						}
					});
				});
			}

			// Gives a random friend AI_Talk. Any other AI is destroyed and replaced, and an
			// existing AI_Talk is just re-initialised.
			if(GUI.Button(new Rect(x, y+h*5, w2, h2), "TALK") && friends.Count != 0) {
				PlayerStateManager fr = friends[UnityEngine.Random.Range(0, friends.Count)];
				if (fr != null) {
					AI_Base ai = fr.GetComponent<AI_Base>();
					if (ai != null) {
						if (!(ai is AI_Talk)) {
							Destroy(ai);
							ai = fr.gameObject.AddComponent<AI_Talk>();
							ai.Init();
						} else {
							(ai as AI_Talk).Init();
						}
					} else {
						ai = fr.gameObject.AddComponent<AI_Talk>();
						ai.Init();
					}
				}
			}

            if (GUI.Button(new Rect(x + w, y + h * 5, w2, h2), "CARTA"))
            {
                CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 100, "CardDecoration");
            }

            if (GUI.Button(new Rect(x + w *2, y + h * 5, w2, h2), "BARCO"))
			{
				Engine.Get().events.CreateBarcoEvent(10, Engine.Get ().current_day);
			}

			if (GUI.Button(new Rect(x + w *3, y + h * 5, w2, h2), "TUTO.DECO")) {
				Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Decoracion);
			}

			if (GUI.Button (new Rect (x + w * 4, y + h * 5, w2, h2), "LIFE.OBJECTIVE" )) {
				instance.GetEngine ().lifeObjectives.CheckObjective ("obj_examen");
				instance.GetEngine ().lifeObjectives.RechargeMyData ();
				instance.GetEngine ().lifeObjectives.SetValueObjective ("obj_subscriptores", 1234567890);
				instance.GetEngine ().lifeObjectives.SetValueObjective ("obj_subscriptores", 1234567890);
				EventMessagingManager.TriggerEvent (new EventMissionRefresh ());
			}

			if(GUI.Button(new Rect(x + w*5, y + h*5, w2, h2), "AGENDA.CINE")) {
				// Creates a random cinema event 3 to 6 days ahead.
				Engine.Get().events.createEventInBD(Engine.Get().events.getRandomCinemaEvent(), instance.GetEngine().current_day + UnityEngine.Random.Range(3.0f, 6.0f), -1);
			}

			// Music channel only: stops current music and plays a newly generated song of a random
			// genre.
			if (GUI.Button(new Rect(x + w*6, y + h*5, w2, h2), "GENARAR.CANCION")) {
				if (Engine.GetChannelType () != ChannelDAO.ChannelType.Music)
					return;
				
				SoundManager.stopMusic ();
				Engine.Get ().audioCore.StopMusic ();

				string song = Engine.Get().audioCore.GenerarCancion (EnumUtil.GetOneRandom<MusicLibraryDAO.MusicSongGenre> ());

				Music_song newMusic = new DAO.Music_song ();
				newMusic.Core_data = song;

				Engine.Get().audioCore.CargarCancion (newMusic);
				Engine.Get().audioCore.PlayMusic ();
			}

			// Sets the friend with youtuber ID 2 to Engaged, creates a wedding event and agenda
			// row ten days ahead, and registers the event as incoming.
			if (GUI.Button(new Rect(x, y + h*6, w2, h2), "ENGAGE.SOMEONE")) {
				Friend_data somebody = FriendData.GetByYoutuber (2);
				somebody.Relation = (long)FriendData.EFriendRelation.Engaged;
				DAO.Event wedding = EventDAO.AddWeddingEvent ((int)somebody.Youtuber);
				Game.instance.GetEngine ().agendaDAO.InsertNewRow (
					Mathf.FloorToInt (Game.instance.GetEngine ().current_day) + 10.0f,
					Mathf.FloorToInt (Game.instance.GetEngine ().current_day),
					"event_name_wedding",
					YoutubersEnums.AgendaDAORowType.wedding,
					"");
				Game.instance.GetEngine ().events.AddIncomingEvent (wedding);
			}

			// Cooking channel only: creates and saves 200 random recipes.
			if(GUI.Button(new Rect(x + w, y + h*6, w2, h2), "GEN.200.RECEIPTS")) {
				if (Engine.GetChannelType () != ChannelDAO.ChannelType.Cocina)
					return;
				for (int i = 0; i < 200; ++i) {
					Cocina_receta newReceta = CocinaLibraryDAO.CreateRandomReceta ();
					newReceta.Save ();
				}
			}

			// Story types already used are collected first. A story qualifies if it is repeatable,
			// or not repeatable and not yet used, and its name matches the channel. One is picked
			// at random and created.
			if (GUI.Button(new Rect(x + w*2, y + h*6, w2, h2), "STORY")) {
				DAO.Storys s = new DAO.Storys ();
				s.GetAll ();
				List<long> stids = new List<long> ();
				foreach (DAO.Story item in s) {
					stids.Add (item.Type);
				}
				string getThoseStories = null;
				switch (Engine.GetChannelType ()) {
				case ChannelDAO.ChannelType.Gaming:
					getThoseStories = "MakeVideoGaming";
					break;
				case ChannelDAO.ChannelType.Music:
					getThoseStories = "MakeVideoMusic";
					break;
				case ChannelDAO.ChannelType.Cocina:
					getThoseStories = "MakeVideoCocina";
					break;
				}
				Story_datas sd = new Story_datas ();
				if (getThoseStories != null) {
					sd.FillData (o => (o.Can_repeat == 0 && !stids.Contains (o.Id) || o.Can_repeat == 1) && o.Name == getThoseStories, null, -1, false);
				}
				Story_data ss = sd [UnityEngine.Random.Range (0, sd.Count)];
				Engine.Get ().storyFactory.createStory (ss, -1);
			}

			// Sets a presentation target and starts a presentation event for the first game the
			// player does not own.
			if (GUI.Button (new Rect (x + w * 3, y + h * 6, w2, h2), "ACTES")) {
				Actes.consoleToPresent = 20;
				DAO.Event restaurantEvent1 = new DAO.Event();
				restaurantEvent1.Id_event = (int)EventDAO.EType.Presentacion;
				restaurantEvent1.Id_savegame = Engine.GetSavegame();
				restaurantEvent1.Cost = 0;
				restaurantEvent1.Day = instance.GetEngine().current_day;
				restaurantEvent1.Payed = 1;
				restaurantEvent1.Friends_ids = string.Empty;
				restaurantEvent1.Dresscode = -1;
				restaurantEvent1.Is_game = 1;
				restaurantEvent1.Param1 = GamingGameLibraryDAO.GetNotOwnedGames()[0].Id;
				instance.GetEngine().events.letsParty(restaurantEvent1);
			}

			// Each of these three buttons raises one of UpdateMoral's three values by 10.
			if (GUI.Button (new Rect (x + w * 4, y + h * 6, w2, h2), "+.CONTEXT.STATS")) {
				Channel webAnalyticsChannel = ChannelDAO.getChannel ();
				ChannelDAO.UpdateMoral (webAnalyticsChannel, 10, 0, 0);
			}

			if (GUI.Button (new Rect (x + w * 5, y + h * 6, w2, h2), "+.PUBLISH.STATS")) {
				Channel webAnalyticsChannel = ChannelDAO.getChannel ();
				ChannelDAO.UpdateMoral (webAnalyticsChannel, 0, 10, 0);
			}

			if (GUI.Button (new Rect (x + w * 6, y + h * 6, w2, h2), "+.EXPOSURE.STATS")) {
				Channel webAnalyticsChannel = ChannelDAO.getChannel ();
				ChannelDAO.UpdateMoral (webAnalyticsChannel, 0, 0, 10);
			}

			if (GUI.Button (new Rect (x, y + h*7, w2, h2), "ARROW")) {
				Game.instance.GetEngine ().unexpectedIntruders.MakeArrowAppearence ();
			}

			// Shown only in restaurant scenes; ends the running cooking challenge if one exists.
			if(Loader.ActualScene.ToString().Contains("Restaurante") && GUI.Button(new Rect(x + w, y + h*7, w2, h2), "END.DESAFIO")) {
				DesafioCocina dss = GameObject.FindObjectOfType<DesafioCocina> ();
				if (dss != null) {
					dss.Debug_EndDesafio ();
				}
			}
		}
    }
    #endregion

	/// <summary>
	/// Drops the references to loaded prefabs so they can be unloaded; SpawnMom and SpawnTechnician
	/// need cLoadNeededPlayers to run again afterwards.
	/// </summary>
	public void ReleaseLoadedPlayers() {
		prefabMom = null;
		prefabTechnician = null;
		arrow0 = null;
		arrow1 = null;
	}

	/// <summary>
	/// Loads prefabs asynchronously by scene: Casa1 loads the mom and arrow0, Casa2 loads arrow1,
	/// and any house loads the technician. Mom and technician are cleared first so scenes without
	/// them end up with null, while the arrow fields keep earlier values.
	/// </summary>
	public System.Collections.IEnumerator cLoadNeededPlayers() {
		prefabMom = null;
		prefabTechnician = null;
		if (Loader.ActualScene == Loader.Escenario.Casa1) {
			ResourceRequest asset = Resources.LoadAsync("Prefabs/Player_final_mom");
			yield return asset;
			prefabMom = asset.asset as GameObject;

			asset = Resources.LoadAsync("Prefabs/ArrowAnimationHabitacion0");
			yield return asset;
			arrow0 = asset.asset;
		}
		if (Loader.ActualScene == Loader.Escenario.Casa2) {
			ResourceRequest asset = Resources.LoadAsync("Prefabs/ArrowAnimationHabitacion1");
			yield return asset;
			arrow1 = asset.asset;
		}
		if (Loader.IsInHouse()) {
			ResourceRequest asset = Resources.LoadAsync("Prefabs/Player_final_technician");
			yield return asset;
			prefabTechnician = asset.asset as GameObject;
		}
	}

	/// <summary>
	/// Called with the new or reused character once a spawn coroutine has set it up.
	/// </summary>
	public delegate void OnPlayerSpawned(PlayerStateManager m);

	/// <summary>
	/// Receives the data given to EnablePositionObjectChooser, a boxed zone number, when the player
	/// picks a ghost position.
	/// </summary>
	public delegate void OnPositionChose(object data);

	/// <summary>
	/// Dispatches spawning. Without a youtuber, and with no AI or an AI outside the special set
	/// (AI_Mom, AI_MomInHouse, AI_Arrow, AI_Technician, AI_Xaxa), it spawns the user's character.
	/// With a youtuber and such an AI it reuses a character already on the scene or spawns a new
	/// one. Mom types go to SpawnMom and AI_Technician to SpawnTechnician. Example: youtuber data
	/// with AI_Party reuses or spawns a guest.
	/// </summary>
	public IEnumerator SpawnPlayer(DAO.Youtuber youtuber = null, System.Type ai = null, int dresscode = -1, int dresscode_color = -1, OnPlayerSpawned _callback = null) {
		if (youtuber == null && (ai == null || (ai != typeof(AI_Mom) && ai != typeof(AI_MomInHouse) && ai != typeof(AI_Arrow) && ai != typeof(AI_Technician) && ai != typeof(AI_Xaxa)))) {
			yield return SpawnUserPlayer(_callback, dresscode, dresscode_color);
		} else if (ai == null || (ai != typeof(AI_Mom) && ai != typeof(AI_MomInHouse) && ai != typeof(AI_Arrow) && ai != typeof(AI_Technician) && ai != typeof(AI_Xaxa))) {
			bool friendOnScene = false;
			PlayerStateManager sceneFriend = null;
			// Looks for the youtuber among friends, skipping the main youtuber, then among main
			// players. A main player found this way is reactivated and reused.
			foreach (PlayerStateManager pm in friends) {
				if (pm == null || pm.youtuber == null || pm.youtuber.GetID() == Engine.Get().youtuber.GetID()) {
					continue;
				}
				if (pm.youtuber.GetID() == youtuber.Id) {
					sceneFriend = pm;
					friendOnScene = true;
					break;
				}
			}
			if (instance.player != null && instance.IsInPlayers((int)youtuber.Id)) {
				sceneFriend = instance.GetPlayerFromId(youtuber.Id);
				sceneFriend.gameObject.SetActive(true);
				friendOnScene = true;
			}
			if (!friendOnScene) {
				yield return SpawnOtherYoutuber(youtuber, ai, dresscode, dresscode_color, _callback);
			} else {
				if (sceneFriend != null) {
					// a friend on scene, we need to make it to do something
					AI_Base o = sceneFriend.gameObject.GetComponent<AI_Base>();
					if (o is AI_Talk && (o as AI_Talk).isNarrativa) {
						// dont modify it! It is saved with narrativa
					} else {
						if (o != null) {
							Destroy(o);
						}
						// The reused character gets the requested AI in place of its old one, and
						// collaborators are told which youtuber they control.
						AI_Base r = sceneFriend.gameObject.AddComponent(ai) as AI_Base;
						r.Init();
						if (r is AI_Colaborator) {
							(r as AI_Colaborator).colaborator = sceneFriend.youtuber;
						}
					}

					if (_callback != null)
						_callback(sceneFriend);
				}
			}
		} else if (ai == typeof(AI_Mom) || ai == typeof(AI_MomInHouse)) {
			yield return SpawnMom(ai, _callback);
		} else if (ai == typeof(AI_Technician)) {
			yield return SpawnTechnician(_callback);
		} else {
			throw new NotImplementedException("Cacha not yet implemented!");
		}
	}

	/// <summary>
	/// Spawns the mom only in Casa1, with her prefab loaded and a TDoor present. The NavMeshAgent
	/// is disabled while the character is placed at the door and re-enabled before Initialize. Only
	/// AI_Mom starts by entering the house with the intruder behaviour; AI_MomInHouse is just
	/// initialised.
	/// </summary>
	private System.Collections.IEnumerator SpawnMom(System.Type ai_type, OnPlayerSpawned _callback = null) {
		if (Loader.ActualScene != Loader.Escenario.Casa1) {
			yield break;
		}

		if (prefabMom == null) {
			yield break;
		}

		TDoor door = Game.instance.tObjects.Find(o => (o is TDoor)) as TDoor;
		if (door == null) {
			yield break;
		}
		GameObject npc = GameObject.Instantiate(prefabMom, door.trEndPosition.position, door.trEndPosition.rotation) as GameObject;
		npc.name = "Youtuber_MOM";
		UnityEngine.AI.NavMeshAgent agent = npc.GetComponent<UnityEngine.AI.NavMeshAgent>();
		agent.enabled = false;
		PlayerStateManager pmanager = npc.GetComponent<PlayerStateManager>();
		pmanager.uiBubble.enabled = false;
		pmanager.chrMoveto.GetAgent().Warp(door.trEndPosition.position);
		agent.enabled = true;
		pmanager.Initialize(-1);
		pmanager.isMom = true;
		pmanager.isFriend = true;
		pmanager.uiBubble.enabled = true;

		momReference = pmanager;

		AI_Base newComponent = npc.AddComponent(ai_type) as AI_Base;
		if (newComponent is AI_Mom) {
			pmanager.ChangeState(EPlayerStates.PS_EnterHouse);
			(newComponent as AI_Mom).SetTodo(instance.GetEngine().unexpectedIntruders.momBehaviour);
		}
		newComponent.Init();
		pmanager.currentAI = newComponent;

        if(_callback != null)
            _callback(pmanager);
	}

	/// <summary>
	/// Places the technician at the door like SpawnMom, but adds it to friends and points its AI at
	/// the computer stored in the intruder state. A TDoor and the technician prefab must exist,
	/// since neither is checked.
	/// </summary>
	private IEnumerator SpawnTechnician(OnPlayerSpawned _callback = null) {
		TDoor door = Game.instance.tObjects.Find(o => (o is TDoor)) as TDoor;
		GameObject npc = GameObject.Instantiate(prefabTechnician, door.trEndPosition.position, door.trEndPosition.rotation) as GameObject;
		npc.name = "Youtuber_Technician";
		UnityEngine.AI.NavMeshAgent agent = npc.GetComponent<UnityEngine.AI.NavMeshAgent>();
		agent.enabled = false;
		PlayerStateManager pmanager = npc.GetComponent<PlayerStateManager>();
		pmanager.uiBubble.enabled = false;
		pmanager.chrMoveto.GetAgent().Warp(door.trEndPosition.position);
		agent.enabled = true;
		pmanager.Initialize(-1);
		pmanager.isTechnician = true;
		pmanager.isFriend = true;

		friends.Add(pmanager);
		pmanager.ChangeState(EPlayerStates.PS_EnterHouse);

		AI_Base newComponent = npc.AddComponent(typeof(AI_Technician)) as AI_Base;
		(newComponent as AI_Technician).SetObj(Engine.Get().unexpectedIntruders.tObject as TComputer);
		newComponent.Init();
		pmanager.currentAI = newComponent;

		if (_callback != null)
			_callback(pmanager);
		yield break;
	}

	/// <summary>
	/// Returns a copy of the avatar with one fixed torso and sex-specific fixed legs, leaving the
	/// original untouched. The matching cloth items must exist, since the Find results are used
	/// without a null check.
	/// </summary>
	public AvatarData GetOldAvatar(AvatarData originalAvatar) {
		AvatarData newAvatar = originalAvatar.GetCopy ();
		Cloth_item torsoPiece = ClothDAO.GetCloth (CustomizerDAO.ClothType.torso).Find (c => c.Model == 12 && c.Variation == 0 && c.Color == 0);
		newAvatar.SetPiece (CustomizerDAO.ClothType.torso, (int)torsoPiece.Model);
		newAvatar.SetVariation (CustomizerDAO.ClothType.torso, (int)torsoPiece.Variation);
		newAvatar.SetColor (CustomizerDAO.ClothType.torso, (int)torsoPiece.Color);

		Cloth_item legPiece;

		if (newAvatar.sex == AvatarData.ESex.Male) {
			legPiece = ClothDAO.GetCloth (CustomizerDAO.ClothType.legs).Find (c => c.Model == 0 && c.Variation == 0 && c.Color == 0 && c.Sex == 0);
		} else {
			legPiece = ClothDAO.GetCloth (CustomizerDAO.ClothType.legs).Find (c => c.Model == 0 && c.Variation == 2 && c.Color == 0 && c.Sex == 1);
		}

		newAvatar.SetPiece (CustomizerDAO.ClothType.legs, (int)legPiece.Model);
		newAvatar.SetVariation (CustomizerDAO.ClothType.legs, (int)legPiece.Variation);
		newAvatar.SetColor (CustomizerDAO.ClothType.legs, (int)legPiece.Color);

		return newAvatar;
	}

	/// <summary>
	/// Works on a copy. A random torso is chosen for the dresscode, color and sex. When that torso
	/// is a provided item, its own dresscode color is used for legs and shoes so they match it.
	/// Slots with no candidates keep their current piece.
	/// </summary>
	public AvatarData GetNewAvatarFromDresscodes(AvatarData originalAvatar, int dresscode, int dresscode_color) {
		AvatarData newAvatar = originalAvatar.GetCopy ();

		List<Cloth_item> possibles = ClothDAO.GetCloth(CustomizerDAO.ClothType.torso,dresscode,dresscode_color,(int)newAvatar.sex);
		Cloth_item torsoPiece = SetRandomPiece (newAvatar, CustomizerDAO.ClothType.torso, possibles);
		if (torsoPiece != null && torsoPiece.Dresscode == (long)YoutubersEnums.EDressCode.Itemprovisto) {
			dresscode_color = (int)torsoPiece.Dresscode_color;
		}

		possibles = ClothDAO.GetCloth (CustomizerDAO.ClothType.legs, dresscode, dresscode_color, (int)newAvatar.sex);
		SetRandomPiece (newAvatar, CustomizerDAO.ClothType.legs, possibles);

		possibles = ClothDAO.GetCloth (CustomizerDAO.ClothType.shoes, dresscode, dresscode_color, (int)newAvatar.sex);
		SetRandomPiece (newAvatar, CustomizerDAO.ClothType.shoes, possibles);

		return newAvatar;
	}

	/// <summary>
	/// Creates an NPC below the scene at y -100 with its agent off, then warps it to the door's end
	/// point or the entrance position. Its avatar is dressed for the dresscode, with the chef code
	/// and color giving cooking clothes. It is initialised, added to friends, sent to enter the
	/// house when a door exists, and given the requested AI if any.
	/// </summary>
	private IEnumerator SpawnOtherYoutuber(DAO.Youtuber youtuber, System.Type ai_type, int dresscode = -1, int dresscode_color = -1, OnPlayerSpawned _callback = null) {
		GameObject npc = GameObject.Instantiate(prefabPlayer, new Vector3(0, -100, 0), Quaternion.identity) as GameObject;
		npc.name = "Youtuber_" + youtuber.Name;
		UnityEngine.AI.NavMeshAgent agent = npc.GetComponent<UnityEngine.AI.NavMeshAgent>();
		agent.enabled = false;
		npc.transform.position = new Vector3(0, -100, 0);
		PlayerStateManager pmanager = npc.GetComponent<PlayerStateManager>();
		TDoor door = Game.instance.tObjects.Find(o => (o is TDoor)) as TDoor;
		if (door != null && door.trEndPosition != null) {
			pmanager.chrMoveto.GetAgent().Warp(door.trEndPosition.position);
		} else if (actionPositions != null && actionPositions.trDoorEntrance) {
			pmanager.chrMoveto.GetAgent().Warp(actionPositions.trDoorEntrance.position);
		}
		pmanager.uiBubble.enabled = false;
		YoutuberController yc = YoutuberDAO.GetYoutuberController ((int)youtuber.Id);
		AvatarData avatar = yc.avatar.GetCopy ();
		if (dresscode == (int)YoutubersEnums.EDressCode.Chef && dresscode_color == (int)YoutubersEnums.DressCodeColor.Chef) {
			avatar.SetRopaDeCocina ();
		} else if (dresscode != -1) {
			avatar = GetNewAvatarFromDresscodes (avatar, dresscode, dresscode_color);
		}
		pmanager.customizer.Customize (avatar, null, true);
		agent.enabled = true;
		pmanager.Initialize((int)youtuber.Id);
		pmanager.isFriend = true;

		pmanager.uiBubble.enabled = true;
		friends.Add(pmanager);
		if (door != null) {
			pmanager.ChangeState(EPlayerStates.PS_EnterHouse);
		}
		if (ai_type != null) {
			AI_Base newComponent = npc.AddComponent(ai_type) as AI_Base;
			newComponent.Init();
			if (newComponent is AI_Colaborator) {
				(newComponent as AI_Colaborator).colaborator = pmanager.youtuber;
			}
			pmanager.currentAI = newComponent;
		}
        if (_callback != null)
            _callback(pmanager);
		yield break;
	}

	/// <summary>
	/// Replaces player with a fresh one-element array holding the user's character. Without a
	/// starting transform it uses the PlayerSpawn marked as main; if none exists nothing is
	/// spawned, yet the callback still runs with the old player[0]. Customization finishes as a
	/// coroutine before Initialize.
	/// </summary>
	private IEnumerator SpawnUserPlayer(OnPlayerSpawned _callback = null, int dresscode = -1, int dresscode_color = -1) {
		if (actionPositions == null || actionPositions.trStartingPlayer == null) {
			PlayerSpawn spawn = spawns.Find(obj => obj.isMainPlayer);
			if (spawn != null) {
				GameObject newPlayer = GameObject.Instantiate(prefabPlayer, spawn.transform.position, spawn.transform.rotation) as GameObject;
				newPlayer.name = "Youtuber_" + engine.youtuber.name;
				PlayerStateManager pm = newPlayer.GetComponent<PlayerStateManager>();
				this.player = new PlayerStateManager[1];
				this.player[0] = pm;
				AvatarData newAvatar = Engine.Get().youtuber.avatar.GetCopy();

				if (dresscode == (int)YoutubersEnums.EDressCode.Chef && dresscode_color == (int)YoutubersEnums.DressCodeColor.Chef) {
					newAvatar.SetRopaDeCocina();
				} else if (dresscode != -1) {
					newAvatar = GetNewAvatarFromDresscodes(newAvatar, dresscode, dresscode_color);
				}

				yield return StartCoroutine(this.player[0].customizer.cCustomize(newAvatar, null, true, false));
				pm.chrMoveto.GetAgent().Warp(spawn.transform.position);
				this.player[0].Initialize(engine.youtuber.GetID());
			}
		} else {
			GameObject newPlayer = GameObject.Instantiate(prefabPlayer, actionPositions.trStartingPlayer.position, actionPositions.trStartingPlayer.rotation) as GameObject;
			newPlayer.name = "Youtuber_" + engine.youtuber.name;
			PlayerStateManager pm = newPlayer.GetComponent<PlayerStateManager>();
			this.player = new PlayerStateManager[1];
			this.player[0] = pm;
			AvatarData newAvatar = Engine.Get().youtuber.avatar.GetCopy();

			if (dresscode == (int)YoutubersEnums.EDressCode.Chef && dresscode_color == (int)YoutubersEnums.DressCodeColor.Chef) {
				newAvatar.SetRopaDeCocina();
			} else if (dresscode != -1) {
				newAvatar = GetNewAvatarFromDresscodes(newAvatar, dresscode, dresscode_color);
			}

			yield return StartCoroutine(this.player[0].customizer.cCustomize(newAvatar, null, true, false));
			this.player[0].Initialize(engine.youtuber.GetID());
		}
		if (_callback != null)
			_callback(player[0]);
	}

	/// <summary>
	/// Public overload that spawns an NPC at a PlayerSpawn. A spawner with overrideDresscode
	/// replaces both dresscode arguments. The avatar always goes through
	/// GetNewAvatarFromDresscodes, and the spawner positions and configures the character instead
	/// of sending it to enter the house.
	/// </summary>
	public IEnumerator SpawnOtherYoutuber(DAO.Youtuber youtuber, PlayerSpawn spawner, int dresscode = -1, int dresscode_color = -1, OnPlayerSpawned _callback = null) {
		if (spawner != null && spawner.overrideDresscode) {
			dresscode = (int)spawner.dresscode;
			dresscode_color = (int)spawner.color;
		}
		GameObject npc = GameObject.Instantiate(prefabPlayer, new Vector3(0, -100, 0), Quaternion.identity) as GameObject;
		npc.name = "Youtuber_" + youtuber.Name;
		UnityEngine.AI.NavMeshAgent agent = npc.GetComponent<UnityEngine.AI.NavMeshAgent>();
		agent.enabled = false;
		npc.transform.position = new Vector3(0, -100, 0);
		PlayerStateManager pmanager = npc.GetComponent<PlayerStateManager>();
		pmanager.uiBubble.enabled = false;

		AvatarData av = YoutuberDAO.GetYoutuberController ((int)youtuber.Id).avatar;
		AvatarData newAvatar = GetNewAvatarFromDresscodes (av, dresscode, dresscode_color);
		pmanager.customizer.Customize (newAvatar, null);
		agent.enabled = true;
		pmanager.Initialize((int)youtuber.Id);
		pmanager.isFriend = true;

		pmanager.uiBubble.enabled = true;
		friends.Add(pmanager);
		if (spawner != null) {
			pmanager.chrMoveto.GetAgent().Warp(spawner.transform.position);
			pmanager.transform.rotation = spawner.transform.rotation;
			spawner.SetupPlayer(pmanager);
		}

        if (_callback != null)
            _callback(pmanager);
		yield break;
	}

	/// <summary>
	/// Returns null and changes nothing when there are no candidates. Null entries are dropped,
	/// then one piece is chosen uniformly, since Random.Range with int arguments excludes the upper
	/// bound, and its model, variation and color are applied to the avatar.
	/// </summary>
	private Cloth_item SetRandomPiece(AvatarData a, CustomizerDAO.ClothType type, List<Cloth_item> possibles) {
		if (possibles == null || possibles.Count == 0) {
			return null;
		}
		possibles = possibles.FindAll(p => !(p == null));
		Cloth_item webAnalyticspiece = possibles [UnityEngine.Random.Range (0, possibles.Count)];
		a.SetPiece (type, (int)webAnalyticspiece.Model);
		a.SetVariation (type, (int)webAnalyticspiece.Variation);
		a.SetColor (type, (int)webAnalyticspiece.Color);
		return webAnalyticspiece;
	}

}
