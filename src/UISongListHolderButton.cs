/*
 * Copies a song row's add-button caption into the shop's shared action caption while the pointer
 * is over the button, and hides that caption on exit. UISongListHolder sets both references, and
 * until it does, entering the button does nothing. A non-interactable button hides the caption.
 * Otherwise the caption shows the select string while the row's play image is hidden, and the
 * button's own text in upper case once it shows.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISongListHolderButton : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler {

	[HideInInspector]
	public UIRadiofyShop uiRadiofyShop;
	[HideInInspector]
	public UISongListHolder uiSongListHolder;

	public void OnPointerEnter(PointerEventData data)
	{
		// The row reference is tested with Unity's object-to-bool conversion, so a destroyed row
		// counts as missing.
		if (uiRadiofyShop != null && uiSongListHolder) {
			if (!uiSongListHolder.addButton.IsInteractable ()) {
				uiRadiofyShop.actionButtonText.gameObject.SetActive (false);
			} else {
				uiRadiofyShop.actionButtonText.gameObject.SetActive (true);
			
				if (uiSongListHolder.playImage!=null && !uiSongListHolder.playImage.activeSelf) {
					uiRadiofyShop.actionButtonText.text = LocaleManager.getLiteral ("select").ToUpper ();
				} else {
					uiRadiofyShop.actionButtonText.text = uiSongListHolder.addButtonText.text.ToUpper ();
				}
			}
		}
	}
	public void OnPointerExit(PointerEventData data)
	{		
		if (uiRadiofyShop != null) {	
			uiRadiofyShop.actionButtonText.gameObject.SetActive (false);
		}
	}
}
