/*
 * An eating tutorial: an intro popup, then a tooltip whose fridge and sandwich objectives must
 * both be met. It then adds sandwiches, outlines the freezer and moves the camera to it.
 */
using UnityEngine;

public class TutorialStateComer : TutorialState
{
	public override void Init()
	{
		base.Init();
		TutorialPopup tutorialPopup = new TutorialPopup(1, _literal: "tutorial_introduction_stats_eat", _callback: NextStep);
		steps.Add(tutorialPopup);
		TutorialTooltip tutorialTooltip = new TutorialTooltip(2, "tutorial_task_eat_001", 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.AbreNevera, string.Empty, 10f, "tutorial_reminder_eat_001" + sufix));
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.ComeSandwich, "tutorial_task_eat_002", 10f, "tutorial_reminder_eat_002" + sufix));
		tutorialTooltip.AddTitle("tutorial_task_title_stats_eat");
		steps.Add(tutorialTooltip);
		NextStep();
		// Three sandwich purchases are added after the first step is shown.
		DAO.Food_data food = FoodDAO.GetFood(FoodData.TYPE.SANDWICH);
		FoodDAO.AddPurchaseFood(food, 3);
		// Requires a TFreezer among the scene objects; Find returns the first match.
		TFreezer tFreezer = (TFreezer)Game.instance.tObjects.Find((TObject item) => item is TFreezer);
		OutlineObject component = tFreezer.GetComponent<OutlineObject>();
		component.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(tFreezer.trStart.position, -120f, false, 0.5f, 0.7f);
	}
}
