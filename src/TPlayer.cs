/*
 * Turns clicks on a character into a circular context menu, then runs the action for the entry id
 * that gets chosen. ClickedObject first checks interactability, floor and technician state. It
 * then either lists options for the player's own youtuber, which ClickedPlayerChar handles, or has
 * a builder fill the shared items list for a seller, friend or company representative. In that
 * second case it also attaches a lambda that maps each id to talks, video orders, courses or
 * collaborator changes. The builders and the lambda share items, friend and subjectValues: these
 * are set while building and read when an entry is picked. RecordInterview and RecordVLog replace
 * any pending video order, and GetCameraWebcamController picks the character's webcam for the
 * current video type.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Component for a clickable character. targetPlayer has to be assigned before a click, because
/// ClickedObject reads its floor and technician flag before anything else.
/// </summary>
public class TPlayer : TActionObject
{
    public PlayerStateManager targetPlayer;
    // Order id a menu opened on this player belongs to; -1 (none) makes UISpawner.RemoveMenu close every menu.
    public int orderOwner = -1;

    /// <summary>
    /// Friend record for targetPlayer's youtuber, fetched again on each click on another character
    /// and null when none exists. The menu callback passes it to every PerformAction.
    /// CreateNormalYoutuberMenu only runs when it is non-null.
    /// </summary>
    private DAO.Friend_data friend;

    /// <summary>
    /// Entries built for the latest click. The talk-subject branch of the callback searches this
    /// same list, so it has to stay as built until the choice is made; the next click replaces it.
    /// </summary>
    private List<UICircularMenu.MenuData> items;
    private List<PlayerTalkState.ETalkSubject> subs;
    /// <summary>
    /// Taken from TalkInteraction.subjectValues when talk-subject entries are built. The callback
    /// passes the value stored for the chosen subject as PerformAction's last argument.
    /// </summary>
    private Dictionary<PlayerTalkState.ETalkSubject, int> subjectValues;

    /// <summary>
    /// These three flags are set once the matching special request (10000, 10004, 10005) is chosen,
    /// and CreateCompanyNPCMenu then stops offering it from this object. Nothing here resets them.
    /// </summary>
    private bool ask_game = false;
    private bool ask_song = false;
    private bool ask_receta = false;

    /// <summary>
    /// Returns one of targetPlayer's three webcam controllers, chosen by the type of the current
    /// working video. It returns null when there is no target or no such video. Any type other than
    /// Vlog or Game_Unboxing, e.g. Interview, gets the interview camera.
    /// </summary>
    public override CameraWebCamRealtimeRT GetCameraWebcamController()
    {
        if (targetPlayer == null)
            return null;

        // The lookup uses the controlled youtuber's id, not the target's, so the camera choice
        // follows the player's own video.
        VideoMaker actual = Engine.Get().GetCurrentWorkingVideo(Engine.Get().youtuber.GetID());
        if (actual == null)
            return null;

        if (actual.videoType == VideoMaker.VideoType.Vlog)
        {
            return targetPlayer.cameraWebVlog;
        }
        else if (actual.videoType == VideoMaker.VideoType.Game_Unboxing)
        {
            return targetPlayer.cameraWebUnboxing;
        }
        else {
            return targetPlayer.cameraWebInterview;
        }
    }

    /// <summary>
    /// Called with the click position. After its guards it either opens the own-character menu or
    /// builds another character's menu with a large id dispatch callback.
    /// </summary>
    public override void ClickedObject(Vector3 world)
    {
        // Nothing happens while the selected youtuber can't interact.
        if (!Engine.Get().IsSelectedYoutuberInteractable())
            return;

        // Characters on a floor above the active one ignore clicks; those on the same or a lower
        // floor respond.
        if (targetPlayer.currentFloor > Game.instance.currentActiveFloor) return;

        //If it's a technical don't show menu
        if (targetPlayer.isTechnician) return;

        // Base click handling runs only once the floor and technician guards have passed.
        base.ClickedObject(world);

        // A new list for each click; both the own-character and the other-character paths fill it.
        items = new List<UICircularMenu.MenuData>();
        items.Clear();

        // No menu while the character runs the concert-playing AI. The exact type is compared, so
        // a subclass of AI_ConcertPlay would not match.
        if (targetPlayer.currentAI != null && targetPlayer.currentAI.GetType() == typeof(AI_ConcertPlay))
        {
            return;
        }

        // Own character: only ids 0, 1 and 907 can be added here, and ClickedPlayerChar handles
        // them.
        if (targetPlayer.youtuberID == Engine.Get().youtuber.GetID())
        {
            // At photocall and fair scenes, the vlog entry (id 0) needs no pending video, the Vlog
            // progress element unlocked and no earlier vlog by this character. RecordVLog sets
            // hasDoneVlog, so the entry shows only once.
            if (Loader.ActualScene == Loader.Escenario.Photocall_Cine || Loader.ActualScene == Loader.Escenario.Photocall_Present 
                || Loader.ActualScene == Loader.Escenario.Feria1 || Loader.ActualScene == Loader.Escenario.Feria2 || Loader.ActualScene == Loader.Escenario.Feria3)
            {
                if (Engine.Get().pendingWorkingVideoMaker == null)
                {
                    bool canAct = Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.Vlog);
                    if (canAct && !targetPlayer.hasDoneVlog)
                    {
                        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_record_vlog"), 0));
                    }
                }
            }
            else if (Loader.IsInHouse())
            {
                // The composition entry (id 1) needs a Music channel and the OriginalSong talent.
                if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music && Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.OriginalSong))
                {
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_crear_composicion"), 1));
                }

                VideoMaker video = Engine.Get().GetCurrentWorkingVideo(targetPlayer.youtuber.GetID());
                // Counts as pending publish when the current video belongs to this youtuber, is in
                // Pending and has Publish_asap 0.
                bool pendingPublish = video != null && video.data.Id_youtuber == targetPlayer.youtuber.GetID() && video.status == VideoMaker.EState.Pending && video.data.Publish_asap == 0;

                if (pendingPublish)
                {
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_player_pending_video_to_publish"), 907));
                }
            }
            
            // If no condition above added an entry, no menu opens.
            if (items.Count > 0)
            {
                UISpawner.CreateMenu(world, items.ToArray(), ClickedPlayerChar, this);
            }
        }
        else
        {
            // Any friend interaction in progress is saved before the next character's menu is
            // built.
            if (Game.instance.GetEngine().youtuber.currentFriendInteraction != null)
            {
                Game.instance.GetEngine().youtuber.currentFriendInteraction.Save();
            }

            // Null when there is no friend record for this youtuber. That sends the click past the
            // friend branch to the company-representative test or the last fallback.
            friend = FriendData.GetByYoutuber(targetPlayer.youtuberID);
            AI_Talk talkCompany = targetPlayer.GetComponent<AI_Talk>();
            // Builders are checked in order: seller, then friend, then company representative
            // (Is_professional 2), then CreateMyselfMenu.
            if (targetPlayer.sellsStuff) // salesman has priority
            {
                CreateSellerMenu();
            }
            else if (friend != null)
            {
                // A character with an AI_Talk component gets only the talk entry 111007, and only
                // until that component's _once is set. The full friend menu is for characters
                // without it.
                if (talkCompany != null)
                {
                    if (!talkCompany._once)
                    {
                        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Talk"), 111007));
                    }
                }
                else
                {
                    CreateNormalYoutuberMenu();
                }
            }
            else if (targetPlayer != null && targetPlayer.youtuber != null
                && targetPlayer.youtuber.data.Is_professional == 2)
            {
                if (talkCompany != null)
                {
                    if (!talkCompany._once)
                    {
                        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Talk"), 111007));
                    }
                }
                else
                {
                    CreateCompanyNPCMenu();
                }
            }
            else
            {
                CreateMyselfMenu();
            }

            // No menu opens when the chosen builder added nothing, e.g. a seller whose reward is
            // already owned.
            if (items.Count == 0) return;

            // The lambda captures talkCompany and reads items, friend and subjectValues at the
            // moment an entry is chosen, not when the menu opens.
            UISpawner.CreateMenu(world, items.ToArray(), (index) =>
            {
                Debug.Log("Menu clicked " + index);
                // Clears the object's clicked state first, whichever id was chosen.
                NotClickedObject();
                if (index == 111007)
                {
                    // Only reachable when talkCompany exists, because 111007 is added only in that
                    // case.
                    talkCompany.StartTalk();
                }
                else if (index == 995) // Record interview
                {
                    RecordInterview();
                }
                else if (index == 906) // Pending video publish
                {
                    Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.SeleccionarColaborador);
                    VideoMaker pending = Engine.Get().GetCurrentWorkingVideo(targetPlayer.youtuber.GetID());
                    UIController.instance.ShowVideoResult(pending);
                }
                else if (index == 999) // Get out
                {
                    // Get out (999) works by flagging the character's AI to leave; without an
                    // AI_Base nothing happens.
                    AI_Base baseA = targetPlayer.gameObject.GetComponent<AI_Base>();
                    if (baseA != null)
                        baseA.exitNow = true;
                }
                else if (index == 10000)
                {
                    // Each special request is sent as a talk on a fixed subject with value 1. Its
                    // flag then hides the entry from later menus built by this object.
                    Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.GamePresentation, 1);
                    ask_game = true;
                }
                else if (index == 10004) {
                    Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.FreeSong, 1);
                    ask_song = true;
                }
                else if (index == 10005) {
                    Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.FreeReceta, 1);
                    ask_receta = true;
                }
                else if (index == 997) // Black Market
                {
                    Debug.Log("Black market cloth");
                    Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.BlackMarket, 1);
                }
                else if (index == 900) // Black Market Console
                {
                    Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.BlackMarketConsole, 1);
                }
                else if (index == 901) // Black Market Game
                {
                    Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.BlackMarketGame, 1);
                }
                else if (index == 800)
                {
                    // Ids 800, 840 and 841 are acted on only if the character isn't already
                    // leaving the house, which can change between opening the menu and choosing.
                    if (targetPlayer.currentAction != EPlayerActions.PA_ExitHouse)
                        Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.Multiplayer, 1);
                }
                else if (index == 840)
                {
                    if (targetPlayer.currentAction != EPlayerActions.PA_ExitHouse)
                        Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.Duet, 1);
                }
                else if (index == 841)
                {
                    if (targetPlayer.currentAction != EPlayerActions.PA_ExitHouse)
                        Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.CocinandoCon, 1);
                }
                else if (index == 842)
                {
                    if (targetPlayer.currentAction != EPlayerActions.PA_ExitHouse)
                    {
                        // For 842, the character's orders are cancelled and replaced by an
                        // automatic creation. The steps are: a 0.4 remaining time, the
                        // isDiscoveringReceta flag, order, action, next action, and a new queue
                        // whose wanted state is PS_CreateRecetaAuto. The change to PS_Idle comes
                        // only after all of these are set. While isDiscoveringReceta is set
                        // without hasRecetaReady, CreateNormalYoutuberMenu returns nothing for
                        // this collaborator.
                        targetPlayer.CancelAllOrders();
                        targetPlayer.youtuber.SetCreateCompositionRemainingTime(0.4f);
                        targetPlayer.youtuber.isDiscoveringReceta = true;
                        targetPlayer.currentOrder = EOrderActions.OA_CreateRecetaAuto;
                        targetPlayer.currentAction = EPlayerActions.PA_CreateRecetaAuto;
                        targetPlayer.youtuber.nextAction = YoutuberController.YoutuberAction.CreateRecetaAuto;
                        targetPlayer.currentOrderQueue = new OrderQueue(EOrderActions.OA_CreateRecetaAuto, targetPlayer);
                        targetPlayer.currentOrderQueue.wantedState = EPlayerStates.PS_CreateRecetaAuto;
                        targetPlayer.ChangeState(EPlayerStates.PS_Idle);
                    }
                }
                else if (index == 843){
                    // For 843, the result is built from the collaborator's best completed course,
                    // cast to Courses.CourseType. hasRecetaReady is cleared before the screen is
                    // filled, so entry 843 disappears from later menus.
                    int type = Engine.Get().courses.GetBestRecetaCourseCompleted(targetPlayer.youtuberID);
                    DAO.Cocina_receta cr = CocinaLibraryDAO.CreateColabReceta((Courses.CourseType)type);
                    UIController.instance.ShowScreen(UIController.EPopup.CrearReceta);
                    UICrearReceta creatorR = (UICrearReceta)UIController.instance.GetScreen(UIController.EPopup.CrearReceta);
                    targetPlayer.youtuber.hasRecetaReady = false;
                    creatorR.FillResultColabData(cr);
                }
                else if (index == 801) // COLABORACION GAMING
                {
                    // For 801, the three pending-multiplayer flags are cleared. The player then
                    // gets a collection order on the first TCollectionGames in tObjects, carrying
                    // the collaborator's id, and the tutorial objective is completed.
                    UIGamesCollection.MultiplayerGamePending = false;
                    UISongsCollection.MultiplayerGamePending = false;
                    UICookingCollection.MultiplayerVideoPending = false;
                    Game.instance.player[0].EnqueueAction(
                        new OrderQueue(EOrderActions.OA_Collection, Game.instance.player[0],
                           Game.instance.tObjects.Find((o) => { return o is TCollectionGames; }),
                        targetPlayer.youtuber.GetID())
                        );

                    Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.SeleccionarColaborador);
                }
                else if (index == 802) // NOT USED
                {
                    return;
                }
                else if (index == 803) // Fire collaborator
                {
                    // Firing needs confirmation. The photo loads through a callback, the
                    // two-button popup shows it, and only the OK answer sends StopColaboration.
                    Game.instance.youtubeGen.GetPhoto(targetPlayer.youtuber, (Sprite s, Object data) =>
                    {
                        UIController.instance.ShowGenericPopupBiOkCancel(LocaleManager.getLiteral(targetPlayer.youtuber.name), LocaleManager.getLiteral("_are_you_firing_me"), LocaleManager.getLiteral("minihistoria_positive_button_5"), LocaleManager.getLiteral("minihistoria_negative_button_5"), s, (ok) => {
                            if (ok)
                            {
                                Engine.Get().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.StopColaboration, this, friend, PlayerTalkState.ETalkSubject.None, 1);
                            }
                        });
                    });
                }
                else if (index == 804) // START COURSE WITH ACTIVE YOUTUBER THIS HOUSE
                {
                    // A collaborator already in a course gets a thought notification instead.
                    // Otherwise its id is stored in courses.youtuberCourse and the course screen
                    // opens.
                    if (Engine.Get().courses.GetIsCourseActive(targetPlayer.youtuberID))
                    {
                        UINotification.Data notif = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
                        notif.des = LocaleManager.getLiteral("_already_coursing_desc");
                        UIController.instance.uiNotificationsManager.EnqueueNotification(notif, targetPlayer.youtuber);
                    }
                    else
                    {
                        Engine.Get().courses.youtuberCourse = targetPlayer.youtuberID;
                        UIController.instance.ShowScreen(UIController.EPopup.Courses);
                    }
                }
                else if (index == 805)
                {
                    // The results screen learns which youtuber to show through the static
                    // UICourseResult.yid, set just before it opens.
                    UICourseResult.yid = targetPlayer.youtuber.GetID();
                    UIController.instance.ShowScreen(UIController.EPopup.CourseResults);
                }
                else if (index == 845) // Discard video
                {
                    // Discard cancels this youtuber's working video first, then the character's
                    // current action.
                    Engine.Get().CancelCurrentWorkingVideo(targetPlayer.youtuber.GetID());
                    targetPlayer.CancelCurrentAction(-1);
                }
                else if (index == 1111)
                {
                    Game.instance.ShowProfile(targetPlayer.youtuber, false, false);
                }
                else if (index >= 24000 && index < 24100)
                {
                    // Talk-subject entries use ids counting up from 24000, so a range check plus a
                    // search of items recovers the subject. More than 100 subjects would leave
                    // this range.
                    UICircularMenu.MenuData menuData = items.Find((it) => it.id == index);
                    if (menuData != null)
                    {
                        if (subjectValues.ContainsKey(menuData.talkSubject))
                        {
                            // subs is cleared so the next menu computes fresh subjects. The Yatch
                            // subject sends nothing once PlaceEvent.AskedToGoToYatch is set.
                            targetPlayer.subs = null;
                            if (!PlaceEvent.AskedToGoToYatch || menuData.talkSubject != PlayerTalkState.ETalkSubject.Yatch)
                                Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, menuData.talkSubject, subjectValues[menuData.talkSubject]);
                        }
                    }
                }
                else
                {
                    // The remaining ids are cast back to FriendData.EFriendActions;
                    // CreateNormalYoutuberMenu adds those entries with (int)actions[i].Action as
                    // the id. For company representatives, any id reaching here, including 991,
                    // becomes a Game talk and unlocks the company whose Id_npc matches, if it is
                    // listed.
                    FriendData.EFriendActions friendAction = (FriendData.EFriendActions)index;
                    if (targetPlayer.youtuber.data.Is_professional == 2) // Company talk about games
                    {
                        Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.Game, 1);
                        DAO.Company c = CompanyDAO.UnlockedCompanies.Find((uc) => { return uc.Id_npc == targetPlayer.youtuber.GetID(); });
                        if (c != null)
                            CompanyDAO.UnlockCompany((int)c.Id_company);
                    }
                    else if (Game.instance.GetEngine().eventController != null && friendAction == FriendData.EFriendActions.Talk && !Loader.IsInHouse())
                    {
                        // This branch is reached for a plain talk outside the house when an event
                        // controller exists, and the subject is drawn at random by channel type.
                        // In Gaming, 0.4 or less gives Game, up to 0.7 gives Platform and anything
                        // above gives Channel, e.g. 0.55 gives Platform. Music splits the same way
                        // with Song and Instrument. Other channel types, apart from Cocina, send
                        // nothing.
                        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
                        {
                            float random = Random.Range(0f, 1f);
                            if (random <= 0.4f)
                            {
                                Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.Game, 1);
                            }
                            else if (random <= 0.7f)
                            {
                                Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.Platform, 1);
                            }
                            else
                            {
                                Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.Channel, 1);
                            }
                        }
                        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
                        {
                            float random = Random.Range(0f, 1f);
                            if (random <= 0.4f)
                            {
                                Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.Song, 1);
                            }
                            else if (random <= 0.7f)
                            {
                                Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.Instrument, 1);
                            }
                            else
                            {
                                Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.Channel, 1);
                            }
                        } else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina) {
                            // Cocina uses two bands: 0.7 or less talks about Channel, and e.g.
                            // 0.82 gives CookingChannel.
                            float random = Random.Range(0f, 1f);
                            if (random <= 0.7f)
                            {
                                Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.Channel, 1);
                            }
                            else
                            {
                                Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, FriendData.EFriendActions.Talk, this, friend, PlayerTalkState.ETalkSubject.CookingChannel, 1);
                            }
                        }
                    }
                    else
                    {
                        // For a talk, the player's talk subject is reset and talks are counted per
                        // youtuber in dictTalks: the first talk stores 0 and each later one adds
                        // 1.
                        if (friendAction == FriendData.EFriendActions.Talk)
                        {
                            Game.instance.player[0].talkSubject = PlayerTalkState.ETalkSubject.None;
                            if (!Game.instance.GetEngine().eventController.dictTalks.ContainsKey(targetPlayer.youtuber.GetID()))
                            {
                                Game.instance.GetEngine().eventController.dictTalks.Add(targetPlayer.youtuber.GetID(), 0);
                            }
                            else
                            {
                                Game.instance.GetEngine().eventController.dictTalks[targetPlayer.youtuber.GetID()] += 1;
                            }
                        }

                        // Asking for collaboration opens the youtuber's profile instead of acting
                        // directly. Every other action goes to PerformAction with no subject and
                        // value 1.
                        if (friendAction == FriendData.EFriendActions.AskColaboration) {
                            Game.instance.ShowProfile(targetPlayer.youtuber, true, false);
                        } else {
                            Game.instance.GetEngine().npc.PerformAction(Game.instance.player[0], targetPlayer, friendAction, this, friend, PlayerTalkState.ETalkSubject.None, 1);
                        }
                    }
                }
            }, this);
        }
    }

    /// <summary>
    /// Acts only when the active menu was opened for this object (queEs), so destroying one
    /// character leaves another object's menu open.
    /// </summary>
    void OnDestroy()
    {
        UICircularMenu menu = UISpawner.GetActiveMenu();
        if (menu == null)
            return;

        if (menu.queEs == this)
        {
            UISpawner.RemoveMenu(-1);
        }
    }

    /// <summary>
    /// Replaces the player's video-creation order with an interview of targetPlayer. It cancels the
    /// player's working video, cancels a queued OA_CreateVideo by its id, and cancels the running
    /// order with -1 if that order is OA_CreateVideo. Then it enqueues a new creation order that
    /// targets targetPlayer.
    /// </summary>
    private void RecordInterview()
    {
        Engine.Get().CancelCurrentWorkingVideo(Game.instance.player[0].youtuber.GetID());
        OrderQueue ord = Game.instance.player[0].actionQueue.Find((a) => { return a.order == EOrderActions.OA_CreateVideo; });

        if (ord != null)
        {
            Game.instance.player[0].CancelCurrentAction(ord.id);
        }

        if (Game.instance.player[0].currentOrderQueue != null && Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_CreateVideo)
        {
            Game.instance.player[0].CancelCurrentAction(-1);
        }

        OrderQueue reaction = new OrderQueue(EOrderActions.OA_CreateVideo, targetPlayer, this);
        reaction.playerIsActive = true;
        bool action = Game.instance.player[0].EnqueueAction(reaction);

        if (action)
        {
            // The video is built only if the enqueue was accepted, so a refused order leaves no
            // pending video. Collaborator and interviewee are set after NextStep.
            VideoMaker vm = new VideoMakerGeneric(VideoMaker.VideoType.Interview, (int)ChannelDAO.getChannel().Id, Engine.Get().youtuber.GetID());
            vm.CreateVideo(1, 1, -1, -1, -1, -1);
            Engine.Get().pendingWorkingVideoMaker = vm;
            Game.instance.GetEngine().videoMaker.Add(vm);
            vm.NextStep();
            vm.collaborator = targetPlayer.youtuber;
            vm.data.Id_interviewed = targetPlayer.youtuber.GetID();
            // For a company representative, an InterviewNPC action is recorded for the unlocked
            // company whose Id_npc matches; nothing is recorded if none does.
            if (YoutuberDAO.GetYoutuber(targetPlayer.youtuber.GetID()).Is_professional == (int)YoutuberDAO.Profesionality.CompanyRepresentant)
            {
                DAO.Company c = CompanyDAO.UnlockedCompanies.Find((uc) => { return uc.Id_npc == targetPlayer.youtuber.GetID(); });
                if (c != null)
                    CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.InterviewNPC, (int)c.Id_company);
            }
        }
    }

    /// <summary>
    /// Uses the same cancel steps as RecordInterview. Here the vlog video is created, marked
    /// pending and advanced before its order is queued. hasDoneVlog is set first, so the
    /// own-character menu stops offering the vlog for this character.
    /// </summary>
    private void RecordVLog()
    {   
        targetPlayer.hasDoneVlog = true;
        Engine.Get().CancelCurrentWorkingVideo(Game.instance.player[0].youtuber.GetID());
        OrderQueue ord = Game.instance.player[0].actionQueue.Find((a) => { return a.order == EOrderActions.OA_CreateVideo; });

        if (ord != null)
        {
            Game.instance.player[0].CancelCurrentAction(ord.id);
        }

        if (Game.instance.player[0].currentOrderQueue != null && Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_CreateVideo)
        {
            Game.instance.player[0].CancelCurrentAction(-1);
        }

        VideoMaker vm = new VideoMakerGeneric(VideoMaker.VideoType.Vlog, (int)ChannelDAO.getChannel().Id, Engine.Get().youtuber.GetID());
        Engine.Get().pendingWorkingVideoMaker = vm;
        vm.CreateVideo(1, 1, -1, -1, -1, -1);
        Game.instance.GetEngine().videoMaker.Add(vm);
        vm.NextStep();
        // The order targets the player's own character, whereas RecordInterview targets
        // targetPlayer.
        Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_CreateVideo, Game.instance.player[0], this));
    }

    /// <summary>
    /// Callback for the own-character menu; it handles the ids added in ClickedObject's own branch.
    /// </summary>
    void ClickedPlayerChar(int index)
    {
        NotClickedObject();
        if (index == 0)
        {
            RecordVLog();
        }
        else if (index == 1)
        {
            UIController.instance.ShowScreen(UIController.EPopup.CreateComposition);
        }
        else if (index == 907) // Pending video publish
        {
            VideoMaker pending = Engine.Get().GetCurrentWorkingVideo(targetPlayer.youtuber.GetID());
            UIController.instance.ShowVideoResult(pending);
        }
    }

    /// <summary>
    /// Fills items for a seller. sellType 1 to 3 are event sellers: 1 offers the console, 2 a game
    /// for it, 3 both. Any other sellType offers a single entry (997) for the reward cloth or
    /// decoration.
    /// </summary>
    void CreateSellerMenu()
    {
        if (targetPlayer.sellType >= 1 && targetPlayer.sellType <= 3) // EVENT MINIGAME BLACK MARKET
        {
            // With no event minigame controllers, direct purchase entries are listed. Otherwise a
            // single entry is shaped by the first controller.
            if (targetPlayer.eventMinigameController.Count == 0)
            {
                string platformName = GamingGameLibraryDAO.getConsoleFullName(GamingPlatformDAO.GetConsoleEnumName(targetPlayer.consoleForSell.Id));
                if (targetPlayer.sellType == 1 || targetPlayer.sellType == 3)
                {
                    // The console entry (900) shows only if consoleForSell is among the retro
                    // platforms not yet owned, so a console already bought isn't offered again.
                    List<DAO.Gaming_platform> retroNoOwned = GamingPlatformDAO.GetRetroNotOwned();
                    if (retroNoOwned.Find((r) => { return r.Id == targetPlayer.consoleForSell.Id; }) != null)
                    {
                        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_comprar_consola_name", "name", platformName), 900));
                    }
                }

                if (targetPlayer.sellType == 2 || targetPlayer.sellType == 3)
                {
                    // The game entry (901) has no ownership check.
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_comprar_juego_para", "name", platformName), 901));
                }
            }
            else
            {
                EventMiniGameController c = targetPlayer.eventMinigameController[0];
                // 997 is the fallback when the first minigame's subject is neither console nor
                // game; e.g. subject BlackMarketGame gives 901. The label switches to reclaim once
                // the market mini missions are complete.
                int menuItemType = 997;
                if (c.subject == PlayerTalkState.ETalkSubject.BlackMarketConsole)
                {
                    menuItemType = 900;
                }
                else if (c.subject == PlayerTalkState.ETalkSubject.BlackMarketGame)
                {
                    menuItemType = 901;
                }

                if (targetPlayer.HasCompletedMarketMiniMissions())
                {
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_disco_context_reclaim"), menuItemType));
                }
                else
                {
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral(EOrderActions.OA_Talk.ToString()), menuItemType));
                }
            }
        }
        else
        {
            // Belongs to black market
            if (targetPlayer.HasCompletedMarketMiniMissions())
            {
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_disco_context_reclaim"), 997));
            }
            else
            {
                // The talk entry is hidden when the reward cloth is owned, or, when there is no
                // cloth, when the reward decoration is owned. With neither reward it is shown.
                bool alreadyBought = false;
                if (targetPlayer.rewardCloth != null)
                {
                    DAO.Cloth_owned c = ClothDAO.GetOwned().Find((o) => { return o.Id_cloth == targetPlayer.rewardCloth.Id; });
                    if (c != null)
                    {
                        alreadyBought = true;
                    }
                }
                else if (targetPlayer.rewardDeco != null)
                {
                    DAO.Decoration_owned d = DecorationDAO.GetOwned().Find((o) => { return o.Id_decoration == targetPlayer.rewardDeco.Id; });
                    if (d != null)
                    {
                        alreadyBought = true;
                    }
                }
                if (!alreadyBought)
                {
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral(EOrderActions.OA_Talk.ToString()), 997));
                }
            }
        }
    }

    /// <summary>
    /// Entries for company representatives: an interview (995) when no video is pending and
    /// interviews are unlocked, and always a talk (991). Each scene family adds one special request
    /// until it has been asked from this object: game at Photocall_Present, song at the concert
    /// scenes, 10005 at the restaurant scenes.
    /// </summary>
    void CreateCompanyNPCMenu()
    {
        if (Engine.Get().pendingWorkingVideoMaker == null)
        {
            bool canAct = Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.VideoInterview);
            if (canAct)
            {
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_record_interview"), 995));
            }
        }
        
        // 991 has no case of its own in the callback. It falls to the last branch, which for
        // Is_professional 2 starts a Game talk.
        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral(EOrderActions.OA_Talk.ToString()), 991));

        if (!ask_game && Loader.ActualScene == Loader.Escenario.Photocall_Present)
        {
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_special_action_ask_game"), 10000));
        }

        if (!ask_song) {
            if (Loader.ActualScene == Loader.Escenario.Conciertos1 || Loader.ActualScene == Loader.Escenario.Conciertos2)
            {
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_special_action_ask_song"), 10004));
            }
        }

        if (!ask_receta){
            if (Loader.ActualScene == Loader.Escenario.Restaurante1 || Loader.ActualScene == Loader.Escenario.Restaurante2
                || Loader.ActualScene == Loader.Escenario.Restaurante3){
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("cook_special_action_ask_receipt"), 10005));
            }
        }
    }

    /// <summary>
    /// Builds a friend's menu. Relationship actions come from Npc_cross_actionss rows filtered by
    /// relation, party, scene and level. Fixed entries for videos, courses, collaborator
    /// management, dismissal and profile follow, each with its own conditions.
    /// </summary>
    void CreateNormalYoutuberMenu()
    {
        // A collaborator with an active course that isn't yet pending gets no entries at all.
        if (targetPlayer.isCollaborator && Engine.Get().courses.GetIsCourseActive(targetPlayer.youtuberID) && !Engine.Get().courses.GetIsCoursePending(targetPlayer.youtuberID))
        {
            return;
        }

        if (targetPlayer.isCollaborator && targetPlayer.youtuber.isDiscoveringReceta && !targetPlayer.youtuber.hasRecetaReady) {
            return;
        }

        // anyWorking becomes true if any manual video (Automatic 0) is editing, recording or
        // pending.
        List<VideoMaker> vm = Engine.Get().videoMaker;
        bool anyWorking = false;
        foreach (VideoMaker v in vm)
        {
            if (v.data.Automatic == 0)
            {
                if (v.status == VideoMaker.EState.Editing || v.status == VideoMaker.EState.Recording || v.status == VideoMaker.EState.Pending)
                {
                    anyWorking = true;
                    break;
                }
            }
        }

        // addWorks is false only inside the house while such a video exists; e.g. a pending manual
        // video outside the house keeps it true. It is passed with actionPossible as the third
        // MenuData argument of relationship entries, and alone for 801, 804 and 803.
        bool addWorks = !(anyWorking && Loader.IsInHouse());

        DAO.Npc_cross_actionss actions = new DAO.Npc_cross_actionss();
        VideoMaker currentWorking = Engine.Get().GetCurrentWorkingVideo(targetPlayer.youtuber.GetID());
        VideoMaker currentWorkingMine = Engine.Get().GetCurrentWorkingVideo(Engine.Get().youtuber.GetID());
        // workingWithMe means this youtuber has an in-house video not flagged Publish_asap whose
        // status doesn't allow a new video. It suppresses all relationship actions and most video
        // entries below.
        bool workingWithMe = currentWorking != null && Loader.IsInHouse() && currentWorking.data.Publish_asap == 0 && !VideoMaker.CanCreateNewVideo(currentWorking.status);
        bool pendingPublish = Loader.IsInHouse() && currentWorking != null && currentWorking.data.Id_youtuber == targetPlayer.youtuber.GetID() && currentWorking.status == VideoMaker.EState.Pending && currentWorking.data.Publish_asap == 0;

        if (!workingWithMe)
        {
            // Rows with Via 0 are never used; every other row must match the friend's current
            // relation.
            actions.FillData((o) => { return o.Via != 0 && o.Relation == (int)friend.Relation; });

            for (int i = 0; i < actions.Count; i++)
            {
                // Via 1 rows are skipped during a party inside or outside, and Via 2 rows when
                // there is no party. LigoteDisco is kept only during a house party, or at the
                // Barco or Disco scenes during an outside party.
                if (((Game.instance.isParty || Game.instance.isPartyOutside) && actions[i].Via == 1) ||
                    (!Game.instance.isParty && !Game.instance.isPartyOutside && actions[i].Via == 2))
                {
                    continue;
                }
                else if (((!Loader.IsInHouse() || !Game.instance.isParty) &&
                    (Loader.ActualScene != Loader.Escenario.Barco && Loader.ActualScene != Loader.Escenario.Disco ||
                    !Game.instance.isPartyOutside)) && (DAO.Npc_cross_actions.EActions)actions[i].Action == DAO.Npc_cross_actions.EActions.LigoteDisco)
                {
                    continue;
                }

                // A negative level is clamped to 0 on the friend record itself before the
                // percentage is computed.
                if (friend.Level < 0) friend.Level = 0;

                // Available of 0 or more is a minimum percentage of progress toward the next
                // level, and a negative value is a maximum. E.g. level 30 with GetNextLevel 120
                // gives 25%, so Available 40 skips the action (25 < 40). Available -20 also skips
                // it (25 > 20), while -30 keeps it.
                if (actions[i].Available >= 0 && (friend.Level / (float)FriendData.GetNextLevel(friend)) * 100 < actions[i].Available)
                {
                    continue;
                }
                else if (actions[i].Available < 0 && (friend.Level / (float)FriendData.GetNextLevel(friend)) * 100 > Mathf.Abs((float)actions[i].Available))
                {
                    continue;
                }
                else
                {
                    // Dropped after mapping to an order: anything but talk in a Cine or CineMobile
                    // place, ending a collaboration, unmapped actions, and collaboration requests
                    // while current_house is below 2.
                    EOrderActions order = GetOrderForFriendAction((FriendData.EFriendActions)actions[i].Action);
                    if (Game.instance.place != null && ((Game.instance.place is Cine || Game.instance.place is CineMobile) && order != EOrderActions.OA_Talk))
                    {
                        continue;
                    }
                    else if (order == EOrderActions.OA_BreakCol)
                    {
                        continue;
                    }
                    else if (order == EOrderActions.OA_None)
                    {
                        continue;
                    }
                    else if (order == EOrderActions.OA_AskCollaboration && Engine.Get().current_house < 2)
                    {
                        continue;
                    }
                    else
                    {
                        bool actionPossible = true;
                        // A gift needs at least 2 money. Otherwise it is still listed, with
                        // actionPossible false.
                        if (actions[i].Action == (int)FriendData.EFriendActions.Gift && Game.instance.GetEngine().Money < 2)
                        {
                            actionPossible = false;
                        }

                        // Skips an action that already has an entry in items, matched by
                        // original_order.
                        if (items.Find((it) => { return it.original_order == (int)actions[i].Action; }) == null)
                        {
                            if (order == EOrderActions.OA_Talk && targetPlayer.youtuber.data.Is_professional != 2)
                            {
                                // A talk expands into one entry per subject. The list stored on
                                // targetPlayer is reused until the callback clears it, and is
                                // computed from TalkInteraction when it is null or empty.
                                if (targetPlayer.subs == null || targetPlayer.subs.Count == 0)
                                {
                                    targetPlayer.subs = TalkInteraction.GetPossibleTalkSubjects(targetPlayer.youtuber);
                                }
                                // Ids count up from 24000; e.g. three subjects get 24000, 24001
                                // and 24002, and the callback finds them again in items.
                                int index = 24000;
                                foreach (PlayerTalkState.ETalkSubject sub in targetPlayer.subs)
                                {
                                    UICircularMenu.MenuData menuData = new UICircularMenu.MenuData(LocaleManager.getLiteral("_talk_about_" + sub.ToString()), index, actionPossible && addWorks);
                                    menuData.original_order = (int)actions[i].Action;
                                    menuData.talkSubject = sub;
                                    items.Add(menuData);
                                    index++;
                                }

                                // Read after GetPossibleTalkSubjects may have run. The callback
                                // later looks up the chosen subject's value through this
                                // reference.
                                subjectValues = TalkInteraction.subjectValues;
                            }
                            else if (order == EOrderActions.OA_AskEngage)
                            {
                                // Engagement is offered only when the savegame House isn't 0.
                                if (Engine.Get().savegameData.House != 0)
                                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral(order.ToString()), (int)actions[i].Action, actionPossible && addWorks));
                            }
                            else
                            {
                                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral(order.ToString()), (int)actions[i].Action, actionPossible && addWorks));
                            }
                        }
                    }
                }
            }
        }

        if (pendingPublish && Loader.IsInHouse())
        {
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_player_pending_video_to_publish"), 906));
        }

        // The interview entry at photocall and fair scenes needs no pending video, interviews
        // unlocked, and the character not already in PS_InterviewConvention.
        if (Engine.Get().pendingWorkingVideoMaker == null)
        {
            bool canAct = Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.VideoInterview);
            if (Loader.ActualScene == Loader.Escenario.Photocall_Cine || Loader.ActualScene == Loader.Escenario.Photocall_Present
                || Loader.ActualScene == Loader.Escenario.Feria1 || Loader.ActualScene == Loader.Escenario.Feria2 || Loader.ActualScene == Loader.Escenario.Feria3)
            {
                if (canAct && targetPlayer.currentStateEnum != EPlayerStates.PS_InterviewConvention)
                {
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_record_interview"), 995));
                }
            }
        }

        // Collaborative recording (800) needs all of these: no video working with this youtuber,
        // no current video of the player's own, being in the house, the LiveGamingFriend talent,
        // the SeleccionarColaborador objective inactive, and the character not leaving.
        if (!workingWithMe && currentWorkingMine == null && Loader.IsInHouse() && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.LiveGamingFriend) && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador) && targetPlayer.currentAction != EPlayerActions.PA_ExitHouse)
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_record_colaborative"), 800));

        // A duet needs the same conditions plus a Music channel and the Dueto talent, and more
        // than one owned physical instrument; exactly one is not enough.
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music && !workingWithMe && currentWorkingMine == null && Loader.IsInHouse() && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Dueto) && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador) && targetPlayer.currentAction != EPlayerActions.PA_ExitHouse) {
            DAO.Instrument_datas instruments = InstrumentDAO.GetPhysicalOwnedInstruments(StoreDAO.PuchaseState.Purchased);
            if (instruments.Count > 1)
            {
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_record_dueto"), 840));
            }
        }

        // Cocina channel: 841 follows the 800 conditions with its own talent. 843 needs the result
        // ready. 842 needs free space, no result ready, and the CrearReceta_bas course for this
        // youtuber.
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina) {
            if (!workingWithMe && currentWorkingMine == null && Loader.IsInHouse() && Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.CocinandoCon) 
                && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador) && targetPlayer.currentAction != EPlayerActions.PA_ExitHouse) {
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("cook_record_cocinando_con"), 841));
            }

            if (targetPlayer.youtuber.hasRecetaReady && !workingWithMe && currentWorkingMine == null && Loader.IsInHouse() && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador)){
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("cook_colab_recipe_result"), 843));
            }

            if (CocinaRecetaOwnedDAO.FreeRecetasSpace() > 0 && !workingWithMe && currentWorkingMine == null && Loader.IsInHouse() && !targetPlayer.youtuber.hasRecetaReady && Engine.Get().courses.HasCourse(Courses.CourseType.CrearReceta_bas, targetPlayer.youtuberID) && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador)){
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("cook_colab_discover_recipe"), 842));
            }
        }

        // Selection (801) is for a youtuber in the players list with the Colaborator relation, no
        // pending publish, no manual video in progress and no shared work. Outside the
        // SeleccionarColaborador objective, course and fire entries follow.
        if (!pendingPublish && !workingWithMe && Loader.IsInHouse() && Game.instance.IsInPlayers(targetPlayer.youtuberID) && !Engine.Get().IsManualVideoInProgress() && targetPlayer.youtuberID != Engine.Get().youtuber.GetID()
            && friend != null && friend.Relation == (long)FriendData.EFriendRelation.Colaborator)
        {
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_select_youtuber_click"), 801, addWorks));

            if (!Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador))
            {
                // The course entry is hidden while this youtuber's course is pending, or while any
                // collaborator other than the player's own youtuber is coursing or has an active
                // course.
                if (!Engine.Get().courses.GetIsCoursePending(targetPlayer.youtuberID)) {
                    List<YoutuberController> yts = Engine.Get().collaborators.Get();
                    bool someoneCoursing = false;
                    foreach (YoutuberController yc in yts)
                    {
                        if (yc.GetID() != Engine.Get().youtuber.GetID())
                        {
                            someoneCoursing |= yc.action == YoutuberController.YoutuberAction.Coursing;
                            someoneCoursing |= Engine.Get().courses.GetIsCourseActive(yc.GetID());
                        }
                    }
                    if (!someoneCoursing){
                        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_select_youtuber_course"), 804, addWorks));
                    }
                }
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_fire_youtuber"), 803, addWorks));
            }
        }

        // Course results (805) are offered while this collaborator's course is pending, outside
        // the tutorial objective.
        if (Engine.Get().courses.GetIsCoursePending(targetPlayer.youtuberID) && Game.instance.IsInPlayers(targetPlayer.youtuberID) && targetPlayer.youtuberID != Engine.Get().youtuber.GetID()
            && friend != null && friend.Relation == (long)FriendData.EFriendRelation.Colaborator && !Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador))
        {
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_youtuber_course_ready"), 805));
        }

        // Discarding is offered only while the shared working video is in WaitingNeeds.
        if (workingWithMe && currentWorking != null && Loader.IsInHouse() && currentWorking.status == VideoMaker.EState.WaitingNeeds)
        {
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Discard_video"), 845));
        }

        // Unlike workingWithMe, this test ignores whether the scene is the house and whether the
        // video is flagged Publish_asap.
        bool isSomeVLogOrAnotherWorking = false;
        if (currentWorking != null && VideoMaker.CanCreateNewVideo(currentWorking.status) == false)
        {
            isSomeVLogOrAnotherWorking = true;
        }
        // Get out (999) needs: no outside party, no place, a character other than the companion
        // and the lover, not married, not busy with a video, not in the players list, and no
        // AI_Talk component.
        if (!Game.instance.isPartyOutside)
        {
            if (Game.instance.place == null)
            {
                if (Game.instance.companionReference == null || Game.instance.companionReference != null && targetPlayer != Game.instance.companionReference)
                {
                    if (Game.instance.loverReference == null || Game.instance.loverReference != null && targetPlayer != Game.instance.loverReference)
                    {
                        if (friend.Relation != (long)FriendData.EFriendRelation.Married && !isSomeVLogOrAnotherWorking
                            && !Game.instance.IsInPlayers(targetPlayer.youtuberID)
                            && targetPlayer.GetComponent<AI_Talk>() == null)
                        {
                            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_get_out"), 999));
                        }
                    }
                }
            }
        }

        // The profile entry is offered on every path that reaches this point, except while
        // SeleccionarColaborador is active.
        if (!Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.SeleccionarColaborador))
        {
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_ver_perfil"), 1111));
        }
    }

    public void CreateMyselfMenu()
    {

    }

    /// <summary>
    /// Maps each listed friend action to its order action. Anything unlisted returns OA_None, which
    /// CreateNormalYoutuberMenu skips.
    /// </summary>
    EOrderActions GetOrderForFriendAction(FriendData.EFriendActions action)
    {
        if (action == FriendData.EFriendActions.AskDate)
        {
            return EOrderActions.OA_AskDate;
        }
        else if (action == FriendData.EFriendActions.AskEngage)
        {
            return EOrderActions.OA_AskEngage;
        }
        else if (action == FriendData.EFriendActions.AskSeriousRelation)
        {
            return EOrderActions.OA_AskRelation;
        }
        else if (action == FriendData.EFriendActions.Flirt)
        {
            return EOrderActions.OA_Flirt;
        }
        else if (action == FriendData.EFriendActions.Gift)
        {
            return EOrderActions.OA_Gift;
        }
        else if (action == FriendData.EFriendActions.Hug)
        {
            return EOrderActions.OA_Hug;
        }
        else if (action == FriendData.EFriendActions.Kiss)
        {
            return EOrderActions.OA_Kiss;
        }
        else if (action == FriendData.EFriendActions.StopColaboration)
        {
            return EOrderActions.OA_BreakCol;
        }
        else if (action == FriendData.EFriendActions.StopRelation)
        {
            return EOrderActions.OA_BreakRel;
        }
        else if (action == FriendData.EFriendActions.SuperKiss)
        {
            return EOrderActions.OA_SuperKiss;
        }
        else if (action == FriendData.EFriendActions.Talk)
        {
            return EOrderActions.OA_Talk;
        }
        else if (action == FriendData.EFriendActions.Dance)
        {
            return EOrderActions.OA_Dance;
        } else if (action == FriendData.EFriendActions.AskColaboration) {
            return EOrderActions.OA_AskCollaboration;
        }
        return EOrderActions.OA_None;
    }
}
