/*
 * One ingredient slot of a store list, used by the pantry and the recipe screen. Init stores the
 * owned ingredient and this slot's amount and resets the display. It then loads the ingredient
 * through IngredienteDAO to show the icon, name, quality colour, amount over per-slot capacity and
 * weight pips. A slot with nothing left is disabled. changeQuantity adjusts the amount as recipe
 * drags take and return units. OnButtonClick places the ingredient without dragging.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIStoreOfFoodItem : MonoBehaviour
{

    public Button itemButton;

    public Image ingredientImage;

    public Text nameText;

    public Image QualityImage;

    public Text QuantityText;

    public GameObject selectedObject;

    public Image[] weightImages;

    public GameObject ingredientItem;

    Cocina_ingrediente_owned ingredientOwned;
	[HideInInspector]
    public Cocina_ingrediente_data ingredientData;
	[HideInInspector]
	public int amountSlot;

	private UIDespensa uiDespensa;

	public UIDragHandlerCrearReceta draghandler;
	Button button;

    Color32 defaultColor = new Color32(246, 246, 246, 255);
    Color32 weightColor = new Color32(0, 99, 116, 255);
    Color32 tooWeightColor = new Color32(210, 0, 0, 255);


    public void InitFromDespensa(UIDespensa _uiDespensa, Cocina_ingrediente_owned ingr, int _amountSlot)
	{
		uiDespensa = _uiDespensa;
		Init(ingr, _amountSlot);
	}

    /// <summary>
    /// Turns both clicking and dragging on or off; either reference may be absent. The button is
    /// only fetched in Init, so before Init only dragging is affected.
    /// </summary>
    public void setActive(bool active)
    {
        if(button != null)
        {
            button.interactable = active;
        }

		if(draghandler != null)
		{
			draghandler.canDrag = active;
		}
    }

    public void Init(Cocina_ingrediente_owned ingr, int _amountSlot)
    {
        button = GetComponent<Button>();

		ingredientOwned = ingr;
		amountSlot = _amountSlot;
        DefaultUI();
        FillData();
    }

    /// <summary>
    /// Shows a blank slot that can't be clicked or dragged, with every weight pip grey.
    /// </summary>
    public void InitEmpty()
    {
        itemButton.interactable = false;
        nameText.gameObject.SetActive(false);
        QualityImage.gameObject.SetActive(false);
        QuantityText.gameObject.SetActive(false);
        ingredientImage.gameObject.SetActive(false);

        selectedObject.SetActive(false);
        this.gameObject.SetActive(true);
        ingredientItem.GetComponent<UIDragHandler>().isEnabled = false;

        for (int i = 0; i < weightImages.Length; i++)
        {
            weightImages[i].color = defaultColor;
        }
    }


    void DefaultUI()
    {
        nameText.gameObject.SetActive(true);
        QualityImage.gameObject.SetActive(false);
        QuantityText.gameObject.SetActive(true);
        ingredientImage.gameObject.SetActive(true);
        selectedObject.SetActive(false);
        this.gameObject.SetActive(true);
        ingredientItem.GetComponent<UIDragHandler>().isEnabled = true;
        ingredientItem.GetComponent<CanvasGroup>().blocksRaycasts = true;

        itemButton.interactable = true;

    }

    void FillData()
    {
        ingredientData = IngredienteDAO.getById((int)ingredientOwned.Id_ingrediente);
        // Example: 3 units in a slot that holds 10 per slot reads "3/10".
        QuantityText.text = amountSlot + "/" + ingredientData.Cantidad_por_slot;
        ShowWeight();
        ingredientImage.sprite = IngredienteDAO.getIngredientIcon(ingredientData.Id);
        nameText.text = IngredienteDAO.GetIngredientName(ingredientData);
        nameText.color = IngredienteDAO.getIngredientQualityColor(ingredientData);
        QualityImage.gameObject.SetActive(false);
        if(amountSlot <= 0){
			setActive(false);
		}
    }

    /// <summary>
    /// Colours the first Peso pips; for example, Peso 2 on four pips gives two coloured pips and
    /// two grey ones. Does nothing before data is loaded.
    /// </summary>
    public void ShowWeight()
    {
        if (ingredientData == null)
        {
            return;
        }
        for (int i = 0; i < weightImages.Length; i++)
        {
            weightImages[i].color = defaultColor;
            if (ingredientData.Peso > i)
            {
                weightImages[i].color = weightColor;
            }
        }
    }

    /// <summary>
    /// Same layout as ShowWeight but in red. It reads ingredientData, so Init must have run first.
    /// </summary>
    public void ShowTooWeight()
    {
        for (int i = 0; i < weightImages.Length; i++)
        {
            weightImages[i].color = defaultColor;
            if (ingredientData.Peso > i)
            {
                weightImages[i].color = tooWeightColor;
            }
        }
    }

    /// <summary>
    /// Only slots set up through InitFromDespensa know the pantry screen; other slots ignore this
    /// call.
    /// </summary>
    public void DeleteSlotFromUIDespensa()
    {
        if (uiDespensa != null)
        {
            uiDespensa.deleteIngredientsFromSlot(this);
        }
    }

    public Cocina_ingrediente_owned GetIngredienteOwned()
    {
        if (ingredientOwned == null)
        {
            return null;
        }

        return this.ingredientOwned;
    }

    /// <summary>
    /// Adds c to the amount and refreshes the label. A result below zero is clamped to 0 and
    /// returns false, leaving the label as it was. With 1 unit, a first -1 gives 0 and true; a
    /// second -1 gives false.
    /// </summary>
    public bool changeQuantity(int c)
    {
        
        amountSlot+= c;
        if(amountSlot < 0)
        {
            amountSlot = 0;
            return false;
        }
        QuantityText.text = amountSlot + "/" + ingredientData.Cantidad_por_slot;
		return true;
    }

	/// <summary>
	/// Click alternative to dragging, skipped when CheckMismoIngrediente reports this ingredient.
	/// It starts a drag and drops it on this object's own slot handler. It then drops on the first
	/// recipe slot that has its block overlay hidden and holds no item, and checks whether the
	/// ingredients are full. Finally it ends the drag.
	/// </summary>
	public void OnButtonClick()
	{
        UICrearReceta creaReceta = GetComponent<UISlotEndDragHandlerCrearReceta>().uiReceta;
        if (creaReceta.CheckMismoIngrediente(ingredientData.Id.ToString()))
        {
            return;
        }
        draghandler.OnBeginDrag(null);
        GetComponent<UISlotEndDragHandlerCrearReceta>().OnDrop(null);
        
        foreach (GameObject I in draghandler.uiReceta.ingredientSelectedList)
        {
            if (!I.GetComponent<UISelectedIngredientItem>().slotBlock.gameObject.activeSelf)
            {
                UISlotEndDragHandlerCrearReceta slotEndDrag = I.GetComponent<UISlotEndDragHandlerCrearReceta>();
                if(slotEndDrag != null && !slotEndDrag.tengoItem)
                {
                    slotEndDrag.OnDrop(null);
                    draghandler.uiReceta.CheckIngredientsFull();
                    break;
                }
            }
        }

        draghandler.OnEndDrag(null);
		
	}


}
