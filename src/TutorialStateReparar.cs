/*
 * Queues the computer repair tutorial as four single-objective tooltips, Reparar, Reparar2,
 * Reparar3 and MejorarPC, followed by a closing popup. It starts the sequence with NextStep, then
 * outlines the computer and moves the main camera toward its trStart position.
 */
using UnityEngine;

public class TutorialStateReparar : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialTooltip tooltip = new TutorialTooltip(2, "tutorial_task_repairPC_001", 2, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.Reparar, string.Empty, 10.0f, "tutorial_reminder_repairPC_001" + sufix));
		tooltip.AddTitle("tutorial_task_title_repairPC_001");
		steps.Add(tooltip);

		tooltip = new TutorialTooltip(2, "tutorial_task_repairPC_002", 2, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.Reparar2, string.Empty, 10.0f, "tutorial_reminder_repairPC_002" + sufix));
		tooltip.AddTitle("tutorial_task_title_repairPC_002");
		steps.Add(tooltip);

		// Unlike its neighbours, this tooltip has no text, title or reminder and passes 1 rather
		// than 2 as its third argument; its objective carries 100.0f instead of 10.0f.
		tooltip = new TutorialTooltip(2, string.Empty, 1, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.Reparar3, string.Empty, 100.0f, string.Empty));
		steps.Add(tooltip);

		tooltip = new TutorialTooltip(2, "tutorial_task_repairPC_003", 2, NextStep);
		tooltip.AddObjective(new TutorialObjective(EObjective.MejorarPC, string.Empty, 10.0f, "tutorial_reminder_repairPC_003" + sufix));
		tooltip.AddTitle("tutorial_task_title_repairPC_003");
		steps.Add(tooltip);

		TutorialPopup popup = new TutorialPopup(1, "tutorial_end_repairPC", NextStep, 0.0f);
		steps.Add(popup);

		NextStep();

		//Highlight behavior
		TComputer computer = (TComputer) Game.instance.tObjects.Find(item => item is TComputer);
		OutlineObject outline = computer.GetComponent<OutlineObject>();
		outline.SetTutorialOutline();
		// The second argument here is 75.0f, the same as the store tutorial's computer highlight
		// and different from the door highlights' -90.0f.
		Game.instance.cameras.mainCamera.GetComponent<CameraMove>().MoveTowardsNewCenter(computer.trStart.position, 75.0f, false, 0.5f, 0.7f);
	}
}
