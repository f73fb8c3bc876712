/*
 * Runs a browser-style shop with three kinds of page: a main page of store icons, one panel per
 * store that is built from a Resources prefab on first use, and a text-results panel reached
 * through the search bar. CustomFillData lays out the icons for the current channel and progress,
 * then opens the store held in the static directOpenStore or shows the main page. ShowShop handles
 * every page switch and records current_screen and lastOpenStore, which back, forward, home and
 * cancel read. storeDepth lets back step out of a store one level at a time before it returns
 * home.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Text;

public class UIWebShopScreen : UIGenericScreen
{
    /// <summary>
    /// Store that the next CustomFillData call opens instead of the main page; None and Main both
    /// mean the main page, and the value is reset to None once used.
    /// </summary>
    public static UIWebShopScreen.StoreType directOpenStore = UIWebShopScreen.StoreType.None;

    /// <summary>
    /// The numeric values double as indexes into shopIconsActive and shopIconsBlocker (Games is 0,
    /// Decoration 1, and so on), so both arrays must follow this order.
    /// </summary>
    public enum StoreType
    {
        None = -1,
        Games,
        Decoration,
        Technology,
        Food,
        Clothing,
        Consoles,
        Main,
        Music,
        Instruments,
        Ingredients,
        Utensilios,
        TextResults
    }

    private string basePath = "New_GUI/UIShop/Tiendas/";

    /// <summary>
    /// Paths relative to basePath; None, Main and TextResults are handled by ShowShop without
    /// instantiating. Subfolders are appended as they are, e.g. Ingredients loads
    /// New_GUI/UIShop/Tiendas/Cocina/UIMarketChef.
    /// </summary>
    private Dictionary<StoreType, string> storePrefabPaths = new Dictionary<StoreType, string>()
    {
        { StoreType.None, string.Empty },
		{ StoreType.Games, "UIAmazon" },
		{ StoreType.Decoration, "UIIdea" } ,
		{ StoreType.Technology, "UINewejj"},
		{ StoreType.Food, "UISuperFood" },
		{ StoreType.Clothing, "UITobby" },
		{ StoreType.Consoles, "UIAllConsoles" },
		{ StoreType.Main, string.Empty },
		{ StoreType.Music, "UIRadiofy" },
		{ StoreType.Instruments, "UIAllInstruments" },
		{ StoreType.Ingredients, "Cocina/UIMarketChef" },
		{ StoreType.Utensilios, "Cocina/UICookingGadgets" },
		{ StoreType.TextResults, string.Empty }
    };

    /// <summary>
    /// Store instances already created, filled together in InstantiateNewShop so both dictionaries
    /// share keys.
    /// </summary>
    private Dictionary<StoreType, GameObject> uiShopObjects;
    private Dictionary<StoreType, UIGenericShop> uiShopsScript;

    public GameObject uiMain;
    public GameObject uiPanelTextResults;
    public Text textResults;
    public Image imageResults;
    public InputField searchBar;
    public GameObject[] shopIconsActive;
    public GameObject[] shopIconsBlocker;
    private List<StoreType> activeStores;

    [Header("Legend")]
    public Text actionButtonUIMainText;
	/// <summary>
	/// Page on show; None after CustomFillData shows the main page, Main when ShowShop shows it.
	/// </summary>
	StoreType current_screen = StoreType.Main;

	/// <summary>
	/// Last real store shown, used by forward; Main and TextResults never overwrite it.
	/// </summary>
	StoreType lastOpenStore = StoreType.Main;


    private List<StoreType> _storeTypeList;
    /// <summary>
    /// Nesting level inside the current store; 0 is the store's top level.
    /// </summary>
    [HideInInspector]
    public int storeDepth;

    void Awake()
    {
        _storeTypeList = EnumUtil.GetValueList<StoreType>();
        uiShopObjects = new Dictionary<StoreType, GameObject>();
        uiShopsScript = new Dictionary<StoreType, UIGenericShop>();
        activeStores = new List<StoreType>();
        storeDepth = 0;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnCancel -= OnCancel;
    }

	/// <summary>
	/// Turns off every instantiated store plus the main and text-results panels, so the caller can
	/// turn on a single page afterwards.
	/// </summary>
	void HideAll()
    {
        foreach (GameObject go in uiShopObjects.Values)
        {
            go.SetActive(false);
        }
        uiMain.SetActive(false);
        uiPanelTextResults.SetActive(false);
    }

    public void ShowShop(int shop)
    {
        ShowShop((StoreType)shop);
    }
    public void ShowShop(StoreType shop)
    {
        if (shop == StoreType.None)
        {
            return;
        }

        uiMain.SetActive(false);
        uiPanelTextResults.SetActive(false);
        HideAll();

        // A store that fails ShopEnabled falls back to the main page, so search, forward and
        // directOpenStore cannot open a locked store.
        if (shop == StoreType.Main || !ShopEnabled(shop))
        {
			uiMain.SetActive(true);
			searchBar.text = string.Empty;
        }
        else if (shop == StoreType.TextResults)
        {
            uiPanelTextResults.SetActive(true);
        }
        else
        {
            // Stores are created on first visit and reused. Each visit resets the tab to 0,
            // re-initialises the store, clears its filter and refills it; only the Music store
            // gets this screen passed to InitShop.
            if (!uiShopObjects.ContainsKey(shop))
            {
                InstantiateNewShop(shop);
            }

            uiShopObjects[shop].SetActive(true);
            uiShopsScript[shop].currentTab = 0;
            if (shop == StoreType.Music)
            {
                uiShopsScript[shop].InitShop(this);
            }
            else
            {
                uiShopsScript[shop].InitShop();
            }
            uiShopsScript[shop].ResetFilter();
            uiShopsScript[shop].FillShop();
            lastOpenStore = shop;
        }
        current_screen = shop;
        // The search bar shows the localized store name under _shop_name_ plus the enum name, e.g.
        // _shop_name_Food.
        if (shop != StoreType.TextResults && shop != StoreType.Main)
        {
            searchBar.text = LocaleManager.getLiteral("_shop_name_" + shop.ToString());
        }
    }

    /// <summary>
    /// Parents the loaded prefab to this screen, keeping its local layout, and makes it the first
    /// sibling so it draws behind the other children. Returns null and caches nothing when the
    /// store has no path or no prefab loads.
    /// </summary>
    GameObject InstantiateNewShop(StoreType shop)
    {
        if (storePrefabPaths.ContainsKey(shop))
        {
            string path = basePath + storePrefabPaths[shop];
            GameObject pref = Resources.Load<GameObject>(path);
            if (pref != null)
            {
                GameObject go = Instantiate(pref, Vector3.zero, Quaternion.identity);
                go.transform.SetParent(transform, false);
                go.transform.SetSiblingIndex(0);
                uiShopObjects.Add(shop, go);
                uiShopsScript.Add(shop, go.GetComponent<UIGenericShop>());

                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// Checks the progress requisites to see if a shop has to be 
    /// blocked and if it's locked. 
    /// </summary>
    /// <returns><c>true</c>, if shop is enabled, <c>false</c> otherwise.</returns>
    /// <param name="shop">Shop.</param>
    public bool ShopEnabled(StoreType shop)
    {
        // Only Decoration, Food and Clothing depend on game progress; all other stores are always
        // enabled.
        switch (shop)
        {
            case StoreType.Decoration:
                return Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.DecoShop);
            case StoreType.Food:
                return Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.FoodShop);
            case StoreType.Clothing:
                return Game.instance.GetEngine().progress.CheckProgressElement(ProgressController.ProgressElement.ClothShop);
            default:
                return true;
        }
    }

    /// <summary>
    /// Checks if the shop has to be show (depending on the channel). 
    /// </summary>
    /// <returns><c>true</c>, if shop is active, <c>false</c> otherwise.</returns>
    /// <param name="shop">Shop.</param>
    bool ShopActive(StoreType shop)
    {
        ChannelDAO.ChannelType channel = Engine.GetChannelType();
        // Games and Consoles belong to Gaming, Music and Instruments to Music, and Utensilios and
        // Ingredients to Cocina; the rest appear on every channel.
        switch (shop)
        {
            case StoreType.Games:
                return channel == ChannelDAO.ChannelType.Gaming;
            case StoreType.Consoles:
                return channel == ChannelDAO.ChannelType.Gaming;
            case StoreType.Music:
                return channel == ChannelDAO.ChannelType.Music;
            case StoreType.Instruments:
                return channel == ChannelDAO.ChannelType.Music;
            case StoreType.Utensilios:
                return channel == ChannelDAO.ChannelType.Cocina;
            case StoreType.Ingredients:
                return channel == ChannelDAO.ChannelType.Cocina;
            default:
                return true;
        }
    }

    public void CustomFillData()
    {
        // Icons are reset on each call: blockers are hidden and active icons shown, then each is
        // adjusted per store. activeStores is rebuilt from None.
        activeStores.Clear();
        activeStores.Add(StoreType.None);

        foreach (GameObject go in shopIconsBlocker)
        {
            if (go)
            {
                go.SetActive(false);
            }
        }

        // An icon's position in shopIconsActive is taken as its StoreType, so element 3 counts as
        // Food. Null entries are skipped but still advance the index.
        int index = 0;
        foreach (GameObject go in shopIconsActive)
        {
            if (go)
            {
                go.SetActive(true);
                if (ShopActive((StoreType)index))
                {
                    activeStores.Add((StoreType)index);
                }
                else
                {
                    // A store for another channel is hidden through the icon's parent, so its
                    // whole slot disappears.
                    HideStoreIcon(go);
                }
                if (!ShopEnabled((StoreType)index))
                {
                    // A locked store keeps its slot, but its icon is swapped for the blocker at
                    // the same index, so shopIconsBlocker must be at least as long.
                    BlockStore((StoreType)index);
                }
            }
            index++;
        }

        // A pending directOpenStore is used and cleared; otherwise the main page is shown.
        if (directOpenStore != StoreType.None && directOpenStore != StoreType.Main)
        {
            ShowShop(directOpenStore);
            directOpenStore = StoreType.None;
        }
        else
        {
            current_screen = StoreType.None;
            HideAll();
            uiMain.SetActive(true);
			searchBar.text = string.Empty;
        }
    }

    void HideStoreIcon(GameObject active_button)
    {
        active_button.transform.parent.gameObject.SetActive(false);
    }

    void BlockStore(StoreType shoptype)
    {
        shopIconsActive[(int)shoptype].SetActive(false);
        shopIconsBlocker[(int)shoptype].SetActive(true);
    }

    #region INPUT_EVENTS

    public void OnCancel()
    {
        if(GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject)){
            return;
        }

        // Cancel closes the shop from the main page or when the current store has no instance.
        // Inside a store it acts as back unless that store's loading object is active.
        if (current_screen == StoreType.None || current_screen == StoreType.Main || !uiShopsScript.ContainsKey(current_screen))
        {
            OnButtonClose();
        }
        else
        {
            if (uiShopsScript[current_screen].loading.activeSelf)
            {
                return;
            }
            OnButtonBack();
        }
    }

    public void OnButtonClose()
    {
        // Carts are checked across every store instantiated so far, not only the one on show.
        bool cartempty = true;
        foreach (UIGenericShop shop in uiShopsScript.Values)
        {
            if (shop != null && shop.itemsOnCart())
            {
                cartempty = false;
            }
        }
        // With items in a cart, the shop never closes directly. Outside the tutorial a
        // confirmation popup is shown, and only on accept are the carts cleared, the screen closed
        // and player 0's action cancelled; during the tutorial this happens at once. If a popup is
        // already visible, nothing happens. The steps after this block are skipped.
        if (!cartempty)
        {
            if (!UIController.instance.IsTherePopupVisible())
            {
                if (!Engine.Get().tutorial.istutorialActive)
                {
                    UIController.instance.GetOldMeFace((s, data) =>
                    {
                        UIController.instance.ShowConfirmPopup(LocaleManager.getLiteral("_text_close_shop"),
                  LocaleManager.getLiteral("_aceptar"), LocaleManager.getLiteral("_cancelar"), (ok) =>
                  {
                      if (ok)
                      {
                          ClearAllCarts();
                          Out();
                          Game.instance.player[0].CancelCurrentAction(-1);
                      }
                  });
                    });
                }
                else
                {
                    ClearAllCarts();
                    Out();
                    Game.instance.player[0].CancelCurrentAction(-1);
                }

            }
            return;
        }

        // With empty carts, a visible tutorial popup is confirmed through its OK handler before
        // the screen goes out.
        if (UIController.instance != null && UIController.instance.tutorial.popup.activeInHierarchy)
        {
            UIController.instance.tutorial.ButtonPopupOK();
        }

        Out();
        Game.instance.player[0].CancelCurrentAction(-1);

        Game.instance.GetEngine().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.AfterTienda, force: false);
        UIController.instance.uiGame.EnableHUD(true);
        UIController.instance.screenLoadingAlert.SetActive(false);
        // Each player other than index 0 who holds a create-video order while in the stand-think
        // action has all orders cancelled, is set idle, gets a new create-video order queue, and
        // then runs CreateVideo(0).
        for (int i = 0; i < Game.instance.player.Length; i++)
        {
            if (i != 0 && Game.instance.player[i].currentOrder == EOrderActions.OA_CreateVideo)
            {
                if (Game.instance.player[i].currentAction == EPlayerActions.PA_StandThink)
                {
                    Game.instance.player[i].CancelAllOrders();
                    Game.instance.player[i].ChangeState(EPlayerStates.PS_Idle);
                    OrderQueue queue = new OrderQueue(EOrderActions.OA_CreateVideo, Game.instance.player[i]);
                    Game.instance.player[i].currentOrderQueue = queue;
                    
                    Debug.Log("frito estoy");
                    Game.instance.player[i].CreateVideo(0);
                }

            }
        }
    }

    public void OnButtonBack()
    {
        // At depth 0 back goes to the main page; otherwise the current store steps back and the
        // depth drops by one.
        if (storeDepth == 0)
        {
            OnButtonHome();
        }
        else
        {
            uiShopsScript[current_screen].backClicked();
            storeDepth--;
        }
    }

    public void OnButtonForward()
    {
        directOpenStore = lastOpenStore;
        ShowShop(directOpenStore);
    }

    public void OnButtonHome()
    {
        // On the Music channel the audio core's music is stopped, and the regular music resumes if
        // it is not playing.
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            Engine.Get().audioCore.StopMusic();
        }

        if (!SoundManager.isMusicPlaying())
        {
            SoundManager.playMusic();
        }
		// Leaving a nested store calls backClicked once and sets the depth to 0, however deep the
		// user was.
		if (storeDepth != 0)
		{
			uiShopsScript[current_screen].backClicked();
			storeDepth = 0;
		}
        // Main as directOpenStore makes CustomFillData redraw the icons and show the main page.
        directOpenStore = StoreType.Main;
        CustomFillData();
    }
    #endregion

    public override void In(delegate_InFinished callback = null)
    {
        base.In(null);

        if (callback != null)
        {
            callback();
        }

        // OnCancel is removed in OnDisable. The missions animator's "in" trigger is reset before
        // "out" is set, so a pending "in" cannot fire afterwards; Out does the reverse.
        InputEventManager.OnCancel += OnCancel;
        UIController.instance.uiGame.uiControlsInfo.SetActive(false);
        UIController.instance.uiGame.animatorMissions.ResetTrigger("in");
        UIController.instance.uiGame.animatorMissions.SetTrigger("out");
        UIController.instance.HideSupCanvasHUD();
    }

	public override void Out(delegate_OutFinished callback = null)
	{
		base.Out(null);
		if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
		{
			if (Engine.Get().audioCore != null)
			{
				Engine.Get().audioCore.StopMusic();
			}
			if (!SoundManager.isMusicPlaying())
			{
				SoundManager.playMusic();
			}
		}
		if (callback != null)
		{
			callback();
		}
		UIController.instance.uiGame.animatorMissions.ResetTrigger("out");
		UIController.instance.uiGame.animatorMissions.SetTrigger("in");
		UIController.instance.ShowSupCanvasHUD();

	}

    /// <summary>
    /// Empties the cart of every cached store; the stores stay cached.
    /// </summary>
    void ClearAllCarts()
    {
        foreach (UIGenericShop go in uiShopsScript.Values)
        {
            go.ClearCart();
        }
    }

    /// <summary>
    /// Buscador de tienda
    /// </summary>
    public void SearchBarEndEdit()
    {
        imageResults.gameObject.SetActive(false);
        // The text is trimmed and lower-cased, then compared without regard to case against each
        // store's localized name, and the first match wins. A match on None counts as no match.
        string upper = searchBar.text.Trim().ToLower();
        StoreType st = StoreType.None;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < _storeTypeList.Count; i++)
        {
            sb.Length = 0;
            sb.Append("_shop_name_").Append(_storeTypeList[i].ToString());
            if (upper.ToLower() == LocaleManager.getLiteral(sb.ToString()).ToLower())
            {
                st = _storeTypeList[i];
                break;
            }
        }
        if (st != StoreType.None)
        {
            ShowShop(st);
        }
        else
        {
            // Text that is not a store name opens the results panel; two fixed phrases add 100 to
            // the selected youtuber's energy or hunger.
            ShowShop(StoreType.TextResults);
            if (upper == "heal me")
            {
                Game.instance.GetEngine().GetSelectedYoutuber().energy += 100;
                textResults.text = "Done.";
            }
            else if (upper == "feed me")
            {
                Game.instance.GetEngine().GetSelectedYoutuber().hunger += 100;
                textResults.text = "Done.";
            }
            else
            {
                // Other text is looked up as a sprite, with spaces turned into underscores, e.g.
                // "red car" loads Store/Buscador/red_car; with no sprite, the not-found text is
                // shown.
                Sprite spriteOut = Resources.Load<Sprite>("Store/Buscador/" + upper.Replace(" ", "_"));
                if (spriteOut == null)
                {
                    textResults.text = "404 Page not found";
                }
                else
                {
                    imageResults.sprite = spriteOut;
                    imageResults.gameObject.SetActive(true);
                    textResults.text = string.Empty;
                }
            }
        }
    }

    public void OnResultsImageClick()
    {
    }
	 

    /// <summary>
    /// Throws KeyNotFoundException when current_screen has no instance, as for Main, None,
    /// TextResults or an unvisited store.
    /// </summary>
    public UIGenericShop getCurrentGenericShop()
    {
        return uiShopsScript[current_screen];
    }
}
