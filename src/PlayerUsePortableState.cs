/*
 * Puts a character on a portable console and settles who may use it. Entry joins the object's use
 * queue and looks for another user, first on this object, then on a used console in the same
 * group. If one exists, a friend yields; a user in an Auto state keeps the console, and the
 * newcomer is notified and paused or cancelled. Otherwise, a non-collaborator takes over by
 * cancelling the other, while a collaborator gives up. OnUpdate places the console on the table
 * once, moves and turns the body into place, and drives recording once the animator reaches
 * idle_portable.
 */
using UnityEngine;

public class PlayerUsePortableState : BasePlayerState {
	
	TObject tObject;
	
	TGenericConsole console;
	
	bool onceGenericCameraChange;
	
	Vector3 wantedPos;

	bool started;
	public PlayerUsePortableState(PlayerStateManager m) : base(m) { }
	
	public override void OnEnterState()
	{
		started = false;
		onceGenericCameraChange = false;
		tObject = manager.currentOrderQueue.targetObject;
		console = tObject as TGenericConsole;
		manager.currentObject = tObject;
		tObject.AddToUseQueue(manager);
		wantedPos = console.trStart.position;
		// The target keeps the character's own height, so only horizontal movement is lerped.
		wantedPos.y = manager.transform.position.y;

		PlayerStateManager other = null;

		if(manager.currentOrderQueue!=null)
		{
			other = tObject.NextUser();
			if(other == null)
			{
				TObject console_other = Game.instance.GetUsedConsoleInGroup(manager,console);
				if(console_other!=null) other = console_other.NextUser();
			}
			
		}
			
		if(other != null && other!=manager)
		{
			if(manager.isFriend)
			{
				manager.CancelCurrentAction();			return;
			}
			else if(other.currentStateEnum.ToString().Contains("Auto"))
			{
				UINotification.Data notif = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
				notif.des = LocaleManager.getLiteral("_computer_working_youtuber_des");
				UIController.instance.uiNotificationsManager.EnqueueNotification(notif, manager.youtuber);

                // Only the main youtuber's own video creation is paused; every other order is
                // cancelled.
                if (manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo && !manager.isFriend && !manager.isCollaborator)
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
		manager.AnimatorSetTrigger("portable_in");
		
		// Reached only when no conflict ended entry early; marking the console in use lets
		// OnUpdate place it on the table.
		tObject.isBeingUsed = true;
	}
	
	public override void OnExitState()
	{
		if(onceGenericCameraChange)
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
		// Runs once, on the first frame the object is in use.
		if(!started && tObject.isBeingUsed)
		{
			Game.instance.SetConsoleOntheTable(console);

			started = true;
		}

		// 0.01 is 0.1 squared, so movement stops within 0.1 units of the target.
		if((manager.transform.position-wantedPos).sqrMagnitude>0.01f)
		{
			manager.transform.position = Vector3.Lerp(manager.transform.position, wantedPos, Time.deltaTime * 10f) ;
		}
			
		Quaternion rot = Quaternion.LookRotation(console.trStart.forward);
		manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, rot, Time.deltaTime * 10f);

		AnimatorStateInfo currently  = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

		// The recording logic waits until the portable idle clip plays with no transition in
		// progress.
		if(currently.IsTag("idle_portable") && !manager.root_animator_player.IsInTransition(0))
		{
			if(manager.currentAction == EPlayerActions.PA_UsePortable)
			{

                if (manager.isFriend)
                {
                    return;
                }
				
				if(!onceGenericCameraChange && console.cameraWebRT && manager.youtuber.action==YoutuberController.YoutuberAction.Recording)
				{
					onceGenericCameraChange = true;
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
