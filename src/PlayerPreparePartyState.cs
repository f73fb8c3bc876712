/*
 * Resets the character to the idle animation, clears its action and asks the game to set up the
 * party; OnUpdate then sends it to idle unless currentAction has been set to
 * PA_PreparePartyInvite.
 */
using UnityEngine;

public class PlayerPreparePartyState : BasePlayerState
{
    public PlayerPreparePartyState(PlayerStateManager m)
        : base(m)
    {
    }

    public override void OnEnterState()
    {
        this.manager.AnimatorSetTrigger("idle");
        this.manager.currentAction = EPlayerActions.PA_None;
        Game.instance.SetUpParty();
    }

    public override void OnExitState()
    {
    }

    public override void OnUpdate()
    {
        if (this.manager.currentAction != EPlayerActions.PA_PreparePartyInvite)
            manager.ChangeState(EPlayerStates.PS_Idle);
    }
}
