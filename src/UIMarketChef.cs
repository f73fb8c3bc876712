/*
 * Builds the ingredient market list for the active category filter and handles buying one unit at
 * a time. The cFillIngredients coroutine scrolls the content to the top, destroys the old boxes
 * and creates one UIMarketChefItemBox per store ingredient, one per frame. Each box is initialised
 * from its store row and ingredient data. The boxes hold their own price and stock, and their
 * callback leads to IngredientItemSelected. That method checks pantry slot capacity and money,
 * buys one unit at the box's price and refreshes only that box instead of the whole list.
 */
using System.Collections;
using System.Collections.Generic;
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class UIMarketChef : UIGenericShop {

    [Header("MarketChef")]
    public UIMarketChefItemBox originalMarketItemBox;
    public Transform trMarketContent;

    private List<UIMarketChefItemBox> ingredientItemBoxList;
    private Sprite rivalFace;

    private IngredienteDAO.MarketIngredientFilter activeFilter = IngredienteDAO.MarketIngredientFilter.Todo;

    public override void OnEnable() {
        // Calls the base OnEnable first, then shows the action button text, which this shop uses.
        base.OnEnable();

        actionButtonText.gameObject.SetActive(true);
    }

    public void OnFilter(int index) {
        activeFilter = (IngredienteDAO.MarketIngredientFilter)index;
        FillIngredients();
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
        FillIngredients();
        focusImages[currentTab].enabled = true;
    }

    private void FillIngredients() {
        if(this.gameObject.activeInHierarchy == true) {
            StartCoroutine(cFillIngredients());
        }
    }

    public IEnumerator cFillIngredients() {
        // Content y is reset to 0 before the loading check, so the list scrolls to the top even if
        // the fill then exits.
        Vector3 old = trMarketContent.localPosition;
        trMarketContent.localPosition = new Vector3(old.x, 0, old.z);

        if (Game.instance.loading) {
            yield break;
        }

        loading.SetActive(true);

        if (rivalFace == null) {
            Game.instance.youtubeGen.GetPhoto(Narrativa.GetYoutuberController(), (photo, data) => { rivalFace = photo; }, rivalFace);
        }

        // Yielding one frame lets the loading indicator render first. The later yield lets the
        // deferred Destroy calls finish.
        yield return null;

        if (ingredientItemBoxList == null) {
            ingredientItemBoxList = new List<UIMarketChefItemBox>();
        }

        foreach (UIMarketChefItemBox go in ingredientItemBoxList) {
            Object.Destroy(go.gameObject);
        }
        ingredientItemBoxList.Clear();

        yield return null;

        List<Cocina_ingrediente_tienda> ingredientsTienda = IngredienteDAO.GetStoreIngredients(activeFilter);

        yield return null;

        foreach (Cocina_ingrediente_tienda ingredientTienda in ingredientsTienda) {

            UIMarketChefItemBox box = GetIngredientItemBox();

            Cocina_ingrediente_data ingredientData = IngredienteDAO.getById(ingredientTienda.Id_ingrediente);
            box.init(ingredientTienda, ingredientData);
            // The lambda captures this iteration's store row and reads the ingredient data from
            // the box.
            box.callbackPurchase = (box2) => IngredientItemSelected(box2.ingredientData, ingredientTienda, box2);
            ingredientItemBoxList.Add(box);

            // Yielding after each box spreads instantiation over frames.
            yield return null;
        }

        yield return null;

        loading.SetActive(false);

        // Gamepad focus moves to the first box only when the list is not empty.
        if (GamepadGUIController.instance != null) {
            GamepadGUIController.instance.ResetPanel();
            if (ingredientItemBoxList.Count > 0) {
                GamepadGUIController.instance.SetFirstItem(ingredientItemBoxList[0].button);
            }
        } else {
            Debug.LogError("GamepadGUIController NULL! en " + this.gameObject.name);
        }
    }

    public void KillAux(GameObject destrozado) {
        Object.Destroy(destrozado);
    }

    private void IngredientItemSelected(Cocina_ingrediente_data ingr, Cocina_ingrediente_tienda ingrTienda, UIMarketChefItemBox go) {
        bool space = true;

        List<Cocina_ingrediente_owned> owneds = IngredienteDAO.getOwnedIngredients();
        int slotsUsed = 0;

        Cocina_ingrediente_owned ownedIngredient = IngredienteDAO.getOwnedById(ingr.Id);
        // Each ingredient uses ceil(amount / Cantidad_por_slot) slots. The selected ingredient
        // counts the unit being bought. For example, with 5 owned and 5 per slot, 6 units need 2
        // slots.
        int newAmount = 1 + (ownedIngredient != null ? (int)ownedIngredient.Cantidad : 0);
        slotsUsed += (int)Mathf.Ceil(newAmount / (float)ingr.Cantidad_por_slot);

        List<Cocina_ingrediente_data> allIngredients = IngredienteDAO.Ingredients;
        // Every other owned ingredient adds its own rounded-up slot count. Its data is looked up
        // in the full ingredient list.
        for (int i = 0; i < owneds.Count; i++) {
            if (owneds[i].Id_ingrediente != ingr.Id) {
                Cocina_ingrediente_data ownedData = allIngredients.Find(ing => ing.Id == owneds[i].Id_ingrediente);
                slotsUsed += Mathf.CeilToInt((float)owneds[i].Cantidad / (float)ownedData.Cantidad_por_slot);
            }
        }

        // The purchase is rejected only when the total exceeds the pantry slots. Reaching the
        // limit exactly is allowed.
        if (slotsUsed > HouseData.slotsDespensa) {
            space = false;
        }

        if (!space) {
            if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive) {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cook_shop_no_inventory_space_text"));
            }
            return;
        }

        // The money check uses the box's price, which already includes any company discount.
        if (go.price > Game.instance.GetEngine().Money) {
            if (!UIController.instance.IsTherePopupVisible() && !Engine.Get().tutorial.istutorialActive) {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("_shop_no_money_desc"));
            }
            return;
        }

        // Buys exactly one unit at the box's price.
        Game.instance.GetEngine().purchaseIngredient(ingr, 1, go.price);
        // Only this box is refreshed, which updates its stock and owned count without rebuilding
        // the list.
        go.refreshAmount();

        SoundManager.playSound("tienda_comprar");
    }

    public void OnIngredientsPurchaseClicked() {
        Debug.LogError("NO CART AVAILABLE");
    }

    private UIMarketChefItemBox GetIngredientItemBox() {
        GameObject box = (GameObject)Instantiate(originalMarketItemBox.gameObject);
        box.transform.SetParent(trMarketContent, false);
        box.SetActive(true);
        UIMarketChefItemBox itemScript = box.GetComponent<UIMarketChefItemBox>();
        return itemScript;
    }

}
