/*
 * Plays the humiliated animation until the current action is no longer the stand-angry action,
 * then returns the player to idle.
 */
using UnityEngine;

public class PlayerStandAngry : BasePlayerState
{
    public PlayerStandAngry(PlayerStateManager m):base(m)
    {
    }

    public override void OnEnterState()
    {

        manager.AnimatorSetTrigger("humiliated");
    }

    public override void OnExitState()
    {
    }

    public override void OnUpdate()
    {
        if(manager.currentAction!=EPlayerActions.PA_StandAngry)
        {
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }
}
