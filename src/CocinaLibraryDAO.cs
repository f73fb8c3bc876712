/*
 * Static data layer for the cooking channel's recipes. It lazily loads and caches lookup tables,
 * seeds a new game's recipe library and starter kit, and moves each live recipe's trending score
 * whenever Update runs, retiring weak recipes. It builds recipes from player data or at random.
 * New recipes are scored by CalcularResultadoReceta: it sums ingredient-pair and
 * ingredient-gastronomy adequacy from the cached tables and maps that sum through a result table
 * to a star rating. Recipe rows and ownership rows sit in separate tables, so creating, listing
 * and removing recipes touch both.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DAO;
using System;

/// <summary>
/// All members are static, so there is no instance state. The cached tables below persist for the
/// whole process and are shared by every caller.
/// </summary>
public class CocinaLibraryDAO
{
	public enum ERecetaSpecial
	{
		None = 0,
		Pizza = 1,
		Muffin = 2,
		SopaCarne = 3
	}

	/// <summary>
	/// The ids run contiguously from 25 to 30. Random picks use Random.Range with an exclusive
	/// upper bound plus one to reach Creativos. getGastronomyName subtracts 24 to turn them into
	/// literal indices 01 to 06.
	/// </summary>
	public enum Gastronomia
	{
		Carnivoros = 25,
		Veggies = 26,
		Pastalovers = 27,
		PasionCupcake = 28,
		Healthies = 29,
		Creativos = 30
	}

	/// <summary>
	/// Each cache stays null until its property is first read. Init clears only _gastronomias and
	/// _generationNames; the adequacy and special-recipe tables stay loaded across Init calls.
	/// </summary>
	private static Gaming_genres _gastronomias;
	private static Cocina_ingrediente_gastronomia_adecuacions _adecuation_gastronomia_ingredient;
	private static Cocina_ingrediente_adecuacions _adecuation_ingredients;
	private static Cocina_receta_especials _receta_especials;
	private static Gaming_name_generations _generationNames;
	
	/// <summary>
	/// Built on first access and filtered to rows whose channel type is Cocina, so later reads
	/// reuse the same filtered list.
	/// </summary>
	public static Gaming_genres Gastronomias 
	{
		get 
		{
			if (_gastronomias == null) 
			{
				_gastronomias = new Gaming_genres();
				_gastronomias.FillData(o => o.Channel_type == (long)ChannelDAO.ChannelType.Cocina, null, -1);
			}
			return _gastronomias;
		}
	}

	/// <summary>
	/// Loaded whole on first access. GetGastronomiaIngredientAdecuation searches it by ingredient
	/// family and gastronomy id.
	/// </summary>
	public static Cocina_ingrediente_gastronomia_adecuacions AdecuationGastronomiaIngredient
	{
		get 
		{
			if (_adecuation_gastronomia_ingredient == null) 
			{
				_adecuation_gastronomia_ingredient = new Cocina_ingrediente_gastronomia_adecuacions();
				_adecuation_gastronomia_ingredient.GetAll();
			}
			return _adecuation_gastronomia_ingredient;
		}
	}

	/// <summary>
	/// Loaded whole on first access. GetIngredientsAdecuation searches it by a pair of ingredient
	/// families, trying both orders.
	/// </summary>
	public static Cocina_ingrediente_adecuacions AdecuationIngredients
	{
		get 
		{
			if (_adecuation_ingredients == null) 
			{
				_adecuation_ingredients = new Cocina_ingrediente_adecuacions();
				_adecuation_ingredients.GetAll();
			}
			return _adecuation_ingredients;
		}
	}

	/// <summary>
	/// Loaded whole on first access. GetSpecialRecetaImage either finds an entry by id or scans
	/// every entry for a matching ingredient pattern.
	/// </summary>
	public static Cocina_receta_especials RecetaSpecials
	{
		get 
		{
			if (_receta_especials == null) 
			{
				_receta_especials = new Cocina_receta_especials();
				_receta_especials.GetAll();
			}
			return _receta_especials;
		}
	}

	/// <summary>
	/// Filtered to the Cocina channel on load. GetRandomName filters it again by position and
	/// gastronomy each time it builds a name.
	/// </summary>
	public static Gaming_name_generations GenerationNames
	{
		get 
		{
			if (_generationNames == null) 
			{
				_generationNames = new Gaming_name_generations();
				_generationNames.FillData(o => o.Channel_type == (long)ChannelDAO.ChannelType.Cocina, null, -1);
			}
			return _generationNames;
		}
	}

	/// <summary>
	/// Dropping these two caches forces the next property read to query the data again with the
	/// Cocina channel filter.
	/// </summary>
	public static void Init()
	{
		_gastronomias = null;
		_generationNames = null;
	}
	
	/// <summary>
	/// Seeds a new game in a fixed order. It saves the default recipes first, so that
	/// GetActiveRecetas can find one to buy. Then it marks one recipe purchased, buys three
	/// utensils, and buys one unit of each starting ingredient.
	/// </summary>
	public static void createLibrary(Engine eng, int savegame)
	{
		GenerateDefaultRecetas ();


		// The ingredient library for this savegame is created before the starting ingredients are
		// purchased at the end of this method.
		IngredienteDAO.CreateIngredientLibrary (savegame);

		
	
		// COMPRAR 1 PRIMERA RECETA PARA EMPEZAR
		Cocina_receta receta;
		// Only recipes launched on or before the engine's current day and not yet retired qualify.
		// If none do, the player starts with no owned recipe.
		Cocina_recetas activeRecetas = GetActiveRecetas(Game.instance.GetEngine().current_day);
		if (activeRecetas.Count > 0)
		{
			// Takes whichever recipe FillData put first; no sort order is requested here.
			receta = activeRecetas[0];
			CocinaRecetaOwnedDAO.AddPurchasedReceta((int)receta.Id, StoreDAO.PuchaseState.Purchased);			
		}
		
		
		
		// PRIMEROS 3 UTENSILIOS ****
		Cocina_utensilio_data utensilioData = UtensilioDAO.GetUtensilio (23);		
		// Each starter utensil goes through two steps: it is purchased, then its owned state is
		// set to Purchased.
		UtensilioDAO.PurchaseUtensilio(utensilioData);			
		UtensilioDAO.SetUtensilioOwnedState(utensilioData.Id , StoreDAO.PuchaseState.Purchased);

		utensilioData = UtensilioDAO.GetUtensilio	(1);		
		UtensilioDAO.PurchaseUtensilio(utensilioData);			
		UtensilioDAO.SetUtensilioOwnedState(utensilioData.Id , StoreDAO.PuchaseState.Purchased);

		utensilioData = UtensilioDAO.GetUtensilio	(12);		
		UtensilioDAO.PurchaseUtensilio(utensilioData);			
		UtensilioDAO.SetUtensilioOwnedState(utensilioData.Id , StoreDAO.PuchaseState.Purchased);
				
		// PRIMEROS 10 INGREDIENTES ****
		for (int i = 0; i < IngredienteDAO.StartingGameIngredients.Length; ++i)
			IngredienteDAO.PurchaseIngredient((int)IngredienteDAO.StartingGameIngredients [i], 1);
	}
	
	/// <summary>
	/// Copies every row of the defaults table into a new recipe and saves it. The name is generated
	/// from the copied ingredient ids, because no ingredient list is passed to GetRandomName.
	/// </summary>
	static void GenerateDefaultRecetas() 
	{
		Cocina_receta_defaults receta_defaults = new Cocina_receta_defaults ();
		receta_defaults.GetAll ();
		foreach (var cr in receta_defaults) 
		{
			Cocina_receta recetaData = new Cocina_receta();
			recetaData.Id_gastronomia = cr.Id_gastronomia;
			recetaData.Id_ingrediente1 = cr.Id_ingrediente1;
			recetaData.Id_ingrediente2 = cr.Id_ingrediente2;
			recetaData.Id_ingrediente3 = cr.Id_ingrediente3;
			recetaData.Id_ingrediente4 = cr.Id_ingrediente4;
			recetaData.Peso = cr.Peso;
			recetaData.Adecuacion = cr.Adecuacion;
			recetaData.Valoracion = cr.Valoracion;
			recetaData.Trending_start = cr.Trending_start;
			recetaData.Trending_grow = cr.Trending_grow;
			recetaData.Trending_date_change = cr.Trending_date_change;
			recetaData.Trending_decrease = cr.Trending_decrease;
			// Each recipe starts its live score at its configured starting trend.
			recetaData.Trending_current = cr.Trending_start;
			recetaData.Hype = cr.Hype;
			recetaData.Launch_date = cr.Launch_date;
			// Gives a fixed lifetime of 20000 days. UpdateRecetas can retire the recipe earlier
			// once its trending drops to 20 or below.
			recetaData.Retire_date = recetaData.Launch_date + 20000;
			recetaData.User_created = 0;
			recetaData.Name = GetRandomName(recetaData);
			recetaData.Save();
		}
	}

	/// <summary>
	/// Runs as a coroutine. Yielding null between the ingredient update and the recipe update
	/// spreads the two passes over separate frames when Unity drives it.
	/// </summary>
	public static IEnumerator Update(float current_date, int day, int savegame, float delta_time)
	{
		IngredienteDAO.Update (current_date, day, savegame, delta_time);
		yield return null;
		UpdateRecetas (current_date, delta_time);
		yield return null;
	}

	/// <summary>
	/// The trending pass must run before the retirement pass, because retirement reads the freshly
	/// updated Trending_current.
	/// </summary>
	public static void UpdateRecetas(float current_date, float delta_time) 
	{
		// For each active recipe, trending rises by Trending_grow per unit of delta_time until
		// Launch_date + Trending_date_change, then falls by Trending_decrease, and is clamped to
		// 0..100. Example: trending 50, grow 6, delta 0.5 gives 53; later, with decrease 20 and
		// delta 0.5, 53 becomes 43.
		DAOExcel.Cocina_receta.UpdateData (o => {o.Trending_current = Mathf.Min(100.0f,Mathf.Max(0.0f,o.Trending_current + delta_time * (current_date > o.Launch_date + o.Trending_date_change ? -o.Trending_decrease : o.Trending_grow))); },
		                              o => {return o.Launch_date <= current_date && o.Retire_date > current_date;});
		
		// Jubliar las recetas que tienen menos de 20 a sus creadores
		DAOExcel.Cocina_receta.UpdateData (o => {o.Retire_date = current_date;},
		                                   o => {return o.Launch_date < current_date && o.Retire_date > current_date && o.Trending_current <= 20;});

	}

	/// <summary>
	/// Persists a player-made recipe. It copies the player's ingredients and ratings but derives
	/// the trending curve from the channel's subscribers and status. It marks the recipe
	/// user-created, with a 20000-day lifetime, and adds a Purchased ownership row so the recipe
	/// appears in GetOwnedRecetas at once.
	/// </summary>
	public static void CreateRecetaFromData(Cocina_receta nuevaReceta)
	{
		/* Crear una nueva receta en tabla Recetas */
		var nueva = new Cocina_receta();
		nueva.Name = nuevaReceta.Name;
		nueva.Id_gastronomia = nuevaReceta.Id_gastronomia;
		nueva.Id_ingrediente1 = nuevaReceta.Id_ingrediente1;
		nueva.Id_ingrediente2 = nuevaReceta.Id_ingrediente2;
		nueva.Id_ingrediente3 = nuevaReceta.Id_ingrediente3;
		nueva.Id_ingrediente4 = nuevaReceta.Id_ingrediente4;
		nueva.Peso = nuevaReceta.Peso;
		nueva.Adecuacion = nuevaReceta.Adecuacion;
		nueva.Valoracion = nuevaReceta.Valoracion;
		// Subscribers scaled by status is capped at 100 before weighting, so the start lies
		// between 40 and 100. Example: 50000 subscribers at status 50 gives 5 × 0.5 = 2.5, times
		// 0.6 is 1.5, so the start is 41.5.
		nueva.Trending_start = 40.0f + Mathf.Clamp((float)ChannelDAO.getChannel().Subscribers / 10000.0f * (ChannelDAO.getChannel().Status / 100.0f), 0.0f, 100.0f) * 0.6f;
		// Better-rated recipes grow faster, and status scales the growth between half and full.
		// Example: Valoracion 4 at status 50 gives 4 × 2 × 0.75 = 6.
		nueva.Trending_grow = nuevaReceta.Valoracion * 2.0f * (0.5f + 0.5f * (ChannelDAO.getChannel().Status / 100.0f));
		// The decline shrinks as the rating rises: rating 5 gives 5, rating 1 gives 25.
		nueva.Trending_decrease = (5.0f - nuevaReceta.Valoracion + 1.0f) * 5.0f;
		// The rising phase lasts from 15 days at status 0 to 30 days at status 100; at status 50
		// it is 22.5.
		nueva.Trending_date_change = 15.0f + (ChannelDAO.getChannel().Status / 100.0f) * 15.0f;
		nueva.Trending_current = nueva.Trending_start;
		nueva.Hype = 0.0f;
		nueva.Launch_date = Engine.Get().current_day;
		nueva.Retire_date = Engine.Get().current_day + 20000;
		nueva.User_created = 1;

		// Especiales
		var special = GetSpecialRecetaImage(nueva);
		// A null result means the ingredient families match no special pattern, and the recipe is
		// stored with 0.
		nueva.Special_image_id = special == null ? 0 : special.Id;

		nueva.Save();
		
		/* Crear un registro nuevo en Recetas_owned */
		
		var recetaOwned = new Cocina_receta_owned();
		// Links the ownership row to the recipe that was just saved.
		recetaOwned.Id_receta = nueva.Id;		
		recetaOwned.Purchase_state = (long)StoreDAO.PuchaseState.Purchased;
		recetaOwned.Save();
	}

	/// <summary>
	/// Builds and saves a non-user recipe with a random gastronomy. It picks ingredients by weight
	/// (Peso): one heavy pick (Peso &gt; 1), one light pick (Peso ≤ 1), then extra picks depending
	/// on house level. Every extra pick skips ingredients already chosen and keeps the accumulated
	/// Peso at 5 or less. The recipe is then named and scored, and given a 300-day life.
	/// </summary>
	public static Cocina_receta CreateRandomReceta()
	{
		var newReceta = new Cocina_receta();

		// Estilo 
		newReceta.Id_gastronomia = UnityEngine.Random.Range((int)Gastronomia.Carnivoros, (int)Gastronomia.Creativos + 1);

		// Ingredientes
		List<Cocina_ingrediente_data> visibleIngredients = IngredienteDAO.getActiveStoreIngredients();
		// si no hay nada para vender tiramos del listado completo
		if(visibleIngredients == null || visibleIngredients.Count < 2 )
		{
			// With fewer than two store ingredients, the whole ingredient list becomes the pool,
			// so at least two picks stay likely.
			visibleIngredients = IngredienteDAO.Ingredients;
		}
		List<Cocina_ingrediente_data> ingredientesChoose = new List<Cocina_ingrediente_data>();
		//elegimos uno pousado
		List<Cocina_ingrediente_data>  ingredientesFiltrados =  visibleIngredients.FindAll(delegate(Cocina_ingrediente_data ing){return ing.Peso>1;});
		
		if (ingredientesFiltrados.Count > 0) 
		{
			Cocina_ingrediente_data ingrediente = ingredientesFiltrados[UnityEngine.Random.Range(0, ingredientesFiltrados.Count)];
			ingredientesChoose.Add(ingrediente);
			newReceta.Peso += ingrediente.Peso;
		}
		
		//luego entre los demás
		ingredientesFiltrados = visibleIngredients.FindAll(delegate(Cocina_ingrediente_data ing){return ing.Peso<=1;});
		
		// No duplicate check is needed here, because the first pick had Peso above 1 and this
		// filter only admits Peso of 1 or less.
		if (ingredientesFiltrados.Count > 0) 
		{
			Cocina_ingrediente_data ingrediente = ingredientesFiltrados[UnityEngine.Random.Range(0, ingredientesFiltrados.Count)];
			ingredientesChoose.Add(ingrediente);
			newReceta.Peso += ingrediente.Peso;
		}
		
		
		
		//si tenemos ya la fabrica avanzada
		if(Engine.Get().current_house>3)
		{
			// Runs only above house 3. Together with the next block, that gives up to four
			// ingredients there; houses 2 and 3 get up to three.
			ingredientesFiltrados = visibleIngredients.FindAll(delegate(Cocina_ingrediente_data ing){return ing.Peso<=2 && !ingredientesChoose.Contains(ing) && (newReceta.Peso + ing.Peso) <= 5;});
			
			if (ingredientesFiltrados.Count > 0) 
			{
				Cocina_ingrediente_data ingrediente = ingredientesFiltrados[UnityEngine.Random.Range(0, ingredientesFiltrados.Count)];
				ingredientesChoose.Add(ingrediente);
				newReceta.Peso += ingrediente.Peso;
			}
		}
		
		
		
		//o tenemos una intermedia
		if(Engine.Get().current_house>=2)
		{	
			ingredientesFiltrados = visibleIngredients.FindAll(delegate(Cocina_ingrediente_data ing){return ing.Peso<=1 && !ingredientesChoose.Contains(ing) && (newReceta.Peso + ing.Peso) <= 5;});
			
			if (ingredientesFiltrados.Count > 0) 
			{
				Cocina_ingrediente_data ingrediente = ingredientesFiltrados[UnityEngine.Random.Range(0, ingredientesFiltrados.Count)];
				ingredientesChoose.Add(ingrediente);
				newReceta.Peso += ingrediente.Peso;
			}
		}
		
		
		// Fallback for when one weight class was empty. Any unchosen ingredient that keeps the
		// total Peso within 5 may be added, so a recipe normally ends with at least two
		// ingredients.
		if(ingredientesChoose.Count<2)
		{
			ingredientesFiltrados = visibleIngredients.FindAll(delegate(Cocina_ingrediente_data ing){return !ingredientesChoose.Contains(ing) && (newReceta.Peso + ing.Peso) <= 5;});
			
			if (ingredientesFiltrados.Count > 0) 
			{
				Cocina_ingrediente_data ingrediente = ingredientesFiltrados[UnityEngine.Random.Range(0, ingredientesFiltrados.Count)];
				ingredientesChoose.Add(ingrediente);
				newReceta.Peso += ingrediente.Peso;
			}
		}
		
		// Slots are filled in pick order. Slots beyond the number of picks are left as the new
		// object holds them.
		if(ingredientesChoose.Count>=1 && ingredientesChoose[0] != null) newReceta.Id_ingrediente1 = ingredientesChoose[0].Id;
		if(ingredientesChoose.Count>=2 && ingredientesChoose[1] != null) newReceta.Id_ingrediente2 = ingredientesChoose[1].Id;
		if(ingredientesChoose.Count>=3 && ingredientesChoose[2] != null) newReceta.Id_ingrediente3 = ingredientesChoose[2].Id;
		if(ingredientesChoose.Count>=4 && ingredientesChoose[3] != null) newReceta.Id_ingrediente4 = ingredientesChoose[3].Id;

		// Name
		newReceta.Name = GetRandomName (newReceta, ingredientesChoose);

		// Valoracion y adecuacion	
		CalcularResultadoReceta(newReceta);

		//Trending
		var channel = ChannelDAO.getChannel ();
		newReceta.Trending_start = 50;
		// Random recipes use a wider status weighting than player recipes (0.3 to 1.0). Example:
		// Valoracion 3 at status 100 grows by 6; at status 0 it grows by 1.8.
		newReceta.Trending_grow = newReceta.Valoracion * 2.0f * (0.3f + 0.7f * (channel.Status / 100.0f));
		newReceta.Trending_decrease = (5.0f - newReceta.Valoracion + 1.0f) * 5.0f;
		newReceta.Trending_date_change = 15.0f + (channel.Status / 100.0f) * 15.0f;
		newReceta.Trending_current = newReceta.Trending_start;
		newReceta.Hype = 0.0f;
		newReceta.Launch_date = Engine.Get().current_day;
		// Random recipes stay active for 300 days unless UpdateRecetas retires them sooner.
		newReceta.Retire_date = Engine.Get().current_day + 300;
		newReceta.User_created = 0;

		newReceta.Save ();
		return newReceta;
	}

	/// <summary>
	/// Se crea una receta para colabs premium: sus ingredientes serán del tier y gastronomía
	/// seleccionados
	/// </summary>
	public static Cocina_receta CreateColabReceta(Courses.CourseType courseType)
	{
		// Builds and saves a recipe for a colab. It picks a random gastronomy and draws two random
		// ingredients, plus one more for the medium or advanced course type. It rolls a star
		// rating from a weighted table for the course type and draws Adecuacion at random, instead
		// of computing it from the adequacy tables.
		var newReceta = new Cocina_receta();
		
		// Estilo 
		newReceta.Id_gastronomia = UnityEngine.Random.Range((int)Gastronomia.Carnivoros, (int)Gastronomia.Creativos + 1);
		
		// Ingredientes
		List<Cocina_ingrediente_data> visibleIngredients = IngredienteDAO.getActiveStoreIngredients();
		// si no hay nada para vender tiramos del listado completo
		if(visibleIngredients.Count == 0)
		{
			visibleIngredients = IngredienteDAO.Ingredients;
		}

		List<Cocina_ingrediente_data> ingredientesChoose = new List<Cocina_ingrediente_data>();
		// Picks come from store ingredients, or from the full list when the store shows none.
		// Repeats are possible because picks are not removed from the list.
		Cocina_ingrediente_data ingrediente = visibleIngredients[UnityEngine.Random.Range(0, visibleIngredients.Count)];
		newReceta.Id_ingrediente1 = ingrediente.Id;
		ingredientesChoose.Add(ingrediente);
		
		ingrediente = visibleIngredients[UnityEngine.Random.Range(0, visibleIngredients.Count)];
		newReceta.Id_ingrediente2 = ingrediente.Id;
		ingredientesChoose.Add(ingrediente);
		
		if(courseType == Courses.CourseType.CrearReceta_med)
		{
			ingrediente = visibleIngredients[UnityEngine.Random.Range(0, visibleIngredients.Count)];
			newReceta.Id_ingrediente2 = ingrediente.Id;
			ingredientesChoose.Add(ingrediente);
		}

		if(courseType == Courses.CourseType.CrearReceta_adv)
		{
			ingrediente = visibleIngredients[UnityEngine.Random.Range(0, visibleIngredients.Count)];
			newReceta.Id_ingrediente3 = ingrediente.Id;
			ingredientesChoose.Add(ingrediente);
		}
		// Name
		newReceta.Name = GetRandomName (newReceta, ingredientesChoose);

		//calculamos la valoracion y la adecuacion


		int[] chancesFacil 	= {25,30,20,15,10}; //------> 			funcion probabilidades  CrearReceta_fac
		// Each array gives the percentage chance of ratings 1 to 5. Every array sums to 100.
		int[] chancesMedio 	= {10,20,30,25,15}; 										   // CrearReceta_md
		int[] chancesAvanz 	= {5,10,15,40,30};  										   // CrearReceta_adv


		int[] chances 	= chancesFacil;
		
		if(courseType == Courses.CourseType.CrearReceta_med)
		{
			chances = chancesMedio;
		}
		else if(courseType == Courses.CourseType.CrearReceta_adv)
		{
			chances = chancesAvanz;
		}

		int valoracion = 1;
		int roll  = UnityEngine.Random.Range (0, 100);
		int acum = 0;
		// Walks the cumulative table: each bucket the roll clears adds a star. Only the first four
		// entries are summed, so the fifth chance is the remainder above them. Example with the
		// advanced table: thresholds 5, 15, 30 and 70; a roll of 50 clears three of them and gives
		// rating 4.
		for(int i = 0 ; i < 4 ; i++)
		{
			acum += chances[i];
		
			if( roll>= acum )
				valoracion++;
			else 
				break;			
		}

		newReceta.Valoracion = valoracion;	// Valoracion
		
		// Random.Range on ints excludes the upper bound, so the value is between -5 and 9.
		int adecuacionAleatoria = UnityEngine.Random.Range (-5, +10);
		
		newReceta.Adecuacion = adecuacionAleatoria;
				
		//Trending
		Channel channel = ChannelDAO.getChannel ();
		newReceta.Trending_start = 50.0f;
		newReceta.Trending_grow = newReceta.Valoracion * 2.0f * (0.3f + 0.7f * (channel.Status / 100.0f));
		newReceta.Trending_decrease = (5.0f - newReceta.Valoracion + 1.0f) * 5.0f;
		newReceta.Trending_date_change = 15.0f + (channel.Status / 100.0f) * 15.0f;
		newReceta.Trending_current = newReceta.Trending_start;
		newReceta.Hype = 0.0f;
		newReceta.Launch_date = Engine.Get().current_day;
		newReceta.Retire_date = Engine.Get().current_day + 300;
		newReceta.User_created = 0;

		newReceta.Save ();
		return newReceta;
	}

	/// <summary>
	/// Scores a recipe from its ingredient slots. Mean quality is the integer-truncated average
	/// Calidad of the ingredients found (3, 2, 2 gives 2), or 1 if none are found. The four slots
	/// are treated as a ring: pairs 1-2, 2-3, 3-4 and 4-1 add family adequacy, and each slot adds
	/// its adequacy with the gastronomy. The summed total is stored as Adecuacion; the table lookup
	/// of total, count and quality gives Valoracion.
	/// </summary>
	public static void CalcularResultadoReceta(Cocina_receta receta)
	{
		List<Cocina_ingrediente_data> ingredients = new List<Cocina_ingrediente_data> ();
		if (receta.Id_ingrediente1 != -1) 
		{
			ingredients.Add (IngredienteDAO.getById((int)receta.Id_ingrediente1));
		}
		if (receta.Id_ingrediente2 != -1) 
		{
			ingredients.Add (IngredienteDAO.getById((int)receta.Id_ingrediente2));
		}
		if (receta.Id_ingrediente3 != -1) 
		{
			ingredients.Add (IngredienteDAO.getById((int)receta.Id_ingrediente3));
		}
		if (receta.Id_ingrediente4 != -1) 
		{
			ingredients.Add (IngredienteDAO.getById((int)receta.Id_ingrediente4));
		}
		int mediaCalidad = 0 ;
		int IngredientesNuevaReceta = 0;

		foreach (var item in ingredients) 
		{
			if (item != null) 
			{
				mediaCalidad += (int)item.Calidad;
				IngredientesNuevaReceta ++;
			}
		}
		// The count includes only ingredients that were actually found, so slots holding unknown
		// ids shrink the divisor as well as the sum.
		if (IngredientesNuevaReceta > 0)
			mediaCalidad /= IngredientesNuevaReceta;
		else
			mediaCalidad = 1;
		
		// Pairs touching an empty slot (id below 1) return a fresh result without a looked-up
		// value. For example, with three ingredients only pairs 1-2 and 2-3 add table adequacy.
		AdecuationResult result1 = GetIngredientsAdecuation (receta.Id_ingrediente1, receta.Id_ingrediente2);
		AdecuationResult result2 = GetIngredientsAdecuation (receta.Id_ingrediente2, receta.Id_ingrediente3);
		AdecuationResult result3 = GetIngredientsAdecuation (receta.Id_ingrediente3, receta.Id_ingrediente4);
		AdecuationResult result4 = GetIngredientsAdecuation (receta.Id_ingrediente4, receta.Id_ingrediente1);
		
		float adecuacionEntreIngredientes = result1.adecuation + result2.adecuation + result3.adecuation + result4.adecuation;
		
		result1 = GetGastronomiaIngredientAdecuation (receta.Id_ingrediente1, receta.Id_gastronomia);
		result2 = GetGastronomiaIngredientAdecuation (receta.Id_ingrediente2, receta.Id_gastronomia);				
		result3 = GetGastronomiaIngredientAdecuation (receta.Id_ingrediente3, receta.Id_gastronomia);
		result4 = GetGastronomiaIngredientAdecuation (receta.Id_ingrediente4, receta.Id_gastronomia);
		
		float adecuacionEntreIngredienteYGastronomia = result1.adecuation + result2.adecuation + result3.adecuation + result4.adecuation;
		
		// The float sum is truncated to an int before the lookup, because
		// GetRecetaAdecuationResult matches exact Adecuacion values.
		int totalAdecuation = (int)(adecuacionEntreIngredientes + adecuacionEntreIngredienteYGastronomia);
		int resultRecetaAdecuacion = (int) GetRecetaAdecuationResult(totalAdecuation, IngredientesNuevaReceta, mediaCalidad);
		
		receta.Valoracion = resultRecetaAdecuacion;
		
		receta.Adecuacion = totalAdecuation;
	}
	
	/// <summary>
	/// Gives the player a random recipe as a company present. With no free recipe slot, it shows an
	/// alert (only when no other popup is up and no tutorial is running) and returns false without
	/// collecting the present. Otherwise it collects the present, then creates and saves the recipe
	/// before handing it to the engine.
	/// </summary>
	public static bool sendCompanyPresentReceta(int idCompany)
	{
		if (CocinaRecetaOwnedDAO.FreeRecetasSpace () < 1) 
		{
			if (!UIController.instance.IsTherePopupVisible() && !Engine.Get ().tutorial.istutorialActive) 
			{
				UIController.instance.ShowAlertPopup(LocaleManager.getLiteral ("cook_no_recipe_space_text"), null);
			}
			return false;
		}
		else 
		{
			CompanyDAO.CollectCompanyPresent (idCompany);
			
			Cocina_receta recetaPresent = CreateRandomReceta ();
			
			/* Crear un registro nuevo en Recetas_owned */
			Engine.Get().CompanyRecetaPresent(recetaPresent);
		}
		return true;
	}
	
	/// <summary>
	/// Removes only the ownership rows for this recipe, so the recipe row itself remains for other
	/// queries. It then rebuilds the shelves if they exist.
	/// </summary>
	public static void RemoveReceta(long id_receta)
	{
		DAOExcel.Cocina_receta_owned.DeleteData (o => {return o.Id_receta == id_receta;});
		if(Engine.Get().gamesShelf != null)
			Engine.Get().gamesShelf.InitShelves();
	}
	
	/// <summary>
	/// Returns every user-created recipe, whether or not it is active or still owned.
	/// </summary>
	public static Cocina_recetas GetUserRecetas()
	{
		Cocina_recetas retVal = new Cocina_recetas ();
		retVal.FillData (o => o.User_created == 1);
		return retVal;	
	}
	
	/// <summary>
	/// Launch date is inclusive and retire date exclusive, so a recipe retired with Retire_date =
	/// current_date drops out the same day.
	/// </summary>
	public static Cocina_recetas GetActiveRecetas(float current_date)
	{
		Cocina_recetas retVal = new Cocina_recetas ();
		retVal.FillData (o => o.Launch_date <= current_date && o.Retire_date > current_date);
		return retVal;	
	}
	
	/// <summary>
	/// A failing lookup is logged as a warning and reported to the caller as null.
	/// </summary>
	public static Cocina_receta GetRecetaForID(long id)
	{	
		Cocina_receta retVal = null;
		try 
		{
			retVal = DAOExcel.Cocina_receta.getByid(id);
		} 
		catch (Exception e) 
		{
			Debug.LogWarning (e.Message);	
		}
		return retVal;
	}

	public static string GetRecetaName(long idReceta)
	{
		Cocina_receta receta = GetRecetaForID(idReceta);
		// The stored name is passed through LocaleManager.getLiteral before it is returned.
		return LocaleManager.getLiteral(receta.Name );
	}

	public static int getNumStarsRating(int rating)
	{
		// Maps a rating of 0 to one star; any other value is returned unchanged.
		int actual = rating;
		if (actual == 0) 
			actual = 1;
		
		return actual;
	}

	public static string getGastronomyName( Gastronomia gastronomia )
	{
	    // Turns the enum value into a 1-based index. Carnivoros (25) gives 1, and the literal
	    // becomes cook_genre_01; Creativos (30) gives cook_genre_06.
	    int literalIndex = ((int)gastronomia) - ((int)CocinaLibraryDAO.Gastronomia.Carnivoros - 1);
		return LocaleManager.getLiteral( "cook_genre_"+ literalIndex.ToString("00").ToLower() );
	}
		
	#region Recetas
	/// <summary>
	/// Counts ownership rows in the Purchased state.
	/// </summary>
	public static int GetOwnedRecetasCount()
	{
		Cocina_receta_owneds ownedRecetas = new Cocina_receta_owneds();
		ownedRecetas.FillData((DAO.Cocina_receta_owned o)=>{return o.Purchase_state == (long)StoreDAO.PuchaseState.Purchased;});
		return ownedRecetas.Count;
	}
	
	/// <summary>
	/// Returns owned recipes, sorted by descending Id so the newest come first. It can be narrowed
	/// to one gastronomy and paged by start and limit. A limit of 0 or less returns everything.
	/// </summary>
	public static Cocina_recetas GetOwnedRecetas(int start=0, int limit=-1,int idGastronomia=-1)
	{
		// Buscar todas las recetas que hemos comprado
		List<Int64> croids = new List<Int64>();
		Cocina_receta_owneds receta_owneds = new Cocina_receta_owneds();
		receta_owneds.FillData((DAO.Cocina_receta_owned o)=>{return o.Purchase_state == (long)StoreDAO.PuchaseState.Purchased;});
		
		foreach (var rw in receta_owneds) 
		{
			croids.Add(rw.Id_receta);
		}

		Cocina_recetas retVal = new Cocina_recetas ();
		if (idGastronomia == -1) 
		{
			// The comparer compares y with x, which reverses the natural order and gives
			// descending ids.
			retVal.FillData (o => croids.Contains (o.Id), (Cocina_receta x, Cocina_receta y) => {
				return y.Id.CompareTo (x.Id);
			});
		}
		else 
		{
			retVal.FillData (o => croids.Contains (o.Id) && o.Id_gastronomia == idGastronomia, (Cocina_receta x, Cocina_receta y) => {
				return y.Id.CompareTo (x.Id);
			});
		}
		
		// Filtrar si nos pasan un límite
		if (limit > 0) 
		{
			// Clips the page to the recipes available. Example: 10 recipes, start 8 and limit 5
			// make the limit 2, returning the 9th and 10th recipes.
			if (retVal.Count < start + limit) 
			{
				limit = retVal.Count - start;
			}
			
			List<Cocina_receta> recetaDatas = retVal.GetRange (start, limit);
			// The page is copied into a fresh collection so the method still returns a
			// Cocina_recetas.
			retVal = new Cocina_recetas ();
			foreach (Cocina_receta item in recetaDatas) 
			{
				retVal.Add (item);
			}
		}
		

		return retVal;
	}
	#endregion
	
	/// <summary>
	/// Finds an owned, user-created recipe equivalent to the given one. The candidate needs the
	/// same gastronomy and rating and the same ingredient-id sum as a cheap prefilter. Its
	/// ingredients must then match under CheckPatronIgualdadReceta. The first match is returned, or
	/// null.
	/// </summary>
	public static Cocina_receta GetExistReceta(Cocina_receta receta)
	{
		if (receta == null)
			return null;

		long auxSumMyreceta = receta.Id_ingrediente1 + receta.Id_ingrediente2 + receta.Id_ingrediente3 + receta.Id_ingrediente4;

        var userRecetas = GetOwnedRecetas();
        var sameGastronomy = userRecetas.FindAll(r => r.User_created == 1);
        sameGastronomy = sameGastronomy.FindAll (r => r.Id_gastronomia == receta.Id_gastronomia);
        sameGastronomy = sameGastronomy.FindAll (r => r.Valoracion == receta.Valoracion);

 
        sameGastronomy = sameGastronomy.FindAll (r => (r.Id_ingrediente1 + r.Id_ingrediente2 + r.Id_ingrediente3 + r.Id_ingrediente4) == auxSumMyreceta);
	
		// ciclo si hay recetas que ya tienen los mismos ingredientes
		foreach(Cocina_receta r in sameGastronomy)
		{
			bool patronigualdad = CheckPatronIgualdadReceta(new long[]{receta.Id_ingrediente1, receta.Id_ingrediente2, receta.Id_ingrediente3, receta.Id_ingrediente4}, 
			                                       new long[]{r.Id_ingrediente1, r.Id_ingrediente2, r.Id_ingrediente3, r.Id_ingrediente4});
			if (patronigualdad)
				return r;
		}
		
		return null;
	}

	// determinamos si tenemos recetas con los mismos ingredientes (y sea mi igualdad con cada uno)
	public static bool CheckExistReceta(Cocina_receta receta)
	{
		// True when GetExistReceta finds an equivalent owned user-created recipe.
		return GetExistReceta(receta) != null;
	}

    //devuelve true si hay combinaciones de igualdad entre listas
    public static bool CheckPatronIgualdadReceta(long[] list1, long[] list2)
	{
		// Null arrays, or arrays shorter than four, never match.
		if (list1 == null || list2 == null)
			return false;

		if (list1.Length < 4 || list2.Length < 4)
			return false;

		// Splits the four slots into the opposite pairs of the ingredient ring: slots 0 and 2, and
		// slots 1 and 3. Two lists match when they have the same two pairs, aligned or swapped.
		// Then every cross pair, which is every ring neighbour pair, is the same. Example:
		// {A,B,C,D} matches {C,D,A,B} and {B,C,D,A}.
		List<long> aux1 = new List<long>(new long[2]{list1[0],list1[2]});
		List<long> aux2 = new List<long>(new long[2]{list1[1],list1[3]});
		
		// List.Remove drops one occurrence and ignores missing values, so both groups end empty
		// only when the multisets are equal. For example, {A,B,A,D} against {A,B,C,D} leaves C
		// behind and fails.
		if(aux1.Contains(list2[0]))
		{							
            aux1.Remove(list2[0]);
			aux1.Remove(list2[2]);
			aux2.Remove(list2[1]);
			aux2.Remove(list2[3]);
	
			if(aux1.Count == 0 && aux2.Count == 0)
            {
				return true;
			}
		}
        else if (aux2.Contains(list2[0]))
        {
            aux2.Remove(list2[0]);
            aux2.Remove(list2[2]);
            aux1.Remove(list2[1]);
            aux1.Remove(list2[3]);

            if (aux1.Count == 0 && aux2.Count == 0)
            {
                return true;
            }
        }
		return false;
	}
	
	/// <summary>
	/// Looks up the adequacy of two ingredients' families, first in the given order and then
	/// reversed. It returns the value with its display colour. If either id is below 1, or no row
	/// exists in either order, it returns a fresh result; a missing row is also logged as an error.
	/// </summary>
	public static AdecuationResult GetIngredientsAdecuation(long idIngredient1, long idIngredient2)
	{
		AdecuationResult result = new AdecuationResult();
		
		if (idIngredient1 < 1 || idIngredient2 < 1)
			return result;

		Cocina_ingrediente_data ingredient1 = IngredienteDAO.getById ((int)idIngredient1);
		Cocina_ingrediente_data ingredient2 = IngredienteDAO.getById ((int)idIngredient2);

		Cocina_ingrediente_adecuacion adecuation_ingredient = AdecuationIngredients.Find(o => o.Id_familia1 == ingredient1.Id_familia && o.Id_familia2 == ingredient2.Id_familia);
		if (adecuation_ingredient == null)
			adecuation_ingredient = AdecuationIngredients.Find(o => o.Id_familia1 == ingredient2.Id_familia && o.Id_familia2 == ingredient1.Id_familia);	

		if (adecuation_ingredient != null) 
		{
			result.adecuation = adecuation_ingredient.Adecuacion;
			result.colr = ColorAdecuacion (adecuation_ingredient.Adecuacion);
			return result;
		} 
		else 
		{
			Debug.LogError ("Adecuation Null en los dos sentidos ----- 1: " + ingredient1.Id_familia + " 2: " + ingredient2.Id_familia);
			return result; 
		}
	}

	/// <summary>
	/// Looks up how well an ingredient's family suits a gastronomy. It returns a fresh result,
	/// without logging, when the id is below 1 or no row exists.
	/// </summary>
	public static AdecuationResult GetGastronomiaIngredientAdecuation(long idIngredient, long idGastronomia)
	{
		AdecuationResult result = new AdecuationResult();
		
		if (idIngredient < 1)
			return result;
	
		Cocina_ingrediente_data ingredient = IngredienteDAO.getById ((int)idIngredient);
		
		Cocina_ingrediente_gastronomia_adecuacion adecuation_gastronomia_ingredient = AdecuationGastronomiaIngredient.Find(o => o.Id_familia == ingredient.Id_familia && o.Id_gastronomia == idGastronomia);
		
		if (adecuation_gastronomia_ingredient != null) 
		{
			result.adecuation = adecuation_gastronomia_ingredient.Adecuacion;
			result.colr = ColorAdecuacion (adecuation_gastronomia_ingredient.Adecuacion);
			return result;
		} 
		return result; 
	}

	/// <summary>
	/// Builds a localized name from two templates, the first at position 0 and the second at
	/// position 1. Each template comes from generic or same-gastronomy Cocina rows and receives an
	/// ingredient name. When no list is passed, the ingredients are loaded from the recipe's
	/// positive slot ids. A third ingredient is appended with an "and" literal; only the first
	/// three ingredients appear in the name.
	/// </summary>
	public static string GetRandomName(Cocina_receta receta, List<Cocina_ingrediente_data> ingredientes = null)
	{
		//ingredientes
		if (ingredientes == null || ingredientes.Count == 0) 
		{
			ingredientes = new List<Cocina_ingrediente_data>();
			if (receta.Id_ingrediente1 > 0)
				ingredientes.Add (IngredienteDAO.getById (receta.Id_ingrediente1));

			if (receta.Id_ingrediente2 > 0)
				ingredientes.Add (IngredienteDAO.getById (receta.Id_ingrediente2));

			if (receta.Id_ingrediente3 > 0)
				ingredientes.Add (IngredienteDAO.getById (receta.Id_ingrediente3));

			if (receta.Id_ingrediente4 > 0)
				ingredientes.Add (IngredienteDAO.getById (receta.Id_ingrediente4));
		}

		//nombre
		List<Gaming_name_generation> auxgn;
		Gaming_name_generation givengn;
		string givengnname = string.Empty;

		auxgn = GenerationNames.FindAll (gn => gn.Position == 0 &&
		                                      (gn.Genre == 0 || gn.Genre == receta.Id_gastronomia) &&
		                                      (int)gn.Channel_type == (int)ChannelDAO.ChannelType.Cocina);
		if (auxgn.Count > 0) 
		{
			givengn = auxgn [UnityEngine.Random.Range (0, auxgn.Count)];
			givengnname = givengn.Name;
		}

		// The first template receives the first ingredient's name, or an empty string when there
		// are no ingredients.
		string nn1 = LocaleManager.getLiteral(givengnname, "ingredient_name", ingredientes.Count >= 1 ? IngredienteDAO.GetIngredientName(ingredientes[0]) : string.Empty);
		
		auxgn = GenerationNames.FindAll (gn => gn.Position == 1 && 
		                                      (gn.Genre == 0 || gn.Genre == receta.Id_gastronomia) &&
		                                      (int)gn.Channel_type == (int)ChannelDAO.ChannelType.Cocina);
		if (auxgn.Count > 0) 
		{
			givengn = auxgn [UnityEngine.Random.Range (0, auxgn.Count)];
			givengnname = givengn.Name;
		}

		string nn2 = LocaleManager.getLiteral(givengnname, "ingredient_name", ingredientes.Count >= 2 ? IngredienteDAO.GetIngredientName(ingredientes[1]) : string.Empty);
		if (ingredientes.Count > 2)
		{
			string nn3 =  LocaleManager.getLiteral( "cook_name_generation_and", "ingredient_name", ingredientes.Count >= 2 ? IngredienteDAO.GetIngredientName(ingredientes[2]) : string.Empty);
			nn2 += " " + nn3;
		}

		// The two parts are joined with a single space.
		return nn1 + " " + nn2;
	}
	
	/// <summary>
	/// Returns a trend indicator: 1 rising, 0 steady, -1 falling. It is 0 up to and including
	/// launch day. Before Trending_date_change it needs more than 40 to show 1; afterwards it needs
	/// more than 70. Example: launched on day 10 with a change after 20 days, on day 35 a trend of
	/// 60 gives 0.
	/// </summary>
	public static int GetCurrentTrending(Cocina_receta receta, float current_date)
	{
		float dif = current_date - receta.Launch_date;
		if (dif <= 0) 
		{
			return 0;// no has salido aún
		}
		else if(dif > receta.Trending_date_change)
		{
			if (receta.Trending_current > 70)
				return 1;			
			else if (receta.Trending_current > 50)
				return 0;			
			else 
				return -1;
			
		}
		else 
		{
			if (receta.Trending_current > 40)
				return 1;			
			else if (receta.Trending_current > 0)
				return 0;			
			else 
				return -1;
			
		}
	}

	/// <summary>
	/// The three branches cover every value: red for negative adequacy, amber for zero, green for
	/// positive.
	/// </summary>
	public static Color32 ColorAdecuacion(Int64 ad)
	{
		Color32 col = new Color32(0, 0, 0, 0);
		if (ad < 0) 
		{
			col = new Color32(255, 0, 0, 255);
		} 
		else if (ad == 0) 
		{
			col = new Color32(255, 185, 0, 255);
		} 
		else if (ad > 0) 
		{
			col = new Color32(0, 201, 26, 255);
		}
		return col;
	}

	public static Sprite GetGenereSprite(Int64 genereID)
	{
		// GUI2.0/Cocina/Gastronomias/icon_categoria_Carnivoros_128.png
		
		Gastronomia g = (Gastronomia)genereID;
		// Uses the enum name in the resource path, so 25 loads icon_categoria_Carnivoros_128. An
		// id outside the enum becomes its number in the path.
		return Resources.Load<Sprite> ("GUI2.0/Cocina/Gastronomias/icon_categoria_" + g.ToString() + "_128");
	}

	/// <summary>
	/// Returns the special image for a recipe. A stored id is looked up directly. Otherwise each
	/// slot is mapped to its ingredient family, -1 when empty, and compared with each special's
	/// four entries using the ring-pair rule of CheckPatronIgualdadReceta. The first match is
	/// returned, or null.
	/// </summary>
	public static Cocina_receta_especial GetSpecialRecetaImage(Cocina_receta receta)
	{
		// ya tenemos el id de la imagen especial
		if (receta.Special_image_id > 0) 
		{
			return RecetaSpecials.Find( r => r.Id == receta.Special_image_id);
		}

		//no tenemos id especial y lo vamos a buscar
		long[] ingredientes1 = new long[4];
		long[] ingredientes2 = new long[4];
		
		for (int i = 0; i < RecetaSpecials.Count; i++)
		{
			ingredientes1[0] = -1;
			if(receta.Id_ingrediente1 > 0)
				ingredientes1[0] = IngredienteDAO.getById(receta.Id_ingrediente1).Id_familia;
			
			ingredientes1[1] = -1;
			if(receta.Id_ingrediente2 > 0)
				ingredientes1[1] = IngredienteDAO.getById(receta.Id_ingrediente2).Id_familia;
			
			ingredientes1[2] = -1;
			if(receta.Id_ingrediente3 > 0)
				ingredientes1[2] = IngredienteDAO.getById(receta.Id_ingrediente3).Id_familia;
			
			ingredientes1[3] = -1;
			if(receta.Id_ingrediente4 > 0)
				ingredientes1[3] = IngredienteDAO.getById(receta.Id_ingrediente4).Id_familia;
			
			Cocina_receta_especial valor = RecetaSpecials[i];
			
			ingredientes2[0] = valor.Ingrediente1;
			ingredientes2[1] = valor.Ingrediente2;
			ingredientes2[2] = valor.Ingrediente3;
			ingredientes2[3] = valor.Ingrediente4;
			
			if(CheckPatronIgualdadReceta(ingredientes1, ingredientes2))
			{
				return valor;
			}
		}
		return null;
	}

	/// <summary>
	/// Maps each gastronomy id to its fixed display colour. Any other id gives fully transparent
	/// black.
	/// </summary>
	public static Color32 GetColorGastronomia(Int64 idGastronomia)
	{
		Color32 col = new Color32(0, 0, 0, 0);
		if (idGastronomia == (Int64)Gastronomia.Carnivoros) 
		{
			col = new Color32(208, 069, 69, 255);
		} 
		else if (idGastronomia == (Int64)Gastronomia.Veggies) 
		{
			col = new Color32(090, 198, 093, 255);
		} 
		else if (idGastronomia == (Int64)Gastronomia.Pastalovers) 
		{
			col = new Color32(233, 191, 47, 255);
		} 
		else if (idGastronomia == (Int64)Gastronomia.PasionCupcake) 
		{
			col = new Color32(162, 110, 59, 255);
		}
		else if (idGastronomia == (Int64)Gastronomia.Healthies) 
		{
			col = new Color32(209, 106, 221, 255);
		}
		else if (idGastronomia == (Int64)Gastronomia.Creativos) 
		{
			col = new Color32(54, 123, 195, 255);
		}
		return col;
	}

	/// <summary>
	/// Maps a total adequacy to a rating. It takes the first result row with exactly that
	/// Adecuacion, then the column for the ingredient count (2 to 4) and mean quality (1 to 3).
	/// Example: adequacy 7, three ingredients and quality 2 give that row's Ing3cal2.
	/// </summary>
	public static Int64 GetRecetaAdecuationResult(int adecuation,int ingredientes, int mediaCalidad)
	{
		Cocina_receta_resultado_adecuacions result = new Cocina_receta_resultado_adecuacions ();
		result.FillData (o => o.Adecuacion == adecuation);
		if (result.Count > 0) 
		{			
			if ( ingredientes == 2 )
			{
				if(mediaCalidad == 1)
				{
					return result[0].Ing2cal1;
				}
				else if(mediaCalidad == 2)
				{
					return result[0].Ing2cal2;
				}
				else if(mediaCalidad == 3)
				{
					return result[0].Ing2cal3;
				}
			}
			else if(ingredientes == 3)
			{					
				if(mediaCalidad == 1)
				{
					return result[0].Ing3cal1;
				}
				else if(mediaCalidad == 2)
				{
					return result[0].Ing3cal2;
				}
				else if(mediaCalidad == 3)
				{
					return result[0].Ing3cal3;
				}
			}
			else if(ingredientes == 4)
			{
				if(mediaCalidad == 1)
				{
					return result[0].Ing4cal1;
				}
				else if(mediaCalidad == 2)
				{
					return result[0].Ing4cal2;
				}
				else if(mediaCalidad == 3)
				{
					return result[0].Ing4cal3;
				}
			}
		} 
		// Reached when no row matches, or when the count or quality falls outside the columns, so
		// the rating defaults to 1.
		return 1;
	}
}
