/// <summary>
/// One popup; its NextStep callback steps past the end, completing the tutorial.
/// </summary>
public class TutorialStateDresscolor : TutorialState
{
	public override void Init()
	{
		base.Init();
		TutorialPopup tutorialPopup = new TutorialPopup(1, _literal: "tutorial_dresscolor", _callback: NextStep);
		steps.Add(tutorialPopup);
		NextStep();
	}
}
