/*
 * Drives a character through the arrow-in animation at the first TWindow in
 * Game.instance.tObjects. On entry the character is frozen and fires the "in" trigger. Each update
 * eases it toward the window's trEndInner point. The state returns to idle once that clip has
 * played and the animator is settled on an idle-tagged state.
 */
using UnityEngine;

public class PlayerArrowInState : BasePlayerState
{
	public PlayerArrowInState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		this.manager.chrMoveto.Disable();
		// The result is cast to TWindow on every update, and its trEndInner is the point the
		// character is pulled toward.
		this.tObject = Game.instance.tObjects.Find((TObject o) => o is TWindow);
		if (this.manager.previousStateEnum == EPlayerStates.PS_Idle || this.manager.previousStateEnum == EPlayerStates.PS_Walk)
		{
			this.manager.AnimatorSetTrigger("in");
		}
	}

	public override void OnExitState()
	{
		this.manager.chrMoveto.MakeStatic();
	}

	public override void OnUpdate()
	{
		Vector3 b = (this.tObject as TWindow).trEndInner.position;
		this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, b, Time.deltaTime * 10f);
		AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
		if (currentAnimatorStateInfo.IsName("anim_arrow_in") && !this.didEnter)
		{
			this.didEnter = true;
		}
		// didEnter is set only after anim_arrow_in has been seen, so the idle-tagged state left
		// over from before the trigger cannot end this state at once.
		if (this.didEnter && currentAnimatorStateInfo.IsTag("idle") && !this.manager.root_animator_player.IsInTransition(0))
		{
			this.manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}

	public TObject tObject;

	private bool didEnter;
}
