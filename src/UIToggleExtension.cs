/*
 * Keeps selection and hover objects in step with the Toggle: selectedGo follows isOn through
 * isSelected, and focusGo appears on hover only for an interactable, unchecked toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
[RequireComponent(typeof(Toggle))]
public class UIToggleExtension : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject selectedGo;
    public GameObject focusGo;

    public void isSelected()
    {
        if (gameObject.GetComponent<Toggle>().isOn)
        {
            // Turning the toggle on hides focusGo, so the hover highlight does not stay over the
            // selected look.
            if (focusGo != null)
                focusGo.SetActive(false);        
            
            selectedGo.SetActive(true);
        }
        else
            selectedGo.SetActive(false);      
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (focusGo != null && !gameObject.GetComponent<Toggle>().isOn && GetComponent<Toggle>().interactable)
            focusGo.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (focusGo != null)
            focusGo.SetActive(false);
    }

    public void Start()
    {
    }
}
