/*
 * Sets up the shared interaction state for a two-character dance. It supplies trigger names, an
 * animation tag, and the linked state, action and friend action. On entry, a successful dance by
 * the main character records a Dance relation action and raises the danced-with event. Each frame,
 * once both partners are in this state and ready, it fires the yes or no trigger for each side's
 * role plus "toGangnam". While the animation plays, it turns toward the partner and, for the main
 * character on success, raises friend relation and social speed. It returns to idle after the idle
 * animation or when the action changes.
 */
using UnityEngine;

public class PlayerDanceGangnamState : BasePlayerInteractionState
{
    public PlayerDanceGangnamState(PlayerStateManager m) : base(m)
    {
        associatedState = EPlayerStates.PS_DanceGangnam;
        associatedAction = EPlayerActions.PA_DanceGangnam_Interaction;
        associateFriendAction = FriendData.EFriendActions.Dance;

        // Both roles share one yes trigger; only the refusal differs between the active and
        // passive sides.
        trigger_yes_active = "gangnamstyle_yes";
        trigger_yes_passive = "gangnamstyle_yes";
        trigger_no_active = "gangnamstyle_no_active";
        trigger_no_passive = "gangnamstyle_no_passive";
        animationTag = "gangnamstyle";
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        // Only the main character, not a friend, the isMom or the isXaxa character, records the
        // relation and raises the event.
        if (!manager.isFriend && !manager.isMom && !manager.isXaxa)
        {
            if (success)
            {
                // add action
                Game.instance.GetEngine().eventController.AddRelationAction(FriendData.EFriendActions.Dance);
                PlayerStateManager.OnEvent_event_DancedWith(targetPlayer.youtuber.GetID());
            }
        }
    }

    /// <summary>
    /// Picks the active or passive trigger from the player's playerIsActive flag, but takes the
    /// outcome from this state's success, so both partners play the same result.
    /// </summary>
    private void StartAnimation(PlayerStateManager player)
    {
        if (player.playerIsActive)
        {
            player.AnimatorSetTrigger(success ? trigger_yes_active : trigger_no_active);
        }
        else
        {
            player.AnimatorSetTrigger(success ? trigger_yes_passive : trigger_no_passive);
        }
        player.AnimatorSetTrigger("toGangnam");
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        AnimatorStateInfo stateInfo = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);


        // Starts only while an order exists, the dance has not begun, both sides are ready, and
        // the partner is in the same state enum.
        if (manager.currentOrderQueue != null && !didEnter && ReadyToStartAnimation() && targetPlayer.currentStateEnum == manager.currentStateEnum && targetPlayer.currentState.ReadyToStartAnimation())
        {
            if (manager.isFriend)
            {
                // A friend copies its partner's success, so both sides play the same outcome.
                success = (targetPlayer.currentState as BasePlayerInteractionState).GetSuccess();
            }
            StartAnimation(manager);// targeted animation
            StartAnimation(targetPlayer);// targeted animation
        }

        if (!manager.root_animator_player.IsInTransition(0) && stateInfo.IsTag(animationTag))
        {
            didEnter = true;
            if (targetPlayer != null)
            {
                // Calculate the direction to the target player
                Vector3 directionToTarget = ((targetPlayer.transform.position - manager.transform.position));
                // The height difference is dropped so turning toward the partner stays on the yaw
                // axis.
                directionToTarget.y = 0;

                // Calculate the rotation needed to face the target player
                Quaternion lookAtRotation = Quaternion.LookRotation(directionToTarget.normalized);

                // Smoothly rotate the current player towards the target rotation
                manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, lookAtRotation, Time.deltaTime * 10);
            }
        }

        if (didEnter)
        {
            // Manage relationships and social rates
            if (!manager.isFriend && !manager.isMom && !manager.isXaxa)
            {
                if (success)
                {
                    if (Engine.Get().youtuber.currentFriendInteraction != null && Engine.Get().youtuber.currentNPCResponse != null)
                    {
                        // Scaling by Time.deltaTime makes Inc_relation a per-second rate: with
                        // Inc_relation 2, three seconds of dancing adds about 6.
                        Engine.Get().youtuber.IncreaseFriendLevelRelation(Engine.Get().youtuber.currentFriendInteraction, Time.deltaTime * Engine.Get().youtuber.currentNPCResponse.Inc_relation);
                        Engine.Get().youtuber.SetSocialSpeed(YoutuberController.YoutuberAction.Interaction, Engine.Get().youtuber.currentNPCResponse.Inc_social_life);
                    }
                }
            }

            // Once the dance animation has returned to a settled idle, the interaction ends.
            if (stateInfo.IsTag("idle") && !manager.root_animator_player.IsInTransition(0))
            {
                manager.currentAction = EPlayerActions.PA_None;
                manager.ChangeState(EPlayerStates.PS_Idle);
            }
        }

        // Any change of action ends the interaction at once, even before the dance starts.
        if (manager.currentAction != associatedAction)
        {
            manager.currentAction = EPlayerActions.PA_None;
            manager.ChangeState(EPlayerStates.PS_Idle);
        }
    }
}
