/*
 * Gift interaction on the shared interaction state, set up like the flirt state with gift triggers
 * and a gift tag. It records a relation action on success and shows one bubble late in the gift
 * animation. On exit, it checks a life objective for the main player.
 */
using UnityEngine;

public class PlayerGiftRelationState : BasePlayerInteractionState
{
    private bool once;
    public PlayerGiftRelationState(PlayerStateManager m) : base(m)
    {
        associatedState = EPlayerStates.PS_Gift;
        associatedAction = EPlayerActions.PA_Gift_Interaction;
        associateFriendAction = FriendData.EFriendActions.Gift;

        trigger_yes_active = "gift_yes_active";
        trigger_yes_passive = "gift_yes_passive";
        trigger_no_active = "gift_no_active";
        trigger_no_passive = "gift_no_passive";

        animationTag = "gift";
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        once = false;

        // Only a successful gift by a character that is not a friend, mom or Xaxa counts as a
        // relation action.
        if (manager.isFriend == false && manager.isMom == false && manager.isXaxa == false && success == true)
        {
            Game.instance.GetEngine().eventController.AddRelationAction(FriendData.EFriendActions.Gift);
        }
    }
    public override void OnExitState()
    {
        base.OnExitState();
        if (manager.IsMainPlayer == true)
        {
            // The obj_besos objective is checked on every exit of this state by the main player,
            // whatever the outcome.
            Game.instance.GetEngine().lifeObjectives.CheckObjective("obj_besos");
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!once)
        {
            AnimatorStateInfo theState = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
            if (theState.IsTag(animationTag))
            {
                // Past 70% of the gift animation, the bubble is shown once: for 4 seconds on
                // success and 3 on failure, with the ID chosen by outcome and by whether this is
                // the main player.
                if (theState.normalizedTime > 0.7f)
                {
                    once = true;
                    if (GetSuccess())
                    {
                        if (manager.IsMainPlayer == true)
                        {
                            manager.uiBubble.SetOnce(2, 4.0f);
                        }
                        else
                        {

                            manager.uiBubble.SetOnce(17, 4.0f);
                        }
                    }
                    else
                    {
                        if (manager.IsMainPlayer == true)
                        {
                            manager.uiBubble.SetOnce(8, 3.0f);
                        }
                        else
                        {
                            manager.uiBubble.SetOnce(16, 3.0f);
                        }
                    }

                }
            }
        }
    }
}
