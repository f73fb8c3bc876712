/*
 * Keeps a character at a guitar object while playing. It marks the object in use for the state's
 * lifetime, turns to face it, and then either jumps to recording or returns to idle.
 */
using UnityEngine;

public class PlayerGuitarUseState : BasePlayerState
{
    private TObject tObject;
    public PlayerGuitarUseState(PlayerStateManager m) : base(m) { }
    public override void OnEnterState()
    {
        tObject = manager.currentOrderQueue.targetObject;
        manager.currentObject = tObject;
        tObject.isBeingUsed = true;

        // The play_guitar trigger fires only when coming from idle or walk.
        if (manager.previousStateEnum == EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk)
        {
            manager.AnimatorSetTrigger("play_guitar");
        }
    }
    public override void OnExitState()
    {
        tObject.isBeingUsed = false;
    }
    public override void OnUpdate()
    {
        Quaternion r = Quaternion.LookRotation((tObject as TActionObject).trStart.forward);
        manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, r, Time.deltaTime * 10.0f);

        AnimatorStateInfo currentAnim = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
        // Decisions wait for a settled state outside the in and out clips. If the action is still
        // guitar use and the queued next action is Recording, the youtuber jumps straight to it;
        // if the action has changed, the character goes idle.
        if (!currentAnim.IsTag("in") && !currentAnim.IsTag("out") && !manager.root_animator_player.IsInTransition(0))
        {
            if (manager.currentAction == EPlayerActions.PA_UseGuitar)
            {
                if (manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
                {
                    manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
                }
            }
            else
            {
                manager.ChangeState(EPlayerStates.PS_Idle);
            }
        }
    }
}
