/*
 * Plays the vlog animation and waits until the animator has settled in a state tagged record_vlog,
 * then hands control to the youtuber's Recording state. While that clip plays, the view switches
 * once to the target's web-vlog camera when the youtuber is recording, and the main camera is
 * restored on exit. If the current action is no longer the vlog action, the player returns to
 * idle.
 */
using UnityEngine;

public class PlayerRecordVlogState : BasePlayerState
{
    private bool onceGenericCameraChange;

    public PlayerRecordVlogState(PlayerStateManager m):base(m)
    {
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        onceGenericCameraChange = false;
        manager.AnimatorSetTrigger("vlog");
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

        // Nothing below runs during the transition into the vlog clip, so the camera switch, the
        // hand-off and the idle check all wait until the clip is actually playing.
        if (manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("record_vlog") && !manager.root_animator_player.IsInTransition(0))
        {
            if (onceGenericCameraChange == false && manager.targetPlayer != null)
            {
                if (manager.targetPlayer.cameraWebVlog != null)
                {
                    if (manager.youtuber.action == YoutuberController.YoutuberAction.Recording)
                    {
                        onceGenericCameraChange = true;
                        Game.instance.cameras.SetCamera(manager.targetPlayer.cameraWebVlog.GetComponent<Camera>());
                    }
                }
            }

            //hemos comprobado que estamos en la animación de recording
            if (manager.currentAction == EPlayerActions.PA_RecordVlog)
            {
                // Friends only play the animation; the youtuber state is left untouched.
                if (manager.isFriend)
                    return;
                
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
