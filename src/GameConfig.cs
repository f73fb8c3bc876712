/*
 * Builds a day's kitchen setup from game data and hands out controllers and orders to the scene.
 * Init loads CSV data, stores the chosen mains and the water flag, and calls GenerateDayMenu,
 * which fills m_dayMenu, m_tools and m_toppings. The Get* methods build models and instantiate
 * views from those lists, so they depend on Init having run. GetOrder draws from m_dayMenu and
 * rotates it. Instance and SumDelays are static and shared by every GameConfig.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameConfig{

	public List<BaseGameData.DishData> m_dayMenu = new List<BaseGameData.DishData>();
	private int m_numberOfMains;
	private BaseGameData m_gameData;
	public List<int> m_mains = new List<int>();
	public List<int> m_tools = new List<int>();
	public List<int> m_toppings = new List<int>();
	public bool hasSelectedWater = false;
	/// <summary>
	/// Each GetClients call adds to this, and nothing in this class resets it.
	/// </summary>
	public static float SumDelays = 0f;
	
	public static GameConfig Instance = null;

	public GameConfig()
	{		
	}

	/// <summary>
	/// Instance is set first, so the last Init call wins. mains must use the same ids as the Main
	/// column of the dishes.
	/// </summary>
	public void Init(List<int> mains, bool withWater)
	{
		Instance = this;
		m_gameData = new CSVBasedGameData();
		m_gameData.LoadData ();
		m_mains = mains;
		hasSelectedWater = withWater;
		GenerateDayMenu(m_mains);
	}

	public int GetNumberOfClients()
	{
		return m_gameData.Clients.Count;
	}


	/// <summary>
	/// id indexes the loaded clients, so it must be below GetNumberOfClients. Each client gets a
	/// fresh mood queue.
	/// </summary>
	public ClientController GetClient(int id, GameObject clientViewPrefab, Transform spawnPoint, System.Action<ClientController> ClientSelected)
	{
		ClientModel clientModel = new ClientModel(id, "Client1", GetMoods(), m_gameData.Clients[id].Delay);
		ClientView clientView = Object.Instantiate<GameObject>(clientViewPrefab).GetComponent<ClientView>();
        ClientController client = new ClientController(clientModel, clientView, spawnPoint, ClientSelected);
		return client;
	}

	/// <summary>
	/// Counts null entries in spots as free. Example: [null, c, null] gives 2 free, so a client
	/// with MinimumSpots 3 is refused.
	/// </summary>
	private bool EnoughSpace(BaseGameData.ClientData client, List<ClientController> spots){
		int freeSpots = 0;
		for (int i = 0; i < spots.Count; i++)
		{
			if (spots[i] == null){
				freeSpots++;										
			}
		}
		if (freeSpots < client.MinimumSpots){
			return false;
		}
		return true;

	}
	
	/// <summary>
	/// Returns null when there is not enough room or no menu dish fits. Client types are tried in
	/// order, and type 3 is skipped when water was not selected. The first menu dish of a matching
	/// type is removed and re-added at the end, so repeated orders of one type cycle through the
	/// menu.
	/// </summary>
	public OrderData GetOrder(int index, List<ClientController> spots){
		BaseGameData.DishData dish = null;		
		BaseGameData.ClientData client = m_gameData.Clients[index];
		if (!EnoughSpace(client, spots)){
			return null;
		}
		for (int i = 0; i < client.Types.Count; i++)
		{
			if (client.Types[i] == 3 && !hasSelectedWater)
			{
				Debug.Log("Me iba a salir un tio con agua, y no hay agua en el menu!");
			}else

			{
				for (int j = 0; j < m_dayMenu.Count; j++)
				{
					dish = m_dayMenu[j];
					if (dish.Type == client.Types[i]){
						m_dayMenu.Remove(dish);
						break;
					}
					// Resetting after each non-matching entry leaves dish non-null after the loop
					// only when a match was found.
					dish = null;
				}
				if (dish != null){
					m_dayMenu.Add(dish);
					break;
				}
			}
			
		}
		if (dish == null){
			return null;
		}
		OrderData order = null;
		// Dishes with Main -1 become drink orders. Any other dish needs its tool id present in
		// Tools to read the icon.
		if (dish.Main > -1){
			order = new OrderData(dish.Main, new List<int> {dish.Topping}, dish.Score, false, dish.Tool, m_gameData.Tools[dish.Tool].Icon);
		}else
		{
			order = new DrinkOrder(dish.Score);
		}
		return order;
	}

	public TrashView GetTrash(string name, Transform trashSpawnPoint, System.Action TrashClicked, System.Action trashOnOver)
	{
        TrashView trash = Object.Instantiate<GameObject>(Resources.Load<GameObject>("Cocina/Views/TrashView")).GetComponent<TrashView>();
		trash.Init (name, trashSpawnPoint, TrashClicked, trashOnOver);
		return trash;
	}

	/// <summary>
	/// numOfClients must not exceed the loaded clients. Each call also adds these delays to the
	/// static SumDelays.
	/// </summary>
	public List<ClientController> GetClients(GameObject clientViewPrefab, Transform spawnPoint, System.Action<ClientController> ClientSelected, int numOfClients){
		List<ClientController> clients = new List<ClientController>();
		for (int i = 0; i < numOfClients; i++)
		{
			ClientModel clientModel = new ClientModel(i, "Client1", GetMoods(), m_gameData.Clients[i].Delay);
			SumDelays += m_gameData.Clients[i].Delay;
			ClientView clientView = Object.Instantiate<GameObject>(clientViewPrefab).GetComponent<ClientView>();
            ClientController client = new ClientController(clientModel, clientView, spawnPoint, ClientSelected);
			clients.Add(client);
		}
		return clients;
	}

	public List<MainDishController> GetMains(GameObject[] SpawnPoints, System.Action<MainDishController> MainDishSelected)
	{
		List<MainDishController> mains = new List<MainDishController>();
		for (int i = 0; i < m_mains.Count; i++)
		{
			// SpawnPoints needs at least m_mains.Count entries. The raw model path has the form
			// "MainRaws/<model>_raw".
			MainDishModel maindish = new MainDishModel(m_mains[i], "MainRaws/" + m_gameData.Mains[m_mains[i]].Model3D +"_raw");
			MainDishView maindishView = Object.Instantiate<GameObject>(Resources.Load<GameObject>("Cocina/Views/MainDishView")).GetComponent<MainDishView>();
			mains.Add(new MainDishController(maindish, maindishView, SpawnPoints[i].transform, MainDishSelected));
		}
		return mains;
	}

	public List<ToppingController> GetToppings(GameObject[] SpawnPoints, System.Action<ToppingController> ToppingSelected)
	{
		List<ToppingController> toppings = new List<ToppingController>();
		for (int i = 0; i < m_toppings.Count; i++)
		{
			// The last two arguments grow with the count of mains; with 3 mains they are 8 and 5.
			ToppingModel topping = new ToppingModel(m_toppings[i], "Toppings/side_" + m_gameData.Toppings[m_toppings[i]].Model3D , 2 * m_mains.Count+2 , 1.5f * m_mains.Count+0.5f);
			ToppingView toppingView = Object.Instantiate<GameObject>(Resources.Load<GameObject>("Cocina/Views/ToppingView")).GetComponent<ToppingView>();
			toppings.Add(new ToppingController(topping, toppingView, SpawnPoints[i].transform, ToppingSelected));
		}
		return toppings;
	}

	public List<CookingToolController> GetTools(GameObject cookingToolViewPrefab, GameObject[] cookingToolsSpawnPoints, System.Action<CookingToolController> toolSelected)
	{
		List<CookingToolController> result = new List<CookingToolController>();
		List<int> dishesWithToos = new List<int>();
		// For each day tool, this collects the mains of all dishes that use it. By the condition
		// below, -1 enters the list at most once, while other mains are added for every matching
		// dish. The list is cleared after each model is built.
		for (int i = 0; i < m_tools.Count; i++)
		{
			for (int j = 0; j < m_gameData.Dishes.Count; j++)
			{
				if (m_gameData.Dishes[j].Tool == m_tools[i])
				{
					if (!dishesWithToos.Contains(m_gameData.Dishes[j].Main) || m_gameData.Dishes[j].Main > -1)
					{
						dishesWithToos.Add(m_gameData.Dishes[j].Main);
					}
				}
			}
			
			CookingToolModel cookingTool = new CookingToolModel(m_tools[i], "Tools/" + m_gameData.Tools[m_tools[i]].Model3D, m_gameData.Tools[m_tools[i]].CookTime, m_gameData.Tools[m_tools[i]].OvercookTime ,dishesWithToos);
			CookingToolView cookingToolView = Object.Instantiate<GameObject>(cookingToolViewPrefab).GetComponent<CookingToolView>();
			result.Add(new CookingToolController(cookingTool, cookingToolView, cookingToolsSpawnPoints[i].transform, toolSelected));
			dishesWithToos.Clear();
		}
		return result;
	}

	public DrinkController GetDrink(Transform SpawnPoint, System.Action DrinkFilled)
	{
		// Uses the drink row read from the Tools data.
		DrinkModel drink = new DrinkModel(m_gameData.Drink.Id, "Tools/" + m_gameData.Drink.Model3D, m_gameData.Drink.Time);
		DrinkView drinkView = Object.Instantiate<GameObject>(Resources.Load<GameObject>("Cocina/Views/DrinkView")).GetComponent<DrinkView>();
		return new DrinkController(drink, drinkView, SpawnPoint, DrinkFilled);
	}
    
    /// <summary>
    /// Keeps dishes whose main was chosen, plus drinks (main -1). A dish with requirements is added
    /// when all its required mains were chosen. Tools and toppings come from the added dishes.
    /// </summary>
    public void GenerateDayMenu(List<int> mains)
	{
		int currentMain = -1;
		for (int i = 0; i < m_gameData.Dishes.Count; i++)
		{
			// A dish is considered when its own main was chosen or it is a drink; any requirements
			// are checked on top of that.
			if (mains.Contains(m_gameData.Dishes[i].Main) || m_gameData.Dishes[i].Main == -1)
			{
				// There is no duplicate check in this branch, so each matching row is added.
				if (m_gameData.Dishes[i].Requirements == null )
				{
					m_dayMenu.Add(m_gameData.Dishes[i]);
					// A tool is added only once, the first time a dish with a main uses it.
					if (!m_tools.Contains(m_gameData.Dishes[i].Tool) && m_gameData.Dishes[i].Main != -1)
					{
						currentMain = m_gameData.Dishes[i].Main;
						m_tools.Add(m_gameData.Dishes[i].Tool);
					}
					if (!m_toppings.Contains(m_gameData.Dishes[i].Topping) && m_gameData.Dishes[i].Topping >= 0)
					{
						m_toppings.Add(m_gameData.Dishes[i].Topping);
					}
				}else
				{
					// Every requirement is checked; the dish is added after the last one passes.
					for (int j = 0; j < m_gameData.Dishes[i].Requirements.Count; j++)
					{
						if (!mains.Contains(m_gameData.Dishes[i].Requirements[j]))
						{
							break;
						}
						// Example: requirements [2, 3] with mains {2, 3} pass at j=0, then pass at
						// j=1, the last index, so the dish is added. With mains {2} the loop
						// breaks at j=1. Here the tool is added even for a drink dish.
						if (j == m_gameData.Dishes[i].Requirements.Count - 1 && !m_dayMenu.Contains(m_gameData.Dishes[i]))
						{
							m_dayMenu.Add(m_gameData.Dishes[i]);
							if (!m_tools.Contains(m_gameData.Dishes[i].Tool))
							{
								m_tools.Add(m_gameData.Dishes[i].Tool);
							}
							if (!m_toppings.Contains(m_gameData.Dishes[i].Topping) && m_gameData.Dishes[i].Topping >= 0)
							{
								m_toppings.Add(m_gameData.Dishes[i].Topping);
							}
							break;
						}	
					}				
				}					
			}
		}

		// Reorders dishes only among those with equal scores.
		ShuffleByMain(m_dayMenu);
		
	}

	/// <summary>
	/// Groups dishes by score, shuffles each group, then refills every position from the group of
	/// its own score and removes the dish taken. The score at each position stays the same. A
	/// position keeps its dish when no dish in its group passes the test.
	/// </summary>
	private void ShuffleByMain(List<BaseGameData.DishData> list)
	{

		// group by de los scores
		Dictionary<int, List<BaseGameData.DishData>> scores = new Dictionary<int, List<BaseGameData.DishData>>();
		for (int i = 0; i < list.Count; i++)
		{
			if (scores.ContainsKey(list[i].Score))
			{
				scores[list[i].Score].Add(list[i]);
			}else
			{
				scores[list[i].Score] = new List<BaseGameData.DishData>();
				scores[list[i].Score].Add(list[i]);
			}
		}

		// shuffle de las listas agrupadas por score
		foreach (var item in scores)
		{
			// Shuffle runs 1000 times on each group.
			for (int i = 0; i < 1000; i++)
			{
				item.Value.Shuffle();
			}
		}

		for (int i = 0; i < list.Count; i++)
		{
			List<BaseGameData.DishData> currentList = scores[list[i].Score];
			int lastMain=-1;

			for (int j = 0; j < currentList.Count; j++)
			{
				if (list[i] != currentList[j] && list[i].Main != lastMain)
				{
					list[i] = currentList[j];
					currentList.RemoveAt(j);
					lastMain = list[i].Main;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Builds a fresh queue with one ClientMood per loaded mood, in index order 0..Count-1. Each
	/// Matcher must name a type that Type.GetType can find and that derives from Maching, or
	/// creation or the cast fails. A ComboChain of 'X' turns the combo flag on.
	/// </summary>
	public Queue<ClientMood> GetMoods()
	{		
		Queue<ClientMood> moods =  new Queue<ClientMood>();
		for (int i = 0; i < m_gameData.Moods.Count; i++)
		{
			System.Type t = System.Type.GetType(m_gameData.Moods[i].Matcher);
			Maching matcher = (Maching) System.Activator.CreateInstance(t);

			ClientMood mood = new ClientMood ("Mood " + m_gameData.Moods[i].Id, m_gameData.Moods[i].PatienceMin, m_gameData.Moods[i].ScoreMulti, (m_gameData.Moods[i].ComboChain == 'X'? true : false), matcher, m_gameData.Moods[i].Id, m_gameData.Moods[i].Reaction,m_gameData.Moods[i].RestScoreMulti);
			moods.Enqueue(mood);
		}

		return moods;
	}


	/// <summary>
	/// Uses the same reflection as GetMoods but returns only the matchers.
	/// </summary>
	public List<Maching> GetMatchers()
	{
		List<Maching> matchers = new List<Maching>();
		for (int i = 0; i < m_gameData.Moods.Count; i++)
		{
			System.Type t = System.Type.GetType(m_gameData.Moods[i].Matcher);
			Maching matcher = (Maching) System.Activator.CreateInstance(t);

			matchers.Add(matcher);
		}
		return matchers;
	}

	/// <summary>
	/// Scans all dishes linearly and returns true when any dish pairs this main with this topping.
	/// </summary>
	public bool CanAddToppingToMain(int main, int topping)
	{
		for (int i = 0; i < m_gameData.Dishes.Count; i++)
		{
			if (m_gameData.Dishes[i].Main == main && m_gameData.Dishes[i].Topping == topping){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the drink's time, read from the drink row of the Tools data.
	/// </summary>
	internal float GetDrinksUtilTime()
	{
        return m_gameData.Drink.Time;
        
	}
}
