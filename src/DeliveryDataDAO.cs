/*
 * Creates and queries scheduled delivery rows (Delivery_data) for the current savegame. Each Add
 * method saves a row with Delivered = 0, the given Delivery_day, a numeric Type and reference ids:
 * 0 decoration, 1 technology, 2 game, 3 console, 4 instrument, 5 song, 6 utensil, 7 recipe. Most
 * of them then queue an agenda notification whose remaining time is the delivery day minus the
 * engine's current day. Every Add method ends by calling SetDeliveries on the engine's delivery
 * system, after the row has been saved. CompleteDelivery later marks a row by setting Delivered to
 * 1.
 */
using DAO;
using UnityEngine;

public static class DeliveryDataDAO {

    // Delivery_data.Type holds the item types of DeliverySystem.Item.
    public enum TYPE { DECORATION = DeliverySystem.Item.TYPE.DECORATION }

    /// <summary>
    /// Every delivery row, across all savegames.
    /// </summary>
    public static Delivery_datas GetAll() {
        Delivery_datas list = new Delivery_datas();
        list.GetAll();
        return list;
    }

	/// <summary>
	/// Selects rows whose Delivered is 3. That is neither the 0 the Add methods write nor the 1
	/// CompleteDelivery sets.
	/// </summary>
	public static Delivery_datas GetDeliveriesNotOpened() {
        Delivery_datas list = new Delivery_datas();
        list.FillData(delegate(Delivery_data o) { return o.Id_savegame == Engine.GetSavegame() && o.Delivered == 3; });
        return list;
	}

	/// <summary>
	/// Pending rows of the current savegame, sorted by ascending Delivery_day: a row due on day
	/// 12.5 comes before one due on day 14.
	/// </summary>
	public static Delivery_datas GetNotDelivered() {
        Delivery_datas list = new Delivery_datas();
        list.FillData(delegate(Delivery_data o) { return o.Id_savegame == Engine.GetSavegame() && o.Delivered == 0; }, delegate(Delivery_data p1, Delivery_data p2) { int order = p1.Delivery_day.CompareTo(p2.Delivery_day); return order; });
        return list;
	}

    /// <summary>
    /// Pending rows of one item type, left in whatever order FillData returns them.
    /// </summary>
    public static Delivery_datas GetNotDeliveredByType(DeliverySystem.Item.TYPE _type) {
        Delivery_datas data = new Delivery_datas();
        data.FillData(delegate(Delivery_data o) { return o.Id_savegame == Engine.GetSavegame() && o.Type == (int)_type && o.Delivered == 0; });

        return data;
    }
	
	/// <summary>
	/// Game rows use Type 2 and store the game Id, cast to int, in Reference_id1.
	/// </summary>
	public static void AddGameDelivery(DAO.Gaming_game game, float date) {
		Delivery_data data = new Delivery_data();
		data.Id_savegame = Engine.GetSavegame();
		data.Delivered = 0;
		data.Delivery_day = date;
		data.Type = 2;
		data.Reference_id1 = (int)game.Id;
		data.Save();

        // The cover arrives through a callback, so this notification may be queued after
        // SetDeliveries below has run. The sprite takes a rect from y = 0 with height tex.height −
        // 28, which leaves out the top 28 texel rows. Its pivot is at (0, 0) and it uses 128
        // pixels per unit.
        CaratulaGenerator.Instance.GetCaratulaForGame(game, null, delegate(Texture tex, object data2) {
            Sprite sprite = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height- 28), new Vector2(0, 0), 128);
            UINotification.Data data3 = new UINotification.Data(UINotification.EType.AGENDA);
            data3.des = LocaleManager.getLiteral("_game_delivery_agenda", "game", game.Name);
            data3.sprite = sprite;
            // Remaining time as a fraction of days: delivery day 15 with current day 12.5 gives
            // 2.5.
            data3.resting = date - Game.instance.GetEngine().current_day;
            UIController.instance.uiNotificationsManager.EnqueueNotification(data3, null);
        }, true);

		Engine.Get().deliverySystem.SetDeliveries();
	}

	/// <summary>
	/// Console rows use Type 3 and put the group in Reference_id2. The notification is built at
	/// once from the platform image, with no callback.
	/// </summary>
	public static void AddConsoleDelivery(DAO.Gaming_platform console, int group, float date) {
		Delivery_data data = new Delivery_data();
		data.Id_savegame = Engine.GetSavegame();
		data.Delivered = 0;
		data.Delivery_day = date;
		data.Type = 3;
		data.Reference_id1 = (int)console.Id;
		data.Reference_id2 = group;
		data.Save();

        string msg = LocaleManager.getLiteral("_console_delivery_agenda", "platform", GamingGameLibraryDAO.getConsoleFullName(console.Name));
        UINotification.Data data2 = new UINotification.Data(UINotification.EType.AGENDA);
        data2.des = msg;
        data2.sprite = GamingPlatformDAO.GetPlatformImage(console);
        data2.resting = date - Game.instance.GetEngine().current_day;
        UIController.instance.uiNotificationsManager.EnqueueNotification(data2, null);

        Engine.Get().deliverySystem.SetDeliveries();
	}

	/// <summary>
	/// Song rows use Type 5. The notification waits for the generated cover, as in AddGameDelivery.
	/// </summary>
	public static void AddSongDelivery(DAO.Music_song song, float date) {
		Delivery_data data = new Delivery_data();
		data.Id_savegame = Engine.GetSavegame();
		data.Delivered = 0;
		data.Delivery_day = date;
		data.Type = 5;
		data.Reference_id1 = (int)song.Id;
		data.Save();

        CaratulaGenerator.Instance.GetCaratulaForSong(song, null, delegate(Texture tex, object data2) {
            Sprite sprite = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height - 28), new Vector2(0, 0), 128);
            UINotification.Data data3 = new UINotification.Data(UINotification.EType.AGENDA);
            data3.des = LocaleManager.getLiteral("_song_delivery_agenda", "nameSong", song.Name);
            data3.sprite = sprite;
            data3.resting = date - Game.instance.GetEngine().current_day;
            UIController.instance.uiNotificationsManager.EnqueueNotification(data3, null);
        }, true);

		Engine.Get().deliverySystem.SetDeliveries();
	}

    /// <summary>
    /// Recipe rows use Type 7 and leave Reference_id2 unset. A cover callback queues the
    /// notification.
    /// </summary>
    public static void AddRecetaDelivery(DAO.Cocina_receta receta, float date) {
        Delivery_data data = new Delivery_data();
        data.Id_savegame = Engine.GetSavegame();
        data.Delivered = 0;
        data.Delivery_day = date;
        data.Type = 7;
        data.Reference_id1 = (int)receta.Id;
        data.Save();

        CaratulaGenerator.Instance.GetCaratulaForReceta(receta, null, delegate(Texture tex, object data2) {
            Sprite sprite = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height - 28), new Vector2(0, 0), 128);
            UINotification.Data data3 = new UINotification.Data(UINotification.EType.AGENDA);
            data3.des = LocaleManager.getLiteral("cook_recipe_delivery_agenda", "recipe_name", receta.Name);
            data3.sprite = sprite;
            data3.resting = date - Game.instance.GetEngine().current_day;
            UIController.instance.uiNotificationsManager.EnqueueNotification(data3, null);
        }, true);

        Engine.Get().deliverySystem.SetDeliveries();
    }

	/// <summary>
	/// Instrument rows use Type 4. The display name comes from casting the row Id to
	/// InstrumentDAO.Instrument, so those enum values must match the instrument ids.
	/// </summary>
	public static void AddInstrumentDelivery(DAO.Instrument_data instrument, int group, float date) {
		Delivery_data data = new Delivery_data();
		data.Id_savegame = Engine.GetSavegame();
		data.Delivered = 0;
		data.Delivery_day = date;
		data.Type = 4;
		data.Reference_id1 = (int)instrument.Id;
		data.Reference_id2 = group;
		data.Save();

        string msg = LocaleManager.getLiteral("_instrument_delivery_agenda", "instrument", InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)(int)instrument.Id));
        UINotification.Data data2 = new UINotification.Data(UINotification.EType.AGENDA);
        data2.des = msg;
        data2.sprite = InstrumentDAO.GetInstrumentImage(instrument);
        data2.resting = date - Game.instance.GetEngine().current_day;
        UIController.instance.uiNotificationsManager.EnqueueNotification(data2, null);

		Engine.Get().deliverySystem.SetDeliveries();
	}

    /// <summary>
    /// Utensil rows use Type 6, with the group in Reference_id2 and a notification built at once.
    /// </summary>
    public static void AddUtensilioDelivery(DAO.Cocina_utensilio_data utensilio, int group, float date) {
        Delivery_data data = new Delivery_data();
        data.Id_savegame = Engine.GetSavegame();
        data.Delivered = 0;
        data.Delivery_day = date;
        data.Type = 6;
        data.Reference_id1 = (int)utensilio.Id;
        data.Reference_id2 = group;
        data.Save();

        string msg = LocaleManager.getLiteral("_utensilio_delivery_agenda", "platform_name", UtensilioDAO.GetUtensilioName(utensilio.Id));
        UINotification.Data data2 = new UINotification.Data(UINotification.EType.AGENDA);
        data2.des = msg;
        data2.sprite = UtensilioDAO.GetUtensiliosImage(utensilio);
        data2.resting = date - Game.instance.GetEngine().current_day;
        UIController.instance.uiNotificationsManager.EnqueueNotification(data2, null);

        Engine.Get().deliverySystem.SetDeliveries();
    }

    /// <summary>
    /// This overload saves type 7, the recipe code, with a recipe id and group and shows no
    /// notification, unlike the overload above.
    /// </summary>
    public static void AddRecetaDelivery(DAO.Cocina_receta receta, int group, float date) {
        Delivery_data data = new Delivery_data();
        data.Id_savegame = Engine.GetSavegame();
        data.Delivered = 0;
        data.Delivery_day = date;
        data.Type = 7;
        data.Reference_id1 = (int)receta.Id;
        data.Reference_id2 = group;
        data.Save();
        Engine.Get().deliverySystem.SetDeliveries();
    }

	/// <summary>
	/// Decoration rows use Type 0 and store the catalogue id directly. The item is then looked up
	/// again only to build the notification.
	/// </summary>
	public static void AddDecoDelivery(int id_deco, float date) {
		Delivery_data delivery = new Delivery_data();
		delivery.Id_savegame = Engine.GetSavegame();
		delivery.Delivered = 0;
		delivery.Delivery_day = date;
		delivery.Type = 0;
		delivery.Reference_id1 = id_deco;
		delivery.Save();

		Decoration_item deco = DAOExcel.Decoration_item.getByid(id_deco);
		// The sprite stays null when the item has no image path, and the image loader is not
		// called then.
		Sprite s = null;
		if(deco.Image_path != string.Empty) {
			s = AssetsLoader.Instance.GetImage(deco.Image_path, string.Empty).sprite;
		}

		string decoName = DecorationDAO.GetItemName(deco);
		// No notification is queued when the name is empty. This happens for an empty Image_path,
		// because GetItemName returns an empty string then. The row is still saved and
		// SetDeliveries still runs.
		if(!string.IsNullOrEmpty(decoName)) {
			string msg = LocaleManager.getLiteral("_deco_delivery_agenda", "deco", decoName);

            UINotification.Data data2 = new UINotification.Data(UINotification.EType.AGENDA);
            data2.des = msg;
            data2.sprite = s;
            data2.resting = date - Game.instance.GetEngine().current_day;
            UIController.instance.uiNotificationsManager.EnqueueNotification(data2, null);
		}

		Engine.Get().deliverySystem.SetDeliveries();
	}

	/// <summary>
	/// Technology rows use Type 1 with the group in Reference_id2. Unlike the decoration case, the
	/// image is loaded with no empty-path check.
	/// </summary>
	public static void AddTechDelivery(int id_tech, int group, float date) {
		Delivery_data delivery = new Delivery_data();
		delivery.Id_savegame = Engine.GetSavegame();
		delivery.Delivered = 0;
		delivery.Delivery_day = date;
		delivery.Type = 1;
		delivery.Reference_id1 = id_tech;
		delivery.Reference_id2 = group;
		delivery.Save();

		Technology_item tech = DAOExcel.Technology_item.getByid(id_tech);
        Sprite s = AssetsLoader.Instance.GetImage(tech.Image_path, string.Empty).sprite;
		string msg = LocaleManager.getLiteral("_tech_delivery_agenda", "tech", TechnologyDAO.GetItemName(tech));

        UINotification.Data data = new UINotification.Data(UINotification.EType.AGENDA);
        data.des = msg;
        data.sprite = s;
        data.resting = date - Game.instance.GetEngine().current_day;
        UIController.instance.uiNotificationsManager.EnqueueNotification(data, null);
		Engine.Get().deliverySystem.SetDeliveries();
	}

	/// <summary>
	/// Finds rows by Id alone, with no savegame filter. Only the first match is set to Delivered =
	/// 1, saved and returned, and null comes back when no row has this Id.
	/// </summary>
	public static Delivery_data CompleteDelivery(int id_delivery) {
		Delivery_datas deliveries = new Delivery_datas();
		deliveries.FillData(delegate(Delivery_data o) { return o.Id == id_delivery; });
		if(deliveries.Count > 0) {
			deliveries[0].Delivered = 1;
			deliveries[0].Save();
			return deliveries[0];
		}
		return null;
	}
}
