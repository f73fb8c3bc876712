/*
 * Seats a character at a computer for the automatic editing step of its current video, and
 * advances the video when a countdown runs out. Entry mirrors the automatic recording state but
 * reads the edition time and clears the "think" bool. Each update clears the action and goes idle
 * when the computer renders or uploads, or when another player is next in the queue. Otherwise it
 * slides to the seat, triggers "sit" once facing forward, and counts down while the animator is in
 * a "sit_idle" pose. When the step leaves the video Pending, the video is marked ready to publish,
 * and low computer health pauses or cancels the action.
 */
using UnityEngine;

public class PlayerComputerUseAutoState : BasePlayerState
{
    private TComputer tObject;

    private bool started;

    private float timeToWait;

    private VideoMaker vm;

    public PlayerComputerUseAutoState(PlayerStateManager m)
        : base(m)
    {
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        this.started = false;
        this.tObject = (TComputer)this.manager.currentOrderQueue.targetObject;
        // Assigned before the group check, so currentObject stays set even when the action is
        // cancelled below.
        this.manager.currentObject = this.tObject;
        this.tObject.UpdateIsComplete();
        if (!Game.instance.IsPCGroupComplete(this.manager.currentOrderQueue.targetObject.GetGroup()))
        {
            this.manager.CancelCurrentAction(-1);
        }
        else
        {
            this.manager.chrMoveto.Disable();
            this.tObject.isBeingUsed = true;
            this.tObject.initHealthStatus();
            this.manager.AnimatorSetBool("think", false);
            this.vm = Engine.Get().GetCurrentWorkingVideo(this.manager.youtuber.GetID());
            // Countdown in seconds, consumed in OnUpdate only while the "sit_idle" tag is active
            // after the sit trigger.
            this.timeToWait = this.vm.GetTimeEditionAutomatic();
            this.tObject.AddToUseQueue(this.manager);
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
        PlayerStateManager playerStateManager = this.tObject.NextUser();
        bool keepUsing = true;
        // Stops when the computer is busy. It also stops when this character is not next in line
        // and the next user has a video in progress.
        if (Game.instance.IsComputerRenderingOrUploading(this.tObject) || (this.tObject != null && !this.tObject.IsNextUser(this.manager) && playerStateManager != null && Game.instance.GetEngine().GetCurrentWorkingVideo(playerStateManager.youtuber.GetID()) != null))
        {
            keepUsing = false;
        }
        if (playerStateManager != null && playerStateManager != this.manager)
        {
            keepUsing = false;
        }
        if (!keepUsing)
        {
            // Collaborator AIs get forceMove set here. OnExitState sets it again for any AI_Base
            // component.
            AI_Colaborator colaborator = this.manager.currentAI as AI_Colaborator;
            if (colaborator != null)
            {
                colaborator.forceMove = true;
            }
            this.manager.currentAction = EPlayerActions.PA_None;
            this.manager.ChangeState(EPlayerStates.PS_Idle);
        }
        else
        {
            if (playerStateManager != null && playerStateManager != this.manager)
            {
                playerStateManager.CancelCurrentAction(-1);
            }
            Vector3 a = this.tObject.trStart.position;
            this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, a, Time.deltaTime * 10f);
            AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
            Quaternion targetRotation = Quaternion.LookRotation(this.tObject.trStart.forward);
            if (!this.started && base.RotateUpdate(targetRotation))
            {
                this.manager.AnimatorSetTrigger("sit");
                this.started = true;
            }
            if (currentAnimatorStateInfo.IsTag("sit_idle") && this.started)
            {
                this.manager.AnimatorResetTrigger("sit");
                this.timeToWait -= Engine.Get().delta_time;
                if (this.timeToWait < 0f)
                {
                    this.vm.NextStep();
                    Engine.Get().OnVideoStateChanged(this.manager.youtuber.GetID());
                    // A video left Pending by NextStep is marked ready to publish and the action
                    // is cleared, so the action check just below switches to idle in the same
                    // frame.
                    if (this.vm.status == VideoMaker.EState.Pending)
                    {
                        this.vm.readyToPublish();
                        this.manager.currentAction = EPlayerActions.PA_None;
                    }
                }
            }
            if (this.manager.currentAction != EPlayerActions.PA_ComputerUseAuto)
            {
                this.manager.ChangeState(EPlayerStates.PS_Idle);
            }
            if (this.CheckTechHealth())
            {
                return;
            }
        }
    }

    /// <summary>
    /// Health of 3 or less ends the work. The main player on a CreateVideo order pauses, and every
    /// other case cancels. For example, health 3.0 triggers it while 3.5 does not. Returns true
    /// when it acted.
    /// </summary>
    private bool CheckTechHealth()
    {
        if (this.tObject.GetHealth() <= 3f)
        {
            if (!this.manager.IsMainPlayer)
            {
                this.manager.CancelCurrentAction(-1);
            }
            else if (this.manager.currentOrderQueue != null && this.manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo)
            {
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
