/// <summary>
/// A single popup whose callback, NextStep, runs past the end and completes it.
/// </summary>
public class TutorialStateCine : TutorialState
{
	public override void Init()
	{
		base.Init();
		TutorialPopup tutorialPopup = new TutorialPopup(1, "tutorial_events_cine_available", NextStep);
		steps.Add(tutorialPopup);
		NextStep();
	}
}
