/*
 * Pantry drag behaviour. At drag start it stores itself and its parent UIStoreOfFoodItem in
 * UIDespensa's static fields, where the delete drop target finds the slot. At drag end it clears
 * the parent slot handler's item flags and snaps back to where it started.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDragHandlerDespensa : UIDragHandler {

	public bool soyReceta;
		
    protected override void OnBeginD(PointerEventData eventData)
	{


		UIDespensa.GOBeignDragged = this.gameObject;
		UIDespensa.slotBeignDragged = this.gameObject.transform.parent.GetComponent<UIStoreOfFoodItem>();


		UIDespensa.GOBeignDragged.transform.SetParent(transform.parent, false);

		startPosition = this.transform.position;

		startParent = this.transform.parent.localPosition;

		GetComponent<CanvasGroup>().blocksRaycasts = false;

	}

    protected override void OnD(PointerEventData eventData)
	{
        base.OnD(eventData);
    }

    protected override void OnEndD(PointerEventData eventData)
	{
		if(UIDespensa.GOBeignDragged != null)
		{
			UIDespensa.GOBeignDragged.transform.parent.GetComponent<UISlotEndDragHandlerDespensa>().tengoItem = false;
			UIDespensa.GOBeignDragged.transform.parent.GetComponent<UISlotEndDragHandlerDespensa>().itemActual = null;
		}

        if (transform.position != startPosition)
		{
			transform.position = startPosition;
            Debug.Log("TELEPORTO");
		}

		GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

    /// <summary>
    /// UIDespensa calls this before a refill to put the dragged item back at its start.
    /// </summary>
    public void initPosition()
    {
        transform.position = startPosition;
    }
}
