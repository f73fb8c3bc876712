/*
 * Hides the linked actionButton, when one is assigned, each time the pointer enters this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UINoRadioPrefabButton : MonoBehaviour,IPointerEnterHandler {
	

	[HideInInspector] public GameObject actionButton;

	public void OnPointerEnter(PointerEventData data)
	{
		if(actionButton != null)
		{
			actionButton.SetActive(false);
		}
	}


}
