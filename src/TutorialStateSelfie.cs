/*
 * Queues the selfie tutorial: an intro popup, an AbreSelfie tooltip, a bare tooltip for
 * CierraSelfie, then an information popup and a closing popup. It starts the sequence with
 * NextStep.
 */
using UnityEngine;

public class TutorialStateSelfie : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialPopup popup = new TutorialPopup(1, "tutorial_introduction_social_selfie", NextStep, 0.0f);
		steps.Add(popup);

		TutorialTooltip tooltip = new TutorialTooltip(2, "tutorial_task_social_selfie_001", 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.AbreSelfie, "tutorial_task_social_selfie_001", 10.0f, "tutorial_reminder_selfie_wall_001" + sufix));
		tooltip.AddTitle("tutorial_task_title_social_selfie");
		steps.Add(tooltip);

		tooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.CierraSelfie, string.Empty, 10.0f, string.Empty));
		steps.Add(tooltip);

		// This is the only popup here given 0.5f as its last argument instead of 0.0f.
		popup = new TutorialPopup(1, "tutorial_information_social_selfie", NextStep, 0.5f);
		steps.Add(popup);

		popup = new TutorialPopup(1, "tutorial_end_social_selfie", NextStep, 0.0f);
		steps.Add(popup);

		NextStep();
	}
}
