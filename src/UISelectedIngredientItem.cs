/*
 * Display for one recipe slot: an ingredient image, a quality icon, a block overlay, a name and a
 * row of weight pips. DefaultUI resets it to an empty slot with name "-" and all pips grey.
 * ShowWeight takes an ingredient id, colours as many pips as that ingredient's Peso and greys the
 * rest; a negative id means the slot is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UISelectedIngredientItem : MonoBehaviour
{

	public UIIngredient ingredient;

	public Image ingredientImage;

    public Image slotBlock;

    public Image qualityImage;

    public Text nameText;

    public GameObject weightBox;
    public Image[] weightImages;


    public int PesoIngrediente;

    Color32 defaultColor = new Color32(246, 246, 246, 255);
    Color32 weightColor = new Color32(0, 99, 116, 255);


    public void Init()
    {
        DefaultUI();
    }

    void DefaultUI()
    {
        this.gameObject.SetActive(true);
        ingredientImage.gameObject.SetActive(false);
        qualityImage.gameObject.SetActive(false);
        slotBlock.gameObject.SetActive(false);
        nameText.text = "-";
        PesoIngrediente = 0;

        for (int i = 0; i < weightImages.Length; i++)
        {
            weightImages[i].color = defaultColor;
        }
        

    }

	public void AddIngredientData()
	{
        ingredientImage.gameObject.SetActive(true);
        qualityImage.gameObject.SetActive(true);
    }

   

    /// <summary>
    /// Example: with five pips and Peso 3, pips 0 to 2 take weightColor and pips 3 to 4 stay
    /// default. PesoIngrediente keeps the value shown.
    /// </summary>
    public void ShowWeight(int ingr)
    {
        if (ingr >= 0)
        {
            Cocina_ingrediente_data ingrediente = IngredienteDAO.getById(ingr);
            PesoIngrediente = (int)ingrediente.Peso;
        }
        else
        {
            PesoIngrediente = 0;
        }

        for (int i = 0; i < weightImages.Length; i++)
        {
            weightImages[i].color = defaultColor;
            if (PesoIngrediente > i)
            {
                weightImages[i].color = weightColor;
            }
        }

    }

    /// <summary>
    /// Removes the slot's current item by running a drag start and a drag end with no event data
    /// and no drop in between. It then calls liberateblock on the recipe screen.
    /// </summary>
    public void OnButtonClick()
    {
        UISlotEndDragHandlerCrearReceta slot = this.GetComponent<UISlotEndDragHandlerCrearReceta>();

        if (slot.itemActual != null)
        {
            UIDragHandlerCrearReceta drag = slot.itemActual.GetComponent<UIDragHandlerCrearReceta>();
			if (drag != null)
				drag.OnBeginDrag(null);

            drag.OnEndDrag(null);
            slot.uiReceta.liberateblock();
        }
    }



}
