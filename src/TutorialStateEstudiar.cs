/*
 * Builds a study tutorial of four steps: a popup, two objective tooltips and a closing popup, each
 * given NextStep as its callback. It starts the sequence with one NextStep call, then outlines the
 * door and moves the main camera toward the door's trStart position.
 */
using UnityEngine;

public class TutorialStateEstudiar : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialPopup popup = new TutorialPopup(1, "tutorial_introduction_events_study_001", NextStep, 0.0f);
		steps.Add(popup);

		TutorialTooltip tooltip = new TutorialTooltip(2, "tutorial_task_information_study", 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.Estudiar, string.Empty, 10.0f, "tutorial_reminder_study" + sufix));
		tooltip.AddTitle("tutorial_task_title_study");
		steps.Add(tooltip);

		// This second tooltip has no text or title and only tracks the Estudiar2 objective, with
		// 40.0f where the first one passes 10.0f.
		tooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.Estudiar2, string.Empty, 40.0f, string.Empty));
		steps.Add(tooltip);

		popup = new TutorialPopup(2, "tutorial_introduction_events_study_002", NextStep, 0.0f);
		steps.Add(popup);


		NextStep();

		//Highlight behavior
		TDoor door = (TDoor) Game.instance.tObjects.Find(item => item is TDoor);
		OutlineObject outline = door.GetComponent<OutlineObject>();
		outline.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(door.trStart.position, -90.0f, false, 0.5f, 0.7f);

	}
}
