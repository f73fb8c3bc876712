/*
 * Plays a portable console automatically while a video step records. Entry claims the console and
 * reads the recording time from the current working video. OnUpdate moves the character in, plays
 * the intro and counts that time down. The countdown runs only while the animator is in an
 * idle_portable state; once it drops below zero the video advances a step and the engine is told.
 * The character leaves if someone else is next in the console's queue or if its action changes.
 */
using UnityEngine;

public class PlayerPortablePlayAutoState : BasePlayerState
{
    public PlayerPortablePlayAutoState(PlayerStateManager m)
        : base(m)
    {
    }

    private TGenericConsole tObject;
    private Transform objectStartTR;
    bool started;

    /// <summary>
    /// Seconds left, from GetTimeRecordingAutomatic, reduced each frame by the engine's delta_time.
    /// </summary>
    private float timeToWait;
    VideoMaker vm;

    public override void OnEnterState()
    {
        base.OnEnterState();
        this.started = false;
        this.tObject = (TGenericConsole) this.manager.currentOrderQueue.targetObject;
        this.manager.currentObject = this.tObject;
        this.tObject.isBeingUsed = true;
        vm = Engine.Get().GetCurrentWorkingVideo(manager.youtuber.GetID());

        timeToWait = vm.GetTimeRecordingAutomatic();
        this.tObject.AddToUseQueue(this.manager);
        this.objectStartTR = this.tObject.trStart;
        // Without a trStart the character's own transform is used, so it stays in place and keeps
        // its facing.
        if (this.objectStartTR == null)
            this.objectStartTR = this.manager.transform;
    }

    public override void OnExitState()
    {
        base.OnExitState();
        this.tObject.isBeingUsed = false;
        this.manager.chrMoveto.MakeAgent();
        this.tObject.RemoveFromQueue(this.manager);

        // After leaving, an attached AI_Base component, if any, gets forceMove set.
        AI_Base aibase = manager.GetComponent<AI_Base>();
        if(aibase != null)
        {
            aibase.forceMove = true;
        }
    }
    
    public override void OnUpdate()
    {
        base.OnUpdate();

        if(this == null || tObject == null || manager == null)
        {
            return;
        }

        PlayerStateManager otherPlayer = this.tObject.NextUser();
        bool IAmTheTarget = true;
        // Any queued user other than this character forces the state to end.
        if (otherPlayer != null && otherPlayer != this.manager)
        {
            IAmTheTarget = false;
        }

        if (!IAmTheTarget)
        {
            ForceEndState(this.manager);
            return;
        }

        TGenericConsole different = Game.instance.GetUsedConsoleInGroup(this.manager, this.tObject);
        // While another console in the group with a different platform is in use, the character
        // waits in place.
        if(different != null && tObject.platform != different.platform)
        {
            return;
        }

        this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, this.objectStartTR.position, Time.deltaTime * 10f);

        AnimatorStateInfo stateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);


        Quaternion quat = Quaternion.LookRotation(this.objectStartTR.forward);
        if (this.started == false && RotateUpdate(quat))
        {
            Game.instance.SetConsoleOntheTable(tObject);
            manager.AnimatorSetTrigger("portable_in");
            this.started = true;
        }

        if (stateInfo.IsTag("idle_portable") && this.started == true)
        {
            manager.AnimatorResetTrigger("portable_in");
            this.timeToWait -= Engine.Get().delta_time;
            
            // When the time runs out, the video moves to its next step and the engine is notified
            // with the youtuber's ID.
            if (this.timeToWait < 0f)
            {
                vm.NextStep();
                Engine.Get().OnVideoStateChanged(manager.youtuber.GetID());

            }
        }
        if (this.manager.currentAction != EPlayerActions.PA_PortablePlayAuto)
            manager.ChangeState(EPlayerStates.PS_Idle);
    }
}
