/*
 * Model for a cooking tool: a cooking time, an overcook time, and a copy of the ids of the main
 * dishes it can cook.
 */
using System.Collections.Generic;

public class CookingToolModel : BaseModel
{
	private float m_cookingTime;
	private float m_overcookTime;

	private List<int> m_mainCookables;

	public CookingToolModel(int id, string model3D, float cookingTime, float overcookTime, List<int> mainCookables) : base(id, model3D)
	{
		CookingTime = cookingTime;
		OvercookTime = overcookTime;
		// Copying keeps later changes to the caller's list away from the tool. A null list throws
		// here.
		MainCookables = new List<int>(mainCookables);
	}
	public float CookingTime { get => m_cookingTime; set => m_cookingTime = value; }
	public float OvercookTime { get => m_overcookTime; set => m_overcookTime = value; }
	public List<int> MainCookables { get => m_mainCookables; set => m_mainCookables = value; }
}
