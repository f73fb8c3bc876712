/*
 * Introduces a hired collaborator: a popup, a tooltip asking to select the collaborator and pick a
 * game, then a creativity task. After starting the first step it outlines the second player and
 * centres the camera near them.
 */
using UnityEngine;

public class TutorialStateColaborador : TutorialState
{
	public override void Init()
	{
		base.Init();
		TutorialPopup tutorialPopup = new TutorialPopup(1, _literal: "tutorial_colab_contratado_1", _callback: NextStep);
		steps.Add(tutorialPopup);
		TutorialTooltip tutorialTooltip = new TutorialTooltip(2, string.Empty, 2, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.SeleccionarColaborador, "tutorial_task_colab_contratado_1", 10f, "tutorial_reminder_colaborador_contratado_1"));
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.EscogeJuego, "tutorial_task_colab_contratado_2", 10f, "tutorial_reminder_colaborador_contratado_2"));
		tutorialTooltip.AddTitle("tutorial_task_title_colab_contratado");
		steps.Add(tutorialTooltip);
		tutorialTooltip = new TutorialTooltip(2, "tutorial_colab_contratado_2", 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.Creatividad, string.Empty, 40f, "tutorial_reminder_colaborador_contratado_3"));
		steps.Add(tutorialTooltip);
		NextStep();
		// Only runs when a second player exists; index 1 is that player.
		if (Game.instance.player.Length > 1)
		{
			PlayerStateManager player = Game.instance.player[1];
			OutlineObject[] outlines = player.outlines;
			foreach (OutlineObject outlineObject in outlines)
			{
				outlineObject.SetTutorialOutline(10f);
			}
			// Flattening and normalizing the camera forward gives a horizontal offset of 0.5
			// units; a forward of (0, -0.6, 0.8) becomes (0, 0, 1), putting the target 0.5 along
			// z.
			Vector3 forward = Game.instance.cameras.mainCamera.transform.forward;
			forward.y = 0f;
			Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(player.transform.position + forward.normalized * 0.5f, 0f, true, -1f, 2f);
		}
	}
}
