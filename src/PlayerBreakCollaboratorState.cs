/*
 * Configures BasePlayerInteractionState to end a collaboration. Only the yes triggers are set, and
 * the no triggers are empty strings. For the main player, if the current friend interaction's
 * Relation is not 2, reaching 80% of the "breakcollaborator" animation breaks the relation to
 * Hater and unlocks ACH_DESPEDIDO.
 */
using UnityEngine;

public class PlayerBreakCollaboratorState : BasePlayerInteractionState
{
	public PlayerBreakCollaboratorState(PlayerStateManager m) : base(m)
	{
		this.associatedState = EPlayerStates.PS_BreakPartner;
		this.associatedAction = EPlayerActions.PA_BreakPartner_Interaction;
		this.associateFriendAction = FriendData.EFriendActions.StopColaboration;
		this.trigger_yes_active = "break_collaborator_active";
		this.trigger_yes_passive = "break_collaborator_passive";
		this.trigger_no_active = string.Empty;
		this.trigger_no_passive = string.Empty;
		this.animationTag = "breakcollaborator";
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		// once is cleared on each entry so the break and the achievement unlock can happen again
		// on a later break, yet only once per entry.
		this.once = false;
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		if (!this.once && Game.instance.GetEngine().youtuber.currentFriendInteraction != null && this.manager.IsMainPlayer && Game.instance.GetEngine().youtuber.currentFriendInteraction.Relation != 2L)
		{
			AnimatorStateInfo currentAnimatorStateInfo = this.manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
			// Both calls wait for the animation, so leaving the state before 80% leaves the
			// relation unchanged.
			if (currentAnimatorStateInfo.IsTag(this.animationTag) && currentAnimatorStateInfo.normalizedTime >= 0.8f)
			{
				this.once = true;
				FriendData.BreakRelation(Game.instance.GetEngine().youtuber.currentFriendInteraction, FriendData.EFriendRelation.Hater);
				Logros.Unlock(Logros.LogroID.ACH_DESPEDIDO);
			}
		}
	}

	private bool once;
}
