/*
 * Drives a two-step screen for setting up a cooking challenge and saving it as a calendar event.
 * Step 1 takes a restaurant, a date offset, up to three dishes and an optional water choice. The
 * date determines the day's topic, topic and dishes give a patience score, and patience, water and
 * the restaurant's limits give the difficulty. Step 2 assigns a collaborator to each dish slot,
 * and creating the challenge either saves a new event through DesafioDAO or updates an existing
 * one. For an existing one, setPredefinedDesafio must be called before In, and Out clears it
 * again.
 */
using DAO;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static UIDesafioCocina;
using static UIDesafioCocinaColab;
using Event = DAO.Event;

public class UIDesafioCocina : UIGenericScreen

{
    /// <summary>
    /// Per-restaurant tables indexed by restaurantSelected or the left-panel index (0 to 2).
    /// </summary>
    public static int[] restautantPlayers = { 1,2,3 };
    public static int[] restaurantComensales = { 15,15,20} ;
    /// <summary>
    /// Day offsets added to the current day. Dropdown option k maps to entry k-1, because option 0
    /// is the "none" entry.
    /// </summary>
    public static int[] restaurantDatesInDays = { 5,6,7,8,9};
    /// <summary>
    /// Pairs of {Media threshold, Alta threshold}. In checkDifficulty, a difference above the first
    /// value gives Media and above the second gives Alta. With {0, 9999}, a difference of 1 is
    /// Media and Alta needs more than 9999.
    /// </summary>
    public static int[] restaurant1DiffLimit = { 0, 9999};
    public static int[] restaurant2DiffLimit = { -10, 10};
    public static int[] restaurant3DiffLimit = { -9999, 0};
    public static Color32 lowDifficultyColor = new Color32(0, 149, 53, 255);
    public static Color32 midDifficultyColor = new Color32(248, 105, 41, 255);
    public static Color32 highDifficultyColor = new Color32(249, 61, 35, 255);
    /// <summary>
    /// Integer division makes patienceRank/6 equal 5, so the patience icon thresholds are -5 and
    /// +5.
    /// </summary>
    public static int patienceRank = 30;
    /// <summary>
    /// Added to the difficulty difference when water is selected (aguaSelected == 0), which pushes
    /// the result toward harder.
    /// </summary>
    public static int aguaPatienceModifier = 5;
    public enum Dificultad { Baja, Media, Alta };

    public enum Platos{ Hamburguesa=0, Entrecot, Pollo, Pescado, Patatas, RollitoVerduras, Macarrones, Espaguetis, Aire, Gelatina, Pastel, Muffin,};

    /// <summary>
    /// The day's topic is desafioDay modulo the number of values here (5), so topics repeat every
    /// five days.
    /// </summary>
    public enum TemasDelDia{ DiaDelVegano, DiaDelCarnivoro, ALaItaliana, SweetParty, MolecularGourmet };

    [Header("General")]
    public GameObject boxStep1;
    public GameObject boxStep2;
    public Button nextButton;
    public Button createButton;

    [Header("Restaurantes")]
    public Dropdown dateDropdown;

    [Header("Topic")]
    public Text topicText;
    public Image topicIcon;

    [Header("PlatosDelDia")]
    public Sprite[] platosSprites;

    public Animator[] AnimPlatosBoxes;
    public Button[] platosButtonSelect;
    public Image[] platosBlockImage;
    public GameObject[] platosUnselected;
    public GameObject[] platosActive;

    public GameObject[] Box1platosSelects;
    public GameObject[] Box2platosSelects;
    public GameObject[] Box3platosSelects;

    public Image[] BoxesPlatosIconSelected;
    public Text[] BoxesPlatosNameSelected;
    /// <summary>
    /// One entry per dish slot. -1 marks an empty slot, and onPlatoSelected keeps any dish from
    /// appearing in two slots.
    /// </summary>
    private int[] platosSelected = { -1,-1,-1};

    [Header("Agua")]
    public Button AguaButtonSelect;
    public Image[] AguaImageSelects;
    public Image aguaIconSelected;
    public Text aguaTextSelected;
    public Animator AnimAguaBox;
    public Sprite[] AguaSprites;
    public GameObject aguaUnselected;
    public GameObject aguaActive;

    [Header("Patience")]
    public Text patienceText;
    public Image patienceIcon;
    public Text difficultyResultText;

    [Header("GrabarDesafio")]
    public Text recDesafioText;
    public GameObject recHover;
    public Toggle recDesafioToggle;

    private Cocina_desafio_data predefinedDesafio;

    public Text titleRestaurant;
    public Text playersRestaurant;
    public Text comensalesRestaurant;
    public Text priceRestaurant;
    public Sprite[] ImageRestaurantSprite;
    public Image ImageRestaurant;

    public GameObject[] BoxesPlatos;

    public GameObject[] difficultyStars;

    [Header("Step2")]
    public UIDesafioCocinaColab[] colabBoxes;


    /// <summary>
    /// Static lazy cache shared by every instance. It is built and filled by GetAll on first access
    /// only, then reused.
    /// </summary>
    private static Cocina_minijuego_tema_alimentos _temaAlimentos;
    public static Cocina_minijuego_tema_alimentos TemaAlimentos
    {
        get
        {
            if (_temaAlimentos == null)
            {
                _temaAlimentos = new Cocina_minijuego_tema_alimentos();
                _temaAlimentos.GetAll();
            }

            return _temaAlimentos;
        }
    }

    /// <summary>
    /// Set by fillSavedInfo when a stored collaborator no longer qualifies.
    /// </summary>
    private bool toClear;
    private List<YoutuberController> collaboratorsList;

    private TemasDelDia topicSelected;
    private int restaurantSelected;
    private int currentBox;
    private int aguaSelected;

    private int desafioDay;
    private int desafioPatience;
    private Dificultad desafioDificultad;

    /// <summary>
    /// Collaborator per dish slot. collabSelected keeps any youtuber ID from appearing in more than
    /// one slot.
    /// </summary>
    private YoutuberController[] collaboratorsSelected = new YoutuberController[3];

    /// <summary>
    /// The three ids are consecutive, so Restaurante1_Id + restaurantSelected yields 29, 30 or 31
    /// for restaurants 0 to 2.
    /// </summary>
    private const long Restaurante1_Id = 29;
    private const long Restaurante2_Id = 30;
    private const long Restaurante3_Id = 31;


    /// <summary>
    /// Removes the same three handlers that In adds, so a hidden screen no longer reacts to cancel
    /// or tab input.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();
        InputEventManager.OnCancel -= ButtonClose;
        InputEventManager.OnTabRight -= RBClick;
        InputEventManager.OnTabLeft -= LBClick;
    }
    protected override void FillData()
    {
        // Nothing is initialised while the game is loading.
        if (Game.instance.loading) return;
        // Cargamos los datos necesarios.
        InitializeData();
    }
    /// <summary>
    /// Cancel closes one layer at a time: open dish pickers first, then, in step 2, open
    /// collaborator lists, then a return to step 1. Only in step 1 does it close the screen, and
    /// not while the gamepad is inside an item or a tutorial is running.
    /// </summary>
    public void ButtonClose()
    {
        if (BoxesPlatos[0].activeSelf || BoxesPlatos[1].activeSelf || BoxesPlatos[2].activeSelf )
        {
            BoxesPlatos[0].SetActive(false);
            BoxesPlatos[1].SetActive(false);
            BoxesPlatos[2].SetActive(false);
        }
        else if (boxStep2.activeSelf)
        {
            if (colabBoxes[0].CollabListGO.activeSelf || colabBoxes[1].CollabListGO.activeSelf || colabBoxes[2].CollabListGO.activeSelf) 
            {
                colabBoxes[0].onCloseSelectColab();
                colabBoxes[1].onCloseSelectColab();
                colabBoxes[2].onCloseSelectColab();
            }
            else {
                onClickBack();
            }

            // Runs after either step-2 branch so gamepad navigation matches the panels now
            // visible.
            GamepadGUIController.instance.ResetPanel();
        }
        else{
            if (GamepadGUIController.instance != null && GamepadGUIController.instance.InItem(gameObject)) return;

            if (Engine.Get().tutorial.istutorialActive)
                return;

            Out();
        }
    }
    /// <summary>
    /// base.In is called without the callback; the callback runs right after FillData instead.
    /// Input handlers are then subscribed and later removed in OnDisable.
    /// </summary>
    public override void In(UIGenericScreen.delegate_InFinished callback = null)
    {
        base.In();
        FillData();
        
        if (callback != null)
            callback();
        InputEventManager.OnCancel += ButtonClose;
        InputEventManager.OnTabRight += RBClick;
        InputEventManager.OnTabLeft += LBClick;
    }
    /// <summary>
    /// Left-panel restaurant index browsed with the shoulder buttons, always kept within 0 to 2.
    /// </summary>
    private int index;

    /// <summary>
    /// Steps forward and wraps 2 to 0, e.g. 0→1→2→0.
    /// </summary>
    public void RBClick() {
        if (index < 2) {
            index++;
            loadLeftside(index);
        }

        else
        {
            if (index == 2) index = 0;
            loadLeftside(index);
        }

    }
    /// <summary>
    /// Steps backward and wraps 0 to 2, e.g. 0→2→1→0.
    /// </summary>
    public void LBClick() {

        if (index > 0)
        {
            index--;
            loadLeftside(index);
        }
            
        else
        {
            if (index == 0) index = 2;
            loadLeftside(index);
        }
    }

    /// <summary>
    /// Updates the info panel only while step 1 is visible. The index still changes during step 2,
    /// but nothing is redrawn then.
    /// </summary>
    private void loadLeftside(int i) {
        if (boxStep1.activeSelf)
        {
            titleRestaurant.text = LocaleManager.getLiteral("cook_minigame_restaurant_" + i);
            playersRestaurant.text = LocaleManager.formatNumber(restautantPlayers[i].ToString());
            comensalesRestaurant.text = LocaleManager.formatNumber(restaurantComensales[i].ToString());
            priceRestaurant.text = LocaleManager.formatMoneyShort(DesafioDAO.calculateDesafioSalaPrice(i), 0).ToString()  ;
            ImageRestaurant.sprite = ImageRestaurantSprite[i];
        }
    }
    public override void Out(UIGenericScreen.delegate_OutFinished callback = null)
    {
        base.Out();
        predefinedDesafio = null;
        if (callback != null)
            callback();
    }

    private void InitializeData()
    {
        collaboratorsList = Engine.Get().collaborators.Get();

        // During these narrative step ranges the collaborator list is reduced to the player's own
        // youtuber.
        if (Engine.Get().narrativa.IsPasoCompleted(32) && !Engine.Get().narrativa.IsPasoCompleted(33))
        {
            collaboratorsList = new List<YoutuberController>() { Engine.Get().youtuber };
        }

        if (Engine.Get().narrativa.IsPasoCompleted(35) && !Engine.Get().narrativa.IsPasoCompleted(36))
        {
            collaboratorsList = new List<YoutuberController>() { Engine.Get().youtuber };
        }

        // Order matters here. DefaultSettings clears the dropdown to just "none",
        // FillRestauranteData appends the date options, and only then can fillPredefinedInfo
        // select option 1.
        DefaultSettings();
        FillRestauranteData();
        if (predefinedDesafio != null) fillPredefinedInfo();

        loadLeftside(0);

    }


    private void DefaultSettings()
    {
        boxStep1.SetActive(true);
        boxStep2.SetActive(false);

        recDesafioToggle.isOn = false;
        nextButton.interactable = false;
        createButton.interactable = false;

        dateDropdown.value = 0;
        dateDropdown.options.Clear();
        dateDropdown.captionText.text = LocaleManager.getLiteral("_elige_fecha");
        dateDropdown.options.Add(new Dropdown.OptionData() { text = LocaleManager.getLiteral("none") });
        // Resets the restaurant to index 0, refreshing the recording price text and the difficulty
        // display.
        onRestaurantSelected(0);

        //first selected
        platosButtonSelect[0].interactable = true;
        platosUnselected[0].SetActive(true);
        platosBlockImage[0].gameObject.SetActive(false);
        for (int i = 0; i < platosButtonSelect.Length; i++)
        {
            platosButtonSelect[i].interactable = true;
            platosActive[i].SetActive(false);
            platosUnselected[i].SetActive(true);
            platosBlockImage[i].gameObject.SetActive(false);
        }
        dateDropdown.interactable = true;
        recDesafioToggle.interactable = true;
        aguaUnselected.SetActive(true);
        aguaActive.SetActive(false);

        // A fresh array, so no stale dish choice survives a reopen.
        platosSelected = new int[3] { -1, -1, -1 };

        aguaSelected = -1;
        desafioPatience = 0;
        desafioDay = 0;

        topicText.text = string.Empty;
        topicIcon.sprite = Resources.Load<Sprite>("GUI2.0/Cocina/Minigame/icon_tema_unknown");

        patienceIcon.sprite = Resources.Load<Sprite>("GUI2.0/Cocina/Minigame/icon_128_patience_mid");
    }

    /// <summary>
    /// Appends one option per entry of restaurantDatesInDays after "none", so option 1 holds the
    /// first offset.
    /// </summary>
    private void FillRestauranteData()
    {
        for (int i = 0; i < restaurantDatesInDays.Length; i++)
        {
            dateDropdown.options.Add(new Dropdown.OptionData { text = LocaleManager.getLiteral("cook_minigame_date_days", "num" ,restaurantDatesInDays[i].ToString()) });
        }
    }

    /// <summary>
    /// Shows only the picker for the given slot, marks the dish already in that slot, and records
    /// the slot in currentBox for onPlatoSelected. An empty slot (-1) matches no marker.
    /// </summary>
    public void onOpenBoxPlato(int slotPlato)
    {
        GameObject[] currentObjects = null;

        int platoSeleccionado = platosSelected[slotPlato];

        switch (slotPlato) {
            case 0:
                currentObjects = Box1platosSelects;
                BoxesPlatos[0].SetActive(true);
                BoxesPlatos[1].SetActive(false);
                BoxesPlatos[2].SetActive(false);
                break;
            case 1:
                currentObjects = Box2platosSelects;
                BoxesPlatos[0].SetActive(false);
                BoxesPlatos[1].SetActive(true);
                BoxesPlatos[2].SetActive(false);
                break;
            case 2:
                currentObjects = Box3platosSelects;
                BoxesPlatos[0].SetActive(false);
                BoxesPlatos[1].SetActive(false);
                BoxesPlatos[2].SetActive(true);
                break;
        }

        for (int i = 0; i < currentObjects.Length; i++) {
            currentObjects[i].gameObject.SetActive(false);
            if (i == platoSeleccionado)  { currentObjects[i].gameObject.SetActive(true); }
        }

        currentBox = slotPlato;
    }

    /// <summary>
    /// Picking the dish already in the slot clears it. Any other dish goes into the slot and is
    /// removed from every other slot. Example: {2,-1,-1} with currentBox 1 and index 2 becomes
    /// {-1,2,-1}.
    /// </summary>
    public void onPlatoSelected(int index)
    {
        if (platosSelected[currentBox] == index) {
            platosSelected[currentBox] = -1;
            platosUnselected[currentBox].SetActive(true);
            platosActive[currentBox].SetActive(false);

        }
        else
        {
            platosSelected[currentBox] = index;
            platosUnselected[currentBox].SetActive(false);
            platosActive[currentBox].SetActive(true);

            for (int i = 0; i < platosSelected.Length; i++)
            {
                if (i != currentBox && index == platosSelected[i])
                {
                    platosSelected[i] = -1;
                    platosUnselected[i].SetActive(true);
                    platosActive[i].SetActive(false);

                }
            }

            BoxesPlatosIconSelected[currentBox].sprite = platosSprites[index];
            BoxesPlatosNameSelected[currentBox].text = LocaleManager.getLiteral("cook_minigame_food_" + index.ToString());
        }

        // After the change the picker closes, patience and difficulty are recomputed, and the Next
        // button is re-evaluated.
        BoxesPlatos[currentBox].SetActive(false);
        recalculatePatience();
        checkNextStep();
    }

    public void onClosePlatoBox()
    {
        // Guards against currentBox holding a value outside the three pickers.
        if (currentBox >= 0 && currentBox < 3)
            BoxesPlatos[currentBox].SetActive(false);
    }

    /// <summary>
    /// Highlights the image matching aguaSelected. Neither is shown when it is -1.
    /// </summary>
    public void onOpenWaterBox()
    {
        AguaImageSelects[0].gameObject.SetActive(false);
        AguaImageSelects[1].gameObject.SetActive(false);

        if (aguaSelected == 0)
        {
            AguaImageSelects[0].gameObject.SetActive(true);
        }
        else if (aguaSelected == 1)
        {
            AguaImageSelects[1].gameObject.SetActive(true);
        }

        AnimAguaBox.SetTrigger("In");

    }

    /// <summary>
    /// The toggle only ever sets 0 (water on) or -1 (off), and checkDifficulty treats just 0 as
    /// water.
    /// </summary>
    public void onWaterSelected(Toggle m_Toggle)
    {
        if (m_Toggle.isOn)
        {
            aguaSelected = 0;
        }
        else
        {
            aguaSelected = -1;
        }
        
        checkNextStep();
       checkDifficulty();
    }

    public void onCloseWater()
    {
        AnimAguaBox.SetTrigger("Out");

    }

    public void onRestaurantSelected(int restaurantNumber)
    {
        restaurantSelected = restaurantNumber;
        // The recording price comes from the per-restaurant table and is shown in the toggle label
        // even when recording is off.
        string precioRec = LocaleManager.formatMoneyShortDigits(DesafioDAO.restaurantRecPrices[restaurantSelected], 0, 3);
        recDesafioText.text = LocaleManager.getLiteral("cook_minigame_record", "price", precioRec);

        checkNextStep();
        checkDifficulty();
    }

    /// <summary>
    /// Option 0 ("none") resets desafioDay to 0 and leaves the topic untouched. For a new
    /// challenge, the day is the current day plus the offset, then moved forward past any day that
    /// already has an event. Example: day 10 and option 2 give 16; if 16 is taken, 17 is tried, and
    /// so on. An existing challenge keeps its event's day.
    /// </summary>
    public void onDateChanged()
    {
        int dateSel = dateDropdown.value;

        if (dateSel == 0)
        {
            desafioDay = 0;
            checkNextStep();
            return;
        }

        if (predefinedDesafio == null)
        {
            int newDay = (int)Game.instance.GetEngine().current_day + restaurantDatesInDays[dateDropdown.value - 1];

            Event dayEvent = EventDAO.GetEventByDay(newDay);

            while (dayEvent != null) {
                newDay++;
                dayEvent = EventDAO.GetEventByDay(newDay);
            }

            desafioDay = newDay;
        }
        else {
            Event e = EventDAO.GetEventByParam1((int)predefinedDesafio.Id);
            desafioDay = (int)e.Day;
        }

        // Example: day 17 with 5 topics gives 17 % 5 = 2, which is ALaItaliana.
        int num_temas = Enum.GetValues(typeof(TemasDelDia)).Length;
        setDayTopic((TemasDelDia)(desafioDay % num_temas));

        checkNextStep();
    }

    private void setDayTopic(TemasDelDia topic)
    {
        topicSelected = topic;

        topicIcon.sprite = Resources.Load<Sprite>("GUI2.0/Cocina/Minigame/icon_tema_" + topicSelected.ToString()) ;
        topicText.text = LocaleManager.getLiteral("cook_minigame_topic_" + ((int)topicSelected)).ToUpper();

        recalculatePatience();
    }

    /// <summary>
    /// Does nothing while no date is set. Otherwise it adds Booster minus Detractor for each
    /// selected dish whose entry matches the topic and dish. Dishes with no entry count as 0.
    /// </summary>
    private void recalculatePatience()
    {

        int patience = 0;
        if (desafioDay == 0)
            return;

        for (int i = 0; i < platosSelected.Length; i++)
        {
            if (platosSelected[i] != -1)
            {
                Cocina_minijuego_tema_alimento temaAlimento = TemaAlimentos.Find(ta => ta.Tema == (int)topicSelected && ta.Alimento == platosSelected[i]);
                if(temaAlimento !=  null){
                    patience += (int)temaAlimento.Booster;
                    patience -= (int)temaAlimento.Detractor;
                }
            }
        }

        desafioPatience = patience;

        // Example: a patience of -5 or lower shows the bad icon, 5 or higher shows the good one,
        // and -4 to 4 shows the mid one.
        if (desafioPatience <= -(patienceRank/6)) {
            patienceIcon.sprite = Resources.Load<Sprite>("GUI2.0/Cocina/Minigame/icon_128_patience_bad");
        }
        else if (desafioPatience >= patienceRank / 6)
        {
            patienceIcon.sprite = Resources.Load<Sprite>("GUI2.0/Cocina/Minigame/icon_128_patience_good");
        }
        else {
            patienceIcon.sprite = Resources.Load<Sprite>("GUI2.0/Cocina/Minigame/icon_128_patience_mid");
        }

        checkDifficulty();
    }

    /// <summary>
    /// Next becomes clickable only when a date is chosen and at least one dish slot is filled.
    /// </summary>
    private void checkNextStep()
    {
        nextButton.interactable = false;

        if (desafioDay > 0)
        {
            for (int i = 0; i < 3; i++)
            {
                if (platosSelected[i] != -1)
                {
                    nextButton.interactable = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The difference is negated patience, plus the water modifier. Example with restaurant 1
    /// limits {-10,10}: patience 3 with water gives -3+5 = 2, which is Media. Patience 12 without
    /// water gives -12, which is Baja. Patience -11 gives 11, which is Alta.
    /// </summary>
    private void checkDifficulty()
    {
        int difference = -desafioPatience;

        if (aguaSelected == 0) difference += aguaPatienceModifier;

        int[] difLimit;

        if (restaurantSelected == 0)
        {
            difLimit = restaurant1DiffLimit;
        }
        else if (restaurantSelected == 1)
        {
            difLimit = restaurant2DiffLimit;

        }
        else {
            difLimit = restaurant3DiffLimit;
        }

        desafioDificultad = Dificultad.Baja;
        difficultyResultText.color = lowDifficultyColor;

        difficultyStars[0].SetActive(true);
        difficultyStars[1].SetActive(false);
        difficultyStars[2].SetActive(false);


        // Both checks run in order, so a difference above both limits ends on Alta.
        if (difference > difLimit[0]) {
            desafioDificultad = Dificultad.Media;
            difficultyResultText.color = midDifficultyColor;

            difficultyStars[0].SetActive(false);
            difficultyStars[1].SetActive(true);
            difficultyStars[2].SetActive(false);
        }

        if (difference > difLimit[1]) {
            desafioDificultad = Dificultad.Alta;
            difficultyResultText.color = highDifficultyColor;

            difficultyStars[0].SetActive(false);
            difficultyStars[1].SetActive(false);
            difficultyStars[2].SetActive(true);
        }

        // The locale key is built from the enum name, e.g. "_dificultad_Media".
        difficultyResultText.text = LocaleManager.getLiteral("_dificultad_" + (desafioDificultad.ToString()));
    }

    public void onClickNextStep()
    {
        boxStep1.SetActive(false);
        boxStep2.SetActive(true);

        initStep2();
        Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.CrearConciertoSiguiente);

    }

    public void onClickBack()
    {
        boxStep1.SetActive(true);
        boxStep2.SetActive(false);
    }

    /// <summary>
    /// Loads the CSV data on each entry. Each filled dish slot gets its box initialised, and if the
    /// collaborator list is long enough, collaborator i is preselected for slot i. Empty slots get
    /// an empty box.
    /// </summary>
    private void initStep2() {

        CSVBasedGameData csvData = new CSVBasedGameData();
        csvData.LoadData();

        for (int i = 0; i < platosSelected.Length; i++)
        {
            if (platosSelected[i] != -1)
            {
                colabBoxes[i].init(platosSelected[i], csvData, collaboratorsList, this ,i); //poner el platillo
                if (i < collaboratorsList.Count)
                    colabBoxes[i].onSelectColab(collaboratorsList[i]);
                    
            }
            else {
                colabBoxes[i].initEmpty();
            } 
        }
    }
    
    /// <summary>
    /// Stores the choice, clears the same youtuber ID from any other slot, refreshes every box with
    /// the new selection set, then re-checks the create button.
    /// </summary>
    public void collabSelected(YoutuberController collab, int slot) {
        collaboratorsSelected[slot] = collab;

        for (int i = 0; i < 3; i++)
        {
            if (collaboratorsSelected[i] != null && i != slot && collaboratorsSelected[i].GetID() == collab.GetID())
            {
                collaboratorsSelected[i] = null;
                colabBoxes[i].clearSelection();
            }
        }

        for (int i = 0; i < 3; i++)
        {
            colabBoxes[i].refreshSelecteds(collaboratorsSelected);
        }

        checkCreateDesafio();
    }

    public void collabSelectionDeleted(int slot) {
        collaboratorsSelected[slot] = null;

        // Refreshes only boxes 0 up to restaurantSelected.
        for (int i = 0; i <= restaurantSelected; i++)
        {
            colabBoxes[i].refreshSelecteds(collaboratorsSelected);
        }

        checkCreateDesafio();
    }

    /// <summary>
    /// Create is clickable only when the player's own youtuber fills one of the slots.
    /// </summary>
    private void checkCreateDesafio() { 
        
        createButton.interactable = false;

        for (int i = 0; i < collaboratorsSelected.Length; i++)
        {
            if (collaboratorsSelected[i] != null && collaboratorsSelected[i].GetID() == Engine.Get().youtuber.GetID()) {
                createButton.interactable = true;
            }
        }

    }
    /// <summary>
    /// An existing challenge is only updated. A new one costs the room price plus, if recording is
    /// on, the recording price. The money check and the payment both apply only after the
    /// restaurant-creation tutorial is done. If money is short, a popup is shown (unless one is
    /// already visible) and the screen stays open.
    /// </summary>
    public void onClickCreateDesafio()
    {

        if (predefinedDesafio != null)
        {
            updatePredefined();
        }
        else
        {
            int cost = 0;

            if (this.recDesafioToggle.isOn)
            {
                cost += DesafioDAO.restaurantRecPrices[this.restaurantSelected];
            }

            cost += DesafioDAO.calculateDesafioSalaPrice(this.restaurantSelected);

            bool tutorial = Engine.Get().tutorial.IsCompleted<TutorialStateCrearRestaurante>();
            if (cost > Game.instance.GetEngine().Money && tutorial)
            {
                if (!UIController.instance.IsTherePopupVisible())
                {
                    UIController.instance.ShowAlertPopup(LocaleManager.getLiteral("cook_minigame_no_money_restaurant_desc"), null);
                }
                return;
            }

            if (tutorial)
            {
                Engine.Get().PayConcertCreation(cost);
            }
            
            Event desafioEvent = new Event();

            // The event id selects the restaurant, using the consecutive ids 29 to 31.
            desafioEvent.Id_event = Restaurante1_Id + restaurantSelected;
            desafioEvent.Day = desafioDay;
            desafioEvent.Name = LocaleManager.getLiteral("DesafioCocina_" + restaurantSelected.ToString()); ;
            desafioEvent.Assisted = 0;
            desafioEvent.Cost = 0;
            desafioEvent.Payed = 1;
            desafioEvent.Is_game = 1;
            desafioEvent.Dresscode = 0;
            desafioEvent.Dresscode_color = 0;
            desafioEvent.Id_savegame = Engine.GetSavegame();
            desafioEvent.Friends_ids = "10_x_x";

            // Param1 holds the id of the challenge row that OrganizeDesafio returns.
            // GetDesafioById below and GetEventByParam1 elsewhere rely on this link.
            desafioEvent.Param1 = DesafioDAO.OrganizeDesafio(desafioEvent, (int)desafioDificultad, recDesafioToggle.isOn);

            desafioEvent.Save();

            Cocina_desafio_data desafioData = DesafioDAO.GetDesafioById(desafioEvent.Param1);
            desafioData.Tema_del_dia = (long)topicSelected;

            // In house scene Casa6, between narrative steps 35 and 36, the score to beat is forced
            // to 1.
            if (Loader.ActualScene == Loader.Escenario.Casa6 && Engine.Get().narrativa.IsPasoCompleted(35) && !Engine.Get().narrativa.IsPasoCompleted(36)) {
                desafioData.Puntuacion_a_superar = 1;

            }

            DesafioDAO.UpdateDesafioData(desafioData, collaboratorsSelected, platosSelected, aguaSelected == 0);

            // Adds two agenda rows: the challenge event on its day, and a notice that a new
            // challenge is available createDesafioFrequency days from today.
            Engine.Get().agendaDAO.InsertNewRow(desafioEvent.Day, (int) Game.instance.GetEngine().current_day, desafioEvent.Name, YoutubersEnums.AgendaDAORowType.evento, desafioEvent.Id.ToString() );
            Engine.Get().agendaDAO.InsertNewRow(Game.instance.GetEngine().current_day + DesafioDAO.createDesafioFrequency, (int)Game.instance.GetEngine().current_day, LocaleManager.getLiteral("cook_new_minigame_available"), YoutubersEnums.AgendaDAORowType.aviso, "Noconcierto" );

            Engine.Get().events.SyncEvents();
            Engine.Get().tutorial.CompleteObjective(TutorialState.EObjective.CrearConciertoFin);
        }

        Out();
    }
    /// <summary>
    /// Updates the event found through Param1 to the chosen day and marks it paid and read. It then
    /// stores topic, patience and difficulty on the existing challenge before saving collaborators,
    /// dishes and water.
    /// </summary>
    private void updatePredefined() {
        Event desafioEvent = EventDAO.GetEventByParam1((int)predefinedDesafio.Id);

        desafioEvent.Day = desafioDay;
        desafioEvent.Payed = 1;
        desafioEvent.Read = 1;
        desafioEvent.Save();
        Engine.Get().events.SyncEvents();

        predefinedDesafio.Tema_del_dia = (long)topicSelected;
        predefinedDesafio.Paciencia_tipo = desafioPatience;
        predefinedDesafio.Dificultad = (long)desafioDificultad;

        DesafioDAO.UpdateDesafioData(predefinedDesafio, collaboratorsSelected, platosSelected, aguaSelected == 0);

    }

    /// <summary>
    /// For an existing challenge, the date and recording controls are locked and option 1 is
    /// selected so the date is not "none". Then the stored dishes are restored.
    /// </summary>
    private void fillPredefinedInfo() { 
        
        Event desafioEvent = EventDAO.GetEventByParam1((int)predefinedDesafio.Id);
        dateDropdown.interactable = false;
        dateDropdown.value = 1;
        recDesafioToggle.interactable = false;

        fillSavedInfo();
    }

    /// <summary>
    /// Reads the stored collaborators and dishes and stops if there are no dishes. If any stored
    /// collaborator other than the player has a relation value other than 4, the event is marked
    /// unpaid and nothing is restored. Otherwise each dish is replayed through onPlatoSelected with
    /// currentBox set to its slot, so the same UI and duplicate rules apply.
    /// </summary>
    private void fillSavedInfo() {
        toClear = false;
        YoutuberController[] collaboratorsArray = DesafioDAO.GetDesafioPlayers(predefinedDesafio);

        List<int> platosList = DesafioDAO.GetDesafioPlatos(predefinedDesafio);

        if (platosList.Count == 0) {
            return;
        }

        for (int i = 0; i < collaboratorsArray.Length; i++) {
            if (collaboratorsArray[i].GetID() != Engine.Get().youtuber.GetID() && FriendData.GetByYoutuber(collaboratorsArray[i].GetID()).Relation != 4 ) {
                toClear = true;
                break;
            }
        }
        
        if (toClear) {
            setNotAssisting();
            return;
        }

        CSVBasedGameData csvData = new CSVBasedGameData();
        csvData.LoadData();

        for (int i = 0; i < platosList.Count; i++) {
            if (platosList[i] != -1) {
                currentBox = i;
                onPlatoSelected(platosList[i]);
            }
        }
    }


    /// <summary>
    /// Resets the paid flag on the linked event and resyncs events.
    /// </summary>
    private void setNotAssisting() {
        Event desafioEvent = EventDAO.GetEventByParam1((int)predefinedDesafio.Id);
        desafioEvent.Payed = 0;
        desafioEvent.Save();
        Engine.Get().events.SyncEvents();
    }

    /// <summary>
    /// Must be called before In, because InitializeData reads the field. Out sets it back to null.
    /// </summary>
    public void setPredefinedDesafio(Cocina_desafio_data desafioDAta) {
        predefinedDesafio = desafioDAta;
    }
}
