/*
 * Queues the store tutorial: an intro popup, an AbreTienda tooltip, a second intro popup, a bare
 * CierraTienda tooltip and an ending popup. Unlike the other states that highlight an object, this
 * one outlines the computer and moves the camera before it calls NextStep rather than after.
 */
using UnityEngine;

public class TutorialStateTienda : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialPopup popup = new TutorialPopup(1, "tutorial_introduction_store", NextStep, 0.0f);
		steps.Add(popup);

		TutorialTooltip tooltip = new TutorialTooltip(2, "tutorial_task_store_icon", 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.AbreTienda, string.Empty, 10.0f, "tutorial_reminder_store_icon" + sufix));
		tooltip.AddTitle("tutorial_task_title_store");
		steps.Add(tooltip);

		popup = new TutorialPopup(1, "tutorial_introduction_store_2", NextStep, 0.0f);
		steps.Add(popup);

		// This tooltip carries only the CierraTienda objective, with 40.0f and no task, title or
		// reminder string.
		tooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.CierraTienda, string.Empty, 40.0f, string.Empty));
		steps.Add(tooltip);

		popup = new TutorialPopup(1, "tutorial_ending", NextStep, 0.0f);
		steps.Add(popup);

		//Highlight behavior
		TComputer computer = (TComputer) Game.instance.tObjects.Find(item => item is TComputer);
		OutlineObject outline = computer.GetComponent<OutlineObject>();
		outline.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(computer.trStart.position, 75.0f, false, 0.5f, 0.7f);

		NextStep();
	}
}
