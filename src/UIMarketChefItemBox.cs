/*
 * One row of the ingredient market. It holds a store ingredient and its data, computes the
 * displayed price and renders the name with the owned quantity, the icon, weight pips and stock.
 * init must run first because prepareUI and refreshAmount read the fields it sets. refreshAmount
 * re-reads the store row after a purchase and disables the button when stock runs out.
 * ButtonPressed forwards a click to callbackPurchase, which the market list assigns.
 */
using DAO;
using UnityEngine;
using UnityEngine.UI;

public class UIMarketChefItemBox : MonoBehaviour {

    public Image imageItem;
    public Text title;
    public Text textPrice;
    public Image imageBackground;
    public Image imageButton;
    public Button button;
    public Text textButton;
    
    public Text stockText;

    [Header("Ingredient Hover")]
    private Color32 defaultColor = new Color32(246, 246, 246, 255);
    private Color32 weightColor = new Color32(000, 099, 116, 255);

    public Image qualityImage;
    public Image[] weightImages;

    [HideInInspector]
    public Cocina_ingrediente_tienda storeIngredient;
    [HideInInspector]
    public Cocina_ingrediente_data ingredientData;
    
    [HideInInspector]
    public object purchaseObject;

    /// <summary>
    /// Final unit price after any discount. The market reads it for both its money check and the
    /// purchase.
    /// </summary>
    public float price;

    public OnPurchaseCallback callbackPurchase;

    public delegate void OnPurchaseCallback(UIMarketChefItemBox box);

    public void init(Cocina_ingrediente_tienda _storeIngredient, Cocina_ingrediente_data _ingredientData) {
        storeIngredient = _storeIngredient;
        ingredientData = _ingredientData;
        purchaseObject = ingredientData;

        // Level 2 or higher companies get a 15% discount. For example, Precio 10 becomes 8.5.
        price = ingredientData.Precio;
        if (CompanyDAO.getCompanyLevel((int)ingredientData.Id_companyia) >= 2) {
            price *= 0.85f;
        }

        prepareUI();
    }

    private void prepareUI() {

        textPrice.text = LocaleManager.formatMoney(price, 0);

        title.text = IngredienteDAO.GetIngredientName(ingredientData.Id);

        Cocina_ingrediente_owned owned = IngredienteDAO.getOwnedById(ingredientData.Id);
        if (owned != null) {
            title.text += " (" + owned.Cantidad + ")";
        }

        imageItem.sprite = IngredienteDAO.getIngredientIcon(ingredientData.Id);

        // The quality indicator is always hidden for market items.
        qualityImage.gameObject.SetActive(false);

        refreshAmount();

        // The first Peso pips are coloured. For example, Peso 2 with four images colours two pips
        // and leaves two at the default colour.
        for (int i = 0; i < weightImages.Length; i++) {
            weightImages[i].color = defaultColor;
            if(ingredientData.Peso > i) {
                weightImages[i].color = weightColor;
            }
        }

    }

    public void refreshAmount() {
        // The store row is fetched again so the stock reflects purchases made since init.
        storeIngredient = IngredienteDAO.GetStoreIngredient(storeIngredient.Id_ingrediente);

        title.text = IngredienteDAO.GetIngredientName(ingredientData.Id);

        Cocina_ingrediente_owned owned = IngredienteDAO.getOwnedById(ingredientData.Id);
        if (owned != null) {
            title.text += " (" + owned.Cantidad + ")";
        }

        int stock = (int)storeIngredient.Stock;
        // Stock is shown against the ingredient's Max_stock, for example "3/10".
        stockText.text = stock.ToString() + "/" + ingredientData.Max_stock;

        // Zero or negative stock reuses the owned state, which disables the button and shows the
        // no-stock label.
        if (stock <= 0) {
            ChangeState(itemState.owned);
        } else {
            ChangeState(itemState.normal);
        }
    }

    public enum itemState { normal, selected, owned }

    public void ChangeState(itemState newState) {
        
        switch (newState) {
            case itemState.normal:

                // Controls are changed only when they exist and are active. The selected state has
                // no case and leaves the box unchanged.
                if (button != null && button.isActiveAndEnabled) {
                    button.interactable = true;
                }

                if (textButton != null && textButton.isActiveAndEnabled) {
                    textButton.text = LocaleManager.getLiteral("purchase");
                }

                break;
            case itemState.owned:

                if (button != null && button.isActiveAndEnabled) {
                    button.interactable = false;
                }

                if (textButton != null && textButton.isActiveAndEnabled) {
                    textButton.text = LocaleManager.getLiteral("cook_shop_no_stock");
                }

                break;
        }
    }

    public void ButtonPressed() {
        // A click is ignored when no callback has been assigned.
        if(callbackPurchase != null) {
            callbackPurchase(this);
        }
    }
}
