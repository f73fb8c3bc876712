/*
 * Queues one tooltip holding a Dormir objective, built from literal strings, and starts it with
 * NextStep.
 */
using UnityEngine;

public class TutorialStateMobil : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialTooltip tooltip = new TutorialTooltip(2, "dormir 1", 1, NextStep);
		
		tooltip.AddObjective(new TutorialObjective(EObjective.Dormir, "A dormir", 10.0f, "a dormir hint"));

		steps.Add(tooltip);
		NextStep();
	}
}
