/*
 * Builds the video creation tutorial in three stages: it picks string identifiers by channel type,
 * queues a popup, six tooltips and an ending popup, then starts the sequence and highlights the
 * channel's shelf object. The tooltips cover Estanteria and EscogeJuego together, then
 * Creatividad, MiniJuego, Editar and Publicar one at a time. Engine.GetChannelType() is read once
 * for the strings and again for the highlight. Channel types other than Gaming, Music and Cocina
 * keep the default strings and get no outline or camera move.
 */
using UnityEngine;

public class TutorialStateVideo : TutorialState 
{
	public override void Init()
	{
		base.Init();

		// Default identifiers, used as they stand for any channel type not matched below; each
		// matching branch overwrites all seven.
		string argument1 = "tutorial_introduction_creation";
		string argument2 = "tutorial_task_title_creation";
		string argument3 = "tutorial_information_icon_creation";
		string argument4 = "tutorial_task_creation_stand";
		string argument5 = "tutorial_task_creation_start";
		string argument6 = "tutorial_reminder_creation_stand";
		string argument7 = "tutorial_reminder_creation_start";

		// Example: for a Music channel, argument1 becomes tutorial_introduction_creation_music and
		// argument6 becomes tutorial_reminder_creation_stand_music, which then gets sufix appended
		// when the Estanteria objective is built.
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
		{
			argument1 = "tutorial_introduction_creation_gaming";
			argument2 = "tutorial_task_title_creation_gaming";
			argument3 = "tutorial_information_icon_creation_gaming";
			argument4 = "tutorial_task_creation_stand_gaming";
			argument5 = "tutorial_task_creation_start_gaming";
			argument6 = "tutorial_reminder_creation_stand_gaming";
			argument7 = "tutorial_reminder_creation_start_gaming" + sufix;
		}
		else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
		{
			argument1 = "tutorial_introduction_creation_music";
			argument2 = "tutorial_task_title_creation_music";
			argument3 = "tutorial_information_icon_creation_music";
			argument4 = "tutorial_task_creation_stand_music";
			argument5 = "tutorial_task_creation_start_music";
			argument6 = "tutorial_reminder_creation_stand_music";
			argument7 = "tutorial_reminder_creation_start_music" + sufix;
		}
		else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
		{
			argument1 = "tutorial_introduction_creation_cocina";
			argument2 = "tutorial_task_title_creation_cocina";
			argument3 = "tutorial_information_icon_creation_cocina";
			argument4 = "tutorial_task_creation_stand_cocina";
			argument5 = "tutorial_task_creation_start_cocina";
			argument6 = "tutorial_reminder_creation_stand_cocina";
			argument7 = "tutorial_reminder_creation_start_cocina";
		}

		// argument2 is reused as the title of this popup and of the next tooltip, so both show one
		// channel-specific title.
		TutorialPopup popup = new TutorialPopup(1, argument1, NextStep, 0.0f);
		popup.AddTitle(argument2);
		steps.Add (popup);

		TutorialTooltip tooltip = new TutorialTooltip(2, argument3, 1, NextStep);
		// argument6 gets sufix appended here for every channel type, while argument7 is passed
		// exactly as the branch above left it.
		tooltip.AddObjective(new TutorialObjective(EObjective.Estanteria, argument4, 10.0f, argument6 + sufix));
		tooltip.AddObjective(new TutorialObjective(EObjective.EscogeJuego, argument5, 10.0f, argument7));
		tooltip.AddTitle (argument2);
		steps.Add(tooltip);

		// From here on, the tooltips use fixed identifiers that do not depend on channel type.
		tooltip = new TutorialTooltip(2, "tutorial_instructions_creativity", 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.Creatividad, string.Empty, 15.0f,  "tutorial_reminder_creation_creativity"));
		tooltip.AddTitle("tutorial_instructions_creativity_title");
		steps.Add(tooltip);

		tooltip = new TutorialTooltip(2, "tutorial_instructions_gameplay", 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.MiniJuego, string.Empty, 15.0f, "tutorial_reminder_creation_gameplay"));
		tooltip.AddTitle("tutorial_instructions_gameplay_title");
		steps.Add(tooltip);

		// The edit tooltip passes 3 as its first argument, where the other tooltips in this state
		// pass 2.
		tooltip = new TutorialTooltip(3, "tutorial_instructions_edition", 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.Editar, string.Empty, 10.0f, "tutorial_reminder_instructions_edition" + sufix));
		tooltip.AddTitle("tutorial_instructions_edition_title");
		steps.Add(tooltip);

		tooltip = new TutorialTooltip(2, "tutorial_instructions_publicar", 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.Publicar, string.Empty, 10.0f, "tutorial_reminder_instructions_publicar"));
		tooltip.AddTitle("tutorial_instructions_publicar_title");
		steps.Add(tooltip);

		popup = new TutorialPopup(1, "tutorial_instructions_end_video", NextStep, 0.0f);
		steps.Add(popup);

		// NextStep runs before the highlight, so the sequence has already started when the outline
		// and camera move are applied.
		NextStep();

		//Highlight behavior

		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
		{
			// Each branch finds the object of its channel's type in tObjects, outlines it and
			// moves the main camera toward its trStart position with 210.0f and 0.1f. These values
			// differ from the door and computer highlights in the other states.
			TCollectionGames prefabCollection = (TCollectionGames) Game.instance.tObjects.Find(item => item is TCollectionGames);
			OutlineObject outline = prefabCollection.GetComponent<OutlineObject>();
			outline.SetTutorialOutline();
			Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(prefabCollection.trStart.position, 210.0f, false, 0.1f, 0.7f);
		}
		else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
		{
			TMusicShelf musicShelf = (TMusicShelf) Game.instance.tObjects.Find(item => item is TMusicShelf);
			OutlineObject outline = musicShelf.GetComponent<OutlineObject>();
			outline.SetTutorialOutline();
			Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(musicShelf.trStart.position, 210.0f, false, 0.1f, 0.7f);
		}
		else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
		{
			TReceiptShelf prefabCollection = (TReceiptShelf) Game.instance.tObjects.Find(item => item is TReceiptShelf);
			OutlineObject outline = prefabCollection.GetComponent<OutlineObject>();
			outline.SetTutorialOutline();
			Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(prefabCollection.trStart.position, 210.0f, false, 0.1f, 0.7f);
		}
	}
}
