/*
 * Runs a two-player session at one console. On entry the player joins the console's use queue,
 * settles any conflict with whoever else holds it or a console in the same group, and picks an
 * active or passive spot. Each update walks the player toward that spot, and the main player keeps
 * pushing a matching duo order onto its partner through DoItWithMe until the partner's action
 * follows. Once both players face the console and both report ReadyToStartDuo, both animators get
 * the same start trigger and the recording camera may be swapped in. Exit restores the main camera
 * if it was swapped, leaves the queue and clears the partner's action.
 */
using System;
using UnityEngine;

public class PlayerPlayConsoleDuo : BasePlayerState
{
	/// <summary>
	/// The order's target object, which is also cast into console, so both fields refer to one
	/// object.
	/// </summary>
	TObject tObject;
	TGenericConsole console;
	/// <summary>
	/// Set once both animators have received the start trigger; it stops the trigger from being
	/// sent again and stops DoItWithMe from running again.
	/// </summary>
	bool started = false;
	/// <summary>
	/// Copied from manager.playerIsActive on entry; it selects trStart or trDuoPassive for both the
	/// approach point and the facing.
	/// </summary>
	bool IAmActive = true;
	PlayerStateManager targetPlayer;
	Vector3 wantedPos;
	/// <summary>
	/// Records that the session camera replaced the main one, so OnExitState restores the main
	/// camera only in that case.
	/// </summary>
	bool onceGenericCameraChange = false;

	public PlayerPlayConsoleDuo(PlayerStateManager m) : base(m)
	{

	}

	/// <summary>
	/// Gives the partner an order on the same console that points back at this player, with
	/// playerIsActive false, so the partner enters this same state in the passive role.
	/// </summary>
	void DoItWithMe()
	{
		OrderQueue oq = new OrderQueue(EOrderActions.OA_None, targetPlayer, tObject);
		oq.wantedState = EPlayerStates.PS_PlayConsoleDuo;
		oq.playerIsActive = false;
		oq.targetPlayer = manager;

		targetPlayer.playerIsActive = false;
		targetPlayer.targetPlayer = manager;
		targetPlayer.currentOrderQueue = oq;
		targetPlayer.currentAction = EPlayerActions.PA_PlayConsoleDuo;
	}

	public override void OnEnterState()
	{
		onceGenericCameraChange = false;
		started = false;
		tObject = manager.currentOrderQueue.targetObject;
		tObject.AddToUseQueue(manager);
		manager.currentObject = tObject;

		targetPlayer = manager.targetPlayer;
		console = (TGenericConsole)tObject;

		//dos jugadores en mismas consola
		PlayerStateManager otherPlayer = null;
		if(manager.currentOrderQueue != null && manager.currentOrderQueue.targetObject != null)
		{
			// The next queued user of this console counts as a holder; if there is none, the user
			// of a console in the same group counts instead.
			otherPlayer = tObject.NextUser();
			if(otherPlayer == null)
			{
				TObject usedConsole = Game.instance.GetUsedConsoleInGroup(manager, this.console);
				if(usedConsole != null)
				{
					otherPlayer = usedConsole.NextUser();
				}
			}
		}

		// It is a conflict only when that holder is neither this player nor the intended partner.
		if(otherPlayer != null && otherPlayer != this.targetPlayer && otherPlayer != manager)
		{
			//si el jugador es amigo, cancelamos su accion
			if(manager.isFriend)
			{
				manager.CancelCurrentAction(-1);
				return;
			}
			//si es automatico, cancelamos la accion de este
			else if(otherPlayer.currentStateEnum.ToString().Contains("Auto"))
			{
				UINotification.Data data = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
				data.des = LocaleManager.getLiteral("_computer_working_youtuber_des");
				UIController.instance.uiNotificationsManager.EnqueueNotification(data, manager.youtuber);

				//Continuar grabando un video?
				if(manager.currentOrderQueue.order == EOrderActions.OA_CreateVideo && !manager.isFriend)
				{
					manager.PauseCurrentAction();
				}
				else
				{
					manager.CancelCurrentAction(-1);
				}

				manager.ChangeState(EPlayerStates.PS_Idle);
				return;
			}
			//el otro jugador lleva orden, lo paramos
			else
			{
				// A holder on a manual order is paused so this player can take over, unless this
				// player is a collaborator, who backs off to idle instead.
				if(!manager.isCollaborator)
				{
					otherPlayer.PauseCurrentAction();
				}
				else
				{
					manager.currentAction = EPlayerActions.PA_None;
					manager.ChangeState(EPlayerStates.PS_Idle);
					return;
				}
			}
		}

		manager.root_animator_player.SetBool("isActive", manager.playerIsActive);
		tObject.isBeingUsed = true;

		IAmActive = manager.playerIsActive;

		//Tomar la posición de la consola
		if(IAmActive)
			wantedPos = console.trStart.position;
		else
			wantedPos = console.trDuoPassive.position;

		// Keeping the current height means the approach only moves the player on the horizontal
		// plane.
		wantedPos.y = manager.transform.position.y;
	}

	public override void OnExitState()
	{
		if(onceGenericCameraChange)
		{
			Game.instance.cameras.SetMainCamera();
		}

		tObject.isBeingUsed = false;
		tObject.RemoveFromQueue(manager);

		if(manager.IsMainPlayer)
		{
			UIController.instance.HideActiveScreen(false);
		}

		if (targetPlayer != null && manager.IsMainPlayer) 
		{
			targetPlayer.currentAction = EPlayerActions.PA_None;
		}
	}

	public override void OnUpdate()
	{
		// Cancelling switches to idle and returns here.
		if(console == null || !console.trStart || (manager.IsMainPlayer && targetPlayer == null))
		{
			manager.CancelCurrentAction();
			manager.ChangeState(EPlayerStates.PS_Idle);
			return;
		}

		//Acercarse hacia la posición
		{
			// A squared distance of 0.01 is 0.1 units; the Lerp factor deltaTime*10 closes about a
			// sixth of the gap per frame at 60 fps (10/60).
			if((manager.transform.position - wantedPos).sqrMagnitude > 0.01f)
			{
				manager.transform.position = Vector3.Lerp(manager.transform.position, wantedPos, Time.deltaTime * 10.0f);
			}
		}

		//Si soy el jugador principal controlo al otro
		if(!started && manager.IsMainPlayer && targetPlayer.currentAction != EPlayerActions.PA_PlayConsoleDuo)
		{
			DoItWithMe();
		}

		AnimatorStateInfo state = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);

		//Rotarlos hacia la consola
		Quaternion newRot = Quaternion.LookRotation(IAmActive ? console.trStart.forward : console.trDuoPassive.forward);

		// RotateUpdate is evaluated first, so turning goes on every frame; the readiness checks
		// only run once it reports the turn is done.
		if(!started && RotateUpdate(newRot) && ReadyToStartDuo() && targetPlayer.currentState.ReadyToStartDuo())
		{
			Game.instance.SetConsoleOntheTable(console);

			manager.AnimatorSetTrigger("play_console_duo");
			targetPlayer.AnimatorSetTrigger("play_console_duo");
			started = true;
		}

		if(state.IsTag("playing_console_duo") && started) 
		{
			if(!onceGenericCameraChange && console.cameraWebRT && manager.youtuber.action == YoutuberController.YoutuberAction.Recording)
			{
				onceGenericCameraChange = true;
				Game.instance.cameras.SetCamera(console.cameraWebRT.GetComponent<Camera>());
			}

			// The trigger is reset once the tagged animation plays, so the animation does not
			// restart.
			manager.AnimatorResetTrigger("play_console_duo");


			if(manager.IsMainPlayer && manager.youtuber.nextAction == YoutuberController.YoutuberAction.Recording)
			{
				manager.youtuber.JumpState(YoutuberController.YoutuberAction.Recording);
			}
		}
			
		// The state ends as soon as the action is changed elsewhere, for example by a cancel.
		if(manager.currentAction != EPlayerActions.PA_PlayConsoleDuo)
		{
			manager.ChangeState(EPlayerStates.PS_Idle);
		}
	}
}
