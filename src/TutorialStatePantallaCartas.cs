/*
 * Shows a single card collection popup and starts it with NextStep.
 */
using UnityEngine;

public class TutorialStatePantallaCartas : TutorialState
{
	public override void Init()
	{
		base.Init();

		TutorialPopup popup = new TutorialPopup (1, "tutorial_coleccion_cartas", NextStep, 0.0f);
		steps.Add (popup);

		NextStep ();
	}
}
