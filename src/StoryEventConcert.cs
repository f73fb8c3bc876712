/*
 * Offers a music channel an opening-act slot at another youtuber's concert. On daily updates,
 * CheckCreateNewEvent asks NextEventConcert whether this is an offer day and creates the story if
 * so. CreateStory builds or reloads a concert record and asks the player through a network event
 * or a popup. AcceptStory turns the offer into an event a week ahead, adds an agenda row and opens
 * the concert screen. CheckCompleteStory reports success once that event is assisted, or failure
 * after a grace period. The template and the last creation day are static and shared by all
 * instances.
 */
using System.Collections.Generic;
using UnityEngine;
using DAO;
using Event = DAO.Event;
using System;

public class StoryEventConcert : Story
{
	private Concert_data concert;
    private Event evt;
    
    /// <summary>
    /// Cached ConcertTelonero template, loaded on first need in NextEventConcert.
    /// </summary>
    private static Story_data storyType;
    /// <summary>
    /// Latest known creation day, kept as the maximum of this value and the newest saved story.
    /// </summary>
    private static float lastCreationDate = 0;

    /// <summary>
    /// Organizer ranking thresholds: below 10 selects Concierto3, below 25 selects Concierto2, and
    /// otherwise Concierto1 stays.
    /// </summary>
    private int maxRankingMid = 10;
    private int maxRankingSmall = 25; 
    
	private Dictionary<EFields, int> additionalData = new Dictionary<EFields, int>();
    private enum EFields
    {
        min_stars,
        max_stars,
        max_bad,
        interval_div,        
	}
	
    public StoryEventConcert() : base()
	{
		
	}

	public override void GenerateFirstTime(Story_data story_type, float duration)
	{
        
        if (this.data == null)
		{
			this.data = new DAO.Story();
			this.data.Type = story_type.Id;
			this.data.Id_savegame = Engine.GetSavegame();
            Channel c = ChannelDAO.getChannel();
            if(c != null)
                this.data.Id_channel = c.Id;
            this.data.Save();
        }
	}

	public override void CreateStory(Story_data story_type, float duration, bool cheatMode = false)
	{
        ChannelDAO.ChannelType chType = Engine.GetChannelType();
        // Only music channels with the Telonero talent unlocked receive this offer.
        if (chType != ChannelDAO.ChannelType.Music)
            return;

        if (!Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Telonero))
            return;

        GenerateFirstTime(story_type, duration);
        //Earn a certain amount of suscribers
        int actualChannelSubs = (int)ChannelDAO.total_subscribers;

        int numConcerts = 1;

        bool isNetworkEvnt = false;
        Channel c = ChannelDAO.getChannel();
        Network net = NetworkDAO.GetNetwork(c);
        // A network that runs events changes how the offer and its result are shown, and what gets
        // updated on completion.
        if(net != null && net.Events == 1)
        {
            isNetworkEvnt = true;
        }

        int intervalUnitsDifference = 0;
        Youtuber concertOrg;
        // Param2 holds the concert id. A value of zero or less means no concert is linked yet, so
        // one is made now; otherwise the stored concert and its organizer are reloaded.
        if(data.Param2 <= 0)
        {
            //We get intervalUnitsDifference varibale
            if(story_type.Param1 > 0)
                intervalUnitsDifference = (actualChannelSubs - (int)story_type.Condition1_min_val) / (int)story_type.Param1;

            int nextInterval = (int)story_type.Param2;
            if (additionalData.ContainsKey(EFields.interval_div))
            {
                nextInterval += (intervalUnitsDifference * additionalData[EFields.interval_div]);
                if (intervalUnitsDifference > 0) numConcerts++;
            }

            // The organizer is a random other professional youtuber, whose ranking sets the event
            // type in AcceptStory.
            concertOrg = YoutuberDAO.GetRandomOtherProfessionalYoutuber();

            concert = new Concert_data();
            concert.Id_organizer = concertOrg.Id;
            concert.Recorded = 0;
            concert.Marketing_type = 0;
            concert.Init_subscribers = 0;
            concert.Creation_date = Engine.Get().current_day;
            concert.Instruments = "x_x_x_x_x";
            concert.Players = "x_x_x_x_x";
            concert.Save();


            // Stores the whole steps of Param1 subscribers above the template minimum, computed
            // above by integer division: 12000 subscribers, minimum 2000 and Param1 5000 give 2.
            // It stays 0 when Param1 is not positive.
            data.Param1 = intervalUnitsDifference;
            data.Param2 = concert.Id;
            // Records the offer day; NextEventConcert reads the newest Creation_date to space out
            // offers.
            data.Creation_date = Engine.Get().current_day;
        
            // Money and experience are set only while still zero, so values already on the record
            // are kept. Money is 25 per level, so level 4 gives 100.
            if (data.Money == 0)//Reward
                data.Money = 5 * Game.instance.GetEngine().youtuber.GetLevel() * 5;
            if (data.Experience == 0)
                data.Experience = YoutuberController.getExperecienceLevelPercent(Game.instance.GetEngine().youtuber.GetLevel(), 15);
        }
        else
        {
            concert = DAO.DAOExcel.Concert_data.getByid(data.Param2);
            concertOrg = YoutuberDAO.GetYoutuber(concert.Id_organizer);
        }

        Sprite sp = null;
        string title = string.Empty;
        string text = string.Empty;
        if (isNetworkEvnt)
        {
            sp = NetworkDAO.GetNetworkSprite(net);
            title = LocaleManager.getLiteral("story_concert_telonero_title_network");
            text = LocaleManager.getLiteral("_telonero_offer_talk_network", "companyName", net.Name);
            
            EventNetworkStory evt = new EventNetworkStory(this, title, text, sp);
            // Network offers go out as an event message rather than a direct popup.
            EventMessagingManager.TriggerEvent(evt);
        }
        else
        {
            sp = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
            title = LocaleManager.getLiteral("story_concert_telonero_title");
            text = LocaleManager.getLiteral("_telonero_offer_talk", "companyName", concertOrg.Name);
            UIController.instance.ShowGenericPopupBi(title, text, sp, (ok) =>
            {
                if (ok)
                {
                    // Accepting opens the mission brief for this story rather than calling
                    // AcceptStory directly.
                    UIController.instance.ShowMissionBrief(this);
                }
                else
                {
                    CancelStory();
                }

            });
        }
    }
	
    public override void AcceptStory()
    {
        base.AcceptStory();

        int conRanking = YoutuberDAO.GetRanking(YoutuberDAO.GetYoutuber(concert.Id_organizer));
        EventDAO.EType evType = EventDAO.EType.Concierto1;

        // In the Casa6 scene, Concierto3 is forced until narrative step 37 is done. Otherwise the
        // organizer's ranking decides: 5 gives Concierto3, 15 gives Concierto2, and 30 stays
        // Concierto1.
        if (Loader.ActualScene == Loader.Escenario.Casa6 && !Engine.Get().narrativa.IsPasoCompleted(37))
        {
            evType = EventDAO.EType.Concierto3;
        }
        else if (conRanking < maxRankingMid)
        {
            evType = EventDAO.EType.Concierto3; 
        }
        else if (conRanking < maxRankingSmall)
        {
            evType = EventDAO.EType.Concierto2;
        }

        float day = Game.instance.GetEngine().current_day + 7; // event appears one week from the actual day

        evt = Engine.Get().storyFactory.CreateReferenceEvent(evType, day, "X_X_X", concert.Id, true);
        evt.Name = LocaleManager.getLiteral("story_telonero_event_agenda", "name_youtuber", YoutuberDAO.GetYoutuber(concert.Id_organizer).Name);

        TalentTreeController tc = Engine.Get().talentController;
        tc.talentTree.getProgress(TalentTree.TalentType.OriginalSong);

        // The deadline is the event day plus the rest of today: current_day 20.4 gives event day
        // 27.4 and Finish_date 27.4 + 0.6 = 28.0.
        this.data.Finish_date = day + (1f - (Game.instance.GetEngine().current_day % 1f));
        // The saved event id lets LoadStory restore evt and lets CheckCompleteStory poll it.
        this.data.Param3 = evt.Id;
        this.data.Save();

        // Unlike the story deadline, the agenda row uses the event's own day and id.
        Game.instance.GetEngine().agendaDAO.InsertNewRow(evt.Day, (int)Game.instance.GetEngine().current_day, GetAgendaTitle(), YoutubersEnums.AgendaDAORowType.evento, evt.Id.ToString());

        Engine.Get().storyFactory.AcceptStory(this);

        // The concert screen is preset with this concert and shown immediately.
        UIConcert ui_concert = (UIConcert)UIController.instance.GetScreen(UIController.EPopup.Concert);
        ui_concert.setPredefinedConcert(concert);
        UIController.instance.ShowScreen(UIController.EPopup.Concert);
    }


    public override void CancelStory()
    {
        // Only the record is marked complete; the in-memory finished and success flags are left
        // unchanged.
        data.Complete = 1;
        data.Save();
	}

	public override bool CheckCompleteStory(StoryEvent eventTrigger, object refObject, ref bool isSuccess){
		// Checked only on entering the house or on an hourly tick, and only while inside the
		// house.
		if (eventTrigger != StoryEvent.EnterHouse && eventTrigger != StoryEvent.HourlyUpdate)
            return false;

        if (!Loader.IsInHouse())
            return false;

        // A missing event or record counts as finished without touching the success flags.
        if (evt == null)
            return true;

        if (data == null)
            return true;
        
		// Re-reads the event so that an Assisted flag saved elsewhere is seen.
		evt =  EventDAO.GetEvent(evt.Id);
         
        if (evt != null && evt.Assisted == 1)
		{
            // A missing channel or concert ends the story as a failure, with no message shown.
            Channel c = ChannelDAO.getChannel();

            if (c == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            Network net = NetworkDAO.GetNetwork(c);
            bool isNetworkEvnt = (net != null && net.Events == 1);

            Sprite sp = null;
            string title = string.Empty;
            string text = string.Empty;

            if(data == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            if(concert == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            if (isNetworkEvnt)
            {
                sp = NetworkDAO.GetNetworkSprite(net);
               
                // A positive Experience reward selects the good result text; otherwise the bad one
                // is used.
                if(data.Experience > 0)
                {
                    title = LocaleManager.getLiteral("story_concert_telonero_title_network");
                    text = LocaleManager.getLiteral("story_concert_telonero_complete_good_network", "name", Game.instance.GetEngine().youtuber.name,
                     "name_youtuber", YoutuberDAO.GetYoutuber(concert.Id_organizer).Name);
                }
                else 
                {
                    title = LocaleManager.getLiteral("story_concert_telonero_title_network");
                    text = LocaleManager.getLiteral("story_concert_telonero_complete_bad_network", "name", Game.instance.GetEngine().youtuber.name,
                    "name_youtuber", YoutuberDAO.GetYoutuber(concert.Id_organizer).Name);
                }

                // Network events also add to the channel's monthly event count and update its
                // moral.
                Network_user net_u = NetworkDAO.GetNetworkChannel(c.Id);
                net_u.Month_events++;
                net_u.Save();

                ChannelDAO.UpdateMoral(c, MoralSystemDAO.Action.encargo, 1);
            }
            else
            {
                sp = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
                if(data.Experience > 0)
                {
                    title = LocaleManager.getLiteral("story_concert_telonero_title");
                    text = LocaleManager.getLiteral("story_concert_telonero_complete_good", "name", Game.instance.GetEngine().youtuber.name, 
                        "name_youtuber", YoutuberDAO.GetYoutuber(concert.Id_organizer).Name);
                }
                else
                {
                    title = LocaleManager.getLiteral("story_concert_telonero_title");
                    text = LocaleManager.getLiteral("story_concert_telonero_complete_bad", "name", Game.instance.GetEngine().youtuber.name,
                         "name_youtuber", YoutuberDAO.GetYoutuber(concert.Id_organizer).Name);
                }
            }

            // Experience is granted only when the popup callback runs, while the record is marked
            // complete right away.
            UIController.instance.ShowGenericPopupHomo(title, text, sp, (ok) =>
            {
                Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
            });
            data.Complete = 1;
            data.Save();
            isSuccess = true;
            _finished = true;
		}
		else if(Game.instance.GetEngine().current_day > this.data.Finish_date + 3.5f)
		{
            // The story fails once the day is more than 3.5 days past the deadline: a Finish_date
            // of 28.0 fails once current_day passes 31.5.
            Channel c = ChannelDAO.getChannel();
            if (c == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            data.Complete = 1;
            data.Save();
            isSuccess = false;
            _finished = true;

            PlayerStateManager player = Game.instance.player[0];
            // A party order still in the queue is cancelled together with all other orders.
            if (player != null && player.actionQueue != null )
            {
                if (player.IsOrderEnqueued(EOrderActions.OA_GoParty))
                    if (player.actionQueue != null)
                    player.CancelAllOrders();
            }
        }
        _success = isSuccess;
        return _finished;
	}

	public override void LoadStory(DAO.Story story)
	{
		base.LoadStory(story);
        // The concert is loaded from story.Param2 before data is assigned, and a data record that
        // already exists is kept rather than replaced.
        this.concert = ConcertDAO.GetConcertById(story.Param2);

        if (data == null)
			data = story;
		if(data.Param3 > 0)
		{
            this.evt = EventDAO.GetEvent(data.Param3);
        }
    }

    public override void SaveStory()
	{
	}

	public override void UpdateStory()
	{
	}

    public override string GetBrief()
    {
        string title = "story_concert_telonero_brief";
        Channel c = ChannelDAO.getChannel();
        Network net = null;
        if (c != null)
        {
            net = NetworkDAO.GetNetwork(c);
        }

        // Network channels that run events get the network wording.
        if (net != null && net.Events == 1)
        {
            title = "story_concert_telonero_brief_network";
        }

        Dictionary<string,string> arguments = new Dictionary<string, string>();

        string date = string.Empty;
        if (this.evt != null)
        {
            date = LocaleManager.formatDate(this.evt.Day);
        }
        else
        {
            date = LocaleManager.getLiteral("event_in_the_past");
        }

        arguments.Add("name", Game.instance.GetEngine().youtuber.name);
        // fecha_evento is supplied only when an event is linked, and the organizer name only when
        // both the concert and its organizer are found.
        if (this.evt != null)
            arguments.Add("fecha_evento", date);

        if(this.concert != null)
        {
            Youtuber org = YoutuberDAO.GetYoutuber(this.concert.Id_organizer);
            if (org != null)
                arguments.Add("name_youtuber", org.Name);
        }

        return LocaleManager.getLiteral(title, arguments);
    }

    public static void CheckCreateNewEvent(StoryEvent eventTrigger, float current_day)
    {
        // Offers need the player in the house, Telonero progress and a daily update, checked in
        // that order.
        if (!Loader.IsInHouse())
            return;

        TalentTreeController tc = Engine.Get().talentController;
        if (!tc.talentTree.getProgress(TalentTree.TalentType.Telonero))
            return;

        if (eventTrigger != StoryEvent.DailyUpdate)
            return;

        if (NextEventConcert())
        {
            // The static day is updated first, so the 10-day gap applies even before the new story
            // is saved.
            lastCreationDate = Engine.Get().current_day;
            Engine.Get().storyFactory.createStory(storyType, -1, false);
        }
    }

    private static bool NextEventConcert()
    {
        // No offers are made in Casa6 until narrative step 37 is completed.
        if (Loader.ActualScene == Loader.Escenario.Casa6 && !Engine.Get().narrativa.IsPasoCompleted(37))
        {
            return false;
        }

        if (storyType == null)
        {
            storyType = StoryDAO.GetStoryData(StoryDAO.EStoryType.ConcertTelonero);
        }
        
        // Check last event date saved
        DAO.Story lastTelonero = StoryDAO.GetLastStory((int)storyType.Id);
        if (lastTelonero != null)
        {
            // Keeps the later of the static value and the newest saved offer, so the gap still
            // holds after a restart resets the static value.
            lastCreationDate = Mathf.Max(lastCreationDate, lastTelonero.Creation_date);
        }

        DateTime currentDate = LocaleManager.getDateTime(Engine.Get().current_day);
        // Offers come on day 5 of the month and need more than 10 days since the last one: with a
        // last day of 100, day 111 passes but day 110 does not.
        if (lastCreationDate + 10 < Engine.Get().current_day && currentDate.Day == 5)
        {
            return true;
        }

        Channel c = ChannelDAO.getChannel();
        Network net = NetworkDAO.GetNetwork(c);
        // Channels in a network that runs events get a second chance on day 20, with the same
        // 10-day gap.
        if (net != null && net.Events == 1)
        {
            if (lastCreationDate + 10 < Engine.Get().current_day && currentDate.Day == 20)
            {
                return true;
            }
        }

        return false;
    }

    public override string GetAgendaTitle()
    {
        // Needs concert to be set, because the organizer name is read from it.
        return LocaleManager.getLiteral("story_telonero_event_agenda", "name_youtuber", YoutuberDAO.GetYoutuber(concert.Id_organizer).Name);
    }
}
