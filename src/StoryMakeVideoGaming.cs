/*
 * Runs a commissioned gaming-video assignment. A static scheduler picks the day of the next offer.
 * CreateStory then chooses a game and a video type, sets the rewards and a deadline in the
 * persisted DAO.Story record, and presents the offer as a network message, a spawned company NPC
 * or a spawned friend. Accepting the offer orders the game for delivery if it is not owned.
 * Success is detected when a VideoMakerGaming object reaches CheckCompleteStory, and failure when
 * an hourly update finds the deadline passed. Param1 holds the game id and Param2 the video type,
 * and LoadStory rebuilds the in-memory fields from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DAO;
using Random = UnityEngine.Random;

public class StoryMakeVideoGaming : Story {

	/// <summary>
	/// The game's rating divided by ten, kept so Complete can copy it into the finished video's
	/// Like_ratio_external_factor; recomputed on create and on load rather than persisted.
	/// </summary>
	private float externalRatio;
	/// <summary>
	/// The game picked for the assignment, or the one reloaded from data.Param1; GetBrief,
	/// GetAgendaTitle and GetExternalRatio read it without a null check, so it must be set before
	/// they run.
	/// </summary>
	private Gaming_game game;

	const float MIN_REWARD = 50.0f;

	public StoryMakeVideoGaming ()
	{
	}

    /// <summary>
    /// Creates and saves the DAO.Story record only when none is attached yet, so a story resumed
    /// through LoadStory keeps its existing record. Id_channel is left unset when there is no
    /// channel.
    /// </summary>
    public override void GenerateFirstTime(Story_data story_type, float duration)
    {
        if (data == null)
        {
            data = new DAO.Story();
            data.Type = story_type.Id;
            data.Id_savegame = Engine.GetSavegame();
            var channel = ChannelDAO.getChannel();
            if(channel != null)data.Id_channel = channel.Id;
            data.Save();
        }
    }

    /// <summary>
    /// Day on which the next offer may appear. It is static, so one schedule is shared by every
    /// instance; zero or below means no day has been scheduled yet.
    /// </summary>
    private static float nextStory = 0;
    /// <summary>
    /// Called on story events to schedule and spawn new offers. The first qualifying event only
    /// picks a future day. A later event past that day creates the story and sets nextStory to -1,
    /// so the following event schedules the next one.
    /// </summary>
    public static void CheckCreateNewEvent(StoryEvent eventTrigger, float current_day)
    {
        if (!Loader.IsInHouse()) return;
        // Only the end of a video, a publish or the daily tick can advance the schedule; all other
        // events are ignored.
        if (eventTrigger != StoryEvent.VideoEnd && eventTrigger != StoryEvent.VideoPublish && eventTrigger != StoryEvent.DailyUpdate) return;
        if (nextStory <= 0)
        {
            // Mathf.Lerp clamps its factor to 0..1, so extra grows from 1 day at level 0 to 3 days
            // at level 30 and stays at 3 above that; at level 15 it is 2.
            float extra = Mathf.Lerp(1.0f, 3.0f, (Engine.Get().youtuber.GetLevel()) / 30.0f);

            var channel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming);
            Network network = null;
            if (channel != null)
            {
                network = NetworkDAO.GetNetwork(channel);
            }

            // A gaming network that takes orders (Encargos == 1) brings offers every 1 to 2 days.
            // Otherwise the gap is 6 to 10 days plus extra, e.g. 8 + 2 = 10 days at level 15.
            if (network != null && network.Encargos == 1)
            {
                nextStory = (float)(current_day + Random.Range(1f, 2f));
            }
            else
            {
                nextStory = (float)(current_day + Random.Range(6f, 10f) + extra);
            }
            
        }
        else if (Loader.IsInHouse() && Game.instance.player[0] != null && Game.instance.player[0].gameObject.activeInHierarchy && current_day > nextStory)
        {
            // Collects the type ids of every story already stored in the savegame, so that types
            // which cannot repeat are offered once only.
            DAO.Storys stys = new DAO.Storys();
            stys.GetAll();
            List<long> stids = new List<long>();
            foreach (var sty in stys)
            {
                stids.Add(sty.Type);
            }

            Story_datas stdatas = new Story_datas();
            // Inside the parentheses && binds tighter than ||, so a type qualifies when it cannot
            // repeat and is not used yet, or when it can repeat; it must also carry the name
            // MakeVideoGaming.
            stdatas.FillData(o => (o.Can_repeat == 0 && !stids.Contains(o.Id) ||  o.Can_repeat == 1) && o.Name == "MakeVideoGaming" );

            if(stdatas != null && stdatas.Count > 0 )
            {
                Story_data pickedStory = stdatas[Random.Range(0, stdatas.Count)];
                Engine.Get().storyFactory.createStory(pickedStory);
            }

            // Cleared even when no story type qualified, so the next event schedules a new day
            // instead of retrying every time.
            nextStory = -1;
        }
    }

    /// <summary>
    /// Builds or resumes the assignment and shows the offer. The chosen game, video type and
    /// rewards are written to data, then the deadline is stretched by video type and network. One
    /// of three offer paths is then chosen: network, company NPC or friend. The accept and reject
    /// callbacks of the NPC and friend paths lead to ShowMissionBrief or CancelStory.
    /// </summary>
    public override void CreateStory(Story_data story_type, float duration, bool cheatMode = false)
    {
        bool IsPreReleaseGame = false;

        GenerateFirstTime(story_type, duration);
		bool isCompanyNetwork = false;
		Channel channel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming);
		Network myNetwork = NetworkDAO.GetNetwork(channel);
		if(myNetwork != null && myNetwork.Encargos == 1)
		{
			isCompanyNetwork = true;
		}

		bool comingFromCreation = false;
		bool isAlreadyOwnedGame = false;

		VideoMaker.VideoType videoType;
        // Param1 at zero or below means no game has been chosen yet. A positive value means the
        // story is being resumed, and the stored game and type are reused.
        if(data.Param1 <= 0)
        {
			// A Param1 of zero on the story type leaves the game to be picked at random; any other
			// value names a specific game.
			if(story_type.Param1 == 0)
			{
                if(Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.AmigoDeLasEditoras))
                {
                    // Random.Range with integers excludes the upper bound, so the roll is 0..98
                    // and 49 of those 99 values (50..98) make the game a pre-release title.
                    IsPreReleaseGame = UnityEngine.Random.Range(0, 99) >= 50;
                }

                Gaming_games games;
                if(!IsPreReleaseGame)
                {
                    // With no free space left for games, the pick is drawn from games already
                    // owned, so nothing has to be delivered and the no_send texts are used later.
                    if (GamingGamesOwnedDAO.FreeGamesSpace() <= 0)
                    {
                        games = GamingGameLibraryDAO.GetOwnedGames(6);

                        if (games.Count > 0)
                        {
                            game = games[Random.Range(0, games.Count)];
                        }

                        isAlreadyOwnedGame = true;
                    }
                    else
                    {
                        // Owning a house (House > 0) opens every active unowned game; otherwise
                        // only games for consoles the player owns are offered.
                        if (Engine.Get().savegameData.House > 0)
                        {
                            games = GamingGameLibraryDAO.GetActiveNotOwnedGames();
                        }
                        else
                        {
                            games = GamingGameLibraryDAO.GetActiveNotOwnedGamesForOwnedConsoles();
                        }

                        if (games.Count > 0)
                        {
                            game = games[Random.Range(0, games.Count)];
                        }
                        isAlreadyOwnedGame = false;
                    }

                    // Without a game the half-created record is deleted and no offer is shown.
                    if (games == null || game == null)
                    {
                        Debug.LogWarning("No se han encontrado juegos, es necesario crear un juego nuevo");
                        data.Delete();
                        return;
                    }
                }
                else
                {
                    games = GamingGameLibraryDAO.GetCommingNotOwnedGames();

                    if (games.Count > 0)
                    {
                        game = games[Random.Range(0, games.Count)];

                        isAlreadyOwnedGame = false;
                    }
                    else
                    {
                        Debug.LogError("No se han encontrado juegos, es necesario crear un juego nuevo");
                        data.Delete();
                        return;
                    }
                }
			}
			else
			{
				game = GamingGameLibraryDAO.GetGameForID(story_type.Param1);
				
				// Any purchase state other than NotOwned, such as a pending delivery, counts as
				// owned for choosing the offer text.
				if(GamingGamesOwnedDAO.isGameOwned((int)game.Id) != StoreDAO.PuchaseState.NotOwned)
				{
					isAlreadyOwnedGame = true;
				}
			}

			// A Param2 of zero picks a random video type among those unlocked. Gameplay is always
			// added, so the list is never empty and the index range 0..Count-1 is valid.
			if(story_type.Param2 == 0)
			{
				List<VideoMaker.VideoType> availableTypes = new List<VideoMaker.VideoType>();

				availableTypes.Add(VideoMaker.VideoType.Gameplay);
				// First impressions are offered only when the game's launch date falls after the
				// day fifteen days ago. Day 100 with a launch on day 90 qualifies; a launch on day
				// 80 does not.
				if(Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.PrimerasImpresiones) && game.Launch_date > (Engine.Get().current_day - 15.0f))
				{
					availableTypes.Add(VideoMaker.VideoType.FirstImpressions);
				}
				if(Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Review))
				{
					availableTypes.Add(VideoMaker.VideoType.Review);
				}
				if(Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.Tutorial))
				{
					availableTypes.Add(VideoMaker.VideoType.Tutorial);
				}
				if(Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.LiveGamingFriend))
				{
					availableTypes.Add(VideoMaker.VideoType.Live_GamingWFriends);
				}
				if(Engine.Get().talentController.talentTree.getProgress(TalentTree.TalentType.SpeedRun))
				{
					availableTypes.Add(VideoMaker.VideoType.Proeza);
				}

				videoType = availableTypes[Random.Range(0, availableTypes.Count)];
			}
			else
			{
				videoType = (VideoMaker.VideoType)story_type.Param2;
			}

            data.Creation_date = Engine.Get().current_day;
            data.Param1 = game.Id;
			data.Param2 = (long)videoType;
            // Money scales with level and game rating: level 10 and rating 8 give 3 * 10 * 8 =
            // 240.
            data.Experience = (long)GetReward();
            data.Money = (3 * Game.instance.GetEngine().youtuber.GetLevel() * game.Rating);
            data.Complete = 0;
        }
        else
        {
            game = GamingGameLibraryDAO.GetGameForID(data.Param1);
			videoType = (VideoMaker.VideoType)data.Param2;
        }

        externalRatio = GetExternalRatio();

		// A negative duration means the story type's default duration is used.
		if(duration < 0)
			duration = story_type.Duration;
		
        // Adding the remaining fraction of the current day moves the deadline to a day boundary.
        // Day 12.25 with a duration of 3 gives 15.25 + 0.75 = 16.0; on a whole day such as 12.0 a
        // full extra day is added, giving 16.0.
        data.Finish_date = (Engine.Get().current_day + duration) + (1 - Engine.Get().current_day % 1);

		// Slower video types get more time: Review and Tutorial add 5 days and Proeza adds 10. A
		// network order adds another 5 days below, so a network Proeza on the earlier example ends
		// on day 31.
		if(videoType == VideoMaker.VideoType.Review)
		{
			data.Finish_date += 5.0f;
		}
		else if(videoType == VideoMaker.VideoType.Tutorial)
		{
			data.Finish_date += 5.0f;
		}
		else if(videoType == VideoMaker.VideoType.Proeza)
		{
			data.Finish_date += 10.0f;
		}

        if (isCompanyNetwork)
        {
            data.Finish_date += 5.0f;
        }

        var plat = GamingPlatformDAO.GetPlatformById(game.Id_platform);
		// Without access to orders and outside cheat mode, the story is prepared but no offer is
		// shown.
		if (Engine.Get().narrativa.CanAccessEncargos() || cheatMode)
		{
            string textTitle = string.Empty;
            string textcontent = string.Empty;

            if (plat != null && isCompanyNetwork)//NETWORK
            {
                // For network orders, the views target is the average of the last five videos with
                // a floor of 1000. Views of 400, 600 and 800 average 600 with integer division, so
                // the target becomes 1000. With no videos the previous Min_views is kept.
                var vids = ChannelDAO.GetLastVideos(channel.Id, 5);
                if (vids.Count > 0)
                {
                    long sum = 0;
                    for (int i = 0; i < vids.Count; i++)
                    {
                        sum += vids[i].Views;
                    }

                    data.Min_views = (long)Mathf.Max(1000, (sum / vids.Count));
                }

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("name", Engine.Get().youtuber.name);
                parameters.Add("gamename", game.Name);
                parameters.Add("console_name", plat.Name);
                parameters.Add("videotype", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName((VideoMaker.VideoType)data.Param2)));
                parameters.Add("company_name", myNetwork.Name);
                parameters.Add("companyName", myNetwork.Name);

                textTitle =
                    LocaleManager.getLiteral("story_gameplay1_title_network");
                if (isAlreadyOwnedGame)
                {
                    textcontent =
                        LocaleManager.getLiteral("_company_offer_talk_video_gaming_network_no_send", parameters);
                }
                else
                {
                    textcontent =
                        LocaleManager.getLiteral("_company_offer_talk_video_gaming_network", parameters);
                }

                var sp = NetworkDAO.GetNetworkSprite(myNetwork);
                
				data.Network = myNetwork.Id;
                data.Save();   // the offer waits on the board with its game, type and rewards
                EventNetworkStory npce = new EventNetworkStory(this, textTitle, textcontent, sp);
                EventMessagingManager.TriggerEvent(npce);
            }
            else if (plat != null && Engine.Get().youtuber.GetLevel() > 15)
            {
                // From level 16 up, the offer comes from the game's company. Its NPC is created,
                // and the youtuber record it points to is spawned to deliver the offer in person.
                CompanyDAO.createCompanyNPC((int)game.Id_company);

                DAO.Company company = DAO.DAOExcel.Company.getById_company(game.Id_company);
                var npc_company = YoutuberDAO.GetYoutuber(company.Id_npc);

                // The spawn callback may run for another player, so the talk hook is attached only
                // when the spawned youtuber is the company's NPC and has an AI_Talk component.
                Game.instance.StartCoroutine(Game.instance.SpawnPlayer(npc_company, typeof(AI_Talk), 1, 2, (PlayerStateManager psm2) =>
                {
                    AI_Talk ai = psm2.GetComponent<AI_Talk>();
                    if (psm2.youtuberID == npc_company.Id && ai != null)
                    {
                        ai.isNarrativa = false;
                        ai.callback = () => {

                            Dictionary<string, string> parameters = new Dictionary<string, string>();
                            parameters.Add("name", Engine.Get().youtuber.name);
                            parameters.Add("gamename", game.Name);
                            parameters.Add("console_name", plat.Name);
                            parameters.Add("videotype", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName((VideoMaker.VideoType)data.Param2)));
                            parameters.Add("company_name", GamingGameLibraryDAO.getConsoleBrand(plat.Name));
                            parameters.Add("companyName", GamingGameLibraryDAO.getConsoleBrand(plat.Name));

                            if(comingFromCreation && CompanyDAO.getCompanyLevel((int)game.Id_company) >= 4)
                            {
                                data.Experience *= 2;
                                data.Money *= 2;
                            }

                            // Pre-release offers use their own title and text. Other offers use
                            // the no_send text when the game is already owned, since no copy will
                            // be shipped.
                            if(IsPreReleaseGame)
                            {
                                textTitle = LocaleManager.getLiteral("story_gameplay1_prerelease_title");
                                textcontent = LocaleManager.getLiteral("_company_offer_talk_prerelease", parameters);
                            }
                            else
                            {
                                textTitle = LocaleManager.getLiteral("story_gameplay1_title");
                                if(isAlreadyOwnedGame)
                                {
                                    textcontent = LocaleManager.getLiteral("_company_offer_talk_video_gaming_no_send", parameters);
                                }
                                else
                                {
                                    textcontent = LocaleManager.getLiteral("_company_offer_talk_video_gaming", parameters);
                                }
                            }

                            Sprite sp = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
                            UIController.instance.ShowGenericPopupBi(textTitle, textcontent, sp,
                                                                     (bool ok) =>
                                                                     {
                                                                         // Accepting opens the mission brief and rejecting
                                                                         // cancels the story; in both cases the NPC's talk is
                                                                         // ended afterwards.
                                                                         if (ok)
                                                                         {
                                                                             UIController.instance.ShowMissionBrief(this);
                                                                         }
                                                                         else
                                                                         {
                                                                             CancelStory();
                                                                         }
                                                                         if (ai != null) ai.CancelTalk();
                                                                     });
                        };
                    }
                }));
            }
            else
            {
                // Below level 16, without a network, the offer comes from a known friend. When
                // none is available the story is cancelled at once.
                var friend = FriendData.GetRandomKnownOrders();
                if (friend == null)
                {
                    Debug.Log("No se han encontrado amigos para encargo de juegos");
                    CancelStory();
                    return;
                }

                // The friend's youtuber id is stored on the record, so the failure and completion
                // paths can later find the same friend to penalise or show.
                data.Id_youtuber = friend.Youtuber;

                Game.instance.StartCoroutine(Game.instance.SpawnPlayer(YoutuberDAO.GetYoutuber(data.Id_youtuber), typeof(AI_Talk), -1, -1, (PlayerStateManager psm2) => {

                    AI_Talk ai = psm2.GetComponent<AI_Talk>();
                    if (psm2.youtuberID == data.Id_youtuber && ai != null)
                    {
                        Dictionary<string, string> localeKeys = new Dictionary<string, string>();
                        localeKeys.Add("name", Engine.Get().youtuber.name);
                        localeKeys.Add("gamename", game.Name);
                        localeKeys.Add("console_name", plat.Name);
                        localeKeys.Add("videotype", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName((VideoMaker.VideoType)data.Param2)));
                        ai.isNarrativa = false;
                        ai.callback += () =>
                        {

                            textTitle = LocaleManager.getLiteral("narrativa_encargo_1_title");
                            // An integer range of 1 to 4 yields 1, 2 or 3, choosing one of three
                            // text variants.
                            int rnd = UnityEngine.Random.Range(1, 4);
                            if (isAlreadyOwnedGame)
                            {
                                textcontent = LocaleManager.getLiteral("narrativa_encargo_1_" + rnd + "_no_send", localeKeys);
                            }
                            else
                            {
                                textcontent = LocaleManager.getLiteral("narrativa_encargo_1_" + rnd, localeKeys);
                            }

                            var ytCtrl = YoutuberDAO.GetYoutuberController((int)friend.Youtuber);
                            // The popup waits for the friend's photo to be generated, because the
                            // sprite comes from that callback.
                            Game.instance.youtubeGen.GetPhoto(ytCtrl, (Sprite sp, UnityEngine.Object data2) => {
                                UIController.instance.ShowGenericPopupBi( textTitle, textcontent, sp,
                                    (bool ok) =>
                                    {
                                        if (ok)
                                        {
                                            UIController.instance.ShowMissionBrief(this);
                                        }
                                        else
                                        {
                                            CancelStory();
                                        }

                                        if (ai != null) ai.CancelTalk();
                                    });
                            });

                        };
                    }
                }));
            }
        }
	}

    /// <summary>
    /// Saves the accepted story. If the game is not owned yet, it schedules a delivery at the
    /// current day plus the delivery time, adds an agenda entry and marks the game as Delivering.
    /// The story is then registered with the story factory.
    /// </summary>
    public override void AcceptStory()
    {
        base.AcceptStory();
        if (data == null)
            return;

        data.Save();

		var game = GamingGameLibraryDAO.GetGameForID(data.Param1);
		// Without a valid game the method returns early, so neither the objective update nor the
		// factory's AcceptStory runs.
		if(game == null)
			return;
		
		if(GamingGamesOwnedDAO.isGameOwned((int)data.Param1) == StoreDAO.PuchaseState.NotOwned)
		{
			DeliveryDataDAO.AddGameDelivery(game, Engine.Get().current_day + Engine.Get().deliverySystem.GetDeliveryTime());
			Engine.Get().agendaDAO.InsertNewRow(Engine.Get().current_day + Engine.Get().deliverySystem.GetDeliveryTime(), Mathf.FloorToInt(Engine.Get().current_day), "agenda_delivery", YoutubersEnums.AgendaDAORowType.delivery, "game_" + game.Id);
			// The first sprite of the icon sheet is used when there is one; otherwise the popup is
			// shown without an image.
			Sprite[] d = Resources.LoadAll<Sprite>("MiniHistorias/icons_historias");
            Sprite spr = null;
            if(d != null && d.Length > 0)
            {
                spr = d[0];
            }
            
            if(Engine.Get().narrativa.CanAccessEncargos())
            {
                // The level split matches CreateStory: from level 16 the text speaks of a company
                // shipment, below it of a friend's.
                if (Engine.Get().youtuber.GetLevel() > 15)
                {
                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("history_game_coming_title"), LocaleManager.getLiteral("history_game_coming_des"), spr, null);
                }
                else
                {
                    UIController.instance.ShowGenericPopupHomo(LocaleManager.getLiteral("history_game_coming_friend_title"), LocaleManager.getLiteral("history_game_coming_friend_des"), spr, null);
                }
            }
            

			GamingGamesOwnedDAO.AddPurchasedGame((int)game.Id, StoreDAO.PuchaseState.Delivering);
			// The purchase is saved before the shelves are rebuilt, so the rebuilt shelves can
			// show the game being delivered.
			Engine.Get().save();

			if(Engine.Get().gamesShelf)
				Engine.Get().gamesShelf.InitShelves();			
		}

		Engine.Get().lifeObjectives.SetValueObjective("obj_accion_marca", data.Money);
        Engine.Get().storyFactory.AcceptStory(this);
    }

    /// <summary>
    /// Deletes the stored record. From level 16 it also records the refusal against the company of
    /// the game in Param1.
    /// </summary>
    public override void CancelStory()
    {
        data.Delete();
        if (Engine.Get().youtuber.GetLevel() > 15)
        {
            var myGame = GamingGameLibraryDAO.GetGameForID(data.Param1);
            CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.RefuseOrder, (int)myGame.Id_company);
        }
    }

    public override void UpdateStory()
    {
    }

	/// <summary>
	/// Checks a VideoMakerGaming against the commission. It matches only when both the game id and
	/// the video type agree. A network order then needs Min_views views; other orders need the
	/// video to be published or at the comments stage.
	/// </summary>
	bool CheckVideoGaming(VideoMakerGaming vm)
	{
        if(vm == null)
        {
            Debug.Log("CheckVideoGaming vm is null");
            return false;
        }

        if (vm.data == null)
        {
            Debug.Log("CheckVideoGaming vm.data is null");
            return false;
        }
        if (vm.game == null)
        {
            Debug.Log("CheckVideoGaming vm.game is null");
            return false;
        }
        if (data == null)
        {
            Debug.Log("CheckVideoGaming data is null");
            return false;
        }

        // The two nested ifs mean both conditions must hold; a mismatch on either falls through to
        // return false.
        if (vm.game.Id == data.Param1)
		if (vm.videoType == (VideoMaker.VideoType)data.Param2)
		{
            Channel channel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming);
            if(channel != null)
            {
                Network myNetwork = NetworkDAO.GetNetwork(channel);
                if(myNetwork != null && myNetwork.Encargos == 1)
                {
                    if(vm.data.Views >= data.Min_views)
                    {
                        _finished = true;
                    }
                }
                else
                {
                    if (vm.status == VideoMaker.EState.Published || vm.status == VideoMaker.EState.Comments)
                    {
                        _finished = true;
                    }
                }

                // Complete is triggered here, so rewards follow straight from the video check
                // without waiting for another event.
                if(_finished == true)
			        Complete(vm.data);
            }

            // With no gaming channel the check is skipped and the current _finished value is
            // returned.
            return _finished;
		}

		return false;
	}

    /// <summary>
    /// Returns whether the story is over, routing video objects to CheckVideoGaming and hourly
    /// ticks to the deadline check. A missing record counts as finished. Outside the house it
    /// always returns false so nothing resolves there.
    /// </summary>
    public override bool CheckCompleteStory(StoryEvent eventTrigger, object refObject, ref bool isSuccess)
    {
       
        if (!Loader.IsInHouse())
            return false;

        if (data == null)
            return true;

        if (refObject != null && refObject is VideoMakerGaming)
        {
            return this.CheckVideoGaming((refObject as VideoMakerGaming));
        }

        if (eventTrigger == StoryEvent.HourlyUpdate)
        {
            // Failure is declared once the current day has passed the deadline. The popups are
            // skipped without access to orders, but _finished and isSuccess are still set.
            if(data.Finish_date < Game.instance.GetEngine().current_day)
            {

                if (Engine.Get().narrativa.CanAccessEncargos())
                {
				    string title = string.Empty;
					string text = string.Empty;
					Sprite sprite = null;

					Channel channel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming);
					Network myNetwork = NetworkDAO.GetNetwork(channel);
					if(myNetwork != null && myNetwork.Encargos == 1)
					{
						sprite = NetworkDAO.GetNetworkSprite(myNetwork);
						title = LocaleManager.getLiteral("story_gameplay1_title_network");
						text = LocaleManager.getLiteral("story_gameplay1_incomplete_network");
						UIController.instance.ShowGenericPopupHomo(title, text, sprite, (bool ok)=>{return;} );
					}
					else if(Engine.Get().youtuber.GetLevel() > 15)
					{					
						sprite = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;

						title = LocaleManager.getLiteral("story_gameplay1_title");
						text = LocaleManager.getLiteral("story_gameplay1_incomplete");
						UIController.instance.ShowGenericPopupHomo(title, text, sprite, (bool ok)=>{return;} );
					}
                    else
                    {
                        // One of three "bad" text variants is picked, and the friend who gave the
                        // order gets 60 added to Orders_failed, which is saved at once.
                        int rnd = UnityEngine.Random.Range(1, 4);
                        title = LocaleManager.getLiteral("narrativa_encargo_1_title");
                        text = LocaleManager.getLiteral("narrativa_encargo_bad_" + rnd, "name", Engine.Get().youtuber.name);
                        var friend = FriendData.GetByYoutuber((int)data.Id_youtuber);
                        if (friend != null)
                        {
                            friend.Orders_failed += 60;
                            friend.Save();
                        }

                        var ytCtrl = YoutuberDAO.GetYoutuberController((int)data.Id_youtuber);
                        UIController.instance.ShowGenericPopupHomoYoutuber(title, text, ytCtrl, (bool ok) => { return; });
                    }
                }

                _finished = true;
                isSuccess = false;
				Engine.Get().narrativa.OnFinEncargoEvent(false, data.Id_youtuber);
            }
        }

        return _finished;
    }

    /// <summary>
    /// Completes the commission for the given video. Rewards and the external like factor apply
    /// only while the deadline is still ahead. The money, card and experience are granted inside
    /// the popup's confirm callback, so they arrive when the popup is closed.
    /// </summary>
    public void Complete(Video video)
    {
		Sprite sprite = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
		bool isCompanyOrder = false;

		Channel channel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming);
		Network myNetwork = NetworkDAO.GetNetwork(channel);
		if(myNetwork != null && myNetwork.Encargos == 1)
		{
            isCompanyOrder = true;
			sprite = NetworkDAO.GetNetworkSprite(myNetwork);
		}
		else
		{
			sprite = AssetsLoader.Instance.GetImage("GUI/Histories", "imagen_encargo").sprite;
		}
			
        // A strict comparison, so a video finished exactly on the deadline day value does not get
        // the rewards.
        if (data.Finish_date > Engine.Get().current_day)
        {
            data.Complete = 1;
            data.Save();
            video.Like_ratio_external_factor = externalRatio;
            video.Save();

            if (Engine.Get().narrativa.CanAccessEncargos())
            {
			    string title = string.Empty;
			    string text = string.Empty;

			    if(isCompanyOrder)
			    {
				    var networkUser = NetworkDAO.GetNetworkChannel(channel.Id);
				    // Network orders also add to the month's count of orders for the network
				    // channel, and this is saved before the popup.
				    networkUser.Month_encargos++;
				    networkUser.Save();

				    title = LocaleManager.getLiteral("story_gameplay1_title_network");
				    text = LocaleManager.getLiteral("story_gameplay1_complete_network");

				    UIController.instance.ShowGenericPopupHomo(title, text, sprite,(bool ok)=>{

                        Game.instance.GetEngine().AddMoney((float)data.Money);
                        CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 40, "CardOrder");
                        Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
                    });
				    data.Network = myNetwork.Id;

				    ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.encargo, 1.0f);
			    }
			    else if(Engine.Get().youtuber.GetLevel() > 15)
			    {
				    var game = GamingGameLibraryDAO.GetGameForID(data.Param1);
				    // At company level, completing unlocks the game's company and records the
				    // accepted order, in addition to the moral update below.
				    CompanyDAO.UnlockCompany((int)game.Id_company);
				    CompanyDAO.SetCompanyAction(CompanyDAO.CompanyAction.AcceptOrder, (int)game.Id_company);

				    title = LocaleManager.getLiteral("story_gameplay1_title");
				    text = LocaleManager.getLiteral("story_gameplay1_complete");
				    UIController.instance.ShowGenericPopupHomo(title, text, sprite,(bool ok)=>{
                        Game.instance.GetEngine().AddMoney((float)data.Money);
                        CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 40, "CardOrder");
                        Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
                    });
				    ChannelDAO.UpdateMoral(channel, MoralSystemDAO.Action.encargo, 1.0f);
			    }
			    else
			    {
				    int rnd = UnityEngine.Random.Range(1, 4);
				    title = LocaleManager.getLiteral("narrativa_encargo_1_title");
				    text = LocaleManager.getLiteral("narrativa_encargo_good_" + rnd, "name", Engine.Get().youtuber.name);

				    var ytCtrl = YoutuberDAO.GetYoutuberController((int)data.Id_youtuber);
				    UIController.instance.ShowGenericPopupHomoYoutuber(title, text, ytCtrl, (bool ok) => {
                        Game.instance.GetEngine().AddMoney((float)data.Money);
                        CardsDAO.rewardNewCardIfAvailable(Engine.GetSavegame(), Engine.Get().youtuber.mainLevel, 40, "CardOrder");
                        Game.instance.GetEngine().youtuber.AddMainExp(data.Experience);
                    });
			    }
            }
        }

        _success = true;
		// The narrative is told the order ended well using the stored youtuber id, which is the
		// friend for friend orders.
		Engine.Get().narrativa.OnFinEncargoEvent(true,data.Id_youtuber);
    }

    public override void SaveStory()
    {
    }

    /// <summary>
    /// Restores the story from a saved record. The game is reloaded from Param1, and externalRatio
    /// is recomputed because only the record is persisted.
    /// </summary>
    public override void LoadStory(DAO.Story s)
    {
        base.LoadStory(s);

        data = s;

        game = GamingGameLibraryDAO.GetGameForID(data.Param1);

        externalRatio = GetExternalRatio();
    }

    float GetExternalRatio()
    {
        // Rating divided by ten, e.g. a rating of 7 gives 0.7.
        float ratio = ((float)game.Rating) / 10.0f;

        return ratio;
    }

    /// <summary>
    /// Builds the mission brief text. It fills the deadline, the video type, the game, the console
    /// and the player's name, and picks the network, company or friend wording with the same rules
    /// as the offer.
    /// </summary>
    public override string GetBrief()
    {
        var platform = GamingPlatformDAO.GetPlatformById(game.Id_platform);

		Dictionary<string, string> parameters = new Dictionary<string, string>();

		parameters.Add("fechafin", LocaleManager.formatDate(data.Finish_date, "default", false));
		parameters.Add("videotype", LocaleManager.getLiteral(VideoMaker.GetVideoTypeName((VideoMaker.VideoType)data.Param2)));
		parameters.Add("gamename", game.Name); 
		parameters.Add("console_name", platform.Name); 
		parameters.Add("name", Engine.Get().youtuber.name);

        Channel channel = ChannelDAO.getChannel(ChannelDAO.ChannelType.Gaming);
        Network myNetwork = null;
        if (channel != null)
        {
            myNetwork = NetworkDAO.GetNetwork(channel);
        }

        if (myNetwork != null && myNetwork.Encargos == 1)
        {
            return LocaleManager.getLiteral("story_gameplay1_brief_network", parameters);
        }
        else if (Engine.Get().youtuber.GetLevel() > 15)
        {
            return LocaleManager.getLiteral("story_gameplay1_brief", parameters);
        }
        else
        {
            return LocaleManager.getLiteral("story_gameplay1_brief_friend", parameters);
        }
	}

    public override string GetAgendaTitle()
    {
        // The agenda title only needs the game's name, so game must already be loaded.
        return LocaleManager.getLiteral("story_gameplay_agenda", "gamename", game.Name);
    }
};
