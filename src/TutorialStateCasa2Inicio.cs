/*
 * Builds a tutorial of two intro popups, an eat task with fridge and sandwich objectives, a
 * food-shop visit, closing the shop and a course popup. It then adds sandwiches and points the
 * player at the freezer, and on completion hands over to the tutorial manager and the narrative.
 */
using UnityEngine;

public class TutorialStateCasa2Inicio : TutorialState
{
	public override void Init()
	{
		base.Init();
		TutorialPopup tutorialPopup = new TutorialPopup(1, _literal: "tutorial_introduction_casa2", _callback: NextStep);
		steps.Add(tutorialPopup);
		tutorialPopup = new TutorialPopup(1, _literal: "tutorial_introduction_stats_eat", _callback: NextStep);
		steps.Add(tutorialPopup);
		TutorialTooltip tutorialTooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.AbreNevera, "tutorial_task_eat_001", 10f, "tutorial_reminder_eat_001" + sufix));
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.ComeSandwich, "tutorial_task_eat_002", 10f, "tutorial_reminder_eat_002" + sufix));
		tutorialTooltip.AddTitle("tutorial_task_title_stats_eat");
		steps.Add(tutorialTooltip);
		tutorialTooltip = new TutorialTooltip(2, "tutorial_task_buy_food", 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.AbreTiendaComida, string.Empty, 10f, "tutorial_reminder_buy_food" + sufix));
		tutorialTooltip.AddTitle("tutorial_task_title_stats_eat");
		steps.Add(tutorialTooltip);
		tutorialTooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		// Closing the shop has a 40 second hint delay and an empty hint key.
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.CierraTienda, string.Empty, 40f, string.Empty));
		steps.Add(tutorialTooltip);
		// The course popup key depends on the channel type: Cocina gets the _cook variant.
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
		{
			tutorialPopup = new TutorialPopup(1, _literal: "tutorial_introduction_courses_001_cook", _callback: NextStep);
			steps.Add(tutorialPopup);
		}
		else
		{
			tutorialPopup = new TutorialPopup(1, _literal: "tutorial_introduction_courses_001", _callback: NextStep);
			steps.Add(tutorialPopup);
		}
		// The first step is a popup without objectives, so it activates immediately.
		NextStep();
		DAO.Food_data food = FoodDAO.GetFood(FoodData.TYPE.SANDWICH);
		// Adds three sandwich purchases before the eat task.
		FoodDAO.AddPurchaseFood(food, 3);
		TFreezer tFreezer = (TFreezer)Game.instance.tObjects.Find((TObject item) => item is TFreezer);
		// A missing freezer only logs a warning; the outline and camera move are skipped.
		if ((Object)tFreezer != (Object)null)
		{
			OutlineObject freezerOutline = tFreezer.GetComponent<OutlineObject>();
			if ((Object)freezerOutline != (Object)null)
			{
				freezerOutline.SetTutorialOutline();
			}
		}
		else
		{
			Debug.LogWarning("No TFreezer en casa2");
		}
		if ((Object)tFreezer != (Object)null && (Object)Game.instance != (Object)null && (Object)Game.instance.cameras != (Object)null && (Object)Game.instance.cameras.mainCamera != (Object)null)
		{
			Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(tFreezer.trStart.position, 75f, false, 0.5f, 0.7f);
		}
	}

	/// <summary>
	/// The base call runs first, so the manager advances before the shelves outline is cleared and
	/// the narrative is notified.
	/// </summary>
	public override void OnCompleted()
	{
		base.OnCompleted();
		TShelvesBooks tShelvesBooks = (TShelvesBooks)Game.instance.tObjects.Find((TObject item) => item is TShelvesBooks);
		OutlineObject shelvesOutline = tShelvesBooks.GetComponent<OutlineObject>();
		shelvesOutline.DisableTutorialOutline();
		Engine.Get().narrativa.OnTutorialCasa2InicioEnded();
	}
}
