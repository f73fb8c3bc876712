/*
 * Plays the box-opening animation on the TActionObject named by the current order. Entry fires
 * both box_open and finish_box_open at once. Exit resets both, so neither trigger lingers into a
 * later state. Update turns the character toward trStart's facing and returns to idle once
 * anim_box_intro has been seen and currentAction is no longer PA_BoxOpen.
 */
using UnityEngine;

public class PlayerBoxOpenState : BasePlayerState
{
	public PlayerBoxOpenState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		this.didEnter = false;
		this.tObject = this.manager.currentOrderQueue.targetObject;
		// The target facing is taken once on entry, and update keeps lerping toward this stored
		// rotation.
		this.wantedRot = Quaternion.LookRotation((this.tObject as TActionObject).trStart.forward);
		this.manager.AnimatorSetTrigger("box_open");
		this.manager.AnimatorSetTrigger("finish_box_open");
	}

	public override void OnExitState()
	{
		this.manager.AnimatorResetTrigger("box_open");
		this.manager.AnimatorResetTrigger("finish_box_open");
	}

	public override void OnUpdate()
	{
		AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
		this.manager.transform.rotation = Quaternion.Lerp(this.manager.transform.rotation, this.wantedRot, Time.deltaTime * 15f);
		if (!this.didEnter && currentAnimatorStateInfo.IsName("anim_box_intro"))
		{
			this.didEnter = true;
		}
		// Waiting for didEnter keeps the state from leaving before the intro clip has started,
		// even if the action changes early.
		if (this.didEnter && this.manager.currentAction != EPlayerActions.PA_BoxOpen)
		{
			this.manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}

	private TObject tObject;

	private Quaternion wantedRot;

	private bool didEnter;
}
