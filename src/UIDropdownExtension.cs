/*
 * Shows focusGo while the pointer is over this Dropdown and hides it when the pointer leaves; an
 * unassigned focusGo is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
[RequireComponent(typeof(Dropdown))]
public class UIDropdownExtension : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject focusGo;

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(focusGo != null)
            focusGo.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if(focusGo != null)
            focusGo.SetActive(false);       
    }
}
