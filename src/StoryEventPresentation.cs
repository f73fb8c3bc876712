/*
 * Offers the player a presentation event for a randomly generated game. A daily static check picks
 * the day, CreateStory generates and rates the game or reloads it, and the offer goes out as a
 * network message or an accept-or-decline popup. AcceptStory schedules the presentation halfway
 * between the game's announcement and launch and adds it to the agenda. CheckCompleteStory then
 * rewards attendance, or after the deadline closes the story as failed and records a refused event
 * for the game's company. The saved row's Param1, Param2 and Param3 hold the interval count, game
 * id and event id, which LoadStory uses to rebuild game and evt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DAO;

public class StoryEventPresentation : Story
{
    /// <summary>
    /// The game the presentation is about. AcceptStory, CancelStory, GetBrief and GetAgendaTitle
    /// read it without a null check, so CreateStory or LoadStory must set it first.
    /// </summary>
    private Gaming_game game;
    /// <summary>
    /// Booked presentation event, set in AcceptStory or by LoadStory from Param3.
    /// CheckCompleteStory treats null as finished.
    /// </summary>
    private DAO.Event evt;

    /// <summary>
    /// Filled lazily by NextEventPresentation and shared by every instance. CheckCreateNewEvent
    /// relies on that call having run before createStory.
    /// </summary>
    private static Story_data storyType;

    /// <summary>
    /// Star limits and the interval divisor read by CreateStory. ParseAdditionalData is the only
    /// code here that adds entries.
    /// </summary>
    Dictionary<EFields, int> additionalData = new Dictionary<EFields, int>();

    private enum EFields { min_stars, max_stars, max_bad, interval_div }

    public override void GenerateFirstTime(Story_data story_type, float duration)
    {
        // Only a null data gets a new saved row, so repeated CreateStory calls reuse the same row.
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
        int min_stars = 1;
        int max_stars = 1;
        bool negotiable_network = false;

        Channel myChannel = ChannelDAO.getChannel();
        DAO.Network network = NetworkDAO.GetNetwork(myChannel);
        // Events == 1 selects the network path here, and the same test is repeated in
        // CheckCompleteStory and GetBrief.
        if (network != null && network.Events == 1)
        {
            negotiable_network = true;
        }

        GenerateFirstTime(story_type, duration);

        // When no entry exists, both star limits stay at 1.
        if (additionalData.ContainsKey(EFields.min_stars))
            min_stars = additionalData[EFields.min_stars];

        if (additionalData.ContainsKey(EFields.max_stars))
            max_stars = additionalData[EFields.max_stars];

        int interval_div_increments = 0;

        Gaming_platform platform;

        // Param2 <= 0 means no game has been generated for this row yet. Otherwise the stored game
        // and its platform are reloaded, so the offer stays the same.
        if (data.Param2 <= 0)
        {

            if (story_type.Param1 > 0)
                interval_div_increments = ((int)ChannelDAO.total_subscribers - (int)story_type.Condition1_min_val) / (int)story_type.Param1;

            int next_game_gap = (int)story_type.Param2;
            // With an interval_div entry and at least one step above the minimum, the upper star
            // limit rises by one.
            if (additionalData.ContainsKey(EFields.interval_div))
            {
                next_game_gap += interval_div_increments * additionalData[EFields.interval_div];
                if (interval_div_increments > 0)
                    max_stars++;
            }

            // The rating uses a doubled scale: a float drawn between min_stars and max_stars + 1
            // is doubled and floored. With both limits at 1, a draw of 1.6 gives 3, and results
            // run from 2 up to 4.
            int stars = Mathf.FloorToInt(UnityEngine.Random.Range((float)min_stars, max_stars + 1f) * 2f);

            Gaming_platforms active_platforms = GamingGameLibraryDAO.GetActivePlatforms(Game.instance.GetEngine().current_day);
            // The integer overload of Random.Range excludes its upper bound, so the index stays
            // below Count.
            platform = active_platforms[UnityEngine.Random.Range(0, active_platforms.Count)];

            // Every genre except id 13 may be drawn for the generated game.
            List<Gaming_genre> generes = GamingGameLibraryDAO.Generes.FindAll((Gaming_genre g) => { return g.Id != 13; });

            game = GamingGameLibraryDAO.GenerateNewRandomgame(platform, Game.instance.GetEngine().current_day, generes, Engine.GetSavegame(), false);

            // The random rating replaces whatever rating the generator set, and the game is then
            // saved.
            game.Rating = stars;
            game.Save();

            data.Creation_date = Engine.Get().current_day;
            data.Param1 = interval_div_increments;
            data.Param2 = game.Id;
            // There is no money reward. Experience doubles when the game's company is at level 1
            // or higher.
            data.Money = 0;
            data.Experience = YoutuberController.getExperecienceLevelPercent(Game.instance.GetEngine().youtuber.GetLevel(), 15);

            if (CompanyDAO.getCompanyLevel((int)game.Id_company) >= 1)
                data.Experience *= 2;
            
            GamingPlatformDAO.SetConsoleCompleted(1, 1);
        }
        else
        {
            game = GamingGameLibraryDAO.GetGameForID(data.Param2);
            platform = GamingPlatformDAO.GetPlatformById(game.Id_platform);
            interval_div_increments = (int)data.Param1;
        }
        
        Sprite img_encargo = null;
        string story_title = string.Empty;
        string desc_body = string.Empty;
        
        // companyName and company_name carry the same value, so texts using either placeholder are
        // filled. The value is the network name on the network path and the platform's console
        // brand otherwise.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("name", Engine.Get().youtuber.name);

        // Network offers are sent as an EventNetworkStory message. Direct offers show a popup:
        // accepting opens the mission brief, and declining runs CancelStory.
        if (negotiable_network)
        {
            parameters.Add("companyName", network.Name);
            parameters.Add("company_name", network.Name);
            parameters.Add("event_name", game.Name);

            img_encargo = NetworkDAO.GetNetworkSprite(network);
            story_title = LocaleManager.getLiteral("story_presentation1_title_network");
            desc_body = LocaleManager.getLiteral("_company_offer_talk_presentation_network", parameters);
            EventNetworkStory network_story_event = new EventNetworkStory(this, story_title, desc_body, img_encargo);
            EventMessagingManager.TriggerEvent(network_story_event);
        }
        else
        {
            parameters.Add("companyName", GamingGameLibraryDAO.getConsoleBrand(platform.Name));
            parameters.Add("company_name", GamingGameLibraryDAO.getConsoleBrand(platform.Name));
            parameters.Add("event_name", game.Name);

            img_encargo = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
            story_title = LocaleManager.getLiteral("story_presentation1_title");
            desc_body = LocaleManager.getLiteral("_company_offer_talk_presentation", parameters);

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
    /// In-memory latest creation day for this class, separate from the cooking challenge's value
    /// and merged with the saved last story in NextEventPresentation.
    /// </summary>
    static float lastCreationDate = 0;

    public override void AcceptStory()
    {
        base.AcceptStory();

        // The presentation is dated halfway between announcement and launch. For example,
        // announcement day 100 and launch day 140 give day 120.
        evt = Engine.Get().storyFactory.CreateReferenceEvent(EventDAO.EType.Presentacion, game.Anounce_date + ((game.Launch_date - game.Anounce_date) / 2), "X_X_X", game.Id, true);

        // Adds the part of the current day that remains, so with current day 50.3 the deadline
        // becomes 120.7. The fraction comes from today, not from the event date.
        data.Finish_date = game.Anounce_date + ((game.Launch_date - game.Anounce_date) / 2) + (1 - (Engine.Get().current_day % 1));
        data.Param3 = evt.Id;

        data.Save();

        // The agenda row is added under the release_game type, using the GetAgendaTitle text,
        // before storyFactory.AcceptStory runs.
        Engine.Get().agendaDAO.InsertNewRow(evt.Day, Mathf.FloorToInt(Engine.Get().current_day), GetAgendaTitle(), YoutubersEnums.AgendaDAORowType.release_game, evt.Id.ToString());

        Engine.Get().storyFactory.AcceptStory(this);
    }

    public override void CancelStory()
    {
        data.Complete = 1;

        // Declining also records a RefuseEvent action against the game's company before the
        // completed row is saved.
        CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RefuseEvent, (int)game.Id_company);

        data.Save();
    }

    public override bool CheckCompleteStory(StoryEvent eventTrigger, object refObject, ref bool isSuccess)
    {
        // Only house entry and hourly ticks, while the player is inside the house, can settle the
        // presentation.
        if (eventTrigger != StoryEvent.EnterHouse && eventTrigger != StoryEvent.HourlyUpdate)
            return false;

        // Para que no continue
        if (!Loader.IsInHouse())
            return false;

        // Without a booked event or a row, the story reports itself finished and leaves isSuccess
        // and _success unchanged.
        if (evt == null)
            return true;

        if (data == null)
            return true;

        // Re-reads the event so that attendance recorded since loading is seen.
        evt = EventDAO.GetEvent(evt.Id);

        if (evt != null && evt.Assisted == 1)
        {
            Channel myChannel = ChannelDAO.getChannel();
            if (myChannel == null)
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

            if (game == null)
            {
                isSuccess = false;
                _finished = true;
                return _finished;
            }

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("name", Engine.Get().youtuber.name);
            // name_videojuego feeds the completion texts, which are picked by channel type and by
            // whether the Experience reward is positive.
            parameters.Add("name_videojuego", game.Name);

            if (negotiable_network)
            {
                img_encargo = NetworkDAO.GetNetworkSprite(network);
                

                if (data.Experience > 0)
                {
                    story_title = LocaleManager.getLiteral("story_presentation1_title_network");
                    desc_body = LocaleManager.getLiteral("story_presentation1_complete_good_network", parameters);
                }
                else
                {
                    story_title = LocaleManager.getLiteral("story_presentation1_title_network");
                    desc_body = LocaleManager.getLiteral("story_presentation1_complete_bad_network", parameters);
                }

                // Network attendance adds a monthly event to the channel's membership, applies the
                // encargo moral action and broadcasts EventUpdateNewNetwork.
                Network_user network_user = NetworkDAO.GetNetworkChannel(myChannel.Id);
                network_user.Month_events++;
                network_user.Save();
                
                ChannelDAO.UpdateMoral(myChannel, MoralSystemDAO.Action.encargo, 1);
                EventMessagingManager.TriggerEvent(new EventUpdateNewNetwork());
            }
            else
            {
                img_encargo = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;

                if (data.Experience > 0)
                {
                    story_title = LocaleManager.getLiteral("story_presentation1_title");
                    desc_body = LocaleManager.getLiteral("story_presentation1_complete_good", parameters);
                }
                else
                {
                    story_title = LocaleManager.getLiteral("story_presentation1_title");
                    desc_body = LocaleManager.getLiteral("story_presentation1_complete_bad", parameters);
                }
            }

            // Experience is added when the popup callback runs, while the row is completed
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
            // More than 3.5 days past Finish_date fails the story. With Finish_date 120.7, that
            // happens once the day passes 124.2.
            if (Game.instance.GetEngine().current_day > data.Finish_date + 3.5f)
            {
                Channel myChannel = ChannelDAO.getChannel();
                if (myChannel == null)
                {
                    isSuccess = false;
                    _finished = true;
                    return _finished;
                }

                DAO.Network network = NetworkDAO.GetNetwork(myChannel);

                bool hasNetwork = (network != null && network.Events == 1);

                // RefuseEvent is recorded for the company, and the incomplete notice appears only
                // when that call returns false, in network or generic form.
                if (!CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RefuseEvent, (int)game.Id_company))
                {
                    if (hasNetwork)
                    {
                        Sprite spriteNetwork = NetworkDAO.GetNetworkSprite(network);
                        UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("story_presentation1_title_network"), LocaleManager.getLiteral("story_presentation1_incomplete_network"), spriteNetwork, null);
                    }
                    else
                    {
                        Sprite spriteEncargo = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
                        UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("story_presentation1_title"), LocaleManager.getLiteral("story_presentation1_incomplete"), spriteEncargo, null);
                    }
                }

                data.Complete = 1;
                data.Save();

                isSuccess = false;
                _finished = true;

                // If an OA_GoParty order is queued, all of the player's queued orders are
                // cancelled.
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

        // _success copies isSuccess. When the story has not expired or been attended, _finished
        // keeps its earlier value.
        _success = isSuccess;
        return _finished;
    }

    public override void LoadStory(DAO.Story story)
    {
        base.LoadStory(story);

        // The game comes from Param2 and the event from Param3, and evt stays null unless Param3
        // is positive.
        game = GamingGameLibraryDAO.GetGameForID(story.Param2);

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
        string rawString = "story_presentation1_brief";

        Channel myChannel = ChannelDAO.getChannel();
        DAO.Network network = null;
        if (myChannel != null)
            network = NetworkDAO.GetNetwork(myChannel);

        if (network != null && network.Events == 1)
        {
            rawString = "story_presentation1_brief_network";
        }

        string fechaEvento = string.Empty;

        if (evt != null)
            fechaEvento = LocaleManager.formatDate(evt.Day);
        else
            fechaEvento = LocaleManager.getLiteral("event_in_the_past");

        // Reads game.Name directly, so game must be loaded. fecha_evento falls back to the
        // event_in_the_past text when no event is booked.
        return LocaleManager.getLiteral(rawString, new Dictionary<string, string>()
        {
            { "name_videojuego", game.Name },
            {"fecha_evento", fechaEvento },
            {"name", Game.instance.GetEngine().youtuber.name }
        });
    }

    /// <summary>
    /// Reads semicolon-separated key:value pairs into additionalData. For example,
    /// "max_stars:3;interval_div:2" yields max_stars 3, interval_div 2 and a default min_stars of
    /// 1.
    /// </summary>
    private void ParseAdditionalData(string additional)
    {
        string[] fields = additional.Split(';');

        foreach (string field in fields)
        {
            string[] data = field.Split(':');

            // Keys that match no field are stored under max_stars, the initial value of cur_field.
            EFields cur_field = EFields.max_stars;
            if (data[0] == EFields.min_stars.ToString())
                cur_field = EFields.min_stars;
            else if (data[0] == EFields.max_stars.ToString())
                cur_field = EFields.max_stars;
            else if (data[0] == EFields.max_bad.ToString())
                cur_field = EFields.max_bad;
            else if (data[0] == EFields.interval_div.ToString())
                cur_field = EFields.interval_div;

            // Dictionary.Add throws on a repeated key, Int32.Parse throws on a non-numeric value,
            // and a field without a colon has no data[1] and throws.
            additionalData.Add(cur_field, Int32.Parse(data[1]));
        }

        // A default min_stars of 1 is added only when the text did not supply one, so an explicit
        // value always wins.
        if (!additionalData.ContainsKey(EFields.min_stars))
            additionalData.Add(EFields.min_stars, 1);
    }

    public static void CheckCreateNewEvent(Story.StoryEvent eventTrigger, float current_day)
    {
        if (!Loader.IsInHouse())
            return;

        // Presentations also need the narrative to allow them; unlike the cooking challenge, this
        // check has no talent or network gate.
        if (!Engine.Get().narrativa.CanAccessPresentations())
            return;

        if (eventTrigger != StoryEvent.DailyUpdate)
            return;

        if (NextEventPresentation())
        {
            // Recording today before createStory means later daily updates on the same day fail
            // the 10-day test.
            lastCreationDate = Engine.Get().current_day;
            Engine.Get().storyFactory.createStory(storyType);
        }
    }

    /// <summary>
    /// Returns true when more than 10 days have passed since the latest creation and the date is
    /// the 5th, or the 20th for network channels. For example, with the last creation on day 200,
    /// day 210.2 falling on the 20th qualifies only with a network.
    /// </summary>
    private static bool NextEventPresentation()
    {
        if (storyType == null)
        {
            storyType = StoryDAO.GetStoryData(StoryDAO.EStoryType.EventPresentation);
        }

        DAO.Story lastStory = StoryDAO.GetLastStory(storyType.Id);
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

    public override string GetAgendaTitle()
    {
        // Fills the gamename placeholder from game, which must already be loaded.
        return LocaleManager.getLiteral("story_event_agenda", "gamename", game.Name);
    }
}
