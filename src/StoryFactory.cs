/*
 * Builds and tracks story objects (missions) for the current channel. NewStory picks a concrete
 * Story subclass from the story type's Name and the channelType set by InitFactory, so InitFactory
 * must run before stories are created or loaded. activeStories holds started, unfinished stories
 * loaded from the DAO.Storys table or added by AcceptStory; oldStories holds completed ones. Game
 * events go through CheckStories or CheckSomeStories to detect completion, and CheckCreateStories
 * asks each story class to spawn new offers. Pending network offers are capped and expired by
 * CheckMaxNetworkStories, and the Fill* methods build localized titles and descriptions for each
 * story kind.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DAO;


//-----------------------------------------------------
public class StoryFactory
{

    //-----------------------------------------------------
    public StoryFactory()
	{

	}

    //-----------------------------------------------------
	public bool hasInited = false;
	/// <summary>
	/// Set to true only by LoadOldStories; ResetFactory leaves it unchanged.
	/// </summary>
	public bool hasOldInited = false;
    /// <summary>
    /// Stories with Started == 1 and Complete == 0, filled by LoadStories and AcceptStory;
    /// CheckStories removes entries once they complete.
    /// </summary>
    public List<Story> activeStories = new List<Story>();
    /// <summary>
    /// Completed stories (Complete == 1), rebuilt from scratch on each LoadOldStories call.
    /// </summary>
    public List<Story> oldStories = new List<Story>();
    /// <summary>
    /// Read by NewStory and CheckCreateStories to choose which story classes apply. It holds the
    /// enum's default value until InitFactory assigns it.
    /// </summary>
    ChannelDAO.ChannelType channelType;

	//-----------------------------------------------------
	public void InitFactory(ChannelDAO.ChannelType chtype)
    {
        // Must be assigned before LoadStories, because LoadStories builds each story through
        // NewStory, and NewStory depends on channelType.
        channelType = chtype;
        LoadStories();
    }

	//-----------------------------------------------------
	public void ResetFactory()
	{
		// Only clears the flag; activeStories and oldStories keep their contents until the next
		// LoadStories or LoadOldStories call.
		hasInited = false;
	}

    //-----------------------------------------------------
	public Story createStory(Story_data story_type, float duration = -1, bool cheatMode = false)
	{
        Story story = null;

        // Returns null when NewStory has no class for this type on the current channel. In that
        // case nothing is created, capped or refreshed.
        story = NewStory(story_type);
        if (story == null)
        {
            return null;
        }

		story.CreateStory(story_type, duration, cheatMode);
		// Runs after CreateStory, so the offer that was just created counts toward the caps and
		// expiry rules. The result is not added to activeStories; AcceptStory does that.
		CheckMaxNetworkStories();

        EventMessagingManager.TriggerEvent(new EventStoryRefresh());

        return story;
	}

	//-----------------------------------------------------
	public Story createNetworkStory(DAO.Story story, float duration = -1)
	{
		// Wraps an existing DAO row instead of creating a new one. Unlike createStory, it does not
		// apply the network caps and fires no refresh event.
		if (story == null)
		{
			return null;
		}
		Story newStory = null;
		DAO.Story_data storyType = DAO.DAOExcel.Story_data.getByid(story.Type);
		newStory = NewStory(storyType);
		if (newStory == null)
		{
			return null;
		}
		// The row is attached before CreateStory, so CreateStory works on this persisted record.
		newStory.data = story;
		newStory.CreateStory(storyType, duration);
		return newStory;
	}

    //-----------------------------------------------------
    public Story GetExistingStory(Story_data story_type, float duration)
    {
        Story story = null;
        // Only unfinished stories of this type that end on or after checkDate match. For example,
        // current_day 10 and duration 3 give checkDate 7, so a story finishing on day 7 or later
        // is reused.
        float checkDate = Engine.Get().current_day - duration;

        DAO.Storys stories = new DAO.Storys();
        stories.FillData(o => o.Complete == 0 && o.Type == story_type.Id && o.Finish_date >= checkDate);

        if (stories.Count > 0)
        {
            // Only the first match is loaded, and it is not added to activeStories.
            story = NewStory(story_type);
            story.LoadStory(stories[0]);
        }

        // Fires even when nothing matched and null is returned.
        EventMessagingManager.TriggerEvent(new EventStoryRefresh());
        return story;
    }

    //-----------------------------------------------------
    public Story GetStory(DAO.Story story_dao)
    {
        // Matches by the DAO Id, not by reference, so a separately loaded row for the same story
        // still finds the tracked object. Returns null if there is no match.
        return activeStories.Find(s => s.data.Id == story_dao.Id);
    }

    //-----------------------------------------------------
    public bool HasStoryCollab(int youtuber)
    {
        // Only active (accepted) stories are searched; pending offers are not.
        return activeStories.Exists(s => s.data.Id_colaborator == youtuber);
    }

    //-----------------------------------------------------
    public void AcceptStory(Story s)
    {
        // Started = 1 is saved before the story is added, so LoadStories picks it up again after a
        // reload.
        s.data.Started = 1;
        s.data.Save();
        activeStories.Add(s);

        EventMessagingManager.TriggerEvent(new EventStoryRefresh());
    }

    //-----------------------------------------------------
    public bool CheckSomeStories(Story.StoryEvent eventTrigger, object refObject)
    {
        // Outside the house, no story is evaluated and the method reports false.
        if (!Loader.IsInHouse())
        {
            return false;
        }

        // Returns at the first story that completes, so later stories are not checked then, and
        // nothing is removed from activeStories here.
        foreach (var story in activeStories)
        {
            bool cheatMode = false;
            bool isCompleted = false;

            // es un evento horario para actualizar encargo de video?
            if (eventTrigger == Story.StoryEvent.VideoHourlyUpdate)
            {
                // el encargo NO es un video?...
                if ((story is StoryMakeVideoGaming) == false &&
                    (story is StoryMakeVideoMusic) == false &&
                    (story is StoryMakeVideoCocina) == false)
                {
                    // ha de actualizarse con un evento de video horario?. saltar
                    continue;
                }
            }

            // CheckCompleteStory may set cheatMode through the ref. The value is passed on to the
            // completion popup.
            isCompleted = story.CheckCompleteStory(eventTrigger, refObject, ref cheatMode);
            if (isCompleted && story.data != null)
            {
                EventMessagingManager.TriggerEvent(new EventStoryEnded(story.data.Id));
                UISpawner.ShowMissionComplete(story.GetBrief(), null, cheatMode);
            }

            if (isCompleted)
            {
                // Returns true even when data was null and no end event or popup was shown.
                return true;
            }
        }

        return false;
    }

    //-----------------------------------------------------
    public void CheckStories(Story.StoryEvent eventTrigger, object refObject)
    {
        if (!Loader.IsInHouse())
        {
            return;
        }

		bool refresh = false;
		// Finished stories are collected here and removed after the loop, because removing from
		// activeStories while iterating it with foreach throws InvalidOperationException.
		List<Story> storyRemove = new List<Story>();
        foreach (var story in activeStories)
        {
            bool cheatMode = false;
            bool isCompleted = false;

            // es un evento horario para actualizar encargo de video?
            if (eventTrigger == Story.StoryEvent.VideoHourlyUpdate)
            {
                // el encargo NO es un video?...
                if ((story is StoryMakeVideoGaming) == false &&
                    (story is StoryMakeVideoMusic) == false &&
                    (story is StoryMakeVideoCocina) == false)
                {
                    // ha de actualizarse con un evento de video horario?. saltar
                    continue;
                }
            }

            isCompleted = story.CheckCompleteStory(eventTrigger, refObject, ref cheatMode);
            if (isCompleted && story.data != null)
            {
                EventMessagingManager.TriggerEvent(new EventStoryEnded(story.data.Id));
                UISpawner.ShowMissionComplete(story.GetBrief(), null, cheatMode);
                // A story that completes with null data is neither announced nor removed, so it
                // stays in activeStories.
                storyRemove.Add(story);
                refresh = true;
            }
        }

        // eliminar los encargos que han acabado
        foreach (var s in storyRemove)
        {
            activeStories.Remove(s);
        }

        if (refresh)
        {
            // The refresh event fires once per call, and only if at least one story was removed.
            EventMessagingManager.TriggerEvent(new EventStoryRefresh());
        }
    }

    //-----------------------------------------------------
    public void LoadOldStories()
    {
        // Skips all work, and leaves hasOldInited unchanged, while no Game instance exists.
        if (Game.instance == null)
        {
            return;
        }

        oldStories.Clear();

        DAO.Storys storys = new DAO.Storys();
        storys.FillData(o => o.Complete == 1);

        foreach (DAO.Story s in storys)
        {
            LoadOldStory(s);
        }

        hasOldInited = true;
    }

    //-----------------------------------------------------
    void LoadOldStory(DAO.Story s)
    {
        Story story;

        // The story type row is looked up by Id. A story whose Type has no row is silently
        // skipped.
        DAO.Story_datas storyTypes = new DAO.Story_datas();
        storyTypes.FillData(o => o.Id == s.Type);

        if (storyTypes.Count > 0)
        {
            // NewStory returns null for types the current channel does not handle, so finished
            // stories from another channel's types are skipped here.
            story = NewStory(storyTypes[0]);

            if (story != null)
            {
                story.LoadStory(s);
                oldStories.Add(story);
            }
        }
    }

    //-----------------------------------------------------
    public void LoadStories()
    {
        if (Game.instance == null)
        {
            return;
        }

        activeStories.Clear();

        DAO.Storys storys = new DAO.Storys();
        // Keeps started, unfinished stories whose Finish_date is at most 5 days in the past. For
        // example, with current_day 30, a story finishing on day 25 loads and one finishing on day
        // 24 does not.
        storys.FillData(o => o.Finish_date >= Engine.Get().current_day - 5 && o.Started == 1 && o.Complete == 0);

        foreach (DAO.Story s in storys)
        {
            LoadStory(s);
        }

        // Set only when Game.instance exists, since the early return skips this.
        hasInited = true;
    }

    //-----------------------------------------------------
    void LoadStory(DAO.Story s)
    {
        Story story;

        // Same type lookup as LoadOldStory, but the NewStory result is used without a null check.
        DAO.Story_datas storyTypes = new DAO.Story_datas();
        storyTypes.FillData(o => o.Id == s.Type);

        if (storyTypes.Count > 0)
        {
            story = NewStory(storyTypes[0]);

            story.LoadStory(s);
            activeStories.Add(story);
        }
    }

    //-----------------------------------------------------
    public List<DAO.Story> GetPendingNetworkStories()
    {
        // Returns an empty collection when there is no channel or the channel has no network.
        DAO.Storys storys = new DAO.Storys();
        DAO.Channel channel = ChannelDAO.getChannel();
        DAO.Network network = null;

        if (channel != null)
        {
            network = NetworkDAO.GetNetwork(channel);
        }

        if (network != null)
        {
            // Pending means not started and not complete. Cinema party offers are left out, so
            // they never count toward the caps in CheckMaxNetworkStories.
            storys.FillData(o => o.Started == 0 && o.Complete == 0 && o.Type != (int)StoryDAO.EStoryType.EventCinemaParty);
        }

        return storys;
    }

    //-----------------------------------------------------
    public int GetPendingNetworkStoriesCount()
    {
        return GetPendingNetworkStories().Count;
    }

    //-----------------------------------------------------
    public void RemovePendingNetworkStories()
    {
        DAO.Storys storys = new DAO.Storys();

		// Unlike GetPendingNetworkStories, this filter has no type exclusion, so pending cinema
		// party offers are deleted too.
		storys.FillData(o => o.Started == 0 && o.Complete == 0);

        for (int i = 0; i < storys.Count; i++)
        {
            storys[i].Delete();
        }
    }

    //-----------------------------------------------------
    // Remove old pending network storys if is necessary
    public void CheckMaxNetworkStories()
    {
        // The network is looked up from the current channel, as in GetPendingNetworkStories.
        DAO.Channel channel = ChannelDAO.getChannel();
        DAO.Network network = null;

        if (channel != null)
        {
            network = NetworkDAO.GetNetwork(channel);
        }

        if (network == null)
        {
            // With no network for the current channel, every pending offer (Started 0, Complete 0)
            // is deleted and the caps are not applied.
            RemovePendingNetworkStories(); // Remove previous storys to avoid crash
            return;
        }

        // Orders
        List<DAO.Story> storys = GetPendingNetworkStories();
        // Cap on pending order-type offers, taken from the balance table. The list below is built
        // once, before any deletion.
        long max = DAO.DAOExcel.Game_balance.boardquest_order_max.Value;
        List<DAO.Story> storysFound = storys.FindAll(s => s.Type == (int)StoryDAO.EStoryType.MakeVideoGaming ||
                                                     s.Type == (int)StoryDAO.EStoryType.MakeVideoOutside ||
                                                     s.Type == (int)StoryDAO.EStoryType.EventPresentation ||
                                                     s.Type == (int)StoryDAO.EStoryType.EventConsolePresentation ||
                                                     s.Type == (int)StoryDAO.EStoryType.MakeVideoMusic);

        if (storysFound.Count > max)
        {
            // Deletes the surplus from the start of the list, in the order FillData returned it.
            // For example, with max 3 and 5 found, i runs 0 to 1 and two rows are deleted.
            for (int i = 0; i < (storysFound.Count - max); i++)
            {
                storysFound[i].Delete();
            }
        }

        // Events
        long maxEvents = DAO.DAOExcel.Game_balance.boardquest_event_max.Value;
        // A second cap applies to event-type offers. A story type can match both this filter and
        // the orders filter above.
        List<DAO.Story> eventsFound = storys.FindAll(s => ((s.Type >= (int)StoryDAO.EStoryType.EventPresentation && s.Type <= (int)StoryDAO.EStoryType.EventCinemaParty) ||
                                                      s.Type == (int)StoryDAO.EStoryType.EventCinemaParty ||
                                                           s.Type == (int)StoryDAO.EStoryType.ConcertTelonero ||
                                                           s.Type == (int)StoryDAO.EStoryType.ConcertPublico ||
                                                           s.Type == (int)StoryDAO.EStoryType.ConcertPublico ||
                                                           s.Type == (int)StoryDAO.EStoryType.DesafioCocina));

        if (eventsFound.Count > maxEvents)
        {
            for (int i = 0; i < (eventsFound.Count - maxEvents); i++)
            {
                eventsFound[i].Delete();
            }
        }

        // Remove expired stories (7 days) from pending network stories
        List<DAO.Story> maxExpiredStorysFound = storys.FindAll(s => s.Creation_date <= Engine.Get().current_day - 7);

        // Offers created at least 7 days ago are deleted. For example, with current_day 20,
        // anything created on day 13 or earlier goes. The candidates come from the list built
        // before the cap deletions.
        for (int i = 0; i < maxExpiredStorysFound.Count; i++)
        {
            if (maxExpiredStorysFound[i] != null)
            {
                maxExpiredStorysFound[i].Delete();
            }
        }
    }

    //-----------------------------------------------------
    Story NewStory(Story_data story_type)
    {
        // The type is matched by comparing story_type.Name to enum member names, so the Name
        // values in the data table must spell those names exactly.
        Story story = null;

        if (story_type == null)
        {
            return null;
        }

        // Cinema party is created for every channel. None of the channel branches below match its
        // name, so they do not replace it.
        if (story_type.Name == StoryDAO.EStoryType.EventCinemaParty.ToString())
        {
            story = new StoryEventCinemaParty();
        }

        if (channelType == ChannelDAO.ChannelType.Gaming)
        {
            if (story_type.Name == StoryDAO.EStoryType.MakeVideoGaming.ToString())
            {
                story = new StoryMakeVideoGaming();
            }
            else if (story_type.Name == StoryDAO.EStoryType.EventPresentation.ToString())
            {
                story = new StoryEventPresentation();
            }
            else if (story_type.Name == StoryDAO.EStoryType.EventConsolePresentation.ToString())
            {
                story = new StoryEventConsolePresentation();
            }
            else if (story_type.Name == StoryDAO.EStoryType.MakeVideoOutside.ToString())
            {
                story = new StoryMakeVideoOutside();
            }
        }
        else if (channelType == ChannelDAO.ChannelType.Music)
        {
            if (story_type.Name == StoryDAO.EStoryType.MakeVideoMusic.ToString())
            {
                story = new StoryMakeVideoMusic();
            }
            else if (story_type.Name == StoryDAO.EStoryType.ConcertTelonero.ToString())
            {
                story = new StoryEventConcert();
            }
            else if (story_type.Name == StoryDAO.EStoryType.ConcertPublico.ToString())
            {
                story = new StoryEventConcertPublico();
            }
		}
        else if (channelType == ChannelDAO.ChannelType.Cocina)
        {
            if (story_type.Name == StoryDAO.EStoryType.MakeVideoCocina.ToString())
            {
                story = new StoryMakeVideoCocina();
            }
            else if (story_type.Name == StoryDAO.EStoryType.MakeVideoCocinaOutside.ToString())
            {
                story = new StoryMakeVideoCocinaOutside();
            }
            else if (story_type.Name == StoryDAO.EStoryType.DesafioCocina.ToString())
            {
                story = new StoryEventDesafioCocina();
            }
        }

        // Null means this type has no class on the current channel, for example MakeVideoMusic
        // while channelType is Gaming. Callers use null to skip the type.
        return story;
    }

    //-----------------------------------------------------
    public void CheckCreateStories(Story.StoryEvent eventTrigger)
    {
        // No offers are generated while the game is still loading.
        if (Game.instance.loading)
        {
            return;
        }

        // Offer creation is gated by narrative progress. Until CanAccessEncargos allows it, no
        // story class is asked to create anything.
        if (Engine.Get().narrativa.CanAccessEncargos())
        {
            float currentDay = Engine.Get().current_day;

            // check cinemaevent
            StoryEventCinemaParty.CheckCreateNewEvent(eventTrigger, currentDay);

            // The channel branches here mirror the classes NewStory can build, so offers are only
            // generated for types this channel can load.
            if (channelType == ChannelDAO.ChannelType.Gaming)
            {
                StoryEventPresentation.CheckCreateNewEvent(eventTrigger, currentDay);
                StoryEventConsolePresentation.CheckCreateNewEvent(eventTrigger, currentDay);
                StoryMakeVideoGaming.CheckCreateNewEvent(eventTrigger, currentDay);
                StoryMakeVideoOutside.CheckCreateNewEvent(eventTrigger, currentDay);
            }
            else if (channelType == ChannelDAO.ChannelType.Music)
            {
                StoryMakeVideoMusic.CheckCreateNewEvent(eventTrigger, currentDay);
                StoryEventConcert.CheckCreateNewEvent(eventTrigger, currentDay);
                StoryEventConcertPublico.CheckCreateNewEvent(eventTrigger, currentDay);
			}
            else if (channelType == ChannelDAO.ChannelType.Cocina)
            {
                StoryMakeVideoCocina.CheckCreateNewEvent(eventTrigger, currentDay);
                StoryMakeVideoCocinaOutside.CheckCreateNewEvent(eventTrigger, currentDay);
                StoryEventDesafioCocina.CheckCreateNewEvent(eventTrigger, currentDay);
            }
        }
    }

    //-----------------------------------------------------
    public DAO.Event CreateReferenceEvent(EventDAO.EType type, float day, string friendsString, long refId, bool isgame)
    {
        DAO.Event ev = null;
        // Cinema, disco, concert and restaurant events open slightly after the given day. For
        // example, day 12 becomes 12.01. Presentations use day unchanged.
        float opencinema_day = day + 0.01f;

        if (type == EventDAO.EType.Cine)
        {
            ev = EventDAO.CreateCinema(opencinema_day);
        }
        else if (type == EventDAO.EType.Disco)
        {
            ev = EventDAO.CreateDisco(opencinema_day);
        }
        else if (type == EventDAO.EType.Presentacion)
        {
            // For presentations, refId is passed as the event's reference, and isgame becomes 1 or
            // 0.
            ev = EventDAO.CreatePresentation((int)refId, day, isgame ? 1 : 0);
        }
        else if (type == EventDAO.EType.Concierto1 || type == EventDAO.EType.Concierto2 || type == EventDAO.EType.Concierto3)
        {
            ev = EventDAO.CreateConcert(type, opencinema_day);
            // Concerts keep refId in Param1, and Is_game mirrors the isgame flag.
            ev.Param1 = refId;
            ev.Is_game = 0;

            if (isgame)
            {
                ev.Is_game = 1;
            }
        }
        else if (type == EventDAO.EType.Restaurante1 || type == EventDAO.EType.Restaurante2 || type == EventDAO.EType.Restaurante3)
        {
            ev = EventDAO.CreateDesafioCocina(type, opencinema_day);
            ev.Param1 = refId;
            ev.Is_game = 1;
        }

        ev.Friends_ids = friendsString;
        // The event is registered with the engine's incoming events before Payed is assigned and
        // the row is saved below.
        Engine.Get().events.AddIncomingEvent(ev);

        if (type == EventDAO.EType.Concierto1 || type == EventDAO.EType.Concierto2 || type == EventDAO.EType.Concierto3)
        {
            if (isgame)
            {
                ev.Payed = 0;
            }
        }

        // Sólo la desafío es diferente, se apunta por defecto
        if (type == EventDAO.EType.Restaurante1 || type == EventDAO.EType.Restaurante2 || type == EventDAO.EType.Restaurante3)
        {
            // Restaurant challenge events are saved with Payed = 0. Every other type ends with
            // Payed = 1.
            ev.Payed = 0;
        }
        else
        {
            ev.Payed = 1;
        }

        ev.Save();

        return ev;
    }

    //-----------------------------------------------------
    public void FillStoryMakeVideoGaming(DAO.Story s, out string title, out string description)
	{
        DAO.Channel channel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(channel);

        // Param1 is the gaming game id and Param2 the video type. If the game is missing, fixed
        // placeholder text is returned.
        DAO.Gaming_game gg = DAO.DAOExcel.Gaming_game.getByid(s.Param1);
        if (gg == null)
        {
            title = "XXXX";
            description = "YYYYY";
            return;
        }

        DAO.Gaming_platform gamingPlatform = DAO.DAOExcel.Gaming_platform.getByid(gg.Id_platform);

        Dictionary<string, string> valuesStory = new Dictionary<string, string>();
        valuesStory.Add("name", Game.instance.GetEngine().youtuber.name);
        valuesStory.Add("company_name", GamingGameLibraryDAO.getConsoleBrand(gamingPlatform.Name));
        valuesStory.Add("videotype", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(s.Param2)));
        valuesStory.Add("gamename", gg.Name);
        valuesStory.Add("console_name", LocaleManager.getLiteral(GamingGameLibraryDAO.getConsoleFullName(gamingPlatform.Name)));
        string createTitle = string.Empty;
        string createDescription = string.Empty;

        // Branch order matters. Network commissions (Encargos == 1) win first, then level above
        // 15; otherwise the friend text is used, so a player at exactly level 15 still gets it.
        // Only the network text receives min_views and min_subs.
        if (network != null && network.Encargos == 1)
        {
            valuesStory.Add("min_views", LocaleManager.formatNumber(s.Min_views));
            valuesStory.Add("min_subs", LocaleManager.formatNumber(s.Min_subs));

            createTitle = LocaleManager.getLiteral("story_gameplay1_title_network");
            createDescription = LocaleManager.getLiteral("story_gameplay1_network", valuesStory);
        }
        else if (Engine.Get().youtuber.GetLevel() > 15)
        {
            createTitle = LocaleManager.getLiteral("story_gameplay1_title");
            createDescription = LocaleManager.getLiteral("story_gameplay1", valuesStory);
        }
        else
        {
            createTitle = LocaleManager.getLiteral("narrativa_encargo_1_title");
            createDescription = LocaleManager.getLiteral("story_gameplay1_friend", valuesStory);
        }

        title = createTitle;
        description = createDescription;
    }

    //-----------------------------------------------------
    public void FillStoryEventPresentation(DAO.Story s, DAO.Story_data sd, out string title, out string description)
    {
        DAO.Channel channel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(channel);

        // Param2 is the game id and Param3 the optional event id. fecha_evento is only added when
        // Param3 is positive and the event is found.
        DAO.Gaming_game gg = DAO.DAOExcel.Gaming_game.getByid(s.Param2);
        DAO.Gaming_platform gamingPlatform = DAO.DAOExcel.Gaming_platform.getByid(gg.Id_platform);
        DAO.Event ev = null;

        if (s.Param3 > 0)
        {
            ev = EventDAO.GetEvent(s.Param3);
        }

        Dictionary<string, string> valuesStory = new Dictionary<string, string>();
        valuesStory.Add("name", Game.instance.GetEngine().youtuber.name);
        valuesStory.Add("name_videojuego", gg.Name);
        valuesStory.Add("console_name", LocaleManager.getLiteral(GamingGameLibraryDAO.getConsoleFullName(gamingPlatform.Name)));

        if (ev != null)
        {
            valuesStory.Add("fecha_evento", LocaleManager.formatDate(ev.Day, "default", false));
        }

        // Normal
        string createTitle = LocaleManager.getLiteral("story_presentation1_title");
        string createDescription = LocaleManager.getLiteral("story_presentation1", valuesStory);

        // The network variant replaces the normal text only when the channel's network has Events
        // == 1.
        if (network != null && network.Events == 1)
        {
            createTitle = LocaleManager.getLiteral("story_presentation1_title_network");
            createDescription = LocaleManager.getLiteral("story_presentation1_network", valuesStory);
        }

        title = createTitle;
        description = createDescription;
    }

    //-----------------------------------------------------
    public void FillStoryMakeVideoOutside(out string title, out string description)
    {
        title = LocaleManager.getLiteral("story_make_videogame_outside_title");
        // Only the player name is substituted; the story row is not read.
        description = LocaleManager.getLiteral("story_make_videogame_outside", "name", Engine.Get().youtuber.name);
    }

    //-----------------------------------------------------
    public void FillStoryConcertTelonero(out string title, out string description)
    {
        title = LocaleManager.getLiteral("story_concert_telonero_title");
        // Like the outside-video text, only the player name is filled in.
        description = LocaleManager.getLiteral("story_concert_telonero", "name", Engine.Get().youtuber.name);
    }

	//-----------------------------------------------------
	public void FillStoryConcertPublico(DAO.Story s, DAO.Story_data sd, out string title, out string description)
    {
        DAO.Channel channel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(channel);

        // Param2 is the concert id. Without a concert an error is logged and the song stays null,
        // so name_videojuego is simply not added.
        DAO.Concert_data cd = ConcertDAO.GetConcertById(s.Param2);
        DAO.Music_song song = null;

        if (cd != null)
        {
            song = MusicLibraryDAO.GetSongForID(cd.Song);
        }
        else
        {
            Debug.LogError("no hay concierto ERROR !! Revisar aqui!");
        }

        DAO.Event ev = null;

        if (s.Param3 > 0)
        {
            ev = EventDAO.GetEvent(s.Param3);
        }

        Dictionary<string, string> valuesStory = new Dictionary<string, string>();
        valuesStory.Add("name", Game.instance.GetEngine().youtuber.name);

        if (song != null)
        {
            valuesStory.Add("name_videojuego", song.Name);
        }

        if (ev != null)
        {
            valuesStory.Add("fecha_evento", LocaleManager.formatDate(ev.Day, "default", false));
        }

        // Normal
        string createTitle = LocaleManager.getLiteral("story_concert_publico_title");
        string createDescription = LocaleManager.getLiteral("story_concierto_publico", valuesStory);

        if (network != null && network.Events == 1)
        {
            createTitle = LocaleManager.getLiteral("story_concert_publico_title_network");
            createDescription = LocaleManager.getLiteral("story_concierto_publico_network", valuesStory);
        }

        title = createTitle;
        description = createDescription;
    }

    //-----------------------------------------------------
    public void FillStoryMakeVideoMusic(DAO.Story s, out string title, out string description)
    {
        // The outs are set first so the early return on a null story still yields empty strings.
        title = string.Empty;
        description = string.Empty;

        if (s == null)
        {
            return;
        }

        DAO.Channel channel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(channel);

        // Param1 is the song, Param2 the video type and Param3 the instrument. They fill the same
        // placeholder keys the gaming text uses ("gamename", "console_name"), with empty strings
        // when a lookup fails.
        DAO.Music_song song = MusicLibraryDAO.GetSongForID(s.Param1);
        DAO.Instrument_data id = InstrumentDAO.GetInstrument(s.Param3);
        DAO.Company_data company = (song != null) ? CompanyDAO.GetCompanyById(song.Id_company_discografica) : null;

        Dictionary<string, string> valuesStory = new Dictionary<string, string>();
        valuesStory.Add("name", Engine.Get().youtuber.name);
        valuesStory.Add("company_name", (company != null) ? LocaleManager.getLiteral(company.Name) : string.Empty);
        valuesStory.Add("videotype", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(s.Param2)));
        valuesStory.Add("gamename", (song != null) ? song.Name : string.Empty);
        valuesStory.Add("console_name", (id != null) ? InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)id.Id) : string.Empty);

        string createTitle = string.Empty;
        string createDescription = string.Empty;

        // Normal
        if (network != null && network.Encargos == 1)
        {
            valuesStory.Add("min_views", LocaleManager.formatNumber(s.Min_views));
            valuesStory.Add("min_subs", LocaleManager.formatNumber(s.Min_subs));

            createTitle = LocaleManager.getLiteral("story_music1_title_network");
            // The localization key is built from "story_music", the GetSimpleRandom value for this
            // story and an optional "_network" or "_friend" suffix, so every possible value needs
            // matching keys.
            createDescription = LocaleManager.getLiteral("story_music" + Story.GetSimpleRandom(s) + "_network", valuesStory);
        }
        else if (Engine.Get().youtuber.GetLevel() > 15)
        {
            createTitle = LocaleManager.getLiteral("story_music1_title");
            createDescription = LocaleManager.getLiteral("story_music" + Story.GetSimpleRandom(s), valuesStory);
        }
        else
        {
            createTitle = LocaleManager.getLiteral("narrativa_encargo_1_title");
            createDescription = LocaleManager.getLiteral("story_music" + Story.GetSimpleRandom(s) + "_friend", valuesStory);
        }

        title = createTitle;
        description = createDescription;
    }

    //-----------------------------------------------------
    public void FillStoryMakeVideoCocina(DAO.Story s, out string title, out string description)
    {
        DAO.Channel channel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(channel);

        // Param1 is the recipe, Param2 the video type and Param3 the utensil. The company comes
        // from the utensil, so it is empty when the utensil is missing.
        DAO.Cocina_receta receta = CocinaLibraryDAO.GetRecetaForID(s.Param1);
        DAO.Cocina_utensilio_data di = UtensilioDAO.GetUtensilio(s.Param3);
        DAO.Company_data company = null;

        if (di != null)
        {
            company = CompanyDAO.GetCompanyById(di.Id_companyia);
        }

        Dictionary<string, string> valuesStory = new Dictionary<string, string>();
        valuesStory.Add("player_name", Game.instance.GetEngine().youtuber.name);
        valuesStory.Add("video_type", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName(s.Param2)));
        valuesStory.Add("company_name", (company == null) ? string.Empty : LocaleManager.getLiteral(company.Name));
        valuesStory.Add("recipe_name", (receta == null) ? string.Empty : receta.Name);
        valuesStory.Add("platform_name", (di == null) ? string.Empty : UtensilioDAO.GetUtensilioName(di.Id));

        string createTitle = string.Empty;
        string createDescription = string.Empty;

        // Normal
        if (network != null && network.Encargos == 1)
        {
            valuesStory.Add("min_views", LocaleManager.formatNumber(s.Min_views));
            valuesStory.Add("min_subs", LocaleManager.formatNumber(s.Min_subs));

            createTitle = LocaleManager.getLiteral("story_cocina1_title_network");
            createDescription = LocaleManager.getLiteral("story_cocina" + Story.GetSimpleRandom(s) + "_network", valuesStory);
        }
        else if (Engine.Get().youtuber.GetLevel() > 15)
        {
            createTitle = LocaleManager.getLiteral("story_cocina1_title");
            createDescription = LocaleManager.getLiteral("story_cocina" + Story.GetSimpleRandom(s), valuesStory);
        }
        else if (Engine.GetChannelType() == ChannelDAO.ChannelType.Cocina && !Engine.Get().narrativa.IsPasoCompleted(4))
        {
            // This chef introduction is only reached at level 15 or below, on a Cocina channel,
            // while narrative step 4 is incomplete. It is the only branch that adds friend_name.
            YoutuberController youtuberController = Narrativa.GetYoutuberController();
            valuesStory.Add("friend_name", youtuberController.name);

            createTitle = LocaleManager.getLiteral("narrativa_encargo_chef_title");
            createDescription = LocaleManager.getLiteral("narrativa_encargo_chef_1_desc", valuesStory);
        }
        else
        {
            createTitle = LocaleManager.getLiteral("narrativa_encargo_1_title");
            createDescription = LocaleManager.getLiteral("story_cocina" + Story.GetSimpleRandom(s) + "_friend", valuesStory);
        }

        title = createTitle;
        description = createDescription;
    }

    //-----------------------------------------------------
    public void FillStoryMakeVideoCocinaOutside(out string title, out string description)
    {
        title = LocaleManager.getLiteral("story_make_videoreceta_outside_title");
        description = LocaleManager.getLiteral("story_make_videoreceta_outside", "player_name", Engine.Get().youtuber.name);
    }

    //-----------------------------------------------------
    public void FillStoryDesafioCocina(DAO.Story s, out string title, out string description)
    {
        DAO.Channel channel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(channel);

        // Param2 holds the challenge id (StoryEventDesafioCocina.CreateStory).
        DAO.Cocina_desafio_data cdd = DAO.DAOExcel.Cocina_desafio_data.getByid(s.Param2);
        // The challenge organizer's name fills youtuber_name, or an empty string if no youtuber is
        // found.
        DAO.Youtuber organizador = YoutuberDAO.GetYoutuber(cdd.Id_organizador);
        string youtuberName = (organizador == null) ? string.Empty : organizador.Name;

        Dictionary<string, string> valuesStory = new Dictionary<string, string>();
        valuesStory.Add("player_name", Game.instance.GetEngine().youtuber.name);
        valuesStory.Add("youtuber_name", youtuberName);

        string createTitle = string.Empty;
        string createDescription = string.Empty;

        // Normal
        if (network != null && network.Encargos == 1)
        {
            // Both branches use the same title; only the description key differs with network
            // commissions.
            createTitle = LocaleManager.getLiteral("story_chef_invitado_title");
            createDescription = LocaleManager.getLiteral("story_chef_invitado_network", valuesStory);
        }
        else
        {
            createTitle = LocaleManager.getLiteral("story_chef_invitado_title");
            createDescription = LocaleManager.getLiteral("story_chef_invitado", valuesStory);
        }

        title = createTitle;
        description = createDescription;
    }
}
