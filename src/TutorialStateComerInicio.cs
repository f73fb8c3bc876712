/*
 * Teaches eating at the door: an intro popup, a tooltip for the first door objective, and a
 * follow-up step for the second. It then outlines the door and moves the camera to it.
 */
using UnityEngine;

public class TutorialStateComerInicio : TutorialState
{
	public override void Init()
	{
		base.Init();
		TutorialPopup tutorialPopup = new TutorialPopup(1, _literal: "tutorial_introduction_stats_eat_door", _callback: NextStep);
		steps.Add(tutorialPopup);
		TutorialTooltip tutorialTooltip = new TutorialTooltip(2, "tutorial_task_eat_door", 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.ComePuerta1, string.Empty, 10f, "tutorial_reminder_eat_door_001" + sufix));
		tutorialTooltip.AddTitle("tutorial_task_title_stats_eat_door");
		steps.Add(tutorialTooltip);
		// The second door step has a longer 40 second hint delay and no hint key.
		tutorialTooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.ComePuerta2, string.Empty, 40f, string.Empty));
		steps.Add(tutorialTooltip);
		NextStep();
		// Requires a TDoor among the scene objects.
		TDoor tDoor = (TDoor)Game.instance.tObjects.Find((TObject item) => item is TDoor);
		OutlineObject component = tDoor.GetComponent<OutlineObject>();
		component.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(tDoor.trStart.position, -90f, false, 0.5f, 0.7f);
	}
}
