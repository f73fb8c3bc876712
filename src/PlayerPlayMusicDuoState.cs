/*
 * Runs two players on one instrument: the main player is active at trStart and a collaborator is
 * passive at trDuoPassive. Entry records the role; only the active side joins the use queue and
 * settles conflicts with another holder. Before the start, the main player sends its partner a
 * passive duo order through DoItWithMe, built on the order's extra object. Both players turn until
 * they face their spot and both report ReadyToStartDuo; StartAnimation then snaps each into place,
 * and the passive side spawns its own copy of the instrument under the passive seat. After the
 * start, each update pulls the player back toward its spot. Exit stops the animation; the main
 * player frees the queue, the seat, the chroma and the screen and clears the partner's action,
 * while the passive side hides its seat and, once started, destroys its spawned copy.
 */
using System;
using UnityEngine;

public class PlayerPlayMusicDuoState : BasePlayerState
{
	TGenericInstrument tObject;
	TCroma croma;
	bool onceGenericCameraChange = false;
	bool started = false;
	PlayerStateManager targetPlayer;
	/// <summary>
	/// Parent for the passive side's spawned instrument: the seat transform from
	/// InitializePassiveSeat, or the player's own goInstrument when that call returns null.
	/// </summary>
	Transform collaboratorInstrumentPosition;
	Vector3 wantedAnimationPosition;
	/// <summary>
	/// True for the main, active player; false for the partner, who receives playerIsActive false
	/// from DoItWithMe's order.
	/// </summary>
	bool IAmActive = true;
	Vector3 auxDistanceFromAnimation = Vector3.zero;

	public PlayerPlayMusicDuoState(PlayerStateManager m) : base(m)
	{
	}

	/// <summary>
	/// Every early return stops the hand-off quietly; the partner's fields are set before the
	/// engine checks, so only the passive camera placement depends on the engine and the extra
	/// object.
	/// </summary>
	void DoItWithMe()
	{
		if (manager == null)
			return;

		if(manager.currentOrderQueue == null)
			return;

		if(targetPlayer  == null)
			return;

		//Mi compañero empieza al mismo tiempo que yo
		OrderQueue oq = new OrderQueue(EOrderActions.OA_None, targetPlayer, manager.currentOrderQueue.targetObjectExtra);
		if(oq == null)
		{
			return;
		}

		oq.wantedState = EPlayerStates.PS_PlayMusicDuo;
		oq.playerIsActive = false;
		oq.targetPlayer = manager;

		targetPlayer.playerIsActive = false;
		targetPlayer.targetPlayer = manager;
		targetPlayer.currentOrderQueue = oq;
		targetPlayer.currentAction = EPlayerActions.PA_PlayMusicDuo;

		if(Engine.Get() == null)
		{
			return;
		}

		if(Engine.Get().objectsLoader == null)
		{
			return;
		}

		if(manager.currentOrderQueue.targetObjectExtra == null)
		{
			return;
		}

		Engine.Get().objectsLoader.SetPassiveInstrumentCameraPosition((TGenericInstrument)manager.currentOrderQueue.targetObjectExtra);
	}

	public override void OnEnterState()
	{
		IAmActive = manager.playerIsActive;
		//(IAm active es para el duo)

		started = false;

		tObject = (TGenericInstrument)manager.currentOrderQueue.targetObject;
		targetPlayer = manager.targetPlayer;

		//Apuntar en la lista el jugador
		if(IAmActive)
		{
			tObject.AddToUseQueue(manager);
			PlayerStateManager otherPlayer = null;

			otherPlayer = tObject.NextUser();
			// A conflict counts only for the main player in the house, and only when the other
			// queued user is currently on this same instrument.
			if(manager.IsMainPlayer && Loader.IsInHouse() && otherPlayer != null && otherPlayer != manager && otherPlayer.currentObject == tObject)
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
					if(!manager.isCollaborator)
					{
						otherPlayer.CancelCurrentAction();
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

		if(manager.IsMainPlayer)
		{
			tObject.RemoveFromQueue(manager);
			// The instrument stays flagged as used only while someone else is still waiting in its
			// queue.
			tObject.isBeingUsed = (tObject.NextUser() != null);
			Engine.Get().objectsLoader.ReturnAndSetFreeMusicSeat(manager, tObject.assignedPlaySeat);

			if(croma != null && IAmActive)
			{
				croma.StopAnimation();
			}

			UIController.instance.HideActiveScreen(false);

		}
		else
		{
			Engine.Get().objectsLoader.HidePassiveSeat();
			// Only after the start does the passive side's tObject hold the spawned copy, so
			// destroying it then removes the copy and not a shared object.
			if(started && !IAmActive)
				GameObject.Destroy(tObject.gameObject);
		}

		if (targetPlayer != null && manager.IsMainPlayer) 
		{
			targetPlayer.currentAction = EPlayerActions.PA_None;
		}
	}

	public override void OnUpdate()
	{
		if(tObject == null || !tObject.trStart || (manager.IsMainPlayer && targetPlayer == null))
		{
			manager.CancelCurrentAction();
		}

		//Si soy el jugador principal controlo al otro
		if(!started && manager.IsMainPlayer && targetPlayer != null && targetPlayer.currentAction != EPlayerActions.PA_PlayMusicDuo)
		{
			DoItWithMe();
		}

		if(started)
		{
			//Jugador principal cuando ya ha empezado
			if(manager.IsMainPlayer)
			{
				//Que se vaya a su posición
				wantedAnimationPosition = tObject.trStart.position;
			}
			//Colaborador cuando ya ha empezado
			else
			{
				//Que se vaya a su posición
				wantedAnimationPosition = tObject.trDuoPassive.position;
			}
			
			//Corregir la posición si es muy diferente
			auxDistanceFromAnimation = manager.transform.position - wantedAnimationPosition;
			if(auxDistanceFromAnimation.magnitude > 0.05f)
			{
				wantedAnimationPosition.y = manager.transform.position.y;
				manager.transform.position = Vector3.Lerp(manager.transform.position, wantedAnimationPosition, Time.deltaTime * 10.0f);
			}
		}

		AnimatorStateInfo anInfo = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

		//Rotarlos hacia la consola
		Quaternion newRot = Quaternion.LookRotation(manager.IsMainPlayer ? tObject.trStart.forward : tObject.trDuoPassive.forward);

		// RotateUpdate runs first each frame; both players must report ReadyToStartDuo before
		// StartAnimation fires, which happens once because of started.
		if(!started && RotateUpdate(newRot) && ReadyToStartDuo() && targetPlayer != null && targetPlayer.currentState.ReadyToStartDuo())
		{
			//Empezar
			StartAnimation();
			manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
			started = true;

			if(manager.IsMainPlayer)
			{
				if(!onceGenericCameraChange && tObject.cameraWebRT && manager.youtuber.action == YoutuberController.YoutuberAction.Recording)
				{
					onceGenericCameraChange = true;
					Game.instance.cameras.SetCamera(tObject.cameraWebRT.GetComponent<Camera>());
				}

				//empezar la pregrabación
				if(manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
				{
					manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
				}
			}
		}

		// The state leaves only when the animator is outside the play_music tag, not in a
		// transition, and the action is no longer the duo action.
		if(!anInfo.IsTag("play_music") && !manager.root_animator_player.IsInTransition(0))
		{
			if(manager.currentAction != EPlayerActions.PA_PlayMusicDuo)
				manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}

	public void StartAnimation()
	{
		if(IAmActive)
		{
			manager.transform.position = tObject.trStart.position;
			manager.transform.rotation = tObject.trStart.rotation;

		}
		else
		{
			manager.transform.position = tObject.trDuoPassive.position;
			manager.transform.rotation = tObject.trDuoPassive.rotation;
		}

		Debug.Log("Player Playing animation: " + tObject.instrument.ToString());

		manager.AnimatorSetTrigger("play_music");
		manager.AnimatorSetBool("InHome", Loader.IsInHouse());
		manager.AnimatorResetTrigger("boost");
		manager.AnimatorSetInteger("Instrument", (int)tObject.instrument);

		//Si soy el Colaborador
		if(IAmActive == false)
		{
			//Obtener prefab del instrumento
			DAO.Instrument_data instName = InstrumentDAO.GetInstrument((int)tObject.instrument);

			//Borrar instrumento que hubiese en la posición pasiva del Duo
			collaboratorInstrumentPosition = Engine.Get().objectsLoader.InitializePassiveSeat(instName);
			if(collaboratorInstrumentPosition == null)
			{
				collaboratorInstrumentPosition = manager.goInstrument;
			}

			GameObject instGo = Engine.Get().objectsLoader.CreateInstrument(tObject.instrument);
			TGenericInstrument instrument = instGo.GetComponent<TGenericInstrument>();
			// The copy borrows the shared instrument's start and passive transforms, so later
			// position and facing lookups still use the shared spots after tObject is replaced.
			instrument.trStart = tObject.trStart;
			instrument.trDuoPassive = tObject.trDuoPassive;
			tObject = instrument;
			tObject.transform.SetParent(collaboratorInstrumentPosition, false);

			// The first child's local pose is used as the offset within the seat; without a child,
			// the copy sits at the seat's origin.
			if(tObject.transform.childCount > 0)
			{
				Transform originalInstrumentPosition = tObject.transform.GetChild(0);

				tObject.transform.localPosition = originalInstrumentPosition.localPosition;
				tObject.transform.localRotation = originalInstrumentPosition.localRotation;
			}
			else
			{
				tObject.transform.localPosition = Vector3.zero;
				tObject.transform.localRotation = Quaternion.identity;
			}

			// Start is called directly on the new component.
			tObject.Start();
		}

		tObject.StartAnimation(manager);

		//Emitir VFX
		VideoMaker vm = Game.instance.GetEngine().GetCurrentWorkingVideo(manager.youtuberID);
		// The chroma starts only for the active main player, and only when the current video uses
		// one.
		if(IAmActive && vm != null && vm.data.Croma > 0 && manager.IsMainPlayer)
		{
			croma = (TCroma)Game.instance.tObjects.Find(to => to is TCroma);
			if(croma != null)
			{
				croma.StartAnimation();
			}
		}
	}

	public void StopAnimation()
	{
		tObject.StopAnimation(manager);
		manager.AnimatorResetTrigger("boost");
	}
}
