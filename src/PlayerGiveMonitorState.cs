/*
 * Plays the give-monitor animation at the target object's start point and returns to idle once
 * that clip has run and the animator has settled back in idle.
 */
using UnityEngine;

public class PlayerGiveMonitorState : BasePlayerState
{
    private TObject tObject;
    private bool didEnter;
    /// <summary>
    /// Monitor component of manager.monitorToGive, captured on entry and returned by
    /// GetOriginalMonitor.
    /// </summary>
    private TMonitor activeMonitor;
    public PlayerGiveMonitorState(PlayerStateManager m) : base(m) { }
    public TMonitor GetOriginalMonitor()
    {
        return activeMonitor;
    }
    public override void OnEnterState()
    {
        // The mover stays off while the body is lerped into place; OnExitState rebuilds the agent.
        manager.chrMoveto.Disable();
        tObject = manager.currentOrderQueue.targetObject;
        didEnter = false;

        activeMonitor = manager.monitorToGive.GetComponent<TMonitor>();
        if (activeMonitor == null)
        {
            manager.currentAction = EPlayerActions.PA_None;
            manager.ChangeState(EPlayerStates.PS_Idle);
            return;
        }

        // The give_monitor trigger is set only when coming from idle or walk.
        if (manager.previousStateEnum == EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk)
        {
            manager.AnimatorSetTrigger("give_monitor");
        }
    }
    public override void OnExitState()
    {
        manager.chrMoveto.MakeAgent();
    }
    public override void OnUpdate()
    {
        Vector3 v = (tObject as TActionObject).trStart.position;
        manager.transform.position = Vector3.Lerp(manager.transform.position, v, Time.deltaTime * 10f);
        Quaternion r = Quaternion.LookRotation((tObject as TActionObject).trStart.forward);
        manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, r, Time.deltaTime * 10f);

        AnimatorStateInfo currentAnim = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        // didEnter latches once the giveMonitor clip has been seen, so the idle pose before the
        // clip starts cannot end the state early.
        if (currentAnim.IsTag("giveMonitor") && !didEnter)
        {
            didEnter = true;
        }

        if (didEnter && currentAnim.IsTag("idle") && !manager.root_animator_player.IsInTransition(0))
        {
            manager.currentAction = EPlayerActions.PA_None;
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }
}
