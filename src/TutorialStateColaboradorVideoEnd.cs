/*
 * Continues the collaborator tutorial with tooltips to select the collaborator and publish, then a
 * channel-specific closing popup. Like the hiring tutorial, it starts the first step and then
 * outlines the second player and frames them.
 */
using UnityEngine;

public class TutorialStateColaboradorVideoEnd : TutorialState
{
	public override void Init()
	{
		base.Init();
		TutorialTooltip tutorialTooltip = new TutorialTooltip(2, "tutorial_colab_contratado_3_1", 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.SeleccionarColaborador, string.Empty, 10f, "tutorial_reminder_colab_contratado_3_1"));
		tutorialTooltip.AddTitle(string.Empty);
		steps.Add(tutorialTooltip);
		tutorialTooltip = new TutorialTooltip(2, "tutorial_colab_contratado_3_2", 2, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.Publicar, string.Empty, 10f, "tutorial_reminder_colab_contratado_3_2"));
		tutorialTooltip.AddTitle(string.Empty);
		steps.Add(tutorialTooltip);
		string literal = "tutorial_colab_contratado_4";
		string text = "gaming";
		// Suffix appended to the popup key per channel type, so Music gives
		// tutorial_colab_contratado_4_music; other channel types keep the initial text.
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
		{
			text = "_gaming";
		}
		else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
		{
			text = "_music";
		}
		else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
		{
			text = "_cocina";
		}
		TutorialPopup tutorialPopup = new TutorialPopup(1, literal + text, NextStep);
		steps.Add(tutorialPopup);
		NextStep();
		// Same framing as the hiring tutorial: 0.5 units in front of the second player along the
		// flattened camera forward.
		if (Game.instance.player.Length > 1)
		{
			PlayerStateManager player = Game.instance.player[1];
			OutlineObject[] outlines = player.outlines;
			foreach (OutlineObject outlineObject in outlines)
			{
				outlineObject.SetTutorialOutline(10f);
			}
			Vector3 forward = Game.instance.cameras.mainCamera.transform.forward;
			forward.y = 0f;
			Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(player.transform.position + forward.normalized * 0.5f, 0f, true, -1f, 2f);
		}
	}
}
