/*
 * Runs a visiting partner character while it is inside the house. Each frame, Update adds to a
 * time counter and sends the character to the door once the time runs out or once the friend
 * relation is anything other than 8. Until then it shows a single greeting popup, which may also
 * buy a random cloth or decoration. After that it calls NewAction, which picks a free console, a
 * free computer or a short straight walk. Every choice is written as an OrderQueue and
 * currentAction on the shared manager, and timeAction is the timer that spaces these choices out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AI_Lover : AI_Base
{
    // Time controller Action
    private const float kMinTimeAction = 0.03f; // minim time per action, if time not finish, not do next action.
    private const float kMaxTimeAction = 0.06f; // Max time per action, even if time is finish, not do next action.

    public enum ECanDO { Console, PC, Sleep };
    /// <summary>
    /// Options for NewAction to pick from, rebuilt on every call; only Console and PC are ever
    /// added, so Sleep is never picked here.
    /// </summary>
    private List<ECanDO> canDo;
    /// <summary>
    /// Sum of engine delta_time since Init; Update compares it with timeExit to decide when the
    /// visitor leaves.
    /// </summary>
    private float timeInHouse;
    /// <summary>
    /// Timer with two uses: it counts down while the character is idle to delay the next NewAction,
    /// and counts up while it is busy in another state to force a new choice after 0.5.
    /// </summary>
    private float timeAction;

    /// <summary>
    /// Set on the first idle frame so the greeting runs at most once per visit.
    /// </summary>
    private bool onceSalutation;

    private DAO.Friend_data friendReference;

    public override void Init()
    {
        base.Init();
        timeExit = 2.25f;
        onceSalutation = false;
        autoExit = true;
        canDo = new List<ECanDO>();
        timeInHouse = 0;
        timeAction = 0;

        // Looked up once here, but Update reads its Relation every frame, so a null result would
        // throw there.
        friendReference = FriendData.GetByYoutuber(manager.youtuber.GetID());
    }

    // Update is called once per frame
    void Update()
    {
        // While loading or paused nothing runs, so timeInHouse and timeAction both stand still.
        if (Game.instance.loading || Game.instance.GetEngine().game_paused) return;

        timeInHouse += Game.instance.GetEngine().delta_time;
        // Any Relation value other than 8 forces the exit at once, whatever autoExit and the timer
        // say.
        if (friendReference.Relation != 8) exitNow = true;

        #region AUTO-EXIT
        if (autoExit || exitNow)//Si l'IA no sortir se solo després d'un temps llavors feim que surti
        {
            // The exit order is not issued again while already exiting, and actions whose name
            // contains "Duo" are left to finish first; the order walks to the first TDoor in
            // tObjects.
            if (timeInHouse >= timeExit || exitNow)            
                if (manager.currentAction != EPlayerActions.PA_ExitHouse)
                    if (!manager.currentAction.ToString().Contains("Duo"))
                    {
                        OrderQueue order = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TDoor));
                        order.wantedState = EPlayerStates.PS_ExitHouse;
                        manager.currentOrderQueue = order;
                        manager.currentAction = EPlayerActions.PA_ExitHouse;
                        // Avoidance is switched off so other agents cannot block the walk out.
                        manager.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
                    }
        }
        #endregion

        // Once leaving, the greeting and action-picking below are skipped for the rest of the
        // visit.
        if (exitNow || manager.currentAction == EPlayerActions.PA_ExitHouse || manager.currentStateEnum == EPlayerStates.PS_ExitHouse) return;

        //Si les irem a saludar i enteram dins la casa diu la frase
        if (!onceSalutation && manager.currentAction == EPlayerActions.PA_None && manager.currentStateEnum == EPlayerStates.PS_Idle)
        {
            // Gives 0.2 before the first NewAction. The flag is set before the popup check, so the
            // greeting is dropped for good, not retried, if another popup is showing or queued.
            timeAction = 0.2f;
            onceSalutation = true;
            if (!UIController.instance.IsTherePopupOrQueue())
            {
                bool dontDoSalutation = true;
                // The integer Range excludes its upper bound, so this gives 1 to 6: 1 in 6 tries a
                // cloth purchase, 1 in 6 a decoration, and the other four go straight to a plain
                // greeting.
                int iSalutation = UnityEngine.Random.Range(1, 7);
                if (iSalutation == 1)//Compra una peça random
                {
                    DAO.Cloth_item cloth = Engine.Get().PurchaseRandomCloth();
                    if (cloth != null)
                    {
                        dontDoSalutation = false;
                        UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_married_salutation_title", "name", Game.instance.player[0].youtuber.name), LocaleManager.getLiteral("_married_salutation_msg_cloth"), manager.youtuber);
                    }
                }
                else if (iSalutation == 2)//Compra una decoració random
                {
                    DAO.Decoration_item deco = Engine.Get().PurchaseRandomDecoration();
                    if (deco != null)
                    {
                        dontDoSalutation = false;
                        UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_married_salutation_title", "name", Game.instance.player[0].youtuber.name), LocaleManager.getLiteral("_married_salutation_msg_deco"), manager.youtuber);
                    }
                }
                // Also covers a purchase that returned null; the message suffix is 1, 2 or 3.
                if (dontDoSalutation)
                    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_married_salutation_title", "name", Game.instance.player[0].youtuber.name), LocaleManager.getLiteral("_married_salutation_msg_" + UnityEngine.Random.Range(1, 4)), manager.youtuber);
            }
        }
        else//L'ia decideix que vol fer en aquest moment
        {
            if ((manager.currentAction == EPlayerActions.PA_None || manager.currentAction == EPlayerActions.PA_Goto)
                && manager.currentStateEnum == EPlayerStates.PS_Idle)
            {
                // forceMove skips the countdown and goes straight to a walk.
                if (forceMove)
                    NewAction(true);
                else
                {
                    // Counts down only while idle with no action or a finished Goto; NewAction
                    // runs on the first frame the timer reaches 0.
                    timeAction -= Engine.Get().delta_time;
                    if (timeAction <= 0)
                        NewAction(false);
                }
            }
            else
            if (!manager.currentAction.ToString().Contains("Duo") && manager.currentStateEnum != EPlayerStates.PS_Walk && manager.currentStateEnum != EPlayerStates.PS_Idle
                && manager.currentAction != EPlayerActions.PA_ExitHouse && manager.currentAction != EPlayerActions.PA_EnterHouse)
                if (!manager.currentAction.ToString().Contains("Interaction") && !(manager.currentState is BasePlayerInteractionState))
                {
                    // Busy in a non-walk, non-idle, non-interaction state: once the time adds up
                    // past 0.5, NewAction replaces the current activity.
                    timeAction += Engine.Get().delta_time;
                    if (timeAction > 0.5f)
                        NewAction(false);
                }
        }
    }

    bool IsThereAFreeComputer()
    {
        return Game.instance.GetRealFreeComputer(manager) != null;
    }

    bool IsThereAFreeConsole()
    {
        return Game.instance.GetRealFreeConsole(manager) != null;
    }

    void NewAction(bool forceWalk = false)
    {
        // Duo actions are never interrupted; the old timeAction and canDo stay as they were.
        if (manager.currentAction.ToString().Contains("Duo"))
            return;

        canDo.Clear();
        // Only the forced-walk path keeps this 0.03–0.06 delay, because the choice path below sets
        // it back to 0.
        timeAction = UnityEngine.Random.Range(kMinTimeAction, kMaxTimeAction);
        if (forceWalk)
        {
            ForceWalk();
            return;
        }

        if (IsThereAFreeConsole()) canDo.Add(ECanDO.Console);
        if (IsThereAFreeComputer()) canDo.Add(ECanDO.PC);

        timeAction = 0;
        if (canDo.Count > 0)
        {
            // The integer Range upper bound is exclusive, so each gathered option is equally
            // likely; with both free, each has a 1 in 2 chance.
            switch (canDo[UnityEngine.Random.Range(0, canDo.Count)])
            {
                case ECanDO.Console:
                    // Looked up again rather than reused, and the order is only issued when a
                    // console is still found.
                    TConsole computer = Game.instance.GetRealFreeConsole(manager);
                    if (computer != null)
                    {
                        OrderQueue order = new OrderQueue(EOrderActions.OA_None, manager, computer);
                        order.wantedState = EPlayerStates.PS_ConsoleUse;
                        manager.currentOrderQueue = order;
                        manager.currentAction = EPlayerActions.PA_UseConsole;
                    }
                    break;
                case ECanDO.PC:
                    TComputer compu = Game.instance.GetRealFreeComputer(manager);
                    if (compu != null)
                    {
                        OrderQueue order = new OrderQueue(EOrderActions.OA_None, manager, compu);
                        order.wantedState = EPlayerStates.PS_ComputerUse;
                        manager.currentOrderQueue = order;
                        manager.currentAction = EPlayerActions.PA_UseComputer;
                    }
                    break;
            }
        }
        else
        {
            //no faig res actualment
            Vector3 d = Random.onUnitSphere * 2;
            // onUnitSphere times 2 lies 2 units from the origin; dropping y leaves a flat offset
            // from 0 to 2 long, for example (1.2, 1.6, 0) becomes (1.2, 0, 0).
            d.y = 0;
            Vector3 dest = transform.position + d;


            NavMeshHit hit;
            // The 0.1 search radius accepts only targets that are almost exactly on the navmesh;
            // otherwise no walk is issued this time.
            if (NavMesh.SamplePosition(dest, out hit, 0.1f, NavMesh.AllAreas))
            {
                NavMeshPath auxPathCheck = new NavMeshPath();
                // The walk is accepted only for a complete path with fewer than 3 corners, which
                // rules out any path that has to turn around an obstacle.
                if (NavMesh.CalculatePath(transform.position, hit.position, NavMesh.AllAreas, auxPathCheck))
                    if (auxPathCheck != null)
                        if (auxPathCheck.corners != null)
                            if (auxPathCheck.status == NavMeshPathStatus.PathComplete)
                                if (auxPathCheck.corners.Length < 3)
                                {
                                    // The target is the floor object at the sampled point, and the
                                    // character ends the walk in PS_Idle.
                                    OrderQueue order = new OrderQueue(EOrderActions.OA_None, manager, floor, hit.position);

                                    manager.currentOrderQueue = order;
                                    manager.currentOrderQueue.targetPosition = hit.position;
                                    manager.currentOrderQueue.wantedState = EPlayerStates.PS_Idle;
                                    manager.currentAction = EPlayerActions.PA_Goto;
                                }
            }
            else
            {
                // With the timer at 0, the next idle frame calls NewAction again and tries another
                // random point.
                timeAction = 0;
            }
        }
    }
}
