/*
 * Base UI drag behaviour. The three Unity drag callbacks do nothing unless isEnabled is true;
 * otherwise they forward to virtual hooks that subclasses override. The optional canvas is raised
 * to sorting order 200 so the item draws on top during the drag, and its old order is restored at
 * the end. The default hooks publish the object as UICrearReceta.itemBeingDragged and stop it
 * blocking raycasts, so the drop target under the pointer gets OnDrop. They also make the object
 * follow the pointer and snap it back when no drop moved it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    [HideInInspector]
    public Vector3 startPosition;
    /// <summary>
    /// This is the parent's local position, not a reference to the parent. If the value is equal at
    /// drag end, the code takes it that no drop reparented the item.
    /// </summary>
    protected Vector3 startParent;

    public Canvas itemCanvas;
    private int startSortingOrder;

    public bool isEnabled = false;
     
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isEnabled)
        {
            if (itemCanvas != null)
            {
                startSortingOrder = itemCanvas.sortingOrder;
                itemCanvas.sortingOrder = 200;
            }
            OnBeginD(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isEnabled)
        {
            OnD(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isEnabled)
        {
            if (itemCanvas != null)
            {
                itemCanvas.sortingOrder = startSortingOrder;
            }
            OnEndD(eventData);
        }
    }

    protected virtual void OnBeginD(PointerEventData eventData)
    {
        UICrearReceta.itemBeingDragged = gameObject;
        startPosition = transform.position;
        startParent = transform.parent.localPosition;
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    protected virtual void OnD(PointerEventData eventData)
    {

        Transform newParent = gameObject.transform;
        if (eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
        {
            newParent = eventData.pointerEnter.transform as RectTransform;
        }

        Vector2 localPointerPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(newParent as RectTransform, eventData.position, eventData.pressEventCamera, out localPointerPosition);
        transform.position = newParent.transform.TransformPoint(localPointerPosition);
    }

    protected virtual void OnEndD(PointerEventData eventData)
    {
        UICrearReceta.itemBeingDragged = null;
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        if(transform.parent.localPosition == startParent)
        { 
            transform.position = startPosition;
        }
    }
}
