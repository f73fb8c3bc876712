/*
 * Extension methods on PlayerStateManager that turn a video-creation step into a concrete order.
 * Each method picks the scene object to use and writes it as targetObject on
 * manager.currentOrderQueue. It then sets the matching wantedState and currentAction and queues
 * the youtuber's next animation through SetFutureAction. A method returns true when the order was
 * set up, and usually false after pausing or cancelling the current action. Most paths need
 * manager.currentOrderQueue to exist already; GoAngry instead builds a fresh one. GoRecord reads
 * the youtuber's current working video from the engine and routes Gaming, Music and Cocina
 * channels to private helpers, while a static last_alert_time throttles music notifications across
 * all managers.
 */
using UnityEngine;
using System;
using DAO;
using System.Collections.Generic;

public static class PlayerCreateVideoHelper
{
    /// <summary>
    /// Puts the manager into the angry waiting order whatever it was doing. There is no target
    /// object, the youtuber's next animation becomes Angry, and the method always returns true.
    /// </summary>
    public static bool GoAngry(this PlayerStateManager manager)
    {
        Debug.Log("GoAngry");
        manager.currentOrder = EOrderActions.OA_WaitingNeedsEncargo;
        // The queue is replaced rather than edited, so any target or state from the previous order
        // is dropped.
        OrderQueue orderQueue = new OrderQueue(EOrderActions.OA_WaitingNeedsEncargo, manager);
        manager.currentOrderQueue = orderQueue;
        manager.currentOrderQueue.targetObject = null;
        manager.currentOrderQueue.wantedState = EPlayerStates.PS_StandAngry;
        manager.currentAction = EPlayerActions.PA_StandAngry;
        manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Angry);
        return true;
    }

    /// <summary>
    /// Switches the current order to standing and thinking. It needs an existing order queue and
    /// the player being in the house. Otherwise it pauses the action, shows the "video already
    /// recorded" popup and returns false.
    /// </summary>
    public static bool GoThink(this PlayerStateManager manager)
    {
        if(manager.currentOrderQueue == null || !Loader.IsInHouse() )
        {
            manager.PauseCurrentAction();
            // The popup is scheduled through Utils.DelayedFunction with a delay argument of 1 on a
            // Game.instance coroutine, after PauseCurrentAction has already run.
            Game.instance.StartCoroutine(Utils.DelayedFunction( ()=>{
                UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_video_already_recorded"), LocaleManager.getLiteral("_video_already_recorded_edit_at_home"), Engine.Get().youtuber, null,0,false);

            },1));

            return false;
        }
        
        manager.currentOrderQueue.targetObject = null;
        manager.currentOrderQueue.wantedState = EPlayerStates.PS_StandThink;
        manager.currentAction = EPlayerActions.PA_StandThink;
        manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Thinking);
        return true;
    }

    /// <summary>
    /// Value of Time.realtimeSinceStartup at the last "music working" notification, shared by every
    /// manager because it is static. The value -1 means none has been shown yet, which lets the
    /// first alert through.
    /// </summary>
    private static float last_alert_time = -1f;
    /// <summary>
    /// Sends the manager to answer comments at a computer chosen by Game.instance.GetCloser. The
    /// computer must not be in use, must be free for this manager and must belong to a complete PC
    /// group. The method returns false with the action paused when no computer qualifies, its
    /// health is below 5, there is no order queue, or its next queued user is someone else's
    /// collaborator.
    /// </summary>
    public static bool GoCommnet(this PlayerStateManager manager, VideoMaker vm)
    {
        Debug.Log("Go commnet");
        if(manager == null) return false;
        if(vm == null) return false;
        // If no object passes the predicate the cast gives null, and the method ends with the
        // pause at the bottom.
        TComputer pc = Game.instance.GetCloser(manager, typeof(TComputer), obj => {
            return !obj.isBeingUsed && Game.instance.IsComputerFree((TComputer)obj, manager) && Game.instance.IsPCGroupComplete(obj.GetGroup());
        }) as TComputer;

        //Comprobar estado del PC
        if(pc != null && pc.GetHealth() < 5){
            manager.PauseCurrentAction();
            return false;
        }
        //Comprobar si hay un computer que ya esté haciendo el video
        PlayerStateManager workingVideo = null;
        if(pc != null){
            workingVideo = pc.NextUser();
        }

        if(pc != null && manager.currentOrderQueue != null){
            // Access rule: the manager may take the machine if it is the machine's next user, if
            // nobody is queued, or if the queued user is not a collaborator. Only a waiting
            // collaborator that is someone else blocks it.
            if(pc.IsNextUser(manager) || workingVideo == null || !workingVideo.isCollaborator || vm == null){
                manager.currentOrderQueue.targetObject = pc;
                manager.youtuber.action = YoutuberController.YoutuberAction.Idle;
                manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.RespondingComments);
                manager.currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUse;
                manager.currentAction = EPlayerActions.PA_UseComputer;
                return true;
            }
        }
        manager.PauseCurrentAction();
       
        return false;

        
    }
    
    /// <summary>
    /// Sends the manager to edit its current working video on the computer whose group equals the
    /// video's Id_group_pc and is complete. It returns false without pausing when manager is null
    /// or has no working video. When the computer is missing or blocked, it pauses and returns
    /// false.
    /// </summary>
    public static bool GoEdit(this PlayerStateManager manager)
    {
        if(manager == null) return false;
        VideoMaker vm = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuber.GetID());
        if(vm == null) return false;

        TComputer pc = Game.instance.tObjects.Find(o => o is TComputer && o.GetGroup() == vm.data.Id_group_pc && Game.instance.IsPCGroupComplete(o.GetGroup())) as TComputer;
        // Automatic == 1 marks an automatic video; any other value, including 0, is manual. Only
        // automatic videos are refused a computer with health below 5, and only they get the Auto
        // computer states below.
        bool auto = vm.data.Automatic == 1;
        if(auto && pc != null && pc.GetHealth() < 5){
            manager.PauseCurrentAction();
            return false;
        }

        //Comprobar si hay un computer que ya esté haciendo el video
        PlayerStateManager workingVideo = null;
        if(pc != null){
            workingVideo = pc.NextUser();
        }

        if(pc != null && manager.currentOrderQueue != null){
            // Same access rule as GoCommnet, with one more way through. A queued collaborator for
            // whom GetCurrentWorkingVideo returns null does not hold the computer.
            if(pc.IsNextUser(manager) || workingVideo == null || !workingVideo.isCollaborator || Game.instance.GetEngine().GetCurrentWorkingVideo(workingVideo.youtuber.GetID()) == null){
                manager.currentOrderQueue.targetObject = pc;
                manager.youtuber.action = YoutuberController.YoutuberAction.Idle;
                manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Editing);

                if(auto){
                    manager.currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUseAuto;
                    manager.currentAction = EPlayerActions.PA_ComputerUseAuto;
                }else{
                    manager.currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUse;
                    manager.currentAction = EPlayerActions.PA_UseComputer;
                }
                return true;
            }
        }
        manager.PauseCurrentAction();
       
        return false;
    }

    /// <summary>
    /// Sets up recording for a gaming video and returns false without pausing if the current video
    /// is not a VideoMakerGaming. Unboxing videos go to the gift box, or to the PC with a copy of
    /// the game in hand. Other videos go to the console matching the game's platform, with tablet,
    /// portable, computer or console states and duo variants. The flag next records whether an
    /// order was set; when false, the action is paused and false returned.
    /// </summary>
    private static bool GoRecordGaming(PlayerStateManager manager, bool auto){
        if(manager.currentOrderQueue == null){
            manager.PauseCurrentAction();
            return false;
        }
        //Getting current video information
        VideoMaker v = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuber.GetID());
        VideoMakerGaming gv = null;
        if(v is VideoMakerGaming) gv = (VideoMakerGaming)v;
        if(gv == null) return false;

        //Does the user have the correct platform?
        string platformName = ((GamingPlatformDAO.GamingPlatform)gv.game.Id_platform).ToString();
        

        List<Gaming_platforms_owned> platformsOwned = GamingPlatformDAO.GetPlatformsOwned(StoreDAO.PuchaseState.Purchased);
        // Purchased platforms are narrowed to the game's platform. The console search needs at
        // least one non-null entry here, so an unowned platform leaves console null and the action
        // paused.
        List<Gaming_platforms_owned> currentPlatformsOwned = new List<Gaming_platforms_owned>(platformsOwned.ToArray()).FindAll(p => p.Id_platform == gv.game.Id_platform);

        bool next = true;
        if(gv.videoType == VideoMaker.VideoType.Game_Unboxing)
        {
            TBoxGift dprefab = Game.instance.tObjects.Find(o => o is TBoxGift) as TBoxGift;
            // The gift box is used only while it is active, its collider is enabled and no
            // unboxing copy exists yet. Otherwise the video goes on at the computer with the game
            // copy in hand.
            if(dprefab != null && dprefab.gameObject.activeSelf && dprefab.box.mycollider.enabled && Game.instance.box.goUnboxing == null){
                manager.currentOrderQueue.targetObject = dprefab;
                // The target stays on the box, but next becomes false, so the action is paused.
                // This happens when another player will use the box or the delivery system is not
                // showing.
                if (Game.instance.CheckIfAnyPlayerIsWillBeUsing(manager.currentOrderQueue.targetObject,manager) || !Engine.Get().deliverySystem.isShowing)
                {
                    next = false; 
                }
                else{
                    manager.currentOrderQueue.wantedState = EPlayerStates.PS_BoxOpen;
                    manager.currentAction = EPlayerActions.PA_BoxOpen;
                }
            }else{
                //there is no PC Available or the video box is already there
                if(Game.instance.box.goUnboxing)
                {
                } 
                else{
                   // The held copy is created only once; later calls reuse the existing
                   // goUnboxing.
                   Game.instance.box.goUnboxing = Game.instance.itemsAssigner.GetCopyOfGame((int)gv.game.Id);
                }

                TComputer pc = Game.instance.tObjects.Find(o => o is TComputer && o.GetGroup() == gv.data.Id_group_pc && Game.instance.IsPCGroupComplete(o.GetGroup())) as TComputer;
                // These settings go to the order of Game.instance.player[0], not to manager, and
                // next stays true.
                Game.instance.player[0].currentOrderQueue.targetObject = pc;

                if(auto){
                    Game.instance.player[0].currentAction = EPlayerActions.PA_ComputerUseAuto;
                    Game.instance.player[0].currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUseAuto;
                }else{
                    Game.instance.player[0].currentAction = EPlayerActions.PA_UseComputer;
                    Game.instance.player[0].currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUse;
                }

                // The copy is parented to player[0]'s left hand bone, reset to the bone's origin
                // at 0.2 scale, then shown.
                Game.instance.box.goUnboxing.transform.SetParent(Game.instance.player[0].GetBipedbones().handBoneL);
                Game.instance.box.goUnboxing.transform.localPosition = Vector3.zero;
                Game.instance.box.goUnboxing.transform.localRotation = Quaternion.identity;
                Game.instance.box.goUnboxing.transform.localScale = Vector3.one*0.2f;
                Game.instance.box.goUnboxing.SetActive(true);
            }
            
        }
        else{
            TGenericConsole console = null;
            // For the PC platform the console must also sit in the video's PC group; other
            // platforms match on platform alone.
            if(gv.game.Id_platform == (long) GamingPlatformDAO.GamingPlatform.PC){
                console = Game.instance.tObjects.Find(obj => obj is TGenericConsole && obj.GetGroup() == gv.data.Id_group_pc && (long)(obj as TGenericConsole).platform == gv.game.Id_platform && currentPlatformsOwned.Find(p => p != null ) != null) as TGenericConsole;
            }
            else{
                console = Game.instance.tObjects.Find(obj => obj is TGenericConsole && (long)(obj as TGenericConsole).platform == gv.game.Id_platform && currentPlatformsOwned.Find(p => p != null) != null) as TGenericConsole;
            }
            
            if(console == null){
                Debug.Log("TGeneric console not found!");
            }
            PlayerStateManager workingVideo = null;
            if(console != null){
                workingVideo = console.NextUser();
            }

            // The console must exist, be unused and have a trStart transform; if any check fails,
            // next is false.
            if(console != null && !console.isBeingUsed && console.trStart != null)
            {
                if(console != null){
                    // Same access rule as GoEdit: only a queued collaborator other than manager
                    // who still has a working video blocks the console.
                    if(console.IsNextUser(manager) || workingVideo == null || !workingVideo.isCollaborator || Game.instance.GetEngine().GetCurrentWorkingVideo(workingVideo.youtuber.GetID()) == null){
                        
                        if(manager.currentOrderQueue == null) {
                            Debug.Log("Record play #"+platformName+"# manager.currentOrderQueue == null");
                            manager.PauseCurrentAction();
                            return false;
                        }
                        
                        manager.currentOrderQueue.targetObject = console;

                        // Branch order matters: names are tested for "Tablet", then "Portable",
                        // and only then does the object type separate computers from other
                        // consoles. Each branch takes the duo state for Live_GamingWFriends videos
                        // with a collaborator, else the Auto or manual state.
                        if(platformName.Contains("Tablet")){
                            Debug.Log("Record play tablet");
                            if(gv.videoType == VideoMaker.VideoType.Live_GamingWFriends && gv.collaborator != null){

                                // The collaborator must be in the scene. If not, the action is
                                // cancelled rather than paused and false is returned.
                                PlayerStateManager otherPlayer = Game.instance.GetPlayerInSceneWithId(gv.collaborator.GetID());

                                if(otherPlayer == null){
                                    manager.CancelCurrentAction();
                                    return false;
                                }
                                // The duo fields are written both on the order queue and on the
                                // manager itself.
                                manager.currentOrderQueue.playerIsActive = true;
                                manager.currentOrderQueue.targetPlayer = otherPlayer;
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_PlayTabletDuo;
                                manager.currentAction = EPlayerActions.PA_PlayTabletDuo;

                                manager.playerIsActive = true;
                                manager.targetPlayer = otherPlayer;
                            }
                            else if (auto){
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_TabletPlayAuto;
                                manager.currentAction = EPlayerActions.PA_TabletPlayAuto;
                            
                            }else{
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_UseTablet;
                                manager.currentAction = EPlayerActions.PA_UseTablet;
                            }
                        }else if (platformName.Contains("Portable")){
                            Debug.Log("Record play portable");
                            if(gv.videoType == VideoMaker.VideoType.Live_GamingWFriends && gv.collaborator != null){
                                PlayerStateManager otherPlayer = Game.instance.GetPlayerInSceneWithId(gv.collaborator.GetID());

                                if(otherPlayer == null){
                                    manager.CancelCurrentAction();
                                    return false;
                                }
                                manager.currentOrderQueue.playerIsActive = true;
                                manager.currentOrderQueue.targetPlayer = otherPlayer;
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_PlayPortableDuo;
                                manager.currentAction = EPlayerActions.PA_PlayPortableDuo;
                                
                                manager.playerIsActive = true;
                                manager.targetPlayer = otherPlayer;
                            }
                            else if (auto)
                            {
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_PortablePlayAuto;
                                manager.currentAction = EPlayerActions.PA_PortablePlayAuto;
                            
                            }else{
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_UsePortable;
                                manager.currentAction = EPlayerActions.PA_UsePortable;
                            }
                        }else if(console is TComputer){
                            if(gv.videoType == VideoMaker.VideoType.Live_GamingWFriends && gv.collaborator != null){
                                PlayerStateManager otherPlayer = Game.instance.GetPlayerInSceneWithId(gv.collaborator.GetID());

                                if(otherPlayer == null){
                                    manager.CancelCurrentAction();
                                    return false;
                                }
                                manager.currentOrderQueue.playerIsActive = true;
                                manager.currentOrderQueue.targetPlayer = otherPlayer;
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_PlayComputerDuo;
                                manager.currentAction = EPlayerActions.PA_PlayComputerDuo;

                                manager.playerIsActive = true;
                                manager.targetPlayer = otherPlayer;
                            }
                            else if (auto)
                            {
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_ComputerPlayAuto;
                                manager.currentAction = EPlayerActions.PA_ComputerPlayAuto;
                            
                            }else{
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_ComputerUse;
                                manager.currentAction = EPlayerActions.PA_UseComputer;                    
                            }
                        }else{
                            if(gv.videoType == VideoMaker.VideoType.Live_GamingWFriends && gv.collaborator != null){
                                PlayerStateManager otherPlayer = Game.instance.GetPlayerInSceneWithId(gv.collaborator.GetID());

                                if(otherPlayer == null){
                                    manager.CancelCurrentAction();
                                    return false;
                                }
                                manager.currentOrderQueue.playerIsActive = true;
                                manager.currentOrderQueue.targetPlayer = otherPlayer;
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_PlayConsoleDuo;
                                manager.currentAction = EPlayerActions.PA_PlayConsoleDuo;

                                manager.playerIsActive = true;
                                manager.targetPlayer = otherPlayer;
                            }
                            else if (auto)
                            {
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_ConsolePlayAuto;
                                manager.currentAction = EPlayerActions.PA_ConsolePlayAuto;
                            
                            }else{
                                manager.currentOrderQueue.wantedState = EPlayerStates.PS_ConsoleUse;
                                manager.currentAction = EPlayerActions.PA_UseConsole;                    
                            }
                        }
                        
                        next = true;
                        
                    }else{
                        next = false;
                    }
                }else{
                    next = false;
                }
                
            }else{
                next = false;
            }
        }
        
        // Every path that did not return early reaches this point. The youtuber becomes Idle
        // either way, but Recording is queued only on success.
        manager.youtuber.action = YoutuberController.YoutuberAction.Idle;

        if(!next){
            manager.PauseCurrentAction();
            return false;
        }else{
            manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Recording);
            return true;
        }
    }

    /// <summary>
    /// Sets up recording for a music video on a scene instrument of the video's type that the
    /// player physically owns. A music seat from objectsLoader fixes where players stand; without
    /// one, the main player is alerted and queued on the instrument. It returns false only for a
    /// non-music video, a missing order queue, or a missing instrument or duet partner; other paths
    /// return true.
    /// </summary>
    private static bool GoRecordMusic(PlayerStateManager manager, bool auto){
        if(manager.currentOrderQueue == null){
            manager.PauseCurrentAction();
            return false;
        }
        //Getting current video information
        VideoMaker v = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuber.GetID());
        VideoMakerMusic mv = null;
        if(v is VideoMakerMusic) mv = (VideoMakerMusic)v;
        if(mv == null) return false;

        //Does the user have the correct platform?
        InstrumentDAO.Instrument instrumentDef = (InstrumentDAO.Instrument)mv.instrument.Id;
        
        List<Instrument_data> currentInstrumentsOwned = InstrumentDAO.GetPhysicalOwnedInstruments(
                StoreDAO.PuchaseState.Purchased
                );
        
        // An instrument object qualifies only if its type equals the video's instrument and some
        // owned physical instrument has the same Id.
        TGenericInstrument console = Game.instance.tObjects.Find(obj => obj is TGenericInstrument && (obj as TGenericInstrument).instrument == instrumentDef && currentInstrumentsOwned.Find(ins => ins != null && ins.Id == mv.instrument.Id) != null ) as TGenericInstrument;

        if(console == null){
            Debug.Log("TGenericInstrument not found!");
            manager.CancelCurrentAction();
            return false;
        }

        PlayerStateManager workingVideo = console.NextUser();

        if(console != null ){
            // Same access rule as GoEdit and GoRecordGaming.
            if(console.IsNextUser(manager) || workingVideo == null || !workingVideo.isCollaborator || Game.instance.GetEngine().GetCurrentWorkingVideo(workingVideo.youtuber.GetID()) == null){

                manager.currentOrderQueue.targetObject = console;

                // The seat's active and passive positions become the instrument's start and
                // duo-passive transforms. A null seat sends the main player to the notification
                // branch below.
                ObjectsLoaderMusic_SeatDefinition seatDef = Engine.Get().objectsLoader.GetFreeMusicSeat(manager,console);
                if(seatDef != null){
                    console.assignedPlaySeat = seatDef;
                    console.trStart = console.assignedPlaySeat.positionActive;
                    console.trDuoPassive = console.assignedPlaySeat.positionPasive;

                    if(mv.videoType == VideoMaker.VideoType.Duet && mv.collaborator != null && mv.instrument2 != null){

                        PlayerStateManager otherPlayer = Game.instance.GetPlayerInSceneWithId(mv.collaborator.GetID());

                        InstrumentDAO.Instrument instrumentDef2 = (InstrumentDAO.Instrument)mv.instrument2.Id;
        
        
                        // The second instrument is matched by type only, with no ownership check.
                        // It takes the first instrument's seat positions, so both players share
                        // one seat definition.
                        TGenericInstrument console2 = Game.instance.tObjects.Find(obj => obj is TGenericInstrument && (obj as TGenericInstrument).instrument == instrumentDef2) as TGenericInstrument;

                
                        if(otherPlayer == null || console2 == null){
                            manager.CancelCurrentAction();
                            return false;
                        }

                        console2.trStart = console.assignedPlaySeat.positionActive;
                        console2.trDuoPassive = console.assignedPlaySeat.positionPasive;


                        manager.currentOrderQueue.targetObjectExtra = console2;
                        manager.currentOrderQueue.playerIsActive = true;
                        manager.currentOrderQueue.targetPlayer = otherPlayer;
                        manager.currentOrderQueue.wantedState = EPlayerStates.PS_PlayMusicDuo;
                        manager.currentAction = EPlayerActions.PA_PlayMusicDuo;

                        manager.playerIsActive = true;
                        manager.targetPlayer = otherPlayer;
                    }else{

                        if (auto)
                        {
                            manager.currentOrderQueue.wantedState = EPlayerStates.PS_PlayMusicAuto;
                            manager.currentAction = EPlayerActions.PA_PlayMusicAuto;
                        
                        }else{
                            // In manual mode a new OA_CreateVideo order targeting the instrument
                            // is enqueued before the current order's state is set.
                            manager.EnqueueAction(new OrderQueue(EOrderActions.OA_CreateVideo, manager,console));
                            manager.currentOrderQueue.wantedState = EPlayerStates.PS_PlayMusic;
                            manager.currentAction = EPlayerActions.PA_PlayMusic;
                        }
                    }
                }else{
                    
                    // Without a seat, the main player is notified and joins the instrument's use
                    // queue at most once every 20 seconds, and true is returned either way.
                    // Example: with last_alert_time at 100, a call at 115 shows nothing (15 < 20),
                    // while one at 121 alerts and stores 121.
                    if(manager.IsMainPlayer){
                        if(Time.realtimeSinceStartup - last_alert_time > 20 || last_alert_time < 0){
                            UINotification.Data d = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);

                            d.des = LocaleManager.getLiteral("_music_working_youtuber_des");

                            UIController.instance.uiNotificationsManager.EnqueueNotification(d, manager.youtuber);
                            manager.PauseCurrentAction();
                            console.AddToUseQueue(manager);
                            last_alert_time = Time.realtimeSinceStartup;
                        }
                        
                        return true;
                    }
                    // A collaborator without a seat has its action cancelled, but it still falls
                    // through to the Idle and Recording setup and returns true.
                    if(manager.isCollaborator){
                        manager.CancelCurrentAction();
                    }
                }
                    
                
            }else{
                // When the access rule fails, the main player is queued and notified with a 30
                // second gap. Both branches share last_alert_time: after an alert at 100 in the
                // seat branch, a call at 125 here stays quiet (25 < 30).
                if(manager.IsMainPlayer){
                    if(Time.realtimeSinceStartup - last_alert_time > 30 || last_alert_time < 0){
                        if(console != null){
                            manager.currentOrderQueue.targetObject = console;
                            console.AddToUseQueue(manager);
                        } 

                        UINotification.Data d = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);

                        d.des = LocaleManager.getLiteral("_music_working_youtuber_des");

                        UIController.instance.uiNotificationsManager.EnqueueNotification(d, manager.youtuber);
                        manager.PauseCurrentAction();
                        last_alert_time = Time.realtimeSinceStartup;
                    }
                    return true;
                }
                if(manager.isCollaborator){
                    manager.CancelCurrentAction();
                }
            }
        }
        
        manager.youtuber.action = YoutuberController.YoutuberAction.Idle;

        manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Recording);
        return true;
    }

    /// <summary>
    /// Sets up recording for a Cocina video at the first TChefDesk in tObjects. It fills a
    /// PlayerHouseCocinaState.StateData with the video's utensils, one ingredient and a start seat,
    /// and stores it on the order queue. It then picks a duo state for CocinandoCon videos with a
    /// collaborator, or a solo state set by auto mode and by whether the video is RepasandoTecnica.
    /// </summary>
    private static bool GoRecordCocina(PlayerStateManager manager, bool auto){
        Debug.Log("Go GoRecordCocina");
        if(manager.currentOrderQueue == null){
            manager.PauseCurrentAction();
            return false;
        }


        //Getting current video information
        VideoMaker v = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuber.GetID());
        VideoMakerCocina mv = null;
        if(v is VideoMakerCocina) mv = (VideoMakerCocina)v;
        if(mv == null) return false;

        // The cast is applied to Find's result, so a missing desk gives null and the check below
        // returns false without pausing or cancelling.
        TChefDesk chefdesk = (TChefDesk)Game.instance.tObjects.Find(to => to is TChefDesk);
        
        if(chefdesk == null){
            return false;
        }

        PlayerHouseCocinaState.StateData stateData;
        stateData = new PlayerHouseCocinaState.StateData();
        stateData.util1 = mv.utensilio1;
        stateData.util2 = mv.utensilio2;
        // Only one ingredient is kept: the first of Id_ingrediente1, 2 and 3 that is positive.
        // Example: ids 0, 7 and 3 load ingredient 7. With no recipe or no positive id the
        // ingredient is not set here.
        if(mv.receta != null){
            if(mv.receta.Id_ingrediente1 > 0)
            {
                stateData.ingrediente = IngredienteDAO.getById(mv.receta.Id_ingrediente1);
                    
            }
            else if (mv.receta.Id_ingrediente2 > 0)
            {
                stateData.ingrediente = IngredienteDAO.getById(mv.receta.Id_ingrediente2);

            }
            else if (mv.receta.Id_ingrediente3 > 0)
            {
                stateData.ingrediente = IngredienteDAO.getById(mv.receta.Id_ingrediente3);

            }
        }

        // The main player, and anyone recording a manual video (Automatic == 0), takes the seat
        // from GetCocinaSeat. Others ask for a collaborator seat for this manager.
        if(manager.IsMainPlayer || mv.data.Automatic == 0){
            stateData.myCocinaStartAction = Engine.Get().objectsLoader.GetCocinaSeat();

            // isBeingUsed on the seat holds the occupying PlayerStateManager, not a flag.
            PlayerStateManager playerinthere = stateData.myCocinaStartAction.isBeingUsed;

            //if youtuber in there -> that player should move
            if(Loader.IsInHouse() && playerinthere != null && playerinthere != manager){
                playerinthere.currentAction = EPlayerActions.PA_None;
                playerinthere.ChangeState(EPlayerStates.PS_Idle);
                AI_Base ai = playerinthere.gameObject.GetComponent<AI_Base>();
                if(ai != null){
                    ai.forceMove = true;
                }
            }

        }else{
            stateData.colaboratorStartAction = Engine.Get().objectsLoader.GetFreeCocinaSeat_Collaborator(manager);
        }

        if(chefdesk == null){
            Debug.Log("TChefDesk not found!");
            manager.CancelCurrentAction();
            return false;
        }
        
        manager.currentOrderQueue.targetObject = chefdesk;
        manager.currentOrderQueue.cocinaStatedata = stateData;
        

                    

        
        //Collaborator cocina, different state



        if(mv.videoType == VideoMaker.VideoType.CocinandoCon && mv.collaborator != null){

            PlayerStateManager otherPlayer = Game.instance.GetPlayerInSceneWithId(mv.collaborator.GetID());


                
            if(otherPlayer == null ){
                manager.CancelCurrentAction();
                return false;
            }

            // The desk's start transform becomes the seat's passive position and its duo-passive
            // transform the active one, the reverse of the music duet mapping. A collaborator seat
            // leaves the desk transforms unchanged.
            if(chefdesk != null && stateData.myCocinaStartAction != null) {
                chefdesk.trStart = stateData.myCocinaStartAction.positionPasive;
                chefdesk.trDuoPassive = stateData.myCocinaStartAction.positionActive;
            }


            manager.currentOrderQueue.playerIsActive = true;
            manager.currentOrderQueue.targetPlayer = otherPlayer;
            manager.currentOrderQueue.wantedState = EPlayerStates.PS_HouseCocinaDuo;
            manager.currentAction = EPlayerActions.PA_HouseCocinaDuo;

            manager.playerIsActive = true;
            manager.targetPlayer = otherPlayer;
        }else{

            if (auto)
            {               
                if(mv.videoType != VideoMaker.VideoType.RepasandoTecnica){
                    manager.currentOrderQueue.wantedState = EPlayerStates.PS_HouseCocinaAuto;
                    manager.currentAction = EPlayerActions.PA_HouseCocinaAuto;
                }else{
                    manager.currentOrderQueue.wantedState = EPlayerStates.PS_HouseCocinaTecnicaAuto;
                    manager.currentAction = EPlayerActions.PA_HouseCocinaTecnicaAuto;
                }
            
            }else{

                if(mv.videoType != VideoMaker.VideoType.RepasandoTecnica){
                    manager.currentOrderQueue.wantedState = EPlayerStates.PS_HouseCocina;
                    manager.currentAction = EPlayerActions.PA_HouseCocina;
                }else{
                    manager.currentOrderQueue.wantedState = EPlayerStates.PS_HouseCocinaTecnica;
                    manager.currentAction = EPlayerActions.PA_HouseCocinaTecnica;
                }
            }
        }
                
            
        
        
        manager.youtuber.action = YoutuberController.YoutuberAction.Idle;

        manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Recording);
        return true;
    }
    /// <summary>
    /// Entry point for recording, dispatching on the youtuber's current working video. Vlog and
    /// Interview videos are configured here whatever their channel. Otherwise Gaming, Music and
    /// Cocina channels go to their helpers, and any other channel returns false with nothing
    /// changed.
    /// </summary>
    public static bool GoRecord(this PlayerStateManager manager)
    {
        VideoMaker v = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuber.GetID());
        // Without a working video, the youtuber whose ID matches Engine.Get().youtuber only
        // pauses; any other youtuber has all its orders cancelled.
        if(v == null) {
            if(manager != null && manager.youtuber != null && manager.youtuber.GetID() == Engine.Get().youtuber.GetID()){
                manager.PauseCurrentAction();
            }else{
                manager.CancelAllOrders();
            }
            
            return false;
        }
        if(v.videoType == VideoMaker.VideoType.Vlog){
            manager.currentOrderQueue.wantedState = EPlayerStates.PS_RecordVlog;
            manager.currentAction = EPlayerActions.PA_RecordVlog;
            manager.youtuber.action = YoutuberController.YoutuberAction.Idle;
            manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Recording);
            return true;
        }
        else if(v.videoType == VideoMaker.VideoType.Interview){
            manager.currentOrderQueue.wantedState = EPlayerStates.PS_RecordInterview;
            manager.currentAction = EPlayerActions.PA_RecordInterview_Interaction;
            manager.youtuber.action = YoutuberController.YoutuberAction.Idle;
            manager.youtuber.SetFutureAction(YoutuberController.YoutuberAction.Recording);
            // Interview also marks the manager as the active player, which Vlog does not.
            manager.playerIsActive = true;
            return true;
        }

        // Automatic == 1 selects the Auto states in the helpers; any other value is manual.
        bool auto = v.data.Automatic == 1;

        
        if(v.channelType == ChannelDAO.ChannelType.Gaming){
            return GoRecordGaming(manager, auto);
        }
         if(v.channelType == ChannelDAO.ChannelType.Music){
            return GoRecordMusic(manager, auto);
        }
        if(v.channelType == ChannelDAO.ChannelType.Cocina){
            return GoRecordCocina(manager, auto);
        }

        return false;
    }
}
