/*
 * Runs a two-player tablet session, checking the target once at entry instead of every frame.
 * Entry rejects anything that is not a TGenericConsole with a trStart, and a main player without a
 * partner; it then queues the character, settles a competing user and fixes the seat position. For
 * the active side it switches straight to the webcam camera. OnUpdate eases into place, hands the
 * passive order to the partner and fires the shared trigger when both are ready. A changed
 * currentAction ends the session.
 */
using UnityEngine;
using System;

public class PlayerPlayTabletDuo : BasePlayerState
{
    public PlayerPlayTabletDuo(PlayerStateManager m)
        : base(m)
    {
    }

    bool IAmActive = true;
    private TObject tObject;
    bool started;
    private PlayerStateManager targetPlayer;
    /// <summary>
    /// The same object as tObject typed as a console, cached so OnUpdate uses its transforms
    /// without recasting.
    /// </summary>
    private TGenericConsole console;

    /// <summary>
    /// Seat position kept at the character's own height, so movement stays horizontal.
    /// </summary>
    private Vector3 wantedPos;
    /// <summary>
    /// Set by either the entry switch or the in-play switch; OnExitState then restores the main
    /// camera.
    /// </summary>
    bool onceGenericCameraChange;

    /// <summary>
    /// Gives the partner a passive PS_PlayTabletDuo order pointing back at this character and the
    /// same tablet. Setting the partner's currentAction stops OnUpdate from repeating it.
    /// </summary>
    private void DoItWithMe()
    {
        OrderQueue mio = new OrderQueue(EOrderActions.OA_None, this.targetPlayer, this.tObject);
        mio.wantedState = EPlayerStates.PS_PlayTabletDuo;
        mio.playerIsActive = false;
        mio.targetPlayer = this.manager;

        this.targetPlayer.playerIsActive = false;
        this.targetPlayer.targetPlayer = this.manager;
        this.targetPlayer.currentOrderQueue = mio;
        this.targetPlayer.currentAction = EPlayerActions.PA_PlayTabletDuo;
    }

    public override void OnEnterState()
    {
        this.tObject = this.manager.currentOrderQueue.targetObject;
        this.targetPlayer = manager.targetPlayer;
        console = tObject as TGenericConsole;
        // The checks run before anything is queued. console.trStart is only read after the type
        // check passes, so console is non-null there.
        if (tObject == null || (!(tObject is TGenericConsole)) || console.trStart == null || (this.manager.IsMainPlayer && this.targetPlayer == null))
        {
            // A null tObject marks a rejected entry and makes OnExitState return early.
            this.tObject = null;
            this.manager.CancelCurrentAction();
            this.manager.ChangeState(EPlayerStates.PS_Idle);
            return;
        }
        onceGenericCameraChange = false;
        this.started = false;
        this.manager.currentObject = this.tObject;
        this.tObject.AddToUseQueue(this.manager);

        PlayerStateManager otherPlayer = null;
        if (this.manager.currentOrderQueue != null && this.manager.currentOrderQueue.targetObject != null)
        {
            otherPlayer = this.tObject.NextUser();
            // Falls back to the next user of another used console in the group when this tablet
            // has no queued user.
            if(otherPlayer == null)
            {
                    TObject cons = Game.instance.GetUsedConsoleInGroup(this.manager, console);

                    if (cons != null)
                    {
                        otherPlayer = cons.NextUser();
                    }
            }

        }
        // A third user is resolved as in the other duo states, except that here the collaborator
        // branch clears currentAction and goes idle.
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
                    this.manager.currentAction = EPlayerActions.PA_None;
                    this.manager.ChangeState(EPlayerStates.PS_Idle);
                    return;
                }
            }
        }

        this.manager.root_animator_player.SetBool("isActive", this.manager.playerIsActive);
        this.tObject.isBeingUsed = true;
        this.IAmActive = this.manager.playerIsActive;

            if(IAmActive)
            {
                this.wantedPos = this.console.trStart.position;
            }
            else
            {
                this.wantedPos = this.console.trDuoPassive.position;
            }
            this.wantedPos.y = this.manager.transform.position.y;

            // This camera switch sets onceGenericCameraChange, so OnExitState restores the main
            // camera after it.
            if(this.IAmActive && console.cameraWebRT)
            {
                onceGenericCameraChange = true;
                Game.instance.cameras.SetCamera(console.cameraWebRT.GetComponent<Camera>());
            }
    }

    public override void OnExitState()
    {
        if (this.tObject == null)
            return;
        if (this.onceGenericCameraChange)
        {
            Game.instance.cameras.SetMainCamera();
        }
        this.tObject.isBeingUsed = false;
        this.tObject.RemoveFromQueue(this.manager);
        if (this.manager.IsMainPlayer)
        {
            UIController.instance.HideActiveScreen();
        }
        if (this.targetPlayer != null && this.manager.IsMainPlayer)
        {
            this.targetPlayer.currentAction = EPlayerActions.PA_None;
        }
    }

    /// <summary>
    /// OnUpdate relies on entry having checked console and, for a main player, targetPlayer; it has
    /// no per-frame null check.
    /// </summary>
    public override void OnUpdate()
    {
        // Easing stops once within 0.1 units of the seat (squared distance 0.01).
        if ((this.manager.transform.position - wantedPos).sqrMagnitude > 0.01f)
        {
            this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, wantedPos, Time.deltaTime * 10f);
        }
        if (this.started == false && this.manager.IsMainPlayer && this.targetPlayer.currentAction != EPlayerActions.PA_PlayTabletDuo)
        {
            DoItWithMe();
        }



        AnimatorStateInfo stateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

        Quaternion quat = Quaternion.LookRotation(IAmActive?console.trStart.forward:console.trDuoPassive.forward);
        // Once this character is rotated and both sides are ready, it places the console on the
        // table and fires play_tablet_duo on both animators.
        if (this.started == false && RotateUpdate(quat) && ReadyToStartDuo() && targetPlayer.currentState.ReadyToStartDuo())
        {
            Game.instance.SetConsoleOntheTable(console);
            manager.AnimatorSetTrigger("play_tablet_duo");
            targetPlayer.AnimatorSetTrigger("play_tablet_duo");
            this.started = true;
        }

        if (stateInfo.IsTag("playing_tablet_duo") && this.started == true)
        {
            // Catches the passive side, or an active side whose camera was not switched at entry,
            // once recording has begun.
            if (!onceGenericCameraChange && console != null && console.cameraWebRT && manager.youtuber.action == YoutuberController.YoutuberAction.Recording)
            {
                onceGenericCameraChange = true;
                Game.instance.cameras.SetCamera(console.cameraWebRT.GetComponent<Camera>());
            }
            manager.AnimatorResetTrigger("play_tablet_duo");
            if (this.manager.IsMainPlayer && manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
            {
                this.manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
            }
           
        }
        // A cleared or changed action, such as from the partner's OnExitState, sends the character
        // to idle.
        if (this.manager.currentAction != EPlayerActions.PA_PlayTabletDuo)
            manager.ChangeState(EPlayerStates.PS_Idle);
    }
}
