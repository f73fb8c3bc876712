/*
 * Runs the mother character's visit as one endless coroutine that SetTodo points at one of five
 * scenarios: weekly pay, before exam, after exam, handing back a monitor, or monitoring. Each pass
 * waits for both characters to be free to interact, then issues one opening interaction (scold,
 * congratulate, pay or give monitor). When an interaction ends, seen as a previous state with the
 * mother back in Idle, it moves to the follow-up step: a popup, money, punishments or stealing the
 * computer. Any scenario ends by setting end, which sends her to the door and parks the coroutine.
 * State shared with the rest of the game goes through the player, the exam DAOs, CastigDAO and
 * TechnologyDAO.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AI_Mom : AI_Base
{
    /// <summary>
    /// Guards the opening interaction so it is issued once; it is set back to false whenever the
    /// mother is idle with no action, or the player is entering or leaving.
    /// </summary>
    bool _once = false;
    /// <summary>
    /// Once true, the next loop pass sends the mother out and stops all further decisions.
    /// </summary>
    public bool end = false;

    /// <summary>
    /// Static, so every AI_Mom shares one value; read by the WEEKLY_PAY and MONITORING thresholds.
    /// </summary>
    public static float numHoursStudy = 0;
    public enum WhatToDo { WEEKLY_PAY, BEFORE_EXAM, AFTER_EXAM, GIVE_MONITOR, MONITORING };
    WhatToDo toDo = WhatToDo.WEEKLY_PAY;

    /// <summary>
    /// Rounded mark of the last finished exam, set only in the AFTER_EXAM path and used by
    /// StartConsequence, AfterBronca and AddCastigs.
    /// </summary>
    int nextExamMark = 0;
    /// <summary>
    /// Only assigned in the AFTER_EXAM path; ShowAfterMomPopupAndEnd reads it, so it is only
    /// reached from that path.
    /// </summary>
    DAO.Exam exam;

    bool playerLocked = false;
    public TMonitor monitorToSteal = null;

    /// <summary>
    /// Gate recomputed on each pass; the mother waits until the player is in a state she can
    /// interact with.
    /// </summary>
    bool conditionToAttack = false;

    public override void Init()
    {
        base.Init();
        // Clears any leftover cleaning triggers so the animator does not start a cleaning clip by
        // itself.
        manager.root_animator_player.ResetTrigger("clean_right");
        manager.root_animator_player.ResetTrigger("clean_left");
        StartCoroutine(cUpdate());
    }
    /// <summary>
    /// Must be called before the first pass reaches the opening decision, which happens after the
    /// player is free; until then the default is WEEKLY_PAY.
    /// </summary>
    public void SetTodo(WhatToDo _todo)
    {
        toDo = _todo;
    }

    IEnumerator cUpdate()
    {
        while (true)
        {
            // While paused the body is skipped and the loop yields once per frame.
            if (!Game.instance.GetEngine().game_paused)
            {
                if (!end)
                {
                    // Her action is forced to none each frame while she walks in or out.
                    while (manager.currentStateEnum == EPlayerStates.PS_EnterHouse || manager.currentStateEnum == EPlayerStates.PS_ExitHouse)
                    {
                        manager.currentAction = EPlayerActions.PA_None;
                        yield return null;
                    }

                    // Polls about once a second and resets _once, so the opening interaction is
                    // decided again after the player comes back.
                    while (Game.instance.player[0].currentStateEnum == EPlayerStates.PS_EnterHouse || Game.instance.player[0].currentStateEnum == EPlayerStates.PS_ExitHouse)
                    {
                        manager.currentAction = EPlayerActions.PA_None;
                        _once = false;
                        yield return new WaitForSeconds(1);
                        yield return null;
                    }

                    while (manager.currentStateEnum == EPlayerStates.PS_Clean)
                    {
                        AnimatorStateInfo info = manager.root_animator_player.GetCurrentAnimatorStateInfo(0);
                        // Cleaning ends once the base layer reaches an idle-tagged state and is
                        // not in a transition; clearing the action lets her state leave PS_Clean.
                        if (info.IsTag("idle") && !manager.root_animator_player.IsInTransition(0))
                        {
                            manager.currentAction = EPlayerActions.PA_None;
                        }
                        yield return null;
                    }

                    // The player qualifies only when in one of these states, active, not entering
                    // or leaving, and not running a create-video order.
                    conditionToAttack =
                        (Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Walk ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Idle ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Bronca ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Congratulate ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Paga ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Present ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_GiveMonitor)
                        && Game.instance.player[0].gameObject.activeSelf && Game.instance.player[0].currentAction != EPlayerActions.PA_EnterHouse && Game.instance.player[0].currentAction != EPlayerActions.PA_ExitHouse &&
                        !(Game.instance.player[0].currentOrderQueue != null && Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_CreateVideo);

                    // These two ORs let PS_Bronca and PS_Paga pass even when the other checks
                    // fail, for example while the player object is inactive.
                    conditionToAttack = conditionToAttack || Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Bronca;
                    conditionToAttack = conditionToAttack || Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Paga;

                    // The retry check leaves out PS_Walk, so a player who walks after the first
                    // check failed keeps her waiting until they stop.
                    while (!conditionToAttack)
                    {
                        manager.currentAction = EPlayerActions.PA_None;
                        conditionToAttack =
                        (Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Idle ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Bronca ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Congratulate ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Paga ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Present ||
                        Game.instance.player[0].currentStateEnum == EPlayerStates.PS_GiveMonitor)
                        && Game.instance.player[0].gameObject.activeSelf && Game.instance.player[0].currentAction != EPlayerActions.PA_EnterHouse && Game.instance.player[0].currentAction != EPlayerActions.PA_ExitHouse &&
                        !(Game.instance.player[0].currentOrderQueue != null && Game.instance.player[0].currentOrderQueue.order == EOrderActions.OA_CreateVideo);

                        conditionToAttack = conditionToAttack || Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Bronca;
                        conditionToAttack = conditionToAttack || Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Paga;
                        yield return null;
                    }

                    if (!_once)
                    {
                        if (toDo == WhatToDo.BEFORE_EXAM)
                        {
                            // The result comes from the next exam's predicted mark: 5.9 leads to
                            // Bronca and 6 to Congratulations.
                            float mark = ExamDAO.GetMark(ExamDAO.GetNext(), true);
                            if (mark < 6)
                                Bronca();
                            else
                                Congratulations();
                        }
                        else if (toDo == WhatToDo.WEEKLY_PAY)
                        {
                            // For example, 15 or more hours leads to Congratulations, 5.5 to Paga,
                            // and exactly 5 to Bronca.
                            if (numHoursStudy >= 15)
                                Congratulations();
                            else if (numHoursStudy > 5)
                                Paga();
                            else
                                Bronca();
                        }
                        else if (toDo == WhatToDo.GIVE_MONITOR)
                        {
                            DAO.Technology_owned techOwned = TechnologyDAO.GetTechHasMom();
                            // With no stored monitor, or no matching scene object, the visit ends
                            // without an interaction.
                            if (techOwned == null)
                            {
                                end = true;
                                manager.currentAction = EPlayerActions.PA_None;
                            }
                            else {
                                // Matched on both technology id and group, then cast to
                                // TComputerPart; a matching object of another type also counts as
                                // not found.
                                TComputerPart tComputerPart = Game.instance.tObjects.Find(o => o.id == (int)techOwned.Id_technology && o.GetGroup() == (int)techOwned.Id_group) as TComputerPart;
                                if (tComputerPart == null)
                                {
                                    end = true;
                                    manager.currentAction = EPlayerActions.PA_None;
                                }
                                else
                                {

                                    // A copy goes into her left hand with its local transform
                                    // reset, so it sits at the bone; the scene object itself is
                                    // what monitorToGive records.
                                    GameObject newC = Instantiate(tComputerPart.gameObject);
                                    newC.transform.SetParent(manager.gameObject.GetComponentInChildren<BipedBones>().handBoneL);
                                    newC.transform.localPosition = Vector3.zero;
                                    newC.transform.localRotation = Quaternion.identity;
                                    newC.transform.localScale = Vector3.one;
                                    newC.SetActive(true);

                                    manager.monitorToGive = tComputerPart.gameObject;
                                    manager.AnimatorPlay("anim_mom_TakeMonitor_idle");

                                    GiveMonitor();
                                }
                            }
                        }
                        else if (toDo == WhatToDo.MONITORING)
                        {
                            // For example, 9.5 hours leads to Bronca and 10 to Congratulations.
                            if (numHoursStudy < 10)
                                Bronca();
                            else
                                Congratulations();
                        }
                        else if (toDo == WhatToDo.AFTER_EXAM)
                        {
                            exam = ExamDAO.GetLastExamDone();
                            if (exam == null)
                            {
                                end = true;
                                manager.currentAction = EPlayerActions.PA_None;
                            }
                            else
                            {
                                // The mark is rounded to the nearest integer before any threshold,
                                // so 4.4 becomes 4 and 4.6 becomes 5.
                                nextExamMark = Mathf.RoundToInt(exam.Mark);
                                StartConsequence();
                            }
                        }
                        // Set even when the branch above only set end, so nothing is issued twice
                        // on later passes.
                        _once = true;
                    }

                    // Checking after end of frame gives the state machine this frame to apply the
                    // order issued above.
                    yield return new WaitForEndOfFrame();

                    if (toDo == WhatToDo.BEFORE_EXAM)
                    {
                        // A finished interaction shows up as a previous state of Bronca with her
                        // back in Idle.
                        if (manager.previousStateEnum == EPlayerStates.PS_Bronca && manager.currentStateEnum == EPlayerStates.PS_Idle)
                        {

                            // Marked on the next exam and saved, so this before-exam visit is
                            // recorded.
                            ExamDAO.GetNext().Mom_appeared = 1;
                            ExamDAO.GetNext().Save();

                            // The integer Range gives a suffix of 0, 1 or 2. Closing the popup
                            // unlocks the work narrative with a second popup, but only if work is
                            // not accessible yet.
                            UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("_title_mom_before_exam"), LocaleManager.getLiteral("_des_mom_angry_before_exam_" + UnityEngine.Random.Range(0, 3)),
                            AssetsLoader.Instance.GetImage("Store/Other/mama_face").sprite, delegate (bool ok) {
                                if (!Engine.Get().narrativa.CanAccessTrabajo()) {
                                    Engine.Get().narrativa.OnCanGoWorkEvent();
                                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("narrativa_trabajar_title"), LocaleManager.getLiteral("narrativa_trabajar"),
                                    AssetsLoader.Instance.GetImage("Store/Other/mama_face").sprite, delegate (bool ok2) {

                                    }, -1f);
                                }
                            });
                            // The 2 second wait keeps her in place while the popup is shown; end
                            // then sends her out on the next pass.
                            yield return new WaitForSeconds(2);
                            end = true;
                            manager.currentAction = EPlayerActions.PA_None;
                        }
                        if (manager.previousStateEnum == EPlayerStates.PS_Congratulate && manager.currentStateEnum == EPlayerStates.PS_Idle)
                        {

                            ExamDAO.GetNext().Mom_appeared = 1;
                            ExamDAO.GetNext().Save();

                            UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("_title_mom_before_exam"), LocaleManager.getLiteral("_des_mom_happy_before_exam_" + UnityEngine.Random.Range(0, 3)),
                            AssetsLoader.Instance.GetImage("Store/Other/mama_happy").sprite, delegate (bool ok) {
                                if (!Engine.Get().narrativa.CanAccessTrabajo())
                                {
                                    Engine.Get().narrativa.OnCanGoWorkEvent();
                                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("narrativa_trabajar_title"), LocaleManager.getLiteral("narrativa_trabajar"),
                                    AssetsLoader.Instance.GetImage("Store/Other/mama_happy").sprite, delegate (bool ok2) {

                                    });
                                }
                            });

                            yield return new WaitForSeconds(2);
                            end = true;
                            manager.currentAction = EPlayerActions.PA_None;
                        }
                    }
                    else if (toDo == WhatToDo.WEEKLY_PAY)
                    {
                        // Weekly pay always ends in Paga: after a congratulation or a scolding she
                        // pays and puts the player into PS_Paga facing her.
                        if (manager.previousStateEnum == EPlayerStates.PS_Congratulate && manager.currentStateEnum == EPlayerStates.PS_Idle && manager.currentAction == EPlayerActions.PA_None)
                        {
                            Paga();
                            Game.instance.player[0].targetPlayer = manager;
                            Game.instance.player[0].ChangeState(EPlayerStates.PS_Paga);
                        }
                        if (manager.previousStateEnum == EPlayerStates.PS_Bronca && manager.currentStateEnum == EPlayerStates.PS_Idle && manager.currentAction == EPlayerActions.PA_None)
                        {
                            Paga();
                            Game.instance.player[0].targetPlayer = manager;
                            Game.instance.player[0].ChangeState(EPlayerStates.PS_Paga);
                        }
                        // The visit ends only after the pay interaction itself completes. Paga can
                        // also set end by itself when castig 7 is active.
                        if (manager.previousStateEnum == EPlayerStates.PS_Paga && manager.currentStateEnum == EPlayerStates.PS_Idle && manager.currentAction == EPlayerActions.PA_None)
                        {
                            end = true;
                            manager.currentAction = EPlayerActions.PA_None;
                        }
                    }
                    else if (toDo == WhatToDo.AFTER_EXAM)
                    {
                        // After-exam chain for a mark of 3.6, rounded to 4: Bronca, then
                        // AfterBronca steals the PC, then the StealPC end shows the popup and
                        // AddCastigs punishes.
                        if (manager.previousStateEnum == EPlayerStates.PS_Bronca && manager.currentStateEnum == EPlayerStates.PS_Idle && manager.currentAction == EPlayerActions.PA_None)
                        {
                            AfterBronca();
                        }
                        else if (manager.previousStateEnum == EPlayerStates.PS_Congratulate && manager.currentStateEnum == EPlayerStates.PS_Idle && manager.currentAction == EPlayerActions.PA_None)
                        {
                            AfterCongratulate();
                        }
                        else if (manager.previousStateEnum == EPlayerStates.PS_StealPC && manager.currentStateEnum == EPlayerStates.PS_Idle && manager.currentAction == EPlayerActions.PA_None)
                        {
                            ShowAfterMomPopupAndEnd();
                        }
                        else if (manager.previousStateEnum == EPlayerStates.PS_Present && manager.currentStateEnum == EPlayerStates.PS_Idle && manager.currentAction == EPlayerActions.PA_None)
                        {
                            ShowAfterMomPopupAndEnd();
                        }
                    }

                    else if (toDo == WhatToDo.MONITORING)
                    {
                        if (manager.previousStateEnum == EPlayerStates.PS_Bronca && manager.currentStateEnum == EPlayerStates.PS_Idle)
                        {

                            // Same recording and popup pattern as BEFORE_EXAM, but with the
                            // monitoring texts.
                            ExamDAO.GetNext().Mom_appeared = 1;
                            ExamDAO.GetNext().Save();

                            UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("title_mom_monitoring"), LocaleManager.getLiteral("des_mom_monitoring_bad_" + UnityEngine.Random.Range(0, 3)),
                            AssetsLoader.Instance.GetImage("Store/Other/mama_face").sprite, delegate (bool ok) {
                                if (!Engine.Get().narrativa.CanAccessTrabajo())
                                {
                                    Engine.Get().narrativa.OnCanGoWorkEvent();
                                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("narrativa_trabajar_title"), LocaleManager.getLiteral("narrativa_trabajar"),
                                    AssetsLoader.Instance.GetImage("Store/Other/mama_face").sprite, delegate (bool ok2) {

                                    });
                                }
                            });
                            yield return new WaitForSeconds(2);
                            end = true;
                            manager.currentAction = EPlayerActions.PA_None;
                        }
                        if (manager.previousStateEnum == EPlayerStates.PS_Congratulate && manager.currentStateEnum == EPlayerStates.PS_Idle)
                        {

                            ExamDAO.GetNext().Mom_appeared = 1;
                            ExamDAO.GetNext().Save();

                            UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("title_mom_monitoring"), LocaleManager.getLiteral("des_mom_monitoring_good_" + UnityEngine.Random.Range(0, 3)),
                            AssetsLoader.Instance.GetImage("Store/Other/mama_happy").sprite, delegate (bool ok) {
                                if (!Engine.Get().narrativa.CanAccessTrabajo())
                                {
                                    Engine.Get().narrativa.OnCanGoWorkEvent();
                                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("narrativa_trabajar_title"), LocaleManager.getLiteral("narrativa_trabajar"),
                                    AssetsLoader.Instance.GetImage("Store/Other/mama_happy").sprite, delegate (bool ok2) {

                                    });
                                }
                            });

                            yield return new WaitForSeconds(2);
                            end = true;
                            manager.currentAction = EPlayerActions.PA_None;
                        }
                    }
                    else if (toDo == WhatToDo.GIVE_MONITOR)
                    {
                        // With her idle and no action, and the last state not PS_GiveMonitor, the
                        // monitor punishment is removed right away; this runs on any such pass.
                        if (manager.currentStateEnum == EPlayerStates.PS_Idle && manager.currentAction == EPlayerActions.PA_None)
                        {
                            if (manager.previousStateEnum == EPlayerStates.PS_GiveMonitor)
                            {
                                // Waits 1 second after the hand-over before restoring the
                                // computers.
                                yield return new WaitForSeconds(1);
                                AfterGiveMonitor();
                            }
                            else
                            {
                                CastigDAO.RemoveCastig(CastigDAO.idCastigMonitorActive);
                            }
                        }
                    }

                    // Lets the next pass issue a new opening interaction when the last one ended
                    // without starting a follow-up.
                    if (manager.currentAction == EPlayerActions.PA_None && manager.currentStateEnum == EPlayerStates.PS_Idle)
                    {
                        _once = false;
                    }
                }

                if (end)
                {
                    // The exit order walks to the first TDoor in tObjects, with avoidance off so
                    // nothing blocks her.
                    OrderQueue order = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TDoor));
                    order.wantedState = EPlayerStates.PS_ExitHouse;
                    manager.currentOrderQueue = order;
                    manager.currentAction = EPlayerActions.PA_ExitHouse;
                    manager.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

                    // The coroutine parks here for good; after end, this AI makes no further
                    // decisions.
                    while (true)
                    {
                        yield return null;
                    }
                }
            }
            yield return null;

        }
    }
    private void ShowAfterMomPopupAndEnd()
    {
        // The face depends on the raw mark: above 6 is happy, below 5 is angry, and 5 to 6
        // inclusive is neutral. For example, 6 shows neutral and 6.5 shows happy.
        string face = "mama_neutral";
        if (exam.Mark > 6)
            face = "mama_happy";
        else if (exam.Mark < 5)
            face = "mama_face";

        // The message key uses the rounded mark, while the face above uses the unrounded one.
        UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("_exam_consec_title"), LocaleManager.getLiteral("_exam_consec_mark_" + Mathf.RoundToInt(exam.Mark)),
        AssetsLoader.Instance.GetImage("Store/Other/" + face).sprite,
        delegate (bool ok) { });

        end = true;
        manager.currentAction = EPlayerActions.PA_None;
        // Records on the exam that the after-exam visit happened, then applies punishments or
        // rewards from nextExamMark.
        exam.Mom_appeared_after = 1;
        exam.Save();
        AddCastigs();
        // Takes the player out of whatever interaction state they are in.
        Game.instance.player[0].ChangeState(EPlayerStates.PS_Idle);
    }

    private void AfterGiveMonitor()
    {
        if (manager.monitorToGive != null)
        {
            TMonitor monitor = manager.monitorToGive.GetComponent<TMonitor>();
            // Writes 0 for this monitor's id and group, the opposite of the 1 that AddCastigs
            // writes.
            TechnologyDAO.SetHasMom(0, monitor.id, monitor.GetGroup());
        }
        List<TObject> list = Game.instance.tObjects.FindAll(to => to is TComputer);
        // The FindAll predicate keeps only TComputer, so the cast in foreach cannot fail.
        foreach (TComputer tComputer in list)
        {
            if (tComputer != null)
            {
                tComputer.recoverSmokeState();
            }
        }
        // Lifts the monitor punishment, ends the visit and takes the player out of the PS_Paga
        // state that GiveMonitor set.
        CastigDAO.RemoveCastig(CastigDAO.idCastigMonitorActive);
        end = true;
        manager.currentAction = EPlayerActions.PA_None;
        Game.instance.player[0].ChangeState(EPlayerStates.PS_Idle);
    }

    private void AfterCongratulate()
    {
        ShowAfterMomPopupAndEnd();
    }

    private void AfterBronca()
    {
        // StartConsequence only scolds at 4 or below, so after an exam this path steals the PC; a
        // mark of 5 reaching here would also steal.
        if (nextExamMark <= 5)
        {
            // The player's orders are dropped and their state set before the mother starts walking
            // to the computer.
            Game.instance.player[0].CancelAllOrders();
            Game.instance.player[0].ChangeState(EPlayerStates.PS_Paga);
            RobarPC();
        }
        else
        {
            ShowAfterMomPopupAndEnd();
        }
    }

    private void AddCastigs()
    {
        // Thresholds on the rounded mark: 4 or below gives castig 1 for two days plus the computer
        // changes, 5 to 7 gives 25 money, and 8 or more gives 50.
        if (nextExamMark <= 4)
        {
            // The end is current_day plus 2, for example day 10 gives 12.
            CastigDAO.AddCastig(1, Engine.Get().current_day + 2f);

            List<TObject> list = Game.instance.tObjects.FindAll(to => to is TComputer);
            foreach (TComputer tComputer in list)
            {
                // Every computer in tObjects has its smoke stopped; AfterGiveMonitor restores it.
                tComputer.forceStopSmoke();
            }

            if (monitorToSteal != null)
            {
                // Writes 1 for monitorToSteal, only if that field is set.
                TechnologyDAO.SetHasMom(1, monitorToSteal.id, monitorToSteal.GetGroup());
            }
        }
        else if (nextExamMark <= 7)
        {
            Game.instance.GetEngine().AddMoney(25);
        }
        else
        {
            Game.instance.GetEngine().AddMoney(50);
        }
    }

    private void StartConsequence()
    {
        // For example, 4 leads to Bronca and 5 to Congratulations.
        if (nextExamMark <= 4)
            Bronca();
        else
            Congratulations();
    }
    private void GiveMonitor()
    {

        // The player is put into PS_Paga while she walks to the first TComputer to hand over the
        // monitor.
        Game.instance.player[0].ChangeState(EPlayerStates.PS_Paga);
        OrderQueue order = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TComputer));
        manager.currentOrderQueue = order;
        // manager.targetPlayer takes whatever target the order carries.
        manager.targetPlayer = order.targetPlayer;
        manager.currentOrderQueue.wantedState = EPlayerStates.PS_GiveMonitor;
        manager.currentAction = EPlayerActions.PA_GiveMonitor;
    }

    private void RobarPC()
    {
        // Targets the first TComputer in tObjects; the StealPC ending is picked up by the
        // AFTER_EXAM checks in cUpdate.
        OrderQueue order = new OrderQueue(EOrderActions.OA_None, manager, Game.instance.tObjects.Find(o => o is TComputer));
        manager.currentOrderQueue = order;
        manager.targetPlayer = order.targetPlayer;
        manager.currentOrderQueue.wantedState = EPlayerStates.PS_StealPC;
        manager.currentAction = EPlayerActions.PA_StealPC;
        manager.chrMoveto.GetAgent().obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        Game.instance.player[0].CancelAllOrders();
    }

    private void Bronca()
    {
        // Same pattern as Present and Congratulations: the order is built around the player and
        // their TPlayer child, then set on the mother with one of the interaction actions.
        OrderQueue order = new OrderQueue(EOrderActions.OA_None, Game.instance.player[0], Game.instance.player[0].GetComponentInChildren<TPlayer>());
        manager.currentOrderQueue = order;
        manager.targetPlayer = order.targetPlayer;
        manager.currentOrderQueue.wantedState = EPlayerStates.PS_Bronca;
        manager.currentAction = EPlayerActions.PA_Bronca_Interaction;
    }

    private void Present()
    {
        OrderQueue order = new OrderQueue(EOrderActions.OA_None, Game.instance.player[0], Game.instance.player[0].GetComponentInChildren<TPlayer>());
        manager.currentOrderQueue = order;
        manager.targetPlayer = order.targetPlayer;
        manager.currentOrderQueue.wantedState = EPlayerStates.PS_Present;
        manager.currentAction = EPlayerActions.PA_Present_Interaction;
    }

    private void Congratulations()
    {
        OrderQueue order = new OrderQueue(EOrderActions.OA_None, Game.instance.player[0], Game.instance.player[0].GetComponentInChildren<TPlayer>());
        manager.currentOrderQueue = order;
        manager.targetPlayer = order.targetPlayer;
        manager.currentOrderQueue.wantedState = EPlayerStates.PS_Congratulate;
        manager.currentAction = EPlayerActions.PA_Congratulate_Interaction;
    }

    private void Paga()
    {
        // While castig 7 is active, no money is given and the visit ends at once.
        if (CastigDAO.GetIsCastigActive(7))
        {
            end = true;
            manager.currentAction = EPlayerActions.PA_None;

            return;
        }
        OrderQueue order = new OrderQueue(EOrderActions.OA_None, Game.instance.player[0], Game.instance.player[0].GetComponentInChildren<TPlayer>());
        manager.currentOrderQueue = order;
        manager.targetPlayer = order.targetPlayer;
        manager.currentOrderQueue.wantedState = EPlayerStates.PS_Paga;
        manager.currentAction = EPlayerActions.PA_Paga_Interaction;
        // The amount is cast to int before it is added, so any fraction is dropped.
        Game.instance.GetEngine().AddMoney((int)WeeklyExpenses.payToShowPopup);
        if (!Engine.Get().tutorial.istutorialActive)
        {
            // Face thresholds: above 50 is happy, between 0 and 50 (both excluded) is angry, and
            // exactly 50 or 0 and below is neutral. For example, 20 shows mama_face and 50 shows
            // neutral.
            string face = "mama_neutral";
            if (WeeklyExpenses.payToShowPopup > 50)
                face = "mama_happy";
            else if (WeeklyExpenses.payToShowPopup < 50 && WeeklyExpenses.payToShowPopup > 0)
                face = "mama_face";

            // The popup title is the formatted amount; the popup is skipped entirely during the
            // tutorial.
            UIController.instance.ShowGenericPopupHomo(LocaleManager.formatMoney(WeeklyExpenses.payToShowPopup, 0), LocaleManager.getLiteral("_noti_paga_description"),
                AssetsLoader.Instance.GetImage("Store/Other/" + face).sprite, null);
        }
    }
}
