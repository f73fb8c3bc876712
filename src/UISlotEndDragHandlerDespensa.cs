/*
 * Pantry drop target. Only a slot flagged soyBorrar reacts: it asks the slot being dragged to
 * delete itself from the pantry and fires the Delete animation trigger.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DAO;

public class UISlotEndDragHandlerDespensa : UISlotEndDragHandler
{

	public bool tengoItem;
	public GameObject itemActual;
	public bool soyBorrar;
    public Animator animDelete;

	protected override void Dropped(PointerEventData eventData)
    {
		if (soyBorrar)
		{
			if (UIDespensa.slotBeignDragged != null)
			{
				UIDespensa.slotBeignDragged.DeleteSlotFromUIDespensa();
			}
            
            if(animDelete != null)
            {
                animDelete.SetTrigger("Delete");
            }
        }
	}
}
