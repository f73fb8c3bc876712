/*
 * Plays the arrow-out exit at the first TWindow and then removes the character from the game. On
 * entry the character is frozen and fires "out", and each update turns it to face trEndInner's
 * forward direction. After the arrow-out clip starts, the character is also pulled toward
 * trStartOuter. When the animator settles on an idle-tagged state, the action is cleared, the
 * character leaves Game.instance.friends, the intruder arrow is reset and its GameObject is
 * destroyed.
 */
using System;
using UnityEngine;

public class PlayerArrowOutState : BasePlayerState
{
	public PlayerArrowOutState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		this.manager.chrMoveto.Disable();
		this.tObject = Game.instance.tObjects.Find((TObject o) => o is TWindow);
		if (this.manager.previousStateEnum == EPlayerStates.PS_Idle || this.manager.previousStateEnum == EPlayerStates.PS_Walk)
		{
			this.manager.AnimatorSetTrigger("out");
		}
	}

	public override void OnExitState()
	{
		this.manager.chrMoveto.MakeStatic();
	}

	public override void OnUpdate()
	{
		Quaternion b = Quaternion.LookRotation((this.tObject as TWindow).trEndInner.forward);
		this.manager.transform.rotation = Quaternion.Lerp(this.manager.transform.rotation, b, Time.deltaTime * 10f);
		AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
		if (currentAnimatorStateInfo.IsName("anim_arrow_out") && !this.didEnter)
		{
			this.didEnter = true;
		}
		if (this.didEnter)
		{
			Vector3 b2 = (this.tObject as TWindow).trStartOuter.position;
			// At 60 fps, deltaTime * 15 gives t = 0.25, so each frame covers about a quarter of
			// the remaining distance to trStartOuter.
			this.manager.transform.position = Vector3.Lerp(this.manager.transform.position, b2, Time.deltaTime * 15f);
			if (currentAnimatorStateInfo.IsTag("idle") && !this.manager.root_animator_player.IsInTransition(0))
			{
				this.manager.currentAction = EPlayerActions.PA_None;
				this.manager.ChangeState(EPlayerStates.PS_Idle);
				// The Contains check means a character that was never added as a friend skips the
				// removal.
				if (Game.instance.friends.Contains(this.manager))
				{
					Game.instance.friends.Remove(this.manager);
				}
				Game.instance.GetEngine().unexpectedIntruders.ResetArrow();
				UnityEngine.Object.Destroy(this.manager.gameObject);
			}
		}
	}

	public TObject tObject;

	private bool didEnter;
}
