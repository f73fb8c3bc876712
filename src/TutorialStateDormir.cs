/*
 * Teaches sleeping: a titled stats popup, a tooltip for the Dormir objective, and a follow-up step
 * for Dormir2. It outlines the bed, moves the camera to it and shows the stats frame.
 */
using UnityEngine;

public class TutorialStateDormir : TutorialState
{
    public override void Init()
	{
		base.Init();
		TutorialPopup tutorialPopup = new TutorialPopup(1, _literal: "tutorial_introduction_stats", _callback: NextStep);
		// The popup title reuses the sleep task title key.
		tutorialPopup.AddTitle("tutorial_task_title_sleep");
		steps.Add(tutorialPopup);
		TutorialTooltip tutorialTooltip = new TutorialTooltip(2, "tutorial_task_sleep", 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.Dormir, string.Empty, 10f, "tutorial_reminder_sleep" + sufix));
		tutorialTooltip.AddTitle("tutorial_task_title_sleep");
		steps.Add(tutorialTooltip);
		tutorialTooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		// A 40 second hint delay with an empty hint key.
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.Dormir2, string.Empty, 40f, string.Empty));
		steps.Add(tutorialTooltip);
		NextStep();
		TBed tBed = (TBed)Game.instance.tObjects.Find((TObject item) => item is TBed);
		OutlineObject component = tBed.GetComponent<OutlineObject>();
		component.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(tBed.trStart.position, 5f, false, 0.5f, 0.7f);
		// Shows the stats frame after the camera move is started.
		UIController.instance.tutorial.marcoStats.SetActive(value: true);
	}
}
