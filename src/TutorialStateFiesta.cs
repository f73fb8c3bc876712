/*
 * Queues the party tutorial: two popups, a store tooltip with two objectives and a closing popup,
 * each advancing through NextStep, and starts it with one NextStep call.
 */
using UnityEngine;

public class TutorialStateFiesta : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialPopup popup = new TutorialPopup(1, "tutorial_events_party_available", NextStep, 0.0f);
		steps.Add(popup);

		popup = new TutorialPopup(1, "tutorial_introduction_events_party_003", NextStep, 0.0f);
		steps.Add(popup);

		// The store tooltip has no text of its own; each objective carries its own task and
		// reminder strings, and both reminders get sufix appended.
		TutorialTooltip tooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.AbreTienda, "tutorial_task_events_party_006", 10.0f, "tutorial_reminder_store_icon" + sufix));
		tooltip.AddObjective(new TutorialObjective(EObjective.RopaSelecionar, "tutorial_task_events_party_007", 10.0f, "tutorial_reminder_store_ropa" + sufix));
		tooltip.AddTitle("tutorial_task_title_store");
		steps.Add(tooltip);

		popup = new TutorialPopup(1, "tutorial_end_events_party", NextStep, 0.0f);
		steps.Add(popup);

		NextStep();
	}
}
