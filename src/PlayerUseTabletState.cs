/*
 * Runs the same flow as the portable console, for a tablet. Entry joins the use queue and resolves
 * any conflicting user: friends yield, Auto-state users keep the tablet, collaborators give up,
 * and others take over. It then plays tablet_in only when arriving from idle or walk. Each frame
 * places the tablet on the table once, then moves and turns the body. After the in and out clips,
 * it either returns to idle or, for non-friends, swaps to the webcam while recording and jumps
 * into Recording. Exit restores the camera for non-friends and releases the object.
 */
using UnityEngine;
using DAO;

public class PlayerUseTabletState : BasePlayerState {
	
	TObject tObject;
	
	bool onceGenericCameraChange;
	
	Vector3 wantedPos;

	bool started;
	public PlayerUseTabletState(PlayerStateManager m) : base(m) { }
	
	public override void OnEnterState()
	{
		onceGenericCameraChange = false;
		started = false;
		tObject = manager.currentOrderQueue.targetObject;
		manager.currentObject = tObject;
		tObject.AddToUseQueue(manager);
		wantedPos = (tObject as TActionObject).trStart.position;
		wantedPos.y = manager.transform.position.y;

		PlayerStateManager other = null;

		if(manager.currentOrderQueue!=null)
		{
			other = tObject.NextUser();
			if(other == null)
			{
				// The object is read as a TGenericConsole for the group lookup and for table
				// placement, and as a TActionObject for its start point.
				TObject console_other = Game.instance.GetUsedConsoleInGroup(manager,(tObject as TGenericConsole));
				if(console_other!=null) 
				{
					other = console_other.NextUser();
				}
			}
			
		}
			
		if(other != null && other!=manager)
		{
			if(manager.isFriend)
			{
				
				manager.CancelCurrentAction();		
				
				return;
			}
			else if(other.currentStateEnum.ToString().Contains("Auto"))
			{
				UINotification.Data notif = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
				notif.des = LocaleManager.getLiteral("_computer_working_youtuber_des");
				UIController.instance.uiNotificationsManager.EnqueueNotification(notif, manager.youtuber);

                // Only the main youtuber's own video creation is paused; every other order is
                // cancelled.
                if(manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo && !manager.isFriend && !manager.isCollaborator)
                {
                    manager.PauseCurrentAction();
                }
                else
                {
                    manager.CancelCurrentAction();
                }
					
				manager.ChangeState(EPlayerStates.PS_Idle);
					
				return;
			}
			else 
			{
				// A regular youtuber takes the tablet by cancelling the other's action; a
				// collaborator drops its own action and goes idle.
				if(!manager.isCollaborator)
				{
				other.CancelCurrentAction();
				}
				else{
					manager.currentAction = EPlayerActions.PA_None;
					manager.ChangeState(EPlayerStates.PS_Idle);
					return;
				}
				
			}
			
		}

		// Entering from any other state skips the entry trigger.
		if(manager.previousStateEnum == EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk)
		{
			manager.AnimatorSetTrigger("tablet_in");	
		}
		
		tObject.isBeingUsed = true;
	}
	
	public override void OnExitState()
	{
		if(!manager.isFriend && onceGenericCameraChange)
		{
			Game.instance.cameras.SetMainCamera();
		}
		
		tObject.isBeingUsed = false;
		tObject.RemoveFromQueue(manager);
		
		if(!manager.isFriend && MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
		{
			MiniGameController.CloseCurrentMinigame();
			Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuberID).NextStep();
			if(manager.isFriend || manager.currentOrderQueue==null || manager.currentOrderQueue.isActive)
			{
				Game.instance.GetEngine().OnVideoStateChanged(manager.youtuberID);
			}
		}
	}
	
	
	
	public override void OnUpdate()
	{
		if(!started && tObject.isBeingUsed)
		{
			Game.instance.SetConsoleOntheTable((tObject as TGenericConsole));
			
			started = true;
		}
		
		// 0.01 is 0.1 squared, so movement stops within 0.1 units of the target.
		if((manager.transform.position-wantedPos).sqrMagnitude>0.01f)
		{
			manager.transform.position = Vector3.Lerp(manager.transform.position, wantedPos, Time.deltaTime * 10f) ;
		}
			
		Quaternion rot = Quaternion.LookRotation((tObject as TActionObject).trStart.forward);
		manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, rot, Time.deltaTime * 10f);
		
		AnimatorStateInfo currently  = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
		
		if(!currently.IsTag("in") && !currently.IsTag("out") && !manager.root_animator_player.IsInTransition(0))
		{
			if(manager.currentAction == EPlayerActions.PA_UseTablet)
			{
				
				if(manager.isFriend)
				{
                    return;
				}
				
				// The swap needs a TGenericConsole with a live cameraWebRT and a recording
				// youtuber; the flag limits it to one swap per use.
				if(!onceGenericCameraChange && tObject as TGenericConsole is TGenericConsole && (tObject as TGenericConsole).cameraWebRT && manager.youtuber.action==YoutuberController.YoutuberAction.Recording)
				{
					onceGenericCameraChange = true;
					TGenericConsole console = tObject as TGenericConsole;
					Game.instance.cameras.SetCamera(console.cameraWebRT.GetComponent<Camera>());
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
