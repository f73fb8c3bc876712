/*
 * Plays an instrument on its own while an automatic video is recorded. Entry reads a countdown
 * from the current working video, settles a conflict with another queued user when at home, and
 * joins the queue. Only when arriving from idle or walk does entry snap the player onto trStart
 * and start the animation, the sound, the effects, and the chroma if the video uses one. Each
 * update leaves for idle if anyone else holds the instrument, otherwise nudges the player back
 * toward the start point and, when the countdown runs out, advances the video one step and
 * notifies the engine. Exit stops the effects and sound, frees the instrument and its seat, and
 * lets the AI move again.
 */
using System;
using UnityEngine;

public class PlayerPlayMusicAutoState : BasePlayerState
{
	TGenericInstrument tObject;
	TCroma croma;
	/// <summary>
	/// Seconds left before the video advances; it is set to infinity after firing, so the step
	/// happens once per entry.
	/// </summary>
	float timeToWait;
	VideoMaker vm;
	bool started = false;
	Vector3 wantedAnimationPosition;
	Vector3 auxDistanceFromAnimation = Vector3.zero;

	public PlayerPlayMusicAutoState(PlayerStateManager m) : base(m)
	{
	}

	public override void OnEnterState()
	{
		base.OnEnterState();

		started = false;
		tObject = (TGenericInstrument)manager.currentOrderQueue.targetObject;
		manager.currentObject = tObject;
		vm = Engine.Get().GetCurrentWorkingVideo(manager.youtuber.GetID());
		timeToWait = vm.GetTimeRecordingAutomatic();

		if(tObject == null)
		{
			Engine.Get().CancelCurrentWorkingVideo(manager.youtuber.GetID());
			manager.CancelCurrentAction();
			return;
		}

		PlayerStateManager otherPlayer = tObject.NextUser();
		// Conflicts are checked only inside the house: a friend yields, a holder in an automatic
		// state keeps the instrument, and a manual holder is cancelled.
		if(Loader.IsInHouse() && otherPlayer != null && otherPlayer != manager)
		{
			if(manager.isFriend)
			{
				manager.CancelCurrentAction();
				return;
			}
			else if(otherPlayer.currentStateEnum.ToString().Contains("Auto"))
			{
				manager.CancelCurrentAction();

				manager.ChangeState(EPlayerStates.PS_Idle);

				return;
			}
			else
			{
				otherPlayer.CancelCurrentAction();
			}
		}

		tObject.AddToUseQueue(manager);

		wantedAnimationPosition = tObject.trStart.position;
		auxDistanceFromAnimation = Vector3.zero;

		if(!started)
		{
			//Si hemos llegado
			if(manager.previousStateEnum == EPlayerStates.PS_Idle ||manager.previousStateEnum == EPlayerStates.PS_Walk)
			{
				manager.transform.position = tObject.trStart.position;
				manager.transform.rotation = tObject.trStart.rotation;
				tObject.isBeingUsed = true;

				//Animación
				manager.AnimatorSetInteger("Instrument", (int)tObject.instrument);
				Debug.Log("Player " + manager.youtuber.name + " Playing animation: " + tObject.instrument.ToString());

				PlaySoundInstrument.PlayInstrument(manager.soundManager, tObject.instrument);

				manager.AnimatorSetTrigger("play_music");
				manager.AnimatorSetBool("InHome", Loader.IsInHouse());
				manager.AnimatorResetTrigger("boost");

				//Emitir VFX
				tObject.StartAnimation(manager);

				//Start croma
				vm = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuberID);
				if(vm != null && vm.data.Croma > 0)
				{
					croma = (TCroma)Game.instance.tObjects.Find(to => to is TCroma);
					if(croma != null)
					{
						croma.StartAnimation();
					}
				}

				started = true;
			}
		}
	}

	public override void OnExitState()
	{
		base.OnExitState();

		manager.chrMoveto.MakeAgent();

		StopAnimation();

		if(tObject != null)
		{
			tObject.RemoveFromQueue(manager);
			// The instrument stays flagged as used only if someone else is still waiting in its
			// queue.
			tObject.isBeingUsed = (tObject.NextUser() != null);
			Engine.Get().objectsLoader.ReturnAndSetFreeMusicSeat(manager, tObject.assignedPlaySeat);
		}

		if(croma != null)
		{
			croma.StopAnimation();
		}

		AI_Base ai = manager.GetComponent<AI_Base>();
		if(ai != null)
		{
			ai.forceMove = true;
		}
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		if(tObject == null)
		{
			manager.CancelCurrentAction();
			Engine.Get().CancelCurrentWorkingVideo(manager.youtuber.GetID());
			return;
		}

		//Si se ha cambiado de instrumento, cancelar la acción actual y ponerse en idle
		PlayerStateManager otherPlayer = tObject.NextUser();
		bool cancel = false;

		//El instrumento está cogido por otro jugador, y otro jugador está trabajando
		if(tObject != null && otherPlayer != null && manager.youtuberID != otherPlayer.youtuberID && Game.instance.GetEngine().GetCurrentWorkingVideo(otherPlayer.youtuberID) != null)
		{
			cancel = true;
		}

		//El instrumento está cogido por otro
		if(otherPlayer != null && otherPlayer != manager)
		{
			cancel = true;
		}

		//Hay que cambiar de instrumento? cancelar
		if(cancel)
		{
			//Desactivar el moveto por sicaso
			AI_Colaborator ai = manager.currentAI as AI_Colaborator;
			if(ai != null)
			{
				ai.forceMove = true;
			}

			manager.currentAction = EPlayerActions.PA_None;
			manager.ChangeState(EPlayerStates.PS_Idle);
			return;
		}

		if(manager.currentAction != EPlayerActions.PA_PlayMusicAuto)
		{
			manager.ChangeState(EPlayerStates.PS_Idle);
		}
		else if(started)
		{
			//Corregir la posición si es muy diferente
			auxDistanceFromAnimation = manager.transform.position - wantedAnimationPosition;
			// The tolerance is 0.05 units, and the target keeps the player's height, so only the
			// horizontal drift is pulled back.
			if(auxDistanceFromAnimation.magnitude > 0.05f)
			{
				wantedAnimationPosition.y = manager.transform.position.y;
				manager.transform.position = Vector3.Lerp(manager.transform.position, wantedAnimationPosition, Time.deltaTime * 10.0f);
			}

			// About one frame in a thousand fires a boost, roughly once every 17 seconds at 60
			// fps.
			if(UnityEngine.Random.value < 0.001f)
			{
				Debug.Log("animation set boost");
				manager.AnimatorSetTrigger("boost");
			}
			// The countdown uses the engine's delta time; for example, 5 seconds with a delta of
			// 0.02 drops below zero after 251 updates.
			timeToWait -= Engine.Get().delta_time;
			if(timeToWait < 0.0f)
			{
				vm.NextStep();
				Engine.Get().OnVideoStateChanged(manager.youtuber.GetID());
				timeToWait = Mathf.Infinity;
			}
		}
	}

	public void StopAnimation()
	{
		// On a music channel the engine's music is stopped first, and then the general music is
		// played.
		if(Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
		{
			Engine.Get().audioCore.StopMusic();
		}

		SoundManager.playMusic();

		if(tObject != null)
		{
			tObject.StopAnimation(manager);
		}
		manager.AnimatorResetTrigger("boost");
		if(tObject != null)
		{
			PlaySoundInstrument.StopInstrument(manager.soundManager, tObject.instrument);
		}

		if(croma != null)
		{
			croma.StopAnimation();
		}
	}
}
