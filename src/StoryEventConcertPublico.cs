/*
 * Runs a public-concert offer for music channels, from spawning the offer through its end. A
 * static daily check decides whether to spawn the offer. CreateStory builds a concert with a
 * random song and organizer, or reloads the one already stored, then shows either a network notice
 * or an accept/decline popup. Accepting schedules a reference event on the first free day a week
 * or more ahead and adds it to the agenda. CheckCompleteStory then waits for the event to be
 * marked attended or for its deadline plus 3.5 days to pass. The stored record carries the state:
 * Param2 is the concert id, Param3 the event id, Finish_date the deadline and Experience the
 * reward.
 */
using UnityEngine;
using DAO;
using System.Collections.Generic;
using System;

public class StoryEventConcertPublico : Story
{
    /// <summary>
    /// Ranking threshold: an organizer ranked below 25 gets the two-player concert type, any other
    /// gets the one-player type.
    /// </summary>
    private int maxRankingSmall = 25;

    private Concert_data concert;
    private Music_song song;
    private DAO.Event evt;

    /// <summary>
    /// Static and shared by every instance; NextEventConcertPublico fills it on first use and
    /// CheckCreateNewEvent passes it to createStory.
    /// </summary>
    private static Story_data storyType;
    /// <summary>
    /// Game day of the latest creation. It starts at zero each run, and NextEventConcertPublico
    /// raises it to the last stored story's Creation_date, so the spacing rule still holds after a
    /// reload.
    /// </summary>
    private static float lastCreationDate = 0;
    /// <summary>
    /// Set when a new concert is generated. After a reload it is rebuilt from the stored
    /// concert's minimum player count.
    /// </summary>
    private EventDAO.EType tipoConcierto;


    public StoryEventConcertPublico()
    {
    }

    /// <summary>
    /// Creates and saves the story record only when none exists, so an already loaded record is
    /// kept when CreateStory calls this again.
    /// </summary>
    public override void GenerateFirstTime(Story_data story_type, float duration)
    {
        if (data == null)
        {
            data = new DAO.Story();
            data.Type = story_type.Id;

            data.Id_savegame = Engine.GetSavegame();

            Channel channel = ChannelDAO.getChannel();
            if (channel != null)
            {
                data.Id_channel = channel.Id;
            }

            data.Save();
        }
    }


    public override void CreateStory(Story_data story_type, float duration, bool cheatMode = false)
    {
        // Only music channels get this story; for any other channel type nothing is created or
        // saved.
        if (Engine.GetChannelType() != ChannelDAO.ChannelType.Music)
            return;

        GenerateFirstTime(story_type, duration);

        // A network with Events == 1 takes over the offer: an EventNetworkStory notice replaces
        // the accept/decline popup.
        bool isNetwork = false;
        Channel channel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(channel);
        if (network != null && network.Events == 1)
        {
            isNetwork = true;
        }

        Youtuber youtuber;

        // Param2 holds the concert id; zero or less means no concert exists yet, so one is
        // generated, otherwise the stored one is reloaded.
        if (data.Param2 <= 0){

            List<Gaming_genre> generes = MusicLibraryDAO.Generes;

            song = MusicLibraryDAO.GenerateNewRandomSong(Game.instance.GetEngine().current_day, generes);
            // Saved first so that song.Id is valid when it is copied into concert.Song.
            song.Save();

            youtuber = YoutuberDAO.GetRandomOtherProfessionalYoutuber();

            concert = new Concert_data();
            concert.Id_organizer = youtuber.Id;
            concert.Recorded = 0;
            concert.Marketing_type = 0; //0SinMarketing
            concert.Init_subscribers = 0;
            concert.Creation_date = Engine.Get().current_day;
            concert.Instruments = "x_x_x_x_x";
            concert.Players = "x_x_x_x_x";
            concert.Song = song.Id;

            int ranking = YoutuberDAO.GetRanking(youtuber);

            // Example: an organizer ranked 10 gets Concierto2 with Min_players 2, one ranked 40
            // gets Concierto1 with Min_players 1. The reload branch below relies on this
            // Min_players mapping to recover the type.
            tipoConcierto = EventDAO.EType.Concierto1;
            concert.Min_players = 1;
            if (ranking < maxRankingSmall)
            {
                tipoConcierto = EventDAO.EType.Concierto2;
                concert.Min_players = 2;
            }

            // Must be saved before concert.Id is copied into Param2.
            concert.Save();

            data.Creation_date = Engine.Get().current_day;
            data.Param1 = 0; //0:Sin evento        
            data.Param2 = concert.Id;
            data.Money = 0;
            // Reward is computed from the player's level with 15 as the percent argument, then
            // doubled when the song's label company is level 1 or higher.
            data.Experience = YoutuberController.getExperecienceLevelPercent(Game.instance.GetEngine().youtuber.GetLevel(), 15);

            if (CompanyDAO.getCompanyLevel((int)song.Id_company_discografica) >= 1)
            {
                data.Experience *= 2;
            }

            data.Save();
        }
        else
        {
            concert = DAOExcel.Concert_data.getByid(data.Param2);
            
            youtuber = YoutuberDAO.GetYoutuber(concert.Id_organizer);
            song = MusicLibraryDAO.GetSongForID(concert.Song);
            // Min_players of 2 or more maps back to Concierto2, anything lower to Concierto1,
            // matching the generation branch.
            tipoConcierto = concert.Min_players >= 2 ? EventDAO.EType.Concierto2 : EventDAO.EType.Concierto1;
        }


        Sprite image = null;
        string title = String.Empty;
        string brief = String.Empty;

        if (isNetwork)
        {
            image = NetworkDAO.GetNetworkSprite(network);
            title = LocaleManager.getLiteral("story_concert_publico_title_network");
            Dictionary<string, string> extras = new Dictionary<string, string>();
            extras.Add("company_name", network.Name);
            extras.Add("companyName", network.Name);
            extras.Add("name", Engine.Get().youtuber.name);
            extras.Add("event_name", song.Name);
            brief = LocaleManager.getLiteral("_company_offer_talk_concert_publico_network", "companyName", network.Name);

            // The notice is sent through the event messaging system rather than shown as a popup
            // here.
            EventNetworkStory evt = new EventNetworkStory(this, title, brief, image);
            EventMessagingManager.TriggerEvent(evt);
        }
        else
        {
            image = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
            title = LocaleManager.getLiteral("story_concert_publico_title"); ;
            Dictionary<string, string> extras = new Dictionary<string, string>();
            extras.Add("company_name", LocaleManager.getLiteral(CompanyDAO.GetCompanyById(song.Id_company_discografica).Name));
            extras.Add("name", Engine.Get().youtuber.name);
            extras.Add("event_name", song.Name);
            brief = LocaleManager.getLiteral("_company_offer_talk_concert_publico", extras);

            // Accepting opens the mission brief; declining calls CancelStory, which completes the
            // story and logs a refusal with the song's label company.
            UIController.instance.ShowGenericPopupBi(title, brief, image, delegate (bool ok)
            {
                if (ok)
                {
                    UIController.instance.ShowMissionBrief(this);
                }
                else
                {
                    CancelStory();
                }
            }, 0f);
        }


    }

    /// <summary>
    /// The agenda event goes seven days from now, at today's time of day. minDate is pushed past
    /// every later day that already has an event, and it drives both the event's day and Finish_date.
    /// </summary>
    public override void AcceptStory()
    {
        base.AcceptStory();

        // Example: current_day 100.25 gives day 107.25 and minDate 107. If days 107 and 108
        // already have events, minDate becomes 109 and the event lands at 109.25, keeping the
        // fraction 0.25.
        float day = Game.instance.GetEngine().current_day + 7;

        int minDate = (int)day;

        DAO.Event randomReferenceEvent = EventDAO.GetEventByDay(minDate);

        while (randomReferenceEvent != null)
        {
            minDate++;
            randomReferenceEvent = EventDAO.GetEventByDay(minDate);
        }

        evt = Engine.Get().storyFactory.CreateReferenceEvent(tipoConcierto, minDate + day % 1f, "X_X_X", concert.Id, false);
        evt.Name = LocaleManager.getLiteral("story_concert_publico_agenda", "gamename", song.Name);

        // Adds the part of today that remains: with current_day 100.25 and minDate 109 this gives
        // 109.75.
        data.Finish_date = minDate + (1.0f - Game.instance.GetEngine().current_day % 1f);
        data.Param3 = evt.Id;
        data.Save();

        // The agenda row uses the event's day and today's whole day number, and stores the event
        // id as a string to link back to the event.
        Game.instance.GetEngine().agendaDAO.InsertNewRow(evt.Day, Mathf.FloorToInt(Game.instance.GetEngine().current_day), GetAgendaTitle(), YoutubersEnums.AgendaDAORowType.evento, evt.Id.ToString());

        // Runs only after Param3 and Finish_date are saved, so the factory sees the finished
        // record.
        Engine.Get().storyFactory.AcceptStory(this);
    }

    /// <summary>
    /// Uses song, which CreateStory sets, or LoadStory when the stored concert is found.
    /// </summary>
    public override void CancelStory()
    {
        data.Complete = 1;
        CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RefuseEvent, (int)song.Id_company_discografica);
        data.Save();
    }

    /// <summary>
    /// Runs only on EnterHouse or HourlyUpdate while the player is inside. A missing event or
    /// record returns true without setting isSuccess or _finished. Otherwise it returns _finished,
    /// which is set on the attended and expired paths.
    /// </summary>
    public override bool CheckCompleteStory(StoryEvent eventTrigger, object refObject, ref bool isSuccess)
    {
        if (eventTrigger != StoryEvent.EnterHouse && eventTrigger != StoryEvent.HourlyUpdate)
        {
            return false;
        }

        if (!Loader.IsInHouse())
        {
            return false;
        }

        if (evt == null)
        {
            return true;
        }

        if(data == null)
        {
            return true;
        }


        // Re-read from the database so that the current Assisted flag is seen.
        evt = EventDAO.GetEvent(evt.Id);

        // Comprobar que complete el evento en fecha.
        if (evt != null && evt.Assisted == 1)
        {
            Channel channel = ChannelDAO.getChannel();
            if(channel == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            DAO.Network network = NetworkDAO.GetNetwork(channel);
            bool isNetwork = network != null && network.Events == 1;

            Sprite image = null;
            string title = String.Empty;
            string brief = String.Empty;

            if(data == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            if (song == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            // The good or bad text is chosen by whether Experience is above zero; a network
            // channel also gets network wording and the network sprite.
            if (isNetwork)
            {
                image = NetworkDAO.GetNetworkSprite(network);

                if(data.Experience> 0)
                {
                    title = LocaleManager.getLiteral("story_concert_publico_title_network");
                    brief = LocaleManager.getLiteral("story_concert_publico_complete_good_network",
                    "name", Game.instance.GetEngine().youtuber.name,
                    "name_videojuego", song.Name);
                }
                else
                {
                    title = LocaleManager.getLiteral("story_concert_publico_title_network");
                    brief = LocaleManager.getLiteral("story_concert_publico_complete_bad_network",
                    "name", Game.instance.GetEngine().youtuber.name,
                    "name_videojuego", song.Name);
                }
                
                // A network completion also raises the channel's monthly event count and applies
                // an encargo moral update.
                Network_user network_user = NetworkDAO.GetNetworkChannel(channel.Id);
                network_user.Month_events++;
                network_user.Save();

                ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.encargo, 1);
            }
            else
            {
                image = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;

                if (data.Experience > 0)
                {
                    title = LocaleManager.getLiteral("story_concert_publico_title");
                    brief = LocaleManager.getLiteral("story_concert_publico_complete_good",
                    "name", Game.instance.GetEngine().youtuber.name,
                    "name_videojuego", song.Name);
                }
                else
                {
                    title = LocaleManager.getLiteral("story_concert_publico_title");
                    brief = LocaleManager.getLiteral("story_concert_publico_complete_bad",
                    "name", Game.instance.GetEngine().youtuber.name,
                    "name_videojuego", song.Name);
                }


            }

            // Experience is granted in the popup callback, so it is added when the popup is
            // closed, whatever ok is.
            UIController.instance.ShowGenericPopupHomo(title, brief, image, delegate (bool ok) {
                Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
            }, 0, false);

            data.Complete = 1;

            data.Save();
            isSuccess = true;
            _finished = true;
        }
        else
        if (Game.instance.GetEngine().current_day > data.Finish_date + 3.5f)
        {
            Channel channel = ChannelDAO.getChannel();
            if(channel == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            DAO.Network network = NetworkDAO.GetNetwork(channel);
            bool isNetwork = network != null && network.Events == 1;

            // SetCompanyAction is called either way; the failure popup appears only when it
            // returns false.
            if (!CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RefuseEvent,(int)song.Id_company_discografica))
            {

                Sprite image = null;
                if (isNetwork)
                {
                    image = NetworkDAO.GetNetworkSprite(network);
                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("story_concert_publico_title_network"), 
                        LocaleManager.getLiteral("story_concert_publico_incomplete_network"),
                        image, null, 0, false);
                }
                else
                {
                    image = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("story_concert_publico_title"), 
                        LocaleManager.getLiteral("story_concert_publico_incomplete"),
                        image, null, 0, false);
                }
            }

            data.Complete = 1;
            data.Save();
            isSuccess = false;
            _finished = true;

            // Clears a queued OA_GoParty order, along with every other order, once the event has
            // expired.
            PlayerStateManager player = Game.instance.player[0];
            if (player != null && player.actionQueue != null)
            {
                if (player.IsOrderEnqueued(EOrderActions.OA_GoParty) && player.actionQueue != null)
                {
                    player.CancelAllOrders();
                }
            }
        }

        // On the in-progress path isSuccess keeps the caller's value, and _success copies it.
        _success = isSuccess;
        return _finished;
    }

    /// <summary>
    /// Rebuilds the cached objects from the stored ids: Param2 gives the concert, the concert gives
    /// the song, and Param3 gives the event. If the concert is missing, song stays null.
    /// </summary>
    public override void LoadStory(DAO.Story story)
    {
        if (story == null)
            return;

        base.LoadStory(story);
        concert = ConcertDAO.GetConcertById((long)story.Param2);

        if (concert != null)
        {
            song = MusicLibraryDAO.GetSongForID(concert.Song);
        }

        if (data == null)
        {
            // The passed record is adopted only when base.LoadStory left data null.
            data = story;
        }

        if (data != null && data.Param3 > 0)
        {
            evt = EventDAO.GetEvent((long)data.Param3);
        }
    }

    public override void SaveStory()
    {
    }

    public override void UpdateStory()
    {
    }

    /// <summary>
    /// Fills the brief with the song name, the event date and the player name. When no event is
    /// loaded, the date is replaced by the event_in_the_past literal.
    /// </summary>
    public override string GetBrief()
    {
        string textId = "story_concierto_publico_brief";
        Channel channel = ChannelDAO.getChannel();
        DAO.Network network = null;
        if (channel != null)
        {
            network = NetworkDAO.GetNetwork(channel);
        }

        if (network != null && network.Events == 1)
        {
            textId = "story_concierto_publico_brief";
        }

        string date = String.Empty;
        if (evt != null)
        {
            date = LocaleManager.formatDate(evt.Day);
        }
        else
        {
            date = LocaleManager.getLiteral("event_in_the_past");
        }

        Dictionary<string, string> extras = new Dictionary<string, string>(){
            {"name_videojuego", song.Name},
            {"fecha_evento", date },
            {"name", Game.instance.GetEngine().youtuber.name}
        };

        return LocaleManager.getLiteral(textId, extras);
    }

    /// <summary>
    /// Called on story triggers; a story can only be spawned on a DailyUpdate while the player is
    /// in the house and presentations are unlocked.
    /// </summary>
    public static void CheckCreateNewEvent(StoryEvent eventTrigger, float current_day)
    {
        if (!Loader.IsInHouse())
        {
            return;
        }

        if (!Engine.Get().narrativa.CanAccessPresentations())
        {
            return;
        }

        if (eventTrigger == StoryEvent.DailyUpdate)
        {
            if (NextEventConcertPublico())
            {
                // Recorded before createStory, so the next daily check measures its 10-day gap
                // from today.
                lastCreationDate= Engine.Get().current_day;
                Engine.Get().storyFactory.createStory(storyType, -1f);
            }
        }
    }

    /// <summary>
    /// Example: an offer spawns on calendar day 10 when more than 10 game days have passed since
    /// the last one. For networks with Events == 1 it can also spawn on day 25, which is 15 days
    /// later, so those channels can get two a month.
    /// </summary>
    static bool NextEventConcertPublico()
    {
        // The story type is looked up on the first call and then kept in the static field.
        if (storyType == null)
            storyType = StoryDAO.GetStoryData(StoryDAO.EStoryType.ConcertPublico);

        DAO.Story lastStory = StoryDAO.GetLastStory(storyType.Id);
        if (lastStory != null)
        {
            // Max keeps the later of the in-memory date and the stored date.
            lastCreationDate = Mathf.Max(lastCreationDate, lastStory.Creation_date);
        }

        // Converts the game day to a calendar date so that the day of the month can be tested.
        System.DateTime creationDate = LocaleManager.getDateTime(Engine.Get().current_day);

        if (lastCreationDate + 10 < Engine.Get().current_day && creationDate.Day == 10)
        {
            return true;
        }

        Channel channel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(channel);
        if (network != null && network.Events == 1 && lastCreationDate + 10 < Engine.Get().current_day && creationDate.Day == 25)
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Uses the same literal and song name as the event name set in AcceptStory.
    /// </summary>
    public override string GetAgendaTitle()
    {
        return LocaleManager.getLiteral("story_concert_publico_agenda", "gamename", song.Name);
    }

    private enum EFields
    {
        min_stars,
        max_stars,
        max_bad,
        interval_div //A de cuantas pasa
    }

}
