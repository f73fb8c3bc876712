/*
 * Serves the decoration catalogue (Decoration_items) and the player's per-savegame ownership
 * records (Decoration_owneds), joined by matching an owned record's Id_decoration to a catalogue
 * item's Id. Each query builds a fresh collection and filters it through FillData with a
 * predicate. Most queries also keep only records whose Id_savegame equals Engine.GetSavegame().
 * Writes go through Save on a new record, or through UpdateData and DeleteData on the DAOExcel
 * table. The read filters compare item house, level and season against the engine's current house,
 * the player's level and the active season.
 */
using UnityEngine;
using System.Collections.Generic;
using DAO;

public class DecorationDAO {

	/// <summary>
	/// Members count up from TRASH_BIN = 1 (FAN is 2, LAVA_LAMP 3, and so on). HasItem and AddOwned
	/// cast a member to int and store or compare it as Id_decoration, so each value must equal the
	/// catalogue Id of that item. Inserting or reordering a member shifts every later value.
	/// </summary>
	public enum TYPE {
		TRASH_BIN = 1,
		FAN,
		LAVA_LAMP,
		ALARM_CLOCK,
		CARPET_2,
		POSTER_1,
		CLOTH_CAN,
		POSTER_2,
		CARPET_1,
		PHOTO_FRAMES,
		MARIO_SHELVES,
		SWIPE_PUPPET,
		WHITEBOARD_CONTENT,
		FIGURE_DRAGON,
		FIGURE_RUNNER,
		FIGURE_WILLY,
		FIGURE_MAGE,
		FIGURE_PURSUER,
		FIGURE_STAXX,
		FIGURE_VEGETA,
		SHOES,
		BOOKS_2,
		BOOKS_1,
		PLANTA,
		FLOR,
		CACTUS,
		PLANTA2,
		BEANBAG,
		CARPET_BIG,
		CARPET_SMALL,
		DECAL_SKYLINE,
		DECAL_NAVES,
		DECAL_LOADING,
		DECAL_ROOM,
		DECAL_ROOM2,
		DECAL_ARBOL,
		COLGADOR,
		SILLA_R2,
		ARMCHAIR,
		BEANBAG_R4,
		CARPET_R4,
		COFFETABLE,
		GAMESEATS,
		SILLA_R4,
		BOX,
		POSTERTIPO_2,
		POSTERTIPO_3,
		POSTERTIPO_4,
		AIRCOND,
		AIRPLANE,
		KATANA,
		MATRYOSHKA,
		MONOPOLY,
		TROFEU,
		JUMANJI,
		D_AND_D,
		TWISTER,
		EMPIRESTATE,
		BASKET_BALL,
		MONKEY,
		SCRABBLE,
		MINECRAFT,
		EIFFEL,
		TROFEO_PRO_GAMER,
		PULPO,
		FOOTBALL,
		CREEPER,
		AJEDREZ,
		MAGIC,
		PELUCHE_OSO,
		CAMIO,
		CAMERA,
		CASCO_NOI,
		CASCO_NOIA,
		CERDO,
		HELLO,
		ESTATUA_LINK,
		ESTATUA_CAVALL,
		GLOBO_TERRA,
		JARRON_3,
		JARRON,
		MALETA_0,
		MALETA_1,
		STEREO,
		ESPASA_GOT,
		ESPELMES,
		HOUSELITTLE,
		SPACESHIP,
		TREEPURPLE,
		AIGUAOFICINA,
		BARCO_00,
		BARCO_01,
		DISCOS_VINILO,
		ESTANTERIA_00,
		ESTANTERIA_01,
		FIGURA_00,
		FIGURA_01,
		JARDIN_ZEN,
		PORTA_CDS,
		SKATE_00,
		SKATE_01,
		SKATE_02,
		TOCADISCOS,
		XAPES_POSTU,
		BILLAR,
		COFFE,
		EAT,
		FUTBOLIN,
		POSTER_4,
		POSTER_5,
		POSTER_6,
		POSTER_7,
		POSTER_8,
		POSTER_9,
		POSTER_10,
		POSTER_11,
		POSTER_12,
		POSTER_13,
		POSTER_14,
		POSTER_15,
		POSTER_BEDROOM,
		TELESCOPI,
		VINILO_CUINA_00,
		VINILO_CUINA_01,
		VINILO_CUINA_02,
		DARDOS,
		GYM_BANCO,
		GYM_BARRA,
		GYM_BOXING,
		GYM_POSTER,
		JUKEBOX,
		MAQUINA_ARCADE_00,
		MAQUINA_ARCADE_01,
		PESAS,
		PINBALL,
		PREMIO_PLATA,
		PREMIO_ORO,
		PREMIO_DIAMANTE,
	}

	/// <summary>
	/// Returns every catalogue row, with no savegame, house, level or season filter.
	/// </summary>
	public static Decoration_items GetAll() {
		Decoration_items list = new Decoration_items();
		list.GetAll();
		return list;
	}

	/// <summary>
	/// True when the current savegame has at least one ownership record for the item, whatever its
	/// Purchasestate.
	/// </summary>
	public static bool HasItem(TYPE _type) {
		Decoration_owneds list = new Decoration_owneds();
		list.FillData(delegate(Decoration_owned o) { return o.Id_savegame == Engine.GetSavegame() && o.Id_decoration == (int)_type; });
		return list.Count > 0;
	}

	/// <summary>
	/// Any exception from the lookup is logged as a warning and turned into null, so callers must
	/// check the result.
	/// </summary>
	public static Decoration_item GetItem(long idDeco) {
		try {
			return DAOExcel.Decoration_item.getByid(idDeco);
		}
		catch(System.Exception e) {
			Debug.LogWarning(e.Message);
			return null;
		}
	}

	/// <summary>
	/// Every ownership record of the current savegame, in any purchase state.
	/// </summary>
	public static Decoration_owneds GetOwned() {
		Decoration_owneds data = new Decoration_owneds();
		data.FillData(delegate(Decoration_owned o) { return o.Id_savegame == Engine.GetSavegame(); });
		return data;
	}

	/// <summary>
	/// Same as GetOwned but keeps only records whose Purchasestate is Purchased.
	/// </summary>
	public static Decoration_owneds GetOwnedPurchased() {
		Decoration_owneds data = new Decoration_owneds();
		data.FillData(delegate(Decoration_owned o) { return o.Id_savegame == Engine.GetSavegame() && o.Purchasestate == (long)StoreDAO.PuchaseState.Purchased; });
		return data;
	}

	public static Decoration_items GetItemsOwned() {
		Decoration_owneds owneds = new Decoration_owneds();
		owneds.FillData(delegate(Decoration_owned o) { return o.Id_savegame == Engine.GetSavegame() && o.Purchasestate == (long)StoreDAO.PuchaseState.Purchased; });
		// Builds a comma-separated id list that starts with "0", so the string is never empty even
		// when nothing is purchased. Owned ids 3 and 7 give "0,3,7", and each catalogue Id is then
		// checked against it with DAOExcel.valueInList.
		string ids = "0";
		for(int i = 0; i < owneds.Count; i++) {
			ids += "," + owneds[i].Id_decoration;
		}
		Decoration_items items = new Decoration_items();
		items.FillData(delegate(Decoration_item o) { return DAOExcel.valueInList(o.Id, ids); });
		return items;
	}

	/// <summary>
	/// Saves a new ownership record for the current savegame each time it is called. The enum value
	/// becomes Id_decoration and the state's int value becomes Purchasestate.
	/// </summary>
	public static void AddOwned(TYPE _type, StoreDAO.PuchaseState state) {
		int deco = (int)_type;
		Decoration_owned d = new Decoration_owned();
		d.Id_decoration = deco;
		d.Id_savegame = Engine.GetSavegame();
		d.Purchasestate = (int)state;
		d.Save();
	}

	/// <summary>
	/// An empty Image_path gives an empty name, which AddDecoDelivery uses to skip its
	/// notification.
	/// </summary>
	public static string GetItemName(Decoration_item iDeco) {
		if(iDeco.Image_path == string.Empty)
			return string.Empty;
		int iNameIndex = iDeco.Image_path.LastIndexOf("/") + 1;
		// The substring starts after the last slash: "Decos/Fan" looks up "Fan". A path without
		// a slash gives index 0, so the whole path is used.
		return LocaleManager.getLiteral(iDeco.Image_path.Substring(iNameIndex, iDeco.Image_path.Length - iNameIndex));
	}

	/// <summary>
	/// Changes Purchasestate on every record of the current savegame that has this decoration id.
	/// </summary>
	public static void SetDecoState(int id_deco, StoreDAO.PuchaseState state) {
		DAOExcel.Decoration_owned.UpdateData(o => { o.Purchasestate = (int)state; }, o => o.Id_savegame == Engine.GetSavegame() && o.Id_decoration == id_deco);
	}

	/// <summary>
	/// Deletes all matching ownership records of the current savegame, not just one.
	/// </summary>
	public static void RemoveDecoration(long id) {
		DAOExcel.Decoration_owned.DeleteData(o => o.Id_decoration == id && o.Id_savegame == Engine.GetSavegame());
	}

	public static Decoration_items GetItems() {
		Decoration_items data = new Decoration_items();

		// An item passes when its house and level do not exceed the current ones and it is either
		// seasonless (0) or from the active season.
		data.FillData(delegate(Decoration_item o) { return o.Num_house <= Game.instance.GetEngine().current_house 
				&& o.Level <= Game.instance.GetEngine().youtuber.mainLevel 
				&& (o.Season == 0 || o.Season == (int)SeasonCustomizer.GetCurrentSeason()); }, 
			delegate(Decoration_item p1, Decoration_item p2) { 
				// Comparing p2 to p1 sorts by Season in descending order. With seasons 0 and 2
				// present, the season-2 items come first and the seasonless ones last.
				int order = p2.Season.CompareTo(p1.Season);
				return order;
			});

		return data;
	}

	public static Decoration_items GetAllWithLocation(int buyloc, int num_house) {
		Decoration_items data = new Decoration_items();
		data.FillData(delegate(Decoration_item o) { return o.Buy_location == buyloc && o.Num_house == num_house; });
		return data;
	}
	
	/// <summary>
	/// Uses the engine's current house, and so includes items from every earlier house too.
	/// </summary>
	public static Decoration_items GetAllItemsFromHouse() {
		return GetAllItemsFromHouse(Game.instance.GetEngine().current_house);
	}
	public static Decoration_items GetAllItemsFromHouse(long num_house) {
		Decoration_items data = new Decoration_items();
		data.FillData(delegate(Decoration_item o) { return o.Num_house <= num_house; });
		return data;
	}

	/// <summary>
	/// Exact house match only, with seasonal items excluded.
	/// </summary>
	public static Decoration_items GetOnlyItemsFromHouse(long num_house) {
		Decoration_items data = new Decoration_items();
		data.FillData(delegate(Decoration_item o) { return o.Num_house == num_house && o.Season == 0;});
		return data;
	}

	/// <summary>
	/// Ids of everything the savegame owns, in any purchase state, are excluded from the
	/// candidates.
	/// </summary>
	public static Decoration_item GetRandomDecorationItemNotOwned() {
		Decoration_owneds owned = new Decoration_owneds();
		owned.FillData(delegate(Decoration_owned o) { return o.Id_savegame == Engine.GetSavegame(); });
		List<long> ids = new List<long>();
		foreach(Decoration_owned ow in owned) {
			ids.Add(ow.Id_decoration);
		}
		// Season 0 is always allowed, and the active season is added only when one is running.
		List<int> seasons_valid = new List<int>();
		seasons_valid.Add(0);

		if(SeasonCustomizer.GetCurrentSeason() != SeasonCustomizer.SeasonName.None) {
			seasons_valid.Add((int)SeasonCustomizer.GetCurrentSeason());
		}
		
		Decoration_items compatible = new Decoration_items();
		compatible.FillData(delegate(Decoration_item o) {
			// Price must be at most 200 and below (house + 1)² × 30. House 0 gives a limit under
			// 30 and house 1 under 120. House 2 gives under 270, so from there the 200 cap is the
			// one that applies.
			return o.Price <= 200 && 
				   !ids.Contains(o.Id) && 
				   o.Price < Mathf.Pow(Engine.Get().current_house + 1, 2) * 30 && 
				   seasons_valid.Contains((int)o.Season) && 
				   o.Num_house <= Engine.Get().current_house &&
				   o.Level <= Engine.Get().youtuber.GetLevel();
			}, (System.Comparison<Decoration_item>)null, 1, true);

		// Returns the first candidate, or null when no item meets every condition.
		if(compatible.Count > 0) {
			return compatible[0];
		}
		return null;
	}

	/// <summary>
	/// Keeps items that are not owned in any state, are seasonless and whose Num_house is not 99.
	/// The other house, level and price filters are not applied here.
	/// </summary>
	public static Decoration_items GetAllNonSeasonNonOwnedItems() {
		Decoration_owneds owned = new Decoration_owneds();
		owned.FillData(delegate(Decoration_owned o) { return o.Id_savegame == Engine.GetSavegame(); });
		List<long> ids = new List<long>();
		foreach(Decoration_owned ow in owned) {
			ids.Add(ow.Id_decoration);
		}
		
		Decoration_items compatible = new Decoration_items();
		compatible.FillData(delegate(Decoration_item o) {
			return !ids.Contains(o.Id) && o.Season == 0 && o.Num_house != 99;
		});
		return compatible;
	}
}
