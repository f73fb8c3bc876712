/*
 * Supplies fixed in-code game data in the same shapes the CSV loader produces. Dishes and clients
 * are semicolon-separated strings parsed field by field, with '|' separating list entries. Moods
 * are built directly, tools are generated from the count of m_toolNames, and mains and toppings
 * are not loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Globalization;

public class DummyGameData : BaseGameData {
	public List<string> m_toolNames = new List<string>() {"Sarten", "Parrilla", "Cuchillo", "Olla", "Batidora", "Molecular"};
	public List<string> m_mainNames = new List<string>() {"Hamburguesa", "Entrecot", "Pollo", "Pescado", "Patatas", "Rollito Verduras", "Macarrones", "Espaguetis", "Aire", "Gelatina", "Pastel", "Muffin"};
	public List<string> m_toppingNames = new List<string>() {"Ensalada", "Patatas","Setas", "Rodajas Tomates", "Pimientos", "Tofu", "Boloñesa", "Carbonara", "Salsa azul", "Salsa verde", "Viruas chocolate", "nata"};
	/// <summary>
	/// Each string has the form Type;Main;Topping;Score;Requirements;Tool. Only the first has a '|'
	/// in Requirements ("2|3"); the others hold "-1" and set no requirements.
	/// </summary>
	public List<string> m_dishesData = new List<string>() {"2;0;2;240;2|3;0","3;0;-1;200;-1;0","1;0;0;220;-1;0","1;0;1;220;-1;0"};
	/// <summary>
	/// Each string has the form Types;Delay;MinimumSpots, with three patterns repeated six times
	/// for 18 clients.
	/// </summary>
	public List<string> m_clientsData = new List<string>() {
		"0|1|2;0;1",
		"2|1|0;0.5;2",
		"1|0|2;1;3",
		"0|1|2;0;1",
		"2|1|0;0.5;2",
		"1|0|2;1;3",
		"0|1|2;0;1",
		"2|1|0;0.5;2",
		"1|0|2;1;3",
		"0|1|2;0;1",
		"2|1|0;0.5;2",
		"1|0|2;1;3",
		"0|1|2;0;1",
		"2|1|0;0.5;2",
		"1|0|2;1;3",
		"0|1|2;0;1",
		"2|1|0;0.5;2",
		"1|0|2;1;3"
	};

	public DummyGameData() {
	}

	/// <summary>
	/// Four moods are keyed 0..3. Their Matcher strings name types that GameConfig.GetMoods creates
	/// by reflection, so they must match existing class names.
	/// </summary>
	public override void LoadClientMoods() {
		BaseGameData.MoodData happy = new BaseGameData.MoodData();
		happy.Id = 0;
		happy.PatienceMin = 0.7f;
		happy.ScoreMulti = 1f;
		happy.ComboChain = 'X';
		happy.Matcher = "Perfect";
		Moods[0] = happy;

		BaseGameData.MoodData patient = new BaseGameData.MoodData();
		patient.Id = 1;
		patient.PatienceMin = 0.5f;
		patient.ScoreMulti = 0.9f;
		patient.ComboChain = 'X';
		patient.Matcher = "WrongMain";
		Moods[1] = patient;

		BaseGameData.MoodData happyX = new BaseGameData.MoodData();
		happyX.Id = 2;
		happyX.PatienceMin = 0.1f;
		happyX.ScoreMulti = 0.5f;
		happyX.ComboChain = ' ';
		happyX.Matcher = "WrongMainXOrToppings";
		Moods[2] = happyX;

		BaseGameData.MoodData patientX = new BaseGameData.MoodData();
		patientX.Id = 3;
		patientX.PatienceMin = 0.0f;
		patientX.ScoreMulti = 0.0f;
		patientX.ComboChain = ' ';
		patientX.Matcher = "WrongMainAndToppings";
		Moods[3] = patientX;
	}

	public override void LoadTools() {

		// Creates one tool per name; six names give ids 0..5. CookTime grows by 0.00001 per id and
		// OvercookTime by 1.5, so id 0 gets 0.00001 and 1.5, and id 5 gets 0.00006 and 9.
		for (int i = 0; i < m_toolNames.Count; i++)
		{
			BaseGameData.ToolData tool = new BaseGameData.ToolData();
			tool.Id = i;
			tool.Level = i == 6 ? 0 : 1;
            tool.CookTime = (i+1) * 0.00001f;
            tool.OvercookTime = i == 6 ? 0 : (i + 1)*1.5f;
			Tools[i] =  tool;
		}
	}

	public override void LoadMains() {}

	public override void LoadToppings() {}

	public override void LoadDishes() {
		for (int i = 0; i < m_dishesData.Count; i++)
		{
			string[] splittedData = m_dishesData[i].Split(';');
			BaseGameData.DishData dish = new BaseGameData.DishData();
			dish.Type = System.Convert.ToInt32(splittedData[0]);
			dish.Main = System.Convert.ToInt32(splittedData[1]);
			dish.Topping = System.Convert.ToInt32(splittedData[2]);
			dish.Score = System.Convert.ToInt32(splittedData[3]);
			if (splittedData[4].Contains("|"))
			{
				string[] mainRequirements = splittedData[4].Split('|');
				dish.Requirements = new List<int>();

				for (int j = 0; j < mainRequirements.Length; j++)
				{
					dish.Requirements.Add(System.Convert.ToInt32(mainRequirements[j]));
				}
			}
			dish.Tool = System.Convert.ToInt32(splittedData[5]);
			Dishes[i] = dish;
		}
	}

	/// <summary>
	/// Loads all 18 entries whatever comensalesNumber is. Unlike the CSV loader, every type must
	/// parse as a number and MinimumSpots is always set.
	/// </summary>
	public override void LoadClients (int comensalesNumber = 20)
	{
		for (int i = 0; i < m_clientsData.Count; i++)
		{
			BaseGameData.ClientData client = new BaseGameData.ClientData();
			string[] splittedData = m_clientsData[i].Split(';');
			string[] clientsTypes = splittedData[0].Split('|');
			for (int j = 0; j < clientsTypes.Length; j++)
			{
				client.Types.Add(System.Convert.ToInt32(clientsTypes[j]));
			}
			client.Delay = float.Parse(splittedData[1], CultureInfo.InvariantCulture);
			client.MinimumSpots = System.Convert.ToInt32(splittedData[2]);
			
			Clients[i] = client;
		}
	}
}
