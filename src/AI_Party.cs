/*
 * Drives a party guest each frame. It leaves by the first door once timeInHouse reaches timeExit,
 * when autoExit is on, or at once if exitNow is set. When the guest is idle with no action, it
 * asks NewAction for a new order. The onlyDance and onlyDrink flags force a single dance or drink
 * order and stop every timer from advancing. Otherwise a running action is cut short by a
 * countdown, and the time spent outside the dance state feeds TooMuchTimeWithoutDancing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AI_Party : AI_Base
{
	/// <summary>
	/// timeAction counts down to kMinTimeAction rather than to zero. A start of 0.08 therefore
	/// triggers NewAction after 0.02 of engine delta_time, so an action lasts between 0 and 0.04.
	/// </summary>
	private const float kMinTimeAction = 0.06f;
	private const float kMaxTimeAction = 0.1f;


    public enum ECanDO
	{
		Dance,
		UseFreezer,
		StandStillLikeAStatue
	}

	private float timeAction = 0;

	private float timeInHouse = 0;
	private float timeSinceLastFreezer = 0;
	private float timeWithoutDancing = 0;

    private List<Transform> availableDanceSpots;

	private List<ECanDO> canDo;

	public bool onlyDance;
	public bool onlyDrink;

	/// <summary>
	/// Returns true once more than 0.02 of engine delta_time has built up outside PS_Dance since
	/// the last reset.
	/// </summary>
	public bool TooMuchTimeWithoutDancing()
	{
		return timeWithoutDancing > 0.02f;
	}

	public override void Init()
	{
		timeSinceLastFreezer = 0;
		timeWithoutDancing = 0;

		canDo = new List<ECanDO>();

		// Init fetches the manager itself and does not call base.Init.
		manager = gameObject.GetComponent<PlayerStateManager>();
		availableDanceSpots = new List<Transform>();
		timeInHouse = 0.0f;
	}

	private void Update()
	{
		if (Game.instance.loading) { return; }
		//Exit
		
		if (autoExit || exitNow)
		{
			if ((timeInHouse >= timeExit) || exitNow)
			{
				// This guard issues the exit order only once. The early return also skips every
				// timer update on that frame.
				if (manager.currentAction != EPlayerActions.PA_ExitHouse)
				{
					OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TDoor));
					queue.wantedState = EPlayerStates.PS_ExitHouse;
					manager.currentOrderQueue = queue;
					manager.currentAction = EPlayerActions.PA_ExitHouse;
					
					return;
				}	
			}
			
		}

		if (manager.currentAction == EPlayerActions.PA_None && manager.currentStateEnum == EPlayerStates.PS_Idle)
		{
			NewAction();
		}

		// For single-activity guests the timers below never advance, so timeInHouse stays at zero.
		if(onlyDance || onlyDrink)
        {
			return;
        }

		// The action countdown runs only while the guest is in an activity state, not while
		// walking, idle or leaving.
		if (manager.currentStateEnum != EPlayerStates.PS_Walk && manager.currentStateEnum != EPlayerStates.PS_Idle && manager.currentAction != EPlayerActions.PA_ExitHouse)
		{
			timeAction -= Game.instance.GetEngine().delta_time;

			if (timeAction <= kMinTimeAction)
			{
				NewAction();
			}
		}

		if(manager.currentStateEnum != EPlayerStates.PS_Dance)
		{
			timeWithoutDancing += Game.instance.GetEngine().delta_time;
		}

		timeInHouse += Game.instance.GetEngine().delta_time;
		timeSinceLastFreezer += Game.instance.GetEngine().delta_time;
    }

	private void NewAction()
	{
		if(onlyDance)
        {
			// Dance and drink orders here carry no target object.
			OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, null);
			queue.wantedState = EPlayerStates.PS_Dance;
			manager.currentOrderQueue = queue;
			manager.currentAction = EPlayerActions.PA_Dance;
			
			return;
        }
		else if (onlyDrink)
		{
			OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, null);
			queue.wantedState = EPlayerStates.PS_Drink;

			manager.currentOrderQueue = queue;
			manager.currentAction = EPlayerActions.PA_RelaxDrink;

			return;
		}		

		canDo.Clear();

        if (canDo.Count > 0)
		{
			ECanDO action = canDo[(int)Random.Range(0, canDo.Count)];

			switch (action)
			{
				//DANCE
				case ECanDO.Dance:
					timeWithoutDancing = 0;
					
					// Picks a random transform from availableDanceSpots and uses the TActionObject
					// on it as the walk target.
					TActionObject dancespot = availableDanceSpots[Random.Range(0, availableDanceSpots.Count)].gameObject.GetComponent<TActionObject>();

					OrderQueue danceQueue = new OrderQueue(EOrderActions.OA_None, manager, dancespot);
					danceQueue.wantedState = EPlayerStates.PS_Dance;
					manager.currentOrderQueue = danceQueue;
					manager.currentAction = EPlayerActions.PA_DanceFloor;

					break;

				case ECanDO.UseFreezer:
					timeSinceLastFreezer = 0;
					// Uses the first TFreezer in tObjects.
					TFreezer freezer = Game.instance.tObjects.Find(o => o is TFreezer) as TFreezer;
					OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, freezer);
					queue.wantedState = EPlayerStates.PS_UseFreezer;
					manager.currentOrderQueue = queue;
					manager.currentAction = EPlayerActions.PA_UseFreezer;
				break;
            }
		}
		else
		{
			return;
		}

		// Restarts the countdown for the newly chosen action.
		timeAction = Random.Range(kMinTimeAction, kMaxTimeAction);

	}
}
