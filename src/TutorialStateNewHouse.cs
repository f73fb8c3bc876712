/*
 * Queues a houses tooltip with one AbreHouse objective, then an information popup, and starts the
 * sequence. It then outlines the door and moves the main camera toward the door's trStart position
 * with the same arguments the study and work tutorials use.
 */
using UnityEngine;

public class TutorialStateNewHouse : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialTooltip tooltip = new TutorialTooltip(2, "tutorial_task_houses", 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.AbreHouse, "tutorial_task_houses", 10.0f, "tutorial_reminder_houses" + sufix));
		tooltip.AddTitle("tutorial_task_title_houses");
		steps.Add(tooltip);

		TutorialPopup popup = new TutorialPopup(1, "tutorial_information_houses_001", NextStep, 0.0f);
		steps.Add(popup);

		NextStep();

		//Highlight behavior
		TDoor door = (TDoor) Game.instance.tObjects.Find(item => item is TDoor);
		OutlineObject outline = door.GetComponent<OutlineObject>();
		outline.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(door.trStart.position, -90.0f, false, 0.5f, 0.7f);
	}
}
