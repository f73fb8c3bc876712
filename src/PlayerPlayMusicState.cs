/*
 * Plays an instrument by hand. Entry joins the queue and, at home, settles a conflict with another
 * queued player already on this instrument: a friend yields, a holder in an automatic state keeps
 * it, and a manual holder is cancelled and sent idle. When coming from idle or walk, the player
 * snaps to trStart and starts the animation and effects. It then starts either the chroma, for a
 * non-automatic video that uses one, or the instrument sound at home. Each update nudges the
 * player toward the start point and, once the animator leaves play_music outside a transition, may
 * swap in the recording camera or go idle depending on the current action. Exit undoes the
 * effects, frees the instrument and its seat, closes or advances any open minigame and lets the AI
 * move again.
 */
using System;
using UnityEngine;

public class PlayerPlayMusicState : BasePlayerState
{
	TGenericInstrument tObject;
	TCroma croma;
	bool onceGenericCameraChange = false;

	Vector3 wantedAnimationPosition;
	Vector3 auxDistanceFromAnimation = Vector3.zero;

	public PlayerPlayMusicState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		onceGenericCameraChange = false;
		tObject = (TGenericInstrument)manager.currentOrderQueue.targetObject;
		manager.currentObject = tObject;
		tObject.AddToUseQueue(manager);

		//Si el instrumento no está libre, generar una alerta
		PlayerStateManager otherPlayer = null;
		otherPlayer = tObject.NextUser();

		if(Loader.IsInHouse() && otherPlayer != null && otherPlayer != manager && otherPlayer.currentObject == tObject)
		{
			if(manager.isFriend)
			{
				manager.CancelCurrentAction();
				return;
			}
			else if(otherPlayer.currentStateEnum.ToString().Contains("Auto"))
			{
				UINotification.Data data = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
				data.des = LocaleManager.getLiteral("_music_working_youtuber_des");
				UIController.instance.uiNotificationsManager.EnqueueNotification(data, manager.youtuber);

				//Continuar grabando un video?
				if(manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo && manager.IsMainPlayer)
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
					otherPlayer.CancelCurrentAction();

					// After the instrument is taken from a manual holder, that holder goes idle,
					// so only this player keeps playing.
					if(Loader.IsInHouse())
					{
						otherPlayer.ChangeState(EPlayerStates.PS_Idle);
					}
				}
				else
				{
					manager.currentAction = EPlayerActions.PA_None;
					manager.ChangeState(EPlayerStates.PS_Idle);
					return;
				}
			}
		}

		tObject.isBeingUsed = true;
		if(manager.previousStateEnum == EPlayerStates.PS_Idle || manager.previousStateEnum == EPlayerStates.PS_Walk)
		{
			manager.transform.position = tObject.trStart.position;
			manager.transform.rotation = tObject.trStart.rotation;			

			manager.AnimatorSetInteger("Instrument", (int)tObject.instrument);

			manager.AnimatorSetTrigger("play_music");
			manager.AnimatorSetBool("InHome", Loader.IsInHouse());
			manager.AnimatorResetTrigger("boost");

			//Emitir VFX
			tObject.StartAnimation(manager);

			//Start croma
			VideoMaker vm = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuberID);
			// A non-automatic video with a chroma starts the chroma but no instrument sound; the
			// sound plays only when there is no video or the video is automatic, and only in the
			// house.
			if(vm != null && vm.data.Croma > 0 && vm.data.Automatic == 0)
			{
				croma = (TCroma)Game.instance.tObjects.Find(to => to is TCroma);
				if(croma != null)
				{
					croma.StartAnimation();
				}
			}
			else if(vm == null || vm.data.Automatic != 0)
			{
				if(Loader.IsInHouse())
				{
					PlaySoundInstrument.PlayInstrument(manager.soundManager, tObject.instrument);
				}
			}
		}

		wantedAnimationPosition = tObject.trStart.position;
		auxDistanceFromAnimation = Vector3.zero;
	}

	public override void OnExitState()
	{
		if(onceGenericCameraChange)
		{
			Game.instance.cameras.SetMainCamera();
		}

		StopAnimation();
		tObject.RemoveFromQueue(manager);
		// The instrument stays flagged as used while another player is still waiting in its queue.
		tObject.isBeingUsed = (tObject.NextUser() != null);
		Engine.Get().objectsLoader.ReturnAndSetFreeMusicSeat(manager, tObject.assignedPlaySeat);


		// A non-friend closes an open minigame here; for a friend the minigame stays open, and the
		// next block handles it.
		if(!manager.isFriend && MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
		{
			MiniGameController.CloseCurrentMinigame();
		}


		// If a minigame is still active at this point, the current video takes one step; the
		// engine is notified for a friend, when there is no order, or when the order is active.
		if(MiniGameController.currentMiniGame != null && MiniGameController.currentMiniGame.gameObject.activeSelf)
		{
			VideoMaker camera = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuberID);
			camera.NextStep();

			if(manager.isFriend || manager.currentOrderQueue == null || manager.currentOrderQueue.isActive)
				Game.instance.GetEngine().OnVideoStateChanged((int)camera.data.Id_youtuber);
		}

		if(croma != null)
		{
			croma.StopAnimation();
		}

		if(Loader.IsInHouse())
		{
			AI_Base ai = manager.GetComponent<AI_Base>();
			if(ai != null)
			{
				ai.forceMove = true;
			}
		}
	}

	public override void OnUpdate()
	{
		AnimatorStateInfo anInfo = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

		//Corregir la posición si es muy diferente
		auxDistanceFromAnimation = manager.transform.position - wantedAnimationPosition;
		// The tolerance is 0.05 units, and the target keeps the player's current height, so only
		// horizontal drift is corrected.
		if(auxDistanceFromAnimation.magnitude > 0.05f)
		{
			wantedAnimationPosition.y = manager.transform.position.y;
			manager.transform.position = Vector3.Lerp(manager.transform.position, wantedAnimationPosition, Time.deltaTime * 10.0f);
		}
 
		// These branches run only once the animator is outside the play_music tag and not in a
		// transition.
		if(!anInfo.IsTag("play_music") && !manager.root_animator_player.IsInTransition(0))
		{
			if(manager.currentAction == EPlayerActions.PA_PlayMusic)
			{
				//Si es jugador secundario no hacer caso a la cámara
				if(manager.isFriend)
				{
					return;
				}

				// The camera is swapped at most once per entry, and only while the youtuber is
				// recording and the instrument has a webcam camera.
				if(!onceGenericCameraChange && tObject.cameraWebRT && manager.youtuber.action == YoutuberController.YoutuberAction.Recording)
				{
					onceGenericCameraChange = true;
					Game.instance.cameras.SetCamera(tObject.cameraWebRT.GetComponent<Camera>());
				}

				if(manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
				{
					manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
				}
			}
			else if(manager.currentAction == EPlayerActions.PA_EndConcertPlayer)
			{
				manager.ChangeState(EPlayerStates.PS_Idle);
			}
			else
			{
				// Outside the house, any other action leaves the player in this state.
				if(Loader.IsInHouse())
				{
					manager.ChangeState(EPlayerStates.PS_Idle);
				}
			}


		}
	}

	public void StopAnimation()
	{
		tObject.StopAnimation(manager);
		manager.AnimatorResetTrigger("boost");
		PlaySoundInstrument.StopInstrument(manager.soundManager, tObject.instrument);
	}
}
