/*
 * Drives one shop entry card: a shop screen fills its texts and images, sets its price, switches
 * its visual state and registers a callback that ButtonPressed invokes with the card itself. While
 * the card is enabled it listens for money-change events and redraws the stored price through
 * UtilsColor each time. ChangeState links the button's hover helper to the shop screen's current
 * generic shop and sets the legend that helper shows. purchaseObject carries the shop's own item
 * record so the callback can recover it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGenericShopItemBox : MonoBehaviour
{
    public Image imageItem;
    public Text title;
    public Text textPrice;
    public Text textConsoleMarketShare;
    public Image imageBackground;
    public Image imageButton;
    public Button button;
    public Text textButton;
    public Text ownedNumber;
    public Image[] starsQuality;
    public Text renderPoints;

    public Color colorSelected;
    public Color colorOwned;
    public Color colorNormal;

    public Text[] textInfoHover;
    public GameObject ownedItemGo;

    [Header("Food Shop")]
    public GameObject hungryGo;
    public GameObject energyGo;

    public Text hungryText;
    public Text energyText;

    private UIGenericShopItemBoxButton uiGenericShopItemBoxButton;
    /// <summary>
    /// Last value given to SetPrice, kept so a money-change event can redraw the price without the
    /// caller supplying it again.
    /// </summary>
    private float price;

    /// <summary>
    /// Untyped payload set by the owning shop (a decoration or technology record in the shops
    /// shown) and cast back inside its purchase callback; the box itself never reads it.
    /// </summary>
    public object purchaseObject;
    public delegate void OnPurchaseCallback(UIGenericShopItemBox box);
    /// <summary>
    /// Stays null until a shop assigns it; while null, ButtonPressed does nothing.
    /// </summary>
    public OnPurchaseCallback callbackPurchase;

    /// <summary>
    /// Selects the branch in ChangeState: normal makes the card purchasable, selected and owned
    /// tint it with their own colours.
    /// </summary>
    public enum itemState
    {
        normal = 0,
        selected = 1,
        owned = 2
    }

    public void SetPrice(float _price)
    {
        price = _price;
        UpdatePrice();
    }

    /// <summary>
    /// Subscription is tied to the enabled state, so disabled or destroyed boxes stop receiving
    /// money events; this add and the remove in OnDisable must stay paired.
    /// </summary>
    private void OnEnable()
    {
        EventMessagingManager.AddListener<EventMoneyChange>(OnMoneyChange);
    }

    private void OnDisable()
    {
        EventMessagingManager.RemoveListener<EventMoneyChange>(OnMoneyChange);
    }

    void OnMoneyChange(EventMoneyChange ev)
    {
        UpdatePrice();
    }

    void UpdatePrice()
    {
        UtilsColor.SetPriceAndColor(textPrice, price);
    }

    /// <summary>
    /// Writes "owned/max", e.g. 2 and 5 give "2/5"; skipped when the prefab has no counter text.
    /// </summary>
    public void UpdateAlreadyOwned(int owned, int max)
    {
        if (ownedNumber != null)
        {
            ownedNumber.text = owned + "/" + max;
        }
    }

    /// <summary>
    /// On the first call only, fetches the helper on button and points it at the Shop popup's
    /// current generic shop, which needs button assigned and that screen registered with
    /// UIController; later calls reuse the cached helper.
    /// </summary>
    public void ChangeState(itemState newState)
    {
        if (uiGenericShopItemBoxButton == null)
        {
            uiGenericShopItemBoxButton = button.GetComponent<UIGenericShopItemBoxButton>();
            UIWebShopScreen uiWebShopScreen = (UIWebShopScreen)UIController.instance.GetScreen(UIController.EPopup.Shop);
            uiGenericShopItemBoxButton.shop = uiWebShopScreen.getCurrentGenericShop();
        }

        // Cleared on every call so only the normal state leaves a hover legend; after selected or
        // owned the shared action text is hidden on hover.
        uiGenericShopItemBoxButton.legendText = string.Empty;
        if (newState == itemState.normal)
        {
            // Normal uses its colour at full opacity, while selected and owned use theirs at 0.2
            // alpha for the background and unmodified for the button image.
            Color color = new Color(colorNormal.r, colorNormal.g, colorNormal.b, 1.0f);
            // Each part is touched only when assigned and active, so prefab variants lacking a
            // part still work.
            if (imageBackground != null && imageBackground.isActiveAndEnabled)
            {
                imageBackground.color = color;
            }

            if (button != null && button.isActiveAndEnabled)
            {
                button.interactable = true;
            }
            
            if (textButton != null && textButton.isActiveAndEnabled)
            {
                textButton.text = LocaleManager.getLiteral("purchase");
            }

            if (uiGenericShopItemBoxButton != null)
            {
                uiGenericShopItemBoxButton.legendText = LocaleManager.getLiteral("purchase");
            }
        }
        else if (newState == itemState.selected)
        {
            Color color = new Color(colorSelected.r, colorSelected.g, colorSelected.b, 0.2f);
            if (imageBackground != null && imageBackground.isActiveAndEnabled)
            {
                imageBackground.color = color;
            }

            if (imageButton != null && imageButton.isActiveAndEnabled)
            {
                imageButton.color = colorSelected;
            }

            if (button != null && button.isActiveAndEnabled)
            {
                button.interactable = true;
            }

            if (textButton != null && textButton.isActiveAndEnabled)
            {
                textButton.text = LocaleManager.getLiteral("cancel");
            }

        }
        else if (newState == itemState.owned)
        {
            Color color = new Color(colorOwned.r, colorOwned.g, colorOwned.b, 0.2f);
            if (imageBackground != null && imageBackground.isActiveAndEnabled)
            {
                imageBackground.color = color;
            }

            if (imageButton != null && imageButton.isActiveAndEnabled)
            {
                imageButton.color = colorOwned;
            }

            if (ownedItemGo != null && imageButton.isActiveAndEnabled)
            {
                ownedItemGo.SetActive(true);
            }

            // Owned makes the button non-interactable, so the card can no longer be pressed.
            if (button != null && button.isActiveAndEnabled)
            {
                button.interactable = false;
            }

            // These three lines have no null or active checks; they show the button label in place
            // of the price.
            textButton.gameObject.SetActive(true);
            textPrice.gameObject.SetActive(false);
            textButton.text = LocaleManager.getLiteral("purchased");
        }
    }

    public void setDressCode(int dresscode)
    {
    }

    public void setDressCodeColor(int dresscode)
    {
    }

    public void setPower(int pos, int plus)
    {
    }

    /// <summary>
    /// pos 0 drives the hunger indicator and any other pos the energy one; a positive value shows
    /// it with "+" before the short-formatted number, while zero or below hides it and leaves its
    /// text unchanged.
    /// </summary>
    public void setPowerArrows(int pos, float value)
    {
        if (value > 0)
        {
            if (pos == 0)
            {
                if (hungryGo != null)
                {
                    hungryGo.SetActive(true);
                }
                if (hungryText != null)
                {
                    hungryText.text = "+" + LocaleManager.formatNumberShort(value, 0);
                }
            }
            else
            {
                if (energyGo != null)
                {
                    energyGo.SetActive(true);
                }
                if (energyText != null)
                {
                    energyText.text = "+" + LocaleManager.formatNumberShort(value, 0);
                }
            }
        }
        else
        {
            if (pos == 0)
            {
                if (hungryGo != null)
                {
                    hungryGo.SetActive(false);
                }
            }
            else
            {
                if (energyGo != null)
                {
                    energyGo.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Passes this box to the shop's callback so the shop can read purchaseObject and restyle this
    /// same box.
    /// </summary>
    public void ButtonPressed()
    {
        if (callbackPurchase != null)
        {
            callbackPurchase(this);
        }
    }
}
