/*
 * Drives a collaborator character's autonomous behaviour each frame. Update counts down timers and
 * calls NewAction, which chooses the next activity through the inherited manager's order queue,
 * current action and state. NewAction first defers to blocking orders and to any video the
 * collaborator is working on. For that video it checks that the needed items are purchased, then
 * advances or parks it. Failing that it may start a pending course, or else it builds a list of
 * leisure and need options from the channel type, hunger and energy, picks one at random and
 * queues the matching order. Update does nothing until Init has run.
 */
using UnityEngine;
using System.Collections.Generic;
using DAO;

/// <summary>
/// manager, forceMove and ForceWalk are not declared in this class and are used as inherited
/// members.
/// </summary>
public class AI_Colaborator : AI_Base
{
    /// <summary>
    /// Bounds in seconds for the random cooldown stored in timeAction after each decision; the
    /// forced-walk path uses 0.2 as its lower bound instead.
    /// </summary>
    private const float kMinTimeAction = 0.1f;
    private const float kMaxTimeAction = 0.5f;
    /// <summary>
    /// Random stagger of 0 to 8 seconds drawn in Init and counted down in Update before any
    /// decision is made, which spreads out collaborators initialized together.
    /// </summary>
    private float initialDelay;
    /// <summary>
    /// Options NewAction can put in canDo; the one picked is kept in informativeLastCanDo.
    /// </summary>
    public enum ECanDO
    {
        None  = 0,
        Console  = 1,
        Work  = 2,
        Eat  = 3,
        Sleep  = 4,
        PC  = 5,
        Dance  = 6,
        Read  = 7,
        Music  = 8,
        Cocina = 9,
    }

    /// <summary>
    /// Last option picked at random by NewAction, or None after a forced walk.
    /// </summary>
    public ECanDO informativeLastCanDo = ECanDO.None;

    /// <summary>
    /// Candidate list rebuilt on each full decision; allocated in both Init and Start so it exists
    /// whichever runs first.
    /// </summary>
    List<ECanDO> canDo;
    /// <summary>
    /// Supplies the hunger and energy values read against the thresholds; NewAction does nothing
    /// while it is null.
    /// </summary>
    public YoutuberController colaborator;

    /// <summary>
    /// Free dance floor spots gathered by the Dance case; created only in Start and cleared before
    /// each use.
    /// </summary>
    List<Transform> danceSpots;
    /// <summary>
    /// Cooldown in engine seconds; the full decision in NewAction runs only once it is at or below
    /// zero, unless hunger or energy is below 20.
    /// </summary>
    float timeAction = 0;

    /// <summary>
    /// Update returns at once until Init sets this.
    /// </summary>
    bool initialized = false;

    /// <summary>
    /// Fallback poll timer: when it drops below zero, Update calls NewAction(false) and resets it
    /// to 0.4, so a decision is attempted about every 0.4 engine seconds whatever the state.
    /// </summary>
    public float timeCount;

    /// <summary>
    /// Marks the manager as not a friend, makes a fresh option list and draws the start delay; only
    /// after this does Update begin to act.
    /// </summary>
    public override void Init()
    {
        base.Init();

        manager.isFriend = false;

        canDo = new List<ECanDO>();

        initialDelay = Random.Range(0, 8.0f);
        
        this.initialized = true;
        Debug.Log("rellenamos la Ia del collaborador:Manager::" + manager.youtuber.name);
    }

    /// <summary>
    /// Unity calls this before the first Update; danceSpots is created only here, so the Dance case
    /// relies on Start having run.
    /// </summary>
    void Start()
    {
        //only the first time
        canDo =  new List<ECanDO>();

        danceSpots = new List<Transform>();


    }

    /// <summary>
    /// Clears the cooldown so a re-enabled collaborator may decide at once, and listens for
    /// box-opening events while enabled; OnDisable removes the listener.
    /// </summary>
    private void OnEnable()
    {
        this.timeAction = 0;

        EventMessagingManager.AddListener<EventOpenBox>(OnOpenBoxItemPurchased);
    }

    private void OnDisable()
    {
        EventMessagingManager.RemoveListener<EventOpenBox>(OnOpenBoxItemPurchased);
    }

    /// <summary>
    /// With the timer at 0, the next Update decrements it below zero and the one after that calls
    /// NewAction(false).
    /// </summary>
    private void OnOpenBoxItemPurchased(EventOpenBox ev) {
        this.timeCount = 0.0f;
    }

    void Update()
    {
		if (!this.initialized) {
			return;
		}

        // Nothing advances, not even the start delay or timers, while paused, at speed zero,
        // during loading or with no manager.
        if (Engine.Get().game_paused || Engine.Get().SpeedFactor == 0.0f || Game.instance.loading || manager == null)
            return;
        if(initialDelay > 0)
        {
            // Counts with Unity's frame time, unlike the engine delta used for the other timers.
            initialDelay -= Time.deltaTime;
            return;
        }

        // The cooldown is frozen while walking, studying or auto-creating a recipe, and while the
        // queued order is video creation.
        if (manager.currentStateEnum != EPlayerStates.PS_Walk && manager.currentStateEnum != EPlayerStates.PS_Study && manager.currentAction != EPlayerActions.PA_Study && manager.currentAction != EPlayerActions.PA_CreateRecetaAuto)
        {
            if (manager.currentOrderQueue == null || manager.currentOrderQueue.order != EOrderActions.OA_CreateVideo)
            {
                if (manager.currentStateEnum != EPlayerStates.PS_Study)
                {
                    timeAction -= Game.instance.GetEngine().delta_time;
                }
            }
        }

       // Only an idle character with no action or a goto action gets a decision here; forceMove
       // takes priority over the cooldown.
       if(manager.currentAction == EPlayerActions.PA_None ||manager.currentAction == EPlayerActions.PA_Goto)
        {
            if (manager.currentStateEnum == EPlayerStates.PS_Idle)
            {
                if (forceMove)
                {
                    NewAction(true);
                }
                else if (timeAction <= 0.0f)
                {
                    NewAction(false);
                }
            }
        }

        // The check comes before the decrement, so a timer set to 0 fires one frame later.
        if (this.timeCount < 0.0f) {

            NewAction(false);
            timeCount = 0.4f;
        }
        // timeAction is also decremented here outside walks, so while not paused it falls at twice
        // the engine delta when the block above also ran.
        timeCount -= Engine.Get().delta_time;
        if (manager.currentStateEnum != EPlayerStates.PS_Walk)
            timeAction -= Engine.Get().delta_time;
    }

    /// <summary>
    /// True when GetRealFreeComputer finds a computer for this manager; the PC case queries again
    /// because this result is not kept.
    /// </summary>
    bool IsThereAFreeComputer()
    {
        TComputer computer = Game.instance.GetRealFreeComputer(manager);

        if (computer == null)
            return false;
        else
            return true;
    }

    bool IsThereAFreeConsole()
    {
        // Counts every active, unused TConsole in the scene list; unlike the Console case it does
        // not check whether another player will be using one.
        List<TObject> console = Game.instance.tObjects.FindAll(o => o is TConsole && !o.isBeingUsed && o.gameObject.activeSelf);

        if (console.Count > 0)
        {
           
            return true;
        }

        return false;
    }

    bool IsThereAFreeMusicSeat()
    {
        return Engine.Get().objectsLoader.CheckFreeMusicSeat();
    }

    bool IsThereAfreeCocinaSeat() {

        return Engine.Get().objectsLoader.CheckFreeCocinaSeat_Collaborator();
    }

    /// <summary>
    /// Decides the next behaviour in priority order: forced walk, the current video order, blocking
    /// orders, video requirements, a pending course, then a random option. Every course, leisure or
    /// need branch that queues work sets manager.currentOrderQueue, manager.currentAction and
    /// forceMove together.
    /// </summary>
    void NewAction(bool forceWalk=false)
    {
        if (manager == null || colaborator == null)
            return;
        // Matches the enum name as text, so any action whose name contains Interaction blocks all
        // decisions.
        if (manager.currentAction.ToString().Contains("Interaction"))
            return;

        // A forced walk applies only with no current action; with PA_Goto the call falls through
        // to the normal decision below.
        if (forceWalk && manager.currentAction == EPlayerActions.PA_None)
        {
            if (manager.currentOrder != EOrderActions.OA_CreateVideo)
            {
                ForceWalk();
                informativeLastCanDo = ECanDO.None;
                // A forced walk is followed by a cooldown between 0.2 and 0.5 seconds.
                timeAction = Random.Range(0.2f, kMaxTimeAction);
            }
            else {

                // On a video order the character does not walk off; it shows a bubble instead.
                manager.uiBubble.SetOnce(15, 4f);
            }
            return;
        }



        // Looked up by youtuber ID; null when the collaborator has no video in progress.
        VideoMaker video = Engine.Get().GetCurrentWorkingVideo(manager.youtuberID);

        if (video != null && manager.currentOrder == EOrderActions.OA_CreateVideo)
        {
            int id = manager.youtuber.GetID();

			// Advances only a video that has not started and only when a collaboration story
			// exists for this youtuber, then notifies the engine.
			if (video.status == VideoMaker.EState.None && Engine.Get().storyFactory.HasStoryCollab(id)) {
				//Actualizar el estado del video a next
				video.NextStep();
				Engine.Get().OnVideoStateChanged(id);
			}


            // Returns whether or not the video advanced, so a collaborator on a video order never
            // picks leisure.
            return;
        }


        // These orders and Duo actions keep the character as it is for this call.
        if (manager.currentOrder == EOrderActions.OA_ResponseComents)
            return;

        if (manager.currentOrder == EOrderActions.OA_CreateRecetaAuto)
            return;


        if (manager.currentOrder == EOrderActions.OA_Course)
            return;


        if (manager.currentAction.ToString().Contains("Duo"))
            return;


        // Set true only when an automatic video with all items purchased has just been restarted;
        // it gates the CreateVideo call below.
        bool have_game_and_console = false;

        //El video activo lo hace en automatico?
        bool shouldCreateVideo = false;
        if (video != null)
        {
            // The video's own channel type selects the check; any other type leaves
            // shouldCreateVideo false, which parks the video in WaitingNeeds below.
            long channel_type_index = video.data.Channel_type;

            if (channel_type_index == (int)ChannelDAO.ChannelType.Gaming) {//gaming

                bool have_game = false;
                bool have_console = false;
                var vm = ((VideoMakerGaming)video);
                var selected_game = vm.game;

                var game_ownership_state = GamingGamesOwnedDAO.isGameOwned((int)selected_game.Id);
                var platform_ownership_state = GamingPlatformDAO.isGamingPlatformOwned((int)selected_game.Id_platform);



                // Both game and platform must be Purchased; any other purchase state counts as
                // missing.
                if (game_ownership_state == StoreDAO.PuchaseState.Purchased)
                {
                    have_game = true;
                }

                if (platform_ownership_state == StoreDAO.PuchaseState.Purchased)
                {
                    have_console = true;
                }


                if (have_console && have_game)
                {
                    shouldCreateVideo = true;
                }
                else
                {

                    // A missing item is only logged here; the consequence comes in the automatic
                    // check below.
                    if (!have_game)
                    {
                        Debug.Log("Colaborador enfadado!! No tienes el juego! Abrelo!");
                    }
                    if (have_console == false)
                    {
                        Debug.Log("Colaborador enfadado!! No tienes la consola! Comprala!");
                    }
                }
            }
            else if (channel_type_index == (int)ChannelDAO.ChannelType.Music){//music

                bool have_song = false;
                bool have_instrument = false;
                var vm = ((VideoMakerMusic)video);
                var selected_song = vm.song;
                var selected_instrument = vm.instrument;

                // Same rule as gaming: song and instrument must both be Purchased.
                var song_ownership_state = MusicSongsOwnedDAO.IsSongOwned((int)selected_song.Id);
                var instrument_ownership_state = InstrumentDAO.IsInstrumentOwnedState((int)selected_instrument.Id);


                if (song_ownership_state == StoreDAO.PuchaseState.Purchased)
                {
                    have_song = true;
                }

                if (instrument_ownership_state == StoreDAO.PuchaseState.Purchased)
                {
                    have_instrument = true;
                }


                if (have_instrument && have_song)
                {
                    shouldCreateVideo = true;
                }
                else
                {

                    if (!have_song)
                    {
                        Debug.Log("Colaborador enfadado!! No tienes la canción! Abrela!");
                    }
                    if (have_instrument == false)
                    {
                        Debug.Log("Colaborador enfadado!! No tienes el instrumento! Compralo!");
                    }
                }
            }
            else if (channel_type_index == (int)ChannelDAO.ChannelType.Cocina) {//cocina

                bool have_receta = false;
                bool have_utensilio = false;
                var vm = ((VideoMakerCocina)video);
                var selected_receta = vm.receta;
                var selected_utensilio = vm.utensilio1;

                // For cooking, the recipe and the first utensil must both be Purchased.
                var receta_ownership_state = CocinaRecetaOwnedDAO.isRecetaOwned((int)selected_receta.Id);
                var utensilio_ownership_state = UtensilioDAO.IsUtensilioOwnedState((int)selected_utensilio.Id);


                if (receta_ownership_state == StoreDAO.PuchaseState.Purchased) {
                    have_receta = true;
                }

                if (utensilio_ownership_state == StoreDAO.PuchaseState.Purchased) {
                    have_utensilio = true;
                }


                if (have_utensilio && have_receta) {
                    shouldCreateVideo = true;
                }
                else {

                    if (!have_receta) {
                        Debug.Log("Colaborador enfadado!! No tienes la receta! Abrela!");
                    }
                    if (have_utensilio == false) {
                        Debug.Log("Colaborador enfadado!! No tienes el utensilio! Compralo!");
                    }
                }
            }


            if (video.data.Automatic == (long)VideoDAO.Automatic.Automatic && shouldCreateVideo)
            {


                // A video not started or waiting for items restarts: status is set to Thinking,
                // NextStep moves it on from there, and the character drops its orders and goes
                // idle.
                if (video.status == VideoMaker.EState.None || video.status == VideoMaker.EState.WaitingNeeds)
                {
                    //We are creating

                    video.status = VideoMaker.EState.Thinking;
                    have_game_and_console = true;

                    video.NextStep();
                    manager.CancelAllOrders();
                    manager.ChangeState(EPlayerStates.PS_Idle);

                }
                else if (video.status != VideoMaker.EState.Pending)
                {
                    // Any other status except Pending parks the video and ends the decision; a
                    // Pending video falls through with the flag still false.
                    video.status = VideoMaker.EState.WaitingNeeds;
                    manager.CancelAllOrders();
                    manager.ChangeState(EPlayerStates.PS_Idle);
                    return;
                }
            }
            else
            {
                // A manual video, or one missing an item, is parked in WaitingNeeds and the
                // collaborator shows anger before going idle.
                video.status = VideoMaker.EState.WaitingNeeds;
                manager.CancelAllOrders();
                PlayerCreateVideoHelper.GoAngry(manager);
                manager.ChangeState(EPlayerStates.PS_Idle);
                return;
            }
        }






        // Creation needs the flag, a status outside the publish pipeline and Pending, and hunger
        // and energy both at least 20.
        if (have_game_and_console && video != null && (video.status != VideoMaker.EState.Published && video.status != VideoMaker.EState.Uploading && video.status != VideoMaker.EState.Rendering && video.status != VideoMaker.EState.Pending) && colaborator.hunger >= 20 && colaborator.energy >= 20)
        {
            //HAY QUE CREAR UN VIDEO

            if (manager.currentStateEnum != EPlayerStates.PS_Walk)
            {
                // While walking nothing is tried this call; on failure forceMove is set and the
                // decision continues to the options below.
                if (manager.CreateVideo(manager.youtuberID))
                {
                    Debug.Log("Podemos crear video IA");
                    return;
                }
                else
                {
                    Debug.Log("No podemos crear video IA");
                }
                forceMove = true;

            }
        }
        else if (Engine.Get().courses.IsCourseActive(manager.youtuberID) && !Engine.Get().courses.GetIsCoursePending(manager.youtuberID))//Vamos a hacer un curso si es necesario
        {
            // Find returns the first unused bookshelf in the object list, not the nearest; a
            // course also needs hunger and energy at least 20.
            var shelves_closests = Game.instance.tObjects.Find(o => o.isBeingUsed==false && o is TShelvesBooks);
            if(shelves_closests != null && colaborator.hunger >= 20 && colaborator.energy >= 20){

                //No hay nadie que este estudiando ya
                bool possible_course_conflict = false;
                // Only one character studies at a time: any player studying, by action or state,
                // blocks starting a course.
                foreach (var pl in Game.instance.player) {

                    if (pl.currentAction == EPlayerActions.PA_Study || pl.currentStateEnum == EPlayerStates.PS_Study)
                    {
                        possible_course_conflict = true;
                        break;
                    }
                }


                if (!possible_course_conflict)
                {

                    var course_passed_bd = Engine.Get().courses.GetCourseStatesForYoutuber(manager.youtuberID);
                    // Keeps only courses not done; the first remaining one is taken.
                    course_passed_bd = course_passed_bd.FindAll(c => c.Done==0);

                    if (course_passed_bd.Count > 0)
                    {

                        var course = Engine.Get().courses.GetCourse((Courses.CourseType)(int)course_passed_bd[0].Course_type);

                        if (course != null)
                        {
                            manager.youtuber.futureCourse = course;
                            manager.currentOrderQueue = new OrderQueue(EOrderActions.OA_Course, manager, shelves_closests);
                            manager.currentOrderQueue.wantedState = EPlayerStates.PS_Study;
                            manager.currentAction = EPlayerActions.PA_Study;
                            manager.youtuber.nextAction = YoutuberController.YoutuberAction.Coursing;
                            forceMove = true;

                            //Decimos que una entidad va a hacer un curso
                            Engine.Get().courses.youtuberCourse = manager.youtuberID;
                            // With the cooldown at 0.01 and hunger and energy at least 20, the
                            // guard below returns and the course order is not replaced, unless one
                            // of the two resets just below zeroes it first.
                            timeAction = 0.01f;
                        }




                    }
                }


               
            }
        }


        //este comprobador es para cuando venimos de la cama
        if(manager.lastAction == EPlayerActions.PA_EnterHouse && manager.currentStateEnum == EPlayerStates.PS_Idle) {
            // Coming back from bed to idle clears the cooldown so an option is chosen at once.
            timeAction = 0;
        }

        if (manager.previousStateEnum == EPlayerStates.PS_UseFreezer && manager.currentAction == EPlayerActions.PA_None) {
            // Leaving the freezer with no action likewise clears the cooldown.
            timeAction = 0;
        }



    

        // Low hunger or energy bypasses the cooldown: with timeAction 0.3 and hunger 15 the call
        // still goes on and ends up picking Eat.
        if (timeAction > 0 && colaborator.hunger >= 20 && colaborator.energy >= 20)
            return;

        canDo.Clear();


        // Options follow the game's channel type, not the video's; a dancing character may switch
        // to a seat, console or cooking, while the PC requires idle.
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina) {

            if (manager.currentStateEnum == EPlayerStates.PS_Idle || manager.currentAction == EPlayerActions.PA_DanceFloor)
            {
                if (IsThereAfreeCocinaSeat()) {
                    canDo.Add(ECanDO.Cocina);
                }
            }
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {

            if (manager.currentStateEnum == EPlayerStates.PS_Idle || manager.currentAction == EPlayerActions.PA_DanceFloor)
            {
                if (IsThereAFreeMusicSeat())
                {
                    canDo.Add(ECanDO.Music);
                }
            }
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)//Hay consola
        {

            if (manager.currentStateEnum == EPlayerStates.PS_Idle || manager.currentAction == EPlayerActions.PA_DanceFloor)
            {
                if (IsThereAFreeConsole())
                {
                    canDo.Add(ECanDO.Console);
                }
            }

            if (manager.currentStateEnum == EPlayerStates.PS_Idle)
            {
                if (IsThereAFreeComputer())
                {
                    canDo.Add(ECanDO.PC);
                }
            }

        }

        // Needs replace all other options and Sleep wins over Eat: with hunger 10 and energy 10
        // the list ends up holding only Sleep.
        if (colaborator.hunger < 25)
        {
            canDo.Clear();
            canDo.Add(ECanDO.Eat);
        }
        if (colaborator.energy < 20)
        {
            canDo.Clear();
            canDo.Add(ECanDO.Sleep);
        }

        if (canDo.Count == 0)
        {
            // Dance is the fallback, so the list is never empty when picking.
            canDo.Add(ECanDO.Dance);
        }


        if (canDo.Count > 0)
        {
            // Integer Random.Range excludes the upper bound, so each entry in canDo has an equal
            // chance.
            informativeLastCanDo = canDo[UnityEngine.Random.Range(0, canDo.Count)];
            OrderQueue orderQueue;
            switch (informativeLastCanDo)
            {
                case ECanDO.Cocina:

                PlayerHouseCocinaState.StateData state_data;
                state_data = new PlayerHouseCocinaState.StateData();
                // Only purchased physical utensils with Tipo_uso 1 qualify; a random one and a
                // random owned ingredient fill the state data.
                var utensilios = UtensilioDAO.GetPhysicalOwnedUtensilios(StoreDAO.PuchaseState.Purchased);
                utensilios = utensilios.FindAll(ute => ute.Tipo_uso == 1);
                if (utensilios.Count > 0)
                {
                    state_data.util1 = utensilios[Random.Range(0, utensilios.Count)];
                }
                var owned_ingredients = IngredienteDAO.getOwnedIngredients();

                if (owned_ingredients.Count > 0) {

                    var ig = owned_ingredients[Random.Range(0, owned_ingredients.Count)];

                    state_data.ingrediente = IngredienteDAO.getById(ig.Id_ingrediente);
                }

                state_data.colaboratorStartAction = Engine.Get().objectsLoader.GetFreeCocinaSeat_Collaborator(this.manager);
                // Takes the first TChefDesk in the object list.
                TChefDesk chefDesk = (TChefDesk)Game.instance.tObjects.Find(to => to is TChefDesk);


                // All four pieces are required; otherwise the seat just obtained is handed back
                // through the objects loader and nothing is queued.
                if (chefDesk != null && state_data.colaboratorStartAction!=null && state_data.util1 != null && state_data.ingrediente!=null) {
                    orderQueue = new OrderQueue(EOrderActions.OA_None, manager, state_data, chefDesk);
                    orderQueue.wantedState = EPlayerStates.PS_HouseCocinaAuto;


                    manager.currentOrderQueue = orderQueue;
                    manager.currentAction = EPlayerActions.PA_HouseCocinaAuto;
                    forceMove = true;
                }
                else {
                    Engine.Get().objectsLoader.ReturnAndSetFreeCocinaSeat_Collaborator(manager);
                }
                break;
                case ECanDO.Music:
              
                // Candidates are non-null, active, unused generic instruments; one is chosen at
                // random.
                List<TObject> insts = Game.instance.tObjects.FindAll(ins => ins != null && ins is TGenericInstrument && ins.gameObject.activeSelf && !ins.isBeingUsed);

                if (insts.Count > 0) {

                    //cogemos uno aleatorio
                    var inst = (TGenericInstrument)insts[Random.Range(0, insts.Count)];

                    var seat = Engine.Get().objectsLoader.GetFreeMusicSeat(manager, inst);

                    if (seat != null) {
                    
                        // The seat is stored on the instrument and its positionActive becomes the
                        // instrument's start point before the order targets it.
                        inst.assignedPlaySeat = seat;
                        inst.trStart = inst.assignedPlaySeat.positionActive;
                        orderQueue = new OrderQueue(EOrderActions.OA_None, manager, inst);
                        orderQueue.wantedState = EPlayerStates.PS_PlayMusic;
                        manager.currentOrderQueue = orderQueue;
                        manager.currentAction = EPlayerActions.PA_PlayMusic;
                        forceMove = true;
                    }
                }
                
                
                break;
            case ECanDO.Console:
                    // Nearest console that is active, unused and not claimed by another player's
                    // pending use.
                    TConsole console = (TConsole)Game.instance.GetCloser(manager, typeof(TConsole), (TObject obj) => obj.gameObject.activeSelf && !obj.isBeingUsed && !Game.instance.CheckIfAnyPlayerIsWillBeUsing(obj, manager));


                    if (console != null) {

                        
                        orderQueue = new OrderQueue(EOrderActions.OA_None, manager, console);
                        orderQueue.wantedState = EPlayerStates.PS_ConsoleUse;


                        manager.currentOrderQueue = orderQueue;
                        manager.currentAction = EPlayerActions.PA_UseConsole;
                        forceMove = true;


                    }

                break;
            case ECanDO.PC:
                // Queried again because the earlier check keeps no result; it can be null by now.
                TComputer computer = Game.instance.GetRealFreeComputer(manager);

                if (computer != null)
                {
                    orderQueue = new OrderQueue(EOrderActions.OA_None, manager, computer);
                    orderQueue.wantedState = EPlayerStates.PS_ComputerUse;
                    manager.currentOrderQueue = orderQueue;
                    manager.currentAction = EPlayerActions.PA_UseComputer;
                    forceMove = true;
                }


                
                break;
            case ECanDO.Eat:
            case ECanDO.Sleep:
                    // Eat and Sleep both send the character out through the first door found, with
                    // Resting as its next action.
                    orderQueue = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TDoor));
                    orderQueue.wantedState = EPlayerStates.PS_ExitHouse;
                    manager.currentOrderQueue = orderQueue;
                    manager.currentAction = EPlayerActions.PA_ExitHouse;
                    colaborator.SetFutureAction(YoutuberController.YoutuberAction.Resting);
                    // Hunger is restored to 100 at the moment of leaving; energy is not changed
                    // here.
                    colaborator.hunger = 100;
                    forceMove = true;
                    // The key combines the youtuber ID and savegame and defaults to 1, so the
                    // notification shows once per collaborator per save; it is set to 0 before
                    // enqueueing.
                    string colaborator_ill_key = "COLLABORATOR_ILL_BE_BACK_" + manager.youtuber.GetID() + "_" + Engine.GetSavegame();
                    int show_ill_popup = (int)PlayerPrefsCustom.GetInt(colaborator_ill_key, 1);
                    if (show_ill_popup==1) {
                        PlayerPrefsCustom.SetInt(colaborator_ill_key, 0);
                        UINotification.Data data = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
                        data.des = LocaleManager.getLiteral("_colaborator_ill_be_back_des");
                        UIController.instance.uiNotificationsManager.EnqueueNotification(data,manager.youtuber);
                    }
                    break;
                case ECanDO.Dance:
                    bool dance = false;
                    danceSpots.Clear();
                    if (Game.instance.actionPositions != null && Game.instance.actionPositions.trDanceFloor != null)
                    {
                        
                        // Iterating a Transform visits its children, so each child of the dance
                        // floor root is one spot.
                        foreach (Transform td in Game.instance.actionPositions.trDanceFloor)
                        { 
                            bool danceBusy = false;
                            PlayerStateManager pm = null;
                            // Null friends are removed during the scan; i-- keeps the next entry
                            // from being skipped after RemoveAt.
                            for (int i = 0; i < Game.instance.friends.Count; i++)
                            {
                                pm = Game.instance.friends[i];
                                if (pm == null)
                                {
                                    Game.instance.friends.RemoveAt(i);
                                    i--;
                                    continue;
                                }
                                if (pm.currentOrderQueue != null && pm.currentAction == EPlayerActions.PA_DanceFloor && pm.currentOrderQueue.targetObject.gameObject == td.gameObject)
                                {
                                    danceBusy = true;
                                    break;
                                }
                            }

                            // Index 0 of the player array is skipped; other players block a spot
                            // the same way friends do.
                            for (int i = 0; i < Game.instance.player.Length; i++)
                            {
                                if(i==0)
                                { continue; }
                                pm = Game.instance.player[i];
                                if (pm == null)
                                {
                                    continue;
                                }
                                if (pm.currentOrderQueue != null && pm.currentAction == EPlayerActions.PA_DanceFloor && pm.currentOrderQueue.targetObject.gameObject == td.gameObject)
                                {
                                    danceBusy = true;
                                    break;
                                }
                            }
                            if(danceBusy==false)
                            {
                                danceSpots.Add(td);
                            }
                            dance |= (danceBusy == false);
                        }
                        // With every spot taken no order is made; break leaves the switch and only
                        // forceMove and the cooldown change.
                        if (danceSpots.Count == 0)
                        {
                           forceMove=true;
                         break;
                        }
                        int danceRandomSpot = Random.Range(0, danceSpots.Count);
                        // The order targets the TActionObject on the chosen spot, whose game
                        // object the busy checks compare against.
                        orderQueue = new OrderQueue(EOrderActions.OA_DanceFloor, manager, danceSpots[danceRandomSpot].gameObject.GetComponent<TActionObject>());
                        orderQueue.wantedState = EPlayerStates.PS_Dance;
                        manager.currentOrderQueue = orderQueue;
                        manager.currentAction = EPlayerActions.PA_DanceFloor;
                        forceMove = true;
                    }
                    break;
                case ECanDO.Read:
                    break;
                default:

                break;
            }
            // Every picked option, even one that queued nothing, starts a new cooldown between 0.1
            // and 0.5 seconds.
            timeAction = UnityEngine.Random.Range(kMinTimeAction, kMaxTimeAction);
        }
        else
        {

            ForceWalk();
            informativeLastCanDo = ECanDO.None;
        }
    }


   
}
