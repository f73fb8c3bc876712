/*
 * Runs a repair visitor in a coroutine started by Init. Once the visitor has finished entering, it
 * issues a repair order at obj.trStartRepair. Each pass waits to the end of the frame and checks
 * for a Repair-to-Idle transition; when found, it repairs obj, completes the Reparar3 tutorial
 * objective and sends the visitor out through the first door. SetObj must be called before the
 * first order is issued, because the order reads obj.
 */
using UnityEngine;
using System.Collections;

public class AI_Technician : AI_Base
{
    bool _once;
    bool end;

    TComputer obj;

    bool conditionToAttack;

    public override void Init()
    {
        base.Init();
        StartCoroutine(cUpdate());
    }

    public void SetObj(TComputer _obj)
    {
        obj = _obj;
    }

    private IEnumerator cUpdate()
    {
        while (true)
        {
            if (!Game.instance.GetEngine().game_paused)
            {
                if (!end)
                {
                    // This inner wait does not check the pause flag.
                    while (manager.currentStateEnum == EPlayerStates.PS_EnterHouse || manager.currentStateEnum == EPlayerStates.PS_ExitHouse)
                    {
                        yield return null;
                    }

                    if (!_once)
                    {
                        Debug.Log("Technician ONCE!!!");
                        OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, obj, obj.trStartRepair.position);
                        manager.currentOrderQueue = queue;
                        manager.currentObject = obj;
                        manager.targetPlayer = queue.targetPlayer;
                        manager.currentOrderQueue.wantedState = EPlayerStates.PS_Repair;
                        manager.currentAction = EPlayerActions.PA_Repair;
                        manager.chrMoveto.GetAgent().obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;

                        _once = true;
                    }

                    //Need to wait to previous state
                    yield return new WaitForEndOfFrame();

                    if (manager.previousStateEnum == EPlayerStates.PS_Repair && manager.currentStateEnum == EPlayerStates.PS_Idle)
                    {
                        obj.Repair();
                        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Reparar3);
                        end = true;
                        manager.currentAction = EPlayerActions.PA_None;
                    }

                    // If the visitor is idle with no action and the repair has not finished,
                    // clearing _once makes the next pass issue the repair order again.
                    if (manager.currentAction == EPlayerActions.PA_None && manager.currentStateEnum == EPlayerStates.PS_Idle)
                    {
                        _once = false;
                    }
                }

                if (end == true)
                {
                    Debug.Log("Technician END!!");
                    OrderQueue newOrder = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TDoor));
                    newOrder.wantedState = EPlayerStates.PS_ExitHouse;
                    manager.currentOrderQueue = newOrder;
                    manager.currentAction = EPlayerActions.PA_ExitHouse;
                    manager.chrMoveto.GetAgent().obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;

                    // Parks the coroutine for good so nothing overwrites the exit order.
                    while (true)
                    {
                        yield return null;
                    }
                }
            }
            yield return null;
        }
    }
}
