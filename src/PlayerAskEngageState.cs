/*
 * Handles asking for engagement through BasePlayerInteractionState, using the "askengage" tag and
 * its triggers. On entry, a successful ask by a character not flagged isFriend, isMom or isXaxa
 * records the AskEngage relation action. During the animation, a successful main-player ask can
 * raise the relation. Past 80%, a bubble is shown once, and on success fxcorazoncitos is switched
 * on for either side.
 */
using UnityEngine;

public class PlayerAskEngageState : BasePlayerInteractionState
{
	public PlayerAskEngageState(PlayerStateManager m) : base(m)
	{
		this.associatedState = EPlayerStates.PS_AskEngage;
		this.associatedAction = EPlayerActions.PA_AskEngage_Interaction;
		this.associateFriendAction = FriendData.EFriendActions.AskEngage;
		this.trigger_yes_active = "ask_engage_yes_active";
		this.trigger_yes_passive = "ask_engage_yes_passive";
		this.trigger_no_active = "ask_engage_no_active";
		this.trigger_no_passive = "ask_engage_no_passive";
		this.animationTag = "askengage";
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		// Reset per entry so each ask gets its own bubble.
		this.once = false;
		if (!this.manager.isFriend && !this.manager.isMom && !this.manager.isXaxa && this.success)
		{
			Game.instance.GetEngine().eventController.AddRelationAction(FriendData.EFriendActions.AskEngage);
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// Unlike the date and serious-relation asks, this needs Relation 5 and the full next
		// level, cast to long. With GetNextLevel 100, Level must reach 100, not 95. The increase
		// repeats on each qualifying frame past 80%.
		if (this.success && Game.instance.GetEngine().youtuber.currentFriendInteraction != null && this.manager.IsMainPlayer && Game.instance.GetEngine().youtuber.currentFriendInteraction.Relation == 5L && Game.instance.GetEngine().youtuber.currentFriendInteraction.Level >= (long)FriendData.GetNextLevel(Game.instance.GetEngine().youtuber.currentFriendInteraction))
		{
			AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
			if (currentAnimatorStateInfo.IsTag(this.animationTag) && currentAnimatorStateInfo.normalizedTime >= 0.8f)
			{
				FriendData.IncreaseRelation(Game.instance.GetEngine().youtuber.currentFriendInteraction, true);
			}
		}
		if (!this.once)
		{
			AnimatorStateInfo currentAnimatorStateInfo2 = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
			if (currentAnimatorStateInfo2.IsTag(this.animationTag) && currentAnimatorStateInfo2.normalizedTime > 0.8f)
			{
				this.once = true;
				if (base.GetSuccess())
				{
					if (this.manager.IsMainPlayer)
					{
						this.manager.uiBubble.SetOnce(20, 4f);
						this.manager.fxcorazoncitos.gameObject.SetActive(true);
					}
					else
					{
						this.manager.uiBubble.SetOnce(2, 4f);
						this.manager.fxcorazoncitos.gameObject.SetActive(true);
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
}
