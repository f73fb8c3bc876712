/*
 * Turns one UI element on or off depending on whether the tutorial lets the player use it.
 * Checkavailability looks up the Button, TActionObject, Dropdown and TutorialSceneObjectHider on
 * this GameObject and applies the same allow or deny decision to whichever of them are present.
 * TutorialManager calls it whenever tutorial state changes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialButton : MonoBehaviour
{
	/// <summary>
	/// Objectives during which this element stays usable. End makes it usable for the whole start
	/// tutorial; an empty list blocks it while any tutorial runs.
	/// </summary>
	public List<TutorialState.EObjective> workingTutorials;
	
	Button button = null;
	TActionObject tAction = null;
	Dropdown dropdown = null;
	TutorialSceneObjectHider sceneHider = null;

	public void Awake()
	{
	}

	public void Checkavailability()
	{
		// Returns early when Unity reports the GameObject as null.
		if( gameObject == null )
			return;

		button = gameObject.GetComponent<Button>();
		tAction = gameObject.GetComponent<TActionObject>();
		dropdown = gameObject.GetComponent<Dropdown>();
		sceneHider = gameObject.GetComponent<TutorialSceneObjectHider>();

		if(workingTutorials == null)
		{
			workingTutorials = new List<TutorialState.EObjective>();
		}

		bool userCanUseButton = false;
		
		// With no tutorial running, every element is usable, whatever workingTutorials holds.
		if (!Engine.Get().tutorial.istutorialActive)
		{
			userCanUseButton = true;
		}
		else
		{
			foreach ( TutorialState.EObjective active in this.workingTutorials )
			{
				if (active == TutorialState.EObjective.End || Engine.Get().tutorial.IsActiveObjective(active))
				{
					userCanUseButton = true;
					break;
				}
			}
		}
		
		if (userCanUseButton)
		{
			if(button != null)
			{
				button.interactable = true;
			}
			if(tAction != null)
			{
				tAction.canDoClick = true;
			}

			if(dropdown != null)
			{
				// The Dropdown and the hider were fetched from this same GameObject, so these
				// SetActive calls show or hide the element itself, not a child.
				dropdown.gameObject.SetActive(true);
			}

			if(sceneHider != null)
			{
				sceneHider.gameObject.SetActive(true);
			}
		}
		else
		{
			if(button != null)
			{
				button.interactable = false;
			}
			if(tAction != null)
			{
				tAction.canDoClick = false;
			}

			if(dropdown != null)
			{
				dropdown.gameObject.SetActive(false);
			}

			if(sceneHider != null)
			{
				sceneHider.gameObject.SetActive(false);
			}
		}
	}
}
