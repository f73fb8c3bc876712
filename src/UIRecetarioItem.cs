/*
 * Fills one recipe card. Init stores the recipe and sets the quality and star colors; FillData
 * then draws the cuisine color and icon, the name, the rating stars, up to four ingredient slots
 * and a cover image built in a callback. Ingredients are placed from the highest used slot index
 * downward: with two ingredients, ingredient 1 goes in slot 1 and ingredient 2 in slot 0; with
 * four, they fill slots 3 to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DAO;

public class UIRecetarioItem : MonoBehaviour {

    /// <summary>
    /// Set only for ingredient ids above 0; an unset one stays null, which skips its slot.
    /// </summary>
    Cocina_ingrediente_data ingrediente1;
    Cocina_ingrediente_data ingrediente2;
    Cocina_ingrediente_data ingrediente3;
    Cocina_ingrediente_data ingrediente4;

    public Image categoriaImage;
    public Image categoriaIcon;

    public Image recetaImage;
    public Text recetaNameText;
    public Image[] recetaRate;

    public GameObject[] ingredientActive;
    public Image[] ingredientQuality;
    public Image[] ingredientIcon;


    Color32 qualityCommonColor;
    Color32 qualityRareColor;
    Color32 qualityEpicColor;

    Color32 starActive;
    Color32 starDisabled;


    int id;
    Cocina_receta receta;

    #region Getters setters

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    public Cocina_receta Receta
    {
        get { return receta; }
        set { receta = value; }
    }

    #endregion


    public void Init(Cocina_receta _receta)
    {
        Receta = _receta;
        DefaultUI();
        FillData();
    }



    void DefaultUI()
    {
        gameObject.SetActive(true);

        qualityCommonColor = new Color32(30, 255, 0, 255);      // green
        qualityRareColor = new Color32(0, 112, 255, 255);       // blue
        qualityEpicColor = new Color32(163, 53, 238, 255);      // purple

        starActive = new Color32(255, 255, 255, 255);      // white
        starDisabled = new Color32(0, 0, 0, 100);          // black

    }

    Color32 ShowQuality(int ingredientQuality)
    {
        Color32 newColor;

        // Quality 2 maps to epic and 1 to rare; any other value, including 0 or a negative one,
        // maps to common.
        switch (ingredientQuality)
        {
            case 2:
                newColor = qualityEpicColor;
                break;
            case 1:
                newColor = qualityRareColor;
                break;
            default:
                newColor = qualityCommonColor;
                break;
        }

        return newColor;
    }

    void FillData()
    {

        // The rewrite is stored in the receta field itself, so the cuisine id that FilterCategory
        // later compares is the rewritten one.
        if (receta.Id_gastronomia < 25) receta.Id_gastronomia = 25;   // parche para los no gourmet

        categoriaImage.color = CocinaLibraryDAO.GetColorGastronomia(receta.Id_gastronomia);
        categoriaIcon.sprite = CocinaLibraryDAO.GetGenereSprite(receta.Id_gastronomia);
        recetaNameText.text = receta.Name;


        // Stars with an index below filledStars get the white color, the rest the dim one. For
        // example, 3 filled stars out of 5 makes indexes 0 to 2 active and 3 to 4 disabled.
        int filledStars = CocinaLibraryDAO.getNumStarsRating((int)receta.Valoracion);

        for (int i = 0; i < recetaRate.Length; i++)
        {
            if (i < filledStars)
            {
                recetaRate[i].color = starActive;
            }
            else
            {
                recetaRate[i].color = starDisabled;
            }

        }

        // offset is the slot for ingredient 1: 3 when ingredient 4 exists, 2 when ingredient 3 is
        // the last one, otherwise 1. Each later ingredient takes the slot below the previous one.
        int offset = 3;

        if (receta.Id_ingrediente4 > 0)
        {
            offset = 3;
        } else if (receta.Id_ingrediente3 > 0)
        {
            offset--;
        }
        else
        {
            offset -= 2;
        }

        if (receta.Id_ingrediente1 > 0)
            ingrediente1 = IngredienteDAO.getById(receta.Id_ingrediente1);
        if (receta.Id_ingrediente2 > 0)
            ingrediente2 = IngredienteDAO.getById(receta.Id_ingrediente2);
        if (receta.Id_ingrediente3 > 0)
            ingrediente3 = IngredienteDAO.getById(receta.Id_ingrediente3);
        if (receta.Id_ingrediente4 > 0)
            ingrediente4 = IngredienteDAO.getById(receta.Id_ingrediente4);


        if (ingrediente1 != null)
        {
            ingredientActive[offset].SetActive(true);
            ingredientQuality[offset].color = ShowQuality((int)ingrediente1.Calidad);
            ingredientIcon[offset].sprite = IngredienteDAO.getIngredientIcon(ingrediente1.Id);
        }
        

        if (ingrediente2 != null)
        {
            ingredientActive[offset - 1].SetActive(true);
            ingredientQuality[offset - 1].color = ShowQuality((int)ingrediente2.Calidad);
            ingredientIcon[offset - 1].sprite = IngredienteDAO.getIngredientIcon(ingrediente2.Id);
        }
        

        // When there is no third ingredient, slot 2 is hidden; when there is no fourth, slot 3 is
        // hidden.
        if (ingrediente3 != null)
        {
            ingredientActive[offset - 2].SetActive(true);
            ingredientQuality[offset - 2].color = ShowQuality((int)ingrediente3.Calidad);
            ingredientIcon[offset - 2].sprite = IngredienteDAO.getIngredientIcon(ingrediente3.Id);
        }
        else
            ingredientActive[2].SetActive(false);

        if (ingrediente4 != null)
        {
            ingredientActive[offset - 3].SetActive(true);
            ingredientQuality[offset - 3].color = ShowQuality((int)ingrediente4.Calidad);
            ingredientIcon[offset - 3].sprite = IngredienteDAO.getIngredientIcon(ingrediente4.Id);
        }
        else
            ingredientActive[3].SetActive(false);


        CaratulaGenerator.Instance.GetCaratulaForReceta(receta, null,
            delegate (Texture tex, System.Object data)
            {
                // The sprite leaves out the top 28 pixel rows of the texture and uses a
                // bottom-left pivot at 128 pixels per unit. The cast expects the generator to
                // return a Texture2D.
                Sprite output = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height - 28), new Vector2(0, 0), 128.0f);
                if (output != null)
                {
                    recetaImage.sprite = output;
                }
            }, true);
    }
}
