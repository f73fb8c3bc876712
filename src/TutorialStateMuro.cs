/*
 * Queues the social wall tutorial: an intro popup, a tooltip with one AbreMuro objective, an
 * information popup and a closing popup. It starts the sequence with NextStep, and every step
 * advances through NextStep.
 */
using UnityEngine;

public class TutorialStateMuro : TutorialState
{
    public override void Init()
    {
        base.Init();

        TutorialPopup popup = new TutorialPopup(1, "tutorial_introduction_social_wall", NextStep, 0.0f);
        steps.Add(popup);

        // The same string serves as both the tooltip text and the objective's task text.
        TutorialTooltip tooltip = new TutorialTooltip(2, "tutorial_task_social_wall_001", 1, NextStep);
        tooltip.AddObjective(new TutorialObjective(EObjective.AbreMuro, "tutorial_task_social_wall_001", 10.0f, "tutorial_reminder_social_wall_001" + sufix));
        tooltip.AddTitle("tutorial_task_title_social_wall");
        steps.Add(tooltip);

        popup = new TutorialPopup(1, "tutorial_information_social_wall_002", NextStep, 0.0f);
        steps.Add(popup);

        popup = new TutorialPopup(1, "tutorial_end_social_wall", NextStep, 0.0f);
        steps.Add(popup);

        NextStep();
    }
}
