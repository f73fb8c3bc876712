/*
 * Shows a box's legend in its shop's shared action text while the pointer is over the button: an
 * empty legend hides that text, otherwise it appears upper-cased. shop and legendText are set from
 * UIGenericShopItemBox.ChangeState.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIGenericShopItemBoxButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [HideInInspector]
    public UIGenericShop shop;
    [HideInInspector]
    public string legendText;

    public void OnPointerEnter(PointerEventData data)
    {
        if (shop != null)
        {
            shop.actionButtonText.gameObject.SetActive(legendText != string.Empty);
            shop.actionButtonText.text = legendText.ToUpper();
        }
        else
        {
            Debug.LogError("UIGenericShop NULL en UIGenericShopItemBoxButton");
        }
    }

    public void OnPointerExit(PointerEventData data)
    {
    }
}
