/*
 * A step shown as a tooltip: after base Activate sets up objectives, it shows the tooltip at index
 * id minus one, so id 2 gives 1.
 */
using System.Collections.Generic;

public class TutorialTooltip : TutorialStep
{
	public int tooltipNum;

	public TutorialTooltip(int _id, string _literal, int _tooltipNum, OnStepCompleted _callback)
	{
		id = _id;
		literal = _literal;
		tooltipNum = _tooltipNum;
		miniObjectives = new Dictionary<TutorialState.EObjective, TutorialObjective>();
		callback = _callback;
	}

	public override void Activate()
	{
		base.Activate();
		UIController.instance.tutorial.ShowTooltip(id - 1, literalTitle, literal);
	}
}
