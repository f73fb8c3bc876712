/*
 * Reads the game's tables from CSV text assets under dataPath and fills the collections of
 * BaseGameData: tools and the drink from "Tools", then mains, toppings and dishes from "Dishes",
 * clients from "Clients" and moods from "Moods". Most loaders split the text on '\n', trim each
 * line, split it on ',' and start a counter at -1 so the header line is skipped. The Dishes file
 * is read three times, and each reading keeps a different subset of rows. LoadClients instead
 * reads random blocks of consecutive rows. LoadClientMoods also fills static tables on ClientMood,
 * indexed by row position rather than by mood id.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class CSVBasedGameData : BaseGameData{
	public CSVBasedGameData() : base() {
		
	}

	/// <summary>
	/// Columns are Id, Level, CookTime, OvercookTime, Model3D, Icon and IdTechnique. A row with an
	/// empty Level column is read as the drink instead, keeping only its Id, time (column 2) and
	/// model (column 4), so a later such row overwrites an earlier one. Tools are keyed by Id, so a
	/// repeated Id keeps the last row. Empty fields are left unassigned.
	/// </summary>
	public override void LoadTools() {
		TextAsset toolsFileData;
		toolsFileData = Resources.Load<TextAsset>(dataPath + "Tools");

		int index = -1;
		foreach (string line in toolsFileData.text.Split('\n'))
		{
				string currentLine = line.Trim();
				string[] rowData = currentLine.Split(',');

				// Split always returns at least one element, so the Length test rejects only a
				// row without commas, such as an empty line; a shorter row throws below.
				if (rowData.Length > 1 && index >= 0) {
					if (rowData[1] != string.Empty) {
						BaseGameData.ToolData toolData = new BaseGameData.ToolData();

						if (rowData[0] != string.Empty) {
							toolData.Id = System.Convert.ToInt32(rowData[0]);
						}

						if (rowData[1] != string.Empty) {
							toolData.Level = System.Convert.ToInt32(rowData[1]);
						}

                        if (rowData[2] != string.Empty)
                        {
                            // float.Parse uses the invariant culture here, like the invariant
                            // parse in the fixed test data, so a decimal point is read the
                            // same on every locale.
                            toolData.CookTime = float.Parse(rowData[2], System.Globalization.CultureInfo.InvariantCulture);
                        }

                        if (rowData[3] != string.Empty)
                        {
                            toolData.OvercookTime = float.Parse(rowData[3], System.Globalization.CultureInfo.InvariantCulture);
                        }

                        if (rowData[4] != string.Empty) {
							toolData.Model3D = rowData[4];
						}

						if (rowData[5] != string.Empty) {
							toolData.Icon = rowData[5];
						}

                        if (rowData[6] != string.Empty)
                        {
                            toolData.IdTechnique = System.Convert.ToInt32(rowData[6]);
                        }

                        Tools[toolData.Id] = toolData;

                    }
                    else {

                        if (rowData[0] != string.Empty)
                        {
                            Drink.Id = System.Convert.ToInt32(rowData[0]);
                        }

                        if (rowData[2] != string.Empty)
                        {
                            Drink.Time = float.Parse(rowData[2], System.Globalization.CultureInfo.InvariantCulture);
                        }

                        if (rowData[4] != string.Empty)
                        {
                            Drink.Model3D = rowData[4];
                        }

                    }
				}
				// The counter grows for every line, including skipped ones, so it is the 0-based
				// position of the line after the header.
				index ++;
		}
	}

	/// <summary>
	/// Keeps only Dishes rows with no topping (column 2 empty) and a model in column 6, and
	/// lowercases the model name. A row with an empty main id (column 1) is stored under key -1, so
	/// of several such rows only the last is kept.
	/// </summary>
	public override void LoadMains() {
		TextAsset dishesFileData;
		dishesFileData = Resources.Load<TextAsset>(dataPath + "Dishes");

		int index = -1;
		foreach (string line in dishesFileData.text.Split('\n'))
		{
				string currentLine = line.Trim();
				string[] rowData = currentLine.Split(',');

				if (rowData.Length > 1 && index >= 0 && rowData[2] == string.Empty && rowData[6] != string.Empty) {
					BaseGameData.MainData mainData = new BaseGameData.MainData();

					mainData.Model3D = rowData[6].ToLower();
					if (rowData[1] != string.Empty)
					{
						mainData.Id = System.Convert.ToInt32(rowData[1]);
					}
					else
					{
						mainData.Id = -1;
					}

					Mains[mainData.Id] = mainData;
				}
				index ++;
		}
	}

	/// <summary>
	/// Keeps every Dishes row with a topping id in column 2, keyed by that id. Dishes that share a
	/// topping overwrite each other, so the model comes from the last such row. Unlike LoadMains,
	/// column 6 is not checked here.
	/// </summary>
	public override void LoadToppings() {
		TextAsset dishesFileData;
		dishesFileData = Resources.Load<TextAsset>(dataPath + "Dishes");

		int index = -1;
		foreach (string line in dishesFileData.text.Split('\n'))
		{
				string currentLine = line.Trim();
				string[] rowData = currentLine.Split(',');

				bool isValid = rowData.Length > 1 && index >= 0 && rowData[2] != string.Empty;

				if (isValid) {
					BaseGameData.ToppingData toppingData = new BaseGameData.ToppingData();
					toppingData.Model3D = rowData[6].ToLower();
					toppingData.Id = System.Convert.ToInt32(rowData[2]);

					Toppings[toppingData.Id] = toppingData;
				}
				index ++;
		}
	}

	/// <summary>
	/// Stores every data row, including topping and drink rows, keyed by its position after the
	/// header. A skipped line therefore leaves a gap in the keys. Empty numeric fields are not
	/// assigned.
	/// </summary>
	public override void LoadDishes() {
		TextAsset dishesFileData;
		dishesFileData = Resources.Load<TextAsset>(dataPath + "Dishes");

		int index = -1;
		foreach (string line in dishesFileData.text.Split('\n'))
		{
				string currentLine = line.Trim();
				string[] rowData = currentLine.Split(',');

				if (rowData.Length > 1 && index >= 0) {
					BaseGameData.DishData dishData = new BaseGameData.DishData();

					if (rowData[0] != string.Empty) {
						dishData.Type = System.Convert.ToInt32(rowData[0]);
					}

					if (rowData[1] != string.Empty)
					{
						dishData.Main = System.Convert.ToInt32(rowData[1]);
					}

					if (rowData[2] != string.Empty)
					{
						dishData.Topping = System.Convert.ToInt32(rowData[2]);
					}

					if (rowData[3] != string.Empty)
					{
						dishData.Score = System.Convert.ToInt32(rowData[3]);
					}

					// Requirements are parsed only when column 4 holds a '|'. "2|3" gives [2, 3],
					// while a single id without '|' sets no Requirements.
					if (rowData[4].Contains("|"))
					{
						string[] mainRequirements = rowData[4].Split('|');
						dishData.Requirements = new List<int>();

						for (int i = 0; i < mainRequirements.Length; i++)
						{
							dishData.Requirements.Add(System.Convert.ToInt32(mainRequirements[i]));
						}
					}
					
					if (rowData[5] != string.Empty) {
						dishData.Tool = System.Convert.ToInt32(rowData[5]);
					}
					Dishes[index] = dishData;
				}
				index ++;
		}
	}

	/// <summary>
	/// Reads comensalesNumber clients from random blocks of DesafioDAO.randomComensalesSize
	/// consecutive rows. The file needs at least (comensalesNumber / block size) * block size data
	/// rows after the header.
	/// </summary>
	public override void LoadClients (int comensalesNumber = 20){

        int comensalesCounter = 0;
        TextAsset clientsFileData;
        clientsFileData = Resources.Load<TextAsset>(dataPath + "Clients");

        string[] lineData = clientsFileData.text.Split('\n');

        while (comensalesCounter < comensalesNumber)
        {
            int randIndex = UnityEngine.Random.Range(0, comensalesNumber / DesafioDAO.randomComensalesSize);
            randIndex *= DesafioDAO.randomComensalesSize;
            randIndex += 1;

            Debug.Log("RAND INDEX = " + randIndex);

            // The loop also stops once enough clients are read, so the last block is cut short
            // when comensalesNumber is not a multiple of the block size.
            for (int j = 0; j < DesafioDAO.randomComensalesSize && comensalesCounter < comensalesNumber; j++)
            {
                string currentLine = lineData[randIndex+j].Trim();
                string[] rowData = currentLine.Split(',');

                if (rowData.Length > 0)
                {
                    BaseGameData.ClientData clientData = new BaseGameData.ClientData();
                    // Column 0 holds client types separated by '|', and empty parts are skipped.
                    // For example, "0|1|2" gives [0, 1, 2].
                    string[] clientsTypes = rowData[0].Split('|');


                    for (int i = 0; i < clientsTypes.Length; i++)
                    {
                        if (clientsTypes[i] != string.Empty)
                        {
                            clientData.Types.Add(System.Convert.ToInt32(clientsTypes[i]));
                        }
                    }

                    // Delay in column 1 is required, while MinimumSpots is set only when column 2
                    // holds a value.
                    clientData.Delay = float.Parse(rowData[1], System.Globalization.CultureInfo.InvariantCulture);
                    if (rowData[2] != string.Empty)
                    {
                        clientData.MinimumSpots = System.Convert.ToInt32(rowData[2]);
                    }

                    // Clients are keyed 0..comensalesNumber-1 in read order, not by file row.
                    Clients[comensalesCounter] = clientData;
                    Debug.Log("El cliente [" + comensalesCounter + "] tiene: " + currentLine);
                    comensalesCounter++;
                }
            }
        }

    }

	/// <summary>
	/// Moods are keyed by their Id column, but ClientMood.BaseScoreMulti and RestoPointsModifiers
	/// are indexed by row position. The two agree only when ids run 0, 1, 2 in file order.
	/// ReactionValues is appended to, so a second call adds every pair again.
	/// </summary>
	public override void LoadClientMoods(){
		TextAsset moodFileData;
		moodFileData = Resources.Load<TextAsset>(dataPath + "Moods");

		int index = -1;
		foreach (string line in moodFileData.text.Split('\n'))
		{
				string currentLine = line.Trim();
				string[] rowData = currentLine.Split(',');

				if (rowData.Length > 1 && index >= 0) {
					BaseGameData.MoodData moodData = new BaseGameData.MoodData();

					moodData.Id = System.Convert.ToInt32(rowData[0]);
					moodData.PatienceMin = float.Parse(rowData[1], System.Globalization.CultureInfo.InvariantCulture);
					moodData.ScoreMulti = float.Parse(rowData[2], System.Globalization.CultureInfo.InvariantCulture);
					// ComboChain is the first character of column 3, or a space when that column
					// is empty. GameConfig.GetMoods treats 'X' as a combo.
					moodData.ComboChain = rowData[3] == string.Empty ? ' ' : rowData[3][0];
					// This is a type name that GameConfig instantiates by reflection.
					moodData.Matcher = rowData[4];
					ClientMood.BaseScoreMulti[index] = float.Parse(rowData[2], System.Globalization.CultureInfo.InvariantCulture);
					ClientMood.RestoPointsModifiers[index] = float.Parse(rowData[5], System.Globalization.CultureInfo.InvariantCulture);
					moodData.Reaction = System.Convert.ToInt32(rowData[6]);
					ClientMood.ReactionValues.Add(new KeyValuePair<float, int>(moodData.ScoreMulti, moodData.Reaction));
					Moods[moodData.Id] = moodData;
				}
				index ++;
		}
	}
}
