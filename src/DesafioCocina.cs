/*
 * Runs a cooking minigame for one challenge. cSetup spawns an optional AI rival, the trash can,
 * main dishes, toppings, cooking tools, the drink, collaborators and clients through GameConfig,
 * and hooks each object's click to a handler here. The click handlers edit one shared
 * CookedOrderData (what the cook holds) plus the selected main id, and queue walk orders across
 * the player and collaborators in turn. Update runs a state machine: a tutorial and countdown wait
 * for a button press, then PLAYING ticks every object, seats waiting clients and runs the clock,
 * while OnOrderCompleted scores each served plate and a simulated rival score. When time runs out
 * or no clients remain, the results are written to desafioData and the result screen opens; Awake
 * reads desafioData, so SetDesafioData must run before this component wakes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class DesafioCocina : PlaceEvent
{
    #region STATIC_DATA
    public enum ClientType
    {
        Main,           //Popular que quiere un plato basico, sin añadidos
        MainTopping,    //Popular que quiere un plato con un topping o añadido
        MainSpecialTopping, //Popular que quiere un plato con un aniadido especial
        Water           //Yutubra que quire beber
    }

    /// <summary>
    /// States read by Update's switch; PRESTART and COUNT have no case there, so nothing
    /// state-specific runs for them, and GAMEOVER's handler does nothing.
    /// </summary>
    public enum GameState
    {
        PRESTART,
        TUTORIAL,
        COUNTDOWN,
        PLAYING,
        GAMEOVER,
        TRAVELLING,
        COUNT,
    }

    /// <summary>
    /// Id of a main dish picked up but not yet placed on a tool, or -1 for none; static so
    /// MainSelected can read it without an instance.
    /// </summary>
    private static int m_mainSelected = -1;
    /// <summary>
    /// The difference between these two totals (10000 - 9000 = 1000) becomes m_maxScoreChain, the
    /// budget for combo bonuses; 9000 is split evenly across clients as base score.
    /// </summary>
    public static int m_maxScore = 10000;
    private static int m_maxScoreRaw = 9000;
    //No perfect score yet
    private static int[] m_scoreStates = new int[4];
    /// <summary>
    /// Seconds UpdateTravelling spends on each travelling transform; the timer field below also
    /// starts from this value.
    /// </summary>
    [SerializeField] private static float m_travellingTimePerTransform = 2f;

    /// <summary>
    /// Set only by CreateRival; at game over it decides whether the rival's points are saved as the
    /// score to beat.
    /// </summary>
    public static bool m_isThereRival = false;
    #endregion

    #region properties
    /// <summary>
    /// Also true before the countdown starts, because m_countDownTime starts at 6 and only falls
    /// once a button has been pressed.
    /// </summary>
    public bool IsCountingDown
    {
        get
        {
            return m_countDownTime > 0;
        }
    }

    public static int MainSelected
    {
        get
        {
            return m_mainSelected;
        }
    }

    /// <summary>
    /// The single order object created in Awake; click handlers and HandsController all work on
    /// this same instance.
    /// </summary>
    public static CookedOrderData CookedOrderData
    {
        get
        {
            return m_cookedOrder;
        }
    }

    /// <summary>
    /// Returns the live array, not a copy, so callers see the counts OnOrderCompleted adds and can
    /// change them.
    /// </summary>
    public static int[] ScoreStates
    {
        get
        {
            return m_scoreStates;
        }
    }
    #endregion

    [SerializeField] private RuntimeAnimatorController m_chefsAnimator;
    [SerializeField] private Animator m_camerasAnimated;
    #region private attributes
    /// <summary>
    /// Assigned in Awake; if more than one instance wakes, the last one is kept.
    /// </summary>
    public static DesafioCocina Instance;
    [SerializeField] private Animator m_feedbackText;

    /// <summary>
    /// Seconds of countdown after the first button press; UpdateCountDown clamps it at zero and
    /// then starts play.
    /// </summary>
    float m_countDownTime = 6f;
    [HideInInspector] public GameState m_gameState;
    /// <summary>
    /// Overwritten in cSetup from client count and cooking times, then reduced each PLAYING frame;
    /// at zero or below the game ends.
    /// </summary>
    [SerializeField] float m_GameDuration;
    [SerializeField] HandsController m_handsController;

    /// <summary>
    /// Bar positions where seated clients wait; their count fixes the size of m_barSpots in Awake.
    /// </summary>
    [SerializeField]
    protected List<GameObject> m_waitingSpots = new List<GameObject>();

    [SerializeField] GameObject[] m_cookingToolsSpawnPoints = new GameObject[3];
    [SerializeField] GameObject[] m_mainDishesSpawnPoints = new GameObject[3];
    [SerializeField] GameObject[] m_toppigsSpawnPoints = new GameObject[6];
    [SerializeField] Transform m_clientSpawnPoint;
    [SerializeField] Transform m_clientUnSpawnPoint;
    [SerializeField] Transform m_drinkSpawnPoint;
    [SerializeField] public Transform m_trashSpawnPoint;

    [SerializeField] Transform m_endGameCameraPosition;

    [SerializeField] public TFloor m_floor;
    public Camera mainCamera;

    List<ClientController> m_updatableClients = new List<ClientController>();
    List<CookingToolController> m_updatableTools = new List<CookingToolController>();
    List<MainDishController> m_mainDishes = new List<MainDishController>();
    List<ToppingController> m_updatableToppings = new List<ToppingController>();
    /// <summary>
    /// Runs parallel to m_waitingSpots: entry i is the client seated at spot i, or null when that
    /// spot is free.
    /// </summary>
    List<ClientController> m_barSpots = new List<ClientController>();


    [SerializeField] public GameObject m_clientViewPrefab;
    [SerializeField] public GameObject m_cookingToolViewPrefab;

    /// <summary>
    /// Computed once per instance from the static totals: 10000 - 9000 = 1000.
    /// </summary>
    int m_maxScoreChain = m_maxScore - m_maxScoreRaw;

    [SerializeField] public UIMiniGameController m_UIController;

    /// <summary>
    /// ResertHands calls Reset on this object instead of replacing it, so the reference given to
    /// HandsController in Awake keeps pointing at the live order.
    /// </summary>
    static CookedOrderData m_cookedOrder;

    DrinkController m_drinkController;

    TrashView m_trashView;   // unico y recyclable
    #endregion

    [SerializeField]
    int[] m_tempMainDishes;
    #region private Methods
    [SerializeField]
    Transform[] m_colAnchors;

    /// <summary>
    /// Highest m_chainCombo reached in the run; saved as the challenge's Combo at game over.
    /// </summary>
    int maxChainCombo = 0;

    int m_chainCombo;
    int m_rivalChainCombo;
    /// <summary>
    /// Kept as a float but truncated to a whole number after each order.
    /// </summary>
    float m_playerPoints;
    int m_rivalPoints;
    [HideInInspector]
    public GameConfig m_gameConfig;
    PlayerStateManager m_player;
    public static DAO.Cocina_desafio_data desafioData;
    /// <summary>
    /// Multiplies the cooking or drink time when a seated client's patience is set; public, so its
    /// value comes from the scene.
    /// </summary>
    public float NachHackPlusSDePaciencia;
    /// <summary>
    /// Combo bonus scale set in CreateClients; OnOrderCompleted adds up to 100 percent of it per
    /// order, depending on the chain.
    /// </summary>
    int m_ScorePlus;
    int m_chainSize;
    public static int m_baseScore;
    const int m_magicNumber = 8;
    /// <summary>
    /// Holds the player's energy from before setup forced it to 100, so it can be put back at game
    /// over.
    /// </summary>
    float m_previousPlayerEnergy;
    GameObject m_rival;
    YoutuberController youtuberRival;
    float m_rivalScoreBase;

    #region Walking_Cocina
    [SerializeField] private Transform[] m_travellingTransforms;
    [SerializeField] private Transform m_rivalSpawnPoint;
    /// <summary>
    /// Player first, then collaborators; m_current walks this list in a ring so each accepted click
    /// sends the next walker.
    /// </summary>
    private LinkedList<PlayerStateManager> m_walkers;
    private LinkedListNode<PlayerStateManager> m_current;

    private GameObject m_theRival;

    int ClientsNumber;

    PlayerSoundManager m_sound;
    #endregion Walking_Cocina
    #endregion Private_Methods

    #region Unity_Methods
    /// <summary>
    /// Order matters: ClientsNumber is read before CreateClients builds the pool, and cooking tools
    /// exist before the game length is worked out from their cooking times. Example: 5 clients and
    /// a longest cooking time of 8 s give 5 * (8 + 10) = 90 s plus GameConfig.SumDelays.
    /// </summary>
    public override IEnumerator cSetup()
    {
        m_sound = GetComponent<PlayerSoundManager>();

        // Carga base y señalizacion
        yield return base.cSetup();

        UIController.instance.uiGame.EnableHUD(false);

        Debug.Log("Setting up Cocina MiniGame");
        maxChainCombo = 0;
        Game.instance.isParty = false;
        Game.instance.isPartyOutside = false;

        yield return StartCoroutine(CreateRival());

        yield return StartCoroutine(CreateTrash());
        Debug.Log("Loaded trash");

        yield return StartCoroutine(CreateMains());
        Debug.Log("Loaded mains");

        yield return StartCoroutine(CreateToppings());
        Debug.Log("Loaded toppings");

        yield return StartCoroutine(CreateCookingTools());
        Debug.Log("Loaded cookinng tools");

        yield return StartCoroutine(CreateDrink());
        Debug.Log("Loaded drink");

        // The score counters are static and outlive a run, so each setup starts them fresh.
        m_scoreStates = new int[4];

        m_playerPoints = 0;
        m_rivalPoints = 0;
        // Moves to TUTORIAL with the tutorial canvas shown; the narrative branch below can switch
        // back to PRESTART until its popup closes.
        SetTravellingState();


        // While narrative step 32 is done and 33 is not, the game holds in PRESTART behind an
        // intro popup naming the rival; closing it calls SetTravellingState to return to TUTORIAL.
        if (Engine.Get().narrativa.IsPasoCompleted(32) && !Engine.Get().narrativa.IsPasoCompleted(33))
        {
            m_gameState = GameState.PRESTART;
            string rivalname = string.Empty;
            if (youtuberRival != null)
            {
                rivalname = YoutuberDAO.GetYoutuber(youtuberRival.GetID()).Name;
            }
            UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("_title_casa_5_cook"),LocaleManager.getLiteral("narrativa_presentacion_concurso_kingchef", "youtuber_name", rivalname), Narrativa.GetYoutuberController(), (ok) => { SetTravellingState(); }, -1, true);
        }

        m_player = Game.instance.player[0];
        m_previousPlayerEnergy = m_player.youtuber.energy;
        // Energy is pinned to 100 for the challenge and restored from m_previousPlayerEnergy at
        // game over.
        m_player.youtuber.energy = 100f;

        //Ponemos estos valores al spawnear al personaje
        m_walkers = new LinkedList<PlayerStateManager>();
        m_walkers.AddFirst(m_player);

        m_player.GetComponentInChildren<Animator>().runtimeAnimatorController = m_chefsAnimator;

        var m_colaboradores = DesafioDAO.GetDesafioPlayers(desafioData);
        ClientsNumber = DesafioDAO.getNumeroComensales(desafioData);

        int i = 0;
        // The spawn callback reads i through the closure, so it must run before the yield resumes
        // and i is incremented; m_colAnchors needs at least one entry per collaborator.
        while (i < m_colaboradores.Length)
        {
            yield return Game.instance.SpawnPlayer(m_colaboradores[i].data, typeof(AI_Dummy), 3, 5, (m) =>
            {
                m.gameObject.name = "Colaboradoor_" + m.youtuberID;
                m.gameObject.transform.localPosition = m_colAnchors[i].position;
                //Posiciones de colaboradores a los cuales nos vamos a mover
                m.gameObject.GetComponentInChildren<Animator>().runtimeAnimatorController = m_chefsAnimator;

                // Collaborators get their agent turned off here and are appended to m_walkers
                // after the player.
                m.chrMoveto.GetAgent().enabled = false;
                m_walkers.AddLast(m);
            });

            i++;
        }

        Game.instance.youtubeGen.GetPhoto(YoutuberDAO.GetYoutuberController(Game.instance.player[0].youtuberID),
           (s, data) =>
           {
               if (UIMiniGameController.Instance.PlayerPicture != null)
               {
                   UIMiniGameController.Instance.PlayerPicture.sprite = s;
               }
           });

        yield return StartCoroutine(CreateClients());
        Debug.Log("Loaded clients");

        // Set only after every walker is added, so the first accepted click moves the player.
        m_current = m_walkers.First;

        // Finds the longest cooking time among the tools; with no tools it stays 0.
        float maxToolCookingTime = 0;
        for (int j = 0; j < m_updatableTools.Count; j++)
        {
            maxToolCookingTime = maxToolCookingTime > m_updatableTools[j].GetCookingTime() ? maxToolCookingTime : m_updatableTools[j].GetCookingTime();
        }

        m_GameDuration = (ClientsNumber * (maxToolCookingTime + 10)) + GameConfig.SumDelays;

        // Resets the idle trigger on each walker, 0.2 s apart.
        foreach (PlayerStateManager playerStateManager in m_walkers)
        {
            yield return new WaitForSeconds(0.2f);
            playerStateManager.AnimatorResetTrigger("idle");
        }

        // Subscribed only at the end of setup, so button presses during loading are not seen by
        // SkipTutorial.
        InputEventManager.OnAnyButton += SkipTutorial;

        if(UIController.instance != null)
        {
			Debug.Log("ocultaodn hud");
            UIController.instance.HideCanvasHUD();
        }
    }

    /// <summary>
    /// TRAVELLING is replaced by TUTORIAL within this same call, so this path never reaches
    /// UpdateTravelling. Clearing anyButtonDown makes an earlier press, such as the one that closed
    /// the intro popup, not start the countdown.
    /// </summary>
    private void SetTravellingState()
    {
        m_gameState = GameState.TRAVELLING;
        m_UIController.ActivateGameUI(false);


        m_gameState = GameState.TUTORIAL;
        if (m_UIController.TutorialCanvas != null)
        {
            m_UIController.TutorialCanvas.SetActive(true);
        }

        this.anyButtonDown = false;
        GamepadGUIController.instance.ResetPanel();
    }

    /// <summary>
    /// Houses below 4 never get a rival. Narrative steps 32 to 33 pick the youtuber at ranking 2,
    /// and steps 35 to 36 pick the narrative youtuber; if both apply, the latter wins. The spawned
    /// character loses its friend components and gets a RivalAI with two random routes.
    /// </summary>
    IEnumerator CreateRival()
    {
        m_isThereRival = false;
        youtuberRival = null;
        if (Engine.Get().current_house < 4)
        {
            //No ai rivals
            yield break;
        }

        

        if (Engine.Get().narrativa.IsPasoCompleted(32) && !Engine.Get().narrativa.IsPasoCompleted(33))
        {
            youtuberRival = YoutuberDAO.GetYoutuberAtRanking(2);
            m_isThereRival = true;
        }

        if (Engine.Get().narrativa.IsPasoCompleted(35) && !Engine.Get().narrativa.IsPasoCompleted(36))
        {
            youtuberRival = Narrativa.GetYoutuberController();
            m_isThereRival = true;
        }

        if (!m_isThereRival || youtuberRival == null)
        {
            //No ai rivals
            yield break;
        }
       

        // Spawns with no callback, then finds the new character in Game.instance.friends by
        // youtuber id, so that lookup has to succeed for the rest to work.
        yield return StartCoroutine(Game.instance.SpawnPlayer(youtuberRival.data, typeof(AI_Dummy), 3, 5, null));

        PlayerStateManager fmPresentador = Game.instance.friends.Find(x => x.youtuberID == youtuberRival.GetID());
        m_theRival = fmPresentador.gameObject;


        m_theRival.name = "El rival";

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        //Quitamos todo lo que ponga youtuber amigo, y disparamos un rival
        Game.instance.youtubeGen.GetPhoto(
        YoutuberDAO.GetYoutuberController(fmPresentador.youtuberID),
            (s, data) =>
            {
                UIMiniGameController.Instance.EnemyPicture.sprite =  s;
            });
        // The rival keeps its body but loses the bubble, the move component and its
        // PlayerStateManager; Unity carries out these Destroy calls at the end of the frame.
        fmPresentador.uiBubble.enabled = false;
        fmPresentador.enabled = false;
        Destroy(fmPresentador.transform.Find("bubble base").gameObject);
        Destroy(fmPresentador.GetComponent<CharacterMoveTo>());
        Destroy(fmPresentador);

        RivalAI rivalAI = m_theRival.AddComponent<RivalAI>();
        List<Vector3> ruta = new List<Vector3>();
        // Each route point is a random spawn point of that kind snapped onto the navmesh; a point
        // that cannot be snapped becomes Vector3.zero.
        ruta.Add(GetNearestPosition(m_mainDishesSpawnPoints[UnityEngine.Random.Range(0, m_mainDishesSpawnPoints.Length)].transform.position));
        ruta.Add(GetNearestPosition(m_cookingToolsSpawnPoints[UnityEngine.Random.Range(0, m_cookingToolsSpawnPoints.Length)].transform.position));
        ruta.Add(GetNearestPosition(m_toppigsSpawnPoints[UnityEngine.Random.Range(0, m_toppigsSpawnPoints.Length)].transform.position));
        ruta.Add(GetNearestPosition(m_waitingSpots[UnityEngine.Random.Range(0, m_waitingSpots.Count)].transform.position));

        rivalAI.SetRuta(ruta);


        List<Vector3> ruta2 = new List<Vector3>();
        ruta2.Add(GetNearestPosition(m_mainDishesSpawnPoints[UnityEngine.Random.Range(0, m_mainDishesSpawnPoints.Length)].transform.position));
        ruta2.Add(GetNearestPosition(m_cookingToolsSpawnPoints[UnityEngine.Random.Range(0, m_cookingToolsSpawnPoints.Length)].transform.position));
        ruta2.Add(GetNearestPosition(m_waitingSpots[UnityEngine.Random.Range(0, m_waitingSpots.Count)].transform.position));

        rivalAI.SetRuta(ruta2);

        rivalAI.Init();


        m_theRival.transform.localPosition = m_rivalSpawnPoint.position;
        UIMiniGameController.Instance.ActivateRival();
        Debug.Log("Loaded rival");
        yield break;
    }
    #endregion

    /// <summary>
    /// Looks for a navmesh point within 2 units using the area named "Cocinero"; returns
    /// Vector3.zero when there is no floor or no hit.
    /// </summary>
    private Vector3 GetNearestPosition(Vector3 position)
    {
        NavMeshHit navMeshHit;
        if (m_floor != null && NavMesh.SamplePosition(position, out navMeshHit, 2, NavMesh.GetAreaFromName("Cocinero")))
        {
            return navMeshHit.position;
        }
        return Vector3.zero;
    }

    #region Unity_Methods
    /// <summary>
    /// Builds GameConfig, the shared order, and the bar-spot slots before setup. It uses
    /// desafioData for the dish list and the drink flag, where Refresco == 1 turns the drink on.
    /// </summary>
    void Awake()
    {
        //instanciamos esta mierda
        Instance = this;
        m_gameConfig = new GameConfig();

        // Create orderData Reference
        
        m_cookedOrder = new CookedOrderData(-1, new List<int>(), false, false);
        // Create object pool
        m_barSpots = new List<ClientController>(m_waitingSpots.Count);
        // The capacity constructor adds no elements, so one null per waiting spot is added to make
        // every spot index valid and mark it free.
        for (int i = 0; i < m_waitingSpots.Count; i++)
        {
            m_barSpots.Add(null);
        }
        m_gameConfig.Init(DesafioDAO.GetDesafioPlatos(desafioData), desafioData.Refresco == 1 ? true : false);

        m_handsController.SetOrderRef(m_cookedOrder);

        // The cursor pad is reparented under this minigame's UI and stays hidden until play
        // starts.
        cursorPad = UIBoxCursorPad.instance;
        cursorPad.transform.SetParent(m_UIController.transform, false);
        cursorPad.ShowCursor(false);
    }

    /// <summary>
    /// In PRESTART the handler stays subscribed and sets the flag, but SetTravellingState clears it
    /// again when the popup closes; in any other state the first press unsubscribes it.
    /// </summary>
    private void SkipTutorial()
    {
        if (m_gameState != GameState.PRESTART)
        {
            InputEventManager.OnAnyButton -= SkipTutorial;
        }
        anyButtonDown = true;
    }

    public static void SetDesafioData(DAO.Cocina_desafio_data desData)
    {
        desafioData = desData;
    }

    #endregion

    #region Creation_Methods
    IEnumerator CreateTrash()
    {
        //CreamosBasurero
        m_trashView = m_gameConfig.GetTrash("Trash", m_trashSpawnPoint, TrashClicked, TrashOnOver);
        yield break;
    }

    /// <summary>
    /// Hover outline is red when nothing is held and green when something is.
    /// </summary>
    private void TrashOnOver()
    {
        if (areHandsFree())
        {
            m_trashView.SetOutlineColor(Color.red);
        }
        else
        {
            m_trashView.SetOutlineColor(Color.green);
        }
        m_trashView.SetOutLine(true);
    }

    /// <summary>
    /// Fills the client pool and derives scoring from its size. Example with 10 clients: base 9000
    /// / 10 = 900, rival base 10000 / 10 = 1000 (integer division), combo scale 1000 / (10 - 8) =
    /// 500.
    /// </summary>
    IEnumerator CreateClients()
    {
        // Static hooks shared by every ClientController, so the most recent setup's callback and
        // exit point apply to all clients.
        ClientController.OrderCompleted = OnOrderCompleted;
        ClientController.DequeuePoint = m_clientUnSpawnPoint;
        //Este metodo nos carga la pool
        m_updatableClients = m_gameConfig.GetClients(m_clientViewPrefab, m_clientSpawnPoint, ClientSelected, ClientsNumber);
        m_chainSize = m_updatableClients.Count;
        m_baseScore = m_maxScoreRaw / m_chainSize;
        m_rivalScoreBase = m_maxScore / m_chainSize;
        m_ScorePlus = (m_maxScoreChain / (m_chainSize - 8));

        // Matcher data from GameConfig is also shared statically by all clients.
        ClientController.Matchers = m_gameConfig.GetMatchers();

        yield break;
    }

    IEnumerator CreateCookingTools()
    {
        m_updatableTools = m_gameConfig.GetTools(m_cookingToolViewPrefab, m_cookingToolsSpawnPoints, ToolSelected);
        yield break;
    }

    IEnumerator CreateMains()
    {
        m_mainDishes = m_gameConfig.GetMains(m_mainDishesSpawnPoints, MainDishSelected);
        yield break;
    }

    IEnumerator CreateToppings()
    {
        m_updatableToppings = m_gameConfig.GetToppings(m_toppigsSpawnPoints, ToppingSelected);
        yield break;
    }

    IEnumerator CreateDrink()
    {
        m_drinkController = m_gameConfig.GetDrink(m_drinkSpawnPoint, DrinkFilled);
        yield break;

    }
    #endregion

    #region Click_Event_Methods
    /// <summary>
    /// The client must be in m_barSpots; its slot is freed first. A plate with modifier under 0.9
    /// resets the chain before scoring, so it gets no combo bonus. A good plate is scored with the
    /// chain built so far and then extends it. Example: points 900, chain 3, scale 500, modifier 1
    /// gives Clamp(60, 0, 100) = 60, 60 * 500 / 100 = 300 in integer math, total 1200.
    /// </summary>
    void OnOrderCompleted(ClientController client, float points, bool combo, ClientMood mood)
    {
        //Quitamos el client controller
        m_barSpots[m_barSpots.FindIndex(x => x == client)] = null;

        if (mood.PointsModifier >= 0.9f)
        {
            
        }else
        {
            m_chainCombo = 0;
        }     

        // Rival gains 65 to 70 percent of its per-client base, truncated: with a base of 1000, 650
        // to 699. Its chain grows or resets with equal chance.
        m_rivalPoints += (int)(m_rivalScoreBase * UnityEngine.Random.Range(65f, 70f) / 100f);
        m_rivalChainCombo = (UnityEngine.Random.Range(0, 2) == 0)?m_rivalChainCombo+1:0;

        // Negative modifiers are raised to 0 on the mood object itself, so a bad plate adds
        // nothing instead of taking points away.
        if (mood.PointsModifier < 0)
        {
            mood.PointsModifier = 0f;
        }

        var finalScore = ((points + Mathf.Clamp(20 * m_chainCombo, 0, 100) * m_ScorePlus/100) * mood.PointsModifier);

        m_playerPoints += finalScore;
        m_playerPoints = (int)m_playerPoints;

        if (mood.PointsModifier >= 0.9f)//tiene un buen plato
        {
            m_chainCombo+= 1;
            if(m_chainCombo > maxChainCombo)
            {
                maxChainCombo = m_chainCombo;
            }
        }


        // Counts the plate in the first rating whose threshold the modifier reaches and plays that
        // feedback; if none is reached, nothing is counted.
        for (int i = 0; i < ClientMood.BaseScoreMulti.Length; i++)
        {
            if (mood.PointsModifier >= ClientMood.BaseScoreMulti[i])
            {
                //Dependiendo de la chapa que ganes te da los puntos, habria que definir las chapas, y darle aqui los colorcitos a las cosas esas
                m_scoreStates[i]++;
                ShowFeedBackForPoints(i);
                break;
            }
        }

        

        // These branches only log the resto modifiers; they do not change the score.
        if (client.orderResult == ClientController.ClientOrderResult.WrongToppings)
        {
            Debug.Log("WRONG TOPPINGS = " + ClientMood.RestoPointsModifiers[2]);
        }
        else if (client.orderResult == ClientController.ClientOrderResult.WrongMain)
        {
            Debug.Log("WRONG MAIN = " + ClientMood.RestoPointsModifiers[3]);
        }
    }

    /// <summary>
    /// Turns a rating index into the animator trigger name using the RecipeResult values.
    /// </summary>
    public void ShowFeedBackForPoints(int scoreState)
    {
        string scoreStatetooltip = string.Empty;

        switch (scoreState)
        {
            case (int)ClientMood.RecipeResult.ALMOST:
                scoreStatetooltip = "Bad";
                break;
            case (int)ClientMood.RecipeResult.REGULAR:
                scoreStatetooltip = "Regular";
                break;
            case (int)ClientMood.RecipeResult.WELL:
                scoreStatetooltip = "Good";
                break;
            case (int)ClientMood.RecipeResult.PERFECT:
                scoreStatetooltip = "Perfect";
                break;
        }

        m_feedbackText.SetTrigger(scoreStatetooltip);
    }

    void DrinkFilled()
    {
        m_cookedOrder.Drink = true;
        UpdateCursor();
    }

    /// <summary>
    /// Picking a main only works with no cooked order in hand; it replaces any earlier pick and
    /// locks the drink until the main is placed or the hands are reset.
    /// </summary>
    public void MainDishSelected(MainDishController Main)
    {
        if (m_gameState != GameState.PLAYING)
        {
            return;
        }

        if (!m_cookedOrder.coockedOrderInHands())
        {
            m_mainSelected = Main.GetId();
            m_drinkController.CanUse = false;
            UpdateCursor();
            MovePlayer(Main.GetWorldPosition());
            m_sound.playSound("drop");
        }
        else
        {
            m_sound.playSound("error");
        }
    }

    /// <summary>
    /// The walk target comes from a ray through the cursor pad's screen position, hitting any
    /// collider, then snapped within 2 units to the navmesh. Each queued walk moves m_current on in
    /// a ring: with the player and two collaborators, clicks go player, first, second, player. If
    /// the ray or the snap fails, nothing is queued and m_current stays put.
    /// </summary>
    private void MovePlayer(Vector3 position)
    {
        Ray m_ray = Game.instance.cameras.mainCamera.ScreenPointToRay(cursorPad.ScreenPosition());

        RaycastHit m_hit;
        NavMeshHit navMeshHit;

        if ((Physics.Raycast(m_ray, out m_hit, float.MaxValue)) && m_floor != null && NavMesh.SamplePosition(m_hit.point, out navMeshHit, 2, NavMesh.GetAreaFromName("Cocinero")))
        {
            m_current.Value.EnqueueAction(new OrderQueue(EOrderActions.OA_WalkTo, m_current.Value, m_floor, navMeshHit.position));
            if (m_current == m_walkers.Last)
            {
                m_current = m_walkers.First;
            }
            else
            {
                m_current = m_current.Next;
            }
        }
    }

    /// <summary>
    /// A tool holding a cooked main hands it over, with its overcooked flag, only when the hands
    /// are free; otherwise the selected main is placed on the tool if it can cook it.
    /// </summary>
    public void ToolSelected(CookingToolController tool)
    {
        if (m_gameState != GameState.PLAYING)
        {
            return;
        }

        //Si tenemos el plato en la mano, podemos sacarlo de la herramienta
        if (tool.RetrieveMainCooking() > -1 && areHandsFree())
        {
            m_cookedOrder.Overcooked = tool.isOvercooked();
            m_cookedOrder.Main = tool.RetrieveMain();
            m_drinkController.CanUse = false;
            UpdateCursor();
            MovePlayer(tool.GetWorldPosition());
            m_sound.playSound("drop");
        }
        // SI tenemos cursor y esta libre la herramienta, la colocamos en la herramienta
        else if (tool.CanCook(m_mainSelected))
        {
            // The dish is looked up by the selected id among the spawned mains, then the selection
            // is cleared and the drink unlocked.
            tool.PlaceMainForCooking(m_mainDishes.Find(x => x.GetId() == m_mainSelected));
            m_mainSelected = -1;
            m_drinkController.CanUse = true;
            UpdateCursor();
            MovePlayer(tool.GetWorldPosition());
            m_sound.playSound("drop");
        }
        else
        {
            m_sound.playSound("error");
        }
    }

    /// <summary>
    /// With free hands, an empty topping is refilled. Adding one needs a main in hand, no drink, a
    /// topping not already on the plate, an allowed pairing and stock left. Only one topping is
    /// kept: a second one replaces the first.
    /// </summary>
    void ToppingSelected(ToppingController topping)
    {
        if (m_gameState != GameState.PLAYING)
        {
            return;
        }

        if (areHandsFree() && topping.IsEmpty())
        {
            //recargar ingredientes.
            topping.Replenish();
            MovePlayer(topping.GetWorldPosition());
            m_sound.playSound("pick");
        }
        else if (!m_cookedOrder.Toppings.Contains(topping.GetId()) && m_cookedOrder.Main > -1 && !m_cookedOrder.Drink)
        {
            if (m_gameConfig.CanAddToppingToMain(m_cookedOrder.Main, topping.GetId()) && !topping.IsEmpty())
            {
                if (m_cookedOrder.Toppings.Count == 0)
                {
                    m_cookedOrder.Toppings.Add(topping.GetId());
                }
                else
                {
                    m_cookedOrder.Toppings[0] = topping.GetId();
                }
                

                topping.ToppingUsed();
                MovePlayer(topping.GetWorldPosition());
                UpdateCursor();
                m_sound.playSound("drop");
            }
            else
            {
                m_sound.playSound("error");
            }
        }
        else
        {
            m_sound.playSound("error");
        }
    }

    /// <summary>
    /// A main is handed to any clicked client; a drink only to a client waiting for food. Either
    /// way the hands are reset afterwards.
    /// </summary>
    public void ClientSelected(ClientController client)
    {
        if (m_gameState != GameState.PLAYING)
        {
            return;
        }

        // Si tenemos un drink o un plato lo damos
        if (m_cookedOrder.Main > -1 || (m_cookedOrder.Drink && client.IsWaitingToGetFood()))
        {
            client.RecieveOrder(m_cookedOrder);
            ResertHands();
            MovePlayer(client.GetWorldPosition());
            m_sound.playSound("drop");
        }
        else
        {
            m_sound.playSound("error");
        }
    }

    /// <summary>
    /// Throws away whatever is held, including a selected main, and walks toward the trash.
    /// </summary>
    void TrashClicked()
    {
        if (m_gameState != GameState.PLAYING)
        {
            return;
        }

        ResertHands();

        MovePlayer(m_trashSpawnPoint.position);
        m_sound.playSound("drop");
    }
    #endregion

    #region Update_Methods
    /// <summary>
    /// Free only when the cooked order is empty and no raw main is selected.
    /// </summary>
    bool areHandsFree()
    {
        return m_cookedOrder.areHandsFree() && m_mainSelected == -1;
    }

    void UpdateCursor()
    {
        m_handsController.Refresh(m_cookedOrder, m_mainSelected);
    }

    /// <summary>
    /// Unlocks the drink, clears the shared order in place and drops the main selection, then
    /// redraws the hands.
    /// </summary>
    void ResertHands()
    {
        m_drinkController.CanUse = true;
        m_cookedOrder.Reset();
        m_mainSelected = -1;
        UpdateCursor();
    }

    void SetState(GameState newState)
    {
        if (newState != m_gameState)
        {
            m_gameState = newState;
        }
    }

	/// <summary>
	/// While paused, the player's and clients' agents and client animators are frozen and the frame
	/// ends early; once unpaused, client speeds go back to 1 every frame. The state handler runs
	/// before the UI is refreshed.
	/// </summary>
	public override void Update() {
		base.Update();

		if (Game.instance.GetEngine().game_paused) {
			m_player.chrMoveto.GetAgent().speed = 0f;
			foreach (var c in m_updatableClients) {
				c.m_view.NavmeshAgent.speed = 0f;
				c.m_view.m_animator.speed = 0f;
			} 

			return;
		} else {
			foreach (var c in m_updatableClients) {
				c.m_view.NavmeshAgent.speed = 1f;
				c.m_view.m_animator.speed = 1f;
			}
		}



		if (Game.instance == null || Game.instance.loading) return;

		UpdatePlayer3D();
		
		switch (m_gameState) {

			case GameState.TUTORIAL:
			case GameState.COUNTDOWN:
				UpdateCountDown(Time.deltaTime);
				break;
			case GameState.PLAYING:
				UpdatePlaying(Time.deltaTime);
				break;
			case GameState.GAMEOVER:
				UpdateGameOver(Time.deltaTime);
				break;
			case GameState.TRAVELLING:
				UpdateTravelling(Time.deltaTime);
				break;
		}


		//Siempre es igual, miramos lo de darle puntos al rival
		UIMiniGameController.Instance.UpdateUI(m_GameDuration, m_playerPoints, m_chainCombo, m_rivalPoints, m_rivalChainCombo);

	}

	/// <summary>
	/// Player position from the previous frame; UpdatePlayer3D uses it to work out speed.
	/// </summary>
	Vector3 lastPosition = Vector3.zero;
	float timer = m_travellingTimePerTransform;
	int index;
	/// <summary>
	/// Every m_travellingTimePerTransform seconds the index moves on; once it passes the last
	/// transform, TUTORIAL begins. With three transforms and 2 s each, that takes 6 s. The index is
	/// never reset.
	/// </summary>
	private void UpdateTravelling(float dt)
    {
		timer -= dt;

		if (timer <= 0)
		{
			index++;
			timer = m_travellingTimePerTransform;
			if (index >= m_travellingTransforms.Length)
			{
				m_gameState = GameState.TUTORIAL;
				if (m_UIController.TutorialCanvas != null)
				{
					m_UIController.TutorialCanvas.SetActive(true);
				}
			}
		}
    }

    /// <summary>
    /// Turns the player toward its velocity, then feeds the animator. Speed is the distance since
    /// the last frame divided by deltaTime, eased into "vely" by a factor of deltaTime * 4, while
    /// "velx" eases toward 0. UpdateSpeed runs after the walk-tag check and sets the agent speed
    /// again.
    /// </summary>
    private void UpdatePlayer3D()
	{
		if (m_player == null) return;

		if (!m_player.root_animator_player.GetCurrentAnimatorStateInfo(0).IsTag("walk")){
			m_player.chrMoveto.GetAgent().speed = 0f;
		}

		Vector3 vel = m_player.chrMoveto.GetAgent().velocity;
		if (vel.magnitude > 0.01f){
			m_player.transform.rotation = Quaternion.Slerp(m_player.transform.rotation, Quaternion.LookRotation(vel.normalized), Time.deltaTime * 5f);
		}

		UpdateSpeed();

		float yValue = 0;
		if (Time.deltaTime != 0) {
			yValue = (m_player.transform.position - lastPosition).magnitude / Time.deltaTime;
		}
		m_player.root_animator_player.SetFloat("vely", Mathf.Lerp(m_player.root_animator_player.GetFloat("vely"), yValue, Time.deltaTime * 4f));
		float xValue = 0;
		m_player.root_animator_player.SetFloat("velx", Mathf.Lerp(m_player.root_animator_player.GetFloat("velx"), xValue, Time.deltaTime * 4f));


		lastPosition = m_player.transform.position;
	}

	/// <summary>
	/// anyButtonDown records a press from SkipTutorial; KeyDown latches so the countdown setup runs
	/// only once.
	/// </summary>
	private bool anyButtonDown = false;
	UIBoxCursorPad cursorPad;
	private bool KeyDown;

    /// <summary>
    /// On the first frame after a press, the tutorial is hidden, the main camera is swapped for the
    /// animated cameras, and the countdown sound is queued with a 4 s delay. The 6 s count then
    /// runs down; at zero the cameras swap back, play begins and the cursor appears.
    /// </summary>
    private void UpdateCountDown(float dt)
    {
		//Cambiamos el textito
		if (anyButtonDown)
		{
			if(!KeyDown)
            {
				KeyDown = true;
				m_UIController.SetCountDownTime(m_countDownTime);

				if (m_UIController.TutorialCanvas != null)
				{
					m_UIController.TutorialCanvas.SetActive(false);
				}

				//Desactivamos camara
				if (mainCamera)
				{
					mainCamera.enabled = false;
				}

				m_UIController.ActivateGameUI(true);
				m_camerasAnimated.gameObject.SetActive(true);
				m_sound.playSoundDelay("countdown", 4f, false);
			}

        }

        if (KeyDown)
        {
			m_countDownTime -= dt;
			// Lower bound 0 keeps the shown time from going negative.
			m_countDownTime = Mathf.Clamp(m_countDownTime, 0, m_countDownTime);

			if (m_countDownTime <= 0)
			{
				m_camerasAnimated.gameObject.SetActive(false);

				if (mainCamera)
				{
					mainCamera.enabled = true;
				}
				SetState(GameState.PLAYING);
				cursorPad.ShowCursor(true);
			}   
		}
	}
    private void UpdateSpeed()
    {
		// Agent speed follows the animator's playback speed, scaled by 1.54.
		m_player.chrMoveto.GetAgent().speed = (1.54f) * m_player.root_animator_player.speed;
	}

    /// <summary>
    /// Seats clients first, then ticks clients, tools, toppings and the drink before the clock. The
    /// game ends when time runs out or the client list is empty, since served clients are removed.
    /// Because the state becomes GAMEOVER, this branch runs only once.
    /// </summary>
    private void UpdatePlaying(float dt )
    {
        UpdateClientStates();

        for (int i = 0; i < m_updatableClients.Count; i++)
        {
            m_updatableClients[i].Update(Time.deltaTime);
        }

        for (int i = 0; i < m_updatableTools.Count; i++)
        {
            m_updatableTools[i].Update(Time.deltaTime);
        }

        for (int i = 0; i < m_updatableToppings.Count; i++)
        {
            m_updatableToppings[i].Update(Time.deltaTime);
        }

        if (m_drinkController != null)
        {
            m_drinkController.Update(dt);
        }


        m_GameDuration -= (dt);

        if (m_GameDuration <= 0 || m_updatableClients.Count <= 0)
        {
            //Game Over
            SetState(GameState.GAMEOVER);
            cursorPad.ShowCursor(false);
            m_player.youtuber.energy = m_previousPlayerEnergy;

            m_handsController.Reset();

            // Results go into the shared challenge data; the rival's score is saved as the target
            // only when a rival exists.
            desafioData.Puntuacion = (long)(m_playerPoints);
            desafioData.Combo = (long)maxChainCombo;

            if (m_isThereRival)
            {
                desafioData.Puntuacion_a_superar = (long)(m_rivalPoints);
            }
            desafioData.Save();

            //Para que no se solape el canvas este
            m_UIController.gameObject.SetActive(false);
            
            UIController.instance.ShowScreen(UIController.EPopup.DesafioCocinaResult);

            if (mainCamera)
            {
                mainCamera.enabled = false;
            }
            m_camerasAnimated.gameObject.SetActive(true);
            m_camerasAnimated.SetTrigger("End");
        }
    }

    /// <summary>
    /// Served clients are removed first. At most one client is handled per frame: the loop stops at
    /// the first client waiting for a place, whether or not GetOrder gave it an order, so clients
    /// behind it wait their turn.
    /// </summary>
    private void UpdateClientStates()
    {

        // Si los clintes estan servidos los eliminamos de la lista
        m_updatableClients.RemoveAll(x => x.IsServed());

        // Si alguno de los clientes está listo para añadrise a la barra, lo encolamos y les damos una receta, sino seguimos con el siguiente cliente
        for (int i = 0; i < m_updatableClients.Count; i++)
        {
            if (m_updatableClients[i].IsWaitingToGetPlace())
            {
                //Miramos a ver si en este momentos esta podemos coger una orden y colocar
                OrderData orderData = m_gameConfig.GetOrder(m_updatableClients[i].GetId(), m_barSpots);

                if (orderData != null)
                {
                    var posid = Extensions.PickRandomIndexWhereNull(m_barSpots);

                    // Encolamos al client para que este a la espera de pedido
                    m_updatableClients[i].Enqueue(m_waitingSpots[posid].transform, posid);

                    //Le damos un orderData generado
                    m_updatableClients[i].SetOrderData(orderData);

                    if (orderData.Drink)
                    {
                        // Patience is the base time times NachHackPlusSDePaciencia plus 7 s.
                        // Example: a tool with 8 s of cooking and a factor of 1.5 gives 8 * 1.5 +
                        // 7 = 19 s.
                        m_updatableClients[i].SetPatience((GameConfig.Instance.GetDrinksUtilTime())*NachHackPlusSDePaciencia + 7);
                    }
                    else
                    {
                        // A matching tool must exist for the order's tool id, or the Find result
                        // is null.
                        m_updatableClients[i].SetPatience(m_updatableTools.Find(x => x.GetId() == orderData.Tool).GetCookingTime() * (NachHackPlusSDePaciencia) + 7);
                    }
                    // Marks the randomly picked free spot as taken; OnOrderCompleted frees it
                    // again.
                    m_barSpots[posid] = m_updatableClients[i];
                    break;
                }
                break;
            }
        }
    }

    private void UpdateGameOver(float dt)
    {
    }

    /// <summary>
    /// Zeroing the clock makes the next PLAYING frame run the game-over branch.
    /// </summary>
    public void Debug_EndDesafio() {
        m_GameDuration = 0;
    }
    #endregion
}
