/*
 * Opens the tutorial with a welcome popup and a controls tooltip holding four objectives for
 * character movement, camera pan, camera rotation and zoom. The popup's callback turns on camera
 * movement and clicking before it advances, so that call is made only once the popup completes.
 * After NextStep starts the sequence, the youtuber gets Eat(100) and Sleep(100).
 */
using UnityEngine;

public class TutorialStateMove : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialPopup popup = new TutorialPopup(1, "tutorial_bienvenida", ActivateCameraAndNext, 0.0f);
		steps.Add(popup);

		TutorialTooltip tooltip = new TutorialTooltip(1, "tutorial_information_control" + sufix, 1, NextStep);

		// InputEventManager.IsGamePadControlled picks the branch; in each, every task and reminder
		// string has sufix appended, and the objectives are added as character move, camera pan,
		// rotate, zoom.
		if (InputEventManager.IsGamePadControlled)
		{
			tooltip.AddObjective(new TutorialObjective(EObjective.MuevePersonaje, "tutorial_task_char_move" + sufix, 10.0f, "tutorial_reminder_char_move" + sufix));
			tooltip.AddObjective(new TutorialObjective(EObjective.DesplazaCamara, "tutorial_task_cam_move" + sufix, 10.0f, "tutorial_reminder_cam_move" + sufix));
			tooltip.AddObjective(new TutorialObjective(EObjective.RotaCamara, "tutorial_task_cam_rotate" + sufix, 10.0f, "tutorial_reminder_cam_rotate" + sufix));
			tooltip.AddObjective(new TutorialObjective(EObjective.HazZoom, "tutorial_task_cam_zoom" + sufix, 10.0f, "tutorial_reminder_cam_zoom" + sufix));
		}
		else
		{
			tooltip.AddObjective(new TutorialObjective(EObjective.MuevePersonaje, "tutorial_task_char_move" + sufix, 10.0f, "tutorial_reminder_char_move" + sufix));
			tooltip.AddObjective(new TutorialObjective(EObjective.DesplazaCamara, "tutorial_task_cam_move" + sufix, 10.0f, "tutorial_reminder_cam_move" + sufix));
			tooltip.AddObjective(new TutorialObjective(EObjective.RotaCamara, "tutorial_task_cam_rotate" + sufix, 10.0f, "tutorial_reminder_cam_rotate" + sufix));
			tooltip.AddObjective(new TutorialObjective(EObjective.HazZoom, "tutorial_task_cam_zoom" + sufix, 10.0f, "tutorial_reminder_cam_zoom" + sufix));
		}
		tooltip.AddTitle("tutorial_task_title_controls");
		steps.Add(tooltip);

		NextStep();

		// These calls run only after NextStep has started the sequence.
		Game.instance.GetEngine().youtuber.Eat(100);
		Game.instance.GetEngine().youtuber.Sleep(100);
	}

	/// <summary>
	/// Callback for the welcome popup: enables CameraMove's movement and clicking first, then
	/// advances to the controls tooltip.
	/// </summary>
	private void ActivateCameraAndNext()
	{
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().CanMoveAndClick(true);
		NextStep();
	}
}
