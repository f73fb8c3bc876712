/*
 * Builds the circular action menu for a door from tutorial, narrative, channel and house state,
 * then runs the chosen action when an entry is picked. Each entry carries a numeric id that the
 * click callback matches: most ids enqueue an order on the first player, while others open a popup
 * or a confirm dialog. Tutorial gating recurs throughout: an entry appears when no tutorial is
 * running, or, while one is running, only if its own objective is active. IAmInTheRightHouse
 * compares the loaded house scene with the current house index, and that result chooses between
 * the house-info and move-house entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class TDoor : TActionObject
{
    [Header("Door")]
    public Transform trEndPosition;
    public Transform trStartOuter;

    public override void Start()
    {
        base.Start();

        literalName = LocaleManager.getLiteral("door");
    }

    public override void ClickedObject(UnityEngine.Vector3 world)
    {
        // Clicks are dropped before the base handler runs when the selected youtuber cannot
        // interact; canDoClick is read only after base.ClickedObject has run.
        if (!Engine.Get().IsSelectedYoutuberInteractable())
            return;

        base.ClickedObject(world);

        if (!canDoClick)
            return;
        // The study perk scales the study action; for example, a perk powerup of 0.2 gives a
        // factor of 1.2.
        float powerup = 1 + Engine.Get().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.StudyTime);

        List<UICircularMenu.MenuData> items = new List<UICircularMenu.MenuData>();

        // Study (id 0) also needs house index 0.
        if (!Engine.Get().tutorial.istutorialActive || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Estudiar))
            if (Engine.Get().current_house == 0)
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Study"), 0, true));

        // Job (id 1) also needs narrative access to work.
        if (Engine.Get().narrativa.CanAccessTrabajo())
            if (!Engine.Get().tutorial.istutorialActive || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.Trabajar))
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Job"), 1, true));

        // Exam (id 2) is never offered during a tutorial and needs house 0 plus the first player's
        // canGoToExam flag.
        if (!Engine.Get().tutorial.istutorialActive && Engine.Get().current_house == 0 && Game.instance.player[0].canGoToExam)
            items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_go_exam"), 2, true));

        // The else pairs with the innermost if: when the loaded scene fits the current house the
        // door offers house info (id 5), otherwise moving house (id 8).
        if (!Engine.Get().tutorial.istutorialActive || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.AbreHouse))
            if (Engine.Get().narrativa.CanAccessChangeHouse(0))
                if (IAmInTheRightHouse())
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_info_house_title"), 5));
                else
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_mudanza"), 8));

        // This single gate covers the eat, concert and restaurant entries, so while a tutorial
        // runs they appear only under one of the three listed objectives.
        if (!Engine.Get().tutorial.istutorialActive || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.ComePuerta1) || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.CrearConciertoSiguiente)
            || Engine.Get().tutorial.IsActiveObjective(TutorialState.EObjective.CrearConciertoFin))
        {
            if (Engine.Get().current_house == 0)
                items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("OA_Eat"), 4));
            // Concert (id 6) needs a Music channel, CanCreateConcert, and either a current house
            // index above 1 or presentations unlocked.
            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
            {
                if (ConcertDAO.CanCreateConcert())
                {
                    if (Engine.Get().current_house > 1 || Engine.Get().narrativa.CanAccessPresentations())//Neccesary to see the Studio house on Concert or Desafio create
                        items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("_door_create_concert"), 6));
                }
            }

            // Restaurant (id 7) shows either during the CrearRestaurante post-tutorial step, or on
            // a cooking channel that can create a challenge and has a house index above 1 or
            // presentations unlocked; each narrative pair hides it while step 32 is done but 33 is
            // not, and likewise for 35 and 36.
            if ((Engine.Get().tutorial.istutorialActive && Engine.Get().tutorial.actualPostTutorialKey == TutorialManager.PostTutorial.CrearRestaurante) || (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina &&
                DesafioDAO.CanCreateDesafio() && (Engine.Get().current_house > 1 || Engine.Get().narrativa.CanAccessPresentations()) && //Neccesary to see the Studio house on Concert or Desafio create
                (!Engine.Get().narrativa.IsPasoCompleted(32) || Engine.Get().narrativa.IsPasoCompleted(33)) &&
                (!Engine.Get().narrativa.IsPasoCompleted(35) || Engine.Get().narrativa.IsPasoCompleted(36))))
                    items.Add(new UICircularMenu.MenuData(LocaleManager.getLiteral("cook_minigame_create_restaurant"), 7));
        }

        // Door reference passed to the move-house order from inside the nested confirm callback.
        TDoor meTdoor = this;
        // With no entries no menu is spawned, so the click has no visible effect.
        if (items.Count > 0)
            UISpawner.CreateMenu(world, items.ToArray(), delegate (int index)
            {
                // The clicked state is cleared before any action, including for ids that match no
                // branch.
                NotClickedObject();
                if (index == 0)
                {
                    OrderQueue order = new OrderQueue(EOrderActions.OA_Job, Game.instance.player[0], this);
                    order.jobData = new OrderQueue.JobData();
                    // Remaining time is 5 × powerup / 24; with powerup 1.2 that is 6 / 24 = 0.25,
                    // and inside a tutorial it is cut to a fifth, 0.05.
                    order.jobData.remaining = (5f * powerup) / 24;
                    if (Engine.Get().tutorial.istutorialActive)
                        order.jobData.remaining /= 5;                       
                    // Study runs as a job order whose work entry is named OA_Study; its fourth
                    // argument repeats 5 × powerup.
                    order.jobData.work = new WorkData.Work("OA_Study", +0, -50, 5f * powerup, 0, null);
                    Game.instance.player[0].EnqueueAction(order);

                    // The tutorial objective completes as soon as the order is queued, not when
                    // the order finishes.
                    Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Estudiar);
                    OutlineObject outline = GetComponent<OutlineObject>();
                    outline.DisableTutorialOutline();
                }
                else if (index == 1)
                {
                    // Job choice happens in the Work popup rather than by queuing an order here.
                    ShowJobs();
                    Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.Trabajar);
                    OutlineObject outline = GetComponent<OutlineObject>();
                    outline.DisableTutorialOutline();
                }
                else if (index == 2)
                {
                    OrderQueue orderExam = new OrderQueue(EOrderActions.OA_GoExam, Game.instance.player[0], this);
                    Game.instance.player[0].EnqueueAction(orderExam);
                }
                else if (index == 4)
                {
                    Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.ComePuerta1);
                    // Eating also cancels the ComerInicio post-tutorial step before the eat order
                    // is queued.
                    Engine.Get().tutorial.CancelPostTutorial(TutorialManager.PostTutorial.ComerInicio);
                    Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Eat, Game.instance.player[0], this));
                }
                else if (index == 5)
                {
                    UIController.instance.ShowScreen(UIController.EPopup.InfoHouse);

                    // The home frame highlight may be absent, so it is hidden only when set.
                    if (UIController.instance.tutorial.marcoHome != null)
                        UIController.instance.tutorial.marcoHome.SetActive(false);

                    Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.AbreHouse);
                    OutlineObject outline = GetComponent<OutlineObject>();
                    outline.DisableTutorialOutline();
                }
                else if (index == 6)
                {
                    // The concert and restaurant popups complete ComePuerta1 through their
                    // callbacks rather than immediately.
                    UIController.instance.ShowScreen(UIController.EPopup.Concert, delegate ()
                    {
                        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.ComePuerta1);
                    });
                    OutlineObject outline = GetComponent<OutlineObject>();
                    outline.DisableTutorialOutline();
                }
                else if (index == 7)
                {
                    UIController.instance.ShowScreen(UIController.EPopup.DesafioCocina, delegate ()
                    {
                        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.ComePuerta1);
                    });
                    OutlineObject outline = GetComponent<OutlineObject>();
                    outline.DisableTutorialOutline();
                }
                else if (index == 8)
                {
                    // Entrar en el modo arrastrar Casa
                    UIController.instance.ShowConfirmPopup(LocaleManager.getLiteral("_confirm_move_house"), LocaleManager.getLiteral("_button_confirm"), LocaleManager.getLiteral("_button_cancel"),
                        delegate (bool ok)
                        {
                            // Cancelling the dialog changes nothing; confirming queues the move
                            // order and raises the static changeHouse flag on UIInfoHouse.
                            if (ok)
                            {
                                Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Move, Game.instance.player[0], meTdoor));
                                UIInfoHouse.changeHouse = true;
                            }
                        });
                }
            }, this);
    }

    void ShowJobs()
    {
        // The door is stored in a static field before the Work popup opens, so the value is
        // already in place when the screen is shown.
        UIWork.lastSelectedDoor = this;
        UIController.instance.ShowScreen(UIController.EPopup.Work);
    }

    /// <summary>
    /// Outside any house scene the answer is always true; in scene CasaN it is false once the
    /// current house index exceeds N − 1. Example: Casa2 with index 1 gives true, and with index 2
    /// gives false. House scenes other than Casa1 to Casa5 fall through to true.
    /// </summary>
    public bool IAmInTheRightHouse()
    {
        if (!Loader.IsInHouse())
            return true;

        if (Loader.ActualScene == Loader.Escenario.Casa1 &&
            Engine.Get().current_house > 0)
            return false;
        if (Loader.ActualScene == Loader.Escenario.Casa2 &&
            Engine.Get().current_house > 1)
            return false;
        if (Loader.ActualScene == Loader.Escenario.Casa3 &&
           Engine.Get().current_house > 2)
            return false;
        if (Loader.ActualScene == Loader.Escenario.Casa4 &&
           Engine.Get().current_house > 3)
            return false;
        if (Loader.ActualScene == Loader.Escenario.Casa5 &&
           Engine.Get().current_house > 4)
            return false;
        return true;
    }
}
