/*
 * Configures BasePlayerInteractionState to end a relationship, with empty no-branch triggers and
 * the "break" tag. It uses two separate once-flags. The relation decrease runs on the first frame
 * the main player has a current interaction whose Relation is not 2, without waiting for the
 * animation. The bubble waits until the "break" animation passes 40%.
 */
using UnityEngine;

public class PlayerBreakRelationState : BasePlayerInteractionState
{
	public PlayerBreakRelationState(PlayerStateManager m) : base(m)
	{
		this.associatedState = EPlayerStates.PS_BreakRelation;
		this.associatedAction = EPlayerActions.PA_BreakRelation_Interaction;
		this.associateFriendAction = FriendData.EFriendActions.StopRelation;
		this.trigger_yes_active = "break_relation_active";
		this.trigger_yes_passive = "break_relation_passive";
		this.trigger_no_active = string.Empty;
		this.trigger_no_passive = string.Empty;
		this.animationTag = "break";
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		this.once = false;
		// Both flags are reset so the decrease and the bubble can each fire once per entry.
		this.once2 = false;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (!this.once && Game.instance.GetEngine().youtuber.currentFriendInteraction != null && this.manager.IsMainPlayer && Game.instance.GetEngine().youtuber.currentFriendInteraction.Relation != 2L)
		{
			this.once = true;
			FriendData.DecreaseRelation(Game.instance.GetEngine().youtuber.currentFriendInteraction);
		}
		if (!this.once2)
		{
			AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
			if (currentAnimatorStateInfo.IsTag(this.animationTag) && currentAnimatorStateInfo.normalizedTime > 0.4f)
			{
				this.once2 = true;
				// The ids here differ from the ask states: a successful main player shows 16 and
				// the other side 20, while failure shows 22 or 16.
				if (base.GetSuccess())
				{
					if (this.manager.IsMainPlayer)
					{
						this.manager.uiBubble.SetOnce(16, 4f);
					}
					else
					{
						this.manager.uiBubble.SetOnce(20, 4f);
					}
				}
				else if (this.manager.IsMainPlayer)
				{
					this.manager.uiBubble.SetOnce(22, 4f);
				}
				else
				{
					this.manager.uiBubble.SetOnce(16, 4f);
				}
			}
		}
	}

	private bool once;

	private bool once2;
}
