/*
 * Moves a character that greets the player once and then keeps switching activities. Update runs
 * the exit check, shows a one-time greeting on the first idle frame, and otherwise counts
 * timeAction down while idle and while busy, calling NewAction when it runs out. NewAction resets
 * the timer to a random 0.08 to 0.15 seconds and offers the kitchen, an instrument, a console or a
 * computer when one is free and the character is idle. When nothing qualifies it walks instead.
 * After a music, console or computer choice it sets forceMove, so the next idle frame forces a
 * walk.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
public class AI_IntruderPlay : AI_Base {
	/// <summary>
	/// Bounds in seconds for the random delay that NewAction draws.
	/// </summary>
	private const float kMinTimeAction = 0.08f;
	private const float kMaxTimeAction = 0.15f;
	public enum ECanDO { None, Console, PC, Sleep, Walk, Music, Cocina };
	public ECanDO informativeLastCanDo = ECanDO.None;
	List<ECanDO> canDo;
	float timeInHouse;
	float timeAction;
	bool onceSalutation;
	/// <summary>
	/// Kitchen seat cached in Init; when it is null the Cocina option is never offered.
	/// </summary>
	ObjectsLoaderCocina_StartAction cocinaSeat;
	#region init
	public override void Init () {
		base.Init();
		cocinaSeat = Engine.Get().objectsLoader.GetCocinaSeat ();
		autoExit = true;
		// The exit after 2 seconds happens only if autoExit is true or exitNow is set, and Init
		// leaves autoExit false.
		timeExit = 2;
		onceSalutation = false;
		autoExit = false;
		canDo = new List<ECanDO>();
		timeInHouse = 0;
		// First countdown before any choice; the greeting later replaces it with 0.2.
		timeAction = 0.4f;
	}
	#endregion
	#region update
	void Update () {
	    if (Game.instance.loading || Game.instance.GetEngine().game_paused)
	        return;
	    
	    timeInHouse += Game.instance.GetEngine().delta_time;
	
		    if (autoExit || exitNow) {	
				// timeInHouse is not reset here; the PA_ExitHouse check stops the order from being
				// rebuilt each frame.
				if (timeInHouse >= timeExit || exitNow) {
					if (manager.currentAction != EPlayerActions.PA_ExitHouse) {
						if (!manager.currentAction.ToString().Contains("Duo")) {
							OrderQueue orderExit = new OrderQueue (EOrderActions.OA_None, manager, Game.instance.tObjects.Find (o => o is TDoor));
							orderExit.wantedState = EPlayerStates.PS_ExitHouse;
							manager.currentOrderQueue = orderExit;    
							manager.currentAction = EPlayerActions.PA_ExitHouse;
							manager.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
						}
					}
				}
		}
	
	    if (exitNow || manager.currentAction == EPlayerActions.PA_ExitHouse || manager.currentStateEnum == EPlayerStates.PS_ExitHouse)
	        return;
		// The greeting fires on the first idle frame with no action. That frame makes no activity
		// choice, and the next choice waits 0.2 seconds.
		if (!onceSalutation && manager.currentAction == EPlayerActions.PA_None && manager.currentStateEnum == EPlayerStates.PS_Idle) {
						timeAction = 0.2f;
						onceSalutation = true;
			UIController.instance.ShowGenericPopupHomoYoutuber (LocaleManager.getLiteral ("_friend_invite_salut_title", 
			"name",
			Game.instance.player [0].youtuber.name),
			                                                    LocaleManager.getLiteral ("_friend_invite_salut_msg"),
					manager.youtuber, null, 0, false);
				} else {

						// Here the timer is decremented before the test, so the 0.2 set by the
						// greeting runs out after 0.2 seconds of idle frames.
						if ((manager.currentAction == EPlayerActions.PA_None || manager.currentAction == EPlayerActions.PA_Goto) && manager.currentStateEnum == EPlayerStates.PS_Idle) {
								if (forceMove)
										NewAction (true);
								else {
										timeAction -= Engine.Get ().delta_time;
										if (timeAction <= 0)
												NewAction (false);
								}
						} else {
								if (!manager.currentAction.ToString ().Contains ("Duo")) {
										// While busy (not walking, idle, entering, exiting, Duo or
										// Interaction) the timer keeps running, so an activity is
										// replaced after 0.08 to 0.15 seconds. NewAction then
										// usually finds no candidate because its options need
										// PS_Idle, and it falls back to ForceWalk. Only the
										// kitchen also accepts PS_Dance.
										if (manager.currentStateEnum != EPlayerStates.PS_Walk && 
					manager.currentStateEnum != EPlayerStates.PS_Idle &&
					manager.currentAction != EPlayerActions.PA_ExitHouse &&
					manager.currentAction != EPlayerActions.PA_EnterHouse) {
						if(!manager.currentAction.ToString().Contains("Interaction")) {
							timeAction -= Engine.Get ().delta_time;
							if (timeAction <= 0) {
								NewAction (false);
							}
						}
								}
						}
				}
		}
	}
	#endregion
	#region aux    	
	bool IsThereAFreeComputer() {
		List<TObject> objs = Game.instance.tObjects.FindAll (o => o is TComputer && !o.isBeingUsed && Game.instance.IsPCGroupComplete(o.GetGroup()) && !Game.instance.CheckIfAnyPlayerIsWillBeUsing(o,manager));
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
		return cocinaSeat != null && cocinaSeat.isBeingUsed == null;
	}

	void NewAction(bool forceWalk=false) {
		// Duo actions are left alone and the timer is not reset, so NewAction is tried again on
		// the next frame.
		if (manager.currentAction.ToString ().Contains ("Duo"))
			return;

		canDo.Clear ();
		// The float Random.Range can return any value from 0.08 to 0.15 inclusive; a draw of 0.1
		// means about 0.1 seconds of delta_time before the next choice.
		timeAction = Random.Range (kMinTimeAction, kMaxTimeAction);

		if (forceWalk) {
			ForceWalk ();
			informativeLastCanDo = ECanDO.None;
			return;
		}

		if (Engine.GetChannelType () == ChannelDAO.ChannelType.Cocina) {
			if (manager.currentStateEnum == EPlayerStates.PS_Idle || manager.currentStateEnum == EPlayerStates.PS_Dance) {
				if (IsThereAfreeCocinaSeat ())
					canDo.Add (ECanDO.Cocina);
			}
		} else if (Engine.GetChannelType () == ChannelDAO.ChannelType.Music) {
			if (manager.currentStateEnum == EPlayerStates.PS_Idle && IsThereAFreeMusicSeat ())
				canDo.Add (ECanDO.Music);
		} else if (Engine.GetChannelType () == ChannelDAO.ChannelType.Gaming) {
			if (IsThereAFreeConsole () && manager.currentStateEnum == EPlayerStates.PS_Idle)
				canDo.Add (ECanDO.Console);
		}

		// PC is offered on every channel, so no more than two candidates compete.
		if (IsThereAFreeComputer () && manager.currentStateEnum == EPlayerStates.PS_Idle)
			canDo.Add (ECanDO.PC);

		if (canDo.Count > 0) {
			ECanDO action = canDo [Random.Range (0, canDo.Count)];

			switch (action) {
			case ECanDO.Cocina:
				PlayerHouseCocinaState.StateData cocinaStateData = new PlayerHouseCocinaState.StateData ();
				List<DAO.Cocina_utensilio_data> userUtensilios = UtensilioDAO.GetPhysicalOwnedUtensilios (StoreDAO.PuchaseState.Purchased);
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
				OrderQueue orderQueue;
				// If the chef desk, seat, utensil or ingredient is missing, no order is written
				// and the character keeps its current action.
				if (chef != null && cocinaStateData.myCocinaStartAction != null && cocinaStateData.util1 != null && cocinaStateData.ingrediente != null) {
					orderQueue = new OrderQueue (EOrderActions.OA_None, manager, cocinaStateData, chef);
				    orderQueue.wantedState = EPlayerStates.PS_HouseCocinaAuto; 
				    manager.currentOrderQueue = orderQueue;
				    manager.currentAction = EPlayerActions.PA_HouseCocinaAuto;  
				}			
				break;
			case ECanDO.Music:
				List<TObject> instruments = Game.instance.tObjects.FindAll (ins => ins is TGenericInstrument && ins.gameObject.activeSelf && !ins.isBeingUsed);
				if (instruments.Count > 0) {
					TGenericInstrument inst = (TGenericInstrument)instruments [Random.Range (0, instruments.Count)];
                    // The seat assigned to the chosen instrument becomes its start transform, so
                    // the order walks the character there.
                    ObjectsLoaderMusic_SeatDefinition assignedSeat = Engine.Get ().objectsLoader.GetFreeMusicSeat (manager, inst);
                    if (assignedSeat != null) {
						inst.assignedPlaySeat = assignedSeat;
						inst.trStart = inst.assignedPlaySeat.positionActive;
					    orderQueue = new OrderQueue(EOrderActions.OA_None, manager, inst);
						orderQueue.wantedState = EPlayerStates.PS_PlayMusic; 
						manager.currentOrderQueue = orderQueue;
					    manager.currentAction = EPlayerActions.PA_PlayMusic;
						// forceMove makes the next idle frame in Update call NewAction(true), a
						// forced walk, instead of waiting for the timer.
						forceMove = true;
                    }	
				}
				break;
			case ECanDO.Console:
				TConsole console = (TConsole)Game.instance.GetCloser(manager,typeof (TConsole), (TObject obj) => {
					return obj.gameObject.activeSelf && !obj.isBeingUsed && !Game.instance.CheckIfAnyPlayerIsWillBeUsing(obj,manager);
				});
				if (console != null) {
					orderQueue = new OrderQueue(EOrderActions.OA_None, manager, console);
					orderQueue.wantedState = EPlayerStates.PS_ConsoleUse; 
					manager.currentOrderQueue = orderQueue;
					manager.currentAction = EPlayerActions.PA_UseConsole;  
				}
					// This runs whether or not a console was found.
					forceMove = true;
				break;
			case ECanDO.PC:
				// The nearest computer that is free, not claimed by another player and part of a
				// complete PC group.
				TComputer pc = (TComputer)Game.instance.GetCloser(manager,typeof (TComputer), (TObject obj) => {
					return !obj.isBeingUsed && !Game.instance.CheckIfAnyPlayerIsWillBeUsing(obj,manager) && Game.instance.IsPCGroupComplete(obj.GetGroup());
				});
				if (pc != null) {
					orderQueue = new OrderQueue(EOrderActions.OA_None, manager, pc);
					orderQueue.wantedState = EPlayerStates.PS_ComputerUse; 
					manager.currentOrderQueue = orderQueue;
					manager.currentAction = EPlayerActions.PA_UseComputer;  
				}
					forceMove = true;
				break;
			default:
			break;
			}
		} else {
			// Nothing qualifies, so the character walks; timeAction already holds the new random
			// delay.
			ForceWalk ();
			informativeLastCanDo = ECanDO.None;
		}
	}
	#endregion	
}
