/*
 * Sets the shop's shared action-button caption when the pointer enters a radio slot button. The
 * caption is hidden for a non-interactable button and otherwise shows one of two locale strings.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIRadioPrefabButton : MonoBehaviour,IPointerEnterHandler {
	[HideInInspector]
	public UIRadiofyShop uiRadiofyShop;
	
	public void OnPointerEnter(PointerEventData data)
	{
		if (uiRadiofyShop != null) {
			if (GetComponent<Button> ().IsInteractable ()) {
				uiRadiofyShop.actionButtonText.gameObject.SetActive (true);
				// The caption is chosen by the GameObject's name, so renaming the empty slot's
				// background object changes which text appears.
				if (gameObject.name == "BackgroundEmpty") {
					uiRadiofyShop.actionButtonText.text = LocaleManager.getLiteral ("concert_creator_11").ToUpper ();
				} else {
					uiRadiofyShop.actionButtonText.text = LocaleManager.getLiteral ("OA_BoxOpen").ToUpper ();
				}
			} else {
				uiRadiofyShop.actionButtonText.gameObject.SetActive (false);
			}
		}
	}
}
