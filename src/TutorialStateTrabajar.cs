/*
 * Queues a works tooltip with one Trabajar objective and a closing popup, and starts the sequence
 * with NextStep. It then outlines the door and moves the main camera toward the door's trStart
 * position.
 */
using UnityEngine;

public class TutorialStateTrabajar : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialTooltip tooltip = new TutorialTooltip(2, "tutorial_task_works", 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.Trabajar, "tutorial_reminder_works" + sufix, 10, "tutorial_reminder_study" + sufix));
		tooltip.AddTitle("tutorial_task_title_works");
		steps.Add(tooltip);

		// The closing popup passes 2 as its first argument, as the study tutorial's final popup
		// does.
		TutorialPopup popup = new TutorialPopup(2, "tutorial_end_works", NextStep, 0.0f);
		steps.Add(popup);

		NextStep();

		//Highlight behavior
		TDoor door = (TDoor) Game.instance.tObjects.Find(item => item is TDoor);
		OutlineObject outline = door.GetComponent<OutlineObject>();
		outline.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(door.trStart.position, -90.0f, false, 0.5f, 0.7f);
	}
}
