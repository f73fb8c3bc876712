/*
 * Runs the game's simulation core. One Engine, reached through the static Get via Game.instance,
 * owns the in-game clock, the money, the player's YoutuberController, the list of VideoMaker
 * objects and the subsystem controllers built in the constructor. createNewGame fills the database
 * for a new savegame, while load restores a saved one and then calls InitEngine to pull balance
 * values and initialise the subsystems. Each frame, Update advances current_day at a rate chosen
 * from the player's action, place and house, and starts the HourlyUpdate or DailyUpdate coroutine
 * when its counter changes. Purchase methods charge through SpendMoney and then record ownership,
 * deliveries and agenda rows; Complete methods finish the delivery held in
 * deliverySystem.currentItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DAO;
using YoutubersEnums;

public class Engine
{
    public static ChannelDAO.ChannelType InitialChannelType = ChannelDAO.ChannelType.Gaming;
    
    public static bool MusicChannelPurchased = false;
    public static bool CookingChannelPurchased = false;

    /// <summary>
    /// These static events are raised by the On... methods further down. Each raiser checks for
    /// subscribers first, so raising one with nobody listening does nothing. The int argument is
    /// whatever player number the caller passes.
    /// </summary>
    public static event System.Action<int> eventVideoCompleted;
    public static event System.Action<int> eventRestingCompleted;
    public static event System.Action<int> eventCourseCompleted;
    public static event System.Action<int> eventOnFriendComplete;
    public static event System.Action<int> eventVideoStateChanged;
    public static event System.Action<int> eventJobFinished;
    public static event System.Action<int> eventSocialNetworkPost;
    public static event System.Action eventGamePaused;
    public static event System.Action eventGameResumed;
    public static event System.Action OnCreateMusicFinished;
    public static event OnShowCursorPad_delegate OnShowCursorPadEvent;
    public delegate void OnShowCursorPad_delegate(bool value);

    /// <summary>
    /// These are the last hour and day counters that Update has seen. -1 means none seen yet, so
    /// the first frame only seeds them and fires neither HourlyUpdate nor DailyUpdate.
    /// DailyUpdateAsync compares last_month with the agenda month to detect a month change.
    /// </summary>
    public int last_hour = -1;
    public int last_day = -1;
    public int last_month = -1;

    private static int lastday = -1;

    public const float friend_relation_decrease = 0.2f;

    /// <summary>
    /// Real seconds per in-game day for each situation Update can detect; a larger value slows game
    /// time. InitEngine overwrites all of them except the thinking constant from the Game_balance
    /// table, so these initializers only hold until it runs. With the default of 60 at speed factor
    /// 1, one in-game day lasts one real minute.
    /// </summary>
    private const float seconds_per_day_thinking = 50;
    public static float seconds_per_day_default = 60;
    public static float seconds_per_day_cine_actes = 200;
    private static float seconds_per_day_waiting_for_pc = 5f;
    private static float seconds_per_day_outside_house = 20;
    private static float seconds_per_day_party_convention = 300;
    private static float seconds_per_day_party_disco = 400;
    /// <summary>
    /// At 100000000 seconds per day, a 0.02 s frame advances current_day by only 2e-10, so the
    /// clock all but stalls while one of these values is in force.
    /// </summary>
    private static float seconds_per_day_concert_mine = 100000000;
    private static float seconds_per_day_concert_public = 400;
    private static float seconds_per_day_restaurante = 100000000;
    private static float seconds_per_day_resting = 20f;
    private static float seconds_per_day_studying_house = 30f;
    private static float seconds_per_day_default_house3 = 80f;
    private static float seconds_per_day_default_house4 = 100f;
    private static float seconds_per_day_default_house5 = 120f;
    private static float seconds_per_day_default_house6 = 120f;

    /// <summary>
    /// Holds the fraction of a day added by the latest Update frame. RealTimeUpdate passes it to
    /// each youtuber's UpdateStatus, and ChannelDAO.updateBufsDuration also consumes it.
    /// </summary>
    public float delta_time = 0.0f;

    /// <summary>
    /// Every per-day duration in Update is divided by this, except the waiting-for-PC one. A value
    /// of 0 or below halts time, because Update requires speed_factor &gt; 0. It is changed only
    /// through SetSpeedFactor, which broadcasts the new value.
    /// </summary>
    private float speed_factor = 1;
    public float SpeedFactor
    {
        get
        {
            return speed_factor;
        }
    }

    /// <summary>
    /// total_num_npcs is how many non-player youtubers createNewGame inserts. It is also the stock
    /// checkStorage reports for a food type not yet in foodStorage. The two youtuber counts set how
    /// many of those NPCs get channels for a gaming start versus a music or cooking start.
    /// </summary>
    private const float starting_money = 100f;
    private const int total_num_npcs = 99;
    public const int total_num_youtubers = 50;
    public const int total_num_youtubers_music = 80;

    /// <summary>
    /// Changed only by SpendMoney, SpendWithoutCheck and AddMoney, so every change also fires an
    /// EventMoneyChange. The public Money getter is read-only.
    /// </summary>
    private float money = starting_money;
    public float Money
    {
        get
        {
            return money;
        }
    }

    /// <summary>
    /// Game time in days. The integer part is the day number, and each 0.01 is what Update treats
    /// as an hour tick, so 12.37 is day 12, tick 1237. previous_day holds the value from before the
    /// latest frame's increment.
    /// </summary>
    public float current_day = 0;
    public float previous_day = 0;
    public float seconds_per_day;

    /// <summary>
    /// House index. Update gives houses 2 to 5 their own day lengths, and any other index uses the
    /// default. saveTime writes it to savegameData.House and load restores it from there.
    /// </summary>
    public int current_house = 0;

    // RADIOS
    public bool heMiradoNuevasRadios = false;

    /// <summary>
    /// Per-type food counts kept in memory. PurchaseFood adds to them and checkStorage reads them,
    /// while persistent ownership is recorded through FoodDAO.
    /// </summary>
    public Dictionary<FoodData.TYPE, int> foodStorage;

    public YoutuberController youtuber;
    public UnexpectedIntruders unexpectedIntruders;
    public DeliverySystem deliverySystem;
    public WorkData jobs;
    public Courses courses;
    public NPCController npc;
    public Events events;
    public TutorialManager tutorial;
    /// <summary>
    /// Id of the active savegame. It is static so code without an Engine can read it through
    /// GetSavegame. createNewGame sets it from the new record's Id.
    /// </summary>
    private static int savegame;
    /// <summary>
    /// YoutuberID of the selected character; it stays -1 until SelectYoutuberAt or SelectYoutuber
    /// sets one.
    /// </summary>
    private int _youtuberSelected = -1;
    public int youtuberSelected
    {
        get
        {
            return _youtuberSelected;
        }
    }

    public float numHoursWork = 0;

    public TechHealth techHealth;

    /// <summary>
    /// Timestamp in the sortable "s" format, written by saveTime and reset to empty by InitEngine.
    /// </summary>
    public string lastSavedTime = string.Empty;

    public WeeklyExpenses weeklyexpenses;
    public SocialNetworkDAO socialNetworkDAO;
    public LifeObjectivesDAO lifeObjectives = null;
    public AgendaDAO agendaDAO = null;

    /// <summary>
    /// game_paused stops the clock and is toggled by pause and resume. isTimePaused also stops time
    /// advancing in Update. InitEngine clears both.
    /// </summary>
    public bool game_paused = false;
    public bool isTimePaused;

    public EventController eventController = null;
    public Missions missions = null;
    public ProgressController progress = null;
    public MiniHistorias miniHistorias;
    public TalentTreeController talentController;
    public Narrativa narrativa;
    public ObjetivosNarrativa objetivos;
    public Collaborators collaborators = null;
    public ObjectsLoader objectsLoader = null;
    public GameShelf gamesShelf;
    public StoryFactory storyFactory = null;

    public AudioCore2 audioCore = null;

    /// <summary>
    /// Holds every video being produced or loaded from the database. LoadVideos rebuilds it,
    /// HourlyUpdateAsync advances each entry, and the lookup helpers near the end scan it from the
    /// last entry backwards.
    /// </summary>
    public List<VideoMaker> videoMaker;

    public static int GetSavegame()
    {
        return savegame;
    }

    public static void SetSavegame(int save)
    {
        savegame = save;
    }

    /// <summary>
    /// Returns null whenever Game.instance is missing, so callers that may run during startup or
    /// teardown must handle null.
    /// </summary>
    public static Engine Get()
    {
        if (Game.instance)
            return Game.instance.GetEngine();
        else return null;
    }

    /// <summary>
    /// Falls back to Gaming when no channel record exists yet, for example before createNewGame has
    /// created the player's channel.
    /// </summary>
    public static ChannelDAO.ChannelType GetChannelType()
    {
        DAO.Channel ch = ChannelDAO.getChannel();
        if (ch != null)
        {
            return (ChannelDAO.ChannelType)ch.Type;
        }
        else
        {
            return ChannelDAO.ChannelType.Gaming;
        }
    }

    /// <summary>
    /// Resets static DAO state for youtubers, friends and platforms, then creates every subsystem
    /// before any game is created or loaded. agendaDAO is built while current_day is still 0.
    /// Money, both day values and the hourly marker are set last.
    /// </summary>
    public Engine()
    {
        Debug.Log("Allocating engine");
        videoMaker = new List<VideoMaker>();
        YoutuberDAO.Reset();
        FriendData.InitFriendsAll();
        GamingPlatformDAO.ResetPlatforms();
        foodStorage = new Dictionary<FoodData.TYPE, int>();
        agendaDAO = new AgendaDAO(this, current_day);
        weeklyexpenses = new WeeklyExpenses();
        jobs = new WorkData();
        socialNetworkDAO = new SocialNetworkDAO();
        lifeObjectives = new LifeObjectivesDAO();
        unexpectedIntruders = new UnexpectedIntruders();
        deliverySystem = new DeliverySystem();
        techHealth = new TechHealth();
        courses = new Courses();
        npc = new NPCController();
        events = new Events();
        tutorial = new TutorialManager();
        youtuber = new YoutuberController();
        eventController = new EventController();
        progress = new ProgressController();
        miniHistorias = new MiniHistorias();
        narrativa = new Narrativa();
        objetivos = new ObjetivosNarrativa();
        talentController = new TalentTreeController();
        collaborators = new Collaborators();
        objectsLoader = new ObjectsLoader();
        storyFactory = new StoryFactory();
        youtuber.currentChannelIndex = 0;
        money = starting_money;
        previous_day = 0;
        current_day = 0;
        last_hourly_time = 0;
    }

    /// <summary>
    /// Grants the starter PC in station group 0 at no charge, both as an immediately owned and
    /// active gaming platform and as the basic PC technology item.
    /// </summary>
    public void GiveInitialStuff()
    {
        GamingPlatformDAO.PurchaseConsoleImmeadiate((int)GamingPlatformDAO.GamingPlatform.PC, 0);
        GamingPlatformDAO.SetActive(GamingPlatformDAO.GamingPlatform.PC, 0);

        TechnologyDAO.AddPurchaseBasicPC(0);
    }

    /// <summary>
    /// Marks as purchased the cloth item matching the piece the avatar currently wears in this
    /// slot, so the starting outfit counts as owned. If no item matches, nothing is added.
    /// </summary>
    void insertPrePurchasedCloth(CustomizerDAO.ClothType type, int sex)
    {
        DAO.Avatar_piece a = youtuber.avatar.GetPiece(type);
        DAO.Cloth_item it = ClothDAO.GetClothByPiece(a, sex);
        if (it != null)
        {
            ClothDAO.AddPurchaseCloth((int)it.Id);
        }
    }

    /// <summary>
    /// Coroutine that fills the database for a new savegame. It writes the savegame row, the
    /// player, 99 NPC youtubers with their channels, skills and avatar pieces, the player's
    /// channel, default cards, starter items, friend relations and the content library for the
    /// channel type. It yields between stages and every few records so the loading bar (0.57 to
    /// 0.65) can redraw. It reads Game.createdYoutuber and Game.newChannelName and clears each once
    /// used.
    /// </summary>
    public IEnumerator createNewGame(ChannelDAO.ChannelType type)
    {
        savegameData = new DAO.Savegame();
        Debug.Log("Create New Game: " + Game.createdYoutuber.name);
        savegameData.Id = 1;
        savegameData.Current_date = 0;
        savegameData.Save_date = DateTime.UtcNow.ToLocalTime().ToString("s");
        savegameData.Name = Game.createdYoutuber.name;
        savegameData.Money = starting_money;
        savegameData.Work_hours = 0;
        savegameData.Study_hours = 0;
        savegameData.Study_times = 0;
        savegameData.Last_week = 0;
        savegameData.Last_month = 0;
        savegameData.Arrow_times = 0;
        savegameData.Db_version = 0;
        // Random_hash is the MD5 of a random seven-digit number joined with the player and channel
        // names, so two games with identical names still get different hashes.
        savegameData.Random_hash = Utils.Md5Sum(UnityEngine.Random.Range(1000000, 9999999) + "_" + savegameData.Name + "_" + Game.newChannelName);
        savegameData.Save();
        // The save file name joins the player name, the channel name and a local yyyyMMddHHmmss
        // stamp, passed through getValidFilenameSecure.
        GameSaver.SetSaveGameName(LocaleManager.getValidFilenameSecure(savegameData.Name + "_" + Game.newChannelName + "_" + DateTime.UtcNow.ToLocalTime().ToString("yyyyMMddHHmmss")));
        UILoading.instance.SetPercent(0.57f);
        yield return null;
        // The Id of 1 set above becomes the static savegame value stamped on every record created
        // below.
        savegame = (int)savegameData.Id;

        // A customised youtuber replaces the controller built in the constructor. Its worn pieces
        // are then registered as owned clothes, one call per clothing slot.
        if (Game.createdYoutuber != null)
        {
            youtuber = Game.createdYoutuber;

            //glasses, hat, head, headset, legs, neck, piercing, shoes, torso
            insertPrePurchasedCloth(CustomizerDAO.ClothType.glasses, (int)youtuber.avatar.sex);
            insertPrePurchasedCloth(CustomizerDAO.ClothType.hat, (int)youtuber.avatar.sex);
            insertPrePurchasedCloth(CustomizerDAO.ClothType.head, (int)youtuber.avatar.sex);
            insertPrePurchasedCloth(CustomizerDAO.ClothType.headset, (int)youtuber.avatar.sex);
            insertPrePurchasedCloth(CustomizerDAO.ClothType.legs, (int)youtuber.avatar.sex);
            insertPrePurchasedCloth(CustomizerDAO.ClothType.neck, (int)youtuber.avatar.sex);
            insertPrePurchasedCloth(CustomizerDAO.ClothType.piercing, (int)youtuber.avatar.sex);
            insertPrePurchasedCloth(CustomizerDAO.ClothType.shoes, (int)youtuber.avatar.sex);
            insertPrePurchasedCloth(CustomizerDAO.ClothType.torso, (int)youtuber.avatar.sex);

            Game.createdYoutuber = null;
        }
        // The professional flag is set on the player whether or not a custom youtuber was
        // supplied, and is then persisted.
        youtuber.data.Is_professional = 1;
        youtuber.Save();
        UILoading.instance.SetPercent(0.58f);
        yield return null;
        {
            List<DAO.Youtuber> youtubers = new List<DAO.Youtuber>();
            // Builds 99 NPC records in memory with base skills of 1, random sex 0 or 1, a random
            // name, perk 1 to 6 and voice type 1 to 3 (Unity's int Range excludes the upper
            // bound). They are inserted in one batch afterwards. Because i % 5 == 0 yields at i =
            // 0, 5, 10 and so on, creation spreads over about 20 frames.
            for (int i = 0; i < total_num_npcs; i++)
            {
                DAO.Youtuber y = new DAO.Youtuber();

                y.Id_savegame = savegame;
                y.Sex = UnityEngine.Random.Range(0, 2);
                y.Player_controlled = -1;
                y.Is_professional = 0;
                y.Name = YoutuberController.GetRandomName((AvatarData.ESex)y.Sex);
                y.Perk = UnityEngine.Random.Range(1, 6 + 1);
                
                y.Acting = 1f;
                y.Scripting = 1f;
                y.Effects = 1f;
                y.Sound = 1f;
                y.Editing = 1f;
                y.Voice_type = UnityEngine.Random.Range(1, 4);
                
                youtubers.Add(y);
                if( i % 5 == 0)
                    yield return null;
            }
            YoutuberDAO.InsertMultipleYoutubers(youtubers);
        }
        UILoading.instance.SetPercent(0.59f);
        yield return null;

        // Music and cooking starts draw 80 non-player youtubers. The first 40 get the player's
        // channel type and full skills, and the rest get random channel types. The youtubers
        // returned by getRandomYoutubersNotControlledNotIn then get basic skills for that type. A
        // gaming start gives 50 youtubers random channel types instead.
        if (type == ChannelDAO.ChannelType.Music)
        {
            YoutuberSkillDAO.generatePlayerInitialSkills(YoutuberDAO.GetYoutuber(Get().youtuber.GetID()), ChannelDAO.ChannelType.Music);
            List<DAO.Youtuber> list = YoutuberDAO.GetRandomYoutubersNotControlled(total_num_youtubers_music);
            // Mathf.Min over a one-element array returns that element, so splitrange is 40.
            // GetRange then needs the drawn list to hold at least 40 entries.
            var splitrange = (int)Mathf.Min(new float[] { 40 });
            List<DAO.Youtuber> listMusics = list.GetRange(0, splitrange); //coger numero fijo de  youtubers de musica
            List<DAO.Youtuber> listRandom = list.GetRange(splitrange, list.Count - (splitrange)); // y el resto random

            yield return setYoutubersChannel(listMusics, ChannelDAO.ChannelType.Music, false);
            yield return setYoutubersChannel(listRandom, ChannelDAO.ChannelType.Music, true);

            Debug.Log("YOUTUBERS MUSICS = " + listMusics.Count);

            YoutuberSkillDAO.generateYoutubersSkills(ChannelDAO.ChannelType.Music, listMusics);
            list = YoutuberDAO.getRandomYoutubersNotControlledNotIn(listMusics);
            YoutuberSkillDAO.generateYoutubersBasicSkills(ChannelDAO.ChannelType.Music, list);
        }
        else if (type == ChannelDAO.ChannelType.Cocina)
        {
            YoutuberSkillDAO.generatePlayerInitialSkills(YoutuberDAO.GetYoutuber(Get().youtuber.GetID()), ChannelDAO.ChannelType.Cocina);
            List<DAO.Youtuber> list = YoutuberDAO.GetRandomYoutubersNotControlled(total_num_youtubers_music);
            var splitrange = (int)Mathf.Min(new float[] { 40 });
            List<DAO.Youtuber> listCocina = list.GetRange(0, splitrange); //coger numero fijo de  youtubers de musica
            List<DAO.Youtuber> listRandom = list.GetRange(splitrange, list.Count - (splitrange)); // y el resto random

            yield return setYoutubersChannel(listCocina, ChannelDAO.ChannelType.Cocina, false);
            yield return setYoutubersChannel(listRandom, ChannelDAO.ChannelType.Cocina, true);

            Debug.Log("YOUTUBERS COCINAS = " + listCocina.Count);
            YoutuberSkillDAO.generateYoutubersSkills(ChannelDAO.ChannelType.Cocina, listCocina);
            list = YoutuberDAO.getRandomYoutubersNotControlledNotIn(listCocina);
            YoutuberSkillDAO.generateYoutubersBasicSkills(ChannelDAO.ChannelType.Cocina, list);
        }
        else
        {
            List<DAO.Youtuber> list = YoutuberDAO.GetRandomYoutubersNotControlled(total_num_youtubers);
            yield return setYoutubersChannel(list, ChannelDAO.ChannelType.Gaming, true);
        }

        UILoading.instance.SetPercent(0.60f);

        int count = 0;

        // Gives every non-player youtuber an avatar. The first custom_avatars_pieces.Length of
        // them, in GetOtherYoutubers order, get handmade pieces chosen by index, and the rest get
        // random ones. All pieces are inserted in one batch.
        DAO.Avatar_pieces aps = new DAO.Avatar_pieces();
        {
            List<DAO.Youtuber> youtubers = new List<DAO.Youtuber>(YoutuberDAO.GetOtherYoutubers().ToArray());
            foreach (DAO.Youtuber e in youtubers)
            {
                if (count < AvataDataDAO.custom_avatars_pieces.Length)
                    aps.AddRange(AvataDataDAO.CreateCustom(e, count));
                else
                    aps.AddRange(AvataDataDAO.CreateRandom(e));

                count++;
            }
        }
        UILoading.instance.SetPercent(0.61f);
        yield return null;

        AvataDataDAO.InsertMultipleAvatarPieces(aps);

        UILoading.instance.SetPercent(0.62f);
        yield return null;

        // Runs only after all youtuber and avatar rows have been inserted, and before the exam is
        // scheduled and the player's channel is created.
        YoutuberDAO.Reset();
        
        ExamDAO.ScheduleNewExam(this, current_day);
        UILoading.instance.SetPercent(0.63f);

        // The player's channel uses the chosen type, the English market and the name entered at
        // creation; Game.newChannelName is emptied right after.
        ChannelDAO.createChannel(type, MarketData.MarketLanguages.English, youtuber.GetID(), Game.newChannelName, 0);
        
        Game.newChannelName = string.Empty;

        yield return null;

        CardsDAO.createDefaultCards(type, savegame);

        Debug.Log("New Savegame id: " + savegame);

        GiveInitialStuff();
        UILoading.instance.SetPercent(0.64f);
        yield return null;

        // Creates the starting relations, then two random Someone and two random Friend relations.
        // The result is cached in friendDatas, which SaveAsync and DailyUpdateAsync iterate.
        FriendData.CreateInitialRelations();
        FriendData.CreateRandomRelations(2, FriendData.EFriendRelation.Someone);
        FriendData.CreateRandomRelations(2, FriendData.EFriendRelation.Friend);

        friendDatas = FriendData.FindFriends();
        UILoading.instance.SetPercent(0.65f);

        yield return null;

        CompanyDAO.Init();

        // Only the library for the chosen channel type is generated. Music first initialises radio
        // and instrument data, and cooking first initialises utensils.
        if (type == ChannelDAO.ChannelType.Gaming)
        {
            GamingGameLibraryDAO.createLibrary(this, savegame);
        }
        else if (type == ChannelDAO.ChannelType.Music)
        {
            MusicLibraryDAO.Init();
            RadioDAO.Init();
            InstrumentDAO.Init();
            MusicLibraryDAO.createLibrary(this, savegame);
        }
        else if (type == ChannelDAO.ChannelType.Cocina)
        {
            UtensilioDAO.Init();
            CocinaLibraryDAO.createLibrary(this, savegame);
        }
        yield return null;
        // Seeding last_month here keeps the first DailyUpdateAsync from treating the starting
        // month as a change.
        last_month = agendaDAO.GetMonthFromDate(current_day);

        ClothDAO.addEmptyIfNeed((int)youtuber.avatar.sex);
    }

    /// <summary>
    /// For each youtuber, creates a channel, seeds channel experience from the new channel's views,
    /// updates the main level, then marks the youtuber professional and saves it. When random is
    /// set, each youtuber gets a type from MathFuncs.RandomRange over the ChannelType count,
    /// overwriting the type argument. current starts at 1, is passed to createChannel as a running
    /// index, and triggers a yield each time it reaches a multiple of 5.
    /// </summary>
    IEnumerator setYoutubersChannel(List<DAO.Youtuber> list, ChannelDAO.ChannelType type, bool random = false)
    {
        int current = 1;
        foreach (DAO.Youtuber yt in list)
        {
            if (random)
                type = (ChannelDAO.ChannelType)(MathFuncs.RandomRange(0, Enum.GetValues(typeof(ChannelDAO.ChannelType)).Length - 1));
            Channel ch = ChannelDAO.createChannel(type, MarketData.MarketLanguages.English, yt.Id, ChannelDAO.GetRandomChannelName(yt, type), current);
            YoutuberController.incYoutuberChannelExperience(yt, type, ch.Views);
            YoutuberController.UpdateYoutuberMainLevel(yt);

            yt.Is_professional = 1;
            yt.Save();
            current++;
            if (current % 5 == 0)
                yield return null;
        }
    }

    /// <summary>
    /// Copies the clock, money, house, last week and work hours into savegameData and writes it. It
    /// does nothing before a savegame has been created or loaded. The stored name becomes the
    /// player's name plus the save time as dd-MM-yyyy HH:mm. It also runs at the end of every
    /// hourly update.
    /// </summary>
    void saveTime()
    {
        if (savegameData == null)
            return;

        lastSavedTime = DateTime.UtcNow.ToString("s"); // De esta forma se guarda la hora actual del sistema

        savegameData.Current_date = current_day;
        savegameData.Save_date = lastSavedTime;
        savegameData.Money = Money;
        if (!String.IsNullOrEmpty(lastSavedTime))
        {
            savegameData.Name = youtuber.data.Name + " " + DateTime.Parse(lastSavedTime).ToString("dd-MM-yyyy HH:mm");
        }
        else
        {
            savegameData.Name = youtuber.data.Name + " " + DateTime.UtcNow.ToLocalTime().ToString("dd-MM-yyyy HH:mm");
        }
        savegameData.House = current_house;
        savegameData.Last_week = weeklyexpenses.last_week;
        savegameData.Work_hours = numHoursWork;
        savegameData.Save();
    }

    /// <summary>
    /// Starts SaveAsync on Game.instance and returns at once, so data is written over the following
    /// frames. Many purchase methods call this again after a successful SpendMoney, which queues a
    /// second save.
    /// </summary>
    public void save()
    {
        Game.instance.StartCoroutine(SaveAsync());
    }

    /// <summary>
    /// Does nothing while the video mini game popup is open. Otherwise it saves, in order: the
    /// savegame row, cached friend data, all youtubers, the player, every other player character,
    /// exams and channels, yielding between groups. Characters whose youtuberID equals the main
    /// youtuber's are skipped because youtuber.Save has already run.
    /// </summary>
    IEnumerator SaveAsync()
    {
        bool isSavingBlocked = false;
        if (UIController.instance != null && UIController.instance.activePopup != null && UIController.instance.activePopup is UIVideoMiniGame)
        {
            isSavingBlocked = true;
        }

        if (!isSavingBlocked)
        {
            saveTime();
            yield return null;
            if (friendDatas != null)
            {
                foreach (DAO.Friend_data fd in friendDatas)
                {
                    fd.Save();
                }
            }
            yield return null;
            yield return YoutuberDAO.SaveYoutubers();
            youtuber.Save();
            yield return null;
            foreach (PlayerStateManager pm in Game.instance.player)
            {
                if (pm != null && pm.youtuber != null && pm.youtuberID != youtuber.GetID())
                {
                    pm.youtuber.Save();
                }
            }
            yield return null;
            ExamDAO.Save();
            yield return null;
            ChannelDAO.Save();
            yield return null;
        }
        else
        {
            Debug.Log("not saved as it's blocked");
        }
    }

    /// <summary>
    /// Restores the savegame with the given id. It sets clock, money and house, rebuilds the player
    /// controller, runs InitEngine, then restores friend data, the week, work hours and the month.
    /// With no matching row it only logs. Any exception is logged with its stack trace and not
    /// rethrown.
    /// </summary>
    public void load(int id_savegame)
    {
        Debug.Log("ENGINE LOAD : " + id_savegame);
        try
        {
            DAO.Savegames savegamesD = new DAO.Savegames();
            savegamesD.FillData(o => (o.Id == id_savegame));
            if (savegamesD.Count > 0)
            {
                savegameData = savegamesD[0];

                // An infinite or NaN saved date is replaced by the publish date of the newest
                // video (descending sort, limit 1), or by 0 when no videos exist, and saved back
                // before use.
                if (float.IsInfinity(savegameData.Current_date) || float.IsNaN(savegameData.Current_date))
                {
                    Debug.Log("Es inifinity, cagada");
                    DAO.Videos videos = new DAO.Videos();
                    videos.FillData(null, (p1, p2) => {
                        int result;
                        result = p2.Publish_date.CompareTo(p1.Publish_date);
                        return result;
                    }, 1);
                    if (videos.Count > 0)
                    {
                        savegameData.Current_date = videos[0].Publish_date;
                    }
                    else
                    {
                        savegameData.Current_date = 0;
                    }
                    savegameData.Save();
                }


                current_day = savegameData.Current_date;
                // Setting last_hourly_time to the loaded day keeps the first hourly delta from
                // spanning all the time since day 0.
                last_hourly_time = savegameData.Current_date;
                money = savegameData.Money;
                current_house = (int)savegameData.House;

                // A new controller is built from the stored player row. It must exist before
                // InitEngine, which calls youtuber.SetOffsetAttributes.
                youtuber = new YoutuberController();
                youtuber.Init(YoutuberDAO.GetYoutuberPlayer());

                InitEngine();

                friendDatas = FriendData.FindFriends();

                weeklyexpenses.last_week = (int)savegameData.Last_week;
                numHoursWork = savegameData.Work_hours;

                last_month = agendaDAO.GetMonthFromDate(current_day);

                AnalyticsTracker.TrackEvent("Game", "GameSettings", "ContinueGame");
            }
            else
            {
                Debug.Log("no saves");
            }
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message);
            Debug.LogError(e.StackTrace);
            Debug.Log("wrong database");
        }
    }

    /// <summary>
    /// Rebuilds videoMaker from the database. Automatic videos still at the Idea step are deleted
    /// first. The rows loaded are those not Pending whose status is at least View or equals
    /// WaitingNeeds. Each row gets the VideoMaker subclass for its video type's channel, with
    /// VideoMakerGeneric as the fallback, and is loaded against current_day.
    /// </summary>
    private void LoadVideos()
    {
        DAO.Videos videos = new DAO.Videos();
        DAO.DAOExcel.Video.DeleteData(o => o.Id_savegame == GetSavegame() && o.Status == (int)VideoMaker.StepState.Idea && o.Automatic == 1);
        videos.FillData(o => o.Id_savegame == GetSavegame() && o.Status != (int)VideoMaker.StepState.Pending && (o.Status >= (int)VideoMaker.StepState.View || o.Status == (int)VideoMaker.StepState.WaitingNeeds));

        if (videoMaker != null)
        {

            // copy keeps the old list while videoMaker is replaced. Only entries with no data or
            // an Id below 1, that is never written to the database, are carried over.
            List<VideoMaker> copy = videoMaker;
            videoMaker = new List<VideoMaker>();
            foreach (VideoMaker vm in copy)
            {
                if (vm.data == null || vm.data.Id < 1)
                {
                    videoMaker.Add(vm);
                }
            }
        }
        else
        {
            videoMaker = new List<VideoMaker>();
        }
        foreach (DAO.Video v in videos)
        {
            VideoMaker vm;
            DAO.Video_type type = VideoMaker.GetVideoTypeDAO((VideoMaker.VideoType)v.Video_type);
            if (type.Channel_type == (long)ChannelDAO.ChannelType.Gaming)
            {
                vm = new VideoMakerGaming();
            }
            else if (type.Channel_type == (long)ChannelDAO.ChannelType.Music)
            {
                vm = new VideoMakerMusic();
            }
            else if (type.Channel_type == (long)ChannelDAO.ChannelType.Cocina)
            {
                vm = new VideoMakerCocina();
            }
            else
            {
                vm = new VideoMakerGeneric();
            }

            vm.Load(v, current_day);
            videoMaker.Add(vm);
        }

        // An unsaved current video (Id 0) is added back, replacing any entry with the same Id
        // found through Engine.Get().videoMaker. The pending video is restored the same way, but
        // only while the player is inside the house.
        if (currentWorkingVideoMaker != null && currentWorkingVideoMaker.data.Id == 0)
        {
            VideoMaker existing = Engine.Get().videoMaker.Find(v => (v.data.Id == currentWorkingVideoMaker.data.Id));
            if (existing == null)
            {
                videoMaker.Add(currentWorkingVideoMaker);
            }
            else
            {
                videoMaker.Remove(existing);
                videoMaker.Add(currentWorkingVideoMaker);
            }
        }
        if (Loader.IsInHouse() && pendingWorkingVideoMaker != null)
        {
            VideoMaker existing = Engine.Get().videoMaker.Find(v => (v.data.Id == pendingWorkingVideoMaker.data.Id));
            if (existing == null)
            {
                videoMaker.Add(pendingWorkingVideoMaker);
            }
            else
            {
                videoMaker.Remove(existing);
                videoMaker.Add(pendingWorkingVideoMaker);
            }
        }

    }

    /// <summary>
    /// Prepares a loaded game. It copies day lengths from the Game_balance table, converts old
    /// platform rows, then initialises the subsystems in a fixed order. LoadVideos runs before the
    /// channel type is read, and UIController.instance must already exist. It shows game over when
    /// savegameData.Unpayed is 2 or more, fires the GameStart stories and, for music channels,
    /// builds a fresh AudioCore2.
    /// </summary>
    public void InitEngine()
    {
        Debug.Log("InitEngine");

        seconds_per_day_default = DAO.DAOExcel.Game_balance.time_seconds_per_day_default.Value;
        seconds_per_day_cine_actes = DAO.DAOExcel.Game_balance.time_seconds_per_day_cine_actes.Value;
        seconds_per_day_waiting_for_pc = DAO.DAOExcel.Game_balance.time_seconds_per_day_waiting_for_pc.Value;
        seconds_per_day_outside_house = DAO.DAOExcel.Game_balance.time_seconds_per_day_outside_house.Value;
        seconds_per_day_party_convention = DAO.DAOExcel.Game_balance.time_seconds_per_day_party_convention.Value;
        seconds_per_day_party_disco = DAO.DAOExcel.Game_balance.time_seconds_per_day_party_disco.Value;
        seconds_per_day_concert_mine = DAO.DAOExcel.Game_balance.time_seconds_per_day_concert_mine.Value;
        seconds_per_day_concert_public = DAO.DAOExcel.Game_balance.time_seconds_per_day_concert_public.Value;
        seconds_per_day_restaurante = DAO.DAOExcel.Game_balance.time_seconds_per_day_restaurante.Value;
        seconds_per_day_resting = DAO.DAOExcel.Game_balance.time_seconds_per_day_resting.Value;
        seconds_per_day_studying_house = DAO.DAOExcel.Game_balance.time_seconds_per_day_studying_house.Value;
        seconds_per_day_default_house3 = DAO.DAOExcel.Game_balance.time_seconds_per_day_default_house3.Value;
        seconds_per_day_default_house4 = DAO.DAOExcel.Game_balance.time_seconds_per_day_default_house4.Value;
        seconds_per_day_default_house5 = DAO.DAOExcel.Game_balance.time_seconds_per_day_default_house5.Value;
        seconds_per_day_default_house6 = DAO.DAOExcel.Game_balance.time_seconds_per_day_default_house6.Value;
        // Runs on every InitEngine, so old owned-platform rows are converted before the subsystems
        // below are initialised.
        RepairPreviousDatabaseState();

        Logros.Init();
        socialNetworkDAO.RechargeFriends();
        socialNetworkDAO.RechargeMessages(YoutubersEnums.Socialmedia_Type.all);

        deliverySystem.Init();
        courses.Init();
        npc.Init();
        lastSavedTime = string.Empty;
        events.Initialize();
        ExamDAO.Init();

        courses.ReUpdate();
        CastigDAO.Init();
        agendaDAO.Init();
        missions = new Missions();
        eventController.Init();
        miniHistorias.Init();

        deliverySystem.isShowing = false;
        deliverySystem.SetDeliveries();
        game_paused = false;
        isTimePaused = false;

        youtuber.SetOffsetAttributes();
        unexpectedIntruders.Init();
        TechnologyDAO.SetHighestModelLevelActive();
        ChannelDAO.Init();
        MissionDAO.Reset();
        LoadVideos();
        // ChannelDAO.getChannel() must return a channel here, because its Type selects the
        // narrative, tutorial, story and talent data loaded in the block below.
        ChannelDAO.ChannelType ch_type = (ChannelDAO.ChannelType)ChannelDAO.getChannel().Type;
        {
            jobs.Init();

            CompanyDAO.Init();
            MusicLibraryDAO.Init();
            InstrumentDAO.Init();
            GamingGameLibraryDAO.Init();

            narrativa.Init(ch_type);
            tutorial.Init(ch_type);
            storyFactory.InitFactory(ch_type);
            lifeObjectives.Init();
            talentController.loadTalents(ch_type);
            missions.PreloadMissions();

            CardsDAO.checkActiveCards();
            UIController.instance.Initialize();

            if (Engine.Get().savegameData.Unpayed >= 2)
            {
                UIController.instance.ShowGameOver();
                RealtimeCharacterGenerator.Instance.SetTrigger(RealtimeCharacterGenerator.eAnimTrigger.Hint, UIController.instance.popRival.renderTextureId);
            }
        }

        storyFactory.CheckCreateStories(Story.StoryEvent.GameStart);

        CreateAudiocore();
    }

    /// <summary>
    /// Public entry that only rebuilds the audio core; it does nothing unless the channel is music.
    /// </summary>
    public void initSoloAudioCore()
    {
        CreateAudiocore();
    }

    /// <summary>
    /// Destroys the AudioCore2 found under Game.instance, inactive ones included, then creates a
    /// new one parented to Game.instance, so repeated calls leave one instance. The code after
    /// AddComponent expects an AudioSource on the new object and turns off its playOnAwake.
    /// </summary>
    private void CreateAudiocore()
    {
        if (GetChannelType() != ChannelDAO.ChannelType.Music)
            return;

        AudioCore2 oldAudiocore = Game.instance.GetComponentInChildren<AudioCore2>(true);
        if(oldAudiocore != null)
        {
            GameObject.Destroy(oldAudiocore.gameObject);
        }

        GameObject go = new GameObject("AudioCore2");
        audioCore = go.AddComponent<AudioCore2>();

        go.GetComponent<AudioSource>().playOnAwake = false;

        go.transform.SetParent(Game.instance.transform);
    }

    /// <summary>
    /// Only the closet, card game and missions screens count as not pausable. Any other screen,
    /// null included, returns true.
    /// </summary>
    public bool is_animation_pausable_screen(UIGenericScreen screen)
    {
        if (screen is UIClosetScreen || screen is UIVideoCardsGame || screen is UIMissions)
            return false;

        return true;
    }

    public float getGlobalStatus()
    {
        return ChannelDAO.average_status;
    }

    /// <summary>
    /// Pausing music uses audioCore, which CreateAudiocore builds only for music channels. Here
    /// game_paused is set before Game.Pause and eventGamePaused fires last. resume fires
    /// eventGameResumed before calling Game.Resum.
    /// </summary>
    public void pause()
    {
        if (GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            Get().audioCore.PauseMusic();
        }
        game_paused = true;
        Game.instance.Pause();
        if (eventGamePaused != null)
        {
            eventGamePaused();
        }
    }

    public void resume()
    {
        if (GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            Get().audioCore.UnPauseMusic();
        }
        game_paused = false;
        if (eventGameResumed != null)
        {
            eventGameResumed();
        }
        Game.instance.Resum();
    }

    /// <summary>
    /// Per-frame clock. It does nothing while Game is missing or loading, and the tutorial updates
    /// even while paused. Otherwise it takes seconds_per_day from the first matching case: resting,
    /// thinking, party places, cooking challenge, waiting for PC, job, exam or outside video,
    /// studying, houses 2 to 5, else the default. It then advances current_day by Time.deltaTime
    /// divided by that value.
    /// </summary>
    public void Update()
    {
        if ((Game.instance == null) || Game.instance.loading)
            return;

        tutorial.Update();
        
        if (!game_paused)
        {
            // When isTimePaused is set or speed_factor is 0 or below, time stops but
            // seconds_per_day keeps its last value; only a full pause sets it to 0.
            if (!isTimePaused && speed_factor > 0)
            {
                seconds_per_day = seconds_per_day_default / speed_factor;
                if (youtuber.action == YoutuberController.YoutuberAction.Resting)
                {
                    seconds_per_day = seconds_per_day_resting / speed_factor;
                }
                else if (youtuber.action == YoutuberController.YoutuberAction.Thinking)
                {
                    seconds_per_day = seconds_per_day_thinking / speed_factor;
                }
                else if (Game.instance.isParty || Game.instance.isPartyOutside)
                {
                    // The party checks come before the place checks below, so a disco during a
                    // party uses the disco length. A party at a place matching none of the listed
                    // types keeps the default set above.
                    if ((Game.instance.place != null) && (Game.instance.place as Discoteca) != null)
                    {
                        seconds_per_day = seconds_per_day_party_disco / speed_factor;
                    }
                    else
                    {
                        if ((Game.instance.place != null) && (((Game.instance.place as CineMobile) != null) || ((Game.instance.place as Cine) != null) || ((Game.instance.place as Actes) != null)))
                        {
                            seconds_per_day = seconds_per_day_cine_actes / speed_factor;
                        }
                        else if ((Game.instance.place != null) && ((Game.instance.place as Presentacio) != null))
                        {
                            seconds_per_day = seconds_per_day_party_convention / speed_factor;
                        }
                        else if ((Game.instance.place != null) && ((Game.instance.place as Concierto) != null))
                        {
                            // A concert uses the concert_mine length only when the band's event
                            // has Is_game == 1; otherwise it uses the public concert length.
                            if ((Concierto.musicBand != null) && (Concierto.musicBand.evento != null) && (Concierto.musicBand.evento.Is_game == 1))
                            {
                                seconds_per_day = seconds_per_day_concert_mine / speed_factor;
                            }
                            else
                            {
                                seconds_per_day = seconds_per_day_concert_public / speed_factor;
                            }
                        }
                    }
                }
                else if ((Game.instance.place != null) && ((Game.instance.place as DesafioCocina) != null))
                {
                    seconds_per_day = seconds_per_day_restaurante / speed_factor;
                }
                else if (youtuber.action == YoutuberController.YoutuberAction.WaitingForPC)
                {
                    // This value is not divided by speed_factor, so waiting for the PC takes the
                    // same real time at any speed.
                    seconds_per_day = seconds_per_day_waiting_for_pc;
                }
                else if (youtuber.action == YoutuberController.YoutuberAction.DoingJob || youtuber.action == YoutuberController.YoutuberAction.Exam || youtuber.action == YoutuberController.YoutuberAction.VideoOutside)
                {
                    seconds_per_day = seconds_per_day_outside_house / speed_factor;
                }
                else if (youtuber.action == YoutuberController.YoutuberAction.Studying)
                {
                    seconds_per_day = seconds_per_day_studying_house / speed_factor;
                }
                else if (current_house == 2)
                {
                    seconds_per_day = seconds_per_day_default_house3 / speed_factor;
                }
                else if (current_house == 3)
                {
                    seconds_per_day = seconds_per_day_default_house4 / speed_factor;
                }
                else if (current_house == 4)
                {
                    seconds_per_day = seconds_per_day_default_house5 / speed_factor;
                }
                else if (current_house == 5)
                {
                    seconds_per_day = seconds_per_day_default_house6 / speed_factor;
                }


                previous_day = current_day;
                // Worked example: the 60 s default at speed 2 gives 30 s per day. A 0.02 s frame
                // then adds 0.02 / 30 ≈ 0.00067 days, so an hour tick (0.01 day) passes about
                // every 0.3 s.
                delta_time = Time.deltaTime / seconds_per_day;
                current_day += delta_time;


                // hour counts hundredths of a day since day 0, not the hour within the current
                // day, so it never wraps. Every change of day also changes hour.
                int hour = (int)Mathf.Floor(current_day * 100f);
                int day = (int)Mathf.Floor(current_day);


                // Only inequality is tested, so a frame that jumps over several ticks still fires
                // HourlyUpdate or DailyUpdate just once.
                if (hour != last_hour)
                {

                    if (last_hour == -1)
                    {
                        last_hour = 0;
                    }
                    else
                    {
                        HourlyUpdate();
                    }
                }
                if (day != last_day)
                {

                    if (last_day == -1)
                        last_day = 0;
                    else
                    {
                        DailyUpdate(day);
                    }
                }

                // On music channels, days whose number is a multiple of 5 check for new radios
                // once. The flag is cleared on other days so the next multiple fires again; for
                // example, day 10.0 to 10.99 checks once and day 11 resets.
                if (Engine.GetChannelType() == ChannelDAO.ChannelType.Music)
                {
                    int ceil = (int)Mathf.Floor(current_day);
                    if (ceil % 5 == 0 && heMiradoNuevasRadios == false)
                    {
                        RadioDAO.CheckNewRadios(current_day);
                        heMiradoNuevasRadios = true;
                    }
                    else if (ceil % 5 != 0 && heMiradoNuevasRadios == true)
                    {
                        heMiradoNuevasRadios = false;
                    }
                }

                ChannelDAO.updateBufsDuration(delta_time);
                RealTimeUpdate(day);

                // Stored after the updates, so this frame's values become the baseline for the
                // next comparison.
                last_day = day;
                last_hour = hour;
                resumeQueueActions();
            }
        }
        else
        {
            seconds_per_day = 0;
        }
    }

    /// <summary>
    /// For each automatic video owned by player 0, looks at its video creation action. If that
    /// action targets an instrument, is not active and the instrument's next user is player 0, the
    /// action is resumed. This runs on every frame in which time advances.
    /// </summary>
    void resumeQueueActions()
    {
        for(int i=0; i< videoMaker.Count; i++)
        {
            if(videoMaker[i].PlayerManager.GetInstanceID() == Game.instance.player[0].GetInstanceID() && videoMaker[i].data.Automatic > 0)
            {
                int icolateActions = 0;
                OrderQueue act = videoMaker[i].PlayerManager.getVideoCreateActionQueue(out icolateActions);
                if(act != null && act.targetObject != null && (act.targetObject as TGenericInstrument) != null)//instrument
                {
                    PlayerStateManager psm = act.targetObject.NextUser();
                    if (!act.isActive && psm != null && psm == Game.instance.player[0])
                    {
                        psm.ResumAction(act);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Day value at the previous hourly run. HourlyUpdateAsync subtracts it to get hourly_delta,
    /// and load sets it to the loaded day.
    /// </summary>
    float last_hourly_time = 0;
    /// <summary>
    /// Each hour tick starts its own coroutine; nothing here waits for an earlier one to finish.
    /// </summary>
    void HourlyUpdate()
    {
        Game.instance.StartCoroutine(HourlyUpdateAsync());
    }

    /// <summary>
    /// Spreads hourly work over many frames: ExamDAO and CastigDAO, events and intruders, NPCs, the
    /// agenda, mini stories, each video's state with one video per frame, hourly stories, channel
    /// status, deliveries, narrative and social posts, and finally saveTime. hourly_delta is the
    /// day span since the previous run, about 0.01 but larger after a skipped tick.
    /// </summary>
    IEnumerator HourlyUpdateAsync()
    {
        // hourly_delta is fixed before the first yield, while current_day keeps moving as later
        // steps run in later frames.
        float hourly_delta = current_day - last_hourly_time;
        last_hourly_time = current_day;

        ExamDAO.Update(current_day);
        CastigDAO.Update(current_day);

        yield return null;
        events.Update();
        unexpectedIntruders.Update();

        yield return null;
        npc.HourlyUpdate();

        yield return null;
        agendaDAO.HourlyUpdate();

        yield return null;
        miniHistorias.Update();

        yield return null;

        // Count is read on each pass, so videos added during the yields are still reached in this
        // run.
        int i = 0;
        while (i < videoMaker.Count)
        {
            VideoMaker vm = videoMaker[i];
            vm.UpdateCurrentState(current_day, hourly_delta);
            storyFactory.CheckStories(Story.StoryEvent.VideoHourlyUpdate, vm);
            yield return null;

            i++;
        }

        storyFactory.CheckCreateStories(Story.StoryEvent.HourlyUpdate);
        storyFactory.CheckStories(Story.StoryEvent.HourlyUpdate, null);

        yield return null;
        ChannelDAO.updateHourStatus(savegame, youtuber.GetID(), hourly_delta);
        deliverySystem.Update();

        yield return null;
        narrativa.OnNewHourEvent();

        socialNetworkDAO.publishDailyMessage(current_day, lastday, youtuber);
        yield return null;

        saveTime();
        yield return null;
    }

    void DailyUpdate(int day)
    {
        Game.instance.StartCoroutine(DailyUpdateAsync(day));
    }

    /// <summary>
    /// Spreads daily work over many frames. A month change resets monthly network stats, sends
    /// progression analytics and marks an autosave. It then charges weekly expenses, updates the
    /// content libraries for the channel type and the companies, decays friend relations, schedules
    /// weddings, saves friends, exams and courses, starts the AI channel update, and runs the
    /// channel, social, narrative, cleanup and story steps.
    /// </summary>
    IEnumerator DailyUpdateAsync(int day)
    {
        bool era_nuevo_mes = false;
        int month = agendaDAO.GetMonthFromDate(current_day);
        if (month != last_month)
        {
            NetworkDAO.ResetMonthlyStats();
            last_month = month;
            TrackGameState("Progression_time_" + GetChannelType().ToString(), "Month_" + month);
            era_nuevo_mes = true;
        }

        SubscriberTrophies.DailyCheck();

        yield return null;
        // weeklyexpenses.Update returns the amount due. It is charged only when it is at least 1,
        // and through SpendWithoutCheck, so money may go below zero.
        float moneyUpdate = weeklyexpenses.Update(current_day, current_house);
        if(moneyUpdate >= 1)
        {
            SpendWithoutCheck(moneyUpdate);
        }
        yield return null;

        if (GetChannelType() == ChannelDAO.ChannelType.Gaming)
        {
            // Yielding the returned IEnumerator makes this coroutine wait until the library update
            // finishes before moving on.
            yield return GamingGameLibraryDAO.Update(current_day, day, savegame, 1);
            GamingGamesOwnedDAO.UpdateOwneds();

            yield return null;
        }
        else if (GetChannelType() == ChannelDAO.ChannelType.Music)
        {
            yield return MusicLibraryDAO.Update(current_day, day, savegame, 1);
            yield return YoutuberSkillDAO.Update(current_day, day, savegame, 1);
        }
        else if (GetChannelType() == ChannelDAO.ChannelType.Cocina)
        {
            yield return CocinaLibraryDAO.Update(current_day, day, savegame, 1);
            yield return YoutuberSkillDAO.Update(current_day, day, savegame, 1);
        }
        yield return CompanyDAO.Update(current_day, day, savegame, 1);
        
        FriendData.DailyDecreaseRelation();

        npc.DailyUpdate();

        yield return null;

        // Each friend with the Engaged relation gets a wedding event whenever
        // EventDAO.AddWeddingEvent returns one, plus an agenda row 10 days after today's floor.
        // Every friend row is saved either way.
        foreach (DAO.Friend_data fd in friendDatas)
        {
            if (fd.Relation == (int)FriendData.EFriendRelation.Engaged)
            {
                DAO.Event e = EventDAO.AddWeddingEvent((int)fd.Youtuber);
                if (e != null)
                {
                    Engine.Get().agendaDAO.InsertNewRow(Mathf.FloorToInt(Engine.Get().current_day) + 10, Mathf.FloorToInt(Engine.Get().current_day), "event_name_wedding", YoutubersEnums.AgendaDAORowType.wedding, string.Empty);
                    Engine.Get().events.AddIncomingEvent(e);
                }
            }

            fd.Save();
        }
        ExamDAO.Save();

        yield return null;
        courses.Save();

        yield return null;
        // Runs as a separate coroutine, so the AI channel pass proceeds alongside the remaining
        // daily steps instead of before them.
        Game.instance.StartCoroutine(UpdateOtherChannels());

        yield return null;
        events.CheckNewEventTypes();

        yield return null;
        ChannelDAO.UpdateDailyChannelStats(savegame, youtuber.GetID(), 1);

        yield return null;
        socialNetworkDAO.DaylyUpdate();

        yield return null;
        NetworkDAO.DeleteBanneds();

        yield return null;
        narrativa.OnNewDayEvent();

        yield return null;
        GameSaver.ClearOldSavegameData(current_day);

        yield return null;
        storyFactory.CheckCreateStories(Story.StoryEvent.DailyUpdate);
        // Autosave happens only on the day a new month is detected, and only when Unpayed is 0.
        if (era_nuevo_mes && Engine.Get().savegameData.Unpayed == 0)
        {
            Game.instance.AutoSave();
        }
    }

    /// <summary>
    /// Per-frame updates: each player's youtuber status with this frame's delta_time, every TObject
    /// flagged hasUpdate, and, outside the house, a moral change for the channel.
    /// </summary>
    void RealTimeUpdate(int new_day)
    {
        PlayerStateManager player = null;
        for (int i = 0; i < Game.instance.player.Length; i++)
        {
            player = Game.instance.player[i];
            if (player != null && player.youtuber != null)
            {
                player.youtuber.UpdateStatus(current_day, delta_time);
            }
        }

        TObject tobject = null;
        for (int i = 0; i < Game.instance.tObjects.Count; i++)
        {
            tobject = Game.instance.tObjects[i];
            if (tobject != null && tobject.hasUpdate)
            {
                tobject.MyUpdate();
            }
        }

        if (!Loader.IsInHouse())
        {
            Channel ch = ChannelDAO.getChannel();
            float val = 10;
            Moral_system_actions_data data = MoralSystemDAO.GetMoralAction(MoralSystemDAO.Type.expose, MoralSystemDAO.Action.evento, ch.Subscribers);
            if (data != null)
            {
                // Spreads the per-day Add amount over real time using the default day length,
                // regardless of speed. For example, Add 6 with a 60 s default and a 0.02 s frame
                // gives 0.002. When no data matches, 10 is applied each frame.
                val = data.Add / seconds_per_day_default * Time.deltaTime;
            }
            else
            {
                val = 10;
            }
            ChannelDAO.UpdateMoral(ch, 0, 0, val, false);
        }
    }

    /// <summary>
    /// Updates the AI channels one per frame, each with its non-banned network user (null if none)
    /// and a running index. Null channels are skipped without advancing the index. All changes are
    /// saved in bulk only after the loop ends.
    /// </summary>
    IEnumerator UpdateOtherChannels()
    {
        DAO.Network_users netUsers = NetworkDAO.GetAllNetworkUsers();
        List<DAO.Channel> other_channels = ChannelDAO.getOthersChannelsList();
        yield return null;

        DAO.Network_user networkUser = null;
        int channelIndex = 0;
        foreach (DAO.Channel channel in other_channels)
        {
            if (channel == null) continue;
            networkUser = netUsers.Find(nu => (nu.Id_channel == channel.Id && nu.Banned == 0));
            ChannelDAO.updateAIChannel(channel, networkUser, current_day, channelIndex);
            channelIndex++;
            yield return null;
        }
        ChannelDAO.SaveOtherChannelChanges(other_channels);
        NetworkDAO.SaveOtherNetworkChanges(netUsers);
    }

    /// <summary>
    /// Deducts without checking, so money can go negative. It still saves, plays the purchase sound
    /// and fires EventMoneyChange with the price.
    /// </summary>
    public void SpendWithoutCheck(float price)
    {
        money -= price;
        save();
        SoundManager.playSound("purchase");
        EventMessagingManager.TriggerEvent(new EventMoneyChange(price));
    }
    /// <summary>
    /// Charges only when money covers the price: 100 money buys a 100 item but not a 100.5 one.
    /// Otherwise it returns false and changes nothing. Most purchase methods below gate their own
    /// work on this result.
    /// </summary>
    public bool SpendMoney(float price)
    {
        if (Money >= price)
        {
            money -= price;
            save();
            SoundManager.playSound("purchase");
            EventMessagingManager.TriggerEvent(new EventMoneyChange(price));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Accepts any value. Update halts time for 0 or below and otherwise divides day lengths by it,
    /// so 2 halves every day length.
    /// </summary>
    public void SetSpeedFactor(float newVal)
    {
        speed_factor = newVal;
        EventMessagingManager.TriggerEvent(new EventSpeedFactorChange(speed_factor));
    }

    public void AddMoney(float price)
    {
        AddMoney(price, true);
    }

    /// <summary>
    /// Adds the amount, plays the purchase sound, passes the new total to the narrative and fires
    /// EventMoneyChange with the added amount. Unlike SpendMoney, it starts no save.
    /// </summary>
    public void AddMoney(float price, bool save_data)
    {
        SoundManager.playSound("purchase");
        money += price;

        narrativa.OnAddMoneyEvent(money);
        EventMessagingManager.TriggerEvent(new EventMoneyChange(price));
    }

    //***************************************************************
    public void purchaseConsole(GamingPlatformDAO.GamingPlatform platf, int group)
    {
        // The price depends on the platform and current_day. On success the console is recorded as
        // purchased, and a delivery plus an agenda row keyed console_<id> are scheduled for today
        // plus the delivery time.
        DAO.Gaming_platform platform = DAO.DAOExcel.Gaming_platform.getByid((int)platf);
        if (SpendMoney(GamingGameLibraryDAO.GetConsolePrice(platform, current_day)))
        {
            GamingPlatformDAO.PurchaseConsole((int)platf, group);
            DeliveryDataDAO.AddConsoleDelivery(platform, group, Engine.Get().current_day + deliverySystem.GetDeliveryTime());
            Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, "console_" + (int)platf);
            save();

            if(platf == GamingPlatformDAO.GamingPlatform.ConsoleB2G2)
            {
                Logros.Unlock(Logros.LogroID.ACH_PLAYSTUDIOS);
            }
        }
    }

    
    public void purchaseGame(DAO.Gaming_game game)
    {
        if (SpendMoney(GamingGameLibraryDAO.GetEditionPrice(game)))
        {
            // A game that has not launched yet is still paid for and marked Delivering, but no
            // delivery or agenda row is scheduled for it here.
            if (game.Launch_date <= Engine.Get().current_day)
            {
                DeliveryDataDAO.AddGameDelivery(game, Engine.Get().current_day + deliverySystem.GetDeliveryTime());
                Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, "game_" + game.Id);
            }

            GamingGamesOwnedDAO.AddPurchasedGame((int)game.Id, StoreDAO.PuchaseState.Delivering);
            save();
            Engine.Get().missions.SetProgressByObjective("mis_buy_game", 1);
        }
    }

    /// <summary>
    /// Gift version of purchaseGame: nothing is charged, and the delivery is scheduled whatever the
    /// launch date.
    /// </summary>
    public void CompanyGamePresent(DAO.Gaming_game game)
    {
        DeliveryDataDAO.AddGameDelivery(game, Engine.Get().current_day + deliverySystem.GetDeliveryTime());
        Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "agenda_present_delivery", YoutubersEnums.AgendaDAORowType.delivery, "game_" + game.Id);
        GamingGamesOwnedDAO.AddPurchasedGame((int)game.Id, StoreDAO.PuchaseState.Delivering);
        save();
    }

    //////////////////////////
    //SONG COMPANY PRESENTS.//
    /////////////////////////
    public void CompanySongPresent(DAO.Music_song song)
    {
        // Gifted song: nothing is charged. It adds an agenda row for today plus the delivery time
        // and marks the song Delivering.
        Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "_song_delivery_agenda", YoutubersEnums.AgendaDAORowType.delivery, "song_" + (int)song.Id);
        MusicSongsOwnedDAO.AddPurchasedSong((int)song.Id, StoreDAO.PuchaseState.Delivering);
        save();
    }

    //////////////////////////
    //RECETAS COMPANY PRESENTS.//
    /////////////////////////
    public void CompanyRecetaPresent(DAO.Cocina_receta receta)
    {
        // Gifted recipe: nothing is charged. It schedules the delivery and the agenda row and
        // marks the recipe Delivering.
        DeliveryDataDAO.AddRecetaDelivery(receta, Engine.Get().current_day + deliverySystem.GetDeliveryTime());
        Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "cook_recipe_delivery_agenda", YoutubersEnums.AgendaDAORowType.delivery, "receta_" + (int)receta.Id);
        CocinaRecetaOwnedDAO.AddPurchasedReceta((int)receta.Id, StoreDAO.PuchaseState.Delivering);
        save();
    }

    public void purchaseSong(DAO.Music_song song)
    {
        // Same flow as purchaseGame, charging the song's own Price with no perk multiplier. An
        // unreleased song is paid for and marked Delivering without a scheduled delivery.
        if (SpendMoney(song.Price))
        {
            if (song.Launch_date <= Engine.Get().current_day)
            {
                DeliveryDataDAO.AddSongDelivery(song, Engine.Get().current_day + deliverySystem.GetDeliveryTime());
                Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, "song_" + (int)song.Id);
            }
            MusicSongsOwnedDAO.AddPurchasedSong((int)song.Id, StoreDAO.PuchaseState.Delivering);
            save();
            Engine.Get().missions.SetProgressByObjective("mis_buy_song", 1);
        }
    }

    public void refreshSongLicence(DAO.Music_song song)
    {
        // Charges the full song price again to renew its licence; nothing happens if that cannot
        // be paid.
        if (SpendMoney(song.Price))
        {
            MusicSongsOwnedDAO.refreshSongLicence((int)song.Id);
        }
    }

    public void purchaseInstrument(DAO.Instrument_data instrument)
    {
        // Besides the purchase, delivery and agenda row, it checks the single-instrument
        // achievement and whether every instrument is now owned.
        if (SpendMoney(instrument.Price))
        {
            InstrumentDAO.PurchaseInstrument(instrument);
            DeliveryDataDAO.AddInstrumentDelivery(instrument, 1, Engine.Get().current_day + deliverySystem.GetDeliveryTime());
            Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, "instrument_" + instrument.Id);
            save();

            if (instrument.Id == 24)
            {//violin id
                Logros.Unlock(Logros.LogroID.ACH_VIOLIN);
            }
            checkLogroFullInstrumentos();
        }
    }

    public void purchaseLicenseUpgrade(DAO.Royalty_data royalty)
    {
        // On success it sets the royalty level, updates the licences of owned songs and
        // recalculates song prices. save runs whether or not the charge went through.
        if (SpendMoney(royalty.Price))
        {
            MusicLibraryDAO.setRoyaltyLevel((int)royalty.Id);
            MusicSongsOwnedDAO.updateSongLicences((int)royalty.Id);
            MusicLibraryDAO.recalculateSongPrices();
        }
        save();
    }

    public void PayConcertCreation(float amount)
    {
        // Charges the amount when affordable; save runs either way, and the caller is not told
        // whether the charge succeeded.
        SpendMoney(amount);
        save();
    }

    //***************************************************************
    public void purchaseIngredient(DAO.Cocina_ingrediente_data ingredient, int amount, float price)
    {

        // Charges price × amount, so 3 units at 2.5 cost 7.5. The units are added only if that
        // total is affordable, and no delivery is involved.
        if (SpendMoney(price * amount))
        {
            IngredienteDAO.PurchaseIngredient((int)ingredient.Id, amount);
        }

    }

    public void purchaseUtensilio(DAO.Cocina_utensilio_data utensilio, float price)
    {
        // On success it records the utensil and schedules its delivery and agenda row. The two
        // achievement checks after this block run whether or not the purchase succeeded.
        if (SpendMoney(price))
        {
            UtensilioDAO.PurchaseUtensilio(utensilio);
            DeliveryDataDAO.AddUtensilioDelivery(utensilio, 1, Engine.Get().current_day + deliverySystem.GetDeliveryTime());
            Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, "utensilio_" + utensilio.Id);
        }

        if (utensilio.Id == 26)
        {//cook desk id
            Logros.Unlock(Logros.LogroID.ACH_CHEFDESK);
        }
        checkLogroFullUtensilios();
    }

    public bool PurchaseCourse(DAO.Course c)
    {
        // The price is scaled by 1 plus the ShopPrices perk powerup p, so p = 0.1 turns 200 into
        // 220. Only the charge happens here.
        float perkMultiplier = 1f + Engine.Get().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
        return SpendMoney(c.Price * perkMultiplier);
    }

    public int checkStorage(FoodData.TYPE _type)
    {
        // An unknown food type is first added with total_num_npcs (99) units. PurchaseFood, by
        // contrast, starts a new type at 0.
        if (!foodStorage.ContainsKey(_type))
        {
            foodStorage.Add(_type, total_num_npcs);
        }
        return foodStorage[_type];
    }

    /// <summary>
    /// Eats one unit of food for player, or player 0 when null. With no player it returns silently,
    /// and when food is null or not owned it clears the player's action. A paused game is resumed
    /// first. Unless endless, reward is the food's hunger reward. Eating proceeds when the food or
    /// call is endless or stock is positive. Quantity drops only when positive, so endless food at
    /// 0 stays at 0.
    /// </summary>
    public void EatFood(DAO.Food_data food, PlayerStateManager player = null, bool endless = false, float reward = -1)
    {
        if (player == null)
        {
            player = Game.instance.player[0];
        }
        if (player == null)
        {
            return;
        }
        if (food == null)
        {
            player.currentAction = EPlayerActions.PA_None;
            return;
        }
        if (Get() != null && Get().game_paused)
        {
            Get().resume();
        }

        DAO.Food_owned foodOwned = FoodDAO.GetOwned((FoodData.TYPE)food.Type);
        if (foodOwned == null)
        {
            player.currentAction = EPlayerActions.PA_None;
            return;
        }

        if (!endless)
        {
            reward = food.Hunger_reward;
        }

        if (food.Endless == 1 || endless || foodOwned.Quantity > 0)
        {
            if (foodOwned.Quantity > 0)
            {
                foodOwned.Quantity--;
            }
            foodOwned.Save();

            // When the player is in the freezer state, that state receives the hunger and energy
            // rewards and starts incrementing before the freezer animations play.
            if(player.currentState != null && player.currentState is PlayerUseFreezerState)
            {
                (player.currentState as PlayerUseFreezerState).totalHungerReward = reward;
                (player.currentState as PlayerUseFreezerState).totalEnergyReward = food.Energy_reward;
                (player.currentState as PlayerUseFreezerState).StartIncrement();
            }

            player.AnimatorSetBool("freezerDrink", (food.Solid == 0));
            player.AnimatorSetTrigger("freezer_in");
        }
        else
        {
            player.currentAction = EPlayerActions.PA_None;
        }
    }

    /// <summary>
    /// Charges price × perk multiplier × count; a price of 4 at multiplier 1 for 3 units costs 12.
    /// On success it adds the count to foodStorage and FoodDAO, saves and checks the seasonal
    /// achievements.
    /// </summary>
    public void PurchaseFood(FoodData.TYPE _type, int _n)
    {
        DAO.Food_data food = FoodDAO.GetFood(_type);

        float perkMultiplier = 1f + Engine.Get().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
        if (SpendMoney(food.Price * perkMultiplier * _n))
        {
            if (!foodStorage.ContainsKey(_type))
            {
                foodStorage.Add(_type, 0);
            }
            foodStorage[_type] += _n;
            FoodDAO.AddPurchaseFood(food, _n);
            save();
            CheckLogroSeasons();
        }
    }

    /// <summary>
    /// Charges the perk-scaled price. On success it records ownership and checks the superhero
    /// costume, seasonal and full-wardrobe achievements. The costume check looks for Superhero_ in
    /// the enum name of Dresscode_color.
    /// </summary>
    public void PurchaseCloth(DAO.Cloth_item item)
    {
        float perkMultiplier = 1f + Engine.Get().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
        if (SpendMoney(item.Price * perkMultiplier))
        {
            ClothDAO.AddPurchaseCloth((int)item.Id);
            save();
            if (item.Dresscode == (int)ClothDAO.Dresscode.Disfraz) {
                string type_color = ((ClothDAO.DresscodeColor)item.Dresscode_color).ToString();
                if (type_color.Contains("Superhero_"))
                {//superhero costume
                    Logros.Unlock(Logros.LogroID.ACH_SUPERHEROE);
                }


            }

            CheckLogroSeasons();


            checkLogroFullRopa();
        }
    }

    /// <summary>
    /// Buys a random unowned decoration with instant delivery. It returns the item even if the
    /// charge failed, and null when none are left.
    /// </summary>
    public DAO.Decoration_item PurchaseRandomDecoration()
    {
        DAO.Decoration_item d = DecorationDAO.GetRandomDecorationItemNotOwned();
        if (d != null)
            PurchaseDecoration(d, true);
        return d;
    }

    public DAO.Cloth_item PurchaseRandomCloth()
    {
        // The random unowned cloth is chosen for the player's sex and goes through the normal
        // PurchaseCloth path, including its charge and achievement checks.
        DAO.Cloth_item c = ClothDAO.GetRandomClothItemNotOwned(youtuber.data.Sex);
        if (c != null)
            PurchaseCloth(c);
        return c;
    }

    private void CheckLogroSeasons()
    {
        // Only Halloween and Christmas have seasonal achievements; in any other season this does
        // nothing.
        if (SeasonCustomizer.GetCurrentSeason() == SeasonCustomizer.SeasonName.Halloween)
        {//logro halloween
            CheckLogroHalloween();
        }
        else if (SeasonCustomizer.GetCurrentSeason() == SeasonCustomizer.SeasonName.Christmas)
        {//logro navidad
            CheckLogroChristmas();
        }
    }

    void CheckLogroSeason(SeasonCustomizer.SeasonName sname, Logros.LogroID lid)
    {
        //Comprobamos que hay un decorado, un outfit, y una comida de la temporada que haya para comprar, si se pudo comprar alguno, se consigue el logro
        //Outfit
        List<long> ids = DAO.DAOExcel.Cloth_item.GetIdsList(o => o.Season == (int)sname);
        // The ids list is rebuilt for each category before that category's owned query, and the
        // unlock needs all three counts above zero.
        DAO.Cloth_owneds cloth = new DAO.Cloth_owneds();
        cloth.FillData(o => ids.Contains(o.Id_cloth));

        //Decoracion
        ids = DAO.DAOExcel.Decoration_item.GetIdsList(o => o.Season == (int)sname);
        DAO.Decoration_owneds deco = new DAO.Decoration_owneds();
        deco.FillData(p => ids.Contains(p.Id_decoration));

        //Comida
        ids = DAO.DAOExcel.Food_data.GetIdsList(o => o.Season == (int)sname);
        DAO.Food_owneds food = new DAO.Food_owneds();
        food.FillData(p => ids.Contains(p.Id_food));

        if (cloth.Count > 0 && deco.Count > 0 && food.Count > 0)
        {
            Logros.Unlock(lid);
        }
    }

    void CheckLogroHalloween()
    {
        CheckLogroSeason(SeasonCustomizer.SeasonName.Halloween, Logros.LogroID.ACH_HALLOWEEN);
    }

    void CheckLogroChristmas()
    {
        CheckLogroSeason(SeasonCustomizer.SeasonName.Christmas, Logros.LogroID.ACH_CRHISTMAS);
    }

    public void PurchaseRandomItem()
    {
        // Range(0, 2) yields 0 or 1: 0 buys a random decoration and 1 a random cloth.
        int r = UnityEngine.Random.Range(0, 2);
        if (r == 0)
        {
            PurchaseRandomDecoration();
        }
        else
        {
            PurchaseRandomCloth();
        }
    }

    public bool PurchaseBasicPC(int group, float price)
    {
        // Charges the perk-scaled price. On success it adds the basic PC to the group both as
        // technology and as an immediately owned PC platform, saves, and tracks analytics. It
        // returns whether the PC was bought.
        float perkMultiplier = 1f + Engine.Get().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
        if (SpendMoney(price * perkMultiplier))
        {
            Debug.Log("Add pc basic " + group);
            TechnologyDAO.AddPurchaseBasicPC(group);
            GamingPlatformDAO.PurchaseConsoleImmeadiate((int)GamingPlatformDAO.GamingPlatform.PC, group);
            save();

            AnalyticsTracker.TrackEvent("FeatureUsage", "PurchaseBasicPC", "StationGroup_" + group);
            return true;
        }
        return false;
    }

    public void PurchaseTech(DAO.Technology_item item, int pcgroup)
    {

        // The price comes from TechnologyDAO.GetTechPrice with no perk scaling. The two EMobiles
        // models tested below are recorded under group 0 whatever pcgroup was passed, and the
        // delivery and agenda rows use that group.
        float price = TechnologyDAO.GetTechPrice(item);
        if (SpendMoney(price))
        {
            if (item.Model == (int)TechnologyDAO.EMobiles.Iphone)
                pcgroup = 0;

            if (item.Model == (int)TechnologyDAO.EMobiles.Ipad)
                pcgroup = 0;


            TechnologyDAO.AddPurchaseTech(item, pcgroup, TComputer.startingLifetime, 100, false);
            DeliveryDataDAO.AddTechDelivery((int)item.Id, pcgroup, Engine.Get().current_day + deliverySystem.GetDeliveryTime());
            Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, "tech_" + (int)item.Id);
            save();
        }
    }

    /// <summary>
    /// Applies an item's skill rewards to the youtuber scaled by add, so add = -1 exactly undoes
    /// add = 1. The tech version has no motivation or social rewards.
    /// </summary>
    void AddStatsCloth(DAO.Cloth_item item, int add)
    {
        youtuber.sound += item.Reward_audio * add;
        youtuber.editing += item.Reward_edition * add;
        youtuber.acting += item.Reward_interpret * add;
        youtuber.motivation += item.Reward_motivation * add;
        youtuber.scripting += item.Reward_script * add;
        youtuber.social_life += item.Reward_social * add;
    }

    void AddStatsTech(DAO.Technology_item item, int add)
    {
        youtuber.sound += item.Reward_audio * add;
        youtuber.editing += item.Reward_edition * add;
        youtuber.acting += item.Reward_interpret * add;
        youtuber.scripting += item.Reward_script * add;
    }


    /// <summary>
    /// Finishes the console delivery in deliverySystem.currentItem, which must be set. The platform
    /// becomes active for its group unless a non-computer console in that group is in use. Consoles
    /// are then reloaded, and the full-consoles achievement unlocks once no platform is left
    /// unowned.
    /// </summary>
    public void CompleteConsole()
    {
        GamingPlatformDAO.GamingPlatform platform = deliverySystem.currentItem.referenceDataConsole;

        int group = deliverySystem.currentItem.referenceConsoleGroup;
        GamingPlatformDAO.SetConsoleCompleted((int)platform, group);

        bool hay_otra_console_js = false;
        foreach (TObject to in Game.instance.tObjects.FindAll(o => (o as TGenericConsole) != null && o.GetGroup() == group))
        {
            if (to.isBeingUsed && !(to is TComputer))
            {
                hay_otra_console_js = true;
                break;
            }
        }
        if (!hay_otra_console_js)
        {
            GamingPlatformDAO.SetActive(platform, group);
        }

        Engine.Get().objectsLoader.ReUpdateConsoles();

        DAO.Gaming_platforms platforms = GamingPlatformDAO.GetAllPlatformsNotOwned();
        if (platforms.Count <= 0)
        {
            Logros.Unlock(Logros.LogroID.ACH_CONSOLES_FULL);
        }
    }

    /// <summary>
    /// This and the following Complete methods read an item id from deliverySystem.currentItem and
    /// set that item's owned state to Purchased.
    /// </summary>
    public void CompleteGame()
    {
        int game = deliverySystem.currentItem.referenceDataGame;
        GamingGamesOwnedDAO.setGameOwnedState(game, StoreDAO.PuchaseState.Purchased);
    }

    public void CompleteSong()
    {
        int song = deliverySystem.currentItem.referenceSong;
        MusicSongsOwnedDAO.setSongOwnedState(song, StoreDAO.PuchaseState.Purchased);
    }
    public void CompleteReceta()
    {
        int receta = deliverySystem.currentItem.referenceReceta;
        CocinaRecetaOwnedDAO.SetRecetaOwnedState(receta, StoreDAO.PuchaseState.Purchased);
    }

    public void CompleteInstrument()
    {
        int instrument = deliverySystem.currentItem.referenceInstrument;
        InstrumentDAO.SetInstrumentOwnedState(instrument, StoreDAO.PuchaseState.Purchased);
    }

    public void CompleteUtensilio()
    {
        int utensilio = deliverySystem.currentItem.referenceUtensilio;
        UtensilioDAO.SetUtensilioOwnedState(utensilio, StoreDAO.PuchaseState.Purchased);
    }

    /// <summary>
    /// Unlike the other Complete methods, this one takes the decoration id directly and also
    /// finishes placing goItem in the scene.
    /// </summary>
    public void CompleteDeco(int deco_id, GameObject goItem)
    {
        DecorationDAO.SetDecoState(deco_id, StoreDAO.PuchaseState.Purchased);
        Engine.Get().objectsLoader.FinishDecorationColocation(deco_id, goItem);
    }

    /// <summary>
    /// Marks the tech owned and active in the delivery's group, then places goItem using the
    /// pc_group argument, which need not equal that group. The PC achievement unlocks when
    /// HasAnyPcComplete returns true.
    /// </summary>
    public void CompleteTech(int pc_group, GameObject goItem)
    {
        int key = deliverySystem.currentItem.referenceDataTech;
        int key_group = deliverySystem.currentItem.referenceDataTechGroup;
        TechnologyDAO.SetTechOwnedState(key, StoreDAO.PuchaseState.Purchased, key_group);
        DAO.Technology_item item = DAO.DAOExcel.Technology_item.getByid(key);
        TechnologyDAO.SetActive(item, key_group);
        Engine.Get().objectsLoader.FinishTechColocation(pc_group, item, goItem);
        
        bool all_pc_complete = TechnologyDAO.HasAnyPcComplete();
        if (all_pc_complete)
        {
            Logros.Unlock(Logros.LogroID.ACH_PC_FULL);
        }
    }

    /// <summary>
    /// Charges the perk-scaled price and adds the decoration as Delivering. Instant delivery
    /// schedules it for current_day with no agenda row; otherwise it is scheduled for today plus
    /// the delivery time, with an agenda row. It then saves and checks the seasonal and
    /// full-decoration achievements.
    /// </summary>
    public void PurchaseDecoration(DAO.Decoration_item iItem, bool instant_delivery = false)
    {
        float perkMultiplier = 1f + Engine.Get().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
        if (SpendMoney(iItem.Price * perkMultiplier))
        {
            DecorationDAO.AddOwned((DecorationDAO.TYPE)iItem.Id, StoreDAO.PuchaseState.Delivering);
            if (instant_delivery)
            {
                DeliveryDataDAO.AddDecoDelivery((int)iItem.Id, Engine.Get().current_day);

            }
            else
            {
                DeliveryDataDAO.AddDecoDelivery((int)iItem.Id, Engine.Get().current_day + deliverySystem.GetDeliveryTime());
                Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, "deco_" + (int)iItem.Id);
            }
            save();
            CheckLogroSeasons();
            checkLogroFullDeco();
        }
    }

    /// <summary>
    /// This check and the three that follow unlock when the DAO reports zero unowned items:
    /// non-season decorations, instruments, utensils, or non-season clothes for the player's sex.
    /// </summary>
    public void checkLogroFullDeco()
    {
        DAO.Decoration_items decos = DecorationDAO.GetAllNonSeasonNonOwnedItems();
        if (decos.Count == 0)
        {
            Debug.Log("ALL DECO");
            Logros.Unlock(Logros.LogroID.ACH_FULL_DECO);
        }
    }


    public void checkLogroFullInstrumentos()
    {
        DAO.Instrument_datas instrumentDatas = InstrumentDAO.GetALLNotOwnedInstruments();

        if (instrumentDatas.Count == 0)
        {
            Debug.Log("LOGRO FULL INSTRUMENTOS");
            Logros.Unlock(Logros.LogroID.ACH_FULL_INSTRUMENTOS);
        }
    }

    public void checkLogroFullUtensilios()
    {
        DAO.Cocina_utensilio_datas utensilioDatas = UtensilioDAO.GetALLNotOwnedUtensilios();

        if (utensilioDatas.Count == 0)
        {
            Debug.Log("FULL UTENSILIOS");
            Logros.Unlock(Logros.LogroID.ACH_FULL_UTENSILIOS);
        }
    }

    public void checkLogroFullRopa()
    {
        DAO.Cloth_items clothes = ClothDAO.GetAllNotOwnedNonSeason(Engine.Get().youtuber.data.Sex);
        if (clothes.Count == 0)
        {
            Debug.Log("Logro FULL CLOTH");
            Logros.Unlock(Logros.LogroID.ACH_FULL_ROPA);
        }
    }

    public void checkLogroFullCards()
    {
    }

    public void Party(float inc, float price)
    {
        // Charges the perk-scaled party price and raises social life by inc only when the charge
        // succeeds.
        float perkMultiplier = 1f + Engine.Get().lifeObjectives.GetPerkPowerup(LifeObjectivesDAO.Recompensas.ShopPrices);
        if (SpendMoney(price * perkMultiplier))
        {
            youtuber.socialLifeIncrease(inc);
        }
    }


    /// <summary>
    /// Thin raisers for the static events; each checks for subscribers before invoking.
    /// </summary>
    public void OnJobFinished(int _player)
    {
        if (eventJobFinished != null)
            eventJobFinished(_player);
    }

    public void OnVideoStateChanged(int _player)
    {
        if (eventVideoStateChanged != null)
            eventVideoStateChanged(_player);
    }

    public void OnCourseComplete(int _player)
    {
        if (eventCourseCompleted != null)
            eventCourseCompleted(_player);
    }

    public void OnFriendChatComplete(int _player)
    {
        if (eventOnFriendComplete != null)
            eventOnFriendComplete(_player);
    }

    public void OnRestingComplete(int _player)
    {
        if (eventRestingCompleted != null)
            eventRestingCompleted(_player);
    }

    /// <summary>
    /// After raising the event, this sets the main youtuber Idle whatever player number was passed.
    /// </summary>
    public void OnVideoComplete(int _player)
    {
        if (eventVideoCompleted != null)
            eventVideoCompleted(_player);
        youtuber.action = YoutuberController.YoutuberAction.Idle;
    }

    /// <summary>
    /// Looks up the selected id through Game.GetPlayerFromId with true, and returns null when no
    /// player matches.
    /// </summary>
    public YoutuberController GetSelectedYoutuber()
    {
        PlayerStateManager player = Game.instance.GetPlayerFromId(youtuberSelected, true);
        return player != null ? player.youtuber : null;
    }

    /// <summary>
    /// pos is capped with Mathf.Min against the player array length. An empty slot leaves the
    /// selection unchanged; otherwise that slot's youtuberID becomes selected and the change event
    /// fires.
    /// </summary>
    public void SelectYoutuberAt(int pos)
    {
        pos = Mathf.Min(pos, Game.instance.player.Length);
        if (Game.instance.player[pos] == null)
        {
            return;
        }
        _youtuberSelected = Game.instance.player[pos].youtuberID;
        Game.FireYoutuberChangedEvent();
    }

    /// <summary>
    /// Returns the array index after the selected player, wrapping from the last to 0, and returns
    /// 0 when nothing matches. It does not change the selection; with 3 players and the second
    /// selected it returns 2.
    /// </summary>
    public int SelectNextYoutuber()
    {
        for (int i = 0; i < Game.instance.player.Length; i++)
        {
            if (Game.instance.player[i].youtuberID == _youtuberSelected)
            {
                if (i == Game.instance.player.Length - 1)
                {
                    return 0;
                }
                else
                {
                    return i +1;
                }
            }
        }
        return 0;
    }

    public void SelectYoutuber(int idYoutuber)
    {
        _youtuberSelected = idYoutuber;
        Game.FireYoutuberChangedEvent();
    }

    public bool IsSelectedYoutuberInteractable()
    {
        // True only when a player with the selected id exists (lookup with false) and its
        // youtuberID is above 0.
        return Game.instance.GetPlayerFromId(youtuberSelected, false) != null && Game.instance.GetPlayerFromId(youtuberSelected, false).youtuberID > 0;
    }


    /// <summary>
    /// currentWorkingVideoMaker is the video being set up, and LoadVideos puts it back only while
    /// its Id is 0. The lookups below check pendingWorkingVideoMaker before the list.
    /// </summary>
    public VideoMaker currentWorkingVideoMaker;
    public VideoMaker pendingWorkingVideoMaker;
    /// <summary>
    /// Returns the pending video when it belongs to this youtuber and is in the None, default,
    /// Recording, Editing or Pending state. Otherwise it scans the list from the end, where
    /// WaitingNeeds also counts. Returns null when nothing matches.
    /// </summary>
    public VideoMaker GetCurrentWorkingVideo(long id_youtuber)
    {
        if (pendingWorkingVideoMaker != null)
        {
            if (pendingWorkingVideoMaker.data != null && pendingWorkingVideoMaker.data.Id_youtuber == id_youtuber)
            {
                VideoMaker.EState st = pendingWorkingVideoMaker.status;
                if (st == VideoMaker.EState.None || st == default(VideoMaker.EState) || st == VideoMaker.EState.Recording || st == VideoMaker.EState.Editing || st == VideoMaker.EState.Pending)
                {
                    return pendingWorkingVideoMaker;
                }
            }
        }

        if (videoMaker != null)
        {
            for (int i = videoMaker.Count - 1; i >= 0; i--)
            {
                if (videoMaker[i] != null && videoMaker[i].data != null)
                {
                    if (videoMaker[i].data.Id_youtuber == id_youtuber)
                    {
                        VideoMaker.EState st = videoMaker[i].status;
                        if (st == VideoMaker.EState.None || st == default(VideoMaker.EState) || st == VideoMaker.EState.Recording || st == VideoMaker.EState.Editing || st == VideoMaker.EState.Pending || st == VideoMaker.EState.WaitingNeeds)
                        {
                            return videoMaker[i];
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Drops the pending video if it belongs to the youtuber and removes null entries. It then
    /// removes only that youtuber's videos in the Editing state; other states are kept.
    /// </summary>
    public void RemoveAllVideosInProgress(long id_youtuber)
    {
        if (pendingWorkingVideoMaker != null && pendingWorkingVideoMaker.data.Id_youtuber == id_youtuber)
        {
            pendingWorkingVideoMaker = null;
        }

        videoMaker.RemoveAll(v => v == null);
        List<VideoMaker> toDelete = new List<VideoMaker>();
        for (int i = 0; i < videoMaker.Count; i++)
        {
            if (videoMaker[i] == null) continue;
            if (videoMaker[i].data.Id_youtuber == id_youtuber && videoMaker[i].status == VideoMaker.EState.Editing)
            {

                toDelete.Add(videoMaker[i]);
            }
        }

        videoMaker.RemoveAll(v => (toDelete.Contains(v)));
    }

    /// <summary>
    /// Matches data.Id on the pending video first, then scans the list from the end; returns null
    /// when nothing matches.
    /// </summary>
    public VideoMaker GetVideoInProgressByID(long id_video)
    {
        if (pendingWorkingVideoMaker != null)
        {
            if (pendingWorkingVideoMaker.data.Id == id_video)
            {
                return pendingWorkingVideoMaker;
            }
        }
        for (int i = videoMaker.Count - 1; i >= 0; i--)
        {
            if (i < videoMaker.Count && videoMaker[i].data.Id == id_video)
            {
                return videoMaker[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Deletes the youtuber's current video from the database and the list, and drops the pending
    /// one if it is theirs. Each removal applies a Bad motivation action to the main youtuber, so
    /// two removals apply it twice. currentWorkingVideoMaker is cleared in every case, and
    /// listeners are told to go to the next step.
    /// </summary>
    public void CancelCurrentWorkingVideo(long youtuberID)
    {
        VideoMaker current = GetCurrentWorkingVideo(youtuberID);
        if (current != null)
        {
            VideoMaker.DeleteVideoFromDatabase(current.data.Id);
            videoMaker.Remove(current);
            youtuber.motivationAction(YoutuberController.YoutuberMotivationLevels.Bad);
        }

        if (pendingWorkingVideoMaker != null)
        {
            if (pendingWorkingVideoMaker.data.Id_youtuber == youtuberID)
            {
                pendingWorkingVideoMaker = null;
                youtuber.motivationAction(YoutuberController.YoutuberMotivationLevels.Bad);
            }
        }

        currentWorkingVideoMaker = null;

        VideoMaker.FireEvent_VideoNextStep();
    }

    public VideoMaker GetMyYoutuberWorkingVideo()
    {
        return GetCurrentWorkingVideo(Engine.Get().youtuber.GetID());
    }

    public VideoMaker GetYoutuberCollaborationWorkingVideo(int y)
    {
        return GetCurrentWorkingVideo(y);
    }

    /// <summary>
    /// True when any non-automatic video is in a state where CanCreateNewVideo returns false.
    /// </summary>
    public bool IsManualVideoInProgress()
    {
        bool inProgress = false;
        foreach (VideoMaker v in videoMaker)
        {
            if ((v != null) && (v.data.Automatic == 0) && !VideoMaker.CanCreateNewVideo(v.status))
            {
                inProgress = true;
                break;
            }
        }
        return inProgress;
    }

    /// <summary>
    /// Applies the same test to the main player's videos only, whatever their Automatic flag.
    /// </summary>
    public bool IsPlayerVideoInProgress()
    {
        bool inProgress = false;
        foreach (VideoMaker v in videoMaker)
        {
            if (v != null && v.PlayerManager != null && v.PlayerManager.IsMainPlayer && !VideoMaker.CanCreateNewVideo(v.status))
            {
                inProgress = true;
                break;
            }
        }
        return inProgress;
    }

    /// <summary>
    /// True when any main-player video is in a state VideoMaker.IsVideoPostProducing accepts.
    /// </summary>
    public bool IsPlayerVideoPostProducing()
    {
        bool inPP = false;
        foreach (VideoMaker v in videoMaker)
        {
            if (v != null && v.PlayerManager != null && v.PlayerManager.IsMainPlayer && VideoMaker.IsVideoPostProducing(v.status))
            {
                inPP = true;
                break;
            }
        }
        return inPP;
    }

    /// <summary>
    /// Writes each list entry in order; pendingWorkingVideoMaker is not in the list and is not
    /// saved here.
    /// </summary>
    public void SaveVideos()
    {
        for (int i = 0; i < videoMaker.Count; i++)
        {
            videoMaker[i].Save();
        }
    }

    /// <summary>
    /// Takes a free music seat for the instrument and copies the seat positions onto the instrument
    /// before queueing the play-music order that uses them. With no free seat, only the main player
    /// gets a thought notification.
    /// </summary>
    public void StartPlayingInstrument(PlayerStateManager manager, TGenericInstrument instrumentObject)
    {
        ObjectsLoaderMusic_SeatDefinition seat = objectsLoader.GetFreeMusicSeat(manager, instrumentObject);
        if (seat != null)
        {
            instrumentObject.assignedPlaySeat = seat;
            instrumentObject.trStart = instrumentObject.assignedPlaySeat.positionActive;
            instrumentObject.trDuoPassive = instrumentObject.assignedPlaySeat.positionPasive;
            manager.EnqueueAction(new OrderQueue(EOrderActions.OA_PlayMusic, manager, instrumentObject));
        }
        else if (manager.IsMainPlayer)
        {
            UINotification.Data data = new UINotification.Data(UINotification.EType.YOUTUBER_THOUGHT);
            data.des = LocaleManager.getLiteral("_computer_working_youtuber_des");
            UIController.instance.uiNotificationsManager.EnqueueNotification(data, Narrativa.GetOldMeController());
        }
    }

    public void TriggerEventSocialNetworkPost(int mediaID)
    {
        if (eventSocialNetworkPost != null)
            eventSocialNetworkPost(mediaID);
    }

    /// <summary>
    /// friendDatas is filled by createNewGame and load. savegameData is the row saveTime writes and
    /// stays null until one of them runs.
    /// </summary>
    private List<DAO.Friend_data> friendDatas;
    public DAO.Savegame savegameData;

    /// <summary>
    /// Converts owned-platform rows for ConsoleB1G1, ConsoleB2G2, Old_Mobile3 and Old_Mobile4 into
    /// owned mobile technology in group 0, each mapped to its own EMobiles model. The platform row
    /// is deleted right after each conversion, so later runs no longer find it.
    /// </summary>
    private void RepairPreviousDatabaseState()
    {
        //*****************************************
        //HAN QUITAO CONSOLAS
        //*****************************************
        DAO.Gaming_platforms_owneds plats = new DAO.Gaming_platforms_owneds();
        plats.FillData(o => o.Id_platform == (int)GamingPlatformDAO.GamingPlatform.Old_Mobile1
                          || o.Id_platform == (int)GamingPlatformDAO.GamingPlatform.Old_Mobile2
                          || o.Id_platform == (int)GamingPlatformDAO.GamingPlatform.ConsoleB2G2
                         || o.Id_platform == (int)GamingPlatformDAO.GamingPlatform.ConsoleB1G1
                          );
        if (plats.Count > 0)
        {
            //algun replaceamiento por alli que eran tech no consola
            foreach (DAO.Gaming_platforms_owned plat in plats)
            {
                if (plat.Id_platform == (int)GamingPlatformDAO.GamingPlatform.ConsoleB1G1)
                {
                    DAO.Technology_item item = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Nokia);
                    TechnologyDAO.AddPurchaseTech(item, 0, 30, 100, true);
                    plat.Delete();
                }
                else if (plat.Id_platform == (int)GamingPlatformDAO.GamingPlatform.ConsoleB2G2)
                {
                    DAO.Technology_item item = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Blackberry);
                    TechnologyDAO.AddPurchaseTech(item, 0, 30, 100, true);
                    plat.Delete();
                }
            }
        }
        plats = new DAO.Gaming_platforms_owneds();
        plats.FillData(o => o.Id_platform == (int)GamingPlatformDAO.GamingPlatform.Old_Mobile3
                          || o.Id_platform == (int)GamingPlatformDAO.GamingPlatform.Old_Mobile4);
        if (plats.Count > 0)
        {
            //algun replaceamiento por alli que eran tech no consola
            foreach (DAO.Gaming_platforms_owned plat in plats)
            {
                if (plat.Id_platform == (int)GamingPlatformDAO.GamingPlatform.Old_Mobile3)
                {
                    DAO.Technology_item item = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Samsung);
                    TechnologyDAO.AddPurchaseTech(item, 0, 30, 100, true);
                    plat.Delete();
                }

                if (plat.Id_platform == (int)GamingPlatformDAO.GamingPlatform.Old_Mobile4)
                {
                    DAO.Technology_item item = TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Iphone);
                    TechnologyDAO.AddPurchaseTech(item, 0, 30, 100, true);
                    plat.Delete();
                }


            }
        }
    }

    /// <summary>
    /// Raises OnCreateMusicFinished if anyone has subscribed.
    /// </summary>
    public void Fire_OnCreateMusicFinished()
    {
        if (OnCreateMusicFinished != null)
            OnCreateMusicFinished();
    }

    /// <summary>
    /// Sends a fixed batch of analytics values under one category and label: money, subscribers,
    /// views, ranking, time, video counts, friend counts per relation type, owned item counts and
    /// house. DailyUpdateAsync calls it on each month change.
    /// </summary>
    public void TrackGameState(string main_category, string main_label)
    {
        AnalyticsTracker.TrackEvent(main_category, "Money", main_label, (long)money);
        AnalyticsTracker.TrackEvent(main_category, "Subscribers", main_label, (long)ChannelDAO.total_subscribers);
        AnalyticsTracker.TrackEvent(main_category, "Views", main_label, (long)ChannelDAO.total_views);
        AnalyticsTracker.TrackEvent(main_category, "Ranking", main_label, (long)YoutuberDAO.GetRanking(youtuber.data));
        AnalyticsTracker.TrackEvent(main_category, "Time", main_label, (long)current_day);
        AnalyticsTracker.TrackEvent(main_category, "NumVideos", main_label, (long)ChannelDAO.GetTotalVideosDone());
        AnalyticsTracker.TrackEvent(main_category, "NumVideosCollab", main_label, (long)ChannelDAO.GetTotalVideosOfCollabsDone());

        AnalyticsTracker.TrackEvent(main_category, "NumCollaborators", main_label, FriendData.FindFriends(FriendData.EFriendRelation.Colaborator).Count);
        AnalyticsTracker.TrackEvent(main_category, "NumDating", main_label, FriendData.FindFriends(FriendData.EFriendRelation.Dating).Count);
        AnalyticsTracker.TrackEvent(main_category, "NumEngaged", main_label, FriendData.FindFriends(FriendData.EFriendRelation.Engaged).Count);
        AnalyticsTracker.TrackEvent(main_category, "NumFriend", main_label, FriendData.FindFriends(FriendData.EFriendRelation.Friend).Count);
        AnalyticsTracker.TrackEvent(main_category, "NumHater", main_label, FriendData.FindFriends(FriendData.EFriendRelation.Hater).Count);
        AnalyticsTracker.TrackEvent(main_category, "NumMarried", main_label, FriendData.FindFriends(FriendData.EFriendRelation.Married).Count);
        AnalyticsTracker.TrackEvent(main_category, "NumMore_than_friends", main_label, FriendData.FindFriends(FriendData.EFriendRelation.More_than_friends).Count);
        AnalyticsTracker.TrackEvent(main_category, "NumSomeone", main_label, FriendData.FindFriends(FriendData.EFriendRelation.Someone).Count);

        AnalyticsTracker.TrackEvent(main_category, "NumGamesOwned", main_label, GamingGamesOwnedDAO.GetGamesOwned().Count);
        AnalyticsTracker.TrackEvent(main_category, "NumConsolesOwned", main_label, GamingPlatformDAO.GetPlatformsOwned().Count);
        AnalyticsTracker.TrackEvent(main_category, "NumSongsOwned", main_label, MusicSongsOwnedDAO.GetSongsOwned().Count);
        AnalyticsTracker.TrackEvent(main_category, "NumInstrumentsOwned", main_label, InstrumentDAO.GetAllOwnedInstruments().Count);
        AnalyticsTracker.TrackEvent(main_category, "NumDecorationOwned", main_label, DecorationDAO.GetItemsOwned().Count);

        AnalyticsTracker.TrackEvent(main_category, "NumTechOwned", main_label, TechnologyDAO.GetAllOwneds().Count);
        AnalyticsTracker.TrackEvent(main_category, "NumClothOwned", main_label, ClothDAO.GetOwned().Count);

        AnalyticsTracker.TrackEvent(main_category, "House", main_label, (long)Engine.Get().current_house);
    }
}
