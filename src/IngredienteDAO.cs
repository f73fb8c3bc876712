/*
 * Static access layer for kitchen ingredients, holding lazily loaded caches of the ingredient
 * catalog, the market's per-ingredient stock rows and the player's owned amounts. A new savegame
 * first calls CreateIngredientLibrary to write one market row and one owned row per catalog entry.
 * After that, Update refills market stock, and purchases, gifts and removals change the cached
 * rows and save each one. Pantry capacity is found by splitting owned amounts into slots of
 * Cantidad_por_slot. Helpers turn catalog records into icons, localized names, quality colors and
 * market lists filtered by family or player level.
 */
using UnityEngine;
using DAO;
using System.Collections.Generic;
using System;

public class IngredienteDAO 
{

    /// <summary>
    /// Catalog cache, built on first read of Ingredients by calling GetAll; cleared by Init so the
    /// next read reloads it.
    /// </summary>
    private static Cocina_ingrediente_datas _ingredients = null;
    public static Cocina_ingrediente_datas Ingredients {
		get {
            if (_ingredients == null) {
                _ingredients = new Cocina_ingrediente_datas();
                _ingredients.GetAll();
            }
			return _ingredients;
		}
	}


	/// <summary>
	/// Market stock cache; createStoreIngredients sets it back to null so the rows it just saved
	/// are reloaded on next access.
	/// </summary>
	private static Cocina_ingrediente_tiendas _storeIngredients = null; 
	public static Cocina_ingrediente_tiendas StoreIngredients {
		get {
			if (_storeIngredients == null) {
				_storeIngredients = new Cocina_ingrediente_tiendas ();
				_storeIngredients.GetAll ();
			}
			return _storeIngredients;
		}
	}


	/// <summary>
	/// Owned-amount cache; reset by createOwnedIngredients in the same way as the market cache.
	/// </summary>
	private static Cocina_ingrediente_owneds _ownedIngredients = null; 
	public static Cocina_ingrediente_owneds OwnedIngredients {
		get {
			if (_ownedIngredients == null) {
				_ownedIngredients = new Cocina_ingrediente_owneds ();
				_ownedIngredients.GetAll ();
			}
			return _ownedIngredients;
		}
	}


	/// <summary>
	/// Icon cache keyed by ingredient id, with key 0 holding the default icon for ids not in the
	/// catalog.
	/// </summary>
	private static Dictionary<long,Sprite> ingredientIcons = null;
    /// <summary>
    /// Sprite cache keyed by sprite name, filled all at once on the first GetIngredientRealSprite
    /// call.
    /// </summary>
    private static Dictionary<string, Sprite> ingredientSprites = null;

    /// <summary>
    /// Only the catalog cache is dropped here; the market and owned caches keep whatever they
    /// already hold.
    /// </summary>
    public static void Init()
    {
        _ingredients = null;
    }

    /// <summary>
    /// Market rows must exist for the savegame before any purchase, refill or gift, since those
    /// look rows up with Find.
    /// </summary>
    public static void CreateIngredientLibrary(int savegame) {
        createStoreIngredients(savegame);
        createOwnedIngredients(savegame);
        
    }

    /// <summary>
    /// Each catalog ingredient gets a market row that starts at its full Max_stock.
    /// </summary>
    private static void createStoreIngredients(int savegame) {
        for (int i = 0; i < Ingredients.Count; i++)
        {
			Cocina_ingrediente_tienda storeIngredient = new Cocina_ingrediente_tienda();
            storeIngredient.Id_ingrediente = Ingredients[i].Id;
			storeIngredient.Id_savegame = savegame;
			storeIngredient.Stock = Ingredients [i].Max_stock;
			storeIngredient.Save ();
        }
		_storeIngredients = null;
    }

	/// <summary>
	/// Owned rows start at Cantidad 0, so getOwnedIngredients skips them until something is bought
	/// or gifted.
	/// </summary>
	private static void createOwnedIngredients(int savegame) {
		for (int i = 0; i < Ingredients.Count; i++)
		{
			Cocina_ingrediente_owned ingredient = new Cocina_ingrediente_owned();
			ingredient.Id_ingrediente = Ingredients [i].Id;
			ingredient.Id_savegame = savegame;
			ingredient.Cantidad = 0;
			ingredient.Save ();
		}
		_ownedIngredients = null;
	}

    public static long[] StartingGameIngredients = { 1, 13, 37 };

	/// <summary>
	/// Actualización de stocks del mercado chef.
	/// </summary>
	/// <param name="current_date"></param>
	/// <param name="day"></param>
	public static void Update (float current_date, int day, int savegame, float delta_time) 
	{
			// Only the market refill runs on each update; current_date drives the refill timing.
			UpdateStoreIngredients (current_date, savegame, delta_time);
	}

    /// <summary>
    /// A market row is refilled only when its ingredient is unlocked, its stock is below Max_stock,
    /// and the whole part of current_date is a multiple of Refresco_stock. Example: Refresco_stock
    /// 5, current_date 10.7 gives 10 % 5 == 0, so stock is reset to Max_stock; at 11.2 nothing
    /// happens.
    /// </summary>
    private static void UpdateStoreIngredients(float current_date, int savegame, float deltaTime)
    {
		DAO.Cocina_ingrediente_tiendas storeIngredients = StoreIngredients;
		int playerLvl = Engine.Get().youtuber.mainLevel;
		for (int i = 0; i < storeIngredients.Count; i++)
		{			
			DAO.Cocina_ingrediente_data ing = Ingredients.Find ((DAO.Cocina_ingrediente_data data) => {
				return data.Id == storeIngredients [i].Id_ingrediente;
			});

			if (ing != null && ing.Nivel_minimo <= playerLvl) {
				
				if (storeIngredients [i].Stock < ing.Max_stock) {

					if ((int)current_date % ing.Refresco_stock == 0) {
						storeIngredients [i].Stock = ing.Max_stock;
						storeIngredients [i].Save ();
					}

				}
					
			}
		} 
    }

    /// <summary>
    /// Moves amount from the market row to the owned row, saving the market row first and then the
    /// owned row.
    /// </summary>
    public static void PurchaseIngredient(int idIngredient, int amount)
    {
        DAO.Cocina_ingrediente_tienda si = StoreIngredients.Find((DAO.Cocina_ingrediente_tienda ingSt) => { return ingSt.Id_ingrediente == idIngredient; });
        DAO.Cocina_ingrediente_owned ownedIn = OwnedIngredients.Find((DAO.Cocina_ingrediente_owned ownedIngredient) => {
            return ownedIngredient.Id_ingrediente == idIngredient;
        });

        si.Stock -= amount;
        si.Save();

        ownedIn.Cantidad += amount;
        ownedIn.Save();
    }

    /// <summary>
    /// Adds to the owned amount without touching market stock; used for gifts.
    /// </summary>
    public static void FreeIngredient(long idIngredient, int amount)
    {
        DAO.Cocina_ingrediente_owned ownedIn = OwnedIngredients.Find((DAO.Cocina_ingrediente_owned ownedIngredient) => {
            return ownedIngredient.Id_ingrediente == idIngredient;
        });

        ownedIn.Cantidad += amount;
        ownedIn.Save();
    }

    public static void RemoveOwnedIngredientAmount(int idIngredient, int amount)
    {
        DAO.Cocina_ingrediente_owned ownedIn = OwnedIngredients.Find((DAO.Cocina_ingrediente_owned ownedIngredient) => {
            return ownedIngredient.Id_ingrediente == idIngredient;
        });

        // Quantities are clamped at zero: owning 3 and removing 5 leaves 0.
        ownedIn.Cantidad -= amount;
        if (ownedIn.Cantidad < 0)
            ownedIn.Cantidad = 0;
        ownedIn.Save();
    }

    /// <summary>
    /// Checks pantry space before collecting the present, so a full pantry returns false and leaves
    /// the present uncollected. The alert is shown only when no other popup is open and the
    /// tutorial is not running.
    /// </summary>
    public static bool sendCompanyPresentIngredient(int idCompany)
    {

        if (!DespensaHasFreeSpace())
        {
            if(!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cook_shop_no_inventory_space_text"), null);
            return false;
        }

        CompanyDAO.CollectCompanyPresent(idCompany);
        RandomIngredientPresent();
        return true;
    }


    public static void RandomIngredientPresent()
    {
        List<Cocina_ingrediente_data> ingredients = getActiveStoreIngredients();

        // Picks uniformly among ingredients unlocked at the player's level.
        int randIndex = UnityEngine.Random.Range(0, ingredients.Count);


        // The cast applies to Max_stock before the division, so integer division gives, for
        // example, 15 / 2 = 7.
        int amountGiven = (int)ingredients[randIndex].Max_stock / 2;

        FreeIngredient(ingredients[randIndex].Id, amountGiven);
    }


    /// <summary>
    /// Returns catalog records, not market rows, for market entries whose Nivel_minimo is at or
    /// below the player's level.
    /// </summary>
    public static List<DAO.Cocina_ingrediente_data> getActiveStoreIngredients() {
		DAO.Cocina_ingrediente_tiendas storeIngredients = StoreIngredients;
		int playerLvl = Engine.Get().youtuber.mainLevel;
        List<Cocina_ingrediente_data> result = new List<Cocina_ingrediente_data>();
        
		for (int i = 0; i < storeIngredients.Count; i++) {			
			DAO.Cocina_ingrediente_data ing = Ingredients.Find ((DAO.Cocina_ingrediente_data data) => {
				return data.Id == storeIngredients [i].Id_ingrediente;
			});

			if (ing.Nivel_minimo <= playerLvl) {
				result.Add (ing);
			}
		} 

        return result;
    }

    /// <summary>
    /// Queues one notification for each market ingredient whose Nivel_minimo equals the current
    /// level, so several ingredients unlocked at one level give several notifications. The sprite
    /// is looked up by the enum name of the ingredient's family.
    /// </summary>
    public static void checkNewActiveStoreIngredients()
    {
        DAO.Cocina_ingrediente_tiendas storeIngredients = StoreIngredients;
    	int playerLvl = Engine.Get().youtuber.mainLevel;
        
        for (int i = 0; i < storeIngredients.Count; i++) {			
			DAO.Cocina_ingrediente_data ing = Ingredients.Find ((DAO.Cocina_ingrediente_data data) => {
				return data.Id == storeIngredients [i].Id_ingrediente;
			});

			if (ing.Nivel_minimo == playerLvl) {
                UINotification.Data dataNoti = new UINotification.Data(UINotification.EType.NEWS);
                dataNoti.des = LocaleManager.getLiteral("cook_new_ingredients_advice");
                dataNoti.sprite = GetIngredientRealSprite(((IngredientFamily)ing.Id_familia).ToString());
                dataNoti.resting = 0;
                UIController.instance.uiNotificationsManager.EnqueueNotification(dataNoti, null);
            }
		} 
    }

    /// <summary>
    /// Rows with zero quantity are left out, so this lists only what the player actually holds.
    /// </summary>
    public static List<DAO.Cocina_ingrediente_owned> getOwnedIngredients() {
		List<DAO.Cocina_ingrediente_owned> ownedIngredients = OwnedIngredients.FindAll ((DAO.Cocina_ingrediente_owned oi) => {
			return oi.Cantidad > 0;
		});

		return ownedIngredients;
	}

    //utilities


    public static Cocina_ingrediente_data getById(long idIngredient)
    {
        // Reads from the DAOExcel table rather than the Ingredients cache.
        return DAO.DAOExcel.Cocina_ingrediente_data.getByid(idIngredient);
	}

	public static DAO.Cocina_ingrediente_owned getOwnedById(long idIngredient) {
		return OwnedIngredients.Find ((Cocina_ingrediente_owned ing) => {
			return ing.Id_ingrediente == idIngredient;
		});
    }

    /// <summary>
    /// Icons are loaded once per id and cached, including a null result when the path does not
    /// load. The path uses the lowercased family name and Calidad; for example, family Pollo with
    /// Calidad 2 gives "icon_ingrediente_pollo_128_lvl2".
    /// </summary>
    public static Sprite getIngredientIcon(long idIngredient)
    {
        if(ingredientIcons == null) {
            ingredientIcons = new Dictionary<long, Sprite>();
        }

        if(!ingredientIcons.ContainsKey(idIngredient)) {
            Cocina_ingrediente_data ingredient = Ingredients.Find(i => i.Id == idIngredient);
            if (ingredient != null) {
                Sprite sprite = Resources.Load<Sprite>("GUI2.0/Cocina/IngredientsFamily/icon_ingrediente_" + ((IngredientFamily)ingredient.Id_familia).ToString().ToLower() + "_128_lvl" + ingredient.Calidad);
                ingredientIcons.Add(idIngredient, sprite);
            }
        }

        if (ingredientIcons.ContainsKey(idIngredient)) {
            return ingredientIcons[idIngredient];
        }
        else {

            // Ids with no catalog entry never get their own cache key, so they share the default
            // icon stored under key 0.
            if (!ingredientIcons.ContainsKey(0L))
            {
                // 0 indica tipo de ingrediente no especificado
                Sprite spriteDefault = Resources.Load<Sprite>("GUI2.0/Cocina/IngredientsFamily/icon_ingrediente_0_128_lvl0");
                ingredientIcons.Add(0, spriteDefault);
            }
            return ingredientIcons[0];
        }
    }

	public static CalidadIngrientesEnum GetIngredientQuality(Cocina_ingrediente_data ingrediente)
    {
        if (ingrediente == null)
            return CalidadIngrientesEnum.Baja;
        // Calidad maps by position onto the enum: 1 gives Baja, 2 Media, 3 Exquisita, and 0 gives
        // NONE.
        return (CalidadIngrientesEnum)ingrediente.Calidad;
    }

    public static string GetIngredientFamilyName(Cocina_ingrediente_data ingredient)
    {
        if (ingredient == null)
            return string.Empty;
        // Family ids below 10 are zero-padded to two digits: family 3 gives
        // "cook_ingredient_type_03", and 12 gives "cook_ingredient_type_12".
        return LocaleManager.getLiteral("cook_ingredient_type_" + (ingredient.Id_familia > 9 ? string.Empty : "0") + ingredient.Id_familia);
    }

    static UnityEngine.Color32 qualityCommonColor = new UnityEngine.Color32(33, 150, 24, 255);
    static UnityEngine.Color32 qualityRareColor = new UnityEngine.Color32(0, 138, 198, 255);
    static UnityEngine.Color32 qualityEpicColor = new UnityEngine.Color32(255, 113, 0, 255);

    public static UnityEngine.Color32 getIngredientQualityColor(long idIngredient)
    {
        Cocina_ingrediente_data ingredient = getById(idIngredient);
        return getIngredientQualityColor(ingredient);
    }

    /// <summary>
    /// Calidad 3 gives the epic color and 2 the rare color; any other value, or a null ingredient,
    /// gives the common color.
    /// </summary>
    public static UnityEngine.Color32 getIngredientQualityColor(Cocina_ingrediente_data ingredient)
    {
        if (ingredient == null)
            return qualityCommonColor;

        if (ingredient.Calidad == 3)
            return qualityEpicColor;

        if (ingredient.Calidad == 2)
            return qualityRareColor;

        return qualityCommonColor;
    }

    /// <summary>
    /// Each owned ingredient is split into slots of at most Cantidad_por_slot, in list order, and
    /// any slots left over are set empty. Example: 25 owned with 10 per slot fills three slots with
    /// 10, 10 and 5. Amounts that do not fit in slotList are not shown.
    /// </summary>
    public static List<GameObject> initializeIngredientSlots(List<GameObject> slotList, UIDespensa uiDespensa = null)
    {
        List<Cocina_ingrediente_owned> ownedIngredients = getOwnedIngredients();

        int slotIterator = 0;
        for (int i = 0; i < ownedIngredients.Count; i++)
        {
            Cocina_ingrediente_data ingredientesItems = getById(ownedIngredients[i].Id_ingrediente);
            
            int amount = (int)ownedIngredients[i].Cantidad;
            while (amount > 0 && slotIterator < slotList.Count)
            {
                int amountInSlot = Mathf.Min(amount, (int)ingredientesItems.Cantidad_por_slot);
                if (uiDespensa != null)
                    slotList[slotIterator].GetComponent<UIStoreOfFoodItem>().InitFromDespensa(uiDespensa, ownedIngredients[i], amountInSlot);
                else
                    slotList[slotIterator].GetComponent<UIStoreOfFoodItem>().Init(ownedIngredients[i], amountInSlot);

                // This check runs after the first slot has been set up, so a bad Cantidad_por_slot
                // still fills one slot before the loop for that ingredient stops.
                if (ingredientesItems.Cantidad_por_slot < 1)
                {
                    UnityEngine.Debug.LogError("EL INGREDIENTE " + ingredientesItems.Nombre + " TIENE UNA CANTIDAD POR SLOT MENOR A 1!!!");
                    break;
                }
                amount = amount - (int)ingredientesItems.Cantidad_por_slot;
                slotIterator = slotIterator + 1;
            }
        }

        for (int i = slotIterator; i < slotList.Count; i++)
        {
            slotList[i].GetComponent<UIStoreOfFoodItem>().InitEmpty();
        }

        return slotList;
    }

    /// <summary>
    /// Builds a new collection on each call instead of using the StoreIngredients cache. The filter
    /// chooses which catalog ids pass, and FillData is given a predicate on Id_ingrediente.
    /// </summary>
    public static List<Cocina_ingrediente_tienda> GetStoreIngredients(MarketIngredientFilter filter)
    {
        Cocina_ingrediente_tiendas storeIngredients = new Cocina_ingrediente_tiendas();
        if (filter == MarketIngredientFilter.Novedades)
        {
            // Para que el ingrediente sea novedad:
            //      Tiene que ser de nivel mínimo
            //      Hay que descartar los x últimos ingredientes (como mucho del nivel del jugador)

            List<long> ingredientIds = DAO.DAOExcel.Cocina_ingrediente_data.GetIdsList((o) => o.Nivel_minimo <= Engine.Get().youtuber.mainLevel
            && o.Nivel_minimo >= Engine.Get().youtuber.mainLevel - MarketChefNovedadesLvl);
            storeIngredients.FillData((ing) => { return ingredientIds.Contains((long)ing.Id_ingrediente); });
        }
        else
        {
            List<long> ingredientIds = null;

            List<long> familyIds = new List<long>();

            if (filter == MarketIngredientFilter.Todo)
            {

            }
            else if (filter == MarketIngredientFilter.Carnes)
            {
                familyIds.Add((long)IngredientFamily.Ternera);
                familyIds.Add((long)IngredientFamily.Cerdo);
                familyIds.Add((long)IngredientFamily.Pollo);
                familyIds.Add((long)IngredientFamily.Pescado);
            }
            else if (filter == MarketIngredientFilter.DelHuerto)
            {
                familyIds.Add((long)IngredientFamily.Verdura);
                familyIds.Add((long)IngredientFamily.Fruta);
                familyIds.Add((long)IngredientFamily.Setas);
            }
            else if (filter == MarketIngredientFilter.Hidratos)
            {
                familyIds.Add((long)IngredientFamily.Cereales);
                familyIds.Add((long)IngredientFamily.Pasta);
                familyIds.Add((long)IngredientFamily.Arroz);
            }
            else // TodoLoDemas
            {
                familyIds.Add((long)IngredientFamily.Especias);
                familyIds.Add((long)IngredientFamily.Huevos);
                familyIds.Add((long)IngredientFamily.Lacteos);
            }

            if (familyIds.Count > 0)
            {
                ingredientIds = DAO.DAOExcel.Cocina_ingrediente_data.GetIdsList((o) => familyIds.Contains((long)o.Id_familia) && o.Nivel_minimo <= Engine.Get().youtuber.mainLevel);
            }
            else
            {
                ingredientIds = DAO.DAOExcel.Cocina_ingrediente_data.GetIdsList((o) => o.Nivel_minimo <= Engine.Get().youtuber.mainLevel);
            }

            storeIngredients.FillData((ing) => { return ingredientIds.Contains((long)ing.Id_ingrediente); });
        }

        List<DAO.Cocina_ingrediente_tienda> ingredients = new List<DAO.Cocina_ingrediente_tienda>();
        for (int i = 0; i < storeIngredients.Count; i++)
        {			
			ingredients.Add (storeIngredients[i]);
        }

        return ingredients;
    }

    /// <summary>
    /// Queries a fresh collection and returns the first match, or null when the id has no market
    /// row.
    /// </summary>
    public static DAO.Cocina_ingrediente_tienda GetStoreIngredient(long id)
    {
        Cocina_ingrediente_tiendas storeIngredient = new Cocina_ingrediente_tiendas();
        storeIngredient.FillData((o) => { return o.Id_ingrediente == id; });

        if (storeIngredient.Count > 0)
            return storeIngredient[0];
        return null;
    }

    public static string GetIngredientName(long idIngredient)
    {
        Cocina_ingrediente_data ing = getById(idIngredient);
        return GetIngredientName(ing);
    }

    public static string GetIngredientName(Cocina_ingrediente_data ingredient)
    {
        // The Imagen field serves as the locale key for the display name.
        return LocaleManager.getLiteral(ingredient.Imagen);
    }

    /// <summary>
    /// The first call loads every sprite under the ingredients texture path, keyed by sprite name,
    /// and then unloads unused assets. An unknown name logs an error and returns null.
    /// </summary>
    public static Sprite GetIngredientRealSprite(string ingrediente)
    {
        if(ingredientSprites == null)
        {
            ingredientSprites = new Dictionary<string, Sprite>();
            Sprite[] loadedSprites = Resources.LoadAll<Sprite>("GUI2.0/Cocina/IngredientsTextures/ingredientes");
            for (int i = 0; i < loadedSprites.Length; i++)
            {
                ingredientSprites.Add(loadedSprites[i].name, loadedSprites[i]);
            }
            Resources.UnloadUnusedAssets();
        }

        if(ingredientSprites.ContainsKey(ingrediente))
        {
            return ingredientSprites[ingrediente];
        }

        UnityEngine.Debug.LogError("genere sprite not found: " + ingrediente);
        return null;
    }

    /// <summary>
    /// Uses the same slot split as initializeIngredientSlots, counted against
    /// HouseData.slotsDespensa. A partly filled slot counts as used, so this returns true only when
    /// at least one slot is completely empty.
    /// </summary>
    public static bool DespensaHasFreeSpace()
    {
        List<Cocina_ingrediente_owned> ownedIngredients = getOwnedIngredients();
        int slotIterator = 0;
        for (int i = 0; i < ownedIngredients.Count; i++)
        {
            Cocina_ingrediente_data ingredientesItems = getById(ownedIngredients[i].Id_ingrediente);

            int amount = (int)ownedIngredients[i].Cantidad;
            while (amount > 0 && slotIterator < HouseData.slotsDespensa)
            {
                if (ingredientesItems.Cantidad_por_slot < 1)
                {
                    UnityEngine.Debug.LogError("EL INGREDIENTE " + ingredientesItems.Nombre + " TIENE UNA CANTIDAD POR SLOT MENOR A 1!!!");
                    break;
                }
                amount = amount - (int)ingredientesItems.Cantidad_por_slot;
                slotIterator = slotIterator + 1;
            }
        }

        if (slotIterator < HouseData.slotsDespensa)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public enum IngredientPeso
    {
        NONE,
        Pequeño,
        Mediano,
        Grande
    };

    public enum CalidadIngrientesEnum
    {
        NONE,
        Baja,
        Media,
        Exquisita
    };

    /// <summary>
    /// Member order sets the numeric values 0 to 12 that Id_familia is cast to. Member names are
    /// also used in sprite paths and sprite lookups, so reordering or renaming changes which assets
    /// are found.
    /// </summary>
    public enum IngredientFamily
    {
        Ternera,
        Cerdo,
        Pollo,
        Pescado,
        Verdura,
        Fruta,
        Setas,
        Cereales,
        Pasta,
        Arroz,
        Lacteos,
        Huevos,
        Especias
    };

    public enum MarketIngredientFilter
    {
        Todo = -1,
        Carnes = 0,
        DelHuerto = 1,
        Hidratos = 2,
        TodoLoDemas = 3,
        Novedades = 4,
    };

    /// <summary>
    /// Width of the level window for the Novedades filter: ingredients whose minimum level is up to
    /// this many levels below the player's current level still count as new.
    /// </summary>
    static int MarketChefNovedadesLvl = 3;
}
