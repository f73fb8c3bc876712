/*
 * Runs a recorded interview between the player and a target, using the shared interaction state
 * set up by the constructor's action, friend action and animator triggers. On entry, a non-friend
 * target that is a VIP may call security. That cancels the action before any base entry logic
 * runs. During updates the view switches once to the target's web-interview camera as soon as the
 * youtuber is recording, and the main camera comes back on exit. For non-friend targets the
 * youtuber is then moved into its queued Recording state.
 */
using UnityEngine;
using static FriendData;

public class PlayerRecordInterview : BasePlayerInteractionState
{
    /// <summary>
    /// Cleared when security cancels the interview, so later updates skip the youtuber hand-off.
    /// </summary>
    bool shouldInterview;
    /// <summary>
    /// Set when the interview camera is applied, so it is applied only once per entry and
    /// OnExitState knows to restore the main camera.
    /// </summary>
    bool onceGenericCameraChange;
    public PlayerRecordInterview(PlayerStateManager m):base(m)
    {
        associatedState = EPlayerStates.PS_RecordInterview;
        associatedAction = EPlayerActions.PA_RecordInterview_Interaction;
        associateFriendAction = EFriendActions.Interview;
        trigger_yes_active = "interview_active";
        trigger_yes_passive = "interview_passive";
        // The refusal triggers reuse the accepted ones, so both outcomes play the same interview
        // animation.
        trigger_no_active = "interview_active";
        trigger_no_passive = "interview_passive";

        animationTag = "record_interview";
    }

    public override void OnEnterState()
    {
        onceGenericCameraChange = false;
        if(manager.targetPlayer != null)
        {
            if(manager.isFriend==false && manager.targetPlayer.isVIP)
            {
                // When CallSecurity returns true, the action is cancelled and base.OnEnterState is
                // never called for this attempt.
                if(manager.targetPlayer.GetComponent<AI_ProYoutuber>().CallSecurity())
                {
                    manager.CancelCurrentAction();
                    shouldInterview = false;
                    return;
                }
            }
        }
        shouldInterview = true;
        base.OnEnterState();
    }

    public override void OnExitState()
    {
        base.OnExitState();
        if(onceGenericCameraChange)
            Game.instance.cameras.SetMainCamera();
    }
    public override void OnUpdate()
    {
        base.OnUpdate();

        if (onceGenericCameraChange == false && manager.targetPlayer!=null)
        {
            if (manager.targetPlayer.cameraWebInterview != null)
            {
                if (manager.youtuber.action == YoutuberController.YoutuberAction.Recording)
                {
                    onceGenericCameraChange = true;
                    Game.instance.cameras.SetCamera(manager.targetPlayer.cameraWebInterview.GetComponent<Camera>());
                }
            }
        }
        

        // After the hand-off, or after a security cancel, only the camera check above keeps
        // running.
        if (!shouldInterview)
            return;

        if (manager.isFriend)
            return;

        if (manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
        {
            shouldInterview = false;
            manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
        }
    }
}
