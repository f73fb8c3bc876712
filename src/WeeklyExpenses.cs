/*
 * Handles weekly and monthly game events on each update and returns the money charged in that
 * call. A change of week can make the mother monitor study when an exam is pending, and resets
 * that exam's weekly study counters and the work hours. A change of calendar month charges rent
 * plus collaborator salaries and notifies the player. It also tracks unpaid months: the first
 * brings a warning, a second shows game over, and a paid month clears the count.
 */
using UnityEngine;
using System;

public class WeeklyExpenses
{

    /// <summary>
    /// Week and month seen by the last update. A month of -1 means unknown, so Update seeds it with
    /// the first month it sees and no charge happens on that first call.
    /// </summary>
    public int last_week = -1;
    public int last_month = -1;

    /// <summary>
    /// Makes the late-month low-money reminder appear at most once per instance.
    /// </summary>
    public bool advised_low_money;
    public static float payToShowPopup;
    
    static UIGenericPopup.delegate_Result egr;
    static UIGenericPopup.delegate_Result egs;

    public WeeklyExpenses()
    {
        last_week = 0;
        last_month = -1;
        advised_low_money=false;
    }

    /// <summary>
    /// Actualiza los mensajes, pagos y exámenes semanales.
    /// </summary>
    /// <param name="current_day">Current day</param>
    /// <param name="current_house">Current house</param>
    public float Update(float current_day, int current_house)
    {
        DateTime dtime = LocaleManager.getDateTime(current_day);
        if (last_month == -1)
            last_month = dtime.Month;

        float costs = 0;

        // Weeks are (day+1)/7 with integer division, so days 0 to 5 are week 0 and day 6 starts
        // week 1.
        int this_week = ((int)current_day + 1) / 7;
        int this_month = dtime.Month;

        if (this_week != last_week)
        {
            last_week = this_week;

            // Apper mom
            if (Loader.ActualScene == Loader.Escenario.Casa1)
            {
                // Runs only in the first house scene, when an exam is pending and the youtuber is
                // not waiting for the PC. The mother gets the week's study hours before they are
                // reset and saved.
                if (ExamDAO.GetNext() != null && Engine.Get().youtuber.action != YoutuberController.YoutuberAction.WaitingForPC)
                {
                    AI_Mom.numHoursStudy = ExamDAO.GetNext().Hours_study_week;
                    Game.instance.GetEngine().unexpectedIntruders.MakeMomAppearence(AI_Mom.WhatToDo.MONITORING);
                    ExamDAO.GetNext().Hours_study_week = 0;
                    ExamDAO.GetNext().Times_study_week = 0;
                    Game.instance.GetEngine().numHoursWork = 0;
                    ExamDAO.GetNext().Save();
                }
            }
        }
        if (this_month != last_month)
        {
            Debug.Log("Pagargastos mensuales!!!!");
		    costs += GetMonthlyExpenses();

            // The expense notification appears only when current_house is above 0.
            if (current_house > 0)
            {
                UINotification.Data n = new UINotification.Data(UINotification.EType.MONEY);
                n.des = LocaleManager.getLiteral("_expenses","money",LocaleManager.formatMoney(costs));
                n.resting = 0;
                UIController.instance.uiNotificationsManager.EnqueueNotification(n);
            }
            
            // Each month that costs exceed the money raises Unpayed. Once it reaches 2 or more,
            // the game-over screen and analytics fire.
            if (costs > Engine.Get().Money)
            {
                ++Engine.Get().savegameData.Unpayed;
                Engine.Get().savegameData.Save();

                if (Engine.Get().savegameData.Unpayed == 1) // 1st month
                {
                    UIController.instance.ShowGenericPopupRival(
                        LocaleManager.getLiteral("title_game_over_aviso"),
                        LocaleManager.getLiteral("game_over_aviso"), Narrativa.GetOldMeController(), delegate(bool ok)
                        {
                        });

                    Logros.Unlock(Logros.LogroID.ACH_MOROSO);
                }
                else if (Engine.Get().savegameData.Unpayed >= 2) // 2st month
                {
                    UIController.instance.ShowGameOver();
                    AnalyticsTracker.TrackEvent("Game", "GameOver", "Channel_" + Engine.GetChannelType().ToString(), 1);
                    AnalyticsTracker.TrackEvent("Game", "GameOver", "Time_" + Engine.GetChannelType().ToString(), (long)Engine.Get().current_day);
                    AnalyticsTracker.TrackEvent("Game", "GameOver", "House_" + Engine.GetChannelType().ToString(), (long)Engine.Get().current_house);
                }
            }
            else
            {                
                if (Engine.Get().savegameData.Unpayed != 0)
                {
                    Engine.Get().savegameData.Unpayed = 0;
                    Engine.Get().savegameData.Save();
                }
            }

            last_month = this_month;
        }

        if (!advised_low_money)
        {
            // The reminder needs this call's costs to exceed the money, a first unpaid month, and
            // a day from 22 to 24.
            if (costs > Engine.Get().Money)
            {
                int nday = dtime.Day;

                if (Engine.Get().savegameData.Unpayed == 1 && nday > 21 && nday < 25)
                {
                    UIController.instance.ShowGenericPopupRival(
                        LocaleManager.getLiteral("title_game_over_aviso"),
                        LocaleManager.getLiteral("game_over_aviso_1semana"), Narrativa.GetOldMeController(), delegate(bool ok)
                        {
                        });

                    advised_low_money = true;
                }
            }
        }
        
        return costs;
    }

    void AddMomPay()
    {
    }

    /// <summary>
    /// Rent is read from HouseData.alquiler by house index for houses above 0, and every
    /// collaborator's salary is added on top.
    /// </summary>
    public float GetMonthlyExpenses()
    {
        float costs = 0;

        // Rent
        int house = Game.instance.GetEngine().current_house;
        if (house > 0)
            costs += HouseData.alquiler[house];

        foreach (YoutuberController collaborator in Engine.Get().collaborators.Get())
            costs += Engine.Get().collaborators.GetCollaboratorSalary(collaborator.GetID());

        return costs;
    }
}
