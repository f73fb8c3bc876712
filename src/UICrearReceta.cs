/*
 * Drives a three-step recipe-creation screen: pick a gastronomy, place ingredients from the pantry
 * into up to four weighted slots, then review the rated result and save it. In() calls FillData,
 * which rebuilds the pantry items and the four selected-ingredient boxes. After each change of
 * slot contents, CheckPesos and DrawLines redraw the weight pips, which pantry items are usable,
 * and the colored links between slots. GenerarReceta turns the slot contents into a Cocina_receta,
 * and ResultadoReceta scores it and records which ingredients to consume. SaveReceta stores the
 * recipe, and FillResultColabData reuses the result panel to save a recipe that was passed in.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DAO;
using UnityEngine.UI;
using System.Linq;


/// <summary>
/// Screen controller whose panels (gastronomyBox, ingredientBox, resultadoBox) act as steps; the
/// step that is showing decides what the cancel and Alt1 inputs do.
/// </summary>
public class UICrearReceta : UIGenericScreen
{
    [Header("Seleccion de gastronomia")]
    public GameObject gastronomyBox;
    /// <summary>
    /// Reset to off by DefaultUI each time the screen is filled.
    /// </summary>
    public Toggle[] gastronomyToggles;

    /// <summary>
    /// One item per gastronomy; ActiveGastronomyBoxes always enables the first two and enables the
    /// other four only when the youtuber has the matching course.
    /// </summary>
    public GastronomiaItem carnivorosBox;
    public GastronomiaItem veggiesBox;
    public GastronomiaItem pastaBox;
    public GastronomiaItem cupcakesBox;
    public GastronomiaItem healthBox;
    public GastronomiaItem creativosBox;

    [Header("Seleccion de ingredientes")]
    public GameObject ingredientBox;
    /// <summary>
    /// Template cloned HouseData.slotsDespensa times under ingredientSetParent to form the pantry
    /// grid held in slotList.
    /// </summary>
    public UIStoreOfFoodItem ingredientItem;
    public GameObject ingredientSetParent;
    public Image gastronomyColorImage;
    public Image gastronomyIconimage;

    /// <summary>
    /// Template cloned four times by FillIngredientSelected; the clones are the recipe slots in
    /// ingredientSelectedList.
    /// </summary>
    public UISelectedIngredientItem ingredientSelectedBox;
    public GameObject ingredientSelectedSetParent;

    /// <summary>
    /// Weight pips: CheckPesos shows the first peso_limite of them and tints the first peso_actual
    /// with weightColor.
    /// </summary>
    public Image[] pesos;

    [Header("Resultado")]
    public GameObject resultadoBox;
    public InputField nameInputField;
    public GameObject PADBox;
    public Image recetaImage;
    public Image gastronomyImage;
    public Image gastronomyIcon;
    public Text gastronomyText;

    /// <summary>
    /// Star images animated by AnimStars; each one needs an Animator with an "Active" trigger.
    /// </summary>
    public Image[] rateReceta;

    public Button discardRecetaButton;
    public Button saveRecetaButton;

    /// <summary>
    /// Indexed 0 to 5 by SetIconAndColorGastronomy in the order Carnivoros, Veggies, Pastalovers,
    /// PasionCupcake, Healthies, Creativos.
    /// </summary>
    public Sprite[] iconosGastronomias;

    /// <summary>
    /// Parallel arrays: ResultadoReceta and FillResultColabData index all four with the same i up
    /// to resultadoRecetaIngredientes.Length, so the Names and Icons arrays must be at least that
    /// long.
    /// </summary>
    public GameObject[] resultadoRecetaIngredientes;
    public Text[] resultadoRecetaIngredientesNames;
    public Image[] resultadoRecetaIngredientesIcons;
    public Image[] resultadoRecetaIngredientesCalidad;

    /// <summary>
    /// Selected gastronomy id, compared against CocinaLibraryDAO.Gastronomia values; set by
    /// GastronomiaSelection or by FillResultColabData.
    /// </summary>
    private long gastronomia_select = 25;

    /// <summary>
    /// Recipe on the result panel; its User_created flag picks the save path in RecetaSave and
    /// SaveReceta.
    /// </summary>
    private DAO.Cocina_receta nuevaReceta = new DAO.Cocina_receta();
    /// <summary>
    /// These colors are assigned in DefaultUI rather than where they are declared.
    /// </summary>
    private Color32 starActive;
    private Color32 starDisabled;
    private Color32 carnivorosColor;
    private Color32 VeggiesColor;
    private Color32 PastaLoversColor;
    private Color32 PassionCupcakesColor;
    private Color32 HealthiesColor;
    private Color32 CreativosColor;
    /// <summary>
    /// Pip color for unused weight capacity; weightColor marks used capacity.
    /// </summary>
    private Color32 defaultColor = new Color32(246, 246, 246, 255);
    private Color32 weightColor = new Color32(0, 99, 116, 255);

    private Color32 lineaDefaultColor = new Color32(212, 212, 212, 255);

    /// <summary>
    /// Pantry and slot GameObjects are destroyed and their lists replaced on every FillData, so no
    /// references to them survive a reopen.
    /// </summary>
    private List<GameObject> ingredientList;
    [HideInInspector]
    public List<GameObject> ingredientSelectedList;

    /// <summary>
    /// One SlotSiguiente per recipe slot, pairing the slot with its lines and its two neighbours;
    /// built by FillSlotsLineas and read by DrawLines.
    /// </summary>
    private List<SlotSiguiente> slotsLineas = new List<SlotSiguiente>();

    /// <summary>
    /// Rating computed by ResultadoReceta before any special image overrides Valoracion; SaveReceta
    /// writes it back into the recipe.
    /// </summary>
    private int estrellasConseguidas = 0;

    /// <summary>
    /// Static, so every instance shares it; FillData clears it so a drag left over from a previous
    /// opening does not carry into the new one.
    /// </summary>
    public static GameObject itemBeingDragged;

    /// <summary>
    /// Index of the last unlocked recipe slot, and the amount added to the base weight limit: 1 by
    /// default, plus one for each of the two IngredienteMas talents, so at most 3.
    /// </summary>
    private int nivelTalento = 1;

    private List<GameObject> slotList;

    private Color32 qualityCommonColor;
    private Color32 qualityRareColor;
    private Color32 qualityEpicColor;

    /// <summary>
    /// Ingredients that SaveReceta consumes, one unit each, when a user-created recipe is saved;
    /// ResultadoReceta refills it.
    /// </summary>
    private List<DAO.Cocina_ingrediente_data> ingredientesParaRestar = new List<DAO.Cocina_ingrediente_data>();

    /// <summary>
    /// Link images between slots; FillSlotsLineas reads indices 0 to 7, so at least eight are
    /// needed.
    /// </summary>
    public GameObject[] lineas;

    public override void OnDisable()
    {
        base.OnDisable();

        // Removing a handler that is not subscribed does nothing, so this is harmless when Out has
        // already unsubscribed.
        InputEventManager.OnCancel -= onClickClose;
        InputEventManager.OnAlt1 -= OnAlt1;

    }

    /// <summary>
    /// Destroys every non-null object in the list; the list itself is left as is, so the caller
    /// must replace it afterwards. A null or empty list is skipped.
    /// </summary>
    private void DestroyTemporalObjects(List<GameObject> oblist)
    {
        if (oblist == null || oblist.Count == 0)
        {
            return;
        }

        foreach (GameObject o in oblist)
        {
            if (o != null)
            {
                // Unity carries out the destruction at the end of the frame, so the objects still
                // exist for the rest of this call.
                Destroy(o);
            }
        }
    }

    /// <summary>
    /// Save is allowed only while the name field holds text; RecetaSave repeats the same check for
    /// user-created recipes.
    /// </summary>
    public void CheckSaveButton()
    {
        if (nameInputField.text != string.Empty)
        {
            saveRecetaButton.interactable = true;
        }
        else
        {
            saveRecetaButton.interactable = false;
        }
    }

    /// <summary>
    /// Stays false while FillData rebuilds the UI, so GastronomiaSelection calls made during that
    /// rebuild only store the value and do not move on to the ingredient step.
    /// </summary>
    private bool data_filled = false;

    /// <summary>
    /// Rebuilds the whole screen from scratch. The steps must run in this order: the old objects
    /// are destroyed before the lists are replaced, and CheckPesos and DrawLines need the pantry
    /// items and the slotsLineas entries that the two Fill calls create.
    /// </summary>
    protected override void FillData()
    {
        nivelTalento = 1;
        data_filled = false;

        // Destroying slotList here leaves it empty, so FillStoreOfFood always creates new pantry
        // items on this path.
        DestroyTemporalObjects(ingredientSelectedList);
        DestroyTemporalObjects(ingredientList);
        DestroyTemporalObjects(slotList);

        // A fresh recipe has User_created 0 until ResultadoReceta sets it.
        nuevaReceta = new Cocina_receta();
        itemBeingDragged = null;

        ingredientList = new List<GameObject>();
        ingredientSelectedList = new List<GameObject>();

        slotList = new List<GameObject>();

        slotsLineas = new List<SlotSiguiente>();

        // Clearing the name here still leaves the save button disabled, because DefaultUI turns it
        // off.
        nameInputField.text = string.Empty;

        DefaultUI();

        FillStoreOfFood();
        FillIngredientSelected();
        CheckPesos();
        DrawLines();

        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.ResetPanel();
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }

        data_filled = true;
    }

    /// <summary>
    /// Puts the screen back on the gastronomy panel with no stars and saving disabled, and resets
    /// the cached colors.
    /// </summary>
    private void DefaultUI()
    {
        estrellasConseguidas = 0;

        gastronomyBox.SetActive(true);
        ingredientBox.SetActive(false);
        resultadoBox.SetActive(false);

        // These six colors use alpha 1, which is almost transparent; SetIconAndColorGastronomy
        // raises alpha to 255 on the two images where opacity matters.
        carnivorosColor = new Color32(208, 69, 69, 1);
        VeggiesColor = new Color32(90, 198, 93, 1);
        PastaLoversColor = new Color32(233, 191, 47, 1);
        PassionCupcakesColor = new Color32(162, 110, 59, 1);
        HealthiesColor = new Color32(209, 106, 221, 1);
        CreativosColor = new Color32(54, 123, 195, 1);

        starActive = new Color32(255, 255, 255, 255);
        starDisabled = new Color32(0, 0, 0, 100);

        qualityCommonColor = new Color32(30, 255, 0, 255);
        qualityRareColor = new Color32(0, 112, 255, 255);
        qualityEpicColor = new Color32(163, 53, 238, 255);

        saveRecetaButton.interactable = false;

        // Enables the gastronomy boxes according to the courses unlocked.
        ActiveGastronomyBoxes();

        // The toggles are turned off while data_filled is still false, so anything these changes
        // trigger through GastronomiaSelection cannot jump ahead to the ingredient step.
        for (int i = 0; i < gastronomyToggles.Length; i++)
        {
            gastronomyToggles[i].isOn = false;
        }
    }

    /// <summary>
    /// Carnivoros and Veggies are always available; each other box depends on one course check
    /// against the current youtuber's id.
    /// </summary>
    private void ActiveGastronomyBoxes()
    {
        carnivorosBox.Active();
        veggiesBox.Active();

        if (Game.instance.GetEngine().courses.HasCourse(Courses.CourseType.Gastronomia_Pastalovers, Engine.Get().youtuber.GetID()))
        {
            pastaBox.Active();
        }
        else
        {
            pastaBox.DesActive();
        }

        if (Game.instance.GetEngine().courses.HasCourse(Courses.CourseType.Gastronomia_Healthies, Engine.Get().youtuber.GetID()))
        {
            healthBox.Active();
        }
        else
        {
            healthBox.DesActive();
        }

        if (Game.instance.GetEngine().courses.HasCourse(Courses.CourseType.Gastronomia_PasionCupcake, Engine.Get().youtuber.GetID()))
        {
            cupcakesBox.Active();
        }
        else
        {
            cupcakesBox.DesActive();
        }

        if (Game.instance.GetEngine().courses.HasCourse(Courses.CourseType.Gastronomia_Molecular, Engine.Get().youtuber.GetID()))
        {
            creativosBox.Active();
        }
        else
        {
            creativosBox.DesActive();
        }
    }

    /// <summary>
    /// Neighbour map for a 2x2 grid: slot 0 borders slots 1 and 2, slot 1 borders 3 and 0, slot 2
    /// borders 0 and 3, slot 3 borders 2 and 1. The second argument is a line only that slot uses
    /// (lineas 0, 3, 5, 7), and the next two are lines each shared with one neighbour: lineas[1]
    /// joins 0 and 1, lineas[2] joins 0 and 2, lineas[4] joins 1 and 3, lineas[6] joins 2 and 3.
    /// </summary>
    private void FillSlotsLineas()
    {
        // FillIngredientSelected always adds four boxes before calling this, so on that path all
        // four entries are added.
        if (ingredientSelectedList.Count > 1)
        {
            slotsLineas.Add(new SlotSiguiente(ingredientSelectedList[0], lineas[0], lineas[1], lineas[2], ingredientSelectedList[1], ingredientSelectedList[2]));
        }
        if (ingredientSelectedList.Count > 2)
        {
            slotsLineas.Add(new SlotSiguiente(ingredientSelectedList[1], lineas[3], lineas[4], lineas[1], ingredientSelectedList[3], ingredientSelectedList[0]));
        }
        if (ingredientSelectedList.Count > 3)
        {
            slotsLineas.Add(new SlotSiguiente(ingredientSelectedList[2], lineas[5], lineas[2], lineas[6], ingredientSelectedList[0], ingredientSelectedList[3]));
        }
        // This uses the same count test as the previous block, so the entries for slots 2 and 3
        // are added together.
        if (ingredientSelectedList.Count > 3)
        {
            slotsLineas.Add(new SlotSiguiente(ingredientSelectedList[3], lineas[7], lineas[6], lineas[4], ingredientSelectedList[2], ingredientSelectedList[1]));
        }
    }

    /// <summary>
    /// Creates one pantry item per HouseData.slotsDespensa only when slotList is empty, then hands
    /// the list to IngredienteDAO.initializeIngredientSlots and keeps the list it returns.
    /// </summary>
    private void FillStoreOfFood()
    {
        if (slotList == null || slotList.Count == 0)
        {
            slotList = new List<GameObject>();

            for (int i = 0; i < HouseData.slotsDespensa; i++)
            {
                GameObject newobj = Instantiate(ingredientItem.gameObject, Vector3.zero, Quaternion.identity);
                newobj.transform.SetParent(ingredientSetParent.transform, false);

                slotList.Add(newobj);
            }
        }

        // The list returned replaces slotList, so later code (CheckPesos, CheckIngredientsFull,
        // ResetIngredientsStep) works on whatever objects it contains.
        slotList = IngredienteDAO.initializeIngredientSlots(slotList, null);
    }

    /// <summary>
    /// Builds the four recipe slots, locks those above nivelTalento, places each slot's weight
    /// badge and name label, and then links the slots with FillSlotsLineas.
    /// </summary>
    private void FillIngredientSelected()
    {
        // The talent level is recalculated here because it sets both how many slots are unlocked
        // and the weight limit in CheckPesos.
        nivelTalento = 1;
        if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.IngredienteMas) == true)
        {
            nivelTalento = nivelTalento + 1;
        }
        if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.IngredienteMas2) == true)
        {
            nivelTalento = nivelTalento + 1;
        }

        for (int i = 0; i < 4; i++)
        {
            GameObject newobj = Instantiate(ingredientSelectedBox.gameObject, Vector3.zero, Quaternion.identity);
            newobj.transform.name = "Box_" + i;
            newobj.transform.SetParent(ingredientSelectedSetParent.transform, false);
            // The id must be set before init() runs, so the drop handler knows its slot position.
            newobj.transform.GetComponent<UISlotEndDragHandlerCrearReceta>().id = i;
            newobj.transform.GetComponent<UISlotEndDragHandlerCrearReceta>().init();

            newobj.GetComponent<Button>().enabled = true;

            ingredientSelectedList.Add(newobj);
            ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().Init();

            // Slots 0 to nivelTalento stay open. For example, with level 1, slots 0 and 1 are
            // usable and 2 and 3 are locked; with both talents (level 3), all four are open.
            if (i > nivelTalento)
            {
                // Turning off raycastTarget keeps the locked slot from receiving pointer events,
                // and slotBlock shows that it is locked.
                ingredientSelectedList[i].GetComponent<Image>().raycastTarget = false;
                ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().slotBlock.gameObject.SetActive(true);
            }
            else
            {
                ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().slotBlock.gameObject.SetActive(false);
            }

            //PESOS

            if (i == 0)
            {
                // Slots 0 and 2 form the left column (badge at x -64.7) and slots 1 and 3 the
                // right column (x 66); the top row (0 and 1) has its name above at y 70.2, and the
                // bottom row (2 and 3) has it below at y -63.9.
                ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().weightBox.transform.localPosition = new Vector3(-64.7f, 2.7921e-06f, 0f);
                ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().nameText.gameObject.transform.localPosition = new Vector3(0f, 70.2f, 0f);

            }
            else if (i == 1)
            {
                ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().weightBox.transform.localPosition = new Vector3(66f, 2.7921e-06f, 0f);
                ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().nameText.gameObject.transform.localPosition = new Vector3(0f, 70.2f, 0f);

            }
            else if (i == 2)
            {
                ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().weightBox.transform.localPosition = new Vector3(-64.7f, 2.7921e-06f, 0f);
                ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().nameText.gameObject.transform.localPosition = new Vector3(0f, -63.90001f, 0f);

            }
            else if (i == 3)
            {
                ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().weightBox.transform.localPosition = new Vector3(66f, 2.7921e-06f, 0f);
                ingredientSelectedList[i].GetComponent<UISelectedIngredientItem>().nameText.gameObject.transform.localPosition = new Vector3(0f, -63.90001f, 0f);

            }
        }
        // Must run after all four boxes exist, because FillSlotsLineas indexes
        // ingredientSelectedList up to 3.
        FillSlotsLineas();
    }

    /// <summary>
    /// Sums the Peso of each slotted ingredient against a limit of 4 + nivelTalento, then updates
    /// the pantry and the pips. For example, at level 2 the limit is 6; ingredients weighing 2 and
    /// 3 give peso_actual 5 and peso_libre 1, so any pantry item heavier than 1 is disabled and
    /// marked too heavy. Pips 0 to 5 are shown, and pips 0 to 4 are tinted. Returns false, leaving
    /// the pips unchanged, when the total exceeds the limit.
    /// </summary>
    public bool CheckPesos()
    {
        int peso_maximo = 5;

        int padding_peso = peso_maximo - 1;
        int peso_limite = padding_peso + nivelTalento;

        long peso_actual = 0;

        // ingredienteId is parsed with int.Parse, so a non-numeric id would throw here; empty ids
        // are skipped.
        foreach (GameObject box in ingredientSelectedList)
        {
            UISlotEndDragHandlerCrearReceta script_slot = box.GetComponent<UISlotEndDragHandlerCrearReceta>();

            if (script_slot.itemActual != null && !string.IsNullOrEmpty(script_slot.itemActual.GetComponent<UIDragHandlerCrearReceta>().ingredienteId))
            {
                peso_actual = peso_actual + IngredienteDAO.getById(int.Parse(script_slot.itemActual.GetComponent<UIDragHandlerCrearReceta>().ingredienteId)).Peso;

            }
        }
        //REST PESO MAXIMO, PESO ACTUAL DE INGREDIENTES METIDOS EN LOS SLOTS
        long peso_libre = peso_limite - peso_actual;

        //COMPROBACION PARA SABER SI EL INGREDIENTE ES TOO WEIGHT
        foreach (GameObject p in slotList)
        {
            // Every item is first reset to shown-weight and active, so an item disabled earlier
            // becomes usable again once enough weight is freed.
            UIStoreOfFoodItem item = p.GetComponent<UIStoreOfFoodItem>();
            if (item != null)
            {
                item.ShowWeight();
                item.setActive(true);

                if (item.ingredientData != null && item.ingredientData.Peso > peso_libre)
                {
                    item.setActive(false);
                    item.ShowTooWeight();
                }

                // An item with no stock left stays disabled, even if its weight would fit.
                if (item.amountSlot <= 0)
                {
                    item.setActive(false);
                }
            }
        }

        // Over the limit, the method returns before redrawing the pips.
        if (peso_actual > peso_limite)
        {
            return false;
        }

        int i = 0;

        foreach (Image peso in pesos)
        {
            if (i >= peso_limite)
            {
                peso.gameObject.SetActive(false);
            }
            else
            {
                peso.gameObject.SetActive(true);
            }

            if (i < peso_actual)
            {
                peso.color = weightColor;
            }
            else
            {
                peso.color = defaultColor;
            }
            i++;
        }

        return true;
    }

    /// <summary>
    /// Slot nivelTalento is the last unlocked one. Once it holds an item, every pantry button is
    /// disabled and the gamepad panel is reset; liberateblock turns the buttons back on.
    /// </summary>
    public void CheckIngredientsFull()
    {
        if (ingredientSelectedList[nivelTalento].GetComponent<UISlotEndDragHandlerCrearReceta>().tengoItem)
        {
            for (int i = 0; i < slotList.Count; i++)
            {
                slotList[i].gameObject.GetComponent<Button>().enabled = false;
            }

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

    public void liberateblock()
    {
        for (int i = 0; i < slotList.Count; i++)
        {
            slotList[i].gameObject.GetComponent<Button>().enabled = true;
        }
    }

    /// <summary>
    /// Fires each of the four slot buttons' click handlers as if the user had clicked them, so all
    /// four boxes must exist.
    /// </summary>
    public void ResetIngredientsStep()
    {
        ingredientSelectedList[0].GetComponent<Button>().onClick.Invoke();
        ingredientSelectedList[1].GetComponent<Button>().onClick.Invoke();
        ingredientSelectedList[2].GetComponent<Button>().onClick.Invoke();
        ingredientSelectedList[3].GetComponent<Button>().onClick.Invoke();

        // Only the first pantry button is checked, because CheckIngredientsFull disables them all
        // at once. If it is disabled, all are re-enabled and gamepad focus returns to the first
        // pantry item.
        if (slotList[0].GetComponent<Button>().enabled == false)
        {
            for (int i = 0; i < slotList.Count; i++)
            {
                slotList[i].gameObject.GetComponent<Button>().enabled = true;
            }

            if (GamepadGUIController.instance != null)
            {
                GamepadGUIController.instance.SetFirstItem(slotList[0].GetComponent<Button>());
            }
            else
            {
                Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
            }
        }
    }

    /// <summary>
    /// Moves from the gastronomy panel to the ingredient panel; slotList must be non-empty for the
    /// gamepad focus call.
    /// </summary>
    public void IngredientsStep()
    {
        gastronomyBox.SetActive(false);
        ingredientBox.SetActive(true);
        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.SetFirstItem(slotList[0].GetComponent<Button>());
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }

        SetIconAndColorGastronomy();

        // Marks the tutorial objective for choosing a gastronomy.
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.RecetaEligeGastronomia);
    }

    /// <summary>
    /// Goes to the result panel only when at least two slots are filled and no stored recipe
    /// matches the candidate. An alert is shown only if no other popup is already open.
    /// </summary>
    public void ResultStep()
    {
        if (!CheckMinimoIngredientes())
        {
            //mensaje
            if (!UIController.instance.IsTherePopupVisible())
            {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cook_create_recipe_ingredient_minimum_text"), null);
            }
            return;
        }
        // GenerarReceta also runs ResultadoReceta, so this check alone refreshes the rating, the
        // ingredients to consume and the result ingredient rows.
        if (CocinaLibraryDAO.CheckExistReceta(GenerarReceta()))
        {
            //mensaje
            if (!UIController.instance.IsTherePopupVisible())
            {
                UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cook_create_recipe_exist_text"), null);
            }
            return;
        }
        ingredientBox.gameObject.SetActive(false);
        resultadoBox.SetActive(true);
        // FillResultData generates the recipe again and keeps that one as nuevaReceta.
        FillResultData();

        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.RecetaEligeIngredientes);
    }

    /// <summary>
    /// A user-created recipe cannot be saved without a name and also completes its tutorial
    /// objective; a recipe loaded by FillResultColabData has User_created 0 and skips both.
    /// </summary>
    public void RecetaSave()
    {
        if (nuevaReceta.User_created == 1)
        {
            if (string.IsNullOrEmpty(nameInputField.text))
            {
                return;
            }

            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.RecetaGuardaNueva);
        }

        SaveReceta();
    }

    /// <summary>
    /// Picks the icon and color of the selected gastronomy. If gastronomia_select matches none of
    /// the six values, the images keep what they had before.
    /// </summary>
    private void SetIconAndColorGastronomy()
    {
        if (gastronomia_select == (int)CocinaLibraryDAO.Gastronomia.Carnivoros)
        {
            gastronomyIcon.sprite = iconosGastronomias[0];
            gastronomyIconimage.sprite = iconosGastronomias[0];
            gastronomyColorImage.color = carnivorosColor;
            gastronomyImage.color = carnivorosColor;
        }
        else if (gastronomia_select == (int)CocinaLibraryDAO.Gastronomia.Veggies)
        {
            gastronomyIcon.sprite = iconosGastronomias[1];
            gastronomyImage.color = VeggiesColor;
            gastronomyIconimage.sprite = iconosGastronomias[1];
            gastronomyColorImage.color = VeggiesColor;
        }
        else if (gastronomia_select == (int)CocinaLibraryDAO.Gastronomia.Pastalovers)
        {
            gastronomyIcon.sprite = iconosGastronomias[2];
            gastronomyImage.color = PastaLoversColor;
            gastronomyIconimage.sprite = iconosGastronomias[2];
            gastronomyColorImage.color = PastaLoversColor;
        }
        else if (gastronomia_select == (int)CocinaLibraryDAO.Gastronomia.PasionCupcake)
        {
            gastronomyIcon.sprite = iconosGastronomias[3];
            gastronomyImage.color = PassionCupcakesColor;
            gastronomyIconimage.sprite = iconosGastronomias[3];
            gastronomyColorImage.color = PassionCupcakesColor;
        }
        else if (gastronomia_select == (int)CocinaLibraryDAO.Gastronomia.Healthies)
        {
            gastronomyIcon.sprite = iconosGastronomias[4];
            gastronomyImage.color = HealthiesColor;
            gastronomyIconimage.sprite = iconosGastronomias[4];
            gastronomyColorImage.color = HealthiesColor;
        }
        else if (gastronomia_select == (int)CocinaLibraryDAO.Gastronomia.Creativos)
        {
            gastronomyIcon.sprite = iconosGastronomias[5];
            gastronomyImage.color = CreativosColor;
            gastronomyIconimage.sprite = iconosGastronomias[5];
            gastronomyColorImage.color = CreativosColor;
        }

        // The gastronomy colors carry alpha 1, so alpha is raised to 255 here on the two tinted
        // images.
        Color32 color_ = gastronomyImage.color;

        color_.a = 255;

        gastronomyImage.color = color_;
        gastronomyColorImage.color = color_;
    }

    /// <summary>
    /// First resets every link line, then colors the lines of each filled slot. Its own line gets
    /// the gastronomy fit of its ingredient, and each shared line gets the pair fit with a filled
    /// neighbour. When both ends of a shared line are filled, the line is written twice, with the
    /// arguments in opposite order, and the slot later in slotsLineas sets its final color.
    /// </summary>
    public void DrawLines()
    {
        // Resetting first matters: a line whose slots are now empty would otherwise keep its old
        // color.
        for (int i = 0; i < slotsLineas.Count; i++)
        {
            slotsLineas[i].linea_1.transform.GetComponent<Image>().color = lineaDefaultColor;
            slotsLineas[i].linea_2.transform.GetComponent<Image>().color = lineaDefaultColor;
            slotsLineas[i].linea_3.transform.GetComponent<Image>().color = lineaDefaultColor;
        }

        for (int i = 0; i < slotsLineas.Count; i++)
        {
            UISlotEndDragHandlerCrearReceta adyacente1_script = slotsLineas[i].adyacente1.GetComponent<UISlotEndDragHandlerCrearReceta>();
            UISlotEndDragHandlerCrearReceta adyacente2_script = slotsLineas[i].adyacente2.GetComponent<UISlotEndDragHandlerCrearReceta>();
            UISlotEndDragHandlerCrearReceta slot_ = slotsLineas[i].miSlot.GetComponent<UISlotEndDragHandlerCrearReceta>();

            // An empty slot colors nothing, but a filled neighbour can still color the line they
            // share.
            if (slot_.itemActual != null)
            {
                DAO.Cocina_ingrediente_data ingrediente1 = IngredienteDAO.getById(int.Parse(slot_.itemActual.GetComponent<UIDragHandlerCrearReceta>().ingredienteId));
                AdecuationResult menin = CocinaLibraryDAO.GetGastronomiaIngredientAdecuation(ingrediente1.Id, gastronomia_select);

                slotsLineas[i].linea_1.transform.GetComponent<Image>().color = menin.colr;
                if (adyacente1_script.itemActual != null)
                {
                    DAO.Cocina_ingrediente_data ingrediente2 = IngredienteDAO.getById(int.Parse(adyacente1_script.itemActual.GetComponent<UIDragHandlerCrearReceta>().ingredienteId));
                    AdecuationResult menina = CocinaLibraryDAO.GetIngredientsAdecuation(ingrediente2.Id, ingrediente1.Id);

                    slotsLineas[i].linea_2.transform.GetComponent<Image>().color = menina.colr;
                }
                if (adyacente2_script.itemActual != null)
                {
                    DAO.Cocina_ingrediente_data ingrediente3 = IngredienteDAO.getById(int.Parse(adyacente2_script.itemActual.GetComponent<UIDragHandlerCrearReceta>().ingredienteId));
                    AdecuationResult menina = CocinaLibraryDAO.GetIngredientsAdecuation(ingrediente3.Id, ingrediente1.Id);

                    slotsLineas[i].linea_3.transform.GetComponent<Image>().color = menina.colr;
                }
            }
        }
    }

    /// <summary>
    /// Maps each gastronomy to its locale key; any other value gives an empty key.
    /// </summary>
    private string getGastronomyText(CocinaLibraryDAO.Gastronomia gastronomia_select)
    {
        switch (gastronomia_select)
        {
            case CocinaLibraryDAO.Gastronomia.Carnivoros:
                return "cook_genre_01";
            case CocinaLibraryDAO.Gastronomia.Creativos:
                return "cook_genre_02";
            case CocinaLibraryDAO.Gastronomia.Healthies:
                return "cook_genre_03";
            case CocinaLibraryDAO.Gastronomia.PasionCupcake:
                return "cook_genre_04";
            case CocinaLibraryDAO.Gastronomia.Pastalovers:
                return "cook_genre_05";
            case CocinaLibraryDAO.Gastronomia.Veggies:
                return "cook_genre_06";
        }
        return string.Empty;
    }

    /// <summary>
    /// Fills the result panel for a user-made recipe: generates it again (which sets
    /// estrellasConseguidas), turns that rating into a star count with getNumStarsRating, animates
    /// the stars, and moves gamepad focus to the name field.
    /// </summary>
    private void FillResultData()
    {
        gastronomyText.text = LocaleManager.getLiteral(getGastronomyText((CocinaLibraryDAO.Gastronomia)(int)gastronomia_select));

        recetaImage.gameObject.SetActive(true);
        nameInputField.gameObject.SetActive(true);

        // This replaces nuevaReceta with a new object whose User_created is 1, set in
        // ResultadoReceta.
        nuevaReceta = GenerarReceta();

        int num_stars = CocinaLibraryDAO.getNumStarsRating(estrellasConseguidas);

        StartCoroutine(AnimStars(num_stars));

        // During the tutorial the recipe cannot be discarded.
        if (Engine.Get().tutorial.istutorialActive)
        {
            discardRecetaButton.interactable = false;
        }
        else
        {
            discardRecetaButton.interactable = true;
        }

        if (GamepadGUIController.instance != null)
        {
            GamepadGUIController.instance.SetFirstItem(nameInputField);
        }
        else
        {
            Debug.LogError("GamepadGUIController NULL! en " + gameObject.name);
        }
    }

    /// <summary>
    /// Fills the name field with a name that CocinaLibraryDAO produces for the current recipe.
    /// </summary>
    public void ButtonNewRandomName()
    {
        nameInputField.text = CocinaLibraryDAO.GetRandomName(nuevaReceta, null);
    }

    /// <summary>
    /// Shows the result panel for a recipe passed in rather than built from the slots. The image
    /// and the name field are hidden, the stars come straight from its Valoracion, and the
    /// ingredient rows are hidden.
    /// </summary>
    public void FillResultColabData(Cocina_receta receta)
    {
        gastronomyBox.SetActive(false);
        ingredientBox.gameObject.SetActive(false);
        resultadoBox.SetActive(true);

        recetaImage.gameObject.SetActive(false);
        nameInputField.gameObject.SetActive(false);

        nuevaReceta.User_created = 0;
        // From here on, nuevaReceta is the passed-in object, so SaveReceta takes the path chosen
        // by that object's own User_created.
        nuevaReceta = receta;

        gastronomyText.text = LocaleManager.getLiteral(getGastronomyText((CocinaLibraryDAO.Gastronomia)(int)nuevaReceta.Id_gastronomia));

        StartCoroutine(AnimStars((int)nuevaReceta.Valoracion));

        discardRecetaButton.interactable = true;
        saveRecetaButton.interactable = true;

        CaratulaGenerator.Instance.GetCaratulaForReceta(nuevaReceta, null, (Texture tex, object data) => {
            Sprite sprite = Sprite.Create((Texture2D)tex, new Rect(0f, 0f, tex.width, tex.height - 28), new Vector2(0, 0), 128.0f);
        }, false);

        Debug.Log("IDGASTRONOMIA = " + receta.Id_gastronomia);
        // Copied so that SetIconAndColorGastronomy below shows this recipe's gastronomy.
        gastronomia_select = receta.Id_gastronomia;

        SetIconAndColorGastronomy();

        for (int i = 0; i < resultadoRecetaIngredientes.Length; i++)
        {
            resultadoRecetaIngredientes[i].SetActive(false);
            resultadoRecetaIngredientesNames[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Counts filled slots and returns true as soon as two are found.
    /// </summary>
    private bool CheckMinimoIngredientes()
    {
        int num_ingredientes_selected = 0;

        foreach (GameObject box in ingredientSelectedList)
        {
            UISlotEndDragHandlerCrearReceta script_slot = box.GetComponent<UISlotEndDragHandlerCrearReceta>();

            if (script_slot.itemActual != null && !string.IsNullOrEmpty(script_slot.itemActual.GetComponent<UIDragHandlerCrearReceta>().ingredienteId))
            {
                num_ingredientes_selected++;

                if (num_ingredientes_selected >= 2)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true if any filled slot already holds this ingredient id, compared as strings.
    /// </summary>
    public bool CheckMismoIngrediente(string ingredienteId)
    {
        foreach (GameObject box in ingredientSelectedList)
        {
            UISlotEndDragHandlerCrearReceta script_slot = box.GetComponent<UISlotEndDragHandlerCrearReceta>();
            if (script_slot.itemActual != null)
            {
                if (script_slot.itemActual.GetComponent<UIDragHandlerCrearReceta>().ingredienteId == ingredienteId)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Builds a candidate recipe from the slots. Each slot keeps its position, and an empty slot
    /// becomes -1; for example, slots holding 7, nothing, 12, nothing give ingredient ids 7, -1,
    /// 12, -1. Returns null with fewer than two ingredients; otherwise it scores the recipe through
    /// ResultadoReceta before returning it.
    /// </summary>
    private DAO.Cocina_receta GenerarReceta()
    {
        // This also updates the result panel's gastronomy label as a side effect.
        gastronomyText.text = LocaleManager.getLiteral(getGastronomyText((CocinaLibraryDAO.Gastronomia)(int)gastronomia_select));

        int num_ingredientes = 0;
        List<int> list_ingrdientes = new List<int>();
        foreach (GameObject box in ingredientSelectedList)
        {
            UISlotEndDragHandlerCrearReceta script_slot = box.GetComponent<UISlotEndDragHandlerCrearReceta>();
            if (script_slot.itemActual != null && !string.IsNullOrEmpty(script_slot.itemActual.GetComponent<UIDragHandlerCrearReceta>().ingredienteId))
            {
                list_ingrdientes.Add(int.Parse(script_slot.itemActual.GetComponent<UIDragHandlerCrearReceta>().ingredienteId));
                num_ingredientes++;
            }
            else
            {
                list_ingrdientes.Add(-1);
            }
        }

        if (num_ingredientes < 2)
        {
            Debug.LogError("GenerarReceta Minimo 2 ingredientes");
            return null;
        }

        // Pads to four entries only when there are fewer than four boxes, so Id_ingrediente4 can
        // always be read.
        if (list_ingrdientes.Count < 4)
        {
            for (int j = list_ingrdientes.Count; j < 4; j++)
            {
                list_ingrdientes.Add(-1);
            }
        }

        DAO.Cocina_receta nuevaReceta = new DAO.Cocina_receta();

        // This placeholder name is cleared by ResultadoReceta before the method returns.
        nuevaReceta.Name = "Check";
        nuevaReceta.Id_gastronomia = gastronomia_select;

        nuevaReceta.Id_ingrediente1 = list_ingrdientes[0];
        nuevaReceta.Id_ingrediente2 = list_ingrdientes[1];
        nuevaReceta.Id_ingrediente3 = list_ingrdientes[2];
        nuevaReceta.Id_ingrediente4 = list_ingrdientes[3];

        ResultadoReceta(nuevaReceta);

        return nuevaReceta;
    }

    /// <summary>
    /// Lights each earned star after its own 0.5 s wait, then dims the rest immediately. For
    /// example, with five images and ratingStar 3, stars 0, 1 and 2 light up at 0.5, 1.0 and 1.5 s,
    /// and 3 and 4 are dimmed at 1.5 s.
    /// </summary>
    IEnumerator AnimStars(int ratingStar)
    {
        for (int i = 0; i < rateReceta.Length; i++)
        {
            if (i < ratingStar)
            {
                yield return new WaitForSeconds(0.5f);

                rateReceta[i].gameObject.GetComponent<Animator>().SetTrigger("Active");
                rateReceta[i].color = starActive;
            }
            else
            {
                rateReceta[i].color = starDisabled;
            }
        }
    }

    /// <summary>
    /// Stores the chosen gastronomy and moves on to the ingredient step, but only once FillData has
    /// finished.
    /// </summary>
    public void GastronomiaSelection(int selection)
    {
        gastronomia_select = selection;
        if (data_filled)
        {
            IngredientsStep();
        }
    }

    /// <summary>
    /// Scores the recipe and prepares the result rows. It collects the ingredient data of every id
    /// that is not -1 into ingredientesParaRestar, lets CalcularResultadoReceta set Valoracion, and
    /// captures that value in estrellasConseguidas. It then marks the recipe as user-created,
    /// applies any special image (which can replace Valoracion), requests the cover sprite, and
    /// lists the ingredients heaviest first.
    /// </summary>
    private int ResultadoReceta(Cocina_receta receta)
    {
        ingredientesParaRestar.Clear();
        List<DAO.Cocina_ingrediente_data> ingredientList = new List<DAO.Cocina_ingrediente_data>();
        if (receta.Id_ingrediente1 != -1)
        {
            ingredientList.Add(IngredienteDAO.getById((int)receta.Id_ingrediente1));
        }
        if (receta.Id_ingrediente2 != -1)
        {
            ingredientList.Add(IngredienteDAO.getById((int)receta.Id_ingrediente2));
        }
        if (receta.Id_ingrediente3 != -1)
        {
            ingredientList.Add(IngredienteDAO.getById((int)receta.Id_ingrediente3));
        }
        if (receta.Id_ingrediente4 != -1)
        {
            ingredientList.Add(IngredienteDAO.getById((int)receta.Id_ingrediente4));
        }

        // The field now refers to this same list, so the sort below also reorders it; SaveReceta
        // consumes one unit of each entry, so the order does not affect it.
        ingredientesParaRestar = ingredientList;

        CocinaLibraryDAO.CalcularResultadoReceta(receta);
        // This is read before the special image can change Valoracion; SaveReceta later writes
        // this value back into the recipe.
        estrellasConseguidas = (int)receta.Valoracion;
        receta.Name = string.Empty;
        receta.User_created = 1;
        var img = CocinaLibraryDAO.GetSpecialRecetaImage(receta);
        if (img != null)
        {
            receta.Special_image_id = img.Id;
            receta.Valoracion = img.Valoracion;
        }

        // The cover arrives through a callback; the sprite is cut 28 pixels shorter than the
        // texture, and it is placed on recetaImage.
        CaratulaGenerator.Instance.GetCaratulaForReceta(receta, null, (Texture tex, object data) => {
            Sprite sprite = Sprite.Create((Texture2D)tex, new Rect(0f, 0f, tex.width, tex.height - 28), new Vector2(0, 0), 128.0f);
            if (sprite != null)
            {
                recetaImage.sprite = sprite;
            }
        }, false);

        // Sorts by descending Peso; for example, weights 1, 3 and 2 are listed as 3, 2, 1.
        ingredientList.Sort((DAO.Cocina_ingrediente_data i1, DAO.Cocina_ingrediente_data i2) => { return -i1.Peso.CompareTo(i2.Peso); });

        for (int i = 0; i < resultadoRecetaIngredientes.Length; i++)
        {
            resultadoRecetaIngredientes[i].SetActive(false);
            resultadoRecetaIngredientesNames[i].gameObject.SetActive(false);
        }

        // User_created was set to 1 a few lines above, so the rows are always filled here, up to
        // the number of row objects.
        if (receta.User_created == 1)
        {
            for (int i = 0; i < resultadoRecetaIngredientes.Length; i++)
            {
                if (i < ingredientList.Count)
                {
                    resultadoRecetaIngredientes[i].SetActive(true);
                    resultadoRecetaIngredientesNames[i].gameObject.SetActive(true);
                    resultadoRecetaIngredientesNames[i].text = IngredienteDAO.GetIngredientName(ingredientList[i].Id);
                    resultadoRecetaIngredientesNames[i].color = IngredienteDAO.getIngredientQualityColor(ingredientList[i].Id);
                    resultadoRecetaIngredientesIcons[i].sprite = IngredienteDAO.getIngredientIcon(ingredientList[i].Id);
                }
            }
        }
        return estrellasConseguidas;
    }

    /// <summary>
    /// Maps a quality code to a color: 2 is epic, 1 is rare, and any other value is common.
    /// </summary>
    private Color32 ShowQuality(int ingredientQuality)
    {
        Color32 color;

        if (ingredientQuality == 2)
        {
            color = qualityEpicColor;
        }
        else if (ingredientQuality == 1)
        {
            color = qualityRareColor;
        }
        else
        {
            color = qualityCommonColor;
        }

        return color;
    }

    /// <summary>
    /// A user-created recipe consumes one unit of each ingredient used, takes its name from the
    /// input field and its rating from estrellasConseguidas, and is created through
    /// CocinaLibraryDAO. Any other recipe is saved directly, together with an owned record marked
    /// as purchased. Either way the screen closes, the shelves are refreshed, and a rating of 5 or
    /// more unlocks the recipe achievement.
    /// </summary>
    private void SaveReceta()
    {
        if (nuevaReceta.User_created == 1)
        {
            foreach(var i in ingredientesParaRestar)
            {
                if (i != null)
                {
                    IngredienteDAO.RemoveOwnedIngredientAmount((int)i.Id, 1);
                }
            }
            // The list is cleared so the same ingredients cannot be consumed again before
            // ResultadoReceta refills it.
            ingredientesParaRestar.Clear();

            nuevaReceta.Name = nameInputField.text;
            nuevaReceta.Valoracion = estrellasConseguidas;
            CocinaLibraryDAO.CreateRecetaFromData(nuevaReceta);
        }
        else
        {
            nuevaReceta.Save();

            // The owned record points at nuevaReceta.Id, which is read after Save() has run.
            DAO.Cocina_receta_owned rec_owned = new DAO.Cocina_receta_owned();
            rec_owned.Id_receta = nuevaReceta.Id;
            rec_owned.Purchase_state = (long)StoreDAO.PuchaseState.Purchased;
            rec_owned.Save();
        }

        Out();

        if (Engine.Get().gamesShelf != null)
        {
            Engine.Get().gamesShelf.InitShelves();
        }

        // This reads the rating after saving: for user-created recipes it is estrellasConseguidas,
        // and for the others it is the recipe's own Valoracion.
        if (nuevaReceta.Valoracion >= 5)
        {
            Logros.Unlock(Logros.LogroID.ACH_RECIPE);
        }
    }


    /// <summary>
    /// Cancel handler. It does nothing when GamepadGUIController.InItem reports true for this
    /// screen's object, or while the tutorial is active. Otherwise it closes the screen, and if the
    /// ingredient panel was showing, asks UIController to open the CrearReceta screen again instead
    /// of just closing.
    /// </summary>
    public void onClickClose()
    {
        if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(this.gameObject)) 
        {
            return;
        }
        if (Engine.Get().tutorial.istutorialActive == false)
        {
            Out();

            // activeSelf is still readable after Out(), so it reports the step that was showing
            // when cancel was pressed.
            if (ingredientBox.activeSelf)
            {
                UIController.instance.ShowScreen(UIController.EPopup.CrearReceta, null);
            }
        }
    }

    /// <summary>
    /// The screen is rebuilt on every entry; the input handlers are subscribed only after FillData
    /// and the callback have run.
    /// </summary>
    public override void In(delegate_InFinished callback = null)
    {
        base.In();

        //FILL DATA;
        FillData();

        if (callback != null)
        {
            callback();
        }

        InputEventManager.OnCancel += onClickClose;
        InputEventManager.OnAlt1 += OnAlt1;
    }

    /// <summary>
    /// The callback is skipped while the game is loading; the input handlers are always removed.
    /// </summary>
    public override void Out(delegate_OutFinished callback = null)
    {
        base.Out();

        if (!Game.instance.loading)
        {
            if (callback != null)
            {
                callback();
            }
        }

        InputEventManager.OnCancel -= onClickClose;
        InputEventManager.OnAlt1 -= OnAlt1;
    }

    /// <summary>
    /// Alt1 does nothing on the gastronomy panel. On the ingredient panel it runs
    /// ResetIngredientsStep, and on the result panel it draws a random name, but only while PADBox
    /// is showing.
    /// </summary>
    private void OnAlt1()
    {
        if (gastronomyBox.activeSelf)
        {
            return;
        }
        if (ingredientBox.activeSelf)
        {
            ResetIngredientsStep();
        }
        if (resultadoBox.activeSelf && PADBox.activeSelf)
        {
            ButtonNewRandomName();
        }
    }
}
