/*
 * Mirrors the concert tutorial for a restaurant: a door task, a popup, two creation steps and a
 * closing popup, followed by outlining the door and moving the camera.
 */
using UnityEngine;

public class TutorialStateCrearRestaurante : TutorialState
{
	public override void Init()
	{
		base.Init();
		// Unlike the concert flow, the first literal is passed as a key, not as pre-localized
		// text.
		TutorialTooltip tutorialTooltip = new TutorialTooltip(2, "narrativa_cocinar_restaurante_1", 1, NextStep);
		// The door objective is shared with the concert and eating tutorials.
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.ComePuerta1, string.Empty, 10f, "narrativa_cocinar_restaurante_reminder_1" + sufix));
		tutorialTooltip.AddTitle("narrativa_cocinar_restaurante_titulo_1");
		steps.Add(tutorialTooltip);
		TutorialPopup tutorialPopup = new TutorialPopup(1, _literal: "narrativa_cocinar_restaurante_2_1", _callback: NextStep);
		steps.Add(tutorialPopup);
		tutorialTooltip = new TutorialTooltip(2, "narrativa_cocinar_restaurante_2_2", 1, NextStep);
		// Reuses the concert objective ids, so the same CrearConciertoSiguiente and
		// CrearConciertoFin reports advance these steps.
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.CrearConciertoSiguiente, string.Empty, 10f, "narrativa_cocinar_restaurante_reminder_2_2" + sufix));
		tutorialTooltip.AddTitle("narrativa_cocinar_restaurante_titulo_1");
		steps.Add(tutorialTooltip);
		tutorialTooltip = new TutorialTooltip(2, "narrativa_cocinar_restaurante_3", 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.CrearConciertoFin, string.Empty, 10f, "narrativa_cocinar_restaurante_reminder_3" + sufix));
		tutorialTooltip.AddTitle("narrativa_cocinar_restaurante_titulo_1");
		steps.Add(tutorialTooltip);
		tutorialPopup = new TutorialPopup(1, _literal: "narrativa_cocinar_restaurante_4", _callback: NextStep);
		steps.Add(tutorialPopup);
		// The first step is a tooltip, so activation waits ten Update calls; the camera move runs
		// now.
		NextStep();
		TDoor tDoor = (TDoor)Game.instance.tObjects.Find((TObject item) => item is TDoor);
		OutlineObject component = tDoor.GetComponent<OutlineObject>();
		component.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(tDoor.trStart.position, -170f, false, 0.5f, 0.7f);
	}
}
