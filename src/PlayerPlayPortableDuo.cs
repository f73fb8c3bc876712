/*
 * Runs a two-player session on a portable console, following the computer duo but without stool,
 * headphones or health checks. Entry queues the character on the target object and, when nobody is
 * queued there, checks the next user of another used console in the same group. OnUpdate
 * re-validates the target every frame, eases toward the active or passive spot and lets the main
 * player push a passive order onto its partner. Once both are ready it places the console on the
 * table and fires the shared trigger. OnExitState restores the camera and frees the object.
 */
using UnityEngine;
using System;

public class PlayerPlayPortableDuo : BasePlayerState
{
    public PlayerPlayPortableDuo(PlayerStateManager m)
        : base(m)
    {
    }

    /// <summary>
    /// Set from manager.playerIsActive at the end of entry; it picks trStart or trDuoPassive for
    /// position and facing.
    /// </summary>
    bool IAmActive = true;
    private TObject tObject;
    bool started;
    private PlayerStateManager targetPlayer;
    /// <summary>
    /// Set when OnUpdate switches to the console's webcam camera; OnExitState then restores the
    /// main camera for any character.
    /// </summary>
    bool onceGenericCameraChange;

    public override void OnEnterState()
    {
        onceGenericCameraChange = false;
        this.started = false;
        // A missing target object cancels the action before the console is queued.
        this.tObject = this.manager.currentOrderQueue.targetObject;
        this.manager.currentObject = this.tObject;
        this.targetPlayer = manager.targetPlayer;
        if (this.tObject == null)
        {
            this.manager.CancelCurrentAction();
            this.manager.ChangeState(EPlayerStates.PS_Idle);
            return;
        }
        this.tObject.AddToUseQueue(this.manager);
        PlayerStateManager otherPlayer = null;
        if (this.manager.currentOrderQueue != null && this.tObject != null)
        {
            otherPlayer = this.tObject.NextUser();
            if (otherPlayer == null)
            {
                // When nobody is queued on this console, another console already used in the same
                // group supplies the user to check; the cast requires a TGenericConsole.
                TObject cons = Game.instance.GetUsedConsoleInGroup(this.manager, (TGenericConsole)this.tObject);
                    if (cons != null)
                    {
                        otherPlayer = cons.NextUser();
                    }
            }
               
        }
        // A third user at the head of the queue is resolved here: friends cancel, automatic users
        // keep the console, collaborators cancel themselves, and anyone else pauses the other
        // user.
        if (otherPlayer != null && otherPlayer != this.targetPlayer && otherPlayer != this.manager)
        {
            if (this.manager.isFriend)
            {
                this.manager.CancelCurrentAction();
                return;
            }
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
                    this.manager.CancelCurrentAction();
                    return;
                }
            }
        }

        // The isActive animator bool is set from the order's playerIsActive before OnUpdate fires
        // the shared trigger.
        this.manager.root_animator_player.SetBool("isActive", this.manager.playerIsActive);
        this.tObject.isBeingUsed = true;
        this.IAmActive = this.manager.playerIsActive;
    }

    public override void OnExitState()
    {
        if (this.onceGenericCameraChange)
        {
            Game.instance.cameras.SetMainCamera();
        }
        // tObject is null when entry canceled on a missing target, so the object cleanup is
        // guarded.
        if (this.tObject != null)
        {
            this.tObject.isBeingUsed = false;
            this.tObject.RemoveFromQueue(this.manager);
        }
        if (this.manager.IsMainPlayer)
        {
            UIController.instance.HideActiveScreen();
        }
        if (this.targetPlayer != null && this.manager.IsMainPlayer)
        {
            this.targetPlayer.currentAction = EPlayerActions.PA_None;
        }
    }

    public override void OnUpdate()
    {
        // Canceling switches to idle and stops this frame, so the casts below only see a valid
        // target.
        if (tObject == null || !(tObject is TActionObject) || (tObject is TActionObject && (tObject as TActionObject).trStart == null) || (this.manager.IsMainPlayer && this.targetPlayer == null))
        {
            this.manager.CancelCurrentAction();
            this.manager.ChangeState(EPlayerStates.PS_Idle);
            return;
        }

        Vector3 pos;
        if(IAmActive)
        {
            pos = (tObject as TGenericConsole).trStart.position;
        }
        else
        {
            pos = (tObject as TGenericConsole).trDuoPassive.position;
        }
        
        // Keeps the character's own height while easing 10 × deltaTime of the gap per frame;
        // unlike the computer duo there is no stop distance.
        this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, new Vector3(pos.x, this.manager.transform.position.y, pos.z), Time.deltaTime * 10f);

        // The main player re-sends the partner order until the partner's action becomes
        // PA_PlayPortableDuo.
        if (this.started == false && this.manager.IsMainPlayer && this.targetPlayer.currentAction != EPlayerActions.PA_PlayPortableDuo)
        {
            DoItWithMe();
        }



        AnimatorStateInfo stateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

        Quaternion quat = Quaternion.LookRotation(IAmActive?(tObject as TActionObject).trStart.forward:(tObject as TGenericConsole).trDuoPassive.forward);
        // SetConsoleOntheTable runs just before the triggers, once this character is rotated and
        // both sides are ready.
        if (this.started == false && RotateUpdate(quat) && ReadyToStartDuo() && targetPlayer.currentState.ReadyToStartDuo())
        {
            Game.instance.SetConsoleOntheTable((TGenericConsole)tObject);
            manager.AnimatorSetTrigger("play_portable_duo");
            targetPlayer.AnimatorSetTrigger("play_portable_duo");
            this.started = true;
        }

        // On the playing_portable_duo tag the trigger is reset so it does not fire again. The
        // webcam is taken once while recording, and the main player jumps its youtuber to
        // Recording when that is queued.
        if (stateInfo.IsTag("playing_portable_duo") && this.started == true)
        {
            if (!onceGenericCameraChange && tObject is TGenericConsole && (tObject as TGenericConsole).cameraWebRT && this.manager.youtuber.action == YoutuberController.YoutuberAction.Recording)
            {
                onceGenericCameraChange = true;
                TGenericConsole pc = tObject as TGenericConsole;
                Game.instance.cameras.SetCamera(pc.cameraWebRT.GetComponent<Camera>());
            }
            manager.AnimatorResetTrigger("play_portable_duo");
            if (this.manager.IsMainPlayer && manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
            {
                this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
            }
        }
        // Clearing the action, as the partner's OnExitState does, returns this character to idle.
        if (this.manager.currentAction != EPlayerActions.PA_PlayPortableDuo)
            manager.ChangeState(EPlayerStates.PS_Idle);
    }

    /// <summary>
    /// Gives the partner a passive PS_PlayPortableDuo order that points back at this character and
    /// the same console.
    /// </summary>
    void DoItWithMe()
    {
        OrderQueue mio = new OrderQueue(EOrderActions.OA_None, this.targetPlayer, this.tObject);
        mio.wantedState = EPlayerStates.PS_PlayPortableDuo;
        mio.playerIsActive = false;
        mio.targetPlayer = this.manager;

        this.targetPlayer.playerIsActive = false;
        this.targetPlayer.targetPlayer = this.manager;
        this.targetPlayer.currentOrderQueue = mio;
        this.targetPlayer.currentAction = EPlayerActions.PA_PlayPortableDuo;
    }
}
