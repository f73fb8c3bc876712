/*
 * Scripts a one-off visitor in a coroutine. The first time the visitor is idle, it pauses player
 * 0's orders, hides all screens, sends the visitor to a random matching action object and triggers
 * the player's headache animation. After arriving, the visitor stays idle for a random span of
 * engine current_day, then leaves through the first door and resets the player's trigger to idle.
 * _once is never cleared, so this sequence runs once per component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_Xaxa : MonoBehaviour
{
    private PlayerStateManager manager;

    bool _once = false;

    float initTime = 0;
    float duration = 0;

	void Start()
    {
        manager = gameObject.GetComponent<PlayerStateManager>();
        StartCoroutine(cUpdate());
    }

    void OnEnable()
    {
        StartCoroutine(cUpdate());
    }

    private IEnumerator cUpdate()
    {
        while (true)
        {
            // OnEnable runs before Start, so a coroutine started there can see manager as null
            // until Start assigns it.
            if (!_once && manager != null && manager.currentStateEnum == EPlayerStates.PS_Idle)
            {
                _once = true;

                Game.instance.player[0].PauseAllOrders_CancelOthers();
                UIController.instance.HideAllScreens();

                if (!Engine.Get().IsManualVideoInProgress() && Engine.Get().youtuber.action != YoutuberController.YoutuberAction.Thinking && Engine.Get().youtuber.action != YoutuberController.YoutuberAction.Recording && Engine.Get().youtuber.action == YoutuberController.YoutuberAction.Editing)
                {
                }

                // Needs at least one matching object to walk to; with none, the visitor just waits
                // in place and then leaves.
                List<TObject> tAnimateObjects = Game.instance.tObjects.FindAll(o => (o is TActionObject) && o.name.Contains("dace"));
                if (tAnimateObjects.Count == 0)
                {
                    OrderQueue waitQueue = new OrderQueue(EOrderActions.OA_None, manager);
                    waitQueue.wantedState = EPlayerStates.PS_Idle;
                    manager.currentOrderQueue = waitQueue;
                    // Setting duration here skips the arrival branch and goes straight to the
                    // timed exit.
                    duration = Random.Range(0.05f, 0.3f);
                    initTime = Game.instance.GetEngine().current_day;
                    yield return null;
                    continue;
                }
                TObject objWalk = tAnimateObjects[Random.Range(0, tAnimateObjects.Count)];

                // The visitor walks to the object's trStart point.
                OrderQueue newOrder = new OrderQueue(EOrderActions.OA_WalkTo, manager, objWalk, (objWalk as TActionObject).trStart.position);
                newOrder.targetPosition = (objWalk as TActionObject).trStart.position;
                newOrder.wantedState = EPlayerStates.PS_Idle;
                manager.currentOrderQueue = newOrder;
                manager.currentAction = EPlayerActions.PA_Goto;
                Game.instance.player[0].AnimatorSetTrigger("headache");
            }

            else if (_once && manager.previousStateEnum == EPlayerStates.PS_Walk && manager.currentStateEnum == EPlayerStates.PS_Idle && duration == 0)
            {
                OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager);
                queue.wantedState = EPlayerStates.PS_Idle;
                manager.currentOrderQueue = queue;
                duration = Random.Range(0.05f, 0.3f);
                initTime = Game.instance.GetEngine().current_day;
            }

            else if (_once && manager.previousStateEnum == EPlayerStates.PS_Idle && manager.currentStateEnum == EPlayerStates.PS_Idle && duration != 0 && Game.instance.GetEngine().current_day - initTime >= duration)
            {
                OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TDoor));
                queue.wantedState = EPlayerStates.PS_ExitHouse;
                manager.currentOrderQueue = queue;
                manager.currentAction = EPlayerActions.PA_ExitHouse;
                Game.instance.player[0].AnimatorSetTrigger("idle");
            }

            yield return null;
        }
    }
}
