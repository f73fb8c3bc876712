/*
 * Seats a character at a computer for the automatic recording step of its current video, and
 * advances that video when a countdown ends. OnEnterState checks that the computer's group is
 * complete and cancels the action if it is not. Otherwise it ends the state of another queued user
 * who has no video in progress, joins the computer's use queue and reads the countdown from the
 * video. OnUpdate leaves while the computer renders or uploads, or while another player heads the
 * queue. Otherwise it slides the character to the seat, starts the play animation once facing
 * forward, and counts down while the animator shows a playing pose.
 */
using UnityEngine;

public class PlayerComputerPlayAutoState : BasePlayerState
{
    private TComputer tObject;

    private bool started;

    private float timeToWait;

    private VideoMaker vm;

    public PlayerComputerPlayAutoState(PlayerStateManager m)
        : base(m)
    {
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        this.started = false;
        this.tObject = (TComputer)this.manager.currentOrderQueue.targetObject;
        this.tObject.UpdateIsComplete();
        if (!Game.instance.IsPCGroupComplete(this.manager.currentOrderQueue.targetObject.GetGroup()))
        {
            this.manager.CancelCurrentAction(-1);
        }
        else
        {
            // NextUser is the head of the computer's use queue. A different user with no working
            // video is forced out of its state so this character can take the computer.
            PlayerStateManager playerStateManager = this.tObject.NextUser();
            if (playerStateManager != null && playerStateManager != this.manager && Engine.Get().GetCurrentWorkingVideo(playerStateManager.youtuber.GetID()) == null)
            {
                this.ForceEndState(playerStateManager);
            }
            this.manager.currentObject = this.tObject;
            this.manager.chrMoveto.Disable();
            this.vm = Engine.Get().GetCurrentWorkingVideo(this.manager.youtuber.GetID());
            // Countdown in seconds. OnUpdate consumes it only after the play trigger has fired and
            // while the animator state is tagged "playing_pc".
            this.timeToWait = this.vm.GetTimeRecordingAutomatic();
            this.tObject.AddToUseQueue(this.manager);
            this.tObject.isBeingUsed = true;
            // Paired with saveNewHealthStatus(true) in OnExitState, which closes the health
            // bookkeeping for this session.
            this.tObject.initHealthStatus();
        }
    }

    public override void OnExitState()
    {
        base.OnExitState();
        this.tObject.isBeingUsed = false;
        this.manager.chrMoveto.MakeAgent();
        this.tObject.saveNewHealthStatus(true);
        this.tObject.RemoveFromQueue(this.manager);
        AI_Base ai = this.manager.GetComponent<AI_Base>();
        if (ai != null)
        {
            ai.forceMove = true;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (this == null || this.tObject == null)
        {
            return;
        }
        else
        {
            PlayerStateManager playerStateManager = this.tObject.NextUser();
            bool keepPlaying = true;
            if (Game.instance.IsComputerRenderingOrUploading(this.tObject))
            {
                keepPlaying = false;
            }
            if (playerStateManager != null && playerStateManager != this.manager)
            {
                keepPlaying = false;
            }
            if (!keepPlaying)
            {
                this.ForceEndState(this.manager);
            }
            else
            {
                Vector3 a = this.tObject.trStart.position;
                // With a factor of deltaTime * 10, at 60 fps about a sixth of the remaining gap to
                // the seat is closed each frame.
                this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, a, Time.deltaTime * 10f);
                AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
                Quaternion quaternion = Quaternion.LookRotation(this.tObject.trStart.forward);
                // The started flag makes the "play_pc" trigger fire once, on the first frame base
                // RotateUpdate reports true.
                if (!this.started && base.RotateUpdate(quaternion))
                {
                    this.manager.AnimatorSetTrigger("play_pc");
                    this.started = true;
                }
                if (currentAnimatorStateInfo.IsTag("playing_pc"))
                {
                    if (this.started)
                    {
                        this.manager.AnimatorResetTrigger("play_pc");
                        // The countdown uses the engine's delta_time, while the seat movement
                        // above uses Unity's Time.deltaTime.
                        this.timeToWait -= Engine.Get().delta_time;
                        if (this.timeToWait < 0f)
                        {
                            this.vm.NextStep();
                            Engine.Get().OnVideoStateChanged(this.manager.youtuber.GetID());
                        }
                    }
                }
                if (this.manager.currentAction != EPlayerActions.PA_ComputerPlayAuto)
                {
                    this.manager.ChangeState(EPlayerStates.PS_Idle);
                }
            }
        }
    }
}
