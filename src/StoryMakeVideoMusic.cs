/*
 * Runs the music commission, whose terms are kept in a DAO.Story row. CreateStory either picks a
 * new song, instrument and video type or restores the saved ones, sets the deadline, and then
 * offers the job in one of two ways: a network popup with a Min_views target, or a client who
 * walks in and talks (the record company's NPC or a friend). CheckCompleteStory compares each
 * VideoMakerMusic with those terms and calls Complete, and it fails the story on an hourly check
 * once Finish_date has passed. The song, instrument and externalRatio fields are rebuilt from data
 * by CreateStory or LoadStory, and GetBrief, GetAgendaTitle and GetExternalRatio read them, so one
 * of those two must run first.
 */
using System.Collections.Generic;
using UnityEngine;
using DAO;
using Random = UnityEngine.Random;

/// <summary>
/// Missing project class: the music commission, built like StoryMakeVideoGaming and
/// StoryMakeVideoCocina. Param1 is the song, Param2 the video type and Param3 the instrument (as
/// StoryFactory.FillStoryMakeVideoMusic and UIAssignEncargo read them). The client is the channel's
/// network when it hands out commissions, the song's record company above level 15, else a friend.
/// </summary>
public class StoryMakeVideoMusic : Story
{
    /// <summary>
    /// Shared by every instance. Any value of 0 or less means no date is set, so the next
    /// qualifying CheckCreateNewEvent call only schedules one. Starting at 0, the first qualifying
    /// event never creates a story.
    /// </summary>
    static float nextStory = 0;

    /// <summary>
    /// Like-ratio factor that Complete writes onto the finished video. It is set from song.Rating
    /// by GetExternalRatio.
    /// </summary>
    float externalRatio;
    Music_song song;
    Instrument_data instrument;

    public StoryMakeVideoMusic()
    {
    }

    /// <summary>
    /// Creates and saves a row only when none is loaded yet. The duration argument is not used
    /// here, because CreateStory sets the deadline itself.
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

    /// <summary>
    /// Returns a network only when the music channel exists, has a network, and that network's
    /// Encargos is 1. When there is no network, channel can still be set. Every caller asks again
    /// each time, so the network or client branch is decided afresh at each check.
    /// </summary>
    static Network GetCommissionNetwork(out Channel channel)
    {
        channel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Music);
        Network network = channel != null ? NetworkDAO.GetNetwork(channel) : null;
        return (network != null && network.Encargos == 1) ? network : null;
    }

    public override void CreateStory(Story_data story_type, float duration, bool cheatMode = false)
    {
        GenerateFirstTime(story_type, duration);

        Channel channel;
        Network network = GetCommissionNetwork(out channel);
        bool comingFromCreation = false;
        VideoMaker.VideoType videoType;

        // Param1 <= 0: a new commission, so song, instrument and video type are rolled here; a
        // saved one keeps its terms.
        if (data.Param1 <= 0)
        {
            // A story type with Param1 > 0 fixes the song. If the lookup fails, song stays null
            // and the check below deletes the row.
            if (story_type.Param1 > 0)
            {
                song = MusicLibraryDAO.GetSongForID(story_type.Param1);
            }
            else
            {
                // With no free song slot only an owned song can be commissioned.
                Music_songs songs = MusicSongsOwnedDAO.FreeSongsSpace() < 1 ? MusicLibraryDAO.GetOwnedSongsNotComposed() : MusicLibraryDAO.GetActiveNotOwnedSongs();
                // Random.Range on ints excludes its maximum, so with 3 songs the index is 0, 1 or
                // 2.
                if (songs.Count > 0)
                    song = songs[Random.Range(0, songs.Count)];
            }

            if (story_type.Param3 > 0)
            {
                instrument = InstrumentDAO.GetInstrument(story_type.Param3);
            }
            else
            {
                Instrument_datas instruments = InstrumentDAO.GetAllOwnedInstruments();
                if (instruments.Count > 0)
                    instrument = instruments[Random.Range(0, instruments.Count)];
            }

            // Without both a song and an instrument there is nothing to offer, so the row is
            // deleted and no popup or client appears.
            if (song == null || instrument == null)
            {
                Debug.LogWarning("No song or instrument for a music commission");
                data.Delete();
                return;
            }

            if (story_type.Param2 == 0)
            {
                // Cover is always offered; the other music video types need their talent.
                List<VideoMaker.VideoType> options = new List<VideoMaker.VideoType>();
                options.Add(VideoMaker.VideoType.Cover);
                if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.VideoClip))
                    options.Add(VideoMaker.VideoType.VideoClip);
                if (Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.ConcertLive))
                    options.Add(VideoMaker.VideoType.Concert);
                // For example, with only the VideoClip talent the options are [Cover, VideoClip],
                // each with a 1 in 2 chance.
                videoType = options[Random.Range(0, options.Count)];
            }
            else
            {
                videoType = (VideoMaker.VideoType)story_type.Param2;
            }

            data.Creation_date = Engine.Get().current_day;
            data.Param1 = song.Id;
            data.Param2 = (long)videoType;
            data.Param3 = instrument.Id;
            // The money is 3 × level × song rating, so level 10 with rating 7 gives 210.
            data.Experience = (long)GetReward();
            data.Money = 3 * Engine.Get().youtuber.GetLevel() * song.Rating;
            data.Complete = 0;
            comingFromCreation = true;
        }
        else
        {
            song = MusicLibraryDAO.GetSongForID(data.Param1);
            instrument = InstrumentDAO.GetInstrument(data.Param3);
            videoType = (VideoMaker.VideoType)data.Param2;
        }

        // Computed after song is set in either branch, because GetExternalRatio reads song.Rating.
        externalRatio = GetExternalRatio();

        if (duration < 0)
            duration = story_type.Duration;
        // The deadline falls at the start of a day, as in the other commissions.
        data.Finish_date = Engine.Get().current_day + duration + (1f - Engine.Get().current_day % 1f);
        // Network commissions get five extra days on top of the rounded deadline.
        if (network != null)
            data.Finish_date += 5;

        // Without access to commissions, and outside cheat mode, this returns before the row is
        // saved again and before any offer is shown.
        if (!Engine.Get().narrativa.CanAccessEncargos() && !cheatMode)
            return;

        if (network != null)
        {
            List<Video> lastVideos = ChannelDAO.GetLastVideos(channel.Id, 5);
            if (lastVideos.Count > 0)
            {
                long views = 0;
                for (int i = 0; i < lastVideos.Count; i++)
                    views += lastVideos[i].Views;
                // The target is the mean views of up to 5 recent videos, with a floor of 1000. The
                // division is on longs, so 5 videos totalling 12003 views give 2400, and 3 videos
                // totalling 2700 give 900, which is raised to 1000.
                data.Min_views = (long)Mathf.Max(1000f, views / lastVideos.Count);
            }
            data.Network = network.Id;
            data.Save();

            string title, text;
            Engine.Get().storyFactory.FillStoryMakeVideoMusic(data, out title, out text);
            EventMessagingManager.TriggerEvent(new EventNetworkStory(this, title, text, NetworkDAO.GetNetworkSprite(network)));
            ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.encargo, 1.0f);
            return;
        }

        // The client is the song's record company NPC above level 15, otherwise a friend.
        Youtuber client;
        if (Engine.Get().youtuber.GetLevel() > 15)
        {
            // The company's NPC is created before the company row is read for its Id_npc.
            CompanyDAO.createCompanyNPC((int)song.Id_company_discografica);
            Company company = DAO.DAOExcel.Company.getById_company(song.Id_company_discografica);
            client = YoutuberDAO.GetYoutuber(company.Id_npc);
            // Record companies at level 4 or higher pay double for a new commission.
            if (comingFromCreation && CompanyDAO.getCompanyLevel((int)song.Id_company_discografica) >= 4)
            {
                // The comingFromCreation check keeps a reloaded commission from being doubled
                // again.
                data.Experience *= 2;
                data.Money *= 2;
            }
        }
        else
        {
            // The friend is chosen once and kept in Id_youtuber.
            if (data.Id_youtuber <= 0)
            {
                Friend_data fdata = FriendData.GetRandomKnownOrders();
                if (fdata == null)
                {
                    Debug.Log("No friend for a music commission");
                    CancelStory();
                    return;
                }
                data.Id_youtuber = fdata.Youtuber;
            }
            client = YoutuberDAO.GetYoutuber(data.Id_youtuber);
        }
        data.Save();

        // Spawns the client with AI_Talk. The callback is attached only when the spawned character
        // is this client and has an AI_Talk. After the talk, a two-button popup with the client's
        // photo either opens the mission brief or cancels the story, and the talk is closed either
        // way.
        Game.instance.StartCoroutine(Game.instance.SpawnPlayer(client, typeof(AI_Talk), -1, -1, (psm2) =>
        {
            AI_Talk ai = psm2.GetComponent<AI_Talk>();
            if (psm2.youtuberID == client.Id && ai != null)
            {
                ai.isNarrativa = false;
                ai.callback += () =>
                {
                    string title, text;
                    Engine.Get().storyFactory.FillStoryMakeVideoMusic(data, out title, out text);
                    Game.instance.youtubeGen.GetPhoto(YoutuberDAO.GetYoutuberController((int)client.Id), (sp, data2) =>
                    {
                        UIController.instance.ShowGenericPopupBi(title, text, sp, (ok) =>
                        {
                            if (ok)
                                UIController.instance.ShowMissionBrief(this);
                            else
                                CancelStory();
                            ai.CancelTalk();
                        }, 0);
                    }, null);
                };
            }
        }));
        // Only the record-company path changes the channel's morale here; the friend path leaves
        // it unchanged.
        if (Engine.Get().youtuber.GetLevel() > 15)
            ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.encargo, 1.0f);
    }

    /// <summary>
    /// A song the player does not own is sent to him.
    /// </summary>
    public override void AcceptStory()
    {
        // Base acceptance runs first; the rest needs a loaded row.
        base.AcceptStory();
        if (data == null)
            return;
        data.Save();

        Music_song s = MusicLibraryDAO.GetSongForID(data.Param1);
        if (s == null)
            return;

        // Only a song the player does not own is delivered. Its arrival day is today plus the
        // delivery time, an agenda row marks that day, the song is set to Delivering and the game
        // is saved.
        if (MusicSongsOwnedDAO.IsSongOwned(s.Id) == StoreDAO.PuchaseState.NotOwned)
        {
            float day = Engine.Get().current_day + Engine.Get().deliverySystem.GetDeliveryTime();
            DeliveryDataDAO.AddSongDelivery(s, day);
            Engine.Get().agendaDAO.InsertNewRow(day, Mathf.FloorToInt(Engine.Get().current_day), "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, "song_" + s.Id);
            MusicSongsOwnedDAO.AddPurchasedSong(s.Id, StoreDAO.PuchaseState.Delivering);
            Engine.Get().save();
        }

        // The objective receives the commission's money value.
        Engine.Get().lifeObjectives.SetValueObjective("obj_accion_marca", data.Money);
        Engine.Get().storyFactory.AcceptStory(this);
    }

    public override void CancelStory()
    {
        // data stays readable in memory after Delete.
        data.Delete();
        // Above level 15, a cancelled commission counts as a RefuseOrder against the song's record
        // company.
        if (Engine.Get().youtuber.GetLevel() > 15 && song != null)
            CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RefuseOrder, (int)song.Id_company_discografica);
    }

    public override void UpdateStory()
    {
    }

    /// <summary>
    /// Only a video of the commissioned song and video type, played on the commissioned
    /// instrument, completes the story.
    /// </summary>
    bool CheckVideoMusic(VideoMakerMusic vm)
    {
        // A video counts only if its data, song and instrument are all present.
        if (vm.data == null || vm.song == null || vm.instrument == null)
            return false;

        // The commissioned instrument may be the video's first or second instrument.
        bool instrumentMatches = vm.instrument.Id == data.Param3 || (vm.instrument2 != null && vm.instrument2.Id == data.Param3);
        if (vm.song.Id != data.Param1 || vm.videoType != (VideoMaker.VideoType)data.Param2 || !instrumentMatches)
            return false;

        Channel channel;
        if (GetCommissionNetwork(out channel) != null)
        {
            // Network commissions are judged on reaching Min_views.
            if (vm.data.Views >= data.Min_views)
                _finished = true;
        }
        else if (vm.status == VideoMaker.EState.Published || vm.status == VideoMaker.EState.Comments)
        {
            // Without a network, publishing the video (or reaching its comments stage) is enough.
            _finished = true;
        }

        // Complete runs on the check that first finds the video finished; it pays only before the
        // deadline.
        if (_finished)
            Complete(vm.data);
        return _finished;
    }

    public override bool CheckCompleteStory(StoryEvent eventTrigger, object refObject, ref bool isSuccess)
    {
        // Nothing is checked outside the house. A story with no row reports itself complete so
        // that it is dropped.
        if (!Loader.IsInHouse())
            return false;
        if (data == null)
            return true;

        if (refObject != null && refObject is VideoMakerMusic)
            return CheckVideoMusic((VideoMakerMusic)refObject);

        // Lateness is judged only on hourly updates, once current_day has passed Finish_date.
        if (eventTrigger == StoryEvent.HourlyUpdate && data.Finish_date < Engine.Get().current_day)
        {
            if (Engine.Get().narrativa.CanAccessEncargos())
            {
                Channel channel;
                Network network = GetCommissionNetwork(out channel);
                if (network != null)
                {
                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("story_music1_title_network"), LocaleManager.getLiteral("story_music1_incomplete_network"), NetworkDAO.GetNetworkSprite(network), null);
                }
                else if (Engine.Get().youtuber.GetLevel() > 15)
                {
                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("story_music1_title"), LocaleManager.getLiteral("story_music1_incomplete"), AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite, null);
                }
                else
                {
                    // A failed order weighs on the friendship.
                    Friend_data friend = FriendData.GetByYoutuber((int)data.Id_youtuber);
                    if (friend != null)
                    {
                        // Each failed order adds 60 to the friend's Orders_failed.
                        friend.Orders_failed += 60;
                        friend.Save();
                    }
                    // Random.Range(1, 4) gives 1, 2 or 3, choosing one of three message keys.
                    string text = LocaleManager.getLiteral("narrativa_encargo_bad_" + Random.Range(1, 4), "name", Engine.Get().youtuber.name);
                    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("narrativa_encargo_1_title"), text, YoutuberDAO.GetYoutuberController((int)data.Id_youtuber), null);
                }
            }
            // The story fails even without access to commissions; only the popups are skipped in
            // that case.
            _finished = true;
            isSuccess = false;
            Engine.Get().narrativa.OnFinEncargoEvent(false, data.Id_youtuber);
        }
        return _finished;
    }

    /// <summary>
    /// Rewards are paid, when the popup closes, only if the video came before the deadline.
    /// </summary>
    public void Complete(Video video)
    {
        // A video at or after the deadline still ends the story as a success below, but Complete
        // stays 0 and nothing is paid.
        if (data.Finish_date > Engine.Get().current_day)
        {
            data.Complete = 1;
            data.Save();
            // The finished video's like ratio takes the song's rating ratio.
            video.Like_ratio_external_factor = externalRatio;
            video.Save();

            if (Engine.Get().narrativa.CanAccessEncargos())
            {
                // Rewards are given in the popup's close callback: money, a possible card, and
                // main experience.
                UIGenericPopup.delegate_Result pay = (ok) =>
                {
                    Game.instance.GetEngine().AddMoney(data.Money);
                    CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 40, "CardOrder");
                    Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
                };
                Channel channel;
                Network network = GetCommissionNetwork(out channel);
                if (network != null)
                {
                    // Counts the commission toward the network channel's monthly total.
                    Network_user networkUser = NetworkDAO.GetNetworkChannel(channel.Id);
                    networkUser.Month_encargos++;
                    networkUser.Save();
                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("story_music1_title_network"), LocaleManager.getLiteral("story_music1_complete_network"), NetworkDAO.GetNetworkSprite(network), pay);
                    ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.encargo, 1.0f);
                }
                else if (Engine.Get().youtuber.GetLevel() > 15)
                {
                    // Finishing for a record company unlocks it and records an AcceptOrder.
                    CompanyDAO.UnlockCompany((int)song.Id_company_discografica);
                    CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.AcceptOrder, (int)song.Id_company_discografica);
                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("story_music1_title"), LocaleManager.getLiteral("story_music1_complete"), AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite, pay);
                    ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.encargo, 1.0f);
                }
                else
                {
                    string text = LocaleManager.getLiteral("narrativa_encargo_good_" + Random.Range(1, 4), "name", Engine.Get().youtuber.name);
                    UIController.instance.ShowGenericPopupHomoYoutuber(LocaleManager.getLiteral("narrativa_encargo_1_title"), text, YoutuberDAO.GetYoutuberController((int)data.Id_youtuber), pay);
                }
            }
        }
        _success = true;
        Engine.Get().narrativa.OnFinEncargoEvent(true, data.Id_youtuber);
    }

    public override void SaveStory()
    {
    }

    public override void LoadStory(DAO.Story s)
    {
        base.LoadStory(s);
        data = s;
        song = MusicLibraryDAO.GetSongForID(data.Param1);
        instrument = InstrumentDAO.GetInstrument(data.Param3);
        externalRatio = GetExternalRatio();
    }

    /// <summary>
    /// The song's rating over 10, e.g. 7 gives 0.7.
    /// </summary>
    float GetExternalRatio()
    {
        // Requires song to be loaded.
        return song.Rating / 10f;
    }

    public override string GetBrief()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // The brief reuses the keys of the other commissions: gamename holds the song's name and
        // console_name the instrument's name.
        parameters.Add("fechafin", LocaleManager.formatDate(data.Finish_date, "default", false));
        parameters.Add("videotype", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName((VideoMaker.VideoType)data.Param2)));
        parameters.Add("gamename", song.Name);
        parameters.Add("console_name", InstrumentDAO.GetInstrumentName((InstrumentDAO.Instrument)instrument.Id));
        parameters.Add("name", Engine.Get().youtuber.name);

        Channel channel;
        // The brief text follows the same client choice as CreateStory: network first, then record
        // company above level 15, otherwise friend.
        if (GetCommissionNetwork(out channel) != null)
            return LocaleManager.getLiteral("story_music1_brief_network", parameters);
        if (Engine.Get().youtuber.GetLevel() > 15)
            return LocaleManager.getLiteral("story_music1_brief", parameters);
        return LocaleManager.getLiteral("story_music1_brief_friend", parameters);
    }

    public override string GetAgendaTitle()
    {
        return LocaleManager.getLiteral("story_music_agenda", "gamename", song.Name);
    }

    /// <summary>
    /// Same schedule as the other commissions: a network brings one every 1-2 days, otherwise
    /// every 6-10 days plus 1-3 days growing with the level.
    /// </summary>
    public static void CheckCreateNewEvent(StoryEvent eventTrigger, float current_day)
    {
        // Only runs in the house and only on video end, video publish or daily updates.
        if (!Loader.IsInHouse())
            return;
        if (eventTrigger != StoryEvent.VideoEnd && eventTrigger != StoryEvent.VideoPublish && eventTrigger != StoryEvent.DailyUpdate)
            return;

        // Works in two phases. The first qualifying event sets a date; a later one, once the date
        // has passed and the player is active, creates a story and resets the timer to -1.
        if (nextStory <= 0)
        {
            // Lerp clamps its fraction, so the extra days go from 1 at level 0 to 2 at level 15
            // and stay at 3 from level 30 on.
            float extra = Mathf.Lerp(1f, 3f, Engine.Get().youtuber.GetLevel() / 30f);
            Channel channel;
            if (GetCommissionNetwork(out channel) != null)
                nextStory = current_day + Random.Range(1f, 2f);
            else
                nextStory = current_day + Random.Range(6f, 10f) + extra;
        }
        else if (Game.instance.player[0] != null && Game.instance.player[0].gameObject.activeInHierarchy && current_day > nextStory)
        {
            DAO.Storys stories = new DAO.Storys();
            stories.GetAll();
            List<long> ids = new List<long>();
            foreach (DAO.Story s in stories)
                ids.Add(s.Type);

            Story_datas types = new Story_datas();
            // Keeps the MakeVideoMusic types that either allow repeats or have not been used by
            // any stored story.
            types.FillData(o => ((o.Can_repeat == 0 && !ids.Contains(o.Id)) || o.Can_repeat == 1) && o.Name == "MakeVideoMusic");
            if (types.Count > 0)
                Engine.Get().storyFactory.createStory(types[Random.Range(0, types.Count)]);
            // The timer is reset even when no type qualifies, so a new date is picked on the next
            // qualifying event.
            nextStory = -1;
        }
    }
}
