/*
 * Drives a guest-chef cooking challenge as a story. A daily static check decides when to offer
 * one, and CreateStory builds or reloads the challenge record and shows the offer. AcceptStory
 * books a restaurant event a week ahead and opens the challenge screen, and CheckCompleteStory
 * later settles the story on house entry or hourly ticks. The saved DAO.Story row carries state
 * between these calls: Param1 holds the subscriber interval count, Param2 the challenge id, Param3
 * the booked event id and Finish_date the deadline. LoadStory rebuilds desafioData and evt from
 * those params, so completion can only find the event after AcceptStory has saved Param3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DAO;

public class StoryEventDesafioCocina : Story
{
    /// <summary>
    /// Challenge record set by CreateStory or LoadStory. AcceptStory and GetAgendaTitle dereference
    /// it without a null check; CheckCompleteStory and GetBrief test for null first.
    /// </summary>
    public Cocina_desafio_data desafioData;
    /// <summary>
    /// Booked restaurant event, null until AcceptStory sets it or LoadStory finds a positive
    /// Param3. CheckCompleteStory treats null as already finished.
    /// </summary>
    private DAO.Event evt;

    /// <summary>
    /// Shared by every instance and filled lazily by NextEventDesafio. CheckCreateNewEvent passes
    /// it to createStory only after that call has run.
    /// </summary>
    private static Story_data storyType;

    /// <summary>
    /// Organizer ranking thresholds used by AcceptStory to pick the restaurant event type.
    /// </summary>
    private int maxRankingMid = 10;
    private int maxRankingSmall = 25;

    Dictionary<EFields, int> additionalData = new Dictionary<EFields, int>();

    private enum EFields { min_stars, max_stars, max_bad, interval_div }

    /// <summary>
    /// Creates and saves the story row only when data is still null, and otherwise keeps the
    /// existing row. CreateStory can therefore call it on every run and then branch on Param2. The
    /// duration argument is not read here.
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
                data.Id_channel = channel.Id;

            data.Save();
        }
    }

    public override void CreateStory(Story_data story_type, float duration, bool cheatMode = false)
    {
        // Offers only go to cooking channels. Without the ChefInvitado talent unlocked, the
        // channel also needs a network whose Events value is non-zero.
        if (Engine.GetChannelType() != ChannelDAO.ChannelType.Cocina)
            return;
        
        Channel myChannel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(myChannel);

        if (!Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.ChefInvitado))
        {
            if (network == null || (network != null && network.Events == 0))
            {
                return;
            }
        }
        
        // Suppresses the offer while the narrative sits between steps 32 and 33, or between 35 and
        // 36, meaning the first step is completed and the next has not started.
        if(Engine.Get().narrativa.IsPasoCompleted(32) && !Engine.Get().narrativa.IsPasoStarted(33))
        {
            Debug.Log("Return porque estoy en narrativa");
            return;
        }

        if (Engine.Get().narrativa.IsPasoCompleted(35) && !Engine.Get().narrativa.IsPasoStarted(36))
        {
            Debug.Log("Return porque estoy en narrativa");
            return;
        }
       
        int min_stars = 1;
        bool negotiable_network = false;

        // Events == 1 selects the network path; the same test later picks the network texts and
        // the completion bookkeeping.
        if (network != null && network.Events == 1)
        {
            negotiable_network = true;
        }
        
        int interval_div_increments = 0;

        Youtuber npc_youtuber;

        GenerateFirstTime(story_type, duration);

        // Param2 <= 0 means no challenge exists for this row yet. Otherwise the saved challenge is
        // reloaded, so a re-shown offer keeps the same organizer and difficulty.
        if (data.Param2 <= 0)
        {

            if (story_type.Param1 > 0)
                interval_div_increments = ((int)ChannelDAO.total_subscribers - (int)story_type.Condition1_min_val) / (int)story_type.Param1;

            int next_game_gap = (int)story_type.Param2;
            if (additionalData.ContainsKey(EFields.interval_div))
            {
                next_game_gap += interval_div_increments * additionalData[EFields.interval_div];
                if (interval_div_increments > 0)
                    min_stars++;
            }

            npc_youtuber = YoutuberDAO.GetRandomOtherProfessionalYoutuber();

            desafioData = new Cocina_desafio_data();

            desafioData.Id_organizador = npc_youtuber.Id;
            // Players and dishes start as placeholder strings. The challenge screen opened in
            // AcceptStory receives this record through setPredefinedDesafio.
            desafioData.Jugadores = "x_x_x";
            desafioData.Platos = "x_x_x";

            // Difficulty rises every 15 main levels and is capped at 2. Level 14 gives 0, level 20
            // gives 1, and level 47 gives 3, which is clamped to 2.
            desafioData.Dificultad = (long)Mathf.Clamp(Mathf.Floor(Engine.Get().youtuber.mainLevel / 15), 0, 2);
            
            desafioData.Puntuacion = 0;
            desafioData.Grabar_video = 0;
            desafioData.Fecha_creacion = Engine.Get().current_day;

            desafioData.Save();

            data.Creation_date = Engine.Get().current_day;
            data.Param1 = interval_div_increments;
            // Links the story row to the challenge, which LoadStory and the else branch read back.
            // These fields reach storage at the next data.Save, in AcceptStory or CancelStory.
            data.Param2 = desafioData.Id;
            // The money reward is 25 times the player level, for example 100 at level 4.
            data.Money = 5 * Game.instance.GetEngine().youtuber.GetLevel() * 5;
            data.Experience = YoutuberController.getExperecienceLevelPercent(Game.instance.GetEngine().youtuber.GetLevel(), 15);
        }
        else
        {
            desafioData = DAOExcel.Cocina_desafio_data.getByid(data.Param2);
            npc_youtuber = YoutuberDAO.GetYoutuber(desafioData.Id_organizador);
            interval_div_increments = (int)data.Param1;
        }

        Sprite img_encargo = null;
        string story_title = string.Empty;
        string desc_body = string.Empty;

        // Network offers go out as an EventNetworkStory message rather than a popup. Direct offers
        // ask the player: accepting opens the mission brief, and declining marks the story
        // complete through CancelStory.
        if (negotiable_network)
        {
            img_encargo = NetworkDAO.GetNetworkSprite(network);
            story_title = LocaleManager.getLiteral("story_chef_invitado_title_network");
            desc_body = LocaleManager.getLiteral("story_chef_invitado_offer_talk_network", "company_name", network.Name);
            EventNetworkStory network_story_event = new EventNetworkStory(this, story_title, desc_body, img_encargo);
            EventMessagingManager.TriggerEvent(network_story_event);
        }
        else
        {
            img_encargo = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
            story_title = LocaleManager.getLiteral("story_chef_invitado_title");
            desc_body = LocaleManager.getLiteral("story_chef_invitado_offer_talk", "company_name", npc_youtuber.Name);
            UIController.instance.ShowGenericPopupBi(story_title, desc_body, img_encargo, delegate (bool ok)
            {
                if (ok)
                {
                    UIController.instance.ShowMissionBrief(this);
                }
                else
                {
                    CancelStory();
                }
            });
        }
    }
    
    /// <summary>
    /// Latest creation day known to this class, kept in memory so that a story created this session
    /// counts even before its row is read back.
    /// </summary>
    static float lastCreationDate = 0;
    public static void CheckCreateNewEvent(Story.StoryEvent eventTrigger, float current_day)
    {
        Channel channel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(channel);

        if (!Loader.IsInHouse())
            return;

        // This gate tests getProgress, whereas CreateStory tests GetUnlockedValue for the same
        // talent.
        if (!Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.ChefInvitado))
        {
            if (network == null || (network != null && network.Events == 0))
            {
                return;
            }
        }

        if (eventTrigger != StoryEvent.DailyUpdate)
            return;

        if (NextEventDesafio())
        {
            // Recording today before createStory means a second DailyUpdate on the same day fails
            // the 10-day test in NextEventDesafio.
            lastCreationDate = Engine.Get().current_day;
            Engine.Get().storyFactory.createStory(storyType);
        }
    }

    /// <summary>
    /// Returns true only when more than 10 days have passed since the latest creation and the date
    /// is the 5th of the month; network channels also qualify on the 20th. For example, if the last
    /// creation was day 100, then day 110.5 on the 5th returns true, while day 110.0 fails the
    /// strict comparison.
    /// </summary>
    private static bool NextEventDesafio()
    {
        if (storyType == null)
        {
            storyType = StoryDAO.GetStoryData(StoryDAO.EStoryType.DesafioCocina);
        }

        DAO.Story lastStory = StoryDAO.GetLastStory(storyType.Id);
        // The saved last story and the in-memory value are merged with Max, so whichever is later
        // governs.
        if (lastStory != null)
            lastCreationDate = Mathf.Max(lastCreationDate, lastStory.Creation_date);

        DateTime nextDay = LocaleManager.getDateTime(Engine.Get().current_day);

        if (lastCreationDate + 10 < Engine.Get().current_day)
        {
            if (nextDay.Day == 5)
                return true;
        }

        Channel channel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(channel);

        if (network != null && network.Events == 1)
        {
            if (lastCreationDate + 10 < Engine.Get().current_day)
            {
                if (nextDay.Day == 20)
                    return true;
            }
        }

        return false;
    }
    
    public override void AcceptStory()
    {
        base.AcceptStory();

        int ranking = YoutuberDAO.GetRanking(YoutuberDAO.GetYoutuber(desafioData.Id_organizador));

        // Ranks below 10 get Restaurante2, ranks 10 to 24 get Restaurante3, and all others keep
        // Restaurante1.
        EventDAO.EType event_type = EventDAO.EType.Restaurante1;
        if(ranking < maxRankingMid)
        {
            event_type = EventDAO.EType.Restaurante2;
        }
        else if (ranking < maxRankingSmall)
        {
            event_type = EventDAO.EType.Restaurante3;
        }

        // The event is dated one week from now. Its id goes into Param3 so LoadStory and
        // CheckCompleteStory can find it again.
        float event_day = Game.instance.GetEngine().current_day + 7;
        evt = Engine.Get().storyFactory.CreateReferenceEvent(event_type, event_day, "X_X_X", desafioData.Id, true);
        evt.Name = LocaleManager.getLiteral("story_chef_invitado_agenda", "youtuber_name", YoutuberDAO.GetYoutuber(desafioData.Id_organizador).Name);
        
        // Adds the rest of the current day to the event day, which lands on a whole day. For
        // example, current day 40.25 gives event day 47.25 and Finish_date 48.0.
        data.Finish_date = event_day + (1 - (Game.instance.GetEngine().current_day % 1));
        data.Param3 = evt.Id;

        data.Save();

        Engine.Get().storyFactory.AcceptStory(this);

        Game.instance.GetEngine().agendaDAO.InsertNewRow(evt.Day, Mathf.FloorToInt(Game.instance.GetEngine().current_day), GetAgendaTitle(), YoutubersEnums.AgendaDAORowType.evento, evt.Id.ToString());

        // The screen is loaded with this challenge before it is shown, so it opens on the
        // predefined challenge.
        UIDesafioCocina gui = (UIDesafioCocina)UIController.instance.GetScreen(UIController.EPopup.DesafioCocina);
        gui.setPredefinedDesafio(desafioData);

        UIController.instance.ShowScreen(UIController.EPopup.DesafioCocina);
    }

    public override void CancelStory()
    {
        // Marks the row complete and saves it; nothing else is undone here.
        data.Complete = 1;
        data.Save();
    }

    public override bool CheckCompleteStory(StoryEvent eventTrigger, object refObject, ref bool isSuccess)
    {
        // Only house entry and hourly ticks can settle the story, and only while the player is
        // inside the house; otherwise it stays open.
        if (eventTrigger != StoryEvent.EnterHouse && eventTrigger != StoryEvent.HourlyUpdate)
            return false;
        
        // Para que no continue
        if (!Loader.IsInHouse())
            return false;

        // With no booked event or no row, the story reports itself finished without touching
        // isSuccess or _success.
        if (evt == null)
            return true;

        if (data == null)
            return true;

        // Re-reads the event so that an Assisted flag set since loading is seen.
        evt = EventDAO.GetEvent(evt.Id);

        if (evt != null && evt.Assisted == 1)
        {            
            Channel myChannel = ChannelDAO.getChannel();
            if(myChannel == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            DAO.Network network = NetworkDAO.GetNetwork(myChannel);

            bool negotiable_network = (network != null && network.Events == 1);

            Sprite img_encargo = null;
            string story_title = string.Empty;
            string desc_body = string.Empty;

            if (data == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            if(desafioData == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            Youtuber otherYoutuber = YoutuberDAO.GetYoutuber(desafioData.Id_organizador);
            string player_name = Game.instance.GetEngine().youtuber.name;
            string company_name = otherYoutuber == null ? string.Empty : otherYoutuber.Name;
            

            if (negotiable_network)
            {
                img_encargo = NetworkDAO.GetNetworkSprite(network);
                
                // The good or bad text depends only on whether the stored Experience reward is
                // positive.
                if (data.Experience > 0)
                {
                    story_title = LocaleManager.getLiteral("story_chef_invitado_title_network");
                    desc_body = LocaleManager.getLiteral("story_chef_invitado_complete_good_network", "player_name", player_name, "youtuber_name", company_name);
                }
                else
                {
                    story_title = LocaleManager.getLiteral("story_chef_invitado_title_network");
                    desc_body = LocaleManager.getLiteral("story_chef_invitado_complete_bad_network", "player_name", player_name, "youtuber_name", company_name);
                }

                // Attending a network challenge adds one to the network membership's monthly event
                // count and applies the encargo moral action.
                Network_user network_user = NetworkDAO.GetNetworkChannel(myChannel.Id);
                network_user.Month_events++;
                network_user.Save();

                ChannelDAO.UpdateMoral(myChannel, MoralSystemDAO.Action.encargo, 1);
            }
            else
            {
                img_encargo = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;

                if (data.Experience > 0)
                {
                    story_title = LocaleManager.getLiteral("story_chef_invitado_title");
                    desc_body = LocaleManager.getLiteral("story_chef_invitado_complete_good", "player_name", player_name, "youtuber_name", company_name);
                }
                else
                {
                    story_title = LocaleManager.getLiteral("story_chef_invitado_title");
                    desc_body = LocaleManager.getLiteral("story_chef_invitado_complete_bad", "player_name", player_name, "youtuber_name", company_name);
                }
            }

            // Experience is granted inside the popup callback, while the row is marked complete
            // immediately below.
            UIController.instance.ShowGenericPopupHomo(story_title, desc_body, img_encargo, delegate (bool ok) {
                //Success achieved
                Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
            }, 0.0f, false);

            data.Complete = 1;
            data.Save();

            isSuccess = true;
            _finished = true;
        }
        else
        {
            // An unattended event expires 3.5 days after Finish_date; with Finish_date 48.0, that
            // is after day 51.5. The story then fails, and a queued OA_GoParty order causes every
            // queued order to be cancelled.
            if (Game.instance.GetEngine().current_day > data.Finish_date + 3.5f)
            {
                Channel myChannel = ChannelDAO.getChannel();
                if (myChannel == null)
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
                if (player != null && player.actionQueue != null)
                {
                    if (player.IsOrderEnqueued(EOrderActions.OA_GoParty))
                    {
                        if (player.actionQueue != null)
                        {
                            player.CancelAllOrders();
                        }
                    }
                }
            }
        }

        // When neither branch finished the story, _finished keeps its earlier value and the caller
        // sees that.
        _success = isSuccess;
        return _finished;
    }

    public override void LoadStory(DAO.Story story)
    {
        base.LoadStory(story);
        // Rebuilds the challenge from Param2 and the event from Param3. If Param3 is not positive,
        // evt stays null.
        desafioData = DesafioDAO.GetDesafioById(story.Param2); 

        if (data == null)
            data = story;

        if (data.Param3 > 0)
            evt = EventDAO.GetEvent(data.Param3);
    }

    public override void SaveStory()
    {
    }

    public override void UpdateStory()
    {
    }

    public override string GetBrief()
    {
        string rawString = "story_chef_invitado_brief";

        Channel myChannel = ChannelDAO.getChannel();
        DAO.Network network = null;
        if (myChannel != null)
            network = NetworkDAO.GetNetwork(myChannel);

        if (network != null && network.Events == 1)
        {
            rawString = "story_chef_invitado_brief_network";
        }
        
        string fechaEvento = string.Empty;

        if (evt != null)
            fechaEvento = LocaleManager.formatDate(evt.Day);
        else
            fechaEvento = LocaleManager.getLiteral("event_in_the_past");

        var locParams = new Dictionary<string, string>();
        locParams.Add("player_name", Game.instance.GetEngine().youtuber.name);
        // date_event is passed only when an event exists, and youtuber_name only when both the
        // challenge and its organizer are found.
        if (evt != null)
        locParams.Add("date_event", fechaEvento);
        
        if(desafioData != null)
        {
            Youtuber other = YoutuberDAO.GetYoutuber(desafioData.Id_organizador);
            if(other != null)
                locParams.Add("youtuber_name", other.Name);
        }

        return LocaleManager.getLiteral(rawString, locParams);
    }

    public override string GetAgendaTitle()
    {
        // Needs a loaded challenge and an existing organizer, since neither is checked for null.
        Youtuber otherYoutuber = YoutuberDAO.GetYoutuber(desafioData.Id_organizador);
        return LocaleManager.getLiteral("story_chef_invitado_agenda", "youtuber_name", otherYoutuber.Name);
    }
}
