/*
 * Base for tutorial steps: a text key, optional title, objectives keyed by id and a completion
 * callback. Complete marks objectives and fires the callback once all are done; Activate sets up
 * the objective UI.
 */
using System.Collections.Generic;

public class TutorialStep
{
	public delegate void OnStepCompleted();

	public int id;

	public string literal;

	public string literalTitle;

	public float delay;

	public Dictionary<TutorialState.EObjective, TutorialObjective> miniObjectives;

	public OnStepCompleted callback;

	private bool _is_callbackCalled;

	public void AddObjective(TutorialObjective to)
	{
		miniObjectives.Add(to.id, to);
	}

	public void AddTitle(string title)
	{
		literalTitle = title;
	}

	public bool Complete(TutorialState.EObjective id)
	{
		// Popups never complete through objectives; they advance via the callback handed to
		// ShowPopup.
		if (this is TutorialPopup)
		{
			return false;
		}
		if (miniObjectives != null && miniObjectives.Count > 0)
		{
			// Duplicate or unknown ids skip the UI update but still reach the all-done check.
			if (miniObjectives.ContainsKey(id) && !miniObjectives[id].completed)
			{
				miniObjectives[id].completed = true;
				UIController.instance.tutorial.CompleteObjective(id);
				UIController.instance.tutorial.HideHint();
				Engine.Get().tutorial.UpdateReferencesState();
			}
			foreach (TutorialObjective value in miniObjectives.Values)
			{
				if (!value.completed)
				{
					return false;
				}
			}
		}
		// Fires at most once; under TutorialStateMove it waits 2 seconds on a coroutine. The flag
		// is set even with no callback, and later calls return true.
		if (callback != null && !_is_callbackCalled)
		{
			if (Engine.Get().tutorial.actualTutorial is TutorialStateMove)
			{
				Game.instance.StartCoroutine(FireCallbackDelayed(2f));
			}
			else
			{
				callback();
			}
		}
		_is_callbackCalled = true;
		return true;
	}

	public virtual void Activate()
	{
		Engine.Get().tutorial.UpdateReferencesState();
		UIController.instance.tutorial.InitObjectives(id - 1, miniObjectives);
		UIController.instance.tutorial.HideHint();
	}

	public void ShowHint()
	{
		foreach (TutorialObjective value in miniObjectives.Values)
		{
			if (!value.completed)
			{
				UIController.instance.tutorial.ShowHint(value.hintLiteral);
				break;
			}
		}
	}

	public System.Collections.IEnumerator FireCallbackDelayed(float time)
	{
		yield return new UnityEngine.WaitForSeconds(time);
		callback();
		yield return null;
	}
}
