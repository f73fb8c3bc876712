/*
 * Builds the events tutorial: an opening popup, a tooltip with three objectives, a tooltip for
 * CerraraMobil and a closing popup, then starts the sequence with NextStep. Two steps get wrapper
 * callbacks instead of plain NextStep, so the event controls are shown when the opening popup
 * completes and hidden when the three-objective tooltip completes.
 */
using UnityEngine;

public class TutorialStateEvento : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialPopup popup = new TutorialPopup(1, "tutorial_events_conversation_1", NextStep_ShowControls, 0.0f);
		steps.Add(popup);

		TutorialTooltip tooltip = new TutorialTooltip(2, string.Empty, 1, NextStep_HideControls);
		tooltip.AddObjective(new TutorialObjective(EObjective.AbrirMobil,"tutorial_events_task_1", 10.0f,"tutorial_events_shortcut_1 "));
		tooltip.AddObjective(new TutorialObjective(EObjective.CalendarioSeleccionar,"tutorial_events_task_2", 10.0f,"tutorial_events_shortcut_2"));
		tooltip.AddObjective(new TutorialObjective(EObjective.AbreEvento,"tutorial_events_task_3", 10.0f,"tutorial_events_shortcut_3"));
		tooltip.AddTitle("tutorial_events_task_title");
		steps.Add(tooltip);

		tooltip = new TutorialTooltip(2, "tutorial_events_task_4",1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.CerraraMobil, string.Empty, 10.0f, "tutorial_events_shortcut_4"));
		tooltip.AddTitle("tutorial_events_task_title");
		steps.Add(tooltip);

		popup = new TutorialPopup(1, "tutorial_events_conversation_2", NextStep, 0.0f);
		steps.Add(popup);


		NextStep();
	}

	/// <summary>
	/// Advances first and then shows the event controls; only the opening popup uses this callback.
	/// </summary>
	private void NextStep_ShowControls()
	{
		NextStep();
		UIController.instance.tutorial.ShowEventControls ();
	}

	private void NextStep_HideControls()
	{
		NextStep();
		UIController.instance.tutorial.HideEventControls ();
	}
}
