/*
 * Drop target for a recipe slot. Dropped picks one of three cases from the slot's flags and the
 * dragged handler's soyReceta. A store ingredient dropped on an occupied slot replaces the current
 * item. A recipe item dropped on an occupied slot swaps places with it. Any drop on an empty slot
 * places a clone. A placement is kept only if uiReceta.CheckPesos accepts it; otherwise the unit
 * goes back to the store slot. A permanent slot takes nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DAO;

public class UISlotEndDragHandlerCrearReceta : UISlotEndDragHandler {

	/// <summary>
	/// A permanent slot refuses every drop; init clears this flag.
	/// </summary>
	public bool tengoItemPermanente;
    public bool tengoItem;
    public GameObject itemActual;

    public UICrearReceta uiReceta;

	public int id;


    /// <summary>
    /// Empties the slot and destroys the item object it held.
    /// </summary>
    public void init()
    {
        tengoItemPermanente = false;
        tengoItem = false;
        Destroy(itemActual);
    }

    protected override void Dropped(PointerEventData eventData)
	{
        bool stop = false;

        if(UICrearReceta.itemBeingDragged == null)
        {
            return;
        }

        // If the dragged object currently sits in a recipe slot, that slot is first shown as
        // empty; the swap branch refills it.
        UISelectedIngredientItem itemVacio = UICrearReceta.itemBeingDragged.transform.parent.GetComponent<UISelectedIngredientItem>();
        if (itemVacio != null)
        {
                itemVacio.ShowWeight(-1);
        }


        UISelectedIngredientItem slotItem = GetComponent<UISelectedIngredientItem>();
        UISlotEndDragHandlerCrearReceta DestinationSlotEndDrag = UICrearReceta.itemBeingDragged.transform.parent.GetComponent<UISlotEndDragHandlerCrearReceta>();
        UIDragHandlerCrearReceta drag = UICrearReceta.itemBeingDragged.GetComponent<UIDragHandlerCrearReceta>();

        // Covers an occupied or permanent slot hit by a store item, or a permanent slot hit by
        // anything.
        if (tengoItemPermanente || (!drag.soyReceta && (tengoItem)))
        {

            if (tengoItem || tengoItemPermanente)
            {
                DestinationSlotEndDrag.tengoItem = false;
                DestinationSlotEndDrag.itemActual = null;
            }
            else
            {
                tengoItem = false;
                itemActual = null;
            }

            // Nothing is placed on a permanent slot. The dragged object is left for the drag
            // handler's OnEndD to clean up.
            if (tengoItemPermanente)
            {
                return;
            }


            // The slot keeps a clone marked soyReceta, so the clone can later be dragged as a
            // recipe item.
            GameObject dragIng = Instantiate(UICrearReceta.itemBeingDragged) as GameObject;
            dragIng.name = "RecetaItem" + Random.Range(0, 1000);



            DestinationSlotEndDrag.tengoItem = false;
            DestinationSlotEndDrag.itemActual = null;

            dragIng.transform.SetParent(transform, false);
            dragIng.transform.localPosition = Vector3.zero;
            dragIng.transform.localScale = new Vector3(1, 1, 1);
            dragIng.GetComponent<CanvasGroup>().blocksRaycasts = true;
            dragIng.GetComponent<UIDragHandlerCrearReceta>().soyReceta = true;
            slotItem.ShowWeight(int.Parse(drag.ingredienteId));

            if (drag.soyReceta)
            {
                UISelectedIngredientItem itemVacioX = UICrearReceta.itemBeingDragged.transform.parent.GetComponent<UISelectedIngredientItem>();
                itemVacioX.ShowWeight(-1);
            }

            tengoItem = true;
            GameObject destroyItem = itemActual;
            itemActual = dragIng;
            // The new item is put in place before CheckPesos runs. If the check rejects it, the
            // old item and its weight come back, and the taken unit returns to the store slot,
            // e.g. 4 left after the drag goes back to 5. If the check accepts it, the replaced
            // item's unit returns to its own store slot and the old object is destroyed.
            if (!uiReceta.CheckPesos())
            {
                tengoItem = true;
                itemActual = destroyItem;
                slotItem.ShowWeight(int.Parse(destroyItem.GetComponent<UIDragHandlerCrearReceta>().ingredienteId));
                drag.NoPuedoDrop(1);
                Destroy(dragIng);
            }
            else
            {

                UIDragHandlerCrearReceta dragDestroy = destroyItem.GetComponent<UIDragHandlerCrearReceta>();
                dragDestroy.NoPuedoDrop(1);
                Destroy(destroyItem);
                if (GamepadGUIController.instance != null)
                {
                    GamepadGUIController.instance.ResetPanel();
                }
                else
                {
                    Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
                }

            }
		}
        //si es recetas
        else if (drag.soyReceta && tengoItem)
        {
            // Recipe item onto an occupied slot: the two items swap slots and weight displays.
            // vengoDeDrop and stop keep both this method and the drag handler's OnEndD from
            // destroying the dragged object.
            int idOrigenDrag = int.Parse(drag.ingredienteId);
            int idDestinoDrag = int.Parse(itemActual.transform.GetComponent<UIDragHandlerCrearReceta>().ingredienteId);
            UISelectedIngredientItem itemslotOrigen = UICrearReceta.itemBeingDragged.transform.parent.GetComponent<UISelectedIngredientItem>();

            itemslotOrigen.ShowWeight(-1);
            slotItem.ShowWeight(-1);

            itemslotOrigen.ShowWeight(idDestinoDrag);
            slotItem.ShowWeight(idOrigenDrag);

            drag.vengoDeDrop = true;
            stop = true;
            GameObject destroyItem = itemActual;
            DestinationSlotEndDrag.itemActual.transform.SetParent(transform, false);
            DestinationSlotEndDrag.itemActual.transform.localPosition = Vector3.zero;

            itemActual.transform.SetParent(DestinationSlotEndDrag.transform, false);
            itemActual.transform.localPosition = Vector3.zero;

            itemActual = DestinationSlotEndDrag.itemActual;
            DestinationSlotEndDrag.itemActual = destroyItem;
        }
		else
		{
            // Empty slot: place a clone and keep it only if CheckPesos passes. Otherwise empty the
            // slot again and return the unit.
            GameObject dragIng = Instantiate(UICrearReceta.itemBeingDragged) as GameObject;
            dragIng.name = "RecetaItem" + Random.Range(0, 1000);

            DestinationSlotEndDrag.tengoItem = false;
            DestinationSlotEndDrag.itemActual = null;

            dragIng.transform.SetParent(transform, false);
            dragIng.transform.localPosition = Vector3.zero;
            dragIng.transform.localScale = new Vector3(1, 1, 1);
            dragIng.GetComponent<CanvasGroup>().blocksRaycasts = true;
            dragIng.GetComponent<UIDragHandlerCrearReceta>().soyReceta = true;
            slotItem.ShowWeight(int.Parse(drag.ingredienteId));

            if (drag.soyReceta)
            {
                UISelectedIngredientItem itemVacio2 = UICrearReceta.itemBeingDragged.transform.parent.GetComponent<UISelectedIngredientItem>();
                itemVacio2.ShowWeight(-1);

            }

            tengoItem = true;
            itemActual = dragIng;
            if (!uiReceta.CheckPesos())
            {
                tengoItem = false;
				itemActual = null;
                slotItem.ShowWeight(-1);
                drag.NoPuedoDrop(1);
                Destroy(dragIng);
            }
            else
            {
                if (GamepadGUIController.instance != null)
                {
                    GamepadGUIController.instance.ResetPanel();
                }
                else
                {
                    Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
                }
            }

        }

        // Except after a swap, the dragged object is destroyed here and the shared reference is
        // cleared.
        if(!stop && !drag.vengoDeDrop)
        {
            Destroy(UICrearReceta.itemBeingDragged);
            UICrearReceta.itemBeingDragged = null;

            uiReceta.CheckPesos();
        }

        uiReceta.DrawLines();
	}


}
