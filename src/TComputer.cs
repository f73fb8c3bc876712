/*
 * Models one in-game computer station and its parts: whether it is assembled, how its health wears
 * down, and what its click menu offers. UpdateIsComplete caches whether every required part is
 * active. MyUpdate then drives UpdateBase each frame, which initializes health once from the
 * owned-technology record, shows smoke by health band and drains health while the user records a
 * video. Health lives in the engine's techHealth dictionary under GetUniqueID, so every read and
 * write goes through that key. ClickedObject builds the circular menu, and OnActionClicked
 * receives the chosen code, which must match the numbers used when building it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class TComputer : TGenericConsole
{

     #region public_vars
    [Header("TComputer")]
	public bool canBreak;
    /// <summary>
    /// Set when health drops under 5 (or under 2 on click) and cleared by stopSmoke once health is
    /// back at 40 or more.
    /// </summary>
    public bool isDead;
	/// <summary>
	/// Remaining lifetime that scales how fast health falls; it shrinks by 0.4 per unit of engine
	/// delta time inside GetDecreaseHealthRate.
	/// </summary>
	protected float lifeTime;
	protected int hpFactor = 500;
    public static int startingLifetime = 30;
    /// <summary>
    /// Id of the owned-technology record read by initHealthStatus; saveNewHealthStatus saves only
    /// while the current active record still has this id.
    /// </summary>
    private long idTech;


    #endregion

    /// <summary>
    /// While true, UpdateBase does not start smoke; set by forceStopSmoke and cleared by
    /// recoverSmokeState.
    /// </summary>
    private bool overridingSmoke = false;
    private bool hasGame;
    /// <summary>
    /// Smoke band currently shown: 1 for health under 5, 2 for 5 to 15, 3 for 15 to 40, -1 for
    /// none. It changes only when the matching particles actually start, so a band that was skipped
    /// is retried on later frames.
    /// </summary>
    private int smokeShownLevel = -1;

	/// <summary>
	/// Makes the broken popup appear once per fall below 5; it is re-armed when health passes
	/// through the 15 to 40 band.
	/// </summary>
	private bool hasToShowPopupBroken = true;

	private bool healthInitialized;

	protected DAO.Technology_item computerPartItem;

	private List<TComputerPart> parts;

	private Collider myCollider;

	public ParticleSystem smoke1;
	public ParticleSystem smoke2;
	public ParticleSystem smoke3;

	public Transform trStartRepair;
	public Transform trStartShot;

	public Transform endCameraCreativityTransform;
	public Camera creativityCamera;

	public Animator animatorTaburete;

    ObjectsLoaderComputer myObjectLoader;

	public CameraWebCamRealtimeRT cameraWebcamRT;

	bool IAmcomplete;

	public TComputer () : base () {
	}

    public override void Start()
    {
        base.Start();
        hasUpdate = true;

        hasGame = Game.instance != null;
		myObjectLoader = GetComponent<ObjectsLoaderComputer>();

		// Groups are zero-based here, so group 0 is shown as "PC 1".
		literalName = "PC " + (group+1);

		myCollider = GetComponent<Collider>();

		if(animatorTaburete != null) animatorTaburete.gameObject.SetActive(false);

		Game.eventLoadingCompleted += Game_eventLoadingCompleted;
    }

	/// <summary>
	/// Searches inactive children too, then requires, for each of TMonitor, TMouse, TWebcam,
	/// TMicro, TKeyboard and TCase, a part whose own GameObject is activeSelf. IsComplete only
	/// returns the value cached by the most recent call, so this must be called again whenever
	/// parts are shown or hidden.
	/// </summary>
	public void UpdateIsComplete() {

		parts = new List<TComputerPart>(this.gameObject.GetComponentsInChildren<TComputerPart>(true));
		if(parts == null) IAmcomplete = false;

		bool monitor = parts.Find(o => o is TMonitor && o.gameObject.activeSelf) != null;
		bool raton = parts.Find(o => o is TMouse && o.gameObject.activeSelf) != null;
		bool webcam = parts.Find(o => o is TWebcam && o.gameObject.activeSelf) != null;
		bool micro = parts.Find(o => o is TMicro && o.gameObject.activeSelf) != null;
		bool keyboard = parts.Find(o => o is TKeyboard && o.gameObject.activeSelf) != null;
		bool caja = parts.Find(o => o is TCase && o.gameObject.activeSelf) != null;

		IAmcomplete = monitor && raton && webcam && micro && keyboard && caja;
	}

	void Game_eventLoadingCompleted ()
	{
		UISpawner.RemoveMenu(-1);
	}

	public override CameraWebCamRealtimeRT GetCameraWebcamController()
	{
		return cameraWebcamRT;
	}

	public bool IsComplete () { return IAmcomplete; }

	/// <summary>
	/// Computer ids are zero or negative: group 2 gives "-2", which is -2, and group 0 gives "-0",
	/// which parses as 0. A negative group would yield a string starting with two minus signs,
	/// which int.Parse does not accept.
	/// </summary>
	public override int GetUniqueID()
    {
        return int.Parse("-" + group.ToString());
    }
	/// <summary>
	/// The menu is not opened on the computer the technician intruder is working on. The numeric
	/// codes added below (123 shop, 3 info, 4 upgrade, 1 replace, 0 repair, 2 new video, 5 continue
	/// video) are the ones OnActionClicked switches on.
	/// </summary>
	public override void ClickedObject(Vector3 world)
    {
        if (Engine.Get().unexpectedIntruders.currentIntruder == (int)UnexpectedIntruders.INTRUDER_ID.TECHNICIAN) {
            TComputer ordenador = (TComputer) Engine.Get().unexpectedIntruders.tObject;

            if (ordenador != null && ordenador.gameObject.GetInstanceID() == gameObject.GetInstanceID()) {
                return;
            }
        }

        base.ClickedObject(world);
        if (!canDoClick) return;

		List<UICircularMenu.MenuData> actions = new List<UICircularMenu.MenuData>();

        bool repairEnabled = false;
        bool replaceEnabled = false;
        // The health and lifetime checks run only once initHealthStatus has registered this id;
        // GetHealth would otherwise look up a missing key.
        if (Game.instance.GetEngine().techHealth.objects.ContainsKey(GetUniqueID()))
        {
            // During the repair tutorial step, health above 50 is lowered to 30, so there is
            // something to repair and the repair entry is always offered.
            if (Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Reparar))
            {
                if (GetHealth() > 50)
                {
                    SetHealth(30f);
                }
                repairEnabled = true;
            }

            // A nearly spent lifetime offers replacement instead of repair; the repair entry
            // otherwise appears only when health is under 40.
            if (lifeTime < 10 && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Reparar))
            {
                replaceEnabled = true;
            }
            else if (GetHealth() < 40)
                repairEnabled = true;

            if (GetHealth () < 2) {
				isDead = true;
			}
		}

		if (!Engine.Get().tutorial.istutorialActive || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.AbreTienda))
			actions.Add(new UICircularMenu.MenuData( LocaleManager.getLiteral("OA_Shop"), 123, true ));

		// Multiplier applied to every price shown here: 1 plus the perk value, so a perk of 0.25
		// turns a repair cost of 20 into 25.
		float disccount = 1 + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);

		
		if (!Engine.Get().tutorial.istutorialActive || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Reparar) || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Reparar2))
			actions.Add(new UICircularMenu.MenuData( LocaleManager.getLiteral("_info"), 3 ));

		if (!Engine.Get().tutorial.istutorialActive || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.MejorarPC))
		{
			if (Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.TechShop))
			{
				actions.Add(new UICircularMenu.MenuData( LocaleManager.getLiteral("update_pc"), 4 ));
			}
		}
		
		if(!Engine.Get().tutorial.istutorialActive)
        {
            if (replaceEnabled)
            {
                this.loadPrice();
                // The third argument is whether current money covers the discounted price; price
                // is reloaded first so the label shows the current value.
                actions.Add(new UICircularMenu.MenuData( LocaleManager.getLiteral("replace") + " (" + LocaleManager.formatMoney(this.price * disccount, 0) + ")", 1, (Game.instance.GetEngine().Money  >= price * disccount) ));
            }

            if(repairEnabled)
            {
                // Repair is offered only when no friend is a technician and the one-time
                // technician flag is off. A free repair is always listed; a paid one is hidden
                // while the player has a party, study or outside-video order queued.
                if(Game.instance.friends.Find((PlayerStateManager f) => {
                    return f.isTechnician;
                }
                ) == null && !Engine.Get().unexpectedIntruders.oneTimeTechnician)
                {
                    if(freeRepair()) {
                        actions.Add(new UICircularMenu.MenuData( LocaleManager.getLiteral("repair"), 0, true ));
                    } else if(!Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_GoParty) 
							&& !Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_Study) 
							&& !Game.instance.player[0].IsOrderEnqueued(EOrderActions.OA_VideoOutside))
					{
						actions.Add(new UICircularMenu.MenuData( LocaleManager.getLiteral("repair") + " (" + LocaleManager.formatMoney(20 * disccount, 0) + ")", 0, (Game.instance.GetEngine().Money  >= 20 * disccount) ));
                    }
                }
            }

            // Each of the three channel checks can add its own entry. Code 2 starts a new video
            // when no manual video is in progress; code 5 continues the working video when no
            // create-video order is already queued.
            if(ChannelDAO.getChannel (ChannelDAO.ChannelType.Gaming) != null && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador)) {
				VideoMaker tempVideo = Engine.Get().GetMyYoutuberWorkingVideo();

				if (!Engine.Get().IsManualVideoInProgress())
				{
	                actions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("create_video_gaming"), 2));
				}
				else if(tempVideo != null && !Game.instance.player[0].IsOrderEnqueued (EOrderActions.OA_CreateVideo))
				{
					actions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("continue_video"), 5));
				}
            }

			if(ChannelDAO.getChannel (ChannelDAO.ChannelType.Music) != null && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador)) {
				VideoMaker tempVideo = Engine.Get().GetMyYoutuberWorkingVideo();

				if (!Engine.Get().IsManualVideoInProgress())
				{
					actions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("create_video_music"), 2));
				}
				else if(tempVideo != null && !Game.instance.player[0].IsOrderEnqueued (EOrderActions.OA_CreateVideo))
				{
					actions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("continue_video"), 5));
				}
			}

			if(ChannelDAO.getChannel (ChannelDAO.ChannelType.Cocina) != null && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador)) {
				VideoMaker tempVideo = Engine.Get().GetMyYoutuberWorkingVideo();

				if (!Engine.Get().IsManualVideoInProgress())
				{
					actions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("create_video_cocina"), 2));
				}
				else if(tempVideo != null && !Game.instance.player[0].IsOrderEnqueued (EOrderActions.OA_CreateVideo))
				{
					actions.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("continue_video"), 5));
				}
			}
        }

        UISpawner.CreateMenu(world, actions.ToArray(), this.OnActionClicked, this);
	}
		
	/// <summary>
	/// No outline is shown while clicking is disabled or while the technician intruder is working
	/// on this computer.
	/// </summary>
	public override bool CheckOutline()
	{
        if (Engine.Get() == null || !canDoClick) return false;
        if (Engine.Get().unexpectedIntruders.currentIntruder == (int)UnexpectedIntruders.INTRUDER_ID.TECHNICIAN) {
			TComputer ordenador = (TComputer) Engine.Get().unexpectedIntruders.tObject;

            if (ordenador != null && ordenador.gameObject.GetInstanceID() == gameObject.GetInstanceID()) {
		        return false;
            }
		}

		if (!canDoClick) return false;
		
		return true;
	}


	public override void MyUpdate()
    {
		
		base.MyUpdate();


        if (Game.instance == null || Game.instance.loading) return;

		// Wear and smoke are processed only for a fully assembled computer.
		if (IsComplete()) UpdateBase();

        // The collider is enabled only when the computer is complete and on the active floor, or
        // when there is no floor loader; this keeps clicks off incomplete or off-floor computers.
        if(myObjectLoader == null || Game.instance.currentActiveFloor == myObjectLoader.floor) {
            if (IsComplete()) {
                if (!myCollider.enabled) myCollider.enabled = true;
            } else {
                if (myCollider.enabled) myCollider.enabled = false;
            }
        } else {
            if (myCollider.enabled) myCollider.enabled = false;
        }


	}

	/// <summary>
	/// Closing the menu returns -1; every other code runs the branch with the same number.
	/// </summary>
	void OnActionClicked(int index)
    {
        this.NotClickedObject();

        if (index == -1) return;

		if (index == 123) {
			UIWebShopScreen.directOpenStore =  UIWebShopScreen.StoreType.Main;
		
			Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0], this));

            // Clears the tutorial outline on the computer in this group, which is found again in
            // the global object list.
            TComputer computer = (TComputer) Game.instance.tObjects.Find((TObject item) => {
                return (item is TComputer && ((TComputer)item).group == group);
            });
            if (computer != null) {
                OutlineObject outLine = computer.GetComponent<OutlineObject>();
                outLine.DisableTutorialOutline();
            }
		}

		if (index == 0)
        {
            // Decided before charging, because freeRepair reads the current health and course
            // state.
            bool isFreeRepair = freeRepair();

            float disccount = 1 + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
            if (!Game.instance.GetEngine().tutorial.istutorialActive && !isFreeRepair) {
				// Outside the tutorial, a paid repair costs 20 times the discount factor, cut to
				// an int: a factor of 1.13 gives 22.6, which is charged as 22. If the money cannot
				// be spent, a popup is shown and nothing else happens.
				if (!Game.instance.GetEngine().SpendMoney((int) (20 * disccount))) {
		            UIController.instance.ShowGenericPopupHomoYoutuber( LocaleManager.getLiteral("_no_money_repair_title"),
                                                                    LocaleManager.getLiteral("_no_money_repair_desc" ),
                                                                    Narrativa.GetYoutuberController(), null, 0, false);
					return;
		        }
			}

            // A free repair sends the player to trStartRepair and counts mission progress; a paid
            // repair calls a technician instead.
            if (isFreeRepair) {
                Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Repair, Game.instance.player[0], this, trStartRepair.position));

                Engine.Get().missions.SetProgressByObjective("mis_repair_pc", 1);
            } else {
                Game.instance.GetEngine().unexpectedIntruders.MakeTechnicianAppearence(this);
            }
		}

        if (index == 1)
        {
            Replace();
        }

		if (index == 2)
		{
			// Records which computer the video is being made on before the player is sent to the
			// games collection.
			UIController.instance.pc_group_selected = GetGroup();
			
			UIGamesCollection.MultiplayerGamePending = false;

            Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Collection, Game.instance.player[0], Game.instance.tObjects.Find((TObject o) => {
				return o is TCollectionGames;
			}), Engine.Get().youtuberSelected));
		}

		if(index == 3)
		{
			OpenInfoMenu();
			Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Reparar);
		}

		if (index == 4) {
			UIWebShopScreen.directOpenStore =  UIWebShopScreen.StoreType.Technology;	
			Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0], this));

            TComputer computer = (TComputer) Game.instance.tObjects.Find((TObject item) => {
                return (item is TComputer);
            });
            OutlineObject outLine = computer.GetComponent<OutlineObject>();
            outLine.DisableTutorialOutline();
			Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.MejorarPC);
		}

		if (index == 5) {
			UIController.instance.pc_group_selected = GetGroup();
			Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_CreateVideo, Game.instance.player[0]));
		}
	}


	void OpenInfoMenu()
	{
		UIInfoPC popup = (UIInfoPC)UIController.instance.GetScreen(UIController.EPopup.InfoPC);
		popup.groupPC = this.GetGroup();
		UIController.instance.ShowScreen( UIController.EPopup.InfoPC, null);
	}

    public float GetComputerHealthRate()
    {
        return GetDecreaseHealthRate();
    }

	/// <summary>
	/// Called each frame from MyUpdate. It does nothing while loading, for unbreakable computers or
	/// for incomplete ones, and it initializes health lazily on the first call that passes those
	/// checks. The bands are checked from lowest health upward, and each band touches particles and
	/// sound only when it is entered.
	/// </summary>
	public void UpdateBase()
    {
		if(!hasGame || Game.instance.loading)
			return;

		if(!canBreak) return;

		if(this != null && !IsComplete()) return;

		if(!healthInitialized) {
			initHealthStatus();

			healthInitialized = true;

		}


		if(GetHealth() < 5) {
            isDead = true;

            if(smokeShownLevel != 1) {

                // Smoke starts only when not overridden and the active floor is at or below this
                // computer's floor.
                if(!overridingSmoke && (myObjectLoader == null || Game.instance.currentActiveFloor <= myObjectLoader.floor))
                {
                    smoke1.Play();
                    smoke2.Stop(true);
                    smoke3.Stop(true);

                    SoundManager.playSound ("pc_xispes", this.transform.position);

                    smokeShownLevel = 1;
                }
                // The broken popup appears only if the repair post-tutorial did not start, and
                // only once until hasToShowPopupBroken is re-armed.
                if(Game.instance != null && Game.instance.GetEngine() != null && this != null && !Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Reparar) && hasToShowPopupBroken){
					hasToShowPopupBroken = false;
					UIController.instance.ShowGenericPopupHomoYoutuber( LocaleManager.getLiteral("_ordenador_roto_title"),
																	LocaleManager.getLiteral("_ordenador_roto_desc" ),
																	Narrativa.GetYoutuberController(), null, 0, false);

				}
            }
        }
        else if(GetHealth() < 15 && GetHealth() >= 5)
        {
            if(smokeShownLevel != 2)
            {

                if(!overridingSmoke && (myObjectLoader == null || Game.instance.currentActiveFloor <= myObjectLoader.floor))
                {
                    smoke1.Stop(true);
                    smoke2.Play();
                    smoke3.Stop(true);

                    SoundManager.playSound ("pc_xispes", this.transform.position);

                    smokeShownLevel = 2;
                }

                if (Game.instance != null && Game.instance.GetEngine () != null && this != null){
					Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Reparar);
				}
            }
        }
        else if(GetHealth() < 40 && GetHealth() >= 15)
        {
            if(smokeShownLevel != 3)
            {

                if(!overridingSmoke && (myObjectLoader == null || Game.instance.currentActiveFloor <= myObjectLoader.floor))
                {
                    smoke1.Stop(true);
                    smoke2.Stop(true);
                    smoke3.Play();

                    smokeShownLevel = 1;

                    SoundManager.playSound ("pc_xispes", this.transform.position);

                    smokeShownLevel = 3;
                }

                if (Game.instance != null && Game.instance.GetEngine () != null && this != null){
					Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Reparar);
				}

                hasToShowPopupBroken = true;

                Logros.Unlock(Logros.LogroID.ACH_CHISPITAS);
            }
        }
        else
        {
            stopSmoke();
        }

		// Health drains only while the game is not paused, no tutorial is running and the next
		// user's current order is creating a video. With a rate of -12 and a delta of 0.5, health
		// drops by 6.
		PlayerStateManager user = NextUser();
		if(!Engine.Get().game_paused && !Engine.Get().tutorial.istutorialActive && user != null && user.currentOrder == EOrderActions.OA_CreateVideo )
        {
			float currentHealth = GetHealth();
			
			currentHealth += Engine.Get().delta_time * GetDecreaseHealthRate();
            // This clamp allows a value just under zero, but SetHealth clamps again to 0..100.
            currentHealth = Mathf.Clamp(currentHealth, -0.01f, 100.0f);

			SetHealth(currentHealth);
        }
	}

    /// <summary>
    /// Clears isDead on every call, but stops the particles only if a smoke band is recorded.
    /// </summary>
    public void stopSmoke()
    {
        isDead = false;

        if(smokeShownLevel > 0)
        {
            Debug.Log("parnado el humo");

            smokeShownLevel = -1;

            if (smoke1 != null) smoke1.Stop(true);
            if (smoke2 != null) smoke2.Stop(true);
            if (smoke3 != null) smoke3.Stop(true);
        }
    }

	/// <summary>
	/// Makes sure a health entry exists (starting at 100), then reads the active owned record of a
	/// Model 0 technology for this save game and group. The record supplies lifetime and health, or
	/// 30 and 100 when it is missing or its lifetime is 0. Its id, price and item are kept for
	/// later saves and for the replace cost. This must run before saveNewHealthStatus, which
	/// compares against idTech.
	/// </summary>
	public void initHealthStatus() {
		recoverSmokeState();

		int techId = GetUniqueID();

		if (!Game.instance.GetEngine().techHealth.objects.ContainsKey(techId))
        {
			Game.instance.GetEngine().techHealth.objects.Add(techId, 100);

			// This value goes into the lifeTimes dictionary; the field itself is set again from
			// the record just below.
			lifeTime = Game.instance.GetEngine().techHealth.startingLifetime;

			Game.instance.GetEngine().techHealth.lifeTimes.Add(techId, lifeTime);
		}

		DAO.Technology_items techList = new DAO.Technology_items();
		
		techList.FillData(new Predicate<DAO.Technology_item>((DAO.Technology_item o) => { return o.Model == 0; }));

		List<long> ids = new List<long>();

		for (int i = 0; i < techList.Count; i++)
		{
			ids.Add(techList[i].Id);
		}
		

		DAO.Technology_owneds owned_techs = new DAO.Technology_owneds();

		owned_techs.FillData(new Predicate<DAO.Technology_owned>((DAO.Technology_owned o) => { return o.Id_savegame == Engine.GetSavegame() && o.Active == 1 && o.Id_group == GetGroup() && ids.Contains(o.Id_technology); }), null, -1, false);

		if (owned_techs.Count == 0 || owned_techs[0].Remaining_lifetime == 0)
        {
			lifeTime = startingLifetime;
		}
		else
        {
			lifeTime = owned_techs[0].Remaining_lifetime;
		}

		if (owned_techs.Count == 0)
        {
			SetHealth(100);
		}
		else
        {
			SetHealth(owned_techs[0].Health);
		}



        if (owned_techs.Count == 0) return;

         idTech = owned_techs[0].Id;
		
		// The replace price and the item used for the wear exception in GetDecreaseHealthRate both
		// come from the owned record's technology id.
		DAO.Technology_item it = DAO.DAOExcel.Technology_item.getByid(owned_techs[0].Id_technology);

		price = it.Price;

		computerPartItem = it;

	}

    /// <summary>
    /// Runs the same query as initHealthStatus. Health is stored cut to a whole number, so 37.8 is
    /// saved as 37. With replaceLifetime false, the saved lifetime is left as it was.
    /// </summary>
    public void saveNewHealthStatus(bool replaceLifetime = true)
	{
		DAO.Technology_items techList = new DAO.Technology_items();
		
		techList.FillData(new Predicate<DAO.Technology_item>((DAO.Technology_item o) => { return o.Model == 0; }));

		List<long> ids = new List<long>();

		for (int i = 0; i < techList.Count; i++)
		{
			ids.Add(techList[i].Id);
		}
		

		DAO.Technology_owneds owned_techs = new DAO.Technology_owneds();

		owned_techs.FillData(new Predicate<DAO.Technology_owned>((DAO.Technology_owned o) => { return o.Id_savegame == Engine.GetSavegame() && o.Active == 1 && o.Id_group == GetGroup() && ids.Contains(o.Id_technology); }), null, -1, false);

		// If the active owned record has changed since initHealthStatus, for example after a new
		// part was bought, nothing is saved and the smoke is forced off. With no record, nothing
		// is saved.
		if (owned_techs.Count == 0) return;
		if (owned_techs[0].Id != idTech)
		{
			forceStopSmoke ();
			return;
		}

        if (replaceLifetime)
		{
			owned_techs[0].Remaining_lifetime = lifeTime;
		}

		owned_techs[0].Health = (long) GetHealth();

		owned_techs[0].Save();
	}


	/// <summary>
	/// Restores full health without touching lifetime, so wear then goes on at the rate the old
	/// lifetime sets.
	/// </summary>
	public void Repair()
	{
		SetHealth(100f);
        saveNewHealthStatus(false);        
	}

	/// <summary>
	/// The price is multiplied by the discount factor and cut to an int. On success, health goes to
	/// 100, lifetime resets to 30, and both the record and the engine are saved; when money is
	/// short, nothing changes and no message is shown.
	/// </summary>
	public void Replace()
	{
		float disccount = 1 + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);

		if (Game.instance.GetEngine().SpendMoney((int) (price * disccount)))
		{
			SetHealth(100f);
			lifeTime = startingLifetime;
            saveNewHealthStatus();

			Game.instance.GetEngine().save();
		}
	}



    void SetHealth(float newHealth)
    {
        // Health is stored clamped to 0..100.
        Engine.Get().techHealth.objects[GetUniqueID ()] = Mathf.Clamp(newHealth, 0, 100);
    }


	/// <summary>
	/// Throws if this id was never registered; initHealthStatus and the ContainsKey check in
	/// ClickedObject both guard against that.
	/// </summary>
	public float GetHealth()
	{
        return Engine.Get().techHealth.objects[GetUniqueID ()];
	}

    public void OnFloorEnable() {
        recoverSmokeState();
    }

    /// <summary>
    /// The smoke is stopped and kept off until OnFloorEnable clears the override.
    /// </summary>
    public void OnFloorDisable() {
        forceStopSmoke();
    }

    public void forceStopSmoke () {
		overridingSmoke = true;
		stopSmoke ();
    }

    public void recoverSmokeState () {
        overridingSmoke = false;
    }

    /// <summary>
    /// Returns health change per unit of delta time, never below -25, and also spends lifetime on
    /// every call, including calls through GetComputerHealthRate. The result is 0 while loading or
    /// in the tutorial. The Model 0, level 8 item pins lifetime at 100 and returns a fixed -4.
    /// </summary>
    protected float GetDecreaseHealthRate()
    {
		if(Game.instance.loading || Engine.Get().tutorial.istutorialActive)
			return 0;

        if (computerPartItem != null && computerPartItem.Model == 0 && computerPartItem.Model_level == 8) {
            lifeTime = 100;
            return -4;
        }

		lifeTime -= (Game.instance.GetEngine().delta_time * 0.4f);
		// Lifetime never drops below 0.1; a stored 0 would read back as unset in initHealthStatus.
		if (lifeTime < 0.1f) {
			lifeTime = 0.1f; 
		}

		// With lifetime 30: 1/(1-0) = 1, giving -10 and then -12 after the 1.2 factor. At 15:
		// 0.5^4 = 0.0625, 1/0.9375 ≈ 1.067, giving -10.67 and then -12.8. At 3: 0.9^4 = 0.6561,
		// 1/0.3439 ≈ 2.91, giving -29.1 and then -34.9, which the floor below limits to -25.
		float difHealthRate = -10 * (1/(1 - Mathf.Pow(1 - (lifeTime / startingLifetime), 4 )));

		if (lifeTime < 0.5f)
		{
			difHealthRate = -2500;
		}
        
		difHealthRate *= 1.2f;

		if (difHealthRate < -25) {
			difHealthRate = -25;
		}

		return difHealthRate;
    }



	/// <summary>
	/// The count only grows along the chain basic, then medium, then advanced, so holding medium
	/// without basic counts as 0. One course makes a repair free above 20 health, two above 10, and
	/// all three always; without courses, repairs are paid unless the repair tutorial step is
	/// active.
	/// </summary>
	public bool freeRepair()
	{
		if (Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Reparar)) return true;

		bool result = false;
		int nRes = 0;
		if (Engine.Get().courses.HasCourse(Courses.CourseType.TechPc_bas, Engine.Get().youtuber.GetID()))
			nRes++;
		if (nRes == 1 && Engine.Get().courses.HasCourse(Courses.CourseType.TechPc_med, Engine.Get().youtuber.GetID()))
			nRes++;
		if (nRes == 2 && Engine.Get().courses.HasCourse(Courses.CourseType.TechPc_adv, Engine.Get().youtuber.GetID()))
			nRes++;

		switch (nRes)
		{
			case 1: result = 20 < GetHealth(); break;
			case 2: result = 10 < GetHealth(); break;
			case 3: result = true; break;
		}
			
		return result;
	}

}




/// <summary>
/// Base for pieces attached to a TComputer. The id and group come from that computer, so the
/// computer reference must be set before either is read.
/// </summary>
public class TComputerPart : TObject {

    [Header("Computer part")]
    public TComputer computer;

	public TechonolgyItem.TYPE type;

	protected Transform originalParent;

	protected Vector3 originalPosition;
	protected Vector3 originalScale;
	protected Quaternion originalRotation;

	/// <summary>
	/// Joins digits rather than adding them: group 1, type 3 and id 5 give "135", which is 135.
	/// </summary>
	public override int GetUniqueID()
    {
        return int.Parse(computer.group.ToString() + (int)type + id.ToString());
    }

    public override int GetGroup()
    {
        return computer.group;
    }

	/// <summary>
	/// Records the current parent, local scale, and world position and rotation, so that a piece
	/// moved elsewhere can be put back later.
	/// </summary>
	public void SetOriginalParent()
	{
		originalParent = transform.parent;
		transform.SetParent (originalParent, false);
        originalScale = transform.localScale;
		originalPosition = transform.position;
		originalRotation = transform.rotation;
	}

}

/// <summary>
/// A headset that can be moved onto a player's eye bone and then returned to its stored place with
/// its original shader.
/// </summary>
public class THeadphone : TComputerPart {

	private Renderer myRenderer;

	private Shader originalShader;

	public override void Start ()
	{
		base.Start ();	

		myRenderer = GetComponent<Renderer>();

		// Only the first material's shader is kept, and Remove restores it to every material.
		originalShader = myRenderer.materials[0].shader;
	}

	/// <summary>
	/// Parents the headset to the player's eye bone, resets its local transform to identity, and
	/// applies the game's shared shader to every material.
	/// </summary>
	public void PutOnPlayer(PlayerStateManager player)
	{
		transform.SetParent (player.customizer.gameObject.GetComponentInChildren<BipedBones>().eyeBone);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.localRotation = Quaternion.identity;

		for (int i = 0; i < myRenderer.materials.Length; i++) {
			myRenderer.materials[i].shader = Game.instance.myShader;
		}
	}

	/// <summary>
	/// Returns only if SetOriginalParent was called earlier; position and rotation are restored in
	/// world space, and scale in local space.
	/// </summary>
	public void Remove()
	{
		if(originalParent != null){
			transform.SetParent (originalParent);
			transform.position = originalPosition;
			transform.rotation = originalRotation;
			transform.localScale = originalScale;

			if(myRenderer != null) {
                foreach(Material m in myRenderer.materials) {
                    if(m != null) {
				        m.shader = originalShader;
                    }
                }
			}
		}
	}
}

/// <summary>
/// Has no behaviour of its own; UpdateIsComplete needs an active one for the computer to count as
/// complete.
/// </summary>
public class TKeyboard : TComputerPart {

}

/// <summary>
/// Like TKeyboard, this is required by UpdateIsComplete's type check.
/// </summary>
public class TMicro : TComputerPart {

}
