/*
 * Runs one character's cooking-technique session at a station with a single utensil. Entry
 * validates the cooking data, settles who holds the station, claims it, loads the utensil,
 * switches to its camera and starts the technique animation directly. Each frame the character is
 * eased onto the station's spot and rotation, and the utensil camera is eased toward its base
 * spot. The state falls back to idle once the current action is no longer PA_HouseCocinaTecnica.
 * Exit releases the station, restores the main camera and movement, and closes or advances an open
 * minigame.
 */
using UnityEngine;

public class PlayerHouseCocinaStateTecnica : BasePlayerState
{
	private PlayerHouseCocinaState.StateData cocinaData;

	private TGenericUtensilio tObject1;

	private ObjectsLoaderCocina_StartAction myCocinaStartAction;

	private Transform wantedAnimationPosition;

	private Camera actualCamera;

	private Transform webCameraTransform;

	private Transform webCameraDestination;

	private AnimatorStateInfo info;

	private Vector3 auxDistanceFromAnimation = Vector3.zero;

	private Vector3 auxRotationFromAnimation = Vector3.zero;

	public PlayerHouseCocinaStateTecnica(PlayerStateManager m)
		: base(m)
	{
	}

	public override void OnEnterState()
	{
		cocinaData = manager.currentOrderQueue.cocinaStatedata;
		myCocinaStartAction = cocinaData.myCocinaStartAction;
		if (myCocinaStartAction == null)
		{
			Debug.LogError("PlayerHouseCocinaStateAuto -> cocina_action:(" + myCocinaStartAction + ")");
			ForceEndState(manager);
			return;
		}
		if (cocinaData.util1 == null)
		{
			Debug.LogError("PlayerHouseCocinaStateAuto -> util1:(" + cocinaData.util1 + ")");
			ForceEndState(manager);
			return;
		}
		// Inside a house, a friend or collaborator who finds another holder gives up. Anyone else
		// ends that holder's state and takes the station.
		PlayerStateManager isBeingUsed = myCocinaStartAction.isBeingUsed;
		if (Loader.IsInHouse() && isBeingUsed != null && isBeingUsed != manager)
		{
			if (manager.isFriend)
			{
				ForceEndState(manager);
				return;
			}
			if (!manager.isCollaborator)
			{
				ForceEndState(isBeingUsed);
			}
			else
			{
				ForceEndState(manager);
				return;
			}
		}
		myCocinaStartAction.isBeingUsed = manager;
		tObject1 = Engine.Get().objectsLoader.GetUtensilio(cocinaData.util1);
		manager.currentObject = tObject1;
		if (cocinaData.util1.Size == 0L)
		{
			tObject1.gameObject.SetActive(false);
		}
		// A zero-size utensil is first hidden, then, when the hand hook exists, parented to it and
		// shown again, so it ends up visible in the hand.
		if (manager.HookExtern4 != null && tObject1 != null && cocinaData.util1.Size == 0L)
		{
			tObject1.SetParent(manager.HookExtern4);
			tObject1.gameObject.SetActive(true);
		}
		// This writes the character's height into positionActive itself, so the full 3D distance
		// check in OnUpdate compares points on one level.
		wantedAnimationPosition = myCocinaStartAction.positionActive;
		Vector3 position = wantedAnimationPosition.position;
		position.y = manager.transform.position.y;
		wantedAnimationPosition.position = position;
		actualCamera = null;
		webCameraDestination = myCocinaStartAction.baseCameraPosition;
		actualCamera = tObject1.cameraWebRT.GetComponent<Camera>();
		webCameraTransform = tObject1.cameraWebRT.transform;
		if (actualCamera != null)
		{
			Game.instance.cameras.SetCamera(actualCamera);
		}
		// Resetting the exit trigger first keeps an exit trigger left set from the previous exit
		// from firing over the new entry.
		manager.AnimatorResetTrigger("house_cocina_exit");
		manager.AnimatorSetTrigger("house_cocina");
		manager.chrMoveto.Disable();
		StartTalkAnimation();
	}

	public override void OnExitState()
	{
		manager.AnimatorSetTrigger("house_cocina_exit");
		Game.instance.cameras.SetMainCamera();
		if (myCocinaStartAction != null && myCocinaStartAction.isBeingUsed == manager)
		{
			myCocinaStartAction.isBeingUsed = null;
		}
		// Characters other than friends close the open minigame outright.
		if (!manager.isFriend && MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
		{
			MiniGameController.CloseCurrentMinigame();
		}
		// This test runs after the possible close, so it only proceeds if a minigame is still
		// present and active. In that case the working video moves to its next step.
		if (MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
		{
			VideoMaker currentWorkingVideo = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuberID);
			currentWorkingVideo.NextStep();
			// The condition reduces to isFriend, or no current order, or an order that is active.
			if (!(!manager.isFriend) || manager.currentOrderQueue == null || manager.currentOrderQueue.isActive)
			{
				Game.instance.GetEngine().OnVideoStateChanged((int)currentWorkingVideo.data.Id_youtuber);
			}
		}
		Engine.Get().objectsLoader.ReUpdateCocinaUtensilio(tObject1, false);
		manager.soundManager.StopAllSounds();
		manager.AnimatorSetInteger("house_cocina_utensilio", -1);
		manager.chrMoveto.MakeAgent();
	}

	public override void OnUpdate()
	{
		base.OnUpdate();
		// Switching to idle does not return, so the rest of this frame still runs.
		if (manager.currentAction != EPlayerActions.PA_HouseCocinaTecnica)
		{
			manager.ChangeState(EPlayerStates.PS_Idle);
		}
		info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
		auxDistanceFromAnimation = manager.transform.position - wantedAnimationPosition.position;
		if (auxDistanceFromAnimation.magnitude > 0.05f)
		{
			auxDistanceFromAnimation = Vector3.Lerp(manager.transform.position, wantedAnimationPosition.position, Time.deltaTime * 10f);
			auxDistanceFromAnimation.y = manager.transform.position.y;
			manager.transform.position = auxDistanceFromAnimation;
		}
		// Rotation is compared through Euler angle differences, and any gap above 0.1 eases both
		// position and rotation toward the spot.
		auxRotationFromAnimation = manager.transform.rotation.eulerAngles - wantedAnimationPosition.rotation.eulerAngles;
		if (auxRotationFromAnimation.magnitude > 0.1f)
		{
			manager.transform.position = Vector3.Lerp(manager.transform.position, wantedAnimationPosition.position, Time.deltaTime * 10f);
			manager.transform.rotation = Quaternion.Lerp(manager.transform.rotation, wantedAnimationPosition.rotation, Time.deltaTime * 10f);
		}
		if (actualCamera != null)
		{
			auxDistanceFromAnimation = webCameraTransform.position - webCameraDestination.position;
			if (auxDistanceFromAnimation.magnitude > 0.05f)
			{
				webCameraTransform.position = Vector3.Lerp(webCameraTransform.position, webCameraDestination.position, Time.deltaTime);
				webCameraTransform.rotation = Quaternion.Lerp(webCameraTransform.rotation, webCameraDestination.rotation, Time.deltaTime);
			}
		}
		// Outside the house_cocina-tagged states, and with no transition under way, a non-friend
		// still on this action jumps to Recording whenever that is its youtuber's next action.
		if (!info.IsTag("house_cocina") && !manager.root_animator_player.IsInTransition(0) && manager.currentAction == EPlayerActions.PA_HouseCocinaTecnica && !manager.isFriend && manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
		{
			manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
		}
	}

	/// <summary>
	/// Snaps the character onto the station spot and fires the technique trigger. The camera is
	/// aimed back at its base spot.
	/// </summary>
	public void StartTalkAnimation()
	{
		manager.transform.position = myCocinaStartAction.positionActive.position;
		manager.transform.rotation = myCocinaStartAction.positionActive.rotation;
		manager.AnimatorSetTrigger("house_cocina_tecnica");
		if (webCameraTransform != null)
		{
			webCameraDestination = myCocinaStartAction.baseCameraPosition;
		}
	}
}
