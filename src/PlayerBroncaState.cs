/*
 * Pairs the mom with player[0] for a scolding exchange. When the mom enters, she hides her
 * estropajo, sets player[0]'s target to herself and forces it into this state too. Any other
 * character targets Game.instance.momReference. Each update first pushes a settled walking
 * animation to idle. When both sides are in this state and at a settled idle, it fires "bronca"
 * for the mom and "humiliated" for the other. In the "bronca"-tagged state each side faces its
 * partner, and only the mom counts down to leave.
 */
using UnityEngine;

public class PlayerBroncaState : BasePlayerState
{
	public PlayerBroncaState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		if (this.manager.isMom)
		{
			if (this.manager.estropajo)
			{
				this.manager.estropajo.SetActive(false);
			}
			// player[0]'s targetPlayer is set before its ChangeState, so its own OnEnterState,
			// which overwrites targetPlayer with momReference, runs after this assignment.
			Game.instance.player[0].targetPlayer = this.manager;
			Game.instance.player[0].ChangeState(EPlayerStates.PS_Bronca);
			this.targetPlayer = Game.instance.player[0];
			return;
		}
		this.targetPlayer = Game.instance.momReference;
	}

	public override void OnExitState()
	{
		// The mom only sends player[0] to idle if it is still in this state, so a player that
		// already moved on is left alone.
		if (this.manager.isMom && Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Bronca)
		{
			Game.instance.player[0].ChangeState(EPlayerStates.PS_Idle);
		}
		if (this.manager.isMom && this.manager.estropajo)
		{
			this.manager.estropajo.SetActive(true);
		}
	}

	public override void OnUpdate()
	{
		AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
		if (!this.manager.isMom)
		{
			if (currentAnimatorStateInfo.IsTag("walk") && !this.manager.root_animator_player.IsInTransition(0))
			{
				this.manager.AnimatorSetTrigger("idle");
			}
		}
		else if (currentAnimatorStateInfo.IsTag("walk") && !this.manager.root_animator_player.IsInTransition(0))
		{
			this.manager.AnimatorSetTrigger("idle");
		}
		// The partner must exist, be in this same state and report ReadyToStartAnimation, so
		// neither side starts until both are idle.
		bool targetReady = this.targetPlayer != null && this.targetPlayer.currentState != null && this.targetPlayer.currentState is PlayerBroncaState;
		targetReady = (targetReady && (this.targetPlayer.currentState as PlayerBroncaState).ReadyToStartAnimation());
		if (this.ReadyToStartAnimation() && targetReady)
		{
			if (this.manager.isMom)
			{
				this.manager.AnimatorSetTrigger("bronca");
			}
			else
			{
				this.manager.AnimatorSetTrigger("humiliated");
			}
			// This is reassigned on every frame both sides are ready, so the countdown really
			// starts after they leave idle. Example: with delta_time 0.01, the first "bronca"
			// frame leaves 0.0025, and the second reaches -0.0075, ending the scolding.
			this.timeToExit = 0.0125f;
		}
		if (!this.manager.root_animator_player.IsInTransition(0) && currentAnimatorStateInfo.IsTag("bronca"))
		{
			if (this.targetPlayer != null)
			{
				Vector3 toTarget = this.targetPlayer.transform.position - this.manager.transform.position;
				// Zeroing y keeps the turn in the horizontal plane, so a height difference never
				// tilts the character.
				toTarget.y = 0f;
				Quaternion targetRotation = Quaternion.LookRotation(toTarget.normalized);
				// Quaternion.Lerp clamps t at 1, so any delta_time of 0.002 or more makes this an
				// immediate snap rather than a blend.
				this.manager.transform.rotation = Quaternion.Lerp(this.manager.transform.rotation, targetRotation, Game.instance.GetEngine().delta_time * 500f);
			}
			if (this.manager.isMom)
			{
				this.timeToExit -= Game.instance.GetEngine().delta_time;
				if (this.timeToExit <= 0f)
				{
					this.manager.currentAction = EPlayerActions.PA_None;
					this.manager.ChangeState(EPlayerStates.PS_Idle);
				}
			}
		}
	}

	public bool ReadyToStartAnimation()
	{
		return this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("idle") && !this.manager.root_animator_player.IsInTransition(0);
	}

	public bool IsInAnimation()
	{
		return this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("bronca");
	}

	private PlayerStateManager targetPlayer;

	private float timeToExit;
}
