/*
 * Runs a two-sided congratulation between a character and its target player, with one side marked
 * isMom driving the other. When that side enters, it points player 0 at itself and moves player 0
 * into this same state. When it exits, it sends player 0 back to idle. Each frame, both sides wait
 * until they and their partner sit in a settled idle animation, then fire "congratulate". Once
 * that animation plays, each side turns toward its partner. The isMom side leaves when its
 * animator returns to idle. The didEnter flag splits the waiting phase from the playing phase.
 */
using UnityEngine;

public class PlayerCongratulateState : BasePlayerState
{
    private PlayerStateManager targetPlayer;    
    /// <summary>
    /// Stays false until a settled congratulate-tagged animation is seen; until then OnUpdate keeps
    /// trying to start the animation, and afterwards the isMom side watches for the return to idle.
    /// </summary>
    private bool didEnter;
    public PlayerCongratulateState(PlayerStateManager m) : base(m)
    {
    }

    public override void OnEnterState()
    {
        didEnter = false;
        // The target is read once on entry; for player 0 it is the isMom character assigned just
        // before its ChangeState call.
        targetPlayer = manager.targetPlayer;        
        if (manager.isMom)
        {
            // The target must be set before ChangeState, because player 0's OnEnterState reads
            // manager.targetPlayer into its own targetPlayer.
            Game.instance.player[0].targetPlayer = manager;
            Game.instance.player[0].ChangeState(EPlayerStates.PS_Congratulate);
        }
    }

    public override void OnExitState()
    {
        if (manager.isMom)
        {
            Game.instance.player[0].ChangeState(EPlayerStates.PS_Idle);
        }
    }

    public override void OnUpdate()
    {
        AnimatorStateInfo stateInfo = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

        // A non-isMom character still settled in a walk animation is pushed to idle, since
        // ReadyToStartAnimation only passes in a settled idle state.
        if (!manager.isMom && stateInfo.IsTag("walk") && !manager.root_animator_player.IsInTransition(0))
        {
            manager.AnimatorSetTrigger("idle");
        }

        if (!didEnter)
        {
            // Both sides evaluate this and each sets only its own trigger, so the pair starts once
            // both are idle, out of transition, and the partner is already in this state type.
            if (ReadyToStartAnimation() && targetPlayer.currentState is PlayerCongratulateState && (targetPlayer.currentState as PlayerCongratulateState).ReadyToStartAnimation())
            {
                if (manager.isMom)
                {
                    manager.AnimatorSetTrigger("congratulate");
                }
                else
                {
                    manager.AnimatorSetTrigger("congratulate");
                }
            }
        }

        if (!manager.root_animator_player.IsInTransition(0) && stateInfo.IsTag("congratulate"))
        {
            didEnter = true;
            if (targetPlayer != null)
            {
                // Calculate the direction to the target player
                Vector3 directionToTarget = ((targetPlayer.transform.position - manager.transform.position));
                // Zeroing the height difference keeps the turn to yaw only, so the character does
                // not tilt toward a partner at another height.
                directionToTarget.y = 0;

                // Calculate the rotation needed to face the target player
                Quaternion lookAtRotation = Quaternion.LookRotation(directionToTarget.normalized);

                // Smoothly rotate the current player towards the target rotation
                manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, lookAtRotation, Game.instance.GetEngine().delta_time * 500);
            }
        }

        if (didEnter)
        {
            // Only the isMom side ends the exchange itself; its OnExitState then returns player 0
            // to idle.
            if (manager.isMom)
            {
                if (stateInfo.IsTag("idle") && !manager.root_animator_player.IsInTransition(0))
                {
                    manager.currentAction = EPlayerActions.PA_None;
                    manager.ChangeState(EPlayerStates.PS_Idle);
                }
            }
        }
    }

    /// <summary>
    /// Polled on this character and, through its state, on the partner: true only for a settled
    /// idle-tagged state on layer 0.
    /// </summary>
    public bool ReadyToStartAnimation()
    {
        AnimatorStateInfo stateInfo = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        return (stateInfo.IsTag("idle") && !manager.root_animator_player.IsInTransition(0));
    }

    /// <summary>
    /// Checks only the tag, so it also reports true while a transition out of the congratulate
    /// animation is under way.
    /// </summary>
    public bool IsInAnimation()
    {
        AnimatorStateInfo stateInfo = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        return (stateInfo.IsTag("congratulate"));
    }
}
