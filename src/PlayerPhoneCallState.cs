/*
 * Phone call state that plays phone_in when entered from idle or walk. Once the animator is
 * outside the in and out tags and not in transition, it goes idle if the action is no longer a
 * phone call.
 */
using UnityEngine;

public class PlayerPhoneCallState : BasePlayerState
{
	public PlayerPhoneCallState(PlayerStateManager m) : base(m) 
	{
	}

	public override void OnEnterState()
	{
		if(manager.previousStateEnum == EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk)
			manager.AnimatorSetTrigger("phone_in");
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
		AnimatorStateInfo info = manager.root_animator_player.GetCurrentAnimatorStateInfo (0);

		if(!info.IsTag("in") && !info.IsTag("out") && !manager.root_animator_player.IsInTransition(0))
		{
			if(manager.currentAction != EPlayerActions.PA_PhoneCall)
				manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}
}
