/// <summary>
/// Configures BasePlayerInteractionState for asking a collaboration, using the "askcol" animation
/// tag and its yes/no triggers. Each update runs the base logic first. Then, if the ask succeeded
/// and the current friend interaction has Relation 2, it calls FriendData.IncreaseRelation with
/// false. This call repeats on each frame those conditions still hold.
/// </summary>
public class PlayerAskCollaborationState : BasePlayerInteractionState
{
	public PlayerAskCollaborationState(PlayerStateManager m) : base(m)
	{
		this.associatedState = EPlayerStates.PS_AskCollaboration;
		this.associatedAction = EPlayerActions.PA_AskCollaboration_Interaction;
		this.associateFriendAction = FriendData.EFriendActions.AskColaboration;
		this.trigger_yes_active = "ask_col_yes_active";
		this.trigger_yes_passive = "ask_col_yes_passive";
		this.trigger_no_active = "ask_col_active_no";
		this.trigger_no_passive = "ask_col_passive_no";
		this.animationTag = "askcol";
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (this.success && Game.instance.GetEngine().youtuber.currentFriendInteraction != null && Game.instance.GetEngine().youtuber.currentFriendInteraction.Relation == 2L)
		{
			FriendData.IncreaseRelation(Game.instance.GetEngine().youtuber.currentFriendInteraction, false);
		}
	}
}
