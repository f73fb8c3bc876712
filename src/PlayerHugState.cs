/*
 * Hug interaction built on the base interaction flow, using the triggers and tag set in the
 * constructor. It shows a single speech bubble once the hug animation passes 40 percent.
 */
using UnityEngine;

public class PlayerHugState : BasePlayerInteractionState 
{
	bool once;

	public PlayerHugState(PlayerStateManager m) : base(m) 
	{
		associatedState = EPlayerStates.PS_Hug;
		associatedAction = EPlayerActions.PA_Hug_Interaction;
		associateFriendAction = FriendData.EFriendActions.Hug;
	
		trigger_yes_active = "hug_yes_active";
		trigger_yes_passive = "hug_yes_passive";
		trigger_no_active = "hug_no_active";
		trigger_no_passive = "hug_no_passive";
		animationTag = "hug";
	}

	public override void OnEnterState()
	{
		base.OnEnterState();
		once = false;
	}

	public override void OnUpdate() 
	{
		base.OnUpdate();
		// once is reset on each entry, so the bubble appears at most once per entry.
		if(!once)
		{
			AnimatorStateInfo info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
			if(info.IsTag(animationTag) && info.normalizedTime >0.4f)
			{
				once = true;
				// On success both the main player and others get the same parents text. On failure
				// the main player gets the no-justification text and others get the plain no.
				if(GetSuccess())
				{
					if(manager.IsMainPlayer)
					{
						manager.uiBubble.SetOnce((int)UIDialog.ESpeakingTexts.SP_Interaction_Hug_Parents, 4f);
					}
					else
					{
						manager.uiBubble.SetOnce((int)UIDialog.ESpeakingTexts.SP_Interaction_Hug_Parents, 4f);
					}
				}
				else
				{
					if(manager.IsMainPlayer)
					{
						manager.uiBubble.SetOnce((int)UIDialog.ESpeakingTexts.SP_Interaction_Nojustification, 4f);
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
