/*
 * Paired animation between a mom character and player[0]. When mom enters, she makes player[0]
 * target her and enter this state too. Each side then waits until both are settled in idle before
 * firing paga, and while in the paga tag each turns to face the other. Mom ends the action once
 * she is back in idle, and her OnExitState returns player[0] to idle.
 */
using UnityEngine;

public class PlayerPagaState : BasePlayerState
{
	PlayerStateManager targetPlayer;
	bool didEnter;

	public PlayerPagaState(PlayerStateManager m) : base(m) 
	{
	}

	public override void OnEnterState()
	{
		didEnter = false;
		targetPlayer = manager.targetPlayer;
		if(manager.isMom)
		{
			Game.instance.player[0].targetPlayer = manager;
			Game.instance.player[0].ChangeState(EPlayerStates.PS_Paga);
		}
	}

	public override void OnExitState()
	{
		if(manager.isMom)
			Game.instance.player[0].ChangeState(EPlayerStates.PS_Idle);
	}

	public override void OnUpdate()
	{
		AnimatorStateInfo info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
	
		// A non-mom that is still walking is pushed to idle so ReadyToStartAnimation can become
		// true.
		if(!manager.isMom &&  info.IsTag("walk") && !manager.root_animator_player.IsInTransition(0))
		{
			manager.AnimatorSetTrigger("idle");
		}

		if(targetPlayer == null || !(targetPlayer.currentState is PlayerPagaState))
			return;
		
		// Each side fires paga on its own once both are ready; didEnter stops the trigger after
		// the animation has been entered.
		if(!didEnter && ReadyToStartAnimation() && targetPlayer.currentState is PlayerPagaState && (targetPlayer.currentState as PlayerPagaState).ReadyToStartAnimation())
		{
			if(manager.isMom)
			{
				manager.AnimatorSetTrigger("paga");
			}
			else
			{
				manager.AnimatorSetTrigger("paga");
			}
		}

		if(!manager.root_animator_player.IsInTransition(0) && info.IsTag("paga"))
		{
			didEnter = true;
			if(targetPlayer != null && Vector3.Distance(targetPlayer.transform.position, manager.transform.position) > 0.05f)
			{
				Vector3 dir = targetPlayer.transform.position - manager.transform.position;
				dir.y = 0;
				Quaternion targetRotation = Quaternion.LookRotation(dir.normalized);
				// A lerp factor of delta_time × 500 is usually above 1 and is clamped, so the turn
				// is nearly immediate; for example, 0.016 × 500 = 8.
				manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, targetRotation, Game.instance.GetEngine().delta_time * 500);
			}
		}

		// Only mom ends the exchange, so player[0] leaves through mom's OnExitState.
		if(didEnter && manager.isMom && info.IsTag("idle") &&
			!manager.root_animator_player.IsInTransition(0))
		{
			manager.currentAction = EPlayerActions.PA_None;
			manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}

	public bool ReadyToStartAnimation()
	{
		return manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("idle") && !manager.root_animator_player.IsInTransition(0);
	}

	public bool IsInAnimation()
	{
		return manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("paga");
	}
}
