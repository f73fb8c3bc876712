/*
 * Kiss interaction built on the base interaction flow. A successful entry by a character that is
 * not a friend, mom or Xaxa records a kiss relation action. Once the kiss animation passes 40
 * percent, a single bubble is shown.
 */
using UnityEngine;

public class PlayerKissState : BasePlayerInteractionState 
{
	bool once;

	public PlayerKissState(PlayerStateManager m) : base(m) 
	{
		associatedState = EPlayerStates.PS_Kiss;
		associatedAction = EPlayerActions.PA_Kiss_Interaction;
		associateFriendAction = FriendData.EFriendActions.Kiss;

		trigger_yes_active = "kiss_yes_active";
		trigger_yes_passive = "kiss_yes_passive";
		trigger_no_active = "kiss_no_active";
		trigger_no_passive = "kiss_no_passive";
		animationTag = "kiss";
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		once = false;

		// The relation action is recorded on entry, after base.OnEnterState, rather than when the
		// animation plays.
		if(!manager.isFriend && !manager.isMom && !manager.isXaxa && success)
			Game.instance.GetEngine().eventController.AddRelationAction(FriendData.EFriendActions.Kiss);
	}

	public override void OnExitState()
	{
		base.OnExitState();
	}

	public override void OnUpdate() 
	{
		base.OnUpdate();
		if(!once)
		{
			AnimatorStateInfo info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
			if(info.IsTag(animationTag) && info.normalizedTime > 0.4f)
			{
				once = true;
				// On success both the main player and others get the subscribe text. On failure
				// the main player gets the no-kiss text and others get the plain no.
				if(GetSuccess())
				{
					if(manager.IsMainPlayer)
					{
						manager.uiBubble.SetOnce((int)UIDialog.ESpeakingTexts.SP_Interaction_Kiss_subscribe, 4f);
					}
					else
					{
						manager.uiBubble.SetOnce((int)UIDialog.ESpeakingTexts.SP_Interaction_Kiss_subscribe, 4f);
					}
				}
				else
				{
					if(manager.IsMainPlayer)
					{
						manager.uiBubble.SetOnce((int)UIDialog.ESpeakingTexts.SP_Interaction_No_Kiss, 4f);
					}
					else
					{
						manager.uiBubble.SetOnce((int)UIDialog.ESpeakingTexts.SP_Interaction_No, 4f);
					}
				}
			}
		}
	}

}
