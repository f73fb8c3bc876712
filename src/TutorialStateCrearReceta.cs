/*
 * Guides recipe creation: an intro popup, a tooltip with three objectives to open the recipe
 * creator, pick a cuisine and choose ingredients, then one to save the recipe. It outlines the
 * recipe shelf and moves the camera to it.
 */
using UnityEngine;

public class TutorialStateCrearReceta : TutorialState
{
	public override void Init()
	{
		base.Init();
		TutorialPopup tutorialPopup = new TutorialPopup(1, _literal: "tutorial_introduction_creation_recipe_cocina", _callback: NextStep);
		steps.Add(tutorialPopup);
		// The objectives can be met in any order; the hint timer follows whichever unfinished one
		// the dictionary yields first.
		TutorialTooltip tutorialTooltip = new TutorialTooltip(2, _literal: "tutorial_information_icon_creation_recipe_cocina", _tooltipNum: 2, _callback: NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.AbreCrearReceta, "tutorial_task_creation_recipe_cocina_1", 10f, "tutorial_reminder_creation_recipe_cocina_1" + sufix));
		// Only the first hint key gets the platform suffix.
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.RecetaEligeGastronomia, "tutorial_task_creation_recipe_cocina_2", 10f, "tutorial_reminder_creation_recipe_cocina_2"));
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.RecetaEligeIngredientes, "tutorial_task_creation_recipe_cocina_3", 10f, "tutorial_reminder_creation_recipe_cocina_3"));
		tutorialTooltip.AddTitle("tutorial_task_title_creation_recipe_cocina");
		steps.Add(tutorialTooltip);
		tutorialTooltip = new TutorialTooltip(2, "tutorial_task_creation_recipe_cocina_4", 1, NextStep);
		tutorialTooltip.AddObjective(new TutorialObjective(EObjective.RecetaGuardaNueva, string.Empty, 10f, "tutorial_reminder_creation_recipe_cocina_4"));
		tutorialTooltip.AddTitle("tutorial_task_title_creation_recipe_cocina");
		steps.Add(tutorialTooltip);
		NextStep();
		// Requires a TReceiptShelf among the scene objects.
		TReceiptShelf tReceiptShelf = (TReceiptShelf)Game.instance.tObjects.Find((TObject item) => item is TReceiptShelf);
		OutlineObject component = tReceiptShelf.GetComponent<OutlineObject>();
		component.SetTutorialOutline();
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(tReceiptShelf.trStart.position, -170f, false, 0.5f, 0.7f);
	}
}
