/// <summary>
/// A step's task: objective id, text key, seconds before its hint, hint key, and whether it is
/// done.
/// </summary>
public class TutorialObjective
{
	public TutorialState.EObjective id;

	public string literal;

	public float hintTime;

	public string hintLiteral;

	public bool completed;

	public TutorialObjective(TutorialState.EObjective _id, string _literal, float _hintTime, string _hintLiteral)
	{
		id = _id;
		literal = _literal;
		hintTime = _hintTime;
		hintLiteral = _hintLiteral;
	}
}
