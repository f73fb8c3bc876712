/*
 * Builds the list of gaming platforms on sale for the current in-game day, filtered to consoles or
 * tablets, and handles a click on one of them. FillShop shows or hides the portable tab based on
 * whether any tablets are active, then FillConsoles runs the cFillConsoles coroutine. The
 * coroutine destroys the previous boxes, queries the platforms, the owned set and market
 * tractions, then builds one box per platform, one per frame. Each box's purchase callback goes to
 * ConsoleItemSelected, which checks console space and then money, buys the platform and rebuilds
 * the whole list.
 */
using System.Collections;
using System.Collections.Generic;
using DAO;
using UnityEngine;

public class UIAllConsoles : UIGenericShop {

    [Header("Allconsoles")]
    public UIGenericShopItemBox originalConsoleItemBox;
    public Transform trConsolesContent;

    private FilterType activeFilter;

    enum FilterType { Consoles, Old_Mobiles, Tablets }

    private List<UIGameItemBox> gameItemBoxList;
    private List<UIGenericShopItemBox> consoleItemBoxList;

    private Sprite rivalFace;

    /// <summary>
    /// Each filter button stores the active filter and rebuilds the list, so the filter survives
    /// later refills.
    /// </summary>
    public void OnConsoleFilter() {
        activeFilter = FilterType.Consoles;
        FillConsoles();
    }

    public void OnPortableFilter() {
        activeFilter = FilterType.Tablets;
        FillConsoles();
    }

    public override void ResetFilter() {

    }

    public override void backClicked() {
        
    }

    public override void InitShop() {
      
    }

    public override void InitShop(UIWebShopScreen _webShop) {
        
    }

    public override void FillShop() {

        // Tablets are queried here only to decide whether the portable tab should be visible.
        Gaming_platforms plsTablets = GamingGameLibraryDAO.GetActiveTablets(Game.instance.GetEngine().current_day);

        // The second tab and its parent are both shown only when at least one tablet is active on
        // the current day.
        GameObject tabPortable = tabs[1].gameObject;
        tabPortable.SetActive(plsTablets.Count > 0);
        tabPortable.transform.parent.gameObject.SetActive(tabPortable.activeSelf);

        FillConsoles();
    }

    private void FillConsoles() {
        // Unity cannot start a coroutine on an inactive object, so a fill requested while the
        // screen is hidden is skipped.
        if(this.gameObject.activeInHierarchy == true) {
            StartCoroutine(cFillConsoles());
        }
    }

    public IEnumerator cFillConsoles() {

        // While the game is loading, the fill exits before the loading indicator or the list are
        // touched.
        if (Game.instance.loading) {
            yield break;
        }

        loading.SetActive(true);

        if (rivalFace == null) {
            // The photo arrives through the callback. Because it is cached in rivalFace, it is
            // requested again only while it is still null.
            Game.instance.youtubeGen.GetPhoto(Narrativa.GetYoutuberController(), (photo, data) => { rivalFace = photo; }, rivalFace);
        }

        // Yielding one frame lets the loading indicator render before the list work starts.
        yield return null;

        if (gameItemBoxList == null) {
            gameItemBoxList = new List<UIGameItemBox>();
        }

        if (consoleItemBoxList == null) {
            consoleItemBoxList = new List<UIGenericShopItemBox>();
        }

        // Destroy is deferred to the end of the frame. The later yield lets the old boxes
        // disappear before new ones are added.
        foreach (UIGameItemBox go in gameItemBoxList) {
            Object.Destroy(go.gameObject);
        }

        foreach (UIGenericShopItemBox go in consoleItemBoxList) {
            Object.Destroy(go.gameObject);
        }

        gameItemBoxList.Clear();
        consoleItemBoxList.Clear();

        yield return null;

        // For any filter other than Consoles or Tablets, pls stays empty and no boxes are created.
        Gaming_platforms pls = new Gaming_platforms();
        if (activeFilter == FilterType.Consoles) {
            pls = GamingGameLibraryDAO.GetActiveConsoles(Game.instance.GetEngine().current_day);
        } else if (activeFilter == FilterType.Tablets) {
            pls = GamingGameLibraryDAO.GetActiveTablets(Game.instance.GetEngine().current_day);
        }

        Gaming_platforms plsOwned = GamingPlatformDAO.GetPlatformsFromOwned();
        // The traction map is keyed by platform Id. The indexer below throws if a listed platform
        // has no entry.
        Dictionary<long, float> plsTractions = GamingGameLibraryDAO.GetTractionsPlatforms(pls);

        yield return null;

        foreach (Gaming_platform pl in pls) {

            float platformPrice = GamingGameLibraryDAO.GetConsolePrice(pl, Game.instance.GetEngine().current_day);
            // Companies at level 2 or above get a 15% discount. For example, a price of 200 is
            // shown as 170.
            if (CompanyDAO.getCompanyLevel((int)pl.Id_company) >= 2) {
                platformPrice *= 0.85f;
            }

            UIGenericShopItemBox box = GetConsoleItemBox();

            Gaming_platform plAux = pl;

            box.imageItem.sprite = GamingPlatformDAO.GetPlatformImage(pl);
            box.title.text = GamingGameLibraryDAO.getConsoleFullName(pl.Name);

            float tractionPlatform = plsTractions[pl.Id];
            // Traction is a fraction. For example, 0.237 becomes Mathf.Round(23.7) = 24, which is
            // shown as "24%".
            box.textConsoleMarketShare.text = LocaleManager.getLiteral("_market_share") + " " + Mathf.Round(tractionPlatform * 100) + "%";

            box.SetPrice(platformPrice);

            // A platform counts as owned when any owned platform has the same Id.
            if (plsOwned.Find(o => o.Id == plAux.Id) != null) {
                box.ChangeState(UIGenericShopItemBox.itemState.owned);
            } else {
                box.ChangeState(UIGenericShopItemBox.itemState.normal);
            }

            box.purchaseObject = plAux;
            // The callback reads the platform back from purchaseObject rather than capturing the
            // loop variable.
            box.callbackPurchase = (box2) => ConsoleItemSelected((Gaming_platform) box2.purchaseObject, box2);
            consoleItemBoxList.Add(box);

            // Yielding after each box spreads instantiation over frames.
            yield return null;
        }

        loading.SetActive(false);

        // Gamepad focus is reset and moved to the first box, but only when the list is not empty.
        if (GamepadGUIController.instance != null) {
            GamepadGUIController.instance.ResetPanel();
            if (consoleItemBoxList.Count > 0) {
                GamepadGUIController.instance.SetFirstItem(consoleItemBoxList[0].button);
            }
        } else {
            Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);
        }
    }

    public void KillAux(GameObject destrozado) {
        Object.Destroy(destrozado);
    }

    private void ConsoleItemSelected(Gaming_platform platform, UIGenericShopItemBox go) {

        // The price is recomputed without the company-level discount that the list applies, so the
        // money check compares the base price.
        float price = GamingGameLibraryDAO.GetConsolePrice(platform, Game.instance.GetEngine().current_day);

        // Console space is checked before money. Alerts are suppressed when another popup is
        // showing or the tutorial is active.
        if (GamingPlatformDAO.FreeConsolesSpace() <= 0) {
            if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive) {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_console_space_text"));
            }
            return;
        }

        if (price > Game.instance.GetEngine().Money) {
            if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive) {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_money_desc"));
            }
            return;
        }

        // Enum.Parse maps the platform name to the enum and throws if the name is not a member.
        Game.instance.GetEngine().purchaseConsole((GamingPlatformDAO.GamingPlatform)System.Enum.Parse(typeof(GamingPlatformDAO.GamingPlatform), platform.Name), 0);
        // Rebuilding the list makes the purchased platform show as owned.
        FillConsoles();

        SoundManager.playSound("tienda_comprar");
    }

    public void OnConsolesPurchaseClicked() {
        Debug.LogError("NO CART AVAILABLE");
    }

    private UIGenericShopItemBox GetConsoleItemBox() {
        // SetParent with worldPositionStays false keeps the template's local layout.
        // SetActive(true) shows the clone even if the template is inactive.
        GameObject box = (GameObject)Instantiate(originalConsoleItemBox.gameObject);
        box.transform.SetParent(trConsolesContent, false);
        box.SetActive(true);
        UIGenericShopItemBox itemScript = box.GetComponent<UIGenericShopItemBox>();
        return itemScript;
    }

}
