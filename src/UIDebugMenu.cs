/*
 * Provides a persistent debug overlay that shows an averaged FPS counter and exposes button
 * callbacks for testing the game: changing speed and needs, adding subscribers, XP and money,
 * jumping between houses, launching events, concerts, fairs and cooking challenges, and forcing
 * stories, relations and objectives. Awake makes the first instance a scene-surviving singleton,
 * and the input event toggles the panel only once the game has loaded and debug_gui is true. While
 * the panel is visible, Update samples frame times into a one-second window. The callbacks build
 * DAO records, save them where needed, and hand them to the engine.
 */
using UnityEngine;
using YoutubersEnums;
using System;
using Event = DAO.Event;
using System.Collections.Generic;
using DAO;
using UnityEngine.UI;

/// <summary>
/// Clase encargada de mostrar el menú de opciones de debug.
/// </summary>
public class UIDebugMenu : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; any later copy destroys itself, so this keeps
    /// pointing at the surviving object.
    /// </summary>
    public static UIDebugMenu instance;
    /// <summary>
    /// Root of the visible menu; its active state is what OnDebug toggles and what Update checks
    /// before measuring FPS.
    /// </summary>
    public GameObject panel;

    /// <summary>
    /// Shows the one-second FPS average, refreshed every frame while the panel is open.
    /// </summary>
    public Text textFPS;

    /// <summary>
    /// Gate for opening the panel. Start clears it, so the toggle opens nothing until it is set
    /// true after Start.
    /// </summary>
    [HideInInspector]
    public bool debug_gui = false;

    /// <summary>
    /// Seconds accumulated in the current averaging window; it only advances while the panel is
    /// visible.
    /// </summary>
    private float timeFps;
    private int fps;

    /// <summary>
    /// Per-frame FPS samples for the current window, averaged and cleared once the window reaches
    /// one second.
    /// </summary>
    private List<int> fpsAvarageList;
    private int fpsAvarage;



    /// <summary>
    /// Instantiate
    /// </summary>
    void Awake()
    {
        // A second copy, for example from reloading a scene that holds this object, is removed at
        // once so only one menu ever reacts to input.
        if (instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        // Only the surviving instance is kept across scene loads, because the duplicate returned
        // before reaching this call.
        DontDestroyOnLoad(gameObject);

        // The menu always starts hidden; OnDebug is the only place shown here that opens it.
        panel.SetActive(false);
    }

    /// <summary>
    /// Init all components and variables
    /// </summary>
    void Start()
    {
        timeFps = 0;
        // Created here rather than in Awake, so it exists before the first Update that might
        // sample into it.
        fpsAvarageList = new List<int>();
        debug_gui = false;
    }

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps exactly one handler while the
    /// object is active, and none after it is disabled or destroyed.
    /// </summary>
    void OnEnable()
    {
        InputEventManager.OnDebug += OnDebug;
    }

    void OnDisable()
    {
        InputEventManager.OnDebug -= OnDebug;
    }

    void OnDebug()
    {
        // Ignores the toggle until the game exists and has finished loading, so the callbacks
        // never run against a half-built engine.
        if (!Game.instance || !Game.instance.loaded)
        {
            return;
        }

        // When hidden, opening needs debug_gui, a UIController and no active tutorial. When shown,
        // it always closes, whatever those conditions are now.
        if (!panel.activeSelf)
        {
            bool show = false;
            if (debug_gui)
            {
                show = true;
            }

            if (show)
            {
                if (UIController.instance == null || Engine.Get().tutorial.istutorialActive)
                {
                    return;
                }
                // Registering with the gamepad controller lets gamepad navigation reach the menu's
                // buttons; the close branch unregisters the same object.
                panel.SetActive(true);
                if (GamepadGUIController.instance != null)
                {
                    GamepadGUIController.instance.StartPanel(gameObject); 
                }
            }
        }
        else
        {
            panel.SetActive(false);
            if (GamepadGUIController.instance != null)
            {
                GamepadGUIController.instance.EndPanel(gameObject); 
            }
        }
    }

    /// <summary>
    /// Collects per-frame FPS as 1/deltaTime, truncated to an int, and a zero deltaTime counts as
    /// 0. Once the window reaches one second, the samples are averaged with integer division. For
    /// example, samples 60, 58 and 62 sum to 180, and 180/3 gives 60. The frame that crosses the
    /// threshold resets the window and is not sampled.
    /// </summary>
    void UpdateFPSAvarage()
    {
        timeFps += Time.deltaTime;
        if (timeFps < 1)
        {
            fpsAvarageList.Add(Time.deltaTime == 0 ? 0 : (int)(1d / Time.deltaTime));
        }
        else
        {
            timeFps = 0;
            int sum = 0;
            foreach (int item in fpsAvarageList)
            {
                sum += item;
            }
            // The count check covers a window that ends without samples, such as a single long
            // frame of a second or more, which would otherwise divide by zero.
            fpsAvarage = fpsAvarageList.Count == 0 ? 0 : sum / fpsAvarageList.Count;
            fpsAvarageList.Clear();
        }
    }

    void Update()
    {
        // Measuring only while the panel is visible means the average reflects frames seen with
        // the panel open, and the window pauses while it is hidden.
        if (panel.activeSelf)
        {
            UpdateFPSAvarage();
            fps = Time.deltaTime == 0 ? 0 : (int)(1d / Time.deltaTime);
            textFPS.text = "FPS Avarage: " + fpsAvarage.ToString();
        }
    }

    #region UICALLBACKS

    /// <summary>
    /// Change the velocity of the game by a factor
    /// </summary>
    /// <param name="factor"></param>
    public void OnSpeed(int factor)
    {
        // The factor arrives from the button's inspector argument and goes straight to the engine
        // without range checks here.
        Engine.Get().SetSpeedFactor(factor);
    }

    /// <summary>
    /// Increase or decrease the hunger
    /// </summary>
    /// <param name="value"></param>
    public void OnHunger(int value)
    {
        // A value of 1 adds 25 and any other value subtracts 25; no clamping happens in this
        // method.
        if (value == 1)
        {
            Engine.Get().GetSelectedYoutuber().hunger += 25;
        }
        else
        {
            Engine.Get().GetSelectedYoutuber().hunger -= 25;
        }
    }

    /// <summary>
    /// Start the periodico miniHistoria
    /// </summary>
    public void OnMiniHistoria()
    {
        // Fires the Periodico key point directly, as if that point had been reached in play.
        Engine.Get().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.Periodico);
    }

    /// <summary>
    /// Increase or decrease the energy
    /// </summary>
    /// <param name="value"></param>
    public void OnEnergy(int value)
    {
        // Same rule as OnHunger: 1 adds 25 energy, anything else removes 25.
        if (value == 1)
        {
            Engine.Get().GetSelectedYoutuber().energy += 25;
        }
        else
        {
            Engine.Get().GetSelectedYoutuber().energy -= 25;
        }
    }


    #region SALTO ENTRE CASAS
    /// <summary>
    /// Salta a la siguiente casa
    /// </summary>
    public void OnCasa()
    {
        // For the current channel type and house, marks that house's narrative steps complete in
        // the listed order; some ids are not consecutive, such as 32 between 12 and 13 for Gaming
        // house 1. Channel types other than the three listed, and house numbers outside 0 to 4,
        // complete no steps but still advance.
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
        {
            if (Engine.Get().current_house == 0)
            {
                Engine.Get().narrativa.CompletarPaso(2);
                Engine.Get().narrativa.CompletarPaso(3);
                Engine.Get().narrativa.CompletarPaso(4);
                Engine.Get().narrativa.CompletarPaso(5);
                Engine.Get().narrativa.CompletarPaso(6);
                Engine.Get().narrativa.CompletarPaso(7);
                Engine.Get().narrativa.CompletarPaso(8);                
            }
            else if (Engine.Get().current_house == 1)
            {
                Engine.Get().narrativa.CompletarPaso(9);
                Engine.Get().narrativa.CompletarPaso(10);
                Engine.Get().narrativa.CompletarPaso(11);
                Engine.Get().narrativa.CompletarPaso(12);
                Engine.Get().narrativa.CompletarPaso(32);
                Engine.Get().narrativa.CompletarPaso(13);
                Engine.Get().narrativa.CompletarPaso(14);
            }
            else if (Engine.Get().current_house == 2)
            {
                Engine.Get().narrativa.CompletarPaso(15);
                Engine.Get().narrativa.CompletarPaso(16);
                Engine.Get().narrativa.CompletarPaso(18);
                Engine.Get().narrativa.CompletarPaso(19);
                Engine.Get().narrativa.CompletarPaso(20);
            }
            else if (Engine.Get().current_house == 3)
            {
                Engine.Get().narrativa.CompletarPaso(21);
                Engine.Get().narrativa.CompletarPaso(33);
                Engine.Get().narrativa.CompletarPaso(22);
                Engine.Get().narrativa.CompletarPaso(23);
                Engine.Get().narrativa.CompletarPaso(24);
                Engine.Get().narrativa.CompletarPaso(34);
                Engine.Get().narrativa.CompletarPaso(25);
            }
            else if (Engine.Get().current_house == 4)
            {
                Engine.Get().narrativa.CompletarPaso(26);
                Engine.Get().narrativa.CompletarPaso(27);
                Engine.Get().narrativa.CompletarPaso(28);
                Engine.Get().narrativa.CompletarPaso(29);
                Engine.Get().narrativa.CompletarPaso(30);
            }
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            if (Engine.Get().current_house == 0)
            {
                Engine.Get().narrativa.CompletarPaso(2);
                Engine.Get().narrativa.CompletarPaso(3);
                Engine.Get().narrativa.CompletarPaso(4);
                Engine.Get().narrativa.CompletarPaso(5);
                Engine.Get().narrativa.CompletarPaso(6);
                Engine.Get().narrativa.CompletarPaso(7);
                Engine.Get().narrativa.CompletarPaso(8);
                Engine.Get().narrativa.CompletarPaso(9);
            }
            else if (Engine.Get().current_house == 1)
            {
                Engine.Get().narrativa.CompletarPaso(10);
                Engine.Get().narrativa.CompletarPaso(11);
                Engine.Get().narrativa.CompletarPaso(12);
                Engine.Get().narrativa.CompletarPaso(13);
                Engine.Get().narrativa.CompletarPaso(14);
                Engine.Get().narrativa.CompletarPaso(38);
                Engine.Get().narrativa.CompletarPaso(15);
                Engine.Get().narrativa.CompletarPaso(16);
            }
            else if (Engine.Get().current_house == 2)
            {
                Engine.Get().narrativa.CompletarPaso(17);
                Engine.Get().narrativa.CompletarPaso(18);
                Engine.Get().narrativa.CompletarPaso(20);
                Engine.Get().narrativa.CompletarPaso(21);
                Engine.Get().narrativa.CompletarPaso(22);
            }
            else if (Engine.Get().current_house == 3)
            {
                Engine.Get().narrativa.CompletarPaso(23);
                Engine.Get().narrativa.CompletarPaso(39);
                Engine.Get().narrativa.CompletarPaso(24);
                Engine.Get().narrativa.CompletarPaso(25);
                Engine.Get().narrativa.CompletarPaso(26);
                Engine.Get().narrativa.CompletarPaso(40);
                Engine.Get().narrativa.CompletarPaso(27);
            }
            else if (Engine.Get().current_house == 4)
            {
                Engine.Get().narrativa.CompletarPaso(28);
                Engine.Get().narrativa.CompletarPaso(29);
                Engine.Get().narrativa.CompletarPaso(30);
                Engine.Get().narrativa.CompletarPaso(32);
                Engine.Get().narrativa.CompletarPaso(33);
                Engine.Get().narrativa.CompletarPaso(31);
                Engine.Get().narrativa.CompletarPaso(34);
            }
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            if (Engine.Get().current_house == 0)
            {
                Engine.Get().narrativa.CompletarPaso(2);
                Engine.Get().narrativa.CompletarPaso(3);
                Engine.Get().narrativa.CompletarPaso(4);
                Engine.Get().narrativa.CompletarPaso(5);
                Engine.Get().narrativa.CompletarPaso(6);
                Engine.Get().narrativa.CompletarPaso(7);
                Engine.Get().narrativa.CompletarPaso(8);
                Engine.Get().narrativa.CompletarPaso(9);
            }
            else if (Engine.Get().current_house == 1)
            {
                Engine.Get().narrativa.CompletarPaso(10);
                Engine.Get().narrativa.CompletarPaso(11);
                Engine.Get().narrativa.CompletarPaso(12);
                Engine.Get().narrativa.CompletarPaso(13);
                Engine.Get().narrativa.CompletarPaso(14);
                Engine.Get().narrativa.CompletarPaso(37);
                Engine.Get().narrativa.CompletarPaso(15);
                Engine.Get().narrativa.CompletarPaso(16);
            }
            else if (Engine.Get().current_house == 2)
            {
                Engine.Get().narrativa.CompletarPaso(17);
                Engine.Get().narrativa.CompletarPaso(18);
                Engine.Get().narrativa.CompletarPaso(20);
                Engine.Get().narrativa.CompletarPaso(21);
                Engine.Get().narrativa.CompletarPaso(22);
            }
            else if (Engine.Get().current_house == 3)
            {
                Engine.Get().narrativa.CompletarPaso(23);
                Engine.Get().narrativa.CompletarPaso(38);
                Engine.Get().narrativa.CompletarPaso(24);
                Engine.Get().narrativa.CompletarPaso(25);
                Engine.Get().narrativa.CompletarPaso(26);
                Engine.Get().narrativa.CompletarPaso(39);
                Engine.Get().narrativa.CompletarPaso(27);
            }
            else if (Engine.Get().current_house == 4)
            {
                Engine.Get().narrativa.CompletarPaso(28);
                Engine.Get().narrativa.CompletarPaso(29);
                Engine.Get().narrativa.CompletarPaso(30);
                Engine.Get().narrativa.CompletarPaso(32);
                Engine.Get().narrativa.CompletarPaso(33);
                Engine.Get().narrativa.CompletarPaso(31);
                Engine.Get().narrativa.CompletarPaso(34);
            }
        }

        // Flagging loading and storing the engine on Game carries the current state across the
        // scene load that follows.
        Game.instance.loading = true;
        Game.currentEngine = Engine.Get();

        // House 5 is the last: it loads the final cinematic instead of incrementing. From houses 0
        // to 4 the counter rises by one before LoadRoom, so LoadRoom reads the new value.
        if (Engine.Get().current_house == 5)
        {
            Loader.LoadScene("Final Cinematic");
        }
        else
        {
            Engine.Get().current_house++;
            Loader.LoadRoom();
        }
    }
    #endregion

    #region SUBS XP MONEY
    /// <summary>
    /// Añade subscriptores.
    /// </summary>
    public void OnAddSubs()
    {
        Channel c = ChannelDAO.getChannel();
        // Adds 25 plus half the current subscribers, rounded down. For example, 101 subscribers
        // gives 25 + floor(50.5) = 75.
        ChannelDAO.IncreaseChannelSubscribers(c, 25 + Mathf.FloorToInt(c.Subscribers * 0.5f));
    }
    public void OnAddXP()
    {
        // The reward is applied in the callback, after the XP effect spawned just above the
        // player's BipedBones child has played.
        UISpawner.StartExpFX(Game.instance.player[0].gameObject.GetComponentInChildren<BipedBones>().transform.position + Vector3.up * 0.6f, () =>
        {
            // Adds the gap between the experience figures for the current level and the next, so
            // that the player receives one level's worth of experience.
            long exA = YoutuberController.getExperienciePerLevel(Game.instance.GetEngine().youtuber.GetLevel());
            long exB = YoutuberController.getExperienciePerLevel(Game.instance.GetEngine().youtuber.GetLevel() + 1);
            Game.instance.GetEngine().youtuber.AddMainExp(exB - exA);
        },
        YoutubersEnums.FXType.xp, null, false);
    }
    public void OnAddMoney()
    {        
        UISpawner.StartExpFX(Game.instance.player[0].gameObject.GetComponentInChildren<BipedBones>().transform.position + Vector3.up * 0.6f, () =>
        {
            // Adds half of the current money, taken as an absolute value. For example, 200 money
            // adds 100, and 0 money adds nothing.
            Engine.Get().AddMoney(Mathf.Abs(50 * Engine.Get().Money / 100f));
        }, 
        YoutubersEnums.FXType.money, UIController.instance.uiGame.uiMoneyBox, true);        
    }

    public void OnContextStats()
    {
        Channel c = ChannelDAO.getChannel();
        // Each of the three stat callbacks passes 10 in a different position of UpdateMoral:
        // context first, publish second, exposure third.
        ChannelDAO.UpdateMoral(c, 10f, 0f, 0f, true);
    }
    public void OnPublishStats()
    {
        Channel c = ChannelDAO.getChannel();
        ChannelDAO.UpdateMoral(c, 0f, 10f, 0f, true);
    }
    public void OnExposureStats()
    {
        Channel c = ChannelDAO.getChannel();
        ChannelDAO.UpdateMoral(c, 0f, 0f, 10f, true);
    }

    /// <summary>
    /// Modificar todos los PC a 30%
    /// </summary>
    public void OnPC30()
    {
        // Find returns only the first TComputer in the object list, and only that object's tech
        // health entry is set to 30.
        TComputer allComputers = (TComputer)Game.instance.tObjects.Find(o => o is TComputer);
        Engine.Get().techHealth.objects[allComputers.GetUniqueID()] = 30f;
    }
    
    /// <summary>
    /// Trigger cine
    /// </summary>
    public void OnCine()
    {
            // The event uses the first friend from FriendData.GetAll with a "_x" suffix as its
            // friends field, is marked paid and costs nothing.
            Event e = new Event();
            e.Id_event = 4L;
            e.Id_savegame = Engine.GetSavegame();
            e.Cost = 0L;
            e.Day = Game.instance.GetEngine().current_day;
            e.Payed = 1L;
            e.Friends_ids = FriendData.GetAll()[0].Youtuber.ToString() + "_x";
            e.Dresscode = -1L;
            e.Name = "Cine";


        PlayerStateManager player = Game.instance.player[0];
        // With three or more queued actions, every entry that is not video creation, exam or video
        // waiting is cancelled, so those three kinds stay queued while the party starts.
        if (player.actionQueue != null)
        {
            if (player.actionQueue.Count >= 3)
            {
                for (int i = 0; i < player.actionQueue.Count; i++)
                {
                    if (player.actionQueue[i].order != EOrderActions.OA_CreateVideo && player.actionQueue[i].order != EOrderActions.OA_GoExam &&
                        player.actionQueue[i].order != EOrderActions.OA_WaitVideo)
                    {
                        player.CancelCurrentAction(player.actionQueue[i].id);
                    }
                }
            }
        }


            // Called after the queue cleanup, so the party does not compete with the cancelled
            // actions.
            Game.instance.GetEngine().events.letsParty(e);
    }

    /// <summary>
    /// Trigger discoteca
    /// </summary>
    public void OnDisco()
    {
        Event e = new Event();
        e.Id_event = 1L;
        e.Id_savegame = Engine.GetSavegame();
        e.Cost = 0L;
        e.Day = Game.instance.GetEngine().current_day;
        e.Payed = 1L;
        e.Friends_ids = FriendData.GetAll()[0].Youtuber.ToString() + "_x";
        e.Dresscode = -1L;
        e.Name = "disco";

        Game.instance.GetEngine().events.letsParty(e);
    }

    /// <summary>
    /// New event coming
    /// </summary>
    public void OnEvento()
    {
        // Creates a reference cinema event on day floor(current_day + 2). For example, a
        // current_day of 10.5 gives day 12.
        Event event_ = Engine.Get().storyFactory.CreateReferenceEvent(EventDAO.EType.Cine, Mathf.FloorToInt(Engine.Get().current_day + 2), "X_X_X", 0L, false);
        // The second argument is floor(current_day - 1). With current_day 10.5 this is 9, so the
        // row carries the event's day and the day before today.
        Engine.Get().agendaDAO.InsertNewRow(event_.Day, Mathf.FloorToInt(Engine.Get().current_day -1),
            "Cinecito", AgendaDAORowType.evento, event_.Id.ToString());
    }

    public void OnFeria(int id)
    {
        // Fairs only run on Gaming channels, concerts on Music and restaurant challenges on
        // Cocina; calls from other channel types do nothing.
        if (Engine.GetChannelType() != ChannelDAO.ChannelType.Gaming)
        {
            return;
        }
        Event e = new Event();
        e.Id_event = id;
        e.Id_savegame = Engine.GetSavegame();
        e.Cost = 0L;
        e.Day = Game.instance.GetEngine().current_day;
        e.Payed = 1L;
        e.Friends_ids = String.Empty;
        e.Dresscode = -1L;
        Game.instance.GetEngine().events.letsParty(e);
    }

    public void OnConcierto(int id)
    {
        if (Engine.GetChannelType() != ChannelDAO.ChannelType.Music)
        {
            return;
        }

        Event e = new Event();
        e.Id_event = id;        
        e.Day = Game.instance.GetEngine().current_day;
        e.Name = "Pepino Concierto";        
        e.Assisted = 0L;
        e.Dresscode_color = 0L;
        e.Id_savegame = Engine.GetSavegame();
        e.Cost = 0L;
        e.Payed = 1L;
        e.Is_game = 0L;
        e.Friends_ids = "10_x_x";
        e.Dresscode = 0L;
        // The concert data must exist before the event can reference it, so Param1 stores the id
        // returned by CreateConcertData.
        e.Param1 = ConcertDAO.CreateConcertData(e, 2, 1L, 0, false);
    
       
        Concert_data data = ConcertDAO.GetConcertById(e.Param1);
        // Two fixed song grades are written into the concert record that was just created.
        int[] songsGrades = new int[2] {20,13 };
        ConcertDAO.UpdateConcertData(data, songsGrades, null, null);
        
        // The event is saved only after Param1 and the concert data are filled, so the stored
        // event points at complete concert data before the party starts.
        e.Save();
        Game.instance.GetEngine().events.letsParty(e);
    }

    /// <summary>
    /// Pasa un evento 'Concierto' conocido por id, con cancion propia
    /// </summary>
    public void OnMyConcert(int id)
    {
        if (Engine.GetChannelType() != ChannelDAO.ChannelType.Music)
        {
            return;
        }
        // Derives the concert type from the event id. For example, id 27 gives type 1, and
        // CreateConcertData then receives 3 and a random library song.
        int concertType = id - 26;
        Event e = new Event();
        e.Id_event = id;        
        e.Day = Game.instance.GetEngine().current_day;
        e.Name = "Pepino Concierto";        
        e.Assisted = 0L;
        e.Dresscode_color = 0L;
        e.Id_savegame = Engine.GetSavegame();
        e.Cost = 0L;
        e.Payed = 1L;
        e.Friends_ids = "10_x_x";
        e.Dresscode = 0L;
        e.Is_game = 1L;
        e.Param1 = ConcertDAO.CreateConcertData(e, concertType + 2, MusicLibraryDAO.GetRandomSong().Id, concertType, true);


        // Pairs the player with the youtuber loaded for id 10 and gives them instruments 1 and 10
        // in matching positions.
        YoutuberController[] song = new YoutuberController[2];
        song[0] = Engine.Get().youtuber;
        song[1] = YoutuberDAO.GetYoutuberController(10L);

        Instrument_data[] instruments = new Instrument_data[2];
        instruments[0] = DAO.DAOExcel.Instrument_data.getByid(1L);
        instruments[1] = DAO.DAOExcel.Instrument_data.getByid(10L);

        // Concert data is read back through the event, which works because Param1 was set in the
        // line above.
        ConcertDAO.UpdateConcertData(ConcertDAO.GetConcertData(e), song, instruments, null);
        
        e.Save();
        Game.instance.GetEngine().events.letsParty(e);
    }

    /// <summary>
    /// Pasar un minijuego, con una id dada por parametro
    /// </summary>
    /// <param name="idRest"></param>
    public void OnRestaurante(int idRest)
    {
        if (Engine.GetChannelType() != ChannelDAO.ChannelType.Cocina)
        {
            return;
        }
        Event e = new Event();
        e.Id_event = idRest;
        e.Id_savegame = Engine.GetSavegame();
        e.Cost = 0L;
        e.Payed = 1L;
        e.Friends_ids = String.Empty;
        // The challenge is dated four days after the current day.
        e.Day = Engine.Get().current_day + 4;
        e.Dresscode = -1L;

        // OrganizeDesafio runs before the record is fetched and updated, because its return value
        // is the id used by both steps and by Param1.
        int id_desafio = (int)DesafioDAO.OrganizeDesafio(e,0, true);
        Debug.Log("ID = " + id_desafio);
        Cocina_desafio_data desaf = DesafioDAO.GetDesafioById(id_desafio);
        Debug.Log("ID DESFIO = " + desaf.Id);
        DesafioDAO.UpdateDesafioData(desaf, new int[] { 2, -1, -1 }, new int[] { 3, 5, 4 }, true, 0L);
        // Sets a static flag on DesafioCocina before the event starts.
        DesafioCocina.m_isThereRival = true;
        e.Param1 = id_desafio;
        e.Save();
        Game.instance.GetEngine().events.letsParty(e);
    }

    #endregion

    #region OTROS

    /// <summary>
    /// Cancela todas las ordenes
    /// </summary>
    public void OnCancelOrders()
    {
        // Clears every queued order of the first player.
        Game.instance.player[0].CancelAllOrders();
    }

    /// <summary>
    /// Aumenta una rama del arbol de talentos
    /// </summary>
    public void OnTalents()
    {
        TalentTreeController ttc = Engine.Get().talentController;
        // Each talent in the tree gets exactly one rankUp call per press.
        foreach(KeyValuePair<TalentTree.TalentType, Talent> pair in ttc.talentTree.talentsData)
        {
            ttc.rankUp(pair.Value.id, true);
        }       
    }

    /// <summary>
    /// Invitar a un amigo a la party
    /// </summary>
    public void OnInvParty()
    {
        // A fresh controller is built for a random good friend, only so the photo and name can be
        // shown.
        YoutuberController yc = new YoutuberController();
        Friend_data fr = FriendData.GetRandomGoodFriend();
        yc.Init(YoutuberDAO.GetYoutuber((int)fr.Youtuber));
        // The photo is fetched asynchronously; the popup opens only in its callback, with the
        // sprite passed in as s.
        Game.instance.youtubeGen.GetPhoto(yc, (s, data) =>
        {
            UIController.instance.ShowGenericPopupBi(LocaleManager.getLiteral(yc.name), LocaleManager.getLiteral("_npc_proactive_" + (FriendData.EFriendActions.InviteParty).ToString()), s,
                (ok) =>
                {
                    // Only a positive answer performs the InviteParty action; declining just
                    // closes the popup.
                    if (ok)
                    {
                        FriendData.EFriendActions action = FriendData.EFriendActions.InviteParty;
                        Engine.Get().npc.PerformAction(Game.instance.player[0], null, action, null, fr);
                    }
                }, 0f);
        }, null);
    }

    /// <summary>
    /// Hablar con random friend
    /// </summary>
    public void OnTalk()
    {
        // Does nothing with an empty friend list; otherwise one random friend is made to talk.
        if (Game.instance.friends.Count != 0)
        {
            PlayerStateManager target = Game.instance.friends[UnityEngine.Random.Range(0, Game.instance.friends.Count)];

            if (target != null)
            {
                AI_Base AI = target.gameObject.GetComponent<AI_Base>();
                if (AI != null)
                {
                    // Any other AI_Base is destroyed and replaced by a fresh AI_Talk. Unity defers
                    // Destroy to the end of the frame, so both components exist briefly. An
                    // existing AI_Talk is only re-initialised.
                    if (!(AI is AI_Talk))
                    {
                        Destroy(AI);
                        AI = target.gameObject.AddComponent<AI_Talk>();
                        AI.Init();
                    }
                    else
                    {
                        (AI as AI_Talk).Init();
                    }
                }
                else
                {
                    AI = target.gameObject.AddComponent<AI_Talk>();
                    AI.Init();
                }
            }
        }
    }

    public void OnCarta()
    {
        // Asks for a decoration card reward at the player's main level, with 100 as the third
        // argument.
        CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 100, "CardDecoration");
    }

    public void OnBarco()
    {
        Engine.Get().events.CreateBarcoEvent(10L, Engine.Get().current_day);
    }

    public void OnTutoDeco()
    {
        Engine.Get().tutorial.StartPostTutorial(TutorialManager.PostTutorial.Decoracion);
    }

    public void OnLifeObjective()
    {
        Game.instance.GetEngine().lifeObjectives.CheckObjective("obj_examen");
        Game.instance.GetEngine().lifeObjectives.RechargeMyData();
        Game.instance.GetEngine().lifeObjectives.SetValueObjective("obj_subscriptores", 1234567890);
        Game.instance.GetEngine().lifeObjectives.SetValueObjective("obj_subscriptores", 1234567890);
        EventMessagingManager.TriggerEvent(new EventMissionRefresh());
    }

    public void OnAgendaCine()
    {
        // The cinema event is placed 3 to 6 days ahead; Random.Range with float bounds gives a
        // fractional offset.
        Engine.Get().events.createEventInBD(Engine.Get().events.getRandomCinemaEvent(),
            Game.instance.GetEngine().current_day+ UnityEngine.Random.Range(3f,6f), -1);

    }

    public void OnGeneraCancion()
    {
        if(Engine.GetChannelType() != ChannelDAO.ChannelType.Music)
        {
            return;
        }
        SoundManager.stopMusic();
        Engine.Get().audioCore.StopMusic();
        // Both music sources are stopped first, then a song for a random genre is generated,
        // wrapped in a new Music_song and played.
        string cadenaCancion = Engine.Get().audioCore.GenerarCancion(EnumUtil.GetOneRandom<MusicLibraryDAO.MusicSongGenre>());
        Music_song musicSong = new Music_song();
        musicSong.Core_data = cadenaCancion;
        Engine.Get().audioCore.CargarCancion(musicSong);
        Engine.Get().audioCore.PlayMusic();
    }

    public void OnEngageSomeone()
    {
        Friend_data engaged = FriendData.GetByYoutuber(2);
        // The friend with youtuber id 2 is set to Engaged; no Save call on it is made here.
        engaged.Relation = (long)FriendData.EFriendRelation.Engaged;
        Event event_ = EventDAO.AddWeddingEvent((int)engaged.Youtuber);
        // The wedding agenda row is dated floor(current_day) + 10; for example, day 7.8 gives 17,
        // with 7 as the second argument.
        Engine.Get().agendaDAO.InsertNewRow(Mathf.FloorToInt(Engine.Get().current_day) + 10,
            Mathf.FloorToInt(Engine.Get().current_day), "event_name_wedding", AgendaDAORowType.wedding, String.Empty);
        Engine.Get().events.AddIncomingEvent(event_);
    }

    public void OnGenerate200Recipes()
    {
        if (Engine.GetChannelType() != ChannelDAO.ChannelType.Cocina)
        {
            return;
        }
        // Creates and saves 200 random recipes one at a time, on Cocina channels only.
        for (int i = 0; i < 200; i++)
        {
            DAO.Cocina_receta newRecipe = CocinaLibraryDAO.CreateRandomReceta();
            newRecipe.Save();
        }
    }

    public void OnStory()
    {
        // Gathers the Type of every existing story, so that stories which cannot repeat are
        // skipped when their Id matches one of those types.
        DAO.Storys myStorys = new DAO.Storys();
        myStorys.GetAll();

        List<long> stids = new List<long>();
        foreach (DAO.Story st in myStorys)
        {
            stids.Add(st.Type);
        }

        Story_datas all = new Story_datas();
        if (Engine.GetChannelType() == ChannelDAO.ChannelType.Gaming)
        {
            // A candidate passes if it can repeat, or cannot repeat and has not been used yet, and
            // its name matches the current channel's make-video story.
            all.FillData(o => ((o.Can_repeat == 0 && !stids.Contains(o.Id)) || o.Can_repeat == 1) && o.Name == "MakeVideoGaming");
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            all.FillData(o => ((o.Can_repeat == 0 && !stids.Contains(o.Id)) || o.Can_repeat == 1) && o.Name == "MakeVideoMusic");
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            all.FillData(o => ((o.Can_repeat == 0 && !stids.Contains(o.Id)) || o.Can_repeat == 1) && o.Name == "MakeVideoCocina");
        }
        // Picks a random candidate with equal odds and hands it to the story factory.
        Story_data pickedStory = all[UnityEngine.Random.Range(0, all.Count)];
        Engine.Get().storyFactory.createStory(pickedStory);
    }

    public void OnActes()
    {
        // The static console value is set before the event is launched.
        Actes.consoleToPresent = 20;
        Event e = new Event();
        e.Id_event = 22;
        e.Id_savegame = Engine.GetSavegame();
        e.Cost = 0L;
        e.Day = Game.instance.GetEngine().current_day;
        e.Payed = 1L;
        e.Friends_ids = String.Empty;
        e.Dresscode = -1L;
        e.Is_game = 1L;
        // Param1 takes the first game the player does not own.
        e.Param1 = GamingGameLibraryDAO.GetNotOwnedGames()[0].Id;

        Game.instance.GetEngine().events.letsParty(e);
    }

    //MATA EL DESAFIO DE COCINA
    /// <summary>
    /// Llama a desafio de cocina si esta en ella, y finaliza con victoria
    /// </summary>
    public void OnEndDesafioCocina()
    {
        // Acts only while the current scene name contains "Restaurante" and a DesafioCocina exists
        // in it.
        if (Loader.ActualScene.ToString().Contains("Restaurante"))
        {
            DesafioCocina desafio = FindObjectOfType<DesafioCocina>();
            if (desafio != null)
            {
                desafio.Debug_EndDesafio();
            }
        }
    }

    public void OnColaborator()
    {
        // A random friend becomes a collaborator; the relation event fires, then the level is set
        // and the record saved.
        Friend_data fd = FriendData.GetRandomFriend();
        fd.Relation = (long)FriendData.EFriendRelation.Colaborator;
        PlayerStateManager.OnEvent_event_IncreasedRelation((int)fd.Youtuber);
        fd.Level = (FriendData.GetNextLevel(fd) * 0.1f);//Pongo el nivel del amigo al 10% de su nivel siguiente
        fd.Save();

        YoutuberController yc = YoutuberDAO.GetYoutuberController((int)fd.Youtuber);
        // The collaborator's hunger and energy are both filled to 100.
        yc.hunger = 100;
        yc.energy = 100;

        // The collaborators coroutine runs on Game.instance, so it does not depend on this menu
        // staying enabled.
        Game.instance.StartCoroutine(Engine.Get().collaborators.Init());
        CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 80, "CardColaborator");

        ///AÑADO SKILLS
        DAO.Youtuber_skills yss = YoutuberSkillDAO.getAllYoutuberSkills(yc.GetID());

        // Skills are generated only when the youtuber has none, and only for Music or Cocina
        // channels.
        if (yss.Count == 0)
        {
            if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music || Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina)
            {
                YoutuberSkillDAO.generatePlayerInitialSkills(yc.data, Engine.GetChannelType());
            }
        }

        // The notification is queued once the photo arrives and shows a relation change from 1 to
        // 4 with the friend's name and photo.
        Game.instance.youtubeGen.GetPhoto(yc, (s, data) =>
        {
            UINotification.Data notiData = new UINotification.Data(UINotification.EType.RELATION_CHANGE);
            notiData.des = LocaleManager.getLiteral("_noti_new_relation_" + FriendData.EFriendRelation.Colaborator.ToString());
            notiData.sprite = s;
            notiData.fromRelation = 1;
            notiData.toRelation = 4;
            notiData.title = yc.name;
            UIController.instance.uiNotificationsManager.EnqueueNotification(notiData);
        }, null);
    }

    public void OnArrow()
    {
        // Makes an arrow intruder appear straight away.
        Engine.Get().unexpectedIntruders.MakeArrowAppearence();
    }

    #endregion OTROS
    #endregion
}
