/*
 * Runs a character through an automatic recording step at a station. The station is reached
 * through either the character's own start action or a collaborator seat, both read from the order
 * queue's state data. OnEnterState checks that data, decides which character controls the station
 * when two claim it, and claims it. It then attaches the utensil, snaps the character to the
 * target pose and fires the animation triggers. OnUpdate keeps pulling the character toward that
 * pose, yields to any other controller, and counts down the video's automatic recording time.
 * OnExitState releases the station and restores the animator and navigation.
 */
using UnityEngine;

public class PlayerHouseCocinaStateTecnicaAuto : BasePlayerState {

	PlayerHouseCocinaState.StateData cocinaData;
	TGenericUtensilio tObject1;
	ObjectsLoaderCocina_CollaboratorAction colaboratorStartAction;
	ObjectsLoaderCocina_StartAction myCocinaStartAction;

	Transform wantedAnimationPosition;

	AnimatorStateInfo info;

	Vector3 auxDistanceFromAnimation = Vector3.zero;
	Vector3 auxRotationFromAnimation = Vector3.zero;

	bool started;
	float timeToWait;
	/// <summary>
	/// Video in progress when the state was entered; when null, no countdown runs and OnExitState
	/// clears the current action.
	/// </summary>
	VideoMaker videoMakerState;

	public PlayerHouseCocinaStateTecnicaAuto(PlayerStateManager m) : base(m) {
	}

	public override void OnEnterState()
	{
		videoMakerState = Engine.Get().GetCurrentWorkingVideo(manager.youtuber.GetID());

		if(videoMakerState != null)
			timeToWait = videoMakerState.GetTimeRecordingAutomatic();

		cocinaData = manager.currentOrderQueue.cocinaStatedata;

		// Clearing the own action in the shared state data means the collaborator seat wins
		// whenever both are set.
		if(cocinaData.colaboratorStartAction != null)
			cocinaData.myCocinaStartAction = null;

		myCocinaStartAction = cocinaData.myCocinaStartAction;
		colaboratorStartAction = cocinaData.colaboratorStartAction;

		if(myCocinaStartAction == null && colaboratorStartAction == null)
		{
			UnityEngine.Debug.LogError("PlayerHouseCocinaStateTecnicaAuto -> cocina_action:(" +myCocinaStartAction + ") colab_action(" + colaboratorStartAction + ")");
			ForceEndState(manager);
			return;
		}

		if(cocinaData.util1 == null)
		{
			UnityEngine.Debug.LogError("PlayerHouseCocinaStateTecnicaAuto -> util1:(" + cocinaData.util1 + ") ");
			ForceEndState(manager);
			return;
		}
	
		// The action in use stores the character controlling the station; null means the station
		// is free.
		PlayerStateManager controllerUser = myCocinaStartAction ? myCocinaStartAction.isBeingUsed : colaboratorStartAction.isBeingUsed;

		// Conflicts are settled only in the house. A friend always backs off and the main player
		// always evicts the other user. Any other character evicts the other user only when it has
		// a working video and the other has none; otherwise it backs off itself.
		if(Loader.IsInHouse() && controllerUser != null && controllerUser != manager)
		{
			if(manager.isFriend)
			{
				ForceEndState(manager);
				return;
			}
				
			if(manager.IsMainPlayer)
			{
				ForceEndState(controllerUser);
			}
			else
			{
				VideoMaker currentVideoUser = Engine.Get().GetCurrentWorkingVideo(manager.youtuberID);
				VideoMaker otherVideo = Engine.Get().GetCurrentWorkingVideo(controllerUser.youtuberID);

				if(otherVideo == null && currentVideoUser != null)
				{
					ForceEndState(controllerUser);
				}
				else if(otherVideo != null)
				{
					ForceEndState(manager);
					return;
				}
				else
				{
					ForceEndState(manager);
					return;
				}
			}
		}

		// Claiming the station lets later frames and other characters see this manager as its
		// controller.
		if(myCocinaStartAction)
			myCocinaStartAction.isBeingUsed = manager;
		else
			colaboratorStartAction.isBeingUsed = manager;

		tObject1 = Engine.Get().objectsLoader.GetUtensilio(cocinaData.util1);
		// A utensil with Size 0 is hidden, then shown again on HookExtern4 if that hook exists.
		// Utensils of other sizes are left where they are.
		if(cocinaData.util1.Size == 0 && tObject1 != null)
			tObject1.gameObject.SetActive(false);

		if(manager.HookExtern4 != null && tObject1 != null && cocinaData.util1.Size == 0)
		{
			tObject1.SetParent(manager.HookExtern4);
			tObject1.gameObject.SetActive(true);
		}

		// The own action's active position, or the collaborator seat itself.
		wantedAnimationPosition = myCocinaStartAction ? myCocinaStartAction.positionActive : colaboratorStartAction.transform;
		// The target's height is set to the character's, so the later lerps move the character
		// only horizontally; this writes to the target transform itself.
		Vector3 pos = wantedAnimationPosition.position;
		pos.y = manager.transform.position.y;
		wantedAnimationPosition.position = pos;

		manager.AnimatorResetTrigger("house_cocina_exit");
		manager.AnimatorSetTrigger("house_cocina");

		manager.soundManager.StopAllSounds();
		manager.chrMoveto.Disable();
	
		// The character is snapped to the pose before started is set, so the first OnUpdate begins
		// already aligned.
		StartTalkAnimation();
		started = true;
	}

	public override void OnExitState()
	{
		manager.AnimatorSetTrigger("house_cocina_exit");

		// The own action is released only if this manager still holds it; the collaborator seat
		// goes back through the objects loader.
		if(myCocinaStartAction != null && myCocinaStartAction.isBeingUsed == manager)
		{
			myCocinaStartAction.isBeingUsed = null;
		}

		Engine.Get().objectsLoader.ReturnAndSetFreeCocinaSeat_Collaborator(manager);

		// A non-friend closes an open minigame. If a minigame is still active after that, the
		// video advances one step and the change is announced when the order queue allows it.
		if(!manager.isFriend && MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
		{
			MiniGameController.CloseCurrentMinigame();
		}
		if(MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
		{
			VideoMaker video = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuberID);
			video.NextStep();

			if(manager.isFriend || manager.currentOrderQueue == null || manager.currentOrderQueue.isActive)
				Game.instance.GetEngine().OnVideoStateChanged((int)video.data.Id_youtuber);
		}

		if(manager.currentAI is AI_Colaborator)
			(manager.currentAI as AI_Colaborator).forceMove = true;

		if(manager.currentAI is AI_IntruderPlay)
			(manager.currentAI as AI_IntruderPlay).forceMove = true;

		// While a video is in progress the current action is kept, so the recording flow can
		// continue.
		if(videoMakerState == null)
			manager.currentAction = EPlayerActions.PA_None;

		manager.AnimatorResetTrigger("house_cocina_friend");
		manager.AnimatorSetInteger("house_cocina_utensilio", -1);

		Engine.Get().objectsLoader.ReUpdateCocinaUtensilio(tObject1, false);

		manager.AnimatorSetInteger("house_cocina_utensilio", -1);

		manager.chrMoveto.MakeAgent();

		AI_Base ai =  manager.GetComponent<AI_Base>();
		if(ai != null)
		ai.forceMove = true;
	}

	public override void OnUpdate()
	{
		base.OnUpdate ();

		// A missing utensil cancels both the action and the working video.
		if(tObject1 == null)
		{
			manager.CancelCurrentAction();
			Engine.Get().CancelCurrentWorkingVideo(manager.youtuber.GetID());
			return;
		}

		// ChangeState does not return here, so the rest of this frame still runs.
		if (manager.currentAction != EPlayerActions.PA_HouseCocinaTecnicaAuto)
		{
			manager.ChangeState (EPlayerStates.PS_Idle);
		}

		PlayerStateManager controllerUser = myCocinaStartAction ? myCocinaStartAction.isBeingUsed : colaboratorStartAction.isBeingUsed;

		// Once another character holds the station, this one drops its action and goes idle, and a
		// collaborator AI is told to move on.
		if (controllerUser != null && controllerUser != manager) 
		{
			AI_Colaborator ai = manager.currentAI as AI_Colaborator;
			if(ai!=null)
				ai.forceMove = true; 

			manager.currentAction = EPlayerActions.PA_None;
			manager.ChangeState (EPlayerStates.PS_Idle);
			return;
		}

		info = manager.root_animator_player.GetCurrentAnimatorStateInfo (0);
	
		// Beyond 5 cm the character moves 10 × deltaTime of the gap per frame at its own height;
		// at 60 fps that is about a sixth of the gap each frame.
		auxDistanceFromAnimation = manager.transform.position - wantedAnimationPosition.position;
		if (auxDistanceFromAnimation.magnitude > 0.05f)
		{
			auxDistanceFromAnimation = Vector3.Lerp(manager.transform.position, wantedAnimationPosition.position, Time.deltaTime * 10f);
			auxDistanceFromAnimation.y = manager.transform.position.y;
			manager.transform.position = auxDistanceFromAnimation;
		}

		// Euler angles are compared component by component; above 0.1, both position and rotation
		// lerp toward the target.
		auxRotationFromAnimation = manager.transform.rotation.eulerAngles - wantedAnimationPosition.rotation.eulerAngles;
		if (auxRotationFromAnimation.magnitude > 0.1f)
		{
			manager.transform.position = Vector3.Lerp(manager.transform.position, wantedAnimationPosition.position, Time.deltaTime * 10f);

			manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, wantedAnimationPosition.rotation, Time.deltaTime * 10f);
		}

		// timeToWait starts at the video's automatic recording time. Once it drops below zero the
		// video advances and is announced, and Infinity stops a second advance while in this
		// state.
		if(started && videoMakerState != null)
		{
			timeToWait -= Engine.Get().delta_time;
			if(timeToWait < 0)
			{
				videoMakerState.NextStep();
				Engine.Get().OnVideoStateChanged(manager.youtuber.GetID());
				timeToWait = Mathf.Infinity;
			}
		}

		// After the animation leaves the house_cocina tag, a non-friend whose youtuber has
		// Recording queued jumps straight into it.
		if (!info.IsTag("house_cocina") && !manager.root_animator_player.IsInTransition (0) && (manager.currentAction == EPlayerActions.PA_HouseCocinaTecnica))
		{
			if (manager.isFriend)
				return;
			
			if(manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
			{
				manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
			}
		}
	}

	public void StartTalkAnimation()
	{
		// This is a hard snap with no interpolation, done before the trigger fires.
		manager.transform.position = wantedAnimationPosition.position;
		manager.transform.rotation = wantedAnimationPosition.rotation;
		manager.AnimatorSetTrigger ("house_cocina_tecnica");
	}
}
