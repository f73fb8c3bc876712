/*
 * A tutorial step without objectives that shows a popup; the popup UI receives the step callback
 * and delay, which decide when the tutorial advances.
 */
using System.Collections.Generic;

public class TutorialPopup : TutorialStep
{
	public TutorialPopup(int _id, string _literal, OnStepCompleted _callback, float _delay = 0f)
	{
		id = _id;
		literal = _literal;
		delay = _delay;
		miniObjectives = new Dictionary<TutorialState.EObjective, TutorialObjective>();
		callback = _callback;
	}

	public override void Activate()
	{
		base.Activate();
		UIController.instance.tutorial.ShowPopup(literalTitle, literal, callback, delay);
	}
}
