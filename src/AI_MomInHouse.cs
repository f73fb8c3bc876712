/*
 * Runs a cleaning visitor as a per-frame coroutine that Init starts. Each unpaused frame cUpdate
 * waits for one cStep. cStep orders a walk to a random cleanable object whenever she is idle, and
 * clears the clean action once the animator is back at rest. It also counts down a short random
 * timer. When the timer expires, end is set, and the next step sends her to the door and parks the
 * coroutine for good.
 */
using System.Collections;
using UnityEngine;

public class AI_MomInHouse : AI_Base
{
	float timeIdle = 0;
	float time;
	public bool end;
	TObject lastcleaned;

	public override void Init()
	{
		base.Init();
		end = false;
		timeIdle = float.MaxValue;
		// The countdown is reduced by Engine delta_time each step, so a draw of 0.15 ends the
		// visit after 0.15 of accumulated engine time.
		time = Random.Range(0.1f, 0.2f);
		StartCoroutine(cUpdate());
	}

    private IEnumerator cUpdate()
    {
        while (true)
        {
            if (!Game.instance.GetEngine().game_paused)
            {
                // cStep finishes at once on a normal step. In the end case it never finishes,
                // which keeps cUpdate suspended for good.
                yield return StartCoroutine(cStep());
            }
            yield return null;
        }
    }

	private IEnumerator cStep()
	{
		//Camos se acaba
		if (end == true)
		{
			// The exit targets the first TDoor found in tObjects.
			OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TDoor));
			queue.wantedState = EPlayerStates.PS_ExitHouse;
			manager.currentOrderQueue = queue;
			manager.currentAction = EPlayerActions.PA_ExitHouse;
			manager.chrMoveto.GetAgent().obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;

			// Yielding forever keeps this coroutine alive but inactive, so no later step can
			// overwrite the exit order.
			while (true)
			{
				yield return null;
			}
		}

		time -= Engine.Get().delta_time;

		// --------- CLEAN!-----------

		if (manager.currentStateEnum == EPlayerStates.PS_Idle && manager.currentAction != EPlayerActions.PA_Clean)
		{
			timeIdle += Time.deltaTime;

			GoClean();
        }
		else if (manager.currentStateEnum == EPlayerStates.PS_Clean)
		{
			// The clean action is cleared only after the animation has settled on an idle-tagged
			// state with no transition. Once the state also returns to PS_Idle, GoClean can run
			// again.
			if (manager.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("idle"))
			{
				if (!manager.root_animator_player.IsInTransition(0))
				{
					manager.currentAction = EPlayerActions.PA_None;
				}
			}
		}
		// -------TIMER LOGIC--------
		if(time <= 0)
		{
			end = true;
		}
        yield break;
    }

	private void GoClean()
	{
		// Leaving out lastcleaned prevents the same object being chosen twice in a row. If the
		// only cleanable object is the one just cleaned, the list is empty and she stays idle.
		TObject[] objsforClean = Game.instance.tObjects.FindAll(o => o is TCleanable && o != lastcleaned).ToArray();

		if(objsforClean.Length == 0)
		{
			return;
		}

		// The integer Random.Range excludes its upper bound, so the index is always valid.
		TObject obj = objsforClean[Random.Range(0, objsforClean.Length)];

		if (obj != null)
		{
			lastcleaned = obj;
			OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, obj);
			queue.wantedState = EPlayerStates.PS_Clean;
			manager.currentOrderQueue = queue;
			manager.currentAction = EPlayerActions.PA_Clean;

			timeIdle = 0;
		}
	}
}
