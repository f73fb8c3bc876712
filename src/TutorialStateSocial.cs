/*
 * Queues the social stats tutorial: an intro popup, a tooltip with AbrirMobil, PerfilAmigo and
 * ChatMobil objectives, a FinChat tooltip and a closing popup. The intro popup's callback advances
 * and then activates the tutorial's marcoMobil object, so that object turns on only after the
 * player moves past the intro.
 */
using UnityEngine;

public class TutorialStateSocial : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialPopup popup = new TutorialPopup(1, "tutorial_introduction_stats_social1", StartNextStepShowMarco, 0.0f);
		steps.Add(popup);

		TutorialTooltip tooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.AbrirMobil,"tutorial_task_social1_001", 10.0f, "tutorial_reminder_social1_001"));
		tooltip.AddObjective(new TutorialObjective(EObjective.PerfilAmigo,"tutorial_task_social1_002", 10.0f, "tutorial_reminder_social1_002"));
		tooltip.AddObjective(new TutorialObjective(EObjective.ChatMobil,"tutorial_task_social1_003", 10.0f, "tutorial_reminder_social1_003"));
		tooltip.AddTitle("tutorial_task_title_stats_social_1");
		steps.Add(tooltip);

		// The FinChat objective passes 40.0f and has no task or reminder string; the tooltip's own
		// text comes from the identifier given here.
		tooltip = new TutorialTooltip(2, "tutorial_information_stats_social1", 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.FinChat, string.Empty, 40.0f, string.Empty));
		steps.Add(tooltip);

		popup = new TutorialPopup (2, "tutorial_final_stats_social1", NextStep, 0.0f);
		steps.Add(popup);

		NextStep();
	}

	/// <summary>
	/// Public callback for the intro popup; NextStep runs before marcoMobil is activated.
	/// </summary>
	public void StartNextStepShowMarco()
	{
		NextStep();
		UIController.instance.tutorial.marcoMobil.SetActive (true);
	}
}
