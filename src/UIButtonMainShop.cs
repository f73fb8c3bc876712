/*
 * When the pointer enters this button, the web shop's action label is shown with the open-box text
 * if the shop for this button's store type is enabled, and hidden otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonMainShop : MonoBehaviour {

    
    public void OnPointerEnter()
    {
        current_screen_over = type;
        if (uiWebShop.actionButtonUIMainText != null)
        {
            if (uiWebShop.ShopEnabled(current_screen_over))
            {
                uiWebShop.actionButtonUIMainText.gameObject.SetActive(true);
                uiWebShop.actionButtonUIMainText.text = LocaleManager.getLiteral("OA_BoxOpen").ToUpper();
            }
            else
            {
                uiWebShop.actionButtonUIMainText.gameObject.SetActive(false);
            }
        }
    }

    public UIWebShopScreen uiWebShop;
    public UIWebShopScreen.StoreType type;
    private UIWebShopScreen.StoreType current_screen_over = UIWebShopScreen.StoreType.None;



}
