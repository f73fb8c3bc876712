/*
 * Handles asking for a date through BasePlayerInteractionState, set up here with the date triggers
 * and the "askdate" tag. On entry, a successful ask by a character not flagged isFriend, isMom or
 * isXaxa records the AskDate relation action, checks the "obj_citas" objective and raises
 * OnEvent_AskedDate with the target's youtuber id. When the "askdate" animation passes 80%, a
 * speech bubble is shown once. Its id depends on success and on whether this is the main player.
 */
using UnityEngine;

public class PlayerAskDateState : BasePlayerInteractionState
{
	public PlayerAskDateState(PlayerStateManager m) : base(m)
	{
		this.associatedState = EPlayerStates.PS_AskDate;
		this.associatedAction = EPlayerActions.PA_AskDate_Interaction;
		this.associateFriendAction = FriendData.EFriendActions.AskDate;
		this.trigger_yes_active = "ask_date_yes_active";
		this.trigger_yes_passive = "ask_date_yes_passive";
		this.trigger_no_active = "ask_date_no_active";
		this.trigger_no_passive = "ask_date_no_passive";
		this.animationTag = "askdate";
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		// Cleared on each entry so the bubble below shows once per ask, not once per state object.
		this.once = false;
		if (!this.manager.isFriend && !this.manager.isMom && !this.manager.isXaxa && this.success)
		{
			Game.instance.GetEngine().eventController.AddRelationAction(FriendData.EFriendActions.AskDate);
			Game.instance.GetEngine().lifeObjectives.CheckObjective("obj_citas");
			PlayerStateManager.OnEvent_AskedDate(this.targetPlayer.youtuber.GetID());
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// The level threshold is 95% of the next level: with GetNextLevel 100, Level must be at
		// least 95. No flag guards the increase below, so it runs on every frame these checks and
		// the 80% animation check pass.
		if (Game.instance.GetEngine().youtuber.currentFriendInteraction != null && this.manager.IsMainPlayer && Game.instance.GetEngine().youtuber.currentFriendInteraction.Relation == 2L && Game.instance.GetEngine().youtuber.currentFriendInteraction.Level >= (float)FriendData.GetNextLevel(Game.instance.GetEngine().youtuber.currentFriendInteraction) * 0.95f && this.success)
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
			// This uses a strict > 0.8 while the increase above uses >= 0.8, so at exactly 0.8
			// only the increase runs.
			if (currentAnimatorStateInfo2.IsTag(this.animationTag) && currentAnimatorStateInfo2.normalizedTime > 0.8f)
			{
				this.once = true;
				if (base.GetSuccess())
				{
					if (this.manager.IsMainPlayer)
					{
						this.manager.uiBubble.SetOnce(20, 4f);
					}
					else
					{
						this.manager.uiBubble.SetOnce(2, 4f);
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
