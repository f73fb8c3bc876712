/*
 * Flirt interaction on the shared interaction state. The constructor names the state, action,
 * friend action, yes/no animator triggers and the flirt tag. This class adds a relation event on
 * success and one speech bubble per interaction.
 */
using UnityEngine;

public class PlayerFlirtState : BasePlayerInteractionState
{
    private bool once;
    public PlayerFlirtState(PlayerStateManager m) : base(m)
    {
        associatedState = EPlayerStates.PS_Flirt;
        associatedAction = EPlayerActions.PA_Flirt_Interaction;
        associateFriendAction = FriendData.EFriendActions.Flirt;

        trigger_yes_active = "flirt_yes_active";
        trigger_yes_passive = "flirt_yes_passive";
        trigger_no_active = "flirt_no_active";
        trigger_no_passive = "flirt_no_passive";

        animationTag = "flirt";
      
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        once = false;

        // A successful flirt is recorded as a relation action only for a character that is not a
        // friend, mom or Xaxa.
        if (manager.isFriend == false && manager.isMom == false && manager.isXaxa == false && success == true)
        {
            Game.instance.GetEngine().eventController.AddRelationAction(FriendData.EFriendActions.Flirt);
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!once)
        {
            AnimatorStateInfo theState = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
            // Once the flirt-tagged animation is past 70% of its first loop, the bubble shows once
            // for 4 seconds. Its ID depends on success and on whether this is the main player.
            if (theState.IsTag(animationTag))
            {
                if (theState.normalizedTime > 0.7f)
                {
                    once = true;
                    if (GetSuccess())
                    {
                        if (manager.IsMainPlayer == true)
                            manager.uiBubble.SetOnce(2, 4.0f);
                        else
                            manager.uiBubble.SetOnce(17, 4.0f);
                    }
                    else
                    {
                        if (manager.IsMainPlayer == true)
                            manager.uiBubble.SetOnce(8, 4.0f);
                        else
                            manager.uiBubble.SetOnce(16, 4.0f);
                    }
                }
            }
        }
    }
}
