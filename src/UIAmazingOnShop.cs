/*
 * Lists up to 26 games for sale, filtered by a console dropdown and ordered by the chosen sort
 * mode, and buys a game when its edition box is clicked. FillShop and each sort selector restart
 * the cFillAmazinOn coroutine, which rebuilds the dropdown options and then runs
 * cOnDropdownConsoleChanged to query the games and refill the boxes. Boxes are pooled: every shown
 * box is deactivated and returned to gameBoxPool before the new list is built, and a new instance
 * is created only when the pool is empty. The Alt1 gamepad button opens the console dropdown and
 * hands gamepad focus to its list.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

public class UIAmazingOnShop : UIGenericShop
{
    /// <summary>
    /// Pairs a game with the edition box that shows it; the constructor leaves edition at 0.
    /// </summary>
    public class GameItemCart{
        public DAO.Gaming_game game;
        public int edition;
        public UIGameEditionBox goGame;
        public GameItemCart(DAO.Gaming_game _game, UIGameEditionBox _go){this.game = _game;this.goGame = _go;}
    }

    public Text filterButtonText;

    /// <summary>
    /// Sort order passed to GetActiveGames; the Select methods at the end of the class set it and
    /// refill.
    /// </summary>
    private GamingGameLibraryDAO.ESortBy sortby;

    public UIGameItemBox originalGameItemBox;

    /// <summary>
    /// Inactive boxes waiting for reuse; GetGameItemBox takes from the front and
    /// ReturnGameBoxToPool appends to the end.
    /// </summary>
    private List<GameObject> gameBoxPool = new List<GameObject>();

    /// <summary>
    /// Boxes currently shown, in the same order as the query result.
    /// </summary>
    private List<UIGameItemBox> gameItemBoxList;
    private List<DAO.Gaming_platforms_owned> platsOwned;
    public Transform trAmazingOnContent;
    public Dropdown amazingOnConsole;

    public GameObject goGames;
    public Button btnGames;

    private UIWebShopScreen webShop;

    /// <summary>
    /// Recreated empty on each fill and passed as the genre filter of the query.
    /// </summary>
    private List<GamingGameLibraryDAO.GamingGameGenre> genres;
    private List<GamingPlatformDAO.GamingPlatform> platforms;
    DAO.Gaming_platforms activePlatforms;
    /// <summary>
    /// Keyed by the OptionData instance, not its text, so a lookup only succeeds with the exact
    /// option objects added in the current fill.
    /// </summary>
    Dictionary<Dropdown.OptionData, GamingPlatformDAO.GamingPlatform> ddnConsoleItems;

    /// <summary>
    /// Set by InitShop so that the next fill resets the dropdown to index 0, the owned-consoles
    /// entry.
    /// </summary>
    bool StartFromOutside = false;

    /// <summary>
    /// Only used to name new boxes game_box_1, game_box_2 and so on.
    /// </summary>
    int countBoxesCreated = 0;



    void Start()
    {
        this.filterButtonText.text = LocaleManager.getLiteral("filter_by").ToUpper() + " " + LocaleManager.getLiteral("OA_Collection_consoles").ToUpper();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        InputEventManager.OnAlt1 += OnAlt;
    }
    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnAlt1 -= OnAlt;
    }

    /// <summary>
    /// Does nothing when there is no gamepad controller or when InItem is true for the web shop
    /// object.
    /// </summary>
    public void OnAlt()
    {
        if (GamepadGUIController.instance == null || (webShop != null && GamepadGUIController.instance.InItem(webShop.gameObject)))
        {
            return;
        }
        // The Dropdown List child exists only while the dropdown is open, so an open list is left
        // alone.
        Transform goDropdown = amazingOnConsole.transform.Find("Dropdown List");
        if (goDropdown != null)
        {
            return;
        }
        GamepadGUIController.instance.SetFirstItem(null);
        Utils.ItemClick(amazingOnConsole.gameObject);
        goDropdown = amazingOnConsole.transform.Find("Dropdown List");
        if (goDropdown != null)
        {
            // The list only exists after the click, so it is looked up again before becoming the
            // gamepad panel.
            GamepadGUIController.instance.StartPanel(goDropdown.gameObject);
        }
    }

    public override void InitShop()
    {
        this.StartFromOutside = true;
    }

    /// <summary>
    /// Keeps the screen so OnAlt can test gamepad focus against it.
    /// </summary>
    public override void InitShop(UIWebShopScreen _webShop)
    {
        webShop = _webShop;
        this.StartFromOutside = true;
    }

    public override void backClicked()
    {   
    }

    public override void FillShop()
    {
        FillAmazinOn();
        // Turns on the highlight of the tab selected in the base class.
        focusImages[currentTab].enabled = true;
    }

    private void FillAmazinOn()
    {
        // Coroutines cannot start on an inactive object, and StopAllCoroutines cancels a fill or
        // refresh still running so two of them never add boxes at the same time.
        if(this.gameObject.activeSelf){
            StopAllCoroutines();
            StartCoroutine(cFillAmazinOn());
        }
    }

    public IEnumerator cFillAmazinOn()
    {
        // No fill happens while the game is loading; a later FillShop must start it.
        if (Game.instance.loading)
            yield break;

        genres = new List<GamingGameLibraryDAO.GamingGameGenre>();
        platforms = new List<GamingPlatformDAO.GamingPlatform>();
        ddnConsoleItems = new Dictionary<Dropdown.OptionData, GamingPlatformDAO.GamingPlatform>();
        if (trAmazingOnContent != null)
        {
            Vector3 pos = trAmazingOnContent.localPosition;
            // Scrolls the content back to the top by setting its local y to 0.
            trAmazingOnContent.localPosition = new Vector3(pos.x, 0, pos.z);
        }
        // The yields spread the rebuild over several frames.
        yield return null;
        if (amazingOnConsole != null)
        {
            // Option order is fixed: index 0 is my consoles, index 1 is show all, then active
            // platforms, then owned retro platforms.
            amazingOnConsole.options.Clear();

            Dropdown.OptionData ddnOption = new Dropdown.OptionData(LocaleManager.getLiteral("my_consoles"));
            amazingOnConsole.options.Add(ddnOption);

            ddnOption = new Dropdown.OptionData(LocaleManager.getLiteral("show_all"));
            amazingOnConsole.options.Add(ddnOption);

            activePlatforms = GamingGameLibraryDAO.GetActivePlatforms(Game.instance.GetEngine().current_day);
            foreach (DAO.Gaming_platform plat in activePlatforms)
            {
                ddnOption = new Dropdown.OptionData(GamingGameLibraryDAO.getConsoleModel(plat.Name));
                // Enum.Parse throws if a platform name is not a member of GamingPlatform; each
                // OptionData is new, so Add never meets a duplicate key.
                ddnConsoleItems.Add(ddnOption, (GamingPlatformDAO.GamingPlatform)System.Enum.Parse(typeof(GamingPlatformDAO.GamingPlatform), plat.Name));
                amazingOnConsole.options.Add(ddnOption);      
            }
            yield return null;

            DAO.Gaming_platforms retrosOwned = GamingPlatformDAO.GetRetroOwned();

            foreach (DAO.Gaming_platform plat in retrosOwned)
            {
                ddnOption = new Dropdown.OptionData(GamingGameLibraryDAO.getConsoleFullName(plat.Name));
                ddnConsoleItems.Add(ddnOption, (GamingPlatformDAO.GamingPlatform)System.Enum.Parse(typeof(GamingPlatformDAO.GamingPlatform), plat.Name));
                amazingOnConsole.options.Add(ddnOption);
            }
            yield return null;
            if (StartFromOutside)
            {
                // If the value is already 0 the refresh is run here and awaited; otherwise only
                // the value is changed to 0, and no refresh is started in this branch.
                if (amazingOnConsole.value == 0)
                {
                    yield return StartCoroutine(cOnDropdownConsoleChanged());
                }
                else
                {
                    amazingOnConsole.value = 0;
                }
                StartFromOutside = false;
                yield return null;
            }
            else
            {
                yield return StartCoroutine(cOnDropdownConsoleChanged());
            }

            // The options were rebuilt while value kept its old index, so the caption is synced by
            // hand with the option text at that index.
            if (amazingOnConsole.value < 0)
                amazingOnConsole.value = 0;
            if (amazingOnConsole.options.Count > amazingOnConsole.value && amazingOnConsole.captionText.text != amazingOnConsole.options[amazingOnConsole.value].text)
                amazingOnConsole.captionText.text = amazingOnConsole.options[amazingOnConsole.value].text;
            yield return null;
        }
    }

    /// <summary>
    /// Invoked by an edition box after its click; a price above the player's money only shows an
    /// alert, and only when no popup is visible and no tutorial is running.
    /// </summary>
    private void GameItemSelected(DAO.Gaming_game game, UIGameEditionBox go)
    {
        SoundManager.playSound("tienda_seleccionar", 0);
        if (GamingGameLibraryDAO.GetEditionPrice(game) > Game.instance.GetEngine().Money)
        {
            if(!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive)
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_money_desc"), null);
            return;
        }
        // The box turns owned and the shelves are rebuilt only after the purchase.
        Game.instance.GetEngine().purchaseGame(game);
        go.ChangeState(UIGameEditionBox.itemState.owned);
        if (Engine.Get().gamesShelf != null)
        {
            Engine.Get().gamesShelf.InitShelves();
        }
        SoundManager.playSound("tienda_comprar", 0);
    }

    public void KillAux(GameObject destrozado)
    {
        Destroy(destrozado);
    }

    public void OnDropdownConsoleChanged()
    {
        StartCoroutine(cOnDropdownConsoleChanged());
    }

    /// <summary>
    /// Gets its filter from the dropdown index: 0 adds each owned platform, an index from 1 up adds
    /// its mapped console, and show all has no entry in ddnConsoleItems, so the platform list stays
    /// empty for it.
    /// </summary>
    public IEnumerator cOnDropdownConsoleChanged()
    {
        loading.SetActive(true);
        gameObject.SetActive(true);
        yield return null;
        if (gameItemBoxList == null)
            gameItemBoxList = new List<UIGameItemBox>();
        foreach (UIGameItemBox go in gameItemBoxList)
        {
            // Boxes go back to the pool first, and only then is the list cleared, so no shown box
            // is lost.
            ReturnGameBoxToPool(go.gameObject);
        }
        yield return null;
        gameItemBoxList.Clear();
        platforms.Clear();
        platsOwned = new List<DAO.Gaming_platforms_owned>(GamingPlatformDAO.GetPlatformsOwned().ToArray());

        if (amazingOnConsole.value == 0)
        {
            DAO.Gaming_platforms platforms_owned = GamingPlatformDAO.GetPlatformsFromOwned();
            foreach (DAO.Gaming_platform platform_owned in platforms_owned)
            {
                // The owned platform Id is cast through int straight to the enum, so ids must
                // match the enum values.
                platforms.Add((GamingPlatformDAO.GamingPlatform)(int)platform_owned.Id);
            }
        }
        else if (amazingOnConsole.value > 0 && amazingOnConsole.value < amazingOnConsole.options.Count){
            Dropdown.OptionData dropData = amazingOnConsole.options[amazingOnConsole.value];
            if(ddnConsoleItems.ContainsKey(dropData)){
                platforms.Add(ddnConsoleItems[dropData]);
            }
        }
        yield return null;
        DAO.Gaming_games games = GamingGameLibraryDAO.GetActiveGames(Engine.Get().current_day, Engine.GetSavegame(), this.sortby, genres.ToArray(), platforms.ToArray());

        // Caps the list at 26 boxes: 40 matching games give 26 boxes, 10 give 10, one box per
        // frame.
        for (int i = 0; i < games.Count && i < 26; i++)
        {
            DAO.Gaming_game iGame = games[i];
            UIGameItemBox box = GetGameItemBox();
            box.Fill(iGame, GameItemSelected);
            // Reused boxes keep their old sibling position, so each is moved to index i to follow
            // the sort order.
            box.myTransform.SetSiblingIndex(i);
            gameItemBoxList.Add(box);
            yield return null;
        }
    
        
        loading.SetActive(false);
        if (GamepadGUIController.instance != null)
        {
            // Once the boxes are built the gamepad panel is reset and the first box's button gets
            // focus, if there is one.
            GamepadGUIController.instance.ResetPanel();

            if (gameItemBoxList.Count > 0)
            {
                GamepadGUIController.instance.SetFirstItem(gameItemBoxList[0].button);
            }
        }
        else
            Debug.LogError("GamepadGUIController NULL! en " + name);
        yield break;
    }

    private void ReturnGameBoxToPool(GameObject obj)
    {
        obj.SetActive(false);
        gameBoxPool.Add(obj);
    }

    /// <summary>
    /// Reused boxes keep their parent, while new ones are parented to the content with
    /// worldPositionStays false, so the layout places them in local space.
    /// </summary>
    private UIGameItemBox GetGameItemBox()
    {
        GameObject go;
        if (gameBoxPool.Count > 0)
        {
            go = gameBoxPool[0];
            go.SetActive(true);
            gameBoxPool.RemoveAt(0);
        }
        else // if no instances of this object left in pool, create new
        {
            go = Instantiate(originalGameItemBox.gameObject) as GameObject;
            go.transform.SetParent(trAmazingOnContent, false);
            go.SetActive(true);
            countBoxesCreated++;
            go.name = "game_box_"+ countBoxesCreated;
        }

        if (go == null)
            return null;
        return go.GetComponent<UIGameItemBox>();
    }


    /// <summary>
    /// The sort selectors keep the dropdown selection, because StartFromOutside stays false unless
    /// InitShop was called.
    /// </summary>
    public void SelectGamesSortNone()
    {
        sortby = GamingGameLibraryDAO.ESortBy.None;
        FillAmazinOn();

    }
    public void SelectGamesSortVentas()
    {
        sortby = GamingGameLibraryDAO.ESortBy.Trending;
        FillAmazinOn();

    }

    public void SelectGamesSortEstrellas()
    {
        sortby = GamingGameLibraryDAO.ESortBy.Score;
        FillAmazinOn();

    }

    public void SelectGamesSortDate()
    {
        sortby = GamingGameLibraryDAO.ESortBy.Date;
        FillAmazinOn();        
    }


    public override void ResetFilter()
    {

    }
}
