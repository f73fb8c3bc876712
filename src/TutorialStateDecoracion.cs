/*
 * Introduces store decorations: a popup, a tooltip to open the store and select a decoration, and
 * a closing popup. It outlines the computer and moves the camera to it.
 */
using UnityEngine;

public class TutorialStateDecoracion : TutorialState
{
	public override void Init()
	{
		base.Init();
		TutorialPopup tutorialPopup = new TutorialPopup(1, _literal: "tutorial_introduction_store_decoration", _callback: NextStep);
		steps.Add(tutorialPopup);
		// Both objectives must be completed before NextStep runs.
		TutorialTooltip tutorialTooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.AbreTienda, "tutorial_task_store_deco_001", 10f, "tutorial_reminder_store_icon" + sufix));
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.DecoracionSelecionar, "tutorial_task_store_deco_002", 10f, "tutorial_reminder_store_deco" + sufix));
		tutorialTooltip.AddTitle("tutorial_task_title_store");
		steps.Add(tutorialTooltip);
		// This popup has id 2, so Activate passes 1 to InitObjectives.
		tutorialPopup = new TutorialPopup(2, _literal: "tutorial_end_store_deco", _callback: NextStep);
		steps.Add(tutorialPopup);
		NextStep();
		// Requires a TComputer among the scene objects.
		TComputer tComputer = (TComputer)Game.instance.tObjects.Find((TObject item) => item is TComputer);
		OutlineObject component = tComputer.GetComponent<OutlineObject>();
		component.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(tComputer.trStart.position, 75f, false, 0.5f, 0.7f);
	}
}
