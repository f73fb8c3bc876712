/*
 * Base drop target. Unity's OnDrop forwards to a virtual Dropped, which by default moves the
 * recipe screen's dragged object into this slot only when the slot has no child.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UISlotEndDragHandler : MonoBehaviour, IDropHandler
{

    public GameObject item
    {
        get
        {
            if (transform.childCount > 0)
            {
                return transform.GetChild(0).gameObject;
            }
            return null;
        }
    }


    public void OnDrop(PointerEventData eventData)
    {

        Dropped(eventData);
    }

    protected virtual void Dropped(PointerEventData eventData){
        if (!item && UICrearReceta.itemBeingDragged)
        {
            UICrearReceta.itemBeingDragged.transform.SetParent(transform, false);
        }
    }


}
