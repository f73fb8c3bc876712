/*
 * Makes one character shoot an arrow at a computer object, then leave through a window. Init
 * caches the manager and starts cUpdate, which loops every frame and does its work only while the
 * engine is not paused. cUpdate issues the shot order at obj's trStartShot and waits until the
 * manager goes from PS_ArrowShot to PS_Idle. It then latches end and keeps assigning an exit walk
 * to the first TWindow's trEndInner.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class AI_Arrow : AI_Base
{
    private bool _once;

    private bool end;

    private bool playerReset;

    /// <summary>
    /// Set through SetObj, and it must be a TComputer before the shot order is built; otherwise the
    /// cast or the trStartShot read on that line throws.
    /// </summary>
    private TObject obj;

    private bool conditionToAttack;

    public override void Init()
    {
        base.Init();
        StartCoroutine(cUpdate());
    }

    public void SetObj(TObject _obj)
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
                    // Holds the script back while the manager is entering or leaving an arrow
                    // state; this wait does not check the pause flag.
                    while (manager.currentStateEnum == EPlayerStates.PS_ArrowIn || manager.currentStateEnum == EPlayerStates.PS_ArrowOut)
                    {
                        yield return null;
                    }

                    if (!_once)
                    {
                        Debug.Log("Arrow ONCE!!!");
                        OrderQueue order = new OrderQueue(EOrderActions.OA_None, manager, obj, ((TComputer)obj).trStartShot.position);
                        manager.currentOrderQueue = order;
                        manager.currentObject = obj;
                        manager.targetPlayer = order.targetPlayer;
                        manager.currentOrderQueue.wantedState = EPlayerStates.PS_ArrowShot;
                        manager.currentAction = EPlayerActions.PA_ShotArrow;
                        manager.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                        _once = true;
                    }

                    yield return new WaitForEndOfFrame();
                    if (manager.previousStateEnum == EPlayerStates.PS_ArrowShot && manager.currentStateEnum == EPlayerStates.PS_Idle)
                    {
                        end = true;
                        manager.currentAction = EPlayerActions.PA_None;
                    }

                    // Clearing _once when the manager is idle with no action makes the shot order
                    // be issued again on a later frame, until end is latched.
                    if (manager.currentAction == EPlayerActions.PA_None && manager.currentStateEnum == EPlayerStates.PS_Idle)
                    {
                        _once = false;
                    }
                }

                if (end)
                {
                    // player[0] is forced to PS_Idle at most once, the first time this branch
                    // runs.
                    if (!playerReset && Game.instance.player[0].currentStateEnum != EPlayerStates.PS_Idle)
                    {
                        Game.instance.player[0].ChangeState(EPlayerStates.PS_Idle);
                    }
                    playerReset = true;

                    // Rebuilt on every unpaused frame after end; needs a TWindow in tObjects,
                    // otherwise Find yields null and reading trEndInner throws.
                    OrderQueue order2 = new OrderQueue(EOrderActions.OA_WalkTo, manager, Game.instance.tObjects.Find((TObject o) => o is TWindow), ((TWindow)Game.instance.tObjects.Find((TObject o) => o is TWindow)).trEndInner.position);
                    order2.wantedState = EPlayerStates.PS_ArrowOut;
                    manager.currentOrderQueue = order2;
                    manager.currentAction = EPlayerActions.PA_ExitArrow;
                    manager.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                }
            }

            yield return null;
        }
    }
}
