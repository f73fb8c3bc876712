/*
 * Keeps a character using a phone-type object. Entry marks the object in use and plays the phone
 * animation when coming from idle or walk. Each frame the body turns to the object's facing. Once
 * the animator is out of the in and out clips, the character returns to idle if the action has
 * changed. Otherwise, for non-friends, it swaps to the object's camera during recording and moves
 * a youtuber queued for Recording into it. Exit restores the main camera and closes any open
 * minigame, advancing the current video.
 */
using UnityEngine;

public class PlayerUseMobileState : BasePlayerState {

	TObject tObject;
	bool onceGenericCameraChange;
	public PlayerUseMobileState(PlayerStateManager m) : base(m) {	}

	public override void OnEnterState()
	{
		onceGenericCameraChange = false;
		tObject = manager.currentOrderQueue.targetObject;
		tObject.isBeingUsed = true;
		manager.currentObject = tObject;
		
		
		
		// Entering from any other state skips the phone entry animation.
		if(manager.previousStateEnum == EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk)
		{
			manager.AnimatorSetBool("play_mobile", true);
			manager.AnimatorSetTrigger("mobile_in");	
		}
		
		
	}
	
	public override void OnExitState()
	{
		
		if(!manager.isFriend && onceGenericCameraChange)
		{
			Game.instance.cameras.SetMainCamera();
		}
		
		tObject.isBeingUsed = false;


        if (!manager.isFriend && (MiniGameController.currentMiniGame != null) && MiniGameController.currentMiniGame.gameObject.activeSelf)
        {
            MiniGameController.CloseCurrentMinigame();
            Engine.Get().GetCurrentWorkingVideo(manager.youtuberID).NextStep();
            // The video state-changed notice is sent when there is no order queue or it is still
            // active.
            if (manager.isFriend || manager.currentOrderQueue == null || manager.currentOrderQueue.isActive)
            {
                Engine.Get().OnVideoStateChanged(manager.youtuberID);
            }
        }
    }
	
	
	
	public override void OnUpdate()
	{
		Quaternion rot = Quaternion.LookRotation((tObject as TActionObject).trStart.forward);
		manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, rot, Time.deltaTime * 10f);
		
		AnimatorStateInfo currently  = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

		if(!currently.IsTag("in") && !currently.IsTag("out") && !manager.root_animator_player.IsInTransition(0))
		{
			if(manager.currentAction == EPlayerActions.PA_UseMobile)
			{
                if (manager.isFriend)
                {
                    return;
                }
				
				// The Unity object test on goCameraWhenUsed is true only for a live object; the
				// flag limits the camera swap to once per use.
				if(!onceGenericCameraChange && (tObject as TActionObject) is TActionObject && (bool)(tObject as TActionObject).goCameraWhenUsed && manager.youtuber.action==YoutuberController.YoutuberAction.Recording)
				{					
					onceGenericCameraChange = true;
					Game.instance.cameras.SetCamera((tObject as TActionObject).goCameraWhenUsed.GetComponent<Camera>());
				}

				if (manager.youtuber.nextAction==YoutuberController.YoutuberAction.Recording)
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
