/*
 * Keeps a character on a bed until the sleep action ends. On entry, navigation is switched off.
 * Each frame the body slides and turns toward the bed's start point, and once nearly aligned the
 * sleep animation is triggered a single time. After that animation settles, a non-friend whose
 * next action is Resting is put into Resting. On exit, the navigation agent is rebuilt at the spot
 * where the character ended up.
 */
using UnityEngine;
public class PlayerUseBedState : BasePlayerState {
	bool once;
	TObject tObject;
	public PlayerUseBedState(PlayerStateManager m) : base(m) { }
	
	public override void OnEnterState()
	{
		once = false;
		tObject = manager.currentOrderQueue.targetObject;
		
		manager.chrMoveto.Disable();
		Engine.Get().tutorial.CancelPostTutorial(TutorialManager.PostTutorial.Dormir);
    }
	
	public override void OnExitState()
	{
		manager.chrMoveto.MakeAgent ();
		// Warp places the new agent at the position the lerp left the body in.
		manager.chrMoveto.GetAgent ().Warp (manager.transform.position);
		
		Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Dormir2);
    }
	
	
	public override void OnUpdate()
	{
		if(manager.currentAction != EPlayerActions.PA_UseBed)
		{
			manager.ChangeState(EPlayerStates.PS_Idle);
			Game.instance.GetEngine().youtuber.setAction (YoutuberController.YoutuberAction.Idle);
			return;
		}

		Vector3 pos = (tObject as TActionObject).trStart.position;
		// Each frame closes 5 times deltaTime of the remaining gap, about 8% at 60 frames per
		// second, so the approach eases in.
		manager.transform.position = Vector3.Lerp(manager.transform.position, pos, Time.deltaTime * 5f) ;
		
		
		Quaternion rot = Quaternion.LookRotation((tObject as TActionObject).trStart.forward);
		manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, rot, Time.deltaTime * 10f);
		
		
		
		
		// The sleep trigger fires only within 10 degrees of the bed's facing and only when
		// arriving from idle or walk; the once flag stops it from repeating.
		if(!once && Mathf.Abs(Quaternion.Angle(manager.transform.rotation, rot))<=10f)
		{
			if(manager.previousStateEnum == EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk)
			{
				once = true;
				manager.AnimatorSetTrigger("gosleep");
			}
		}
		else
		{
			AnimatorStateInfo currently  = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
			// This check runs only after the trigger has fired, and waits until neither the
			// gosleep nor the wakeup clip is playing or blending.
			if(once && !currently.IsTag("gosleep") && !currently.IsTag("wakeup") && !manager.root_animator_player.IsInTransition(0))
			{
				if(!manager.isFriend && manager.youtuber.nextAction==YoutuberController.YoutuberAction.Resting)
				{
					manager.youtuber.JumpState(YoutuberController.YoutuberAction.Resting);
				}
            }
		}
		
	}
}
