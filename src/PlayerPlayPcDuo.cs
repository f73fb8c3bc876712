/*
 * Drives a character through a two-player session at a computer. On entry it queues the character
 * on the TComputer, settles any conflict with another queued user, checks that the PC group is
 * complete and not rendering, and picks a seat position. Each OnUpdate the main player hands a
 * matching passive order to its partner through DoItWithMe and eases into place. Once both
 * characters report ReadyToStartDuo, it fires the shared animation trigger and the stool
 * animation. The started flag, onceGenericCameraChange and the headphones reference carry state
 * into OnExitState, which undoes the queue entry, the usage flag, the camera and the headphones.
 */
using System;
using UnityEngine;

public class PlayerPlayPcDuo : BasePlayerState
{
    public PlayerPlayPcDuo(PlayerStateManager m)
        : base(m)
    {
    }

    /// <summary>
    /// Taken from the current order's target on entry; OnExitState and CheckTechHealth dereference
    /// it, so entry must have assigned it.
    /// </summary>
    private TComputer tObject;
    private THeadphone headphones;
    /// <summary>
    /// Set when OnUpdate switches to the computer's webcam camera; OnExitState restores the main
    /// camera only when this is true and the character is the main player.
    /// </summary>
    bool onceGenericCameraChange;

    /// <summary>
    /// Copied from manager.playerIsActive on entry; true selects the trStart seat and facing, false
    /// selects trDuoPassive.
    /// </summary>
    bool IAmActive = true;
    /// <summary>
    /// Stays false until both partners are aligned and the duo trigger has fired; it also gates
    /// DoItWithMe, so the partner order is only pushed before the start.
    /// </summary>
    bool started = false;
    private PlayerStateManager targetPlayer;
    /// <summary>
    /// Seat position with y replaced by the character's current height, so the lerp in OnUpdate
    /// moves it only horizontally.
    /// </summary>
    private Vector3 wantedPos;

    public override void OnEnterState()
    {
        base.OnEnterState();
        // The cast assumes the order targets a TComputer; the character joins its use queue before
        // NextUser is consulted below.
        tObject = (TComputer) this.manager.currentOrderQueue.targetObject;
        tObject.AddToUseQueue(this.manager);
        onceGenericCameraChange = false;
        this.started = false;
        this.targetPlayer = this.manager.targetPlayer;
        PlayerStateManager otherPlayer = null;
        if (manager.currentOrderQueue != null && manager.currentOrderQueue.targetObject != null)
            otherPlayer = tObject.NextUser();
        // The check fires only for a user at the head of the queue who is neither this character
        // nor its partner. A friend simply cancels, an automatic user keeps the computer, a
        // collaborator backs off to idle, and anyone else pauses the other user.
        if (otherPlayer != null && otherPlayer != this.targetPlayer && otherPlayer != this.manager)
        {
            if (this.manager.isFriend)
            {
                this.manager.CancelCurrentAction();
                return;
            }
            // Any state whose enum name contains Auto counts as automatic use. A CreateVideo order
            // from a non-friend is paused so it can resume later; other orders are canceled.
            if (otherPlayer.currentStateEnum.ToString().Contains("Auto"))
            {
                UINotification.Data du = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
                du.des = LocaleManager.getLiteral("_computer_working_youtuber_des");
                UIController.instance.uiNotificationsManager.EnqueueNotification(du, manager.youtuber);
                if (this.manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo && !this.manager.isFriend)
                    this.manager.PauseCurrentAction();
                else
                    this.manager.CancelCurrentAction();
                this.manager.ChangeState(EPlayerStates.PS_Idle);
                return;
            }
            else
            {
                if(!manager.isCollaborator)
                    otherPlayer.PauseCurrentAction();
                else
                {
                    // The collaborator drops its own action and goes idle, leaving the other user
                    // running.
                    this.manager.currentAction = EPlayerActions.PA_None;
                    this.manager.ChangeState(EPlayerStates.PS_Idle);
                    return;
                }
            }
        }
        // Refreshes the computer's completeness before asking whether its group is complete; an
        // incomplete group pauses a CreateVideo order and cancels anything else.
        tObject.UpdateIsComplete();
        if (!Game.instance.IsPCGroupComplete(tObject.GetGroup()))
        {
            if (this.manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo)
                this.manager.PauseCurrentAction();
            else
                this.manager.CancelCurrentAction();
            return;
        }
        bool rendering = Game.instance.IsComputerRenderingOrUploading(tObject);
        // Outside the tutorial, a computer that is rendering or uploading blocks the session. Only
        // the main player gets the notification and only its CreateVideo order is paused; every
        // other case cancels.
        if (!Engine.Get().tutorial.istutorialActive && rendering)
        {
            if (this.manager.IsMainPlayer)
            {
                UINotification.Data du = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
                du.des = LocaleManager.getLiteral("_computer_working_desc");
                UIController.instance.uiNotificationsManager.EnqueueNotification(du, manager.youtuber);
            }
            if (this.manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo && this.manager.IsMainPlayer)
                this.manager.PauseCurrentAction();
            else
                this.manager.CancelCurrentAction();
            this.manager.ChangeState(EPlayerStates.PS_Idle);
        }
        else
        {
            // Disabling the movement component lets the lerp in OnUpdate own the position;
            // OnExitState restores it with MakeAgent.
            this.manager.chrMoveto.Disable();
            tObject.isBeingUsed = true;
            tObject.initHealthStatus();
            this.manager.root_animator_player.SetBool("isActive", this.manager.playerIsActive);
            IAmActive = this.manager.playerIsActive;

            // Looks for active headphones linked to this computer; they are put on here and
            // removed in OnExitState.
            headphones = Game.instance.tObjects.Find(o => o is THeadphone && o.gameObject.activeSelf == true && (o as THeadphone).computer == tObject) as THeadphone;
            if (headphones != null)
            {
                headphones.PutOnPlayer(this.manager);
            }            

            VideoMaker video = Game.instance.GetEngine().GetCurrentWorkingVideo(this.manager.youtuberID);
            if(video != null)
            {
                // When the current video's Automatic value is 0 and the video-cards screen is
                // loaded and active, that screen is hidden.
                if(video.data.Automatic == 0 && UIController.instance.IsScreenLoadedAndActive(UIController.EPopup.VideoCardsGame))
                {
                    UIController.instance.HideScreen(UIController.EPopup.VideoCardsGame);
                }
            }

            if(IAmActive)
            {
                wantedPos = tObject.trStart.position;
            }
            else
            {
                wantedPos = tObject.trDuoPassive.position;
            }
            wantedPos.y = this.manager.transform.position.y;
        }
    }

    /// <summary>
    /// Leaves the queue, frees the computer, makes the character an agent again and saves the
    /// computer's health. Only the main player touches the UI, the camera and the partner's action.
    /// Clearing the partner's action makes the partner's own OnUpdate switch it to idle.
    /// </summary>
    public override void OnExitState()
    {
        base.OnExitState();
        tObject.RemoveFromQueue(this.manager);
        tObject.isBeingUsed = false;
        this.manager.chrMoveto.MakeAgent();
        tObject.saveNewHealthStatus();
        if (this.manager.IsMainPlayer)
        {
            UIController.instance.HideActiveScreen();
        }
        if (onceGenericCameraChange && this.manager.IsMainPlayer)
            Game.instance.cameras.SetMainCamera();
        if (headphones != null)
            headphones.Remove();
        if (this.targetPlayer != null && this.manager.IsMainPlayer)
        {
            this.targetPlayer.currentAction = EPlayerActions.PA_None;
        }

        if(IAmActive)
        {
            tObject.animatorTaburete.SetTrigger("hide");
        }
    }

    /// <summary>
    /// Builds an order that puts the partner into this same state as the passive side, targeting
    /// this character and computer, and assigns it to the partner directly. The main player runs it
    /// every frame before the start while the partner's action differs, so setting
    /// PA_PlayComputerDuo stops the repeat.
    /// </summary>
    void DoItWithMe()
    {
        OrderQueue mio = new OrderQueue(EOrderActions.OA_None, this.targetPlayer, tObject);
        mio.wantedState = EPlayerStates.PS_PlayComputerDuo;
        mio.playerIsActive = false;
        mio.targetPlayer = this.manager;

        this.targetPlayer.playerIsActive = false;
        this.targetPlayer.targetPlayer = this.manager;
        this.targetPlayer.currentOrderQueue = mio;
        this.targetPlayer.currentAction = EPlayerActions.PA_PlayComputerDuo;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Canceling switches to idle and returns here; the rest of the update does not run.
        if (tObject == null || (this.manager.IsMainPlayer && this.targetPlayer == null))
        {
            this.manager.CancelCurrentAction();
            this.manager.ChangeState(EPlayerStates.PS_Idle);
            return;
        }
        if (this.started == false && this.manager.IsMainPlayer && this.targetPlayer.currentAction != EPlayerActions.PA_PlayComputerDuo)
        {
            DoItWithMe();
        }

        // Eases toward wantedPos at 10 × deltaTime; at 60 fps a frame closes about a sixth of the
        // gap, and easing stops within 0.1 units (squared distance 0.01).
        if ((this.manager.transform.position - wantedPos).sqrMagnitude > 0.01f)
        {
            this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, wantedPos, Time.deltaTime * 10f);
        }

        Quaternion wantedRotation = Quaternion.LookRotation(IAmActive?tObject.trStart.forward:tObject.trDuoPassive.forward);


        AnimatorStateInfo stateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);


        // RotateUpdate runs first each frame until it reports true. Both sides must also report
        // ReadyToStartDuo; then this character fires the trigger on both animators and sets only
        // its own started flag.
        if (this.started == false && RotateUpdate(wantedRotation) && ReadyToStartDuo() && targetPlayer.currentState.ReadyToStartDuo())
        {
            manager.AnimatorSetTrigger("play_pc_duo");
            targetPlayer.AnimatorSetTrigger("play_pc_duo");

            tObject.animatorTaburete.gameObject.SetActive(true);
            // Clearing a leftover hide trigger from the previous exit keeps the freshly activated
            // stool from hiding at once; its intro then restarts at time 0 on layer 0.
            tObject.animatorTaburete.ResetTrigger("hide");
            tObject.animatorTaburete.Play("anim_colaborator_pc_ini_taburete", 0, 0);
            this.started = true;
        }

        // In a state tagged playing_pc_duo, the webcam camera is taken once per session while
        // recording. The main player also moves its youtuber to Recording when that is the queued
        // next action.
        if (stateInfo.IsTag("playing_pc_duo") && this.started == true)
        {
            if (!onceGenericCameraChange && tObject != null && tObject.cameraWebRT && this.manager.youtuber.action == YoutuberController.YoutuberAction.Recording)
            {
                onceGenericCameraChange = true;
                TComputer pc = tObject;
                Game.instance.cameras.SetCamera(pc.cameraWebRT.GetComponent<Camera>());
            }
            manager.AnimatorResetTrigger("play_pc_duo");
            if (this.manager.IsMainPlayer && manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
            {
                this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
            }
        }
        // Any change to currentAction ends the session, including the partner's OnExitState
        // clearing it.
        if (this.manager.currentAction != EPlayerActions.PA_PlayComputerDuo)
            manager.ChangeState(EPlayerStates.PS_Idle);
        
        if (CheckTechHealth())
            return;
    }
    
    //****************************************************************
    //      TECH
    //****************************************************************

    private bool CheckTechHealth()
    {
        // Only objects listed in the engine's tech-health table are checked; a health of 0.001 or
        // below counts as broken.
        if (Game.instance.GetEngine().techHealth.objects.ContainsKey(tObject.GetUniqueID()))
        {
            float techHealth = Game.instance.GetEngine().techHealth.objects[tObject.GetUniqueID()];
            
            if (techHealth <= 0.001f)
            {
                // A passive character is canceled first. Then a CreateVideo order is paused with
                // its screen hidden and anything else is canceled, and true is returned.
                if (!manager.IsMainPlayer)
                {
                    manager.CancelCurrentAction();
                }
                if (this.manager.currentOrderQueue != null && this.manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo)
                {
                    this.manager.PauseCurrentAction();
                    UIController.instance.HideActiveScreen();
                }
                else
                {
                    this.manager.CancelCurrentAction();
                }

                return true;
            }
        }
        return false;
    }
}
