/*
 * Moves a character that leaves the house on its own: Init resets the timers and caches the
 * kitchen seat, then each unpaused frame Update adds to timeInHouse, sends the character to a door
 * once timeExit has passed, and calls NewAction whenever it is idle. NewAction gathers the
 * activities that have a free object right now (one picked by channel type, plus the computer). It
 * draws one at random and writes an OrderQueue and an action into the manager, or sets up a short
 * walk when nothing is free. The first choice may also show a greeting popup.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class AI_Companion : AI_Base {
	private const float kMinTimeAction = 0.03f;
	private const float kMaxTimeAction = 0.06f;
	public enum ECanDO { None, Console, PC, Sleep, Music, Cocina, Fashion };
	/// <summary>
	/// Last chosen activity, kept for inspection; it is reset to None here only when a walk is
	/// forced.
	/// </summary>
	public ECanDO informativeLastCanDo = ECanDO.None;
	/// <summary>
	/// Public countdown that Update cycles: once it drops below zero it is reset to 0.4, then it
	/// loses delta_time each frame.
	/// </summary>
	public float timeCount = 0;
	/// <summary>
	/// Candidate activities, rebuilt from scratch on every NewAction call; one of them is drawn
	/// with uniform chance.
	/// </summary>
	List<ECanDO> canDo;
	/// <summary>
	/// Seconds since Init or since the last exit order was written; compared against timeExit.
	/// </summary>
	float timeInHouse;
	/// <summary>
	/// Shared timer: while idle it counts down to trigger NewAction, and while busy in a
	/// non-walking state it counts up to cancel the action after 0.3 seconds.
	/// </summary>
	float timeAction;
	/// <summary>
	/// Set by the first activity choice, so the greeting is tried at most once, even when the popup
	/// returned early.
	/// </summary>
	bool onceSalutation;
	/// <summary>
	/// Kitchen seat fetched once in Init; when it is null the Cocina option is never offered.
	/// </summary>
	ObjectsLoaderCocina_StartAction cocinaSeat;

	#region init
	public override void Init () {
		base.Init ();
		cocinaSeat = Engine.Get ().objectsLoader.GetCocinaSeat ();
		// With autoExit left true, the character heads out after 0.75 seconds in the house.
		timeExit = 0.75f;
		onceSalutation = false;
		autoExit = true;
		canDo = new List<ECanDO> ();
		timeInHouse = 0;
		timeAction = 0;
	}
	#endregion
	#region update
	void Update () {
		if (Game.instance.loading || Engine.Get ().game_paused)
			return;
		
		timeInHouse += Engine.Get ().delta_time;

		if (autoExit || exitNow) {
			// Actions whose name contains "Duo" are never interrupted by the exit order.
			if (!manager.currentAction.ToString ().Contains ("Duo")) {
				
				if (timeInHouse >= timeExit || exitNow) {
					if (manager.currentAction != EPlayerActions.PA_ExitHouse) {
						// The exit order targets the first TDoor in the object list, and the agent
						// stops avoiding other agents on the way out.
						OrderQueue orderExit = new OrderQueue (EOrderActions.OA_None, manager, Game.instance.tObjects.Find (o => o is TDoor));
						orderExit.wantedState = EPlayerStates.PS_ExitHouse;
						manager.currentOrderQueue = orderExit;    
						manager.currentAction = EPlayerActions.PA_ExitHouse;
						manager.chrMoveto.GetAgent ().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
						timeInHouse = 0;
					}
				}
			}
		}

		// Nothing else runs while leaving, so no new activity can override the exit.
		if (exitNow || manager.currentAction == EPlayerActions.PA_ExitHouse || manager.currentStateEnum == EPlayerStates.PS_ExitHouse)
			return;
		// PA_Goto with state PS_Idle also counts as idle. NewAction sets timeAction to 0 and the
		// decrement follows in the same frame, so the timer goes negative and a fresh choice is
		// made on the next idle frame.
		if ((manager.currentAction == EPlayerActions.PA_None || manager.currentAction == EPlayerActions.PA_Goto) && manager.currentStateEnum == EPlayerStates.PS_Idle) {
			if (forceMove)
				NewAction (true);
			else {
				if (timeAction <= 0)
					NewAction (false);
				timeAction -= Engine.Get ().delta_time;
			}
		} else {
			if (!manager.currentAction.ToString ().Contains ("Duo")) {
				// Only time spent using something counts. Walking, entering, exiting, idling and
				// Interaction actions are left out.
				if(manager.currentStateEnum != EPlayerStates.PS_Walk && 
					manager.currentStateEnum != EPlayerStates.PS_EnterHouse && 
					manager.currentStateEnum != EPlayerStates.PS_ExitHouse &&
					manager.currentStateEnum != EPlayerStates.PS_Idle &&
					manager.currentAction != EPlayerActions.PA_ExitHouse &&
					manager.currentAction != EPlayerActions.PA_EnterHouse ) {
					if(!manager.currentAction.ToString().Contains("Interaction")) {
						timeAction += Engine.Get ().delta_time;
					
						// Example: starting from 0 with a delta_time of 0.04, the eighth counted
						// frame reaches 0.32 and the action is cancelled.
						if (timeAction > 0.3f) {
							manager.CancelCurrentAction ();
						}
					}
				}
			}
		}
		if(timeCount < 0)
			timeCount = 0.4f;
		timeCount -= Engine.Get ().delta_time;
	}
	#endregion
	#region aux    	
	/// <summary>
	/// A computer qualifies when it is unused, its PC group is complete, its health is above 40 and
	/// no other player is heading to it. The PC case of NewAction reapplies all of these except
	/// health in its GetCloser filter, then tests health separately.
	/// </summary>
	bool IsThereAFreeComputer() {
		List<TObject> objs = Game.instance.tObjects.FindAll (o => o is TComputer && !o.isBeingUsed && Game.instance.IsPCGroupComplete(o.GetGroup()) && ((TComputer)o).GetHealth() > 40 && !Game.instance.CheckIfAnyPlayerIsWillBeUsing(o,manager));
			return objs.Count > 0;
	}
	bool IsThereAFreeConsole() {
		List<TObject> objs = Game.instance.tObjects.FindAll (o => o is TConsole && !o.isBeingUsed && o.gameObject.activeSelf);
		return objs.Count > 0;
	}
	bool IsThereAFreeMusicSeat() {
		return Engine.Get ().objectsLoader.CheckFreeMusicSeat (null);
	}
	bool IsThereAfreeCocinaSeat() {
		// A null isBeingUsed means nobody occupies the seat.
		return cocinaSeat != null && cocinaSeat.isBeingUsed == null;
	}

	/// <summary>
	/// Adds at most one channel-specific option (kitchen, music or console) plus the computer, so
	/// no more than two entries compete. A forced walk skips the candidate list entirely.
	/// </summary>
	void NewAction(bool forceWalk=false) {
		canDo.Clear ();

		if (forceWalk) {
			ForceWalk ();
			informativeLastCanDo = ECanDO.None;
			return;
		}

		// The kitchen is offered only while the character is idle or dancing.
		if (Engine.GetChannelType () == ChannelDAO.ChannelType.Cocina) {
			if (manager.currentStateEnum == EPlayerStates.PS_Idle || manager.currentStateEnum == EPlayerStates.PS_Dance) {
				if (IsThereAfreeCocinaSeat ())
					canDo.Add (ECanDO.Cocina);
			}
		} else if (Engine.GetChannelType () == ChannelDAO.ChannelType.Music) {
			if (IsThereAFreeMusicSeat ())
				canDo.Add (ECanDO.Music);
		} else if (Engine.GetChannelType () == ChannelDAO.ChannelType.Gaming) {
			if (IsThereAFreeConsole ())
				canDo.Add (ECanDO.Console);
		}

		if (IsThereAFreeComputer ())
			canDo.Add (ECanDO.PC);
		timeAction = 0;
		if (canDo.Count > 0) {
			// The int overload of Random.Range excludes its upper bound, so with [Console, PC]
			// index 0 or 1 is drawn with equal chance.
			ECanDO action = canDo [Random.Range (0, canDo.Count)];
			// The chosen activity selects the greeting text. onceSalutation is set even if
			// ShowCompanionSalutComment returned without a popup.
			if (!onceSalutation) {
				ShowCompanionSalutComment (action);
			}
			onceSalutation = true;
			switch (action) {
			case ECanDO.Cocina:
				PlayerHouseCocinaState.StateData cocinaStateData = new PlayerHouseCocinaState.StateData ();
				// Only purchased physical utensils with Tipo_uso 1 are candidates; one utensil and
				// one owned ingredient are each picked at random.
				List<DAO.Cocina_utensilio_data> userUtensilios = UtensilioDAO.GetPhysicalOwnedUtensilios(StoreDAO.PuchaseState.Purchased);
				userUtensilios = userUtensilios.FindAll (ute => ute.Tipo_uso == 1);
				if (userUtensilios.Count > 0)
					cocinaStateData.util1 = userUtensilios [Random.Range (0, userUtensilios.Count)];

				List<DAO.Cocina_ingrediente_owned> userIngredientes = IngredienteDAO.getOwnedIngredients ();
				if (userIngredientes.Count > 0) {
					DAO.Cocina_ingrediente_owned selectedIngrediente;
					selectedIngrediente = userIngredientes [Random.Range (0, userIngredientes.Count)];
					cocinaStateData.ingrediente = IngredienteDAO.getById (selectedIngrediente.Id_ingrediente);
				}
				cocinaStateData.colaboratorStartAction = null;
				cocinaStateData.myCocinaStartAction = cocinaSeat;
		
				TChefDesk chef = (TChefDesk)Game.instance.tObjects.Find (to => to is TChefDesk);

				// If any piece is missing, no order is written: the character stays idle and
				// Update tries again on the next frame.
				if (chef != null && cocinaStateData.myCocinaStartAction != null && cocinaStateData.util1 != null && cocinaStateData.ingrediente != null) {
					OrderQueue orderQueue = new OrderQueue (EOrderActions.OA_None, manager, cocinaStateData, chef);
				    orderQueue.wantedState = EPlayerStates.PS_HouseCocinaAuto; 
				    manager.currentOrderQueue = orderQueue;
				    manager.currentAction = EPlayerActions.PA_HouseCocinaAuto;  
				}			
				break;
			case ECanDO.Music:
				List<TObject> instruments = Game.instance.tObjects.FindAll (ins => ins != null && ins is TGenericInstrument && ins.gameObject.activeSelf && !ins.isBeingUsed);
				if (instruments.Count > 0) {
					TGenericInstrument inst = (TGenericInstrument)instruments [Random.Range (0, instruments.Count)];
				    // The seat is asked for the chosen instrument. Its active position becomes the
				    // instrument's start transform before the final order is built, so the
				    // character walks to that seat.
				    ObjectsLoaderMusic_SeatDefinition assignedSeat = Engine.Get ().objectsLoader.GetFreeMusicSeat (manager, inst);
				    if (assignedSeat != null) {
					    OrderQueue orderQueue = new OrderQueue(EOrderActions.OA_None, manager, inst);
					    inst.assignedPlaySeat = assignedSeat;
					    inst.trStart = inst.assignedPlaySeat.positionActive;
					    orderQueue = new OrderQueue(EOrderActions.OA_None, manager, inst);
					    orderQueue.wantedState = EPlayerStates.PS_PlayMusic; 
					    manager.currentOrderQueue = orderQueue;
					    manager.currentAction = EPlayerActions.PA_PlayMusic;  
				    }	
				}
				break;
			case ECanDO.Console:
				// GetCloser returns the nearest console that passes the filter, which also skips
				// consoles another player is about to use.
				TConsole console = (TConsole)Game.instance.GetCloser(manager,typeof (TConsole), (TObject obj) => {
					return obj.gameObject.activeSelf && !obj.isBeingUsed && !Game.instance.CheckIfAnyPlayerIsWillBeUsing(obj,manager);
				});
				if (console != null) {
					OrderQueue orderQueue = new OrderQueue(EOrderActions.OA_None, manager, console);
										orderQueue.wantedState = EPlayerStates.PS_ConsoleUse; 
										manager.currentOrderQueue = orderQueue;
										manager.currentAction = EPlayerActions.PA_UseConsole;  
				}
				break;
			case ECanDO.PC:
				TComputer pc = (TComputer)Game.instance.GetCloser(manager, typeof(TComputer), (TObject obj) => {
					return !obj.isBeingUsed && !Game.instance.CheckIfAnyPlayerIsWillBeUsing(obj,manager) && Game.instance.IsPCGroupComplete(obj.GetGroup());
				});
				// Health is tested on the nearest match because the GetCloser filter has no health
				// test.
				if (pc != null && pc.GetHealth() > 40) {
					OrderQueue orderQueue = new OrderQueue(EOrderActions.OA_None, manager, pc);
					orderQueue.wantedState = EPlayerStates.PS_ComputerUse; 
					manager.currentOrderQueue = orderQueue;
					manager.currentAction = EPlayerActions.PA_UseComputer;  
				}
				break;
			default:
			break;
			}
		} else {
			// Zeroing y leaves a horizontal offset of at most 2 units; a direction pointing almost
			// straight up shrinks to nearly nothing.
			Vector3 randomDirection = Random.onUnitSphere * 2.0f;
			randomDirection.y = 0;
			Vector3 destination = transform.position + randomDirection;
			NavMeshHit hit;
			// The sampled point must lie within 0.1 of the destination, on any area (mask -1).
			if (NavMesh.SamplePosition (destination, out hit, 0.1f, -1)) {
			    NavMeshPath path = new NavMeshPath ();
			    if (NavMesh.CalculatePath (transform.position, hit.position, NavMesh.AllAreas, path)) {
				    // A complete path with fewer than 3 corners is one straight segment, so only
				    // points reachable in a direct line become the walk goal.
				    if (path != null && path.corners != null && path.status == NavMeshPathStatus.PathComplete && path.corners.Length < 3) {
					    OrderQueue orderCognitive = new OrderQueue (EOrderActions.OA_None, manager, floor, hit.position);
					    manager.currentOrderQueue = orderCognitive;    
					    manager.currentOrderQueue.targetPosition = hit.position;
					    manager.currentOrderQueue.wantedState = EPlayerStates.PS_Idle;
					    manager.currentAction = EPlayerActions.PA_Goto;
				    }
			    }
			} else {
				// When sampling fails, timeAction is 0 and the next idle frame tries again.
				timeAction = 0;
			}
			return;
		}
	}


	#endregion	
	#region salutComments
	void ShowCompanionSalutComment(ECanDO action) {
		// No greeting while another popup is open or queued. None either while the youtuber is
		// thinking, or is recording, editing or answering comments now or as the next action.
		if(UIController.instance.IsTherePopupOrQueue())
			return;
		YoutuberController youtuber = Engine.Get().youtuber;
		if(youtuber.action == YoutuberController.YoutuberAction.Thinking ||
			youtuber.action == YoutuberController.YoutuberAction.Recording ||
			youtuber.nextAction == YoutuberController.YoutuberAction.Recording ||
			youtuber.action == YoutuberController.YoutuberAction.Editing ||
			youtuber.nextAction == YoutuberController.YoutuberAction.Editing ||
			youtuber.action == YoutuberController.YoutuberAction.RespondingComments ||
			youtuber.nextAction == YoutuberController.YoutuberAction.RespondingComments)
			return;
			
		// The title uses the _friend_invite_salut_title literal with the youtuber's name passed
		// for "name". The body comes from GetCompanionSalutComment, and the popup is shown as
		// coming from this character's youtuber.
		UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_friend_invite_salut_title", 
			"name",
			Engine.Get ().youtuber.name),
			GetCompanionSalutComment(action),
		manager.youtuber, null, 0, false);
	}
	/// <summary>
	/// Each activity maps to a block of comment keys, and the int Random.Range excludes its upper
	/// bound. Cocina draws piso16 to piso20, Fashion draws piso21 to piso24, and PC or None fall
	/// through to piso1 to piso5.
	/// </summary>
	string GetCompanionSalutComment(ECanDO action) {
		if (action == ECanDO.Fashion)
			return LocaleManager.getLiteral ("_comment_companyero_piso" + Random.Range (21, 25));
		else if (action == ECanDO.Cocina)
			return LocaleManager.getLiteral ("_comment_companyero_piso" + Random.Range (16, 21));
		else if (action == ECanDO.Music)
			return LocaleManager.getLiteral ("_comment_companyero_piso" + Random.Range (11, 16));
		else if (action == ECanDO.Console)
			return LocaleManager.getLiteral ("_comment_companyero_piso" + Random.Range (6, 11));
		else
			return LocaleManager.getLiteral ("_comment_companyero_piso" + Random.Range (1, 6));
	}
	#endregion
}
