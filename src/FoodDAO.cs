/*
 * Queries the food catalog and the current savegame's owned quantities. The store shows
 * non-endless foods unlocked by house and level that are for all seasons or the current one. The
 * owned list turns owned ids into a comma-separated filter and then appends every unlocked endless
 * food. Purchases go through GetOwned, which returns the saved row or an unsaved one with quantity
 * 0; the quantity is then added and saved.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

using DAO;

public static class FoodDAO
{
    public const int MAX_OWNED_PRODUCTS = 10;
    // Badge positions of UIGenericShopItemBox.setPowerArrows: 0 hunger, any other energy.
    public static class Rewards { public const int Hunger = 0, Energy = 1; }

    public static Food_datas GetAll()
	{
		Food_datas data = new Food_datas ();
		data.GetAll ();
		return data;
	}

	public static Food_datas GetStoreFoods()
	{
		Food_datas data = new Food_datas ();
		data.FillData (o => 
			o.House <= Game.instance.GetEngine().current_house && 
			o.Level <= Game.instance.GetEngine().youtuber.GetLevel () && 
			o.Endless == 0 &&
			(o.Season == 0 || o.Season == (int)SeasonCustomizer.GetCurrentSeason()) , (p1, p2) =>
		{
				// Higher Season values come first, then foods are ordered by Type ascending.
				int seasonCompare = p2.Season.CompareTo(p1.Season);
				if (seasonCompare != 0)
				{
					return seasonCompare;
				}
				int type = p1.Type.CompareTo (p2.Type);
				return type;
		});
		return data;
	}

	public static Food_datas GetEndlessFoods()
	{
		Food_datas data = new Food_datas ();
		data.FillData (o => o.House <= Game.instance.GetEngine().current_house && o.Level <= Game.instance.GetEngine().youtuber.GetLevel() && o.Endless == 1 , null);
		return data;
	}

	public static Food_owneds GetOwneds()
	{
		Food_owneds data = new Food_owneds ();
		data.FillData (o => 
			o.Id_savegame == Engine.GetSavegame(), null);
		
		return data;
	}
		
	public static Food_datas GetOwnedFoods()
	{
		Food_datas data = new Food_datas ();

		Food_owneds food_owneds = GetOwneds ();
		string ids = string.Empty;
		foreach (Food_owned owned in food_owneds)
		{
			// Builds the ids as "3,7,12" with no trailing comma. Owned rows with quantity 0 are
			// still included.
			if (ids == string.Empty)
				ids += owned.Id_food;
			else
				ids += "," + owned.Id_food;
		}
		data.FillData (o => o.Id.valueInList(ids) && (o.Season == 0 || o.Season == (int)SeasonCustomizer.GetCurrentSeason()) , (p1, p2) =>
			{
				int id = p2.Id.CompareTo (p1.Id);
				return id;
			});
		// Endless foods are appended after the owned ones, which are ordered by id descending, and
		// they skip the season filter.
		data.AddRange (GetEndlessFoods ());
		return data;
	}

	public static Food_data GetFood(FoodData.TYPE _type)
	{
		Food_data data = null;
		Food_datas food_datas = new Food_datas ();
		// Returns the first catalog row of that type, or null when there is none.
		food_datas.FillData (o => o.Type == (int)_type, null);
		if (food_datas.Count > 0)
		{
			data = food_datas [0];
		}
		return data;
	}

	public static Food_owned GetOwned(FoodData.TYPE _type)
	{
		Food_data food = GetFood (_type);
		if (food == null)
		{
			return null;
		}

		Food_owned data;
		Food_owneds food_datas = new Food_owneds ();
		food_datas.FillData (o => o.Id_savegame == Engine.GetSavegame() && o.Id_food == food.Id, null);
		if (food_datas.Count > 0)
		{
			data = food_datas [0];
		}
		else
		{
			// This new record is not saved here. AddPurchaseFood saves it after adding the
			// quantity.
			data = new Food_owned ();
			data.Id_food = food.Id;
			data.Id_savegame = Engine.GetSavegame();
			data.Quantity = 0;
		}
		return data;
	}

	public static long getNumOwned(long id)
	{
		Food_owneds foods = new Food_owneds ();
		// Filters by food id within the current savegame.
		foods.FillData (o => o.Id_savegame == Engine.GetSavegame() && o.Id_food == id, null);
		if (foods.Count > 0)
		{
			// Reads only the first matching row, and returns 0 when the food was never owned.
			return foods [0].Quantity;
		}
		return 0;
	}

	public static void AddPurchaseFood(Food_data food)
	{
		AddPurchaseFood (food, 1);
	}

	public static void AddPurchaseFood(Food_data food, int q)
	{
		// Expects the food's type to exist in the catalog, since GetOwned returns null otherwise.
		Food_owned owned = GetOwned((FoodData.TYPE)food.Type);

        owned.Quantity += q;
		owned.Save ();
	}

    public static Sprite GetFoodSprite(Food_data iFood)
    {
        // Halloween and Christmas foods load from their own folders by lowercased type name. Other
        // foods load foods/food_ followed by that name.
        if (iFood.Season == (int)SeasonCustomizer.SeasonName.Halloween)
            return AssetsLoader.Instance.GetImage("foods/Halloween/" + ((FoodData.TYPE)iFood.Type).ToString().ToLower(), string.Empty).sprite;
        else if (iFood.Season == (int)SeasonCustomizer.SeasonName.Christmas)
            return AssetsLoader.Instance.GetImage("foods/Christmas/" + ((FoodData.TYPE)iFood.Type).ToString().ToLower(), string.Empty).sprite;
        else
            return AssetsLoader.Instance.GetImage("foods/food_" + ((FoodData.TYPE)iFood.Type).ToString().ToLower(), string.Empty).sprite;
    }
}
