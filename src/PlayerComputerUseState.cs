/*
 * Runs a character's interactive use of a computer: shop, manual video work, recording, editing,
 * answering comments and friend chats. OnEnterState validates the target, joins its use queue and
 * settles conflicts with another queued user or a busy computer. It then seats the character with
 * animator triggers chosen from the youtuber's nextAction and the video type. OnUpdate keeps the
 * character on the seat and, from the animator tag, opens the monitor shop or editor UI and jumps
 * the youtuber to its next action. It also picks a tiredness animation from energy and returns to
 * idle when the action changes or the computer is taken or busy. OnExitState releases the computer
 * and closes the UI, camera, tutorial and headphone side effects opened during the session.
 */
using System;
using UnityEngine;

public class PlayerComputerUseState : BasePlayerState
{
    /// <summary>
    /// Set once the monitor's shop or editor UI has been opened this session, so it is not reopened
    /// every frame. Cleared on entry and when the store or editor is closed on exit.
    /// </summary>
    private bool _shop_once;

    /// <summary>
    /// True after the view has switched to the computer's webcam camera. OnExitState then restores
    /// the main camera.
    /// </summary>
    private bool onceGenericCameraChange;

    private TComputer tObject;

    private THeadphone headphones;

    /// <summary>
    /// The youtuber's current working video. It is only refreshed for video related orders, and is
    /// null after OnExitState.
    /// </summary>
    private VideoMaker tempVideoMaker;

    private Vector3 tempDistanceFromStart;

    /// <summary>
    /// The computer's start transform, used as the seat. It stays null when the computer has no
    /// trStart, in which case OnUpdate does no seat correction.
    /// </summary>
    private Transform wantedPosPlayerTransform;

    private Quaternion wantedRotPlayerTransform;

    public PlayerComputerUseState(PlayerStateManager _manager)
        : base(_manager)
    {
    }

    /// <summary>
    /// Only CreateVideo, WaitVideo and Recreativa orders read the working video. Other orders leave
    /// the field as it was, which is null at the start of a session because OnExitState clears it.
    /// </summary>
    private void RefreshTempVideoMaker()
    {
        if (this.manager.currentOrderQueue != null && (this.manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo || this.manager.currentOrderQueue.order == EOrderActions.OA_WaitVideo || this.manager.currentOrderQueue.order == EOrderActions.OA_Recreativa))
        {
            this.tempVideoMaker = Engine.Get().GetCurrentWorkingVideo(this.manager.youtuber.GetID());
        }
    }

    public override void OnEnterState()
    {
        // Returns without joining any queue or touching animator state.
        if (Game.instance == null || this.manager == null)
        {
            return;
        }
        // A target that is not a TComputer cancels the action before anything else is set up, so
        // tObject may remain null for OnExitState and OnUpdate.
        if (!(this.manager.currentOrderQueue.targetObject is TComputer) || this.manager.currentOrderQueue.targetObject == null)
        {
            this.manager.CancelCurrentAction(-1);
        }
        else
        {
            this.tObject = (TComputer)this.manager.currentOrderQueue.targetObject;
            // The character joins the queue before the checks below. OnExitState removes it
            // whenever tObject is set, so early cancellations still leave the queue clean.
            this.tObject.AddToUseQueue(this.manager);
            this.RefreshTempVideoMaker();
            this.onceGenericCameraChange = false;
            this._shop_once = false;
            this.tObject.UpdateIsComplete();
            // An incomplete computer group pauses a CreateVideo order so it can be resumed; any
            // other order is cancelled.
            if (!Game.instance.IsPCGroupComplete(this.manager.currentOrderQueue.targetObject.GetGroup()))
            {
                if (this.manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo)
                {
                    this.manager.PauseCurrentAction(-1);
                }
                else
                {
                    this.manager.CancelCurrentAction(-1);
                }
            }
            else
            {
                // Another user is ahead in the queue. A friend character gives up. An automatic
                // work state (any state whose enum name contains "Auto") keeps the computer and
                // this character is notified and paused or cancelled. A collaborator yields by
                // clearing its action. Otherwise the other user's action is cancelled and this
                // character takes over.
                PlayerStateManager playerStateManager = this.tObject.NextUser();
                if (playerStateManager != null && playerStateManager != this.manager)
                {
                    if (this.manager.isFriend)
                    {
                        this.manager.CancelCurrentAction(-1);
                        return;
                    }
                    if (playerStateManager.currentStateEnum.ToString().Contains("Auto"))
                    {
                        UINotification.Data data = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
                        data.des = LocaleManager.getLiteral("_computer_working_youtuber_des");
                        UIController.instance.uiNotificationsManager.EnqueueNotification(data, this.manager.youtuber);
                        if (this.manager.currentOrderQueue != null && this.manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo && this.manager.IsMainPlayer)
                        {
                            this.manager.PauseCurrentAction(-1);
                        }
                        else
                        {
                            this.manager.CancelCurrentAction(-1);
                        }
                        this.manager.ChangeState(EPlayerStates.PS_Idle);
                        return;
                    }
                    if (this.manager.isCollaborator)
                    {
                        this.manager.currentAction = EPlayerActions.PA_None;
                        this.manager.ChangeState(EPlayerStates.PS_Idle);
                        return;
                    }
                    playerStateManager.CancelCurrentAction(-1);
                }
                // The busy check is skipped while the tutorial is active.
                bool isBusy = Game.instance.IsComputerRenderingOrUploading(this.tObject);
                if (!Engine.Get().tutorial.istutorialActive && isBusy)
                {
                    // Only the character matching the engine's selected youtuber gets the thought
                    // notification. Pausing or cancelling applies to every character.
                    if (this.manager == Game.instance.GetPlayerFromId(Engine.Get().youtuber.GetID(), true))
                    {
                        UINotification.Data data = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
                        data.des = LocaleManager.getLiteral("_computer_working_desc");
                        UIController.instance.uiNotificationsManager.EnqueueNotification(data, this.manager.youtuber);
                    }
                    if (this.manager.currentOrderQueue != null && this.manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo && this.manager.IsMainPlayer)
                    {
                        this.manager.PauseCurrentAction(-1);
                    }
                    else
                    {
                        this.manager.CancelCurrentAction(-1);
                    }
                    this.manager.ChangeState(EPlayerStates.PS_Idle);
                }
                else
                {
                    this.tObject = (TComputer)this.manager.currentOrderQueue.targetObject;
                    this.tObject.isBeingUsed = true;
                    this.tObject.initHealthStatus();
                    this.wantedPosPlayerTransform = null;
                    if (this.tObject.trStart != null)
                    {
                        this.wantedPosPlayerTransform = this.tObject.trStart;
                        this.wantedRotPlayerTransform = Quaternion.LookRotation(this.wantedPosPlayerTransform.forward);
                    }
                    // Clears tiredness triggers left from an earlier session so they do not fire
                    // once the character sits.
                    this.manager.AnimatorResetTrigger("tired");
                    this.manager.AnimatorResetTrigger("sleepy");
                    this.manager.AnimatorResetTrigger("normal");
                    this.manager.AnimatorResetTrigger("boost");
                    // Animation choice: a Recording next action on a Game_Unboxing video sits with
                    // "recording_unboxing" set, any other Recording goes straight to "play_pc",
                    // and every other case sits.
                    this.manager.AnimatorSetBool("think", this.manager.youtuber.nextAction == YoutuberController.YoutuberAction.Thinking);
                    this.manager.AnimatorSetBool("recording_unboxing", false);
                    if (this.tempVideoMaker != null && this.manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
                    {
                        if (this.tempVideoMaker.videoType == VideoMaker.VideoType.Game_Unboxing)
                        {
                            this.manager.AnimatorSetBool("think", false);
                            this.manager.AnimatorSetBool("recording_unboxing", true);
                            this.manager.AnimatorSetTrigger("sit");
                        }
                        else
                        {
                            this.manager.AnimatorSetTrigger("play_pc");
                        }
                    }
                    else
                    {
                        this.manager.AnimatorSetTrigger("sit");
                    }
                    // The headphones are the active THeadphone linked to this computer. Only the
                    // main player wears them, but OnExitState removes them whenever they were
                    // found.
                    this.headphones = Game.instance.tObjects.Find((TObject o) => o is THeadphone && o.gameObject.activeSelf && (o as THeadphone).computer == this.tObject) as THeadphone;
                    if (this.headphones != null && this.manager.IsMainPlayer)
                    {
                        this.headphones.PutOnPlayer(this.manager);
                    }
                    // For videos whose data.Automatic is 0, an open VideoCardsGame screen is
                    // hidden before the session starts.
                    if (this.tempVideoMaker != null && this.tempVideoMaker.data.Automatic == 0L && UIController.instance.IsScreenLoadedAndActive(UIController.EPopup.VideoCardsGame))
                    {
                        UIController.instance.HideScreen(UIController.EPopup.VideoCardsGame);
                    }
                    // Movement is disabled while seated. OnExitState calls MakeAgent to restore
                    // it.
                    this.manager.chrMoveto.Disable();
                }
            }
        }
    }

    public override void OnExitState()
    {
        // tObject can be null here when entry cancelled on a non-computer target.
        if (this.tObject != null)
        {
            this.tObject.isBeingUsed = false;
            this.tObject.RemoveFromQueue(this.manager);
        }
        this.manager.AnimatorResetTrigger("tired");
        this.manager.AnimatorResetTrigger("sleepy");
        this.manager.AnimatorResetTrigger("normal");
        this.manager.AnimatorResetTrigger("boost");
        this.manager.AnimatorResetTrigger("sit");
        this.manager.chrMoveto.MakeAgent();
        if (this.tObject != null)
        {
            this.tObject.saveNewHealthStatus(true);
        }
        // The main player's friend chat is saved on exit. Unless the Reparar tutorial objective is
        // active, the first computer's tutorial outline is turned off.
        if (this.manager.IsMainPlayer && Engine.Get().youtuber.GetFriendChat() != null)
        {
            Engine.Get().youtuber.GetFriendChat().Save();
            if (!Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Reparar))
            {
                TComputer tComputer = (TComputer)Game.instance.tObjects.Find((TObject item) => item is TComputer);
                OutlineObject computerOutline = tComputer.GetComponent<OutlineObject>();
                computerOutline.DisableTutorialOutline();
            }
        }
        // Closing the store resets the openStore flag and the once-per-session flag, and hides the
        // active monitor of this computer's group.
        if (UIController.instance.openStore && this.manager.IsMainPlayer)
        {
            UIController.instance.openStore = false;
            this._shop_once = false;
            TMonitor tMonitor = Game.instance.tObjects.Find((TObject o) => o is TMonitor && o.GetGroup() == this.tObject.GetGroup() && o.isActiveAndEnabled) as TMonitor;
            if (tMonitor != null)
            {
                tMonitor.DisableUI();
            }
            // During the TutorialStateCasa2Inicio tutorial, the camera moves toward the book
            // shelves and outlines them as the next target.
            if (Engine.Get().tutorial.actualTutorial is TutorialStateCasa2Inicio)
            {
                TShelvesBooks tShelvesBooks = (TShelvesBooks)Game.instance.tObjects.Find((TObject item) => item is TShelvesBooks);
                OutlineObject shelfOutline = tShelvesBooks.GetComponent<OutlineObject>();
                shelfOutline.SetTutorialOutline(-1f);
                Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(tShelvesBooks.trStart.position, 200f, false, 0.5f, 0.7f);
            }
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.CierraTienda);
        }
        // The editor is only closed here for videos whose data.Automatic is 0, so the working
        // video is refreshed first to test that.
        if (UIController.instance.openVideoEditor && !this.manager.isFriend)
        {
            this.RefreshTempVideoMaker();
            if (this.tempVideoMaker != null && this.tempVideoMaker.data.Automatic == 0L)
            {
                UIController.instance.openVideoEditor = false;
                this._shop_once = false;
                TMonitor tMonitor = Game.instance.tObjects.Find((TObject o) => o is TMonitor && o.GetGroup() == this.tObject.GetGroup() && o.isActiveAndEnabled) as TMonitor;
                if (tMonitor != null)
                {
                    tMonitor.DisableUI();
                }
            }
        }
        // Friends never switched the camera, so the restore is skipped for them.
        if (this.onceGenericCameraChange && !this.manager.isFriend)
        {
            Game.instance.cameras.SetMainCamera();
        }
        // The factory item spawned for an unboxing video is disposed and the box's reference is
        // cleared.
        if (this.tempVideoMaker != null && this.tempVideoMaker.videoType == VideoMaker.VideoType.Game_Unboxing)
        {
            Game.instance.itemsAssigner.DisposeFactoyItem(Game.instance.box.goUnboxing);
            Game.instance.box.goUnboxing = null;
        }
        if (this.manager.IsMainPlayer)
        {
            // The speed factor of 10 set for the FinChat objective in OnUpdate is set back to 1
            // here only when the tutorial is active on the Social post-tutorial key.
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.FinChat);
            if (Engine.Get().tutorial.istutorialActive && Engine.Get().tutorial.actualPostTutorialKey == TutorialManager.PostTutorial.Social)
            {
                Engine.Get().SetSpeedFactor(1f);
            }
        }
        if (this.headphones != null)
        {
            this.headphones.Remove();
        }
        this.tempVideoMaker = null;
        // Setting forceMove makes any AI component on the character move on after leaving the
        // computer.
        AI_Base aiBase = this.manager.GetComponent<AI_Base>();
        if (aiBase != null)
        {
            aiBase.forceMove = true;
        }
    }

    public override void OnUpdate()
    {
        // Missing computer, animator or UI controller cancels the action instead of updating.
        if (this.tObject == null || this.manager.root_animator_player == null || UIController.instance == null)
        {
            this.manager.CancelCurrentAction(-1);
        }
        else if (!(this.manager == null))
        {
            if (this.wantedPosPlayerTransform != null)
            {
                // Position is corrected only while the squared distance exceeds 0.05, about 0.22
                // units, so small offsets are not chased every frame. Rotation is always eased
                // toward the seat's forward direction.
                this.tempDistanceFromStart = this.wantedPosPlayerTransform.position - this.manager.transform.position;
                if (this.tempDistanceFromStart.sqrMagnitude > 0.05f)
                {
                    this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, this.wantedPosPlayerTransform.position, Time.deltaTime * 10f);
                }
                this.manager.transform.rotation = Quaternion.Lerp(this.manager.transform.rotation, this.wantedRotPlayerTransform, Time.deltaTime * 10f);
            }
            AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
            // Playing pose, outside a transition: handles the recording and hand-off paths. Any
            // action other than PA_UseComputer returns to idle.
            if (currentAnimatorStateInfo.IsTag("playing_pc") && !this.manager.root_animator_player.IsInTransition(0))
            {
                if (this.manager.currentAction == EPlayerActions.PA_UseComputer)
                {
                    if (!this.manager.isFriend)
                    {
                        // Switches once to the webcam camera for a manual recording
                        // (data.Automatic 0) when neither store nor editor is open.
                        if (!this.onceGenericCameraChange && this.tObject.cameraWebRT && !UIController.instance.openStore && !UIController.instance.openVideoEditor && this.manager.youtuber.action == YoutuberController.YoutuberAction.Recording && this.tempVideoMaker != null && this.tempVideoMaker.data.Automatic == 0L)
                        {
                            this.onceGenericCameraChange = true;
                            Game.instance.cameras.SetCamera(this.tObject.cameraWebRT.GetComponent<Camera>());
                        }
                        // Opens the editor UI on the group's active monitor once per session, for
                        // manual videos only.
                        if (UIController.instance.openVideoEditor && !this._shop_once && this.tempVideoMaker != null && this.tempVideoMaker.data.Automatic == 0L)
                        {
                            this.RefreshTempVideoMaker();
                            this._shop_once = true;
                            TMonitor tMonitor = Game.instance.tObjects.Find((TObject o) => o is TMonitor && o.GetGroup() == this.tObject.GetGroup() && o.isActiveAndEnabled) as TMonitor;
                            if (tMonitor != null)
                            {
                                tMonitor.ActivateUI(TMonitor.UIType.Editor, this.tempVideoMaker);
                            }
                        }
                        // A pending Recording clears the play and stand-up triggers and jumps the
                        // youtuber into recording.
                        if (this.manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
                        {
                            this.manager.AnimatorResetTrigger("play_pc");
                            this.manager.AnimatorResetTrigger("standup");
                            this.manager.AnimatorSetBool("think", false);
                            this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording, null);
                        }
                        // Moving from the playing pose to editing or answering comments sits the
                        // character and fires EventLeaveMandoPC on its animation events handler.
                        if (this.manager.youtuber.nextAction == YoutuberController.YoutuberAction.Editing)
                        {
                            this.RefreshTempVideoMaker();
                            if (this.tempVideoMaker != null && this.tempVideoMaker.data.Automatic == 0L)
                            {
                                UIController.instance.openVideoEditor = true;
                            }
                            this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.Editing, null);
                            this.manager.AnimatorSetTrigger("sit");
                            this.manager.gameObject.GetComponentInChildren<CharacterAnimationEventsHandler>().EventLeaveMandoPC();
                        }
                        if (this.manager.youtuber.nextAction == YoutuberController.YoutuberAction.RespondingComments)
                        {
                            Debug.Log("sentamos al player en el PC y a contestar mensajes!");
                            this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.RespondingComments, null);
                            this.manager.AnimatorSetTrigger("sit");
                            this.manager.gameObject.GetComponentInChildren<CharacterAnimationEventsHandler>().EventLeaveMandoPC();
                        }
                    }
                }
                else
                {
                    this.manager.ChangeState(EPlayerStates.PS_Idle);
                }
            }
            else if (currentAnimatorStateInfo.IsTag("sit_idle") || currentAnimatorStateInfo.IsTag(string.Empty))
            {
                if (!this.manager.root_animator_player.IsInTransition(0) && this.manager.currentAction == EPlayerActions.PA_UseComputer && !this.manager.isFriend)
                {
                    // Shop path: it prefers the active monitor of this computer's group. If there
                    // is none, it selects the first player's youtuber and searches the group again
                    // without the active filter, and cancels if still nothing is found.
                    if (UIController.instance.openStore && !this._shop_once && this.manager.IsMainPlayer)
                    {
                        this._shop_once = true;
                        TMonitor tMonitor = Game.instance.tObjects.Find((TObject o) => o is TMonitor && o.GetGroup() == this.tObject.GetGroup() && o.isActiveAndEnabled) as TMonitor;
                        if (tMonitor != null)
                        {
                            tMonitor.ActivateUI(TMonitor.UIType.Shop, null);
                        }
                        else
                        {
                            if (Engine.Get().youtuberSelected != Game.instance.player[0].youtuberID)
                            {
                                Engine.Get().SelectYoutuber(Game.instance.player[0].youtuberID);
                            }
                            tMonitor = (Game.instance.tObjects.Find((TObject o) => o is TMonitor && o.GetGroup() == this.tObject.GetGroup()) as TMonitor);
                            if (tMonitor != null)
                            {
                                tMonitor.ActivateUI(TMonitor.UIType.Shop, null);
                            }
                        }
                        if (tMonitor != null)
                        {
                            // Opening the shop completes the AbreTiendaComida tutorial objective
                            // and removes the freezer's tutorial outline.
                            if (Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.AbreTiendaComida))
                            {
                                Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreTiendaComida);
                                TFreezer tFreezer = (TFreezer)Game.instance.tObjects.Find((TObject item) => item is TFreezer);
                                if (tFreezer != null)
                                {
                                    OutlineObject freezerOutline = tFreezer.GetComponent<OutlineObject>();
                                    freezerOutline.DisableTutorialOutline();
                                }
                            }
                        }
                        else
                        {
                            this.manager.CancelCurrentAction(-1);
                        }
                    }
                    // Editor path from the seated pose. The null working video case logs an error
                    // instead of opening the UI.
                    if (UIController.instance.openVideoEditor && !this._shop_once && this.tempVideoMaker != null && this.tempVideoMaker.data.Automatic == 0L)
                    {
                        this._shop_once = true;
                        this.RefreshTempVideoMaker();
                        TMonitor tMonitor = Game.instance.tObjects.Find((TObject o) => o is TMonitor && o.GetGroup() == this.tObject.GetGroup() && o.isActiveAndEnabled) as TMonitor;
                        if (tMonitor != null && this.tempVideoMaker != null)
                        {
                            tMonitor.ActivateUI(TMonitor.UIType.Editor, this.tempVideoMaker);
                        }
                        if (this.tempVideoMaker == null)
                        {
                            Debug.LogError("VIDEOMAKER NULL!!!! POR FAVOR RECUERDA BIEN QUE ESTABAS HACIENDO Y CON QUE YOUTUBER!!! (PlayerComputerUseState:318)");
                        }
                    }
                    // Energy picks the typing animation: below 1 is sleepy, 1 up to below 20 is
                    // tired, and 20 or more is normal. For example, energy 15 fires "tired" unless
                    // the anim_sit_typing_tired state already plays or the animator is in a
                    // transition.
                    if (this.manager.youtuber.energy < 1f)
                    {
                        if (!this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsName("anim_sit_typing_sleepy") && !this.manager.root_animator_player.IsInTransition(0))
                        {
                            this.manager.AnimatorSetTrigger("sleepy");
                        }
                    }
                    else if (this.manager.youtuber.energy < 20f)
                    {
                        if (!this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsName("anim_sit_typing_tired") && !this.manager.root_animator_player.IsInTransition(0))
                        {
                            this.manager.root_animator_player.SetTrigger("tired");
                        }
                    }
                    else if (!this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsName("anim_sit_idle") && !this.manager.root_animator_player.IsInTransition(0))
                    {
                        this.manager.root_animator_player.SetTrigger("normal");
                    }
                    if (this.manager.youtuber.nextAction == YoutuberController.YoutuberAction.Thinking)
                    {
                        this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.Thinking, null);
                    }
                    // Unboxing recordings stay seated and jump straight to recording. Other
                    // recordings raise the "play_pc" and "standup" triggers so the character
                    // reaches the playing pose and the branch above starts recording.
                    if (this.tempVideoMaker != null && this.manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
                    {
                        if (this.tempVideoMaker.videoType == VideoMaker.VideoType.Game_Unboxing)
                        {
                            this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording, null);
                        }
                        else
                        {
                            this.manager.AnimatorSetBool("think", false);
                            this.manager.AnimatorSetTrigger("play_pc");
                            this.manager.AnimatorSetTrigger("standup");
                        }
                    }
                    if (this.manager.youtuber.nextAction == YoutuberController.YoutuberAction.Editing)
                    {
                        this.RefreshTempVideoMaker();
                        if (this.tempVideoMaker != null && this.tempVideoMaker.data.Automatic == 0L)
                        {
                            UIController.instance.openVideoEditor = true;
                        }
                        this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.Editing, null);
                    }
                    if (this.manager.youtuber.nextAction == YoutuberController.YoutuberAction.RespondingComments)
                    {
                        // The state percentage starts at 0 and this manager is handed to the
                        // RespondingComments jump, unlike the other jumps, which pass null.
                        this.manager.SetStatePercentage(0f);
                        this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.RespondingComments, this.manager);
                    }
                    if (this.manager.youtuber.nextAction == YoutuberController.YoutuberAction.ChatingFriend)
                    {
                        this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.ChatingFriend, null);
                        Engine.Get().lifeObjectives.CheckObjective("obj_chats");
                        // While the FinChat tutorial objective is active, chatting runs at speed
                        // factor 10 until OnExitState restores it.
                        if (Engine.Get().tutorial.istutorialActive && Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.FinChat))
                        {
                            Engine.Get().SetSpeedFactor(10f);
                        }
                    }
                }
            }
            // A changed action leaves only from a settled sit, play or idle pose, resetting "sit"
            // so the character does not sit again in idle.
            if (this.manager.currentAction != EPlayerActions.PA_UseComputer && !this.manager.root_animator_player.IsInTransition(0) && (currentAnimatorStateInfo.IsTag("sit_idle") || currentAnimatorStateInfo.IsTag("playing_pc") || currentAnimatorStateInfo.IsTag("idle")))
            {
                this.manager.root_animator_player.ResetTrigger("sit");
                this.manager.ChangeState(EPlayerStates.PS_Idle);
            }
            // Losing the head of the queue or a computer that starts rendering or uploading clears
            // the action and goes idle. The health check runs only when neither applies.
            if (Game.instance.IsComputerRenderingOrUploading(this.tObject) || (this.tObject != null && !this.tObject.IsNextUser(this.manager)))
            {
                this.manager.currentAction = EPlayerActions.PA_None;
                this.manager.ChangeState(EPlayerStates.PS_Idle);
            }
            else
            {
                this.CheckTechHealth();
            }
        }
    }

    /// <summary>
    /// Health of 3 or less ends the session outside the tutorial and returns true; during the
    /// tutorial it returns false and nothing happens. The main player on a CreateVideo order hides
    /// the manual editor on the group monitor and pauses, and all other cases cancel.
    /// </summary>
    private bool CheckTechHealth()
    {
        if (this.tObject.GetHealth() <= 3f)
        {
            if (Engine.Get().tutorial.istutorialActive)
            {
                return false;
            }
            if (this.manager.IsMainPlayer && this.manager.currentOrderQueue != null && this.manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo)
            {
                TMonitor tMonitor = Game.instance.tObjects.Find((TObject o) => o is TMonitor && o.GetGroup() == this.tObject.GetGroup() && o.isActiveAndEnabled) as TMonitor;
                if (tMonitor != null)
                {
                    this.RefreshTempVideoMaker();
                    if (this.tempVideoMaker != null && this.tempVideoMaker.data.Automatic == 0L)
                    {
                        tMonitor.DisableUI();
                    }
                }
                this.manager.PauseCurrentAction(-1);
            }
            else
            {
                this.manager.CancelCurrentAction(-1);
            }
            return true;
        }
        return false;
    }
}
