/*
 * Keeps the simulated game market for one save slot: platforms, games, prices and trending. It
 * creates the save's starting library, then advances it each day, mostly through static methods.
 * Platform and game rows are read and written through the DAO collections; `FillData` filters by
 * predicate, optionally sorts, and optionally caps the count. The daily `Update` coroutine runs
 * three steps in order: console events, then trending decay and retirement of weak games, then
 * top-up generation of new games. The shop-facing queries exclude owned games by building
 * comma-separated id lists for `DAOExcel.valueInList`. Prices pass through a shared multiplier
 * built from life-objective perks, talents and company level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

using DAO;
using UnityEngine;

public class GamingGameLibraryDAO
{
	/// <summary>
	/// Cache of genre icons keyed by sprite name. `GetGenereSprite` fills it on first use.
	/// </summary>
	private static Dictionary<string, Sprite> genereSprites;
	public enum GamingGameGenre
	{
		Action = 1,
		Adventure = 2,
		RPG = 3,
		Simulation = 4,
		Sports = 5,
		Strategy = 6,
		Platforms = 7,
		Sandbox = 8,
		Racing = 9,
		GraphicalAdventure = 10,
		Casual = 11,
		Puzzle = 12,
		GamingPlatform = 13
	}
	public enum ESortBy
	{
		None,
		Score,
		Trending,
		Date
	}
	
	private const float GameLaunchDelay = 5;
	private const float game_default_life = 7f;
	private const int max_starting_games_per_platform = 3;
	private const int min_games_per_platform = 2;

	private static Gaming_genres _generes;
	private static Gaming_name_generations _generationNames;

	/// <summary>
	/// Genre id excluded from every random game generation in this class. Its value matches
	/// `GamingGameGenre.GamingPlatform`.
	/// </summary>
	public const int IdGamingPlatformGenre = 13;

	/// <summary>
	/// Loaded on first access with only rows whose `Channel_type` is 0, then reused for the whole
	/// session.
	/// </summary>
	public static Gaming_genres Generes
	{
		get
		{
			if (_generes == null)
			{
				_generes = new Gaming_genres();
				_generes.FillData(o => o.Channel_type == 0);	
			}
			return _generes;
		}
	}

	/// <summary>
	/// Name fragments for `getRandomName`, loaded once on first access with the same `Channel_type
	/// == 0` filter as `Generes`.
	/// </summary>
	public static Gaming_name_generations GenerationNames
	{
		get
		{
			if (_generationNames == null)
			{
				_generationNames = new Gaming_name_generations();
				_generationNames.FillData(o => o.Channel_type == 0);	
			}
			return _generationNames;
		}
	}

	/// <summary>
	/// Toggles on every non-mobile game generated, so console prices alternate between the cheaper
	/// and dearer parts of `prices_console`.
	/// </summary>
	private static bool lastGameCheap = false;

	public static float[] prices_console = { 12.99f, 24.99f, 34.99f, 49.99f, 59.99f };
	public static float[] prices_mobile = { 0.99f, 1.99f, 2.99f, 5.99f, 10.99f };
	public static int[] MAX_VIDEO_TYPE = {4, 1, 1, 2, 3};

	/// <summary>
	/// Repairs game rows whose `Id_company` is 0 by copying the company of the game's platform and
	/// saving each row.
	/// </summary>
	public static void Init()
	{
		Gaming_games games = new Gaming_games();
		games.FillData(o => o.Id_company == 0);
		foreach(Gaming_game game in games)
		{
			var platform = DAO.DAOExcel.Gaming_platform.getByid(game.Id_platform);
			game.Id_company = platform.Id_company;
			game.Save();
		}
	}

	/// <summary>
	/// Seeds a new save: default games first, then launch games, then makes sure the player owns
	/// exactly one game on platform 32. If an active game already exists on that platform, the
	/// first one found is marked purchased. Otherwise a new random game is generated there and
	/// marked purchased.
	/// </summary>
	public static void createLibrary(Engine eng, int savegame)
	{
		GenerateDefaultGames(savegame);
		GenerateLaunchGames(savegame);

		bool addDLCpc = true;

		// Searches across all platforms for active games at the current day, so the library
		// generated just above is already visible here.
		var activeGames = GetActiveGames(Game.instance.GetEngine().current_day, Engine.GetSavegame());
		foreach (var game in activeGames)
		{
			if (game.Id_platform == 32)
			{
				//First time add the PC game
				GamingGamesOwnedDAO.AddPurchasedGame((int)game.Id, StoreDAO.PuchaseState.Purchased);
				addDLCpc = false;
				break;
			}
		}


		if (addDLCpc)
		{
			var platform = DAO.DAOExcel.Gaming_platform.getByid(32); //Free PC game

			var gameF = GenerateNewRandomgame(platform, Game.instance.GetEngine().current_day, Generes, Engine.GetSavegame(), false);
			GamingGamesOwnedDAO.AddPurchasedGame((int)gameF.Id, StoreDAO.PuchaseState.Purchased);
		}
	}

    /// <summary>
    /// Calcula la traccion actual de la consola dependiendo de su fecha de lanzamiento y de su fecha de retiro.
    /// 
    /// Al principio tendra un valor mínimo, despues incrementara su traccion hasta llegar a la traccion máxima marcada de la consola con la fecha de lanzamiento. 
    /// Cuando se cumpla la fecha de retiro, la traccion vuelve a reducirse hasta llegar a cero.
    /// </summary>
    /// <param name="console"> La plataforma que estoy buscando </param>
    /// <param name="current_date"> La fecha actual</param>
    /// <returns></returns>
    public static float getTimelyTraction(Gaming_platform console, float current_date)
	{
        float initial_traction = 0.8f;
        float final_traction = 0.5f;
        float date_mid_perc = 1.0f; // Porcentaje de traction maxima alcazada

		// Lifetime length in days, used below to turn the current date into a 0..1 fraction of the
		// platform's life.
		float diff_dates = console.Retire_date - console.Launch_date;

        // After retirement the result is a flat half of the platform traction. Before launch it is
        // 0.8 of it.
        if (current_date > console.Retire_date)
		{
            return (final_traction * console.Traction);
        }

        if (current_date < console.Launch_date)
        {
            return (initial_traction * console.Traction);
        }


        float diff_current_launch = current_date - console.Launch_date;
        float perc_date = (diff_current_launch / diff_dates);

        if (perc_date > date_mid_perc)
        {
            return console.Traction * Mathf.Lerp(1,final_traction, ((perc_date-date_mid_perc)/(1-date_mid_perc)));
        }

        // Ramps from 0.8×Traction at launch to full Traction at retirement. Example: Traction 100,
        // launch 0, retire 1000, day 500 gives perc_date 0.5 and Lerp(0.8, 1, 0.5) = 0.9, so the
        // result is 90.
        return console.Traction * Mathf.Lerp(initial_traction, 1, perc_date / date_mid_perc);
    }

    /// <summary>
    /// Depreciates the base price linearly so that it loses half of its value over the platform's
    /// lifetime, then applies the shared price multiplier and a floor.
    /// </summary>
    public static float GetConsolePrice(Gaming_platform cons, float current_date)
    {        
        // While no game instance exists or it is still loading, talents and perks cannot be read,
        // so the rounded base price is returned.
        if (Game.instance == null || Game.instance.loading)
        {
            return Mathf.RoundToInt(cons.Price);
        }

        float talentBonus = 0;
        if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.OffPrice))
        {
            talentBonus = Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.OffPrice) / 100f;
        }

        float companyBonus = 0;
        if (CompanyDAO.getCompanyLevel((int)cons.Id_company) >= 2)
        {
            companyBonus = 0.15f;
        }

        // Shared multiplier. Example: perk 0, OffPrice talent at 10 (becomes 0.1), company level 2
        // or more (0.15) gives 1 - 0.1 - 0.15 = 0.75.
        float priceChange = 1.0f + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices) - talentBonus - companyBonus;
        float day_diff = cons.Retire_date - cons.Launch_date;
        float year_diff = (day_diff / 365);

        float amount_down_year = cons.Price * 0.5f / year_diff;

        // Example: Price 300 with a five-year life depreciates by 30 per year. At day 730 that is
        // 300 - 60 = 240, and with a multiplier of 0.75 the result is 180.
        float calcPrice = (cons.Price - amount_down_year * (current_date - cons.Launch_date) / 365) * priceChange;

        // The floor comes from game balance data when it is set; otherwise it is 1.
        float minimumPrice = 1;
        if(DAO.DAOExcel.Game_balance.min_console_price_reward != null)
        {
            minimumPrice = DAO.DAOExcel.Game_balance.min_console_price_reward.Value;
        }

        return Mathf.RoundToInt(Mathf.Max(calcPrice, minimumPrice));
    }

	/// <summary>
	/// Dependiendo del valor de la traccion actual de los platform, obtiene el porcentaje de ventas correspondiente para dichos platform
	/// </summary>
	public static Dictionary<long, float> GetTractionsPlatforms(Gaming_platforms platforms) 
	{
		// Dictionary.Add throws if two platforms in the collection share an Id.
		Dictionary<long, float> traction_per_platform = new Dictionary<long, float>();

        float total_traction = 0; 
		foreach(Gaming_platform game_platform in platforms)
		{
			float traction = getTimelyTraction(game_platform, Engine.Get().current_day);
            traction_per_platform.Add(game_platform.Id, traction);
            total_traction += traction;
		}

        // Normalizes the values into shares of the total. Example: 40 and 60 become 0.4 and 0.6.
        // If the total is 0, the raw values are returned unchanged.
        if (total_traction > 0)
        {
            foreach (Gaming_platform game_platform in platforms)
            {
                float new_traction = traction_per_platform[game_platform.Id];
                new_traction = new_traction / total_traction;
                traction_per_platform[game_platform.Id] = new_traction;
            }
        }
        return traction_per_platform;
	}

	/// <summary>
	/// Obtiene una lista de todos los platforms que estan en el mercado actualmente
	/// </summary>
	public static Gaming_platforms GetActivePlatforms(float current_date)
	{
		Gaming_platforms platforms = new Gaming_platforms();
		// Launch and retire bounds are inclusive, and platform type 4 is always left out of
		// "active" platforms.
		platforms.FillData(o => o.Launch_date <= current_date && o.Retire_date >= current_date && o.Platform_type !=4);
		
		return platforms;
	}

    public static Gaming_platforms GetActiveConsoles(float current_date)
    {
        Gaming_platforms gamePlatforms = new Gaming_platforms();
        gamePlatforms.FillData(o => o.Launch_date <= current_date && o.Retire_date >= current_date && o.Platform_type == 0);

        return gamePlatforms;
    }

    public static Gaming_platforms GetActiveTablets(float current_date)
    {
        Gaming_platforms gamePlatforms = new Gaming_platforms();
        gamePlatforms.FillData(o => o.Launch_date <= current_date && o.Retire_date >= current_date && o.Platform_type == 2);

        return gamePlatforms;
    }

    /// <summary>
    /// Obtiene una lista de todos los juegos de consola que estan en el mercado actualmente
    /// </summary>
    public static Gaming_games GetActiveGames(float current_date, int savegame)
	{
		Gaming_games games = new Gaming_games();
        // Not filtered by platform, so retro and retired-platform games count if their own dates
        // are active.
        games.FillData(o => o.Launch_date <= current_date && o.Retire_date >= current_date && o.Id_savegame == savegame);
		
		return games;
	}

    public static Gaming_games GetNextLaunchGames()
    {
        Gaming_games games = new Gaming_games();
        // Includes games launching today, so it overlaps with `GetActiveGames` on the launch day.
        games.FillData(o => o.Launch_date >= Engine.Get().current_day && o.Id_savegame == Engine.GetSavegame());

        return games;
    }

	/// <summary>
	/// Obtiene una lista de todos los juegos de consola que estan en el mercado actualmente
	/// </summary>
	public static Gaming_games GetActiveGames(float current_date, int savegame, ESortBy sort, GamingGameGenre[] genere, GamingPlatformDAO.GamingPlatform[] platform)
	{
		Gaming_games games = new Gaming_games();
		
		// Joins the genre ids into a comma-separated list for `DAOExcel.valueInList`. An empty
		// array leaves the string empty, which is why the branches below skip that filter
		// entirely.
		string sGenre = string.Empty;
		foreach(GamingGameGenre g in genere)
		{
			if(sGenre == string.Empty)
			{
				sGenre += ((int)g).ToString();
			}
			else
			{
				sGenre += "," + ((int)g).ToString();
			}
		}
		
		string sPlat = string.Empty;
		foreach(GamingPlatformDAO.GamingPlatform p in platform)
		{
			if(sPlat == string.Empty)
			{
				sPlat += ((int)p).ToString();
			}
			else
			{
				sPlat += "," + ((int)p).ToString();
			}
		}
		
		// One branch per combination of empty and non-empty filters. Each branch uses the same
		// comparator, which sorts descending (highest rating, trending or newest first) and keeps
		// the load order for `ESortBy.None`.
		if(genere.Length == 0 && platform.Length == 0)
		{
			games.FillData(o => o.Launch_date <= current_date && o.Retire_date >= current_date && o.Id_savegame == savegame,
                (Gaming_game x, Gaming_game y) =>
				{
					if(sort == ESortBy.None) return 0;
					if(sort == ESortBy.Score) return y.Rating.CompareTo(x.Rating);
					if(sort == ESortBy.Trending) return y.Trending_current.CompareTo(x.Trending_current);
					if(sort == ESortBy.Date) return y.Launch_date.CompareTo(x.Launch_date);
					return 0;
				});
		}
		else if(genere.Length == 0 && platform.Length>0)
		{
			games.FillData(
				o => o.Launch_date <= current_date && o.Retire_date >= current_date && o.Id_savegame == savegame && DAOExcel.valueInList(o.Id_platform,sPlat),
				(Gaming_game x, Gaming_game y)
					=>
				{
					if(sort == ESortBy.None) return 0;
					if(sort == ESortBy.Score) return y.Rating.CompareTo(x.Rating);
					if(sort == ESortBy.Trending) return y.Trending_current.CompareTo(x.Trending_current);
					if(sort == ESortBy.Date) return y.Launch_date.CompareTo(x.Launch_date);
					return 0;
				});
		}
		else if(genere.Length > 0 && platform.Length == 0)
		{
			games.FillData(
				o => o.Launch_date <= current_date && o.Retire_date >= current_date && o.Id_savegame == savegame && DAOExcel.valueInList(o.Id_genre,sGenre),
				(Gaming_game x, Gaming_game y)
					=>
				{
					if(sort == ESortBy.None) return 0;
					if(sort == ESortBy.Score) return y.Rating.CompareTo(x.Rating);
					if(sort == ESortBy.Trending) return y.Trending_current.CompareTo(x.Trending_current);
					if(sort == ESortBy.Date) return y.Launch_date.CompareTo(x.Launch_date);
					return 0;
				});
		}
		else if(genere.Length > 0 && platform.Length > 0)
		{
			games.FillData(
				o => o.Launch_date <= current_date && o.Retire_date >= current_date && o.Id_savegame == savegame && DAOExcel.valueInList(o.Id_genre,sGenre) && DAOExcel.valueInList(o.Id_platform,sPlat),
				(Gaming_game x, Gaming_game y)
					=>
				{
					if(sort == ESortBy.None) return 0;
					if(sort == ESortBy.Score) return y.Rating.CompareTo(x.Rating);
					if(sort == ESortBy.Trending) return y.Trending_current.CompareTo(x.Trending_current);
					if(sort == ESortBy.Date) return y.Launch_date.CompareTo(x.Launch_date);
					return 0;
				});
		}
		
		return games;
	}

	/// <summary>
	/// Genera los juegos iniciales, leyendo del fichero defaults y anadiendo a la base de datos dichos juegos.
	/// 
	/// Este metodo solo se llamara cuando se inicialice la base de datos
	/// </summary>
	private static void GenerateDefaultGames(int savegame)
	{
		// Copies every default row into the given save. Trending_current starts at Trending_start
		// and sales start at 0.
		Gaming_game_defaults games = new Gaming_game_defaults();
		games.GetAll();
		foreach(var g in games)
		{
			Gaming_game newGame = new Gaming_game();
			newGame.Name = g.Name;
			newGame.Id_genre = g.Id_genre;
			newGame.Id_platform = g.Id_platform;
			newGame.State = 0;
			newGame.Anounce_date = g.Anounce_date;
			newGame.Launch_date = g.Launch_date;
			newGame.Retire_date = g.Retire_date;
			newGame.Hype = g.Hype;
			newGame.Rating = g.Rating;
			newGame.Trending_start = g.Trending_start;
			newGame.Trending_grow = g.Trending_grow;
			newGame.Trending_date_change = g.Trending_date_change;
			newGame.Trending_decrease = g.Trending_decrease;
			newGame.Trending_current = g.Trending_start;
			newGame.Sales = 0;
			newGame.Price = g.Price;
			newGame.Id_savegame = savegame;
			// Links the copy back to its template, which `GetGameForDefaultID` relies on to find
			// it later.
			newGame.Id_default = g.Id;
			
			var platform =GamingPlatformDAO.GetPlatformById(newGame.Id_platform);
			newGame.Id_company = platform.Id_company;
			
			newGame.Save();
		}
	}

	/// <summary>
	/// Genera una serie de juegos iniciales que comenzaran a estar disponibles desde el inicio del juego.
	/// Estos juegos no tienen en cuenta el lanzamiento de la consola para dejar personalizar dichos valores.
	/// 
	/// La idea es generar pocos juegos de cada consola que estara disponible desde el inicio del juego
	/// </summary>
	private static void GenerateLaunchGames(int savegame)
	{
        // Platforms already on the market at day 0.
        Gaming_platforms platforms = GetActivePlatforms(0);
		foreach (Gaming_platform p in platforms)
		{
			// Generating at day -7 puts the announce date at -7 and the launch date at -2, so
			// these games are already on sale when play starts. The default traction of -1 makes
			// the generator use each platform's own Traction.
			GenerateConsoleGames(p, -7f, savegame);
		}
	}

	public static Gaming_game GetGameForID(long id)
	{
        // Any exception from the lookup is logged as a warning and turned into a null result. The
        // int overload below does not catch.
        Gaming_game game = null;
        try
        {
            game = DAOExcel.Gaming_game.getByid(id);
        }
        catch(Exception e)
        {
            Debug.LogWarning(e.Message);
        }
        return game;
    }
    
    public static Gaming_game GetGameForDefaultID(long id)
    {
        Gaming_games games = new Gaming_games();
        // Matches Id_default equal to id in the current savegame with a limit of 1.
        games.FillData(o => o.Id_default == id && o.Id_savegame == Engine.GetSavegame(), null, 1);

        if (games.Count < 1)
        {
            return null;
        }

        return games[0];
    }


	/// <summary>
	/// When driven as a Unity coroutine, console events run first, with a frame between each kind
	/// of event. This order lets retirements cap game dates and lets announcements add games before
	/// trending is updated and before the top-up pass counts games per platform.
	/// </summary>
	public static IEnumerator Update(float current_date, int day, int savegame, float delta_time)
	{
        yield return UpdateConsoles(day, current_date, savegame);
		UpdateGames(current_date, delta_time, savegame);
		yield return null;
		
		GenerateNewGames(current_date,savegame);
		yield return null;
	}

    /// <summary>
    /// Gives the player one game from a company. It returns false without doing anything when there
    /// is no free game slot, and shows the alert only if no other popup is open and the tutorial is
    /// off.
    /// </summary>
    public static bool SendCompanyPresent(int idCompany)
    {
        if (GamingGamesOwnedDAO.FreeGamesSpace() < 1)
        {
            if(!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
            {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_game_space_text"));
            }
            return false;
        }

        var initGames = GetActiveNotOwnedGamesForCompany(idCompany);
        
        // Prefers a random active game from that company that the player does not own; if there is
        // none, a new game is generated so a gift always exists.
        if (initGames.Count > 0)
        {
            initGames.Shuffle();
            Debug.Log("Envamos regalooo!");        
            CompanyDAO.CollectCompanyPresent(idCompany);
			Engine.Get().CompanyGamePresent(initGames[0]);
        }
        else 
        {
            Debug.Log("Deberiamos crear un juego para poder regalarlo");

            var activeGenres = Generes.FindAll(g => g.Id != IdGamingPlatformGenre);
            var platforms = GamingPlatformDAO.GetAllPlatforms();
            
            // Uses the first platform of that company, or a random platform if the company has
            // none.
            var activePlat = platforms.Find(p => p.Id_company == idCompany);
            if (activePlat == null)
            {
                activePlat = platforms[MathFuncs.RandomRange(0, platforms.Count - 1)];
            }
            // Creamos el juego para regalarlo
            var game = GenerateNewRandomgame(activePlat, Engine.Get().current_day, activeGenres, Engine.GetSavegame(), false);
            CompanyDAO.CollectCompanyPresent(idCompany);
			Engine.Get().CompanyGamePresent(game);
        }
        return true;       
    }

    /// <summary>
    /// Top-up pass: for each active platform plus each owned retro platform, adds at most one new
    /// game per call if the platform has too few healthy games.
    /// </summary>
    private static void GenerateNewGames(float current_date, int savegame) 
	{               
		var activeGenres = Generes.FindAll(g => g.Id != IdGamingPlatformGenre);

        var activePlatforms = GetActivePlatforms(current_date);
        var retroPlats = GamingPlatformDAO.GetRetroOwned();
        activePlatforms.AddRange(retroPlats);

        foreach(var cons in activePlatforms)
		{
            var activeConsoleGames = new Gaming_games();
            // Counts as healthy a game that has launched, retired no more than 7 days ago, belongs
            // to this platform and has trending above 30.
            activeConsoleGames.FillData(o => o.Id_savegame == savegame && o.Launch_date <= current_date && o.Retire_date > current_date - 7 && o.Id_platform == cons.Id && o.Trending_current > 30);
			// Unity's int Random.Range excludes its maximum, so the target is 2 to 4 plus the
			// current house value. Example: house 1 and a roll of 2 give 5; with 3 healthy games,
			// one new game is created.
			int validAmmount = min_games_per_platform + UnityEngine.Random.Range(0, 3) + Engine.Get().current_house;

			if (activeConsoleGames.Count < validAmmount)
			{
				GenerateNewRandomgame(cons, current_date, activeGenres, savegame, false);
			}
		}
	}

	private static void UpdateGames(float current_date, float delta_time, int savegame)
	{
		// Trending rises by Trending_grow per unit of delta_time until Launch_date +
		// Trending_date_change, then falls by Trending_decrease, clamped to 0..100. Example: 22
		// with decrease 3 and delta 1 becomes 19.
		DAOExcel.Gaming_game.UpdateData(o => o.Trending_current = Mathf.Clamp(o.Trending_current + delta_time*(current_date > o.Launch_date+o.Trending_date_change ? -o.Trending_decrease : o.Trending_grow), 0, 100), 
            o => o.Launch_date <= current_date && o.Retire_date > current_date);
        // Runs after the trending update, so a game that has just dropped to 20 or below is
        // retired today. In the example above, 19 retires the game at once.
        DAOExcel.Gaming_game.UpdateData(o=> o.Retire_date = current_date, o=> o.Launch_date < current_date && o.Retire_date > current_date && o.Trending_current <= 20);
    }

	/// <summary>
	/// Each query matches dates inside [day, day+1), so every event fires on exactly one day.
	/// Platform rows are global and are not filtered by save slot.
	/// </summary>
	private static IEnumerator UpdateConsoles(int day, float current_day, int savegame)
	{
		Gaming_platforms consoles;
		
		// Consola anunciada
		consoles = new Gaming_platforms();
		consoles.FillData(o=> o.Anounce_date >= day && o.Anounce_date < day+1);
		CheckConsolesState(consoles, day, current_day, "anounce_date", "alert_new_console_anounced", true, savegame);
		yield return null;
				
		// Consola lanzada
		consoles = new Gaming_platforms();
		consoles.FillData(o=> o.Launch_date >= day && o.Launch_date < day+1);
		CheckConsolesState(consoles, day, current_day, "launch_date", "alert_new_console_out", false, savegame);
		yield return null;

        // Consola retirada - Anunciada
        consoles = new Gaming_platforms();
        consoles.FillData(o => o.Anounce_retire_date >= day && o.Anounce_retire_date < day + 1);
        CheckConsolesState(consoles, day, current_day, "anounce_retire_date", "alert_retire_console_anounced", false, savegame);
        yield return null;

        // Consola retirada
        consoles = new Gaming_platforms();
		consoles.FillData(o=> o.Retire_date >= day && o.Retire_date < day+1);
		CheckConsolesState(consoles, day, current_day, "retire_date", "alert_retire_console", false, savegame);
		yield return null;
	}
	
	public static string getConsoleModel(string platf)
	{
		return LocaleManager.getLiteral("console_name_" + platf.ToLower());
	}
	
	public static string getConsoleBrand(string platf)
	{
		return LocaleManager.getLiteral("console_brand_" + platf.ToLower());
	}
	
	public static string getConsoleFullName(string platf)
	{
		// This one platform name is shown without its brand prefix.
		if (platf == "ConsoleB1G2")
		{
			return getConsoleModel(platf);
		}
		return getConsoleBrand(platf) + " " + getConsoleModel(platf);
	}
	
	public static string getGenreName(GamingGameGenre genre)
	{
		return LocaleManager.getLiteral("game_genre_" + genre.ToString().ToLower());
	}

	/// <summary>
	/// For each matched console, builds the localized alert, optionally generates games, and queues
	/// a news notification. The db_field argument only matters for the "retire_date" check below.
	/// </summary>
	private static void CheckConsolesState(Gaming_platforms consoles, int day, float current_day, string db_field, string message, bool generate_games, int savegame)
	{
		Gaming_platform cons = null;
		for(int i=0; i<consoles.Count; ++i)
		{
			cons = consoles[i];

			string msg = LocaleManager.getLiteral(message,"console_name",getConsoleModel(cons.Name), "console_brand",getConsoleBrand(cons.Name));
			if (generate_games)
			{
				// Announced consoles get 1 to 3 games with traction 0. That gives a trending-start
				// factor of 0.5 in `GenerateNewRandomgame`, and an agenda entry is added at the
				// console's launch date.
				GenerateConsoleGames(cons, current_day,savegame, 0f);

                Engine.Get().agendaDAO.InsertNewRow((int)cons.Launch_date, (int)current_day, "_agenda_new_platform", YoutubersEnums.AgendaDAORowType.release_platform, cons.Id.ToString());
			}

            UINotification.Data data = new UINotification.Data(UINotification.EType.NEWS);
            data.des = msg;
            data.sprite = GamingPlatformDAO.GetPlatformImage(cons);
            data.resting = 0.0f;
            UIController.instance.uiNotificationsManager.EnqueueNotification(data);
            
            if (db_field == "retire_date")
			{
				// When a console retires, every game of that platform in this save that is still
				// live has its retire date cut to today.
				DAOExcel.Gaming_game.UpdateData(o=> o.Retire_date = current_day, o=> o.Id_savegame == savegame && o.Retire_date > current_day && o.Id_platform == cons.Id);
			}
		}
	}

	private static void GenerateConsoleGames(Gaming_platform cons, float current_date, int savegame, float cons_traction = -1 )
	{
		var validGenres = Generes.FindAll(g => g.Id != IdGamingPlatformGenre);
		// How many games to create is decided by `MathFuncs.RandomRange(1, 4)`, and each game uses
		// the same genre list without the platform genre.
		int ammount = MathFuncs.RandomRange(1, 4);
		for (int i = 0; i < ammount; ++i)
		{
			GenerateNewRandomgame(cons, current_date, validGenres, savegame, true, cons_traction);
		}
	}

	public static string getRandomName(int genre)
	{
		// Negative genres fall back to 0, which only matches generic name fragments.
		if(genre < 0) genre = 0;
		// Chooses between a two-part name and a three-part name.
		int nmbParts = MathFuncs.RandomRange(0, 10);
		
		if(nmbParts>6) nmbParts = 3;
		else nmbParts = 2;

		string name = string.Empty;

		for (int genPartPos = 0; genPartPos < nmbParts; ++genPartPos)
		{
			// Fragment i is drawn from rows at Position i+1 that are generic (genre 0) or match
			// the genre. A position with no rows is skipped, so the name can be shorter or even
			// empty.
			var part = GenerationNames.FindAll(gn=>gn.Position == genPartPos+1 && (gn.Genre == 0 || gn.Genre == genre));
			if (part.Count > 0)
			{
				var genPart = part[UnityEngine.Random.Range(0, part.Count)];
				if (name != string.Empty) name += " ";
				name += genPart.Name;
			}
		}

		name = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(name);
		return name;

	}                   

	/// <summary>
	/// Traction de la consola, de 0 a 100
	/// </summary>
	/// <returns> Devuelve un valor entre 0.0 y 1.0</returns>
	public static float getConsoleTrending(Gaming_platform platf, float current_date)
	{
        // Results in a value between 0,15-0,8 for a rating bonus
        float max_yield = 100f;
        // Constant added after the decay term, so the raw value (before scaling) stays above 30.
        float yield_decrease = 30f;
        float traction_mult = 0.3f; // How fast the value recovers
        float trending = 0f;

        // Before launch the raw trending is 0, and only the weighted traction term below
        // contributes.
        if (platf.Launch_date > current_date)
        {
            trending = 0f;
        }

        else if (platf.Retire_date >= 0)
        {
            float time_since_launch = current_date - platf.Launch_date;
            // Holds the retire date itself. Subtracting Launch_date below turns it into the
            // platform's lifetime.
            float time_tilL_cutoff = platf.Retire_date;

            // Some consoles don't have a cut-off date
            if (time_tilL_cutoff > 90000f)
            {
                // Retire dates above 90000 are treated as "no cutoff", and the window is moved 600
                // days past the current date.
                time_tilL_cutoff = current_date + 600;
            }
			
            // Fraction of the lifetime elapsed, scaled by 750. At the retire date this gives 750.
            time_since_launch /= (time_tilL_cutoff - platf.Launch_date);
            time_since_launch *= 750f;   // Scale to make this less dependant on value ranges of years

            // Example at retirement: 750^0.3 ≈ 7.29, 100 / 7.29 ≈ 13.7, plus 30 gives 43.7, which
            // becomes 0.437 after dividing by 100.
            trending = max_yield / Mathf.Pow(time_since_launch, traction_mult) + yield_decrease;  // Lowest value at platf.Retire_date -> No-cutoff
			
            // Trending entre 0.0 - 100.0 -> Convertimos al valor entre 0.0 y 1.0
            trending /= 100.0f;
        }
        else
        {
            // Compute future month out
            float time_since_launch = (3000f + platf.Launch_date) / 100;  // Random 30 year cutoff when there is none

            trending = max_yield / Mathf.Pow(time_since_launch, traction_mult) + yield_decrease;
            trending /= 100.0f;
		}
		
		// Simplifies to 0.75 × trending + 0.5 × timely traction / 100. Example: 0.437 and a timely
		// traction of 90 give 0.328 + 0.45 ≈ 0.78.
		float finaltraction = (trending * 1.5f + 2 * (getTimelyTraction(platf, current_date) / 100) * 0.5f) / 2;
		
		return finaltraction;
    }

	public static int GetCurrentTrending(Gaming_game game, float current_date)
	{
		// Returns a direction: 1 rising, 0 flat, -1 falling. It is 0 before launch. After the turn
		// point given by Trending_date_change the thresholds are 70 and 50; before it they are 40
		// and 0.
		float diffTime = current_date - game.Launch_date;
		if(diffTime <= 0) return 0;
		
		// JS Game
		if(diffTime > game.Trending_date_change)
		{
			// Up or down
			if(game.Trending_current > 70) return 1;
			else if(game.Trending_current > 50) return 0;
			else return -1;
		}
		else
		{
			if(game.Trending_current > 40) return 1;
			else if(game.Trending_current > 0) return 0;
			else return -1;
		}
	}
	
	public static int getNumStarsRating(long rating)
	{
		// rating/2 is long division and already truncates. Example: 7 gives 3, and 0 or 1 give 0,
		// which is raised to the one-star minimum.
		int numStars = (int)Mathf.Floor(rating/2);
		if(numStars == 0)numStars = 1;
		return numStars;
	}

	/// <summary>
	/// Builds a random game on the given platform and saves it. The genre, name, hype, rating,
	/// trending curve, dates and price are all drawn here.
	/// </summary>
	public static Gaming_game GenerateNewRandomgame (Gaming_platform cons, float current_date, List<Gaming_genre> genres, int savegame, bool is_console_launch, float cons_traction = -1)
	{
		Gaming_game gameData = new Gaming_game();

		int genre = MathFuncs.RandomRange(0, genres.Count);
		gameData.Id_genre = genres[genre].Id;

		gameData.Name = MathFuncs.toTitleCase(getRandomName((int)gameData.Id_genre));
		
		gameData.Id_platform = cons.Id;
        gameData.Id_company = cons.Id_company;

		// High hype (7 or more) sends the rating to one of two different random ranges depending
		// on a second roll; otherwise a single range is used.
		gameData.Hype = Mathf.Clamp (MathFuncs.NormalizedRandom(0,13,4),0,10);
		if (gameData.Hype >= 7) {
			int isHyped = MathFuncs.RandomRange (0, 11);
			if (isHyped >= 7) {
				gameData.Rating = Mathf.Clamp (MathFuncs.NormalizedRandom(0, 10-2, 4) ,0, 10);
			} else {
				gameData.Rating = Mathf.Clamp(MathFuncs.NormalizedRandom(5, 13, 4) , 0, 10);
			}
		} else {
			gameData.Rating = Mathf.Clamp(MathFuncs.NormalizedRandom(0, 13, 4) , 0, 10);
		}
		
		// The growth ramp, decay ramp, turn point and starting value of the trending curve come
		// from a random shark profile.
		var nextJSG = JumpingSharkGrafData.getRandomShark ();
		gameData.Trending_grow = nextJSG.growing_ramp;
		gameData.Trending_decrease = nextJSG.decrease_ramp;
		gameData.Trending_date_change = nextJSG.jumping_shark_time;
		
		gameData.Anounce_date = current_date;
		// Launch comes 5 days after the announcement. The retire date is set far in the future,
		// and the game actually ends through `UpdateGames` or through its console's retirement.
		gameData.Launch_date = current_date + 5;
		gameData.Retire_date = current_date + 20000;
        gameData.Id_savegame = savegame;        
        
        // A negative value means "use the platform's own Traction". An explicit 0 is kept.
        if(cons_traction < 0)
            cons_traction = cons.Traction;

        // Rating shifts the start by 2 points per point away from 5. Traction scales it between
        // 0.5× and 1×. Example: start 40 and rating 8 give 46; traction 60 gives ×0.8, so 36.8.
        gameData.Trending_start = Mathf.Clamp(nextJSG.starting_value + (gameData.Rating - 5) * 2, 0, 100) * (cons_traction/ 100f * 0.5f + 0.5f);
		// Growth is also shifted by rating - 5. If that makes it negative, growth is zeroed and
		// the turn point comes 2 days earlier, floored at 0.
		gameData.Trending_grow += gameData.Rating - 5;
        if (gameData.Trending_grow < 0)
        {
            gameData.Trending_grow = 0;
            gameData.Trending_date_change -= 2;
            if (gameData.Trending_date_change < 0) gameData.Trending_date_change = 0;
        }

		gameData.Trending_current = Mathf.Clamp(gameData.Trending_start, 0, 100);
        gameData.Trending_start = Mathf.Clamp(gameData.Trending_start, 0, 100);

        // Mobile platforms draw from the mobile table. Consoles alternate via `lastGameCheap`
        // between indices from 3 up and indices from 0 below 3.
        if (cons.Is_mobile == 1)
            gameData.Price = prices_mobile[MathFuncs.RandomRange(0, prices_mobile.Length)];
        else
        {
            if (lastGameCheap)
                gameData.Price = prices_console[MathFuncs.RandomRange(3, prices_console.Length)];
            else
                gameData.Price = prices_console[MathFuncs.RandomRange(0, 3)];
            lastGameCheap = !lastGameCheap;
        }

		gameData.Num_types_video_done = MathFuncs.stringArrayInit(0, EnumUtil.GetLength<VideoMaker.VideoType>());
		// The stored save slot is the engine's current save, replacing the savegame argument
		// assigned earlier.
		gameData.Id_savegame = Engine.GetSavegame();
		gameData.Save();

		return gameData;
	}

	public static Gaming_game GetGameForID(int id)
	{
        return DAOExcel.Gaming_game.getByid((long)id);
	}

	public bool isGameRetired(Gaming_game game, float current_day)
	{
		// A game counts as retired from its retire date onward, that day included.
		if(current_day >= game.Retire_date)return true;
		else return false;
	}

	/// <summary>
	/// Applies the same perk, talent and company multiplier as `GetConsolePrice`, without
	/// depreciation or floor. Example: 59.99 × 0.75 rounds to 45.
	/// </summary>
	public static int GetEditionPrice(Gaming_game _game)
    {
        if (Game.instance == null || Game.instance.loading)
        {
            return Mathf.RoundToInt(_game.Price);
        }

		float talentBonus = 0;
		if(Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.OffPrice))
		{
			talentBonus = Engine.Get().talentController.talentTree.getValue(TalentTree.TalentType.OffPrice) / 100f;
		}

		float companyBonus = 0;
		if (CompanyDAO.getCompanyLevel((int)_game.Id_company) >= 2)
		{
			companyBonus = 0.15f;
		}

		float _price_change = 1.0f + Game.instance.GetEngine().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices) - talentBonus - companyBonus;
        float _final_price_change = UnityEngine.Mathf.RoundToInt(_game.Price * _price_change);

        return (int)_final_price_change;
    }

    /// <summary>
    /// The genre id is cast to the enum and its name is used as the sprite key. An id outside the
    /// enum becomes a number string, is not found, and produces an error log and a null result.
    /// </summary>
    public static Sprite GetGenereSprite(long genereID)
    {
		var key = (GamingGameGenre)genereID;

        if (genereSprites == null)
        {
            genereSprites = new Dictionary<string, Sprite>();
            var sprites = Resources.LoadAll<Sprite>("Generes/Iconos generos");
            for (int i = 0; i < sprites.Length; ++i)
            {
                // Sprite names must be unique in the folder, because Dictionary.Add throws on a
                // duplicate key.
                genereSprites.Add(sprites[i].name, sprites[i]); 
            }
            Resources.UnloadUnusedAssets();
        }

		if(genereSprites.ContainsKey(key.ToString()))
		{
			return genereSprites[key.ToString()];
		}

		Debug.LogError("genere sprite not found: " + key.ToString());
		return null;
    }

    public static int GetOwnedGamesCount()
    {
        Gaming_game_owneds allGames = new Gaming_game_owneds();
        // Counts owned rows in the purchased state across the whole table, with no save-slot
        // filter.
        allGames.FillData(o => o.Purchasestate == (long)StoreDAO.PuchaseState.Purchased);
        return allGames.Count;
    }

    public static Gaming_games GetOwnedGames(int limit = -1)
    {
        Gaming_game_owneds allGames = new Gaming_game_owneds();
        // Newest ownership rows first (descending Id). The limit is passed straight to `FillData`.
        allGames.FillData(o => o.Purchasestate == (long)StoreDAO.PuchaseState.Purchased,
            (o, p) => p.Id.CompareTo(o.Id), limit);
        
        Gaming_games games = new Gaming_games();
        foreach (var game in allGames)
        {
            games.Add(DAOExcel.Gaming_game.getByid(game.Id_game));
        }

        return games;
    }

	public static Gaming_games GetOwnedGames(int start, int limit)
	{
        Gaming_game_owneds allGames = new Gaming_game_owneds();
        allGames.FillData(o => o.Purchasestate == (long)StoreDAO.PuchaseState.Purchased,(o, p) => p.Id.CompareTo(o.Id));

        // Shortens the last page so that start + limit does not pass the number of owned rows.
        if(allGames.Count < start+limit)
		{
			limit = allGames.Count-start;
		}
        var page = allGames.GetRange(start, limit);
		Gaming_games games = new Gaming_games();
		foreach (var game in page)
        {
            games.Add(DAOExcel.Gaming_game.getByid(game.Id_game));
        }

		return games;
	}

    /// <summary>
    /// Obtiene una lista de todos los juegos sin comprar que tienen la consola que tiene el usuario
    /// </summary>
    /// <returns></returns>
    public static Gaming_games GetActiveNotOwnedGamesForOwnedConsoles()
    {
        Gaming_games games = new Gaming_games();        

        Gaming_platforms_owneds ownedPlat = GamingPlatformDAO.GetPlatformsOwned();

        // Seeded with "0" so the list is never empty, which keeps the `valueInList` argument
        // well-formed when the player owns no platform.
        StringBuilder consoleIDS = new StringBuilder("0");
        foreach (var c in ownedPlat)
        {
            consoleIDS.Append(",");
            consoleIDS.Append(c.Id_platform);
        }

        Gaming_games ownedGames = GetOwnedGames(-1);

        // Seeded with "-1" so the exclusion list is never empty even with no owned games.
        StringBuilder ownsIds = new StringBuilder("-1");
        for (int i = 0; i < ownedGames.Count; ++i)
        {
            ownsIds.Append(",");
            ownsIds.Append(ownedGames[i].Id);
        }

        games.FillData(
            o =>
                !DAO.DAOExcel.valueInList(o.Id, ownsIds.ToString()) &&
				DAO.DAOExcel.valueInList(o.Id_platform, consoleIDS.ToString()) &&
				o.Launch_date <= Engine.Get().current_day && o.Retire_date >= Engine.Get().current_day &&
                o.Id_savegame == Engine.GetSavegame());
        return games;
    }

    public static Gaming_games GetActiveNotOwnedGamesForCompany(int idCompany)
    {
        Gaming_games games = new Gaming_games();

        Gaming_games ownedGames = GetOwnedGames(-1);

        StringBuilder ownsIds = new StringBuilder("-1");
        for (int i = 0; i < ownedGames.Count; ++i)
        {
            ownsIds.Append(",");
            ownsIds.Append(ownedGames[i].Id);
        }

        games.FillData(
            o =>
                !DAO.DAOExcel.valueInList(o.Id,ownsIds.ToString()) &&
                o.Id_company == idCompany &&
                o.Launch_date <= Engine.Get().current_day && o.Retire_date >= Engine.Get().current_day);
        return games;
    }

    public static Gaming_games GetActiveNotOwnedGames()
    {
        Gaming_games games = new Gaming_games();

        Gaming_games ownedGames = GetOwnedGames(-1);

        StringBuilder ownsIds = new StringBuilder("-1");
        for (int i = 0; i < ownedGames.Count; ++i)
        {
            ownsIds.Append(",");
            ownsIds.Append(ownedGames[i].Id);
        }

        Gaming_platforms platforms = new Gaming_platforms();
        // Only platforms with more than 10 days left before retirement count here. If none exist,
        // the query below falls back to active games on any platform.
        platforms.FillData(o => o.Launch_date <= Engine.Get().current_day && o.Retire_date > Engine.Get().current_day + 10 && o.Platform_type != 4);

        if (platforms.Count > 0)
        {
            string idsConsoles = string.Empty;
            for (int i = 0; i < platforms.Count; ++i)
            {
                if (i != 0)
                {
                    idsConsoles += ",";
                }
                idsConsoles += platforms[i].Id;
            }

            games.FillData(
                o =>
                !DAO.DAOExcel.valueInList(o.Id, ownsIds.ToString()) &&
                DAO.DAOExcel.valueInList(o.Id_platform, idsConsoles) &&
                o.Launch_date <= Engine.Get().current_day && o.Retire_date >= Engine.Get().current_day);
        }
        else
        {
            games.FillData(
                o =>
                !DAO.DAOExcel.valueInList(o.Id, ownsIds.ToString()) &&                
                o.Launch_date <= Engine.Get().current_day && o.Retire_date >= Engine.Get().current_day);
        }
		return games;
	}

    public static Gaming_games GetCommingNotOwnedGames()
    {
        Gaming_games games = new Gaming_games();

        Gaming_games ownedGames = GetOwnedGames(-1);
        
        StringBuilder ownsIds = new StringBuilder("-1");
        for (int i = 0; i < ownedGames.Count; ++i)
        {
            ownsIds.Append(",");
            ownsIds.Append(ownedGames[i].Id);
        }

        Gaming_platforms platforms = new Gaming_platforms();
        // Any platform already launched, retired or not, other than type 4, counts for upcoming
        // games.
        platforms.FillData(o => o.Launch_date <= Engine.Get().current_day && o.Platform_type != 4);

        if (platforms.Count > 0)
        {
            string idsConsoles = string.Empty;
            for (int i = 0; i < platforms.Count; ++i)
            {
                if (i != 0)
                {
                    idsConsoles += ",";
                }
                idsConsoles += platforms[i].Id;
            }

            games.FillData(
                o =>
                !DAO.DAOExcel.valueInList(o.Id, ownsIds.ToString()) &&
                DAO.DAOExcel.valueInList(o.Id_platform, idsConsoles) &&
                o.Launch_date >= Engine.Get().current_day);
        }
        else
        {
            games.FillData(
                o =>
                !DAO.DAOExcel.valueInList(o.Id, ownsIds.ToString()) &&
                o.Launch_date >= Engine.Get().current_day);
        }
        return games;
    }

    public static Gaming_games GetNotOwnedGames()
    {
        Gaming_games games = new Gaming_games();

        Gaming_games ownedGames = GetOwnedGames(-1);

        StringBuilder ownsIds = new StringBuilder("-1");
        for (int i = 0; i < ownedGames.Count; ++i)
        {
            ownsIds.Append(",");
            ownsIds.Append(ownedGames[i].Id);
        }

        // Active unowned games on any platform and in any save slot, with no platform-type filter.
        games.FillData(
            o =>
                !DAO.DAOExcel.valueInList(o.Id, ownsIds.ToString()) &&                
                o.Launch_date <= Engine.Get().current_day && o.Retire_date >= Engine.Get().current_day);
        return games;
    }
}
