/*
 * Pantry screen. The first fill instantiates HouseData.slotsDespensa copies of the item prefab
 * under ingredientSetParent. Every fill then passes that list to
 * IngredienteDAO.initializeIngredientSlots and keeps the list it returns. In subscribes the cancel
 * and alt inputs to the close and shop handlers, and OnDisable removes them. Dropping a slot on
 * the delete target reaches deleteIngredientsFromSlot, which subtracts that slot's amount from the
 * owned ingredient and then refills.
 */
using DAO;
using System.Collections.Generic;
using UnityEngine;

public class UIDespensa : UIGenericScreen
{
	public UIStoreOfFoodItem ingredientItem;
	public GameObject ingredientSetParent;

	private List<GameObject> slotList;

	/// <summary>
	/// Static, so every pantry screen shares it. UIDespensa drag handlers set it at drag start, and
	/// each refill clears it.
	/// </summary>
	public static GameObject GOBeignDragged;
    public static UIStoreOfFoodItem slotBeignDragged;

    public override void OnDisable()
    {        
        base.OnDisable();
        InputEventManager.OnCancel -= onClickClose;
        InputEventManager.OnAlt1 -= onClickGoToShop;
    }


	protected override void FillData()
	{
		// Slots are built once per instance and reused by later fills.
		if (slotList == null)
		{
			InstantiateSlots();
		}

		FillIngredients();
	}


	private void InstantiateSlots()
    {
        slotList = new List<GameObject>();

        for (int i = 0; i < HouseData.slotsDespensa; i++)
        {
            GameObject go = (GameObject)Instantiate(ingredientItem.gameObject, Vector3.zero, Quaternion.identity);

            go.transform.SetParent(ingredientSetParent.transform, false);
            slotList.Add(go);
			// Only the first slot created becomes the gamepad's first selectable item.
			if(i == 0 && GamepadGUIController.instance != null){
				GamepadGUIController.instance.SetFirstItem(go.GetComponent<UnityEngine.UI.Selectable>());
			}

		}
    }

    private void FillIngredients()
    {
		GOBeignDragged = null;
        slotBeignDragged = null;
		slotList = IngredienteDAO.initializeIngredientSlots(slotList, this);
    }


    public void onClickClose()
    {
        // Closing is ignored while the tutorial is active, or when the gamepad controller's InItem
        // check on this screen is true.
        if(GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject))
        {
            return;
        }
        if (Engine.Get().tutorial.istutorialActive)
        {
            return;
        }
        Out();
    }

    public override void In(UIGenericScreen.delegate_InFinished callback = null)
    {
        base.In();
        this.FillData();
        if (callback != null)
        {
            callback();
        }     
          
        InputEventManager.OnCancel += onClickClose;
        InputEventManager.OnAlt1 += onClickGoToShop;
    }    

    public override void Out(UIGenericScreen.delegate_OutFinished callback = null)
    {
        base.Out();
        if (!Game.instance.loading && callback != null)
        {
            callback();
        }
    }

    public void deleteIngredientsFromSlot(UIStoreOfFoodItem slot)
    {
        if(GOBeignDragged != null)
        {
            GOBeignDragged.GetComponent<UIDragHandlerDespensa>().initPosition();
        }

        IngredienteDAO.RemoveOwnedIngredientAmount((int)slot.ingredientData.Id, slot.amountSlot);
        FillIngredients();

    }

    public void onClickGoToShop()
    {
        UIController.instance.HideAllScreens();
        UIWebShopScreen.directOpenStore = UIWebShopScreen.StoreType.Ingredients;
        Game.instance.player[0].EnqueueAction(new OrderQueue(EOrderActions.OA_Shop, Game.instance.player[0]));
    }
}
