/*
 * Sets up and runs a concert event scene. The static musicBand is filled by SetConcertData or
 * SetdummyConcertData before cSetup runs. cSetup reads audience, friend and stage spots from child
 * transforms, seats band members at sized instrument points, spawns the audience, and starts
 * either the music minigame or the band's song. Update calls StartConcert five seconds after the
 * first ready frame, and in plain concerts it rerolls the crowd reaction every few seconds.
 * EndConcert sets the final reaction and sends musicians their end state, reading managersMusics
 * and instruments by the same index.
 */
using UnityEngine;
using DAO;
using Event = DAO.Event;
using System.Collections;
using System.Collections.Generic;

public class Concierto : PlaceEvent
{   
    /// <summary>
    /// Band configuration for the next concert, filled by SetConcertData or SetdummyConcertData and
    /// read by cSetup. The constructor starts with empty player and instrument arrays, so the
    /// Length checks in cSetup hold before any data is loaded.
    /// </summary>
    public class MusicBand
    {
        public EventDAO.EType concierto;
        public Concert_data data;
        /// <summary>
        /// Number of band slots cSetup fills. Slots past the stage spots get no character, and
        /// stage spots at or past this count are hidden.
        /// </summary>
        public long minPlayers;

        public YoutuberController[] player;
        public Instrument_data[] instruments;
        public Music_song song;
        public Company_data company;
        public Event evento;

        public MusicBand()
        {
            player = new YoutuberController[0];
            instruments = new Instrument_data[0];
        }

    }

    /// <summary>
    /// Static, so it can be set before the scene's Concierto runs cSetup, and it is shared by every
    /// instance.
    /// </summary>
    public static MusicBand musicBand;

    /// <summary>
    /// Values are used as ints: Update casts a random draw with a lower bound of 1, and EndConcert
    /// writes the value as the ConcertLike animator integer, so None is 0, Bad 1, Good 2 and
    /// Excellent 3.
    /// </summary>
    public enum EConcertQuality{
        None,
        Bad,
        Good,
        Excellent,
    }

    public Transform peoplePublicContainer;
    public Transform peopleFriendsContainer;
    public Transform instrumentSpotsContainer;
    public Animator camerasAnimator;
    public Camera firstConcertCamera;

    public GameObject minigameMusica;
   
    
    
    /// <summary>
    /// Filled from the children of the three containers in cSetup; a child without the expected
    /// component leaves a null slot at its index.
    /// </summary>
    private ConciertoPublicoSpot[] positionDancers ;    
    private Transform[] positionFriends ;    
    private ConciertoInstrumentosSpot[] instrumentSpots ;   
    /// <summary>
    /// managersMusics is indexed like instrumentSpots and may hold null for an empty band slot;
    /// managersDancers holds only spawned audience members.
    /// </summary>
    private List<PlayerStateManager> managersDancers ;
    private List<PlayerStateManager> managersMusics ;
    /// <summary>
    /// Instrument components added in cSetup, read by the same index as managersMusics in
    /// ConcertPlayersPreparedToPlay and EndConcert.
    /// </summary>
    private List<TGenericInstrument> instruments;   

    /// <summary>
    /// Seconds elapsed since the last random quality change, and the threshold for the next one;
    /// used only when the event is not the minigame.
    /// </summary>
    private float timeCounterNoGameDancers;
    private float ChangeTimeNoGameDancers;
    
    private EConcertQuality concertQuality;


    /// <summary>
    /// started makes Update's first-frame branch run once; ended stops the random quality changes
    /// after EndConcert.
    /// </summary>
    private bool started;
    private bool ended;


    void Awake()
    {
    }

    public void ActivarBoost()
        {
        
    }
    public void DesActivarBoost()
    {
        
    }

    public override IEnumerator cSetup()
    {
        // The base setup runs to completion before any concert-specific setup begins.
        yield return StartCoroutine(base.cSetup());
        Debug.Log("Setting up  " + musicBand.concierto);
        ConciertoSurroundings surroundings= GetComponent<ConciertoSurroundings>();
        if (surroundings != null)
        {
            surroundings.InitChanges();
        }

        // isPartyOutside is false only when the band's first member is the local player's
        // youtuber; StartConcertCamera uses it to choose between the concert camera rig and the
        // main camera.
        Game.instance.isParty = false;
        if (musicBand.player.Length > 0 && musicBand.player[0].GetID() == Game.instance.player[0].youtuberID)
        {
            Game.instance.isPartyOutside = false;
        }
        else
        {
            Game.instance.isPartyOutside = true;
        }

        int i = 0;

        //CONTENEDORES DE POSICIONES DE INSTRUMENTOS Y PUBLICO (ASIENTOS Y PIE) 
        positionDancers = new ConciertoPublicoSpot[peoplePublicContainer.childCount];

        // Slots for children without the component stay null, and the audience loop skips them.
        for (i = 0; i < peoplePublicContainer.childCount; i++)
            {
            ConciertoPublicoSpot spot = peoplePublicContainer.GetChild(i).GetComponent<ConciertoPublicoSpot>();
            {
                if (spot != null)
                {
                    positionDancers[i] = spot;
                }
            }
        }

        positionFriends = new Transform[peopleFriendsContainer.childCount];
        for (i = 0; i < peopleFriendsContainer.childCount; i++)
        {
            Transform posFriend = peopleFriendsContainer.GetChild(i);
            {
                if (posFriend != null)
                {
                    positionFriends[i] = posFriend;
                }
            }
        }

        instrumentSpots = new ConciertoInstrumentosSpot[instrumentSpotsContainer.childCount];
        for (i = 0; i < instrumentSpotsContainer.childCount; i++)
        {
            ConciertoInstrumentosSpot spot = instrumentSpotsContainer.GetChild(i).GetComponent<ConciertoInstrumentosSpot>();
            if (spot != null)
            {
                instrumentSpots[i] = spot;
            }
        }
        
        managersDancers = new List<PlayerStateManager>();
        managersMusics = new List<PlayerStateManager>();

        // Each of the minPlayers slots takes the band's listed member or, if that is missing, a
        // random youtuber; only slots below the number of stage spots get a character.
        for (i = 0; i < musicBand.minPlayers; i++)
        {
            Youtuber yt = null;
            if (i < musicBand.player.Length && musicBand.player[i] != null)
            {
                yt = musicBand.player[i].data;
            }
            else
            {
                yt = GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals, totalProfessionals, totalNoProfessionals);
            }
            if (i < instrumentSpots.Length)
            {
                // An empty slot keeps a null entry so managersMusics stays aligned with the stage
                // spots.
                if (yt == null)
                {
                    managersMusics.Add(null);
                    continue;
                }
                PlayerStateManager thisFriend = null;

                //PARA METERNOS EN LA BANDA
                if (yt.Id == Engine.Get().youtuber.GetID())
                {
                    thisFriend = Game.instance.player[0];
                }
                else
                {
                    // Waits for the spawn, then takes the newest entry in Game.instance.friends as
                    // the spawned musician.
                    yield return Game.instance.SpawnPlayer(yt, typeof(AI_ConcertPlay), dresscode, dresscode_color);
                    thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];
                }

                people.Add(yt);
                managersMusics.Add(thisFriend);

                thisFriend.transform.localPosition = Vector3.zero;
                thisFriend.transform.localRotation = Quaternion.identity;                
            }
        }

        // Normalizes the instrument list to exactly six entries: two configured instruments become
        // [a, b, null, null, null, null], and entries past the sixth are dropped.
        Instrument_data[] tempInstruments = new Instrument_data[6];

        for (i = 0; i < tempInstruments.Length; i++)
        {
            if (i < musicBand.instruments.Length && musicBand.instruments[i] != null)
            {
                tempInstruments[i] = musicBand.instruments[i];
            }
            else
            {
                tempInstruments[i] = null;
            }
        }

        musicBand.instruments = tempInstruments;

        instruments = new List<TGenericInstrument>();

        // Each missing instrument gets a random pick that is written back, so the copy passed to
        // GetRandomInstrument on the next iteration includes the earlier picks.
        for (i = 0; i < musicBand.minPlayers; i++)
        {
            Instrument_data data = null;
            if (i < musicBand.instruments.Length && musicBand.instruments[i] != null)
            {
                data = musicBand.instruments[i];
            }
            else
            {
                data = InstrumentDAO.GetRandomInstrument(new List<Instrument_data>(musicBand.instruments));
                musicBand.instruments[i] = data;
            }

                // Only slots with a stage spot get an instrument object; a null instrument adds
                // nothing to the instruments list.
                if (i < instrumentSpots.Length)
                {

                    if (data == null)
                        continue;

                // The instrument's numeric Id is cast to the InstrumentDAO.Instrument enum to load
                // its object.
                GameObject instrument = Engine.Get().objectsLoader.GetInstrument((InstrumentDAO.Instrument)(int)data.Id);

                TGenericInstrument instrumentComponent = instrument.GetComponent<TGenericInstrument>();
                instruments.Add(instrumentComponent);

                ConciertoInstrumentosSpot spot = instrumentSpots[i];
                // Placing the instrument needs both a spot component and a musician; otherwise the
                // loaded object is destroyed.
                if (spot != null && managersMusics[i] != null)
                {
                    // Instrument_size picks the stage layout: 0 uses the small points and hides
                    // the stool and stand, 1 uses the medium points and shows both, and 2 uses the
                    // big points with the stool only. Any other size reparents neither the
                    // instrument nor the musician.
                    if (data.Instrument_size == 0)
                    {
                        if (spot.taburete != null)
                        {
                            spot.taburete.SetActive(false);
                        }
                        if (spot.mediumStand != null)
                        {
                            spot.mediumStand.SetActive(false);
                        }
                        instrument.transform.SetParent(spot.spotSmall, false);
                        // Index i matches managersMusics with the spots; an empty band slot holds
                        // null.
                        managersMusics[i].transform.SetParent(spot.actionSmall, false);
                        instrumentComponent.trStart = spot.actionSmall;
                    }
                    else if (data.Instrument_size == 1)
                    {
                        if (spot.taburete != null)
                        {
                            spot.taburete.SetActive(true);
                        }
                        if (spot.mediumStand != null)
                        {
                            spot.mediumStand.SetActive(true);
                        }
                        instrument.transform.SetParent(spot.spotMedium, false);
                        
                        managersMusics[i].transform.SetParent(spot.actionMedium, false);
                        instrumentComponent.trStart = spot.actionMedium;
                    }
                    if (data.Instrument_size == 2)
                    {                        
                        if (spot.taburete != null)
                        {
                            spot.taburete.SetActive(true);
                        }
                        if (spot.mediumStand != null)
                        {
                            spot.mediumStand.SetActive(false);
                        }
                        instrument.transform.SetParent(spot.spotBig, false);
                        managersMusics[i].transform.SetParent(spot.actionBig, false);
                        instrumentComponent.trStart = spot.actionBig;
                    }                   

                    // Movement is disabled while the musician is snapped to the action point's
                    // origin, then rebuilt as an agent at that spot.
                    managersMusics[i].chrMoveto.Disable();
                    managersMusics[i].transform.localPosition = Vector3.zero;
                    managersMusics[i].transform.localRotation = Quaternion.identity;
                    managersMusics[i].chrMoveto.MakeAgent();

                    // The instrument's first child holds its neutral pose, which is copied onto
                    // the instrument's local transform inside the spot.
                    Transform posNeutralInstrument = instrument.transform.GetChild(0);
                    //Poner neutro al instrumento
                    instrument.transform.localPosition = posNeutralInstrument.localPosition;
                    instrument.transform.localRotation = posNeutralInstrument.localRotation;
                }
                else
                {
                    Destroy(instrument);
                }
            }
        }
        
        // Stage spots past the band size are hidden; with six spots and minPlayers 4, spots 4 and
        // 5 are deactivated.
        if (instrumentSpots.Length > musicBand.minPlayers)
        {
            for (i = (int)musicBand.minPlayers; i < instrumentSpots.Length; i++)
            {
                instrumentSpots[i].gameObject.SetActive(false);
            }
        }


        // When there is a company NPC, one audience index is chosen for it. Integer Random.Range
        // excludes the upper bound, so the index falls between 0 and Length-1. If that slot has no
        // spot component, the NPC is not placed.
        int npcPosition = -1;

        if(companyNPC != null)
        {
            npcPosition = UnityEngine.Random.Range(0, positionDancers.Length);
        }
        
        for (i = 0; i < positionDancers.Length; i++)
        {
            var thisTr = positionDancers[i] != null ? positionDancers[i].transform : null;

            if (thisTr != null)
            {
                // A random youtuber is drawn for every valid spot, even the one the NPC then
                // takes.
                Youtuber player = GetRandomYoutuber(ref currentnumProfessionals, ref currentnumNoProfessionals, totalProfessionals, totalNoProfessionals);

                if (npcPosition == i)
                {
                    player = companyNPC;                    
                }

                // A null youtuber leaves the spot empty.
                if (player == null)
                    continue;

                yield return StartCoroutine(Game.instance.SpawnPlayer(player, typeof(AI_PublicConcert), dresscode, dresscode_color));
                PlayerStateManager thisFriend = Game.instance.friends[Game.instance.friends.Count - 1];

                people.Add(player);
                thisFriend.transform.SetParent(thisTr, false);
                managersDancers.Add(thisFriend);

                thisFriend.chrMoveto.Disable();
                thisFriend.transform.localPosition = Vector3.zero;
                thisFriend.transform.localRotation = Quaternion.identity;
                thisFriend.chrMoveto.MakeAgent();
                thisFriend.concertPublicSpot = positionDancers[i];
                // Only the NPC gets the game presentation flag, with the concert's Song value as
                // its id.
                if(npcPosition == i)
                {
                    Debug.Log("HAS GAME");
                    thisFriend.hasGamePresentation = true;
                    thisFriend.gamePresentationID = (int)musicBand.data.Song;
                }
            }
            else
            {
                Debug.Log("Transform Item List positionsIdle not referenced ->Ipad, mobile version?");
            }
        }

        // Is_game 1 runs the music minigame and adds 5 to the Finish_date of the last ending
        // ConcertTelonero story, saving it. Any other value stops SoundManager music and plays the
        // band's song through audioCore.
        if (musicBand.evento.Is_game == 1)
        {
            GameObject gameMusic = Instantiate<GameObject>(minigameMusica);
            gameMusic.GetComponent<MiniJuego>().InicializarDatosDelConcierto();
            camerasAnimator.StopPlayback();

            DAO.Story_data storyData = StoryDAO.GetStoryData(StoryDAO.EStoryType.ConcertTelonero);
            DAO.Story chapterStory = StoryDAO.GetLastEndingStory(storyData.Id);
            if(chapterStory != null)
            {
                chapterStory.Finish_date = chapterStory.Finish_date + 5 ;
                chapterStory.Save();
            }
        }
        else
        {
            SoundManager.stopMusic();
            Engine.Get().audioCore.CargarCancion(musicBand.song);
            Engine.Get().audioCore.PlayMusic();
        }
        GetComponent<PlayerSoundManager>().playSound("crowd");        
        // Musicians are handed their instruments only after all spawning is done.
        ConcertPlayersPreparedToPlay();
    }

    // Update is called once per frame
    public override void Update()
    {
        // Nothing runs until the game exists and loading has finished.
        if (Game.instanceLight == null || Game.instance.loading) return;        

        if (!started) //ACABA DE EMPEZAR EL CONCIERTO
        {      
                // StartConcert is invoked by name, five seconds after the first ready frame;
                // Invoke finds the method only under that exact name.
                Invoke("StartConcert", 5);
            
            if (musicBand.evento.Is_game == 0)
            {
                ChangeTimeNoGameDancers = MathFuncs.RandomRange(5, 15);
            }

            started = true;
            StartConcertCamera();            
        }
        else if (!ended)
        {
            if (musicBand.evento.Is_game == 0)
            {
                // In plain concerts the crowd reaction is rerolled each time the counter passes
                // the threshold, and a new threshold is drawn with bounds 5 and 15. The lower
                // bound of 1 on the quality draw keeps None out.
                timeCounterNoGameDancers += Time.deltaTime;
                if (timeCounterNoGameDancers > ChangeTimeNoGameDancers)
                {
                    timeCounterNoGameDancers = 0;
                    ChangeTimeNoGameDancers = MathFuncs.RandomRange(5, 15);
                    ChangeConcertQuality((EConcertQuality)(MathFuncs.RandomRange(1, 4)));                    
                }
            }
        }
    }

    /// <summary>
    /// Pairs each musician with the instrument at the same index, up to the shorter list: with four
    /// musicians and three instruments, only the first three are paired. AI musicians get the
    /// instrument directly, a musician without AI_ConcertPlay gets a play-music order queue, and
    /// null slots are skipped.
    /// </summary>
    public void ConcertPlayersPreparedToPlay()
    {        
        int count = Mathf.Min(managersMusics.Count, instruments.Count);        
        for (int i = 0; i < count; i++)
        {
            AI_ConcertPlay ai = managersMusics[i] != null ? managersMusics[i].GetComponent<AI_ConcertPlay>() : null;
            if (ai != null)
            {                
                 ai.SetInstrument(instruments[i]);
            }
            else
            {
                if (managersMusics[i] != null)
                {
                    OrderQueue orderQueue = new OrderQueue(EOrderActions.OA_None, managersMusics[i], instruments[i]);
                    orderQueue.wantedState = EPlayerStates.PS_PlayMusic;
                    managersMusics[i].currentOrderQueue = orderQueue;
                    managersMusics[i].currentAction = EPlayerActions.PA_PlayMusic;
                }
            }
        }
    }   

    /// <summary>
    /// Called from StartConcert for plain concerts; uses the same pairing and null skipping as
    /// ConcertPlayersPreparedToPlay.
    /// </summary>
    public void initConcertAnimations()
    {
        int count = Mathf.Min(managersMusics.Count, instruments.Count);
        for (int i = 0; i < count; i++)
        {
            AI_ConcertPlay ai = managersMusics[i] != null ? managersMusics[i].GetComponent<AI_ConcertPlay>() : null;
            if (ai != null)
            {
                ai.StartPlaying();
            }
            else
            {
                if (managersMusics[i] != null)
                {
                    managersMusics[i].AnimatorSetTrigger("startConcert");
                }
            }
        }
        Debug.Log("START CONCERT MUSIC!!!");
    }

    public EConcertQuality GetConcertQuality()
    {
        return concertQuality;
    }

    /// <summary>
    /// The minigame path starts the intro animations and gives the minigame this concert; the plain
    /// path starts the musicians.
    /// </summary>
    public void StartConcert()
    {
        if (musicBand.evento.Is_game == 1)
        {
            camerasAnimator.SetTrigger("Intro");
            MiniJuego.instance.animaIntroController.SetTrigger("Intro");
            if(MiniJuego.instance != null)
            {
                MiniJuego.instance.concertDats = this;
            }
            
        }
        else
        {
            initConcertAnimations();
        }
    }

    /// <summary>
    /// Minigame concerts take their final crowd reaction from the mark, while plain concerts keep
    /// the last random reaction and stop the song. Both then resume SoundManager music, set ended
    /// so Update stops rerolling, and send each musician its end state.
    /// </summary>
    public void EndConcert()
    {
        Debug.Log("Fin concierto-----------------------------");
        if (musicBand.evento.Is_game == 1)
        {
            camerasAnimator.SetTrigger("End");
            MiniJuego.instance.animaIntroController.SetTrigger("End");

            //MINIJUEGO = 1
            ConcertDAO.ConcertMark mark = ConcertDAO.getConcertMark();
            // Marks map to crowd reaction: F, E or D give Bad; C to A give Good; any other mark
            // gives Excellent.
            if (mark == ConcertDAO.ConcertMark.F || mark == ConcertDAO.ConcertMark.E || mark == ConcertDAO.ConcertMark.D)
            {
                ChangeConcertQuality(EConcertQuality.Bad);
                SoundManager.playSound("applause_boo");
            }
            else if (mark == ConcertDAO.ConcertMark.C || mark == ConcertDAO.ConcertMark.B || mark == ConcertDAO.ConcertMark.A)
            {
                ChangeConcertQuality(EConcertQuality.Good);
                SoundManager.playSound("applause");
            }
            else
            {
                ChangeConcertQuality(EConcertQuality.Excellent);
                SoundManager.playSound("applause");

            }


        }
        else
        {
            Engine.Get().audioCore.StopMusic();
        }

        SoundManager.playMusic(); 
        ended = true;
        //Poner triggers de victoria/derrota a los growtuber
        for (int i = 0; i < managersMusics.Count; i++)
        {
            AI_ConcertPlay ai = managersMusics[i] != null ? managersMusics[i].GetComponent<AI_ConcertPlay>() : null;
            if (ai != null)
            {
                ai.StopPlaying();
                // The animator receives the quality as an int, from 0 for None up to 3 for
                // Excellent.
                managersMusics[i].AnimatorSetInteger("ConcertLike", (int)concertQuality);
            }
            else if (managersMusics[i] != null)
            {
                // A musician without AI_ConcertPlay gets an end-concert order queue with the
                // instrument at its index.
                OrderQueue orderQueue = new OrderQueue(EOrderActions.OA_None, managersMusics[i], instruments[i]);
                orderQueue.wantedState = EPlayerStates.PS_EndConcertPlayer;
                managersMusics[i].currentOrderQueue = orderQueue;
                managersMusics[i].currentAction = EPlayerActions.PA_EndConcertPlayer;
            }
        }
        Game.instance.cameras.SetMainCamera();
    }

    /// <summary>
    /// Stores the new quality and copies it into the concertQuality field of every audience spot
    /// that has a component.
    /// </summary>
    public void ChangeConcertQuality(EConcertQuality newQualityLevel)
    {
            concertQuality = newQualityLevel;

        switch (newQualityLevel)
            {
            case EConcertQuality.Bad:
                break;
            case EConcertQuality.None:
                break;
            case EConcertQuality.Good:
                break;
            case EConcertQuality.Excellent:
                break;
        }

        for (int i=0;i<positionDancers.Length;i++)
        {
            if (positionDancers[i] != null)
                positionDancers[i].concertQuality =newQualityLevel;
        }
    }

    /// <summary>
    /// The animated concert rig is used only when the local player leads the band; otherwise the
    /// main camera stays.
    /// </summary>
    private void StartConcertCamera()
    {
        if (Game.instance.isPartyOutside){
            Game.instance.cameras.SetMainCamera();
        }
        else
        {
            Game.instance.cameras.SetCamera(firstConcertCamera);
            camerasAnimator.gameObject.SetActive(true);
        }
    }    

    private void EndConcertCamera()
    {
        camerasAnimator.gameObject.SetActive(false);
        Game.instance.cameras.SetMainCamera();
    }   

    /// <summary>
    /// Builds a fresh MusicBand from the event. When the concert row is missing, only the type and
    /// event are set, so minPlayers stays 0 and cSetup places no musicians and hides every stage
    /// spot.
    /// </summary>
    public static void SetConcertData(Event eventData, EventDAO.EType eventType)
    {
        musicBand = new Concierto.MusicBand();
        musicBand.concierto = eventType;
        Debug.Log("eventData");
        Concert_data concertData = ConcertDAO.GetConcertData(eventData);

        if (concertData != null)
        {                        
            musicBand.data = concertData;
            musicBand.minPlayers = concertData.Min_players;
            // The event's is-game flag is passed to the player lookup.
            musicBand.player = ConcertDAO.GetConcertPlayers(concertData, eventData.Is_game == 1);
            musicBand.instruments = ConcertDAO.GetConcertInstruments(concertData);

            musicBand.song = ConcertDAO.GetConcertSong(concertData);

        }
        else
        {
            Debug.LogError("Hemos perdido la entrada del concierto... no la encuentro en la BBDD");
        }
        musicBand.evento = eventData;
    }

    /// <summary>
    /// Sets up an empty band with zero players, no song and a null event.
    /// </summary>
    public static void SetdummyConcertData()
    {
        musicBand = new Concierto.MusicBand();
        musicBand.concierto = EventDAO.EType.Concierto1;
        Concert_data concertData = new Concert_data();

        musicBand.data = concertData;
        musicBand.minPlayers = 0;
        musicBand.player = new YoutuberController[0];
        musicBand.instruments = new Instrument_data[0];

        musicBand.song = null;
        musicBand.evento = null;
    }
}
