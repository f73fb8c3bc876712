/*
 * Interview state that disables movement and fires the interview trigger, plus an active or
 * passive sit trigger chosen by the player's role; updates do nothing.
 */
using UnityEngine;

public class PlayerInterviewState : BasePlayerState 
{
	public PlayerInterviewState(PlayerStateManager m) : base(m) 
	{
	}

	public override void OnEnterState()
	{
		manager.chrMoveto.Disable();
		
		manager.AnimatorSetTrigger ("toInterview");

		if(manager.playerIsActive)
			manager.AnimatorSetTrigger("interview_sit_active");
		else
			manager.AnimatorSetTrigger("interview_sit_passive");
	}

	public override void OnExitState()
	{
	}

	public override void OnUpdate()
	{
	}
}
