/*
 * Runs a visitor who wants to talk to player 0. Init shows the alert sign, and StartTalk issues
 * the talk order, hides the sign and runs the optional callback. A non-narrative visitor who is
 * not talked to within 0.5 of engine delta_time is cancelled and leaves by the first door. A talk
 * that has started is dropped when player 0 becomes busy.
 */
using UnityEngine;

public class AI_Talk : AI_Base
{
    public delegate void OnFaceToFace();
    public OnFaceToFace callback;
    private bool end;

    public bool _once;
    public bool isNarrativa;

    private float timePassedUntilTalked;

    public override void Init()
    {
        base.Init();
        end = false;
        _once = false;
        timePassedUntilTalked = 0.0f;
        callback = null;
        manager.currentAction = EPlayerActions.PA_None;
        manager.ShowAlertSign();
    }

    private void Update()
    {
        if (Game.instance == null || Game.instance.loading || Game.instance.GetEngine().game_paused) { return; }
        Step();
    }

    private void Step()
    {
        // Duo play states skip all logic while the visitor is playing alongside the player.
        if(manager.currentStateEnum == EPlayerStates.PS_PlayComputerDuo
            || manager.currentStateEnum == EPlayerStates.PS_PlayConsoleDuo
            || manager.currentStateEnum == EPlayerStates.PS_PlayPortableDuo
            || manager.currentStateEnum == EPlayerStates.PS_PlayTabletDuo)
        {
            return;
        }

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

        // No waiting time builds up while entering or leaving the house.
        if (manager.currentStateEnum == EPlayerStates.PS_EnterHouse || manager.currentStateEnum == EPlayerStates.PS_ExitHouse)
        {
            return;
        }

        if (!_once)
        {
            timePassedUntilTalked += Engine.Get().delta_time;
            // Narrative visitors wait without limit.
            if (!isNarrativa && timePassedUntilTalked >= 0.5f)
            {
                CancelTalk();
            }
        }
        else
        {
            if (Game.instance.player[0].currentStateEnum == EPlayerStates.PS_EnterHouse || Game.instance.player[0].currentStateEnum == EPlayerStates.PS_ExitHouse
            || Game.instance.player[0].currentOrder == EOrderActions.OA_CreateVideo || Game.instance.player[0].currentOrder == EOrderActions.OA_WaitVideo
            || Game.instance.player[0].currentAction.ToString().Contains("Interaction"))
            {
                if (!isNarrativa) {
                    manager.currentAction = EPlayerActions.PA_None;
                    // The wait timer is not reset here. It resumes from its earlier value, so the
                    // visitor leaves once the total wait reaches 0.5.
                    _once = false;
                    return;
                }
            }
        }
    }

    public void StartTalk()
    {
        if (!_once)
        {
            manager.HideAlertSign();

            // If building the order throws, the error is logged and _once stays false, so
            // StartTalk can be tried again. The callback still runs.
            try
            {
                TPlayer target = Game.instance.player[0].GetComponentInChildren<TPlayer>();
                OrderQueue queue = new OrderQueue(EOrderActions.OA_None, Game.instance.player[0], target, true, PlayerTalkState.ETalkSubject.None, 1);
                manager.currentOrderQueue = queue;
                manager.talkSubject = queue.talkSubject;
                manager.targetPlayer = queue.targetPlayer;

                manager.currentOrderQueue.targetObject = target;
                manager.currentOrderQueue.wantedState = EPlayerStates.PS_Talk;
                manager.currentAction = EPlayerActions.PA_Talk_Interaction;
                manager.playerIsActive = true;
                
                _once = true;

                Debug.Log("iniciamos hablar.");
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message + " " + e.StackTrace);
            }

            if (callback != null)
            {
                callback();
            }
        }
    }

    /// <summary>
    /// Setting end makes the next Step send the visitor out. Setting _once stops the wait timer.
    /// </summary>
    public void CancelTalk()
    {
        end = true;
        _once = true;
    }

}
