/*
 * Drag behaviour for ingredients on the recipe screen. A store-list item (soyReceta false) takes
 * one unit from its UIStoreOfFoodItem and drags a clone. An item already in a recipe slot
 * (soyReceta true) drags itself. If no drop target has taken the item, OnEndD clears the origin
 * slot, returns the unit and destroys the dragged object. A drop target signals that it has taken
 * over by clearing UICrearReceta.itemBeingDragged or by setting vengoDeDrop. Every end of a drag
 * asks uiReceta to recheck weights and redraw lines.
 */
using UnityEngine;
using DAO;
using UnityEngine.EventSystems;

public class UIDragHandlerCrearReceta : UIDragHandler {

    public bool soyReceta;

    public bool vengoDeDrop;

	public Cocina_ingrediente_data ingrediente;
    public string ingredienteId;


    public UICrearReceta uiReceta;

	public UIStoreOfFoodItem foodItemRef;

    private bool tengoItems;

    public bool canDrag;


    public Cocina_ingrediente_data GetIngrediente(){
		return ingrediente;
	}

    public void init()
    {
        soyReceta = false;
        vengoDeDrop = false;
        ingredienteId = string.Empty;
        tengoItems = false;
        canDrag = true;
    }

     protected override void OnBeginD(PointerEventData eventData)
     {
        if(!canDrag)
        {
            return;
        }
        // On the first drag, the id is resolved from the owned ingredient of the parent store slot
        // and then cached as a string.
        if(ingredienteId==null || ingredienteId == string.Empty)
        {
            ingrediente = IngredienteDAO.getById((int)transform.parent.GetComponent<UIStoreOfFoodItem>().GetIngredienteOwned().Id_ingrediente);
            ingredienteId = ingrediente.Id.ToString();
        }


        if (!soyReceta)
        {
			// changeQuantity clamps at zero and returns false when the slot is already empty. For
			// example, an amount of 0 becomes -1, is reset to 0, and the drag is abandoned;
			// tengoItems false then makes OnD and OnEndD do nothing.
			tengoItems = foodItemRef.changeQuantity(-1);
            if (!tengoItems)
            {
                return;
            }

            UICrearReceta.itemBeingDragged = Instantiate(this.gameObject) as GameObject;
            UICrearReceta.itemBeingDragged.name = "RecetaItem";
        }
        else
        {
            tengoItems = true;
            UICrearReceta.itemBeingDragged = this.gameObject;
        }

        UICrearReceta.itemBeingDragged.GetComponent<Canvas>().sortingOrder = 200;
        // The dragged object, whether clone or self, receives this handler's ingredient data so
        // drop targets can read it.
        UICrearReceta.itemBeingDragged.GetComponent<UIDragHandlerCrearReceta>().ingrediente = this.ingrediente;

        UICrearReceta.itemBeingDragged.transform.SetParent(transform.parent, false);
        startPosition = this.transform.position;
        startParent = this.transform.parent.localPosition;
        GetComponent<CanvasGroup>().blocksRaycasts = false;

    }

    protected override void OnD(PointerEventData eventData)
    {

        if (!canDrag)
        {
            return;

        }

        if (tengoItems)
        {
            base.OnD(eventData);
        }
    }

    protected override void OnEndD(PointerEventData eventData)
    {
        

        if (!tengoItems)
        {
            return;
        }
         
        if (!vengoDeDrop && UICrearReceta.itemBeingDragged!=null)
        {
            UISlotEndDragHandlerCrearReceta slotScript = UICrearReceta.itemBeingDragged.transform.parent.GetComponent<UISlotEndDragHandlerCrearReceta>();
            slotScript.tengoItem = false;
            slotScript.itemActual = null;
            foodItemRef.changeQuantity(1);
        }



        if (soyReceta && !vengoDeDrop)
        {

            UISelectedIngredientItem slotItem = UICrearReceta.itemBeingDragged.transform.parent.GetComponent<UISelectedIngredientItem>();
            slotItem.ShowWeight(-1);
        }

        if (!vengoDeDrop && transform.position != startPosition)
        {
            transform.position = startPosition;
        }


        GetComponent<CanvasGroup>().blocksRaycasts = true;


        if (!vengoDeDrop)
        {
            Destroy(UICrearReceta.itemBeingDragged);
        }

        UICrearReceta.itemBeingDragged = null;

        vengoDeDrop = false;

        uiReceta.CheckPesos();
        uiReceta.DrawLines();

        return;

    }

    /// <summary>
    /// Adds c units back to the store slot. Drop targets call it with 1 when a placement is
    /// rejected or replaced.
    /// </summary>
    public void NoPuedoDrop(int c)
    {
        foodItemRef.changeQuantity(c);
    }

}
