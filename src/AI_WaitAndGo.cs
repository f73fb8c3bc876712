/*
 * Makes a visitor hide its alert sign and stay until it has been idle for 1.0 of engine delta_time
 * in a row. It then leaves through the first door, and exitNow forces the exit earlier.
 */
using UnityEngine;

public class AI_WaitAndGo : AI_Base
{
    private float timePassed;
    private bool end;

    public override void Init()
    {
        base.Init();
        timePassed = 0.0f;
        manager.currentAction = EPlayerActions.PA_None;
        manager.HideAlertSign();
    }

    private void Update()
    {
        if (Game.instance == null || Game.instance.loading || Game.instance.GetEngine().game_paused) { return; }
        Step();
    }

    private void Step()
    {
        // ----- Condition to exit ----
        if (end || exitNow)
        {
            // This guard issues the exit order only once.
            if (manager.currentAction == EPlayerActions.PA_ExitHouse)
            {
                return;
            }

            OrderQueue queue = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TDoor));
            queue.wantedState = EPlayerStates.PS_ExitHouse;
            manager.currentOrderQueue = queue;
            manager.currentAction = EPlayerActions.PA_ExitHouse;
            return;
        }

        if (manager.currentStateEnum == EPlayerStates.PS_EnterHouse || manager.currentStateEnum == EPlayerStates.PS_ExitHouse)
        {
            return;
        }

        if(manager.currentStateEnum == EPlayerStates.PS_Idle)
        {
            timePassed += Engine.Get().delta_time;
        }
        else
        {
            // Any non-idle state restarts the count. Idling for 0.7, walking, then idling again
            // begins again from 0.
            timePassed = 0;
        }

        if(timePassed >= 1.0f)
        {
            end = true;
        }
    }


}
