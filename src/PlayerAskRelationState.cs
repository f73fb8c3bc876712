/*
 * Handles asking for a serious relation. It reuses the "ask_date" triggers and the "askdate" tag,
 * so it plays the same animations as the date ask. On entry, a successful ask by a character not
 * flagged isFriend, isMom or isXaxa records the AskSeriousRelation action. Past 80% of the
 * animation, a bubble is shown once, with fxcorazoncitos switched on after a success.
 */
using UnityEngine;

public class PlayerAskRelationState : BasePlayerInteractionState
{
	public PlayerAskRelationState(PlayerStateManager m) : base(m)
	{
		this.associatedState = EPlayerStates.PS_AskRelation;
		this.associatedAction = EPlayerActions.PA_AskRelation_Interaction;
		this.associateFriendAction = FriendData.EFriendActions.AskSeriousRelation;
		this.trigger_yes_active = "ask_date_yes_active";
		this.trigger_yes_passive = "ask_date_yes_passive";
		this.trigger_no_active = "ask_date_no_active";
		this.trigger_no_passive = "ask_date_no_passive";
		this.animationTag = "askdate";
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		// Reset per entry so the bubble and effect fire once per ask.
		this.once = false;
		if (!this.manager.isFriend && !this.manager.isMom && !this.manager.isXaxa && this.success)
		{
			Game.instance.GetEngine().eventController.AddRelationAction(FriendData.EFriendActions.AskSeriousRelation);
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// Needs Relation 3 and at least 95% of the next level: with GetNextLevel 40, Level must be
		// 38 or more. The increase repeats on each frame past 80% while this holds.
		if (this.success && Game.instance.GetEngine().youtuber.currentFriendInteraction != null && this.manager.IsMainPlayer && Game.instance.GetEngine().youtuber.currentFriendInteraction.Relation == 3L && Game.instance.GetEngine().youtuber.currentFriendInteraction.Level >= (float)FriendData.GetNextLevel(Game.instance.GetEngine().youtuber.currentFriendInteraction) * 0.95f)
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
