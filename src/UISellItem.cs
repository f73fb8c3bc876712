/*
 * Shows what selling one owned console, video game, song, instrument or recipe would pay, and
 * carries out that sale. Callers set the static wantToSellType and sellId (for video games, the
 * static game instead) and optionally gameImage before the popup opens. In then calls FillData,
 * which looks the item up, fills the texts and pictures, and records which screen to reopen
 * afterwards. ButtonConfirmSell checks the item again and refuses it if it is in use or is the
 * last game, song or recipe owned; otherwise it removes the item, adds a quarter of its price as
 * money and saves. ButtonCancel clears the statics, closes the popup and returns to the parent
 * screen.
 */
using DAO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UISellItem is used to let the player sell a console, a game, a song, an instrument or a recipe
/// </summary>
public class UISellItem : UIGenericScreen {
    #region VARIABLES

    public enum SellType { None, Platform, VideoGame, Instrument, Song, Receta }
    /// <summary>
    /// Holds -1 when nothing is chosen, and ButtonCancel sets it back to that. Its meaning depends
    /// on wantToSellType: it is cast to a platform enum for consoles, or used as a song, instrument
    /// or recipe id. The video game branch ignores it and reads the static game instead.
    /// </summary>
    public static long sellId = -1;

    public Text textSell;
    public Text reward;
    public Text initialCost;
    public Image sellPhoto;
    public Image sellLogo;

    /// <summary>
    /// Static, so every instance and caller shares it. It picks the branch in both FillData and
    /// ButtonConfirmSell, and None matches no branch, so neither method does anything.
    /// </summary>
    public static SellType wantToSellType = SellType.None;
    private Gaming_platforms_owned platformToSell;
    /// <summary>
    /// The caller sets this for video game sales. FillData sets it to null when the game turns out
    /// not to be owned, which makes ButtonConfirmSell skip the video game branch.
    /// </summary>
    public static Gaming_game game;
    private Instrument_data instrument;
    private Music_song song;
    private Cocina_receta receta;
    /// <summary>
    /// These three lists are rebuilt by GetObjects on every FillData. They hold the items assigned
    /// to automatic video makers, and ButtonConfirmSell will not sell any of them.
    /// </summary>
    private System.Collections.Generic.List<Gaming_game> usedgame;
    private System.Collections.Generic.List<Music_song> usedsong;
    private System.Collections.Generic.List<Cocina_receta> usedrecepy;
    /// <summary>
    /// Worked out once in FillData and paid again in ButtonConfirmSell, so the money added matches
    /// the reward that was shown.
    /// </summary>
    private float recetaPrice;
    /// <summary>
    /// A static picture supplied by the caller. It is used as the photo for games, songs and
    /// recipes, and each successful sale clears it.
    /// </summary>
    public static Sprite gameImage;

    #endregion

    #region FUNCTIONS

    /// <summary>
    /// Every branch sets parentScreen before its lookup, so ButtonCancel still goes back to the
    /// right collection when the item is not found or not owned. In those cases the method returns
    /// early and the text fields are not written.
    /// </summary>
    protected override void FillData() {
        GetObjects();
        // Only this field is cleared up front, so the console branch of ButtonConfirmSell cannot
        // act on a platform left over from an earlier opening.
        platformToSell = null;

        //Console check
        if (wantToSellType == SellType.Platform) {
            parentScreen = UIController.EPopup.Empty;
            // sellId is read as a platform enum value. The texts are written only when both the
            // owned record and its catalog row are found.
            platformToSell = GamingPlatformDAO.GetPlatformOwned((GamingPlatformDAO.GamingPlatform)sellId);
            Gaming_platform gp = null;
            if (platformToSell != null) gp = DAOExcel.Gaming_platform.getByid(platformToSell.Id_platform);
            if (platformToSell != null && gp != null) {
                textSell.text = LocaleManager.getLiteral("_desc_sell_console", "platform", GamingGameLibraryDAO.getConsoleFullName(gp.Name));
                // The console price depends on the current game day. The reward is a rounded
                // quarter of it: a price of 199.99 shows 200 as the cost and 50 as the reward
                // (49.9975 rounded).
                var price = GamingGameLibraryDAO.GetConsolePrice(gp, Game.instance.GetEngine().current_day);
                reward.text = LocaleManager.formatMoney(Mathf.RoundToInt(price * 0.25f));
                initialCost.text = LocaleManager.formatMoney(Mathf.RoundToInt(price));
                sellPhoto.sprite = GamingPlatformDAO.GetPlatformImage(gp);
                sellLogo.sprite = GamingPlatformDAO.GetConsoleLogo(gp.Id);
                sellLogo.gameObject.SetActive(true);
                sellPhoto.gameObject.SetActive(true);
            }
        }
        //Game check
        else if (wantToSellType == SellType.VideoGame) {
            parentScreen = UIController.EPopup.CollectionGames;
            if (game != null) {
               
                //is game owned?
                if (GamingGamesOwnedDAO.isGameOwned((int)game.Id) == StoreDAO.PuchaseState.NotOwned) {
                    game = null;
                    return;
                }
                
                //it is
                textSell.text = LocaleManager.getLiteral("_desc_sell_videogame", "gameName", game.Name);
                var price = GamingGameLibraryDAO.GetEditionPrice(game);
                reward.text = LocaleManager.formatMoney(Mathf.RoundToInt(price * 0.25f));
                initialCost.text = LocaleManager.formatMoney(Mathf.RoundToInt(price));

                //is game image ready?
                if (gameImage != null) {

                    //it is
                    sellPhoto.sprite = gameImage;
                    sellPhoto.gameObject.SetActive(true);
                }
                else {

                    //not ready
                    sellPhoto.gameObject.SetActive(false);
                }

                sellLogo.gameObject.SetActive(false);
            }
        }
        //Song check
        else if (wantToSellType == SellType.Song) {
            parentScreen = UIController.EPopup.CollectionMusic;
            song = MusicLibraryDAO.GetSongForID(sellId);
            if (song != null) {

                //is song owned?
                if (MusicSongsOwnedDAO.IsSongOwned((int)song.Id) == StoreDAO.PuchaseState.NotOwned) {
                    song = null;
                    return;
                }

                //it is
                textSell.text = LocaleManager.getLiteral("_desc_sell_song", "songName", song.Name);
                reward.text = LocaleManager.formatMoney(Mathf.RoundToInt(song.Price * 0.25f));
                initialCost.text = LocaleManager.formatMoney(Mathf.RoundToInt(song.Price));

                //is song image ready?
                if (gameImage != null) {

                    //it is
                    sellPhoto.sprite = gameImage;
                    sellPhoto.gameObject.SetActive(true);
                }
                else {

                    //not ready
                    sellPhoto.gameObject.SetActive(false);
                }

                sellLogo.gameObject.SetActive(false);
            }
        }
        //instrument check
        else if (wantToSellType == SellType.Instrument) {
            parentScreen = UIController.EPopup.Empty;
            instrument = InstrumentDAO.GetInstrument(sellId);

            if (instrument != null) {

                //is instrument owned?
                if (InstrumentDAO.IsInstrumentOwned((int)instrument.Id) == false) {
                    instrument = null;
                    return;
                }

                //it is
                textSell.text = LocaleManager.getLiteral("_desc_sell_instrument", "instrumentName", InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id));
                reward.text = LocaleManager.formatMoney(Mathf.RoundToInt(instrument.Price * 0.25f));
                initialCost.text = LocaleManager.formatMoney(Mathf.RoundToInt(instrument.Price));

                // Instruments and consoles get their picture from their DAO, so they do not depend
                // on gameImage.
                sellPhoto.sprite = InstrumentDAO.GetInstrumentImage(instrument);
                sellLogo.gameObject.SetActive(false);
                sellPhoto.gameObject.SetActive(true);
            }
        }
        //receta check
		else if (wantToSellType == SellType.Receta) {
			parentScreen = UIController.EPopup.CollectionRecetas;
			receta = CocinaLibraryDAO.GetRecetaForID (sellId);
			if (receta != null) {
				textSell.text = LocaleManager.getLiteral ("cook_desk_sell_recipe", "recipe_name", receta.Name);
				sellLogo.gameObject.SetActive (false);
				// Unlike games and songs, the photo is switched on even when gameImage is null.
				sellPhoto.sprite = gameImage;
				sellPhoto.gameObject.SetActive (true);
				// Reset before adding, so the total does not build up across openings.
				recetaPrice = 0;
                // Recipes with User_created of 0 are shown as worth 0, and recetaPrice stays 0, so
                // selling them pays nothing. Other recipes sum the Precio of every ingredient slot
                // whose id is above 0. Example: two ingredients at 4 and 6 give a cost of 10 and a
                // reward of Mathf.RoundToInt(2.5) = 2, because Unity rounds halves to the even
                // number.
                if (receta.User_created==0) {
                    reward.text = LocaleManager.formatMoney(0);
                    initialCost.text = LocaleManager.formatMoney(0);
                }
				else{
	                if (receta.Id_ingrediente1>0)
	                    recetaPrice += IngredienteDAO.getById(receta.Id_ingrediente1).Precio;
	                if (receta.Id_ingrediente2>0)
	                    recetaPrice += IngredienteDAO.getById(receta.Id_ingrediente2).Precio;
	                if (receta.Id_ingrediente3>0)
	                    recetaPrice += IngredienteDAO.getById(receta.Id_ingrediente3).Precio;
	                if (receta.Id_ingrediente4>0)
	                    recetaPrice += IngredienteDAO.getById(receta.Id_ingrediente4).Precio;
	                reward.text = LocaleManager.formatMoney(Mathf.RoundToInt(recetaPrice * 0.25f));
	                initialCost.text = LocaleManager.formatMoney(Mathf.RoundToInt(recetaPrice));
	            }
			}
		}
	}

    /// <summary>
    /// The base transition runs first, then the data is filled, so the callback runs only after all
    /// texts are set.
    /// </summary>
    public override void In(delegate_InFinished callback) {
        base.In(null);
        FillData();
        if (callback != null) callback();
    }

    public override void Out(delegate_OutFinished callback) {
        base.Out(null);
        if (callback != null) callback();
    }

    /// <summary>
    /// Looks at every video maker in the engine, but only counts those whose data.Automatic is
    /// above 0. Each one adds the game, song or recipe it is working on, according to its subtype.
    /// The lists are created again each time, so items that have since been freed no longer block a
    /// sale.
    /// </summary>
    void GetObjects() {
        usedgame = new System.Collections.Generic.List<Gaming_game>();
        usedsong = new System.Collections.Generic.List<Music_song>();
        usedrecepy = new System.Collections.Generic.List<Cocina_receta>();
        for (int i = 0; i < Engine.Get().videoMaker.Count; i++) {
            if (Engine.Get().videoMaker[i].data.Automatic > 0) {
                if (Engine.Get().videoMaker[i] is VideoMakerGaming) {
                    usedgame.Add((Engine.Get().videoMaker[i] as VideoMakerGaming).game);
                }
                if (Engine.Get().videoMaker[i] is VideoMakerMusic) {
                    usedsong.Add((Engine.Get().videoMaker[i] as VideoMakerMusic).song);
                }
                if (Engine.Get().videoMaker[i] is VideoMakerCocina) {
                    usedrecepy.Add((Engine.Get().videoMaker[i] as VideoMakerCocina).receta);
                }
            }
        }
    }

    #region BUTTONS

    /// <summary>
    /// A branch runs only when its type matches and the item FillData kept is not null. Otherwise
    /// nothing happens and the popup stays open.
    /// </summary>
    public void ButtonConfirmSell() {

        //is there a platform to sell?
        if (wantToSellType == SellType.Platform && platformToSell != null) {
            var gp = DAOExcel.Gaming_platform.getByid(platformToSell.Id_platform);
            // The price is worked out again with the current day, so it matches the shown reward
            // only if the day has not changed since FillData.
            float realPrice = GamingGameLibraryDAO.GetConsolePrice(gp, Game.instance.GetEngine().current_day);
            Engine.Get().AddMoney(Mathf.RoundToInt(realPrice * 0.25f));
            GamingPlatformDAO.SellConsole((int)platformToSell.Id_platform);
            Engine.Get().save();

            // The scene's consoles are reloaded after saving, so the sold console disappears.
            Engine.Get().objectsLoader.ReUpdateConsoles();
            ButtonCancel();
        }
        //is there a video game to sell?
        else if (wantToSellType == SellType.VideoGame && game != null) {
            bool canSell = true;
            // Items are compared by Id against the games held by automatic video makers.
            for (int i = 0; i < usedgame.Count; i++) {
                if (usedgame[i].Id == game.Id) {
                    canSell = false;
                    break;
                }
            }
            if (canSell == true) {
                Gaming_game_owneds owneds = GamingGamesOwnedDAO.GetGamesOwned();

                //is last video game?
                if (owneds.Count < 2) {

                    //it is
					UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cannot_sell_your_last_game"), (bool ok) => {
                        ButtonCancel();
                    });
                }
                else {
                    //it is not
                    GamingGamesOwnedDAO.RemoveGame(game.Id);
                    float realPrice = GamingGameLibraryDAO.GetEditionPrice(game);
                    Engine.Get().AddMoney(Mathf.RoundToInt(realPrice * 0.25f));
                    Engine.Get().save();

                    // The shelves are rebuilt so the sold game is no longer shown.
                    Engine.Get().gamesShelf.InitShelves();

                    // The statics are cleared so a later opening cannot sell the same game again.
                    game = null;
                    gameImage = null;

                    ButtonCancel();
                }
            }
            else {
				// The alert closes this popup whatever the player answers.
				UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cannot_sell_used_item"), (bool ok) => {
                    ButtonCancel();
                });
            }
        }
        //is there a song to sell?
        else if (wantToSellType == SellType.Song && song != null) {
            bool canSell = true;
            for (int i = 0; i < usedsong.Count; i++) {
                if (song.Id == usedsong[i].Id) {
                    canSell = false;
                    break;
                }
            }
            if (canSell == true) {
                Music_song_owneds owneds = MusicSongsOwnedDAO.GetSongsOwned();

                //is last song?
                if (owneds.Count < 2) {

                    //it is
					UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cannot_sell_your_last_song"), (bool ok) => {
                        ButtonCancel();
                    });
                }
                else {
                    //it is not
                    MusicSongsOwnedDAO.RemoveSong(song.Id);
                    Engine.Get().AddMoney(Mathf.RoundToInt(song.Price * 0.25f));
                    Engine.Get().save();

                    // Song sales also rebuild gamesShelf, just as game sales do.
                    Engine.Get().gamesShelf.InitShelves();

                    song = null;
                    gameImage = null;

                    ButtonCancel();
                }
            }
            else {
				UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cannot_sell_used_item"), (bool ok) => {
                    ButtonCancel();
                });
            }
        }
        //is there a instrument to sell?
        else if (wantToSellType == SellType.Instrument && instrument != null) {
            // An instrument can only be sold when a TGenericInstrument for it is among
            // Game.instance.tObjects and is not in use. If none is placed, canSell is false and
            // the "in use" alert is shown.
            var placedInstrument = Game.instance.tObjects.Find(obj => (obj is TGenericInstrument) && (obj as TGenericInstrument).instrument == (InstrumentDAO.Instrument)instrument.Id) as TGenericInstrument;
            bool canSell = placedInstrument != null && placedInstrument.isBeingUsed == false;
            if (canSell) {
                InstrumentDAO.SellInstrument(instrument.Id);
                Engine.Get().AddMoney(Mathf.RoundToInt(instrument.Price * 0.25f));
                Engine.Get().save();

                // Placed instruments that are no longer owned are removed after the save.
                Engine.Get().objectsLoader.DeleteOldInstruments();

                instrument = null;
                gameImage = null;

                ButtonCancel();
            }
            else {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cannot_sell_used_instrument"), (bool ok) => {
                    ButtonCancel();
                });
            }
        }
        //is there a receta to sell?
        else if (wantToSellType == SellType.Receta && receta != null) {
            bool canSell = true;
            for (int i = 0; i < usedrecepy.Count; i++) {
                if (receta.Id == usedrecepy[i].Id) {
                    canSell = false;
                    break;
                }
            }
            if (canSell == true) {
                // The last-recipe guard counts whatever this query returns.
                Cocina_recetas owneds = CocinaLibraryDAO.GetOwnedRecetas(0, -1, -1);

                //is last recipe?
                if (owneds.Count < 2) {

                    //it is
					UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cook_cannot_sell_your_last_recipe"), (bool ok) => {
                        ButtonCancel();
                    });
                }
                else {
                    //it is not
                    CocinaLibraryDAO.RemoveReceta(receta.Id);
                    // This pays recetaPrice from FillData, which is 0 for recipes that were not
                    // user-created.
                    Engine.Get().AddMoney(Mathf.RoundToInt(recetaPrice * 0.25f));
                    Engine.Get().save();

                    receta = null;
                    gameImage = null;

                    ButtonCancel();
                }
            }
            else {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cannot_sell_used_item"), (bool ok) => {
                    ButtonCancel();
                });
            }
        }
        
    }

    /// <summary>
    /// Every path in ButtonConfirmSell ends here, either directly or through an alert. The statics
    /// are reset before Out, so the next opening starts clean. Console and instrument sales set
    /// parentScreen to Empty, so they just close.
    /// </summary>
    public void ButtonCancel() {
        wantToSellType = SellType.None;
        sellId = -1;
        Out(null);
        if (parentScreen != UIController.EPopup.Empty)
            UIController.instance.ShowScreen(parentScreen);
    }

    #endregion

    #endregion

}
