/*
 * Fills and runs the detail panel for one recipe in a cooking collection. Init rebuilds the name,
 * stars, gastronomy badge, ingredients and photo only on the first call or when the recipe Id
 * changes. On every call it refreshes the trend marker and value and the sell button's state, then
 * shows the panel. OpenSellMenu and CloseScreen are blocked while the tutorial is active. Closing
 * cancels any queued collection order of the first player and hands control back to the parent
 * UICookingCollection.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICollectionCookingInfo : MonoBehaviour
{
    public Image imagenReceta;
    public Image gastronomia;
    public Image gastronomiaFondo;

    public Text nombre;
    public Image[] stars;
    public GameObject[] trend;
    public Text trendValue;

    public Button botonCrear;
    public Button sellButton;

    /// <summary>
    /// Lets repeated Init calls for the same recipe skip rebuilding the panel and requesting the
    /// photo again.
    /// </summary>
    bool initialized = false;
    bool initializedPhoto = false;
    UICookingCollection parent;

    [Header("Ingredientes")]
    public GameObject[] ingredientesGO;
    public Image[] ingredientesIcons;
    public Image[] ingredientesRarities;

    public DAO.Cocina_receta receta;

    public void Init(UICookingCollection _parent, DAO.Cocina_receta _receta)
    {
        parent = _parent;

        // On the first call, !initialized short-circuits, so the still-null receta is never
        // dereferenced.
        if (!initialized || receta.Id != _receta.Id)
        {
            receta = _receta;
            initialize();

            InitializePhoto();
        }

        initialized = true;

        int current_trending = CocinaLibraryDAO.GetCurrentTrending(receta, Game.instance.GetEngine().current_day);

        foreach (GameObject tobj in trend)
            tobj.SetActive(false);

        // The trending value is shifted by one to index trend: -1 selects trend[0], 0 selects
        // trend[1], and so on. trend needs one slot per possible value.
        trend[current_trending + 1].SetActive(true);

        trendValue.text = "" + (int)receta.Trending_current;


        if (sellButton != null)
        {
            // The sell button is disabled while the tutorial is active, and re-enabled on each
            // Init otherwise.
            if (Engine.Get().tutorial.istutorialActive)
            {
                sellButton.interactable = false;
            }
            else
            {
                sellButton.interactable = true;
            }
        }

        this.gameObject.SetActive(true);
    }

    private void initialize()
    {
        nombre.text = receta.Name;

        int nstars = CocinaLibraryDAO.getNumStarsRating((int)receta.Valoracion);
        // Exactly five star images are assumed; the first nstars are shown.
        for (int i = 0; i < 5; ++i)
        {
            if (i < nstars)
                stars[i].enabled = true;
            else
                stars[i].enabled = false;
        }

        // This writes the replacement Id into the recipe object itself, so the change stays with
        // receta after this panel.
        if (receta.Id_gastronomia <= 1)
            receta.Id_gastronomia = 25;
        gastronomia.sprite = CocinaLibraryDAO.GetGenereSprite(receta.Id_gastronomia);
        gastronomiaFondo.color = CocinaLibraryDAO.GetColorGastronomia(receta.Id_gastronomia);

        // All four ingredient slots are hidden first, so a recipe without user ingredients shows
        // none, and an Id of 0 or less leaves its slot hidden.
        ingredientesGO[0].SetActive(false);
        ingredientesGO[1].SetActive(false);
        ingredientesGO[2].SetActive(false);
        ingredientesGO[3].SetActive(false);

        if (receta.User_created == 1)
        {
            if (receta.Id_ingrediente1 > 0)
            {
                ingredientesGO[0].SetActive(true);
                ingredientesIcons[0].sprite = IngredienteDAO.getIngredientIcon(receta.Id_ingrediente1);
                ingredientesRarities[0].color = IngredienteDAO.getIngredientQualityColor(receta.Id_ingrediente1);
            }

            if (receta.Id_ingrediente2 > 0)
            {
                ingredientesGO[1].SetActive(true);
                ingredientesIcons[1].sprite = IngredienteDAO.getIngredientIcon(receta.Id_ingrediente2);
                ingredientesRarities[1].color = IngredienteDAO.getIngredientQualityColor(receta.Id_ingrediente2);
            }
            if (receta.Id_ingrediente3 > 0)
            {
                ingredientesGO[2].SetActive(true);
                ingredientesIcons[2].sprite = IngredienteDAO.getIngredientIcon(receta.Id_ingrediente3);
                ingredientesRarities[2].color = IngredienteDAO.getIngredientQualityColor(receta.Id_ingrediente3);
            }
            if (receta.Id_ingrediente4 > 0)
            {
                ingredientesGO[3].SetActive(true);
                ingredientesIcons[3].sprite = IngredienteDAO.getIngredientIcon(receta.Id_ingrediente4);
                ingredientesRarities[3].color = IngredienteDAO.getIngredientQualityColor(receta.Id_ingrediente4);
            }
        }
    }

    public void OpenSellMenu()
    {
        if (Engine.Get().tutorial.istutorialActive)
        {
            return;
        }

        CloseScreen();

        // The sell screen reads its item from these static fields, so they must be set before
        // ShowScreen.
        UISellItem.wantToSellType = UISellItem.SellType.Receta;
        UISellItem.sellId = receta.Id;
        UISellItem.gameImage = imagenReceta.sprite;
        UIController.instance.ShowScreen(UIController.EPopup.SellItem, null);
    }

    public void OnOK()
    {
        parent.OnButtonCreate(this);
    }

    public void CloseScreen()
    {
        // Closing is ignored when the gamepad controller reports that the parent panel is its
        // current item.
        if (GamepadGUIController.instance != null && parent != null && GamepadGUIController.instance.InItem(parent.gameObject))
            return;

        if (Engine.Get().tutorial.istutorialActive)
        {
            return;
        }

        // Cancels the first queued OA_Collection order of player 0, if any, by its id before
        // leaving.
        OrderQueue orderedAction = Game.instance.player[0].actionQueue.Find(o => o.order == EOrderActions.OA_Collection);

        if (orderedAction != null)
        {
            Game.instance.player[0].CancelCurrentAction(orderedAction.id);
        }


        parent.Out(null);
    }

    public void InitializePhoto()
    {
        CaratulaGenerator.Instance.GetCaratulaForReceta(receta, imagenReceta, (tex, data) =>
            {
                // Unity textures start at the bottom-left, so a height of tex.height - 28 drops
                // the top 28 rows. The sprite uses a bottom-left pivot and 128 pixels per unit.
                Sprite spr = Sprite.Create((Texture2D)tex, new Rect(0, 0, tex.width, tex.height - 28), new Vector2(0f, 0f), 128f);

                (data as Image).sprite = spr;
            }, true);

        // Set right after the request is made, not inside the callback.
        initializedPhoto = true;
    }
}
