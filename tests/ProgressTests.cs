// Missions and life objectives, levels and talents, the card album and a new card, the profile,
// subscriber trophies and the arcade minigames, each from the lines a player types.
using DAO;
using Host;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class ProgressTests
    {
        const string Screens = "Common/UIController/screenscontainer/";
        const string Hud = "Common/UIController/canvasHUD/UIGame/";

        /// <summary>A new Gaming game of the debug save (youtuber UPLAY, channel NORVELIANS: Game's debug panel) with the personality
        /// of that box, in house 0 with the tutorial's first popup accepted; skipTutorial: as by a player who has done it once.</summary>
        static GamePlayer NewGame(int perkBox, bool skipTutorial = false)
        {
            GamePlayer p = TestGame.ToMainMenu();
            if (skipTutorial) p.Do("call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            foreach (string line in new[] { "click UIMainController/uiMain/buttonNew", "wait 6", "click Canvas/UICCMain/uiEditor/buttonNext",
                "click Canvas/UICCMain/uiPersonality/PerkBox" + perkBox, "click Canvas/UICCMain/uiPersonality/buttonNext", "click Canvas/UICCMain/uiChannels/Gaming",
                "click Canvas/UICCMain/uiChannels/buttonNext", "type Canvas/UICCMain/uiName/inputText UPLAY", "type Canvas/UICCMain/uiName/inputChannelName NORVELIANS",
                "wait 1", "click Canvas/UICCMain/uiName/buttonNext", "click Canvas/alertPanel/acceptButton", "wait 8", "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept" })
                p.Do(line);
            Assert.True(Loader.IsInHouse());
            if (skipTutorial)
            {
                p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
                p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            }
            return p;
        }

        static float Exp() => Engine.Get().youtuber.data.Main_exp;

        [Fact]
        public void AMissionAndALifeObjectiveProgressAndAreClaimed()
        {
            GamePlayer p = NewGame(0, true);   // Superstar: the subscribers' life objective
            Mission mission = Engine.Get().missions.activeMission;
            string objective = MissionDAO.GetMissionData(mission.Id_mission).Objective;
            Assert.Contains(Hud + "uiBoxMissions/MissionBox0/descriptionText [Text] \"" + objective + "_title\"", p.Do("show"));

            // House 0's missions, drawn at random: a game to buy, bought in the PC's shop (Game 3 for the PC, then Super Race), or a
            // gameplay video, published; the player's celebration claims its XP.
            const string Shop = "PC/monitorAnchor/MONITOR_0(Clone)/uiScaler/UIMonitorShop(Clone)/";
            int box = 2;
            void Complete()
            {
                if (objective == MissionDAO.MIS_UPLOAD_GAMEPLAY)
                {
                    VideoTests.MakeAndPublish(p, "ObjectsLoaderChannel/gamingChannelAnchor/CONSOLES_POSITIONER_HOUSE_0(Clone)/GamesCollection", 0);
                    for (int i = 0; i < 300 && DAOExcel.Mission.getByid(mission.Id).Completed == 0; i++) p.Do("wait 1");   // its render and upload
                }
                else
                {
                    Assert.Equal(MissionDAO.MIS_BUY_GAME, objective);
                    p.Do("tap PC");
                    p.Do("click Common/UISpawner/originalCircularPanel/123");
                    p.Do("wait 6");
                    p.Do("click " + Shop + "uiMain/stores/Games/icon");
                    p.Do("wait 1");
                    p.Do("click " + Shop + "UIAmazon(Clone)/trAmazingOnContent/game_box_" + box++ + "/boxDigital/button");
                    p.Do("click " + Shop + "buttonClose");
                }
                p.Do("wait 8");
                Assert.Equal(1, DAOExcel.Mission.getByid(mission.Id).Claimed);
                mission = Engine.Get().missions.activeMission;
            }
            Complete();
            long gap = YoutuberController.getExperienciePerLevel(2) - YoutuberController.getExperienciePerLevel(1);
            Assert.Equal((objective == MissionDAO.MIS_UPLOAD_GAMEPLAY ? 2 : 1) * (gap * 10 / 100), Exp());   // a video: the videos' objective's 10% too
            p.Do("click " + Hud + "buttonMissions");
            p.Do("wait 1");
            p.Do("click " + Screens + "UIMissions(Clone)/completedMissionButton");
            string shown = p.Do("wait 1") + p.Do("show");
            Assert.Contains("UIMissions(Clone)/completedGo/completedParent/missionBox(Clone)/missionText [Text] \"" + objective + "_title\"", shown);
            Assert.Contains("UIMissions(Clone)/middleGo/missionProgressText [Text] \"1 / 1\"", shown);
            p.Do("click " + Screens + "UIMissions(Clone)/buttonClose");

            // The next one (chosen when the first completed) done too: after a claim, house 0's next mission is the school's.
            objective = MissionDAO.GetMissionData(mission.Id_mission).Objective;
            p.Do("tap 1200 300");   // off the PC, where the player stands in front of it
            p.Do("wait 3");
            Complete();
            Assert.Contains(Hud + "uiBoxMissions/MissionBox0/descriptionText [Text] \"mis_go_school_title\"", p.Do("show"));

            // The life objective: the debug panel's LIFE.OBJECTIVE sets the subscribers past the first tiers; the HUD box pays each.
            p.Do("click DebugInfoManager/debugButton");
            p.Do("gui LIFE.OBJECTIVE");
            p.Do("wait 10");
            Assert.True(Exp() >= gap * 10 / 100 + 2 * gap * 20 / 100, "exp " + Exp());
            Assert.Equal(2, Engine.Get().lifeObjectives.GetObjectiveTier(LifeObjectivesDAO.OBJ_SUSCRIPTORES));
            Assert.Contains(Hud + "uiBoxMissions/LifeObjectiveBox1/progressText [Text] \"0 / 10,000\"", p.Do("show"));
            p.Quit();
        }

        /// <summary>Level 3 by the debug panel's XP! (each gives the XP of the next level's gap), with its talent point (odd levels
        /// give one); the panel hidden (while shown, taps pick nothing) and the story's words on the new level and talent closed.</summary>
        static void ToLevel3(GamePlayer p)
        {
            p.Do("click DebugInfoManager/debugButton");
            for (int i = 0; i < 3; i++) { p.Do("gui XP!"); p.Do("wait 3"); }
            Assert.Equal(3, Engine.Get().youtuber.mainLevel);
            Assert.Equal(1, Engine.Get().youtuber.talentPoints);
            p.Do("click DebugInfoManager/debugButton");
            p.Do("click Common/UIController/canvasPopups/popRival/content/buttonClose");
            p.Do("wait 1");
            p.Do("click Common/UIController/canvasPopups/popRival/content/buttonClose");
            p.Do("wait 1");
        }

        [Fact]
        public void ALevelUpGivesATalentPointThatRanksUpTheShopsDiscount()
        {
            GamePlayer p = NewGame(0, true);
            ToLevel3(p);
            p.Do("click " + Hud + "buttonProfile");   // the level-up notice takes the profile button: the popup and its unlocks
            string shown = p.Do("wait 1") + p.Do("show");
            Assert.Contains("canvasPopups/popLevelup/level [Text] \"3\"", shown);
            Assert.Contains("canvasPopups/popLevelup/content/item0/textExtra [Text] \"num_new_talents\"", shown);
            p.Do("click Common/UIController/canvasPopups/popLevelup/buttonClose");

            const string Talents = Screens + "UITalents(Clone)/";
            p.Do("key T");
            p.Do("wait 1");
            p.Do("click " + Talents + "tabs/pasivesButton");
            p.Do("click " + Talents + "pasivesGaming/OffPrice");
            shown = p.Do("wait 1") + p.Do("show");
            Assert.Contains(Talents + "pasivesGaming/OffPrice/rankText [Text] \"1 / 2\"", shown);
            Assert.Contains(Talents + "pasivesGaming/talentPoints [Text] \"0\"", shown);
            p.Do("click " + Talents + "buttonClose");

            // Its value: the shops' prices 10% off (Game 3, $30).
            const string Shop = "PC/monitorAnchor/MONITOR_0(Clone)/uiScaler/UIMonitorShop(Clone)/";
            p.Do("tap PC");
            p.Do("click Common/UISpawner/originalCircularPanel/123");
            p.Do("wait 6");
            p.Do("click " + Shop + "uiMain/stores/Games/icon");
            Assert.Contains(Shop + "UIAmazon(Clone)/trAmazingOnContent/game_box_2/boxDigital/textPrice [Text] \"$27\"", p.Do("wait 1") + p.Do("show"));
            p.Quit();
        }

        /// <summary>A new game at level 3 whose talent point bought the talent of that box (tree/name) on the talents screen,
        /// then the games collection's first game chosen for a video (its video types' boxes).</summary>
        static GamePlayer ToGameVideoWithTalent(string box)
        {
            GamePlayer p = NewGame(0, true);
            ToLevel3(p);
            const string Talents = Screens + "UITalents(Clone)/";
            p.Do("key T");
            p.Do("wait 1");
            if (box.StartsWith("pasives")) p.Do("click " + Talents + "tabs/pasivesButton");
            p.Do("click " + Talents + box);
            Assert.Contains(Talents + box + "/rankText [Text] \"1 / 1\"", p.Do("wait 1") + p.Do("show"));
            p.Do("click " + Talents + "buttonClose");
            p.Do("wait 1");
            p.Do("tap ObjectsLoaderChannel/gamingChannelAnchor/CONSOLES_POSITIONER_HOUSE_0(Clone)/GamesCollection");
            p.Do("click Common/UISpawner/originalCircularPanel/0");
            p.Do("wait 4");
            p.Do("click " + Screens + "UIGameCollection(Clone)/contentBox/scrollParent/videoEntryPrefab(Clone)/botonCrear");
            return p;
        }

        [Fact]
        public void ABoughtTalentOpensItsVideoType()
        {
            GamePlayer p = ToGameVideoWithTalent("activesGaming/PrimerasImpresiones");
            const string Options = Screens + "UIGameCollection(Clone)/optionsPanel/";

            // The games collection's video setup: first impressions (box 0) open, the review (box 2, not bought) locked.
            string shown = (p.Do("wait 1") + p.Do("show")).Replace("\r", "");
            Assert.Contains(Options + "box0 [Button]\n", shown);
            Assert.Contains(Options + "box2 [Button] (not interactable)", shown);
            p.Do("click " + Options + "box0");
            p.Do("click " + Options + "botonCrear");
            Assert.Equal(VideoMaker.VideoType.FirstImpressions, Engine.Get().videoMaker[Engine.Get().videoMaker.Count - 1].videoType);
            p.Quit();
        }

        [Fact]
        public void TheLazyTalentOffersThePlayersOwnAutomaticStart()
        {
            GamePlayer p = ToGameVideoWithTalent("pasivesGaming/Lazy");
            p.Do("click " + Screens + "UIGameCollection(Clone)/optionsPanel/botonCrear");
            Assert.Contains(Screens + "UICreativity(Clone)/buttonAuto [Button]", p.Do("wait 9") + p.Do("show"));   // without the talent, hidden
            VideoTests.SetUpAndStart(p, next: "buttonAuto");   // the game's PC plays it by itself
            p.Do("wait 3");
            Assert.Equal(EPlayerStates.PS_ComputerPlayAuto, Game.instance.player[0].currentStateEnum);
            p.Quit();
        }

        [Fact]
        public void TheProfileShowsSkillsPersonalityIncomeRelationsAndInventory()
        {
            GamePlayer p = NewGame(2, true);   // Enrollado
            const string Profile = Screens + "UIMyInfo(Clone)/";
            p.Do("key P");
            string shown = p.Do("wait 1") + p.Do("show");
            Assert.Contains(Profile + "tabs/tabProfile [Button] (not interactable)", shown);
            Assert.Contains(Profile + "topMenu/menuMyTeam/trContent/originalItem(Clone)/labelName [Text] \"UPLAY\"", shown);
            Assert.Contains(Profile + "boxProfile/personality/personalidadName [Text] \"enrollado\"", shown);
            Assert.Contains(Profile + "boxProfile/channel/tChannelName [Text] \"channel_gaming\"", shown);
            Assert.Contains(Profile + "boxProfile/goBalance/labelBalance [Text] \"_income_per_month_n\"", shown);
            Assert.Contains(Profile + "boxProfile/skills/skill4/label [Text] \"1\"", shown);
            Assert.DoesNotContain("relationInfo", shown);   // the player's own profile
            p.Do("click " + Profile + "tabs/tabChannel");
            Assert.Contains(Profile + "tabs/tabProfile [Button]\n", p.Do("show").Replace("\r", ""));

            // The inventory's PC: its info screen.
            p.Do("click " + Profile + "tabs/tabProfile");
            p.Do("click " + Profile + "boxProfile/inventary/buttonPC");
            Assert.Contains(Screens + "UIInfoPc(Clone)/mainTitle [Text] \"pc_case_name_1\"", p.Do("wait 2") + p.Do("show"));
            p.Do("click " + Screens + "UIInfoPc(Clone)/buttonClose");
            p.Do("wait 1");

            // A friend's profile as the hire path opens it (TPlayer's ask to collaborate): the relation, and no contract before house 2.
            Friend_data friend = FriendData.GetRandomGoodFriend();
            Game.instance.ShowProfile(YoutuberDAO.GetYoutuberController(friend.Youtuber), true);
            shown = p.Do("wait 1") + p.Do("show");
            Assert.Contains(Profile + "relationInfo/labelRelationType [Text] \"Friend_", shown);
            Assert.Contains(Profile + "boxProfile/goNoContrato/textContractAlert [Text] \"_no_contratar_colaboradores\"", shown);
            Assert.Contains(Profile + "topMenu/menuMyTeam/trContent/originalItem(Clone)/labelName [Text] \"" + YoutuberDAO.GetYoutuber((int)friend.Youtuber).Name + "\"", shown);
            p.Quit();
        }

        [Fact]
        public void TheProfilesBalanceCountsAVideoPublishedThisMonth()
        {
            GamePlayer p = NewGame(0, true);
            VideoTests.MakeAndPublish(p, "ObjectsLoaderChannel/gamingChannelAnchor/CONSOLES_POSITIONER_HOUSE_0(Clone)/GamesCollection", 0);
            for (int i = 0; i < 300 && Video.FillData(v => v.Publish_date > 0 && v.Money > 0).Count == 0; i++) p.Do("wait 1");   // uploaded, watched
            p.Do("key P");
            p.Do("wait 1");
            Assert.Equal("imageBalanceOk", GamePlayer.FindByPath(Screens + "UIMyInfo(Clone)/boxProfile/goBalance/imagebalance").GetComponent<UnityEngine.UI.Image>().sprite.name);
            p.Quit();
        }

        [Fact]
        public void A100kSubscribersTrophyIsDeliveredAndThe15MAchievementKept()
        {
            GamePlayer p = NewGame(0, true);
            p.Do("click DebugInfoManager/debugButton");
            for (int i = 0; i < 19; i++) p.Do("gui SUBS+");   // 25 and half as many again each: 110,192
            Assert.True(ChannelDAO.total_subscribers >= 100000);
            p.Do("gui x100");
            bool Trophy() { var owned = new Decoration_owneds(); owned.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Id_decoration == 136); return owned.Count > 0; }
            for (int i = 0; i < 15 && !Trophy(); i++) p.Do("wait 1");   // the day's check
            Assert.True(Trophy(), "no trophy by day " + Engine.Get().current_day);
            var delivery = new Delivery_datas();
            delivery.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Reference_id1 == 136 && o.Delivered == 0);
            Assert.Single(delivery);
            Assert.Equal(System.Math.Floor(Engine.Get().current_day) + 2, delivery[0].Delivery_day, 1);
            Assert.Equal(0, PrizeGiveAway.prize);   // the award event is booked for the silver trophy
            p.Do("gui RESET");   // the clock at its speed again

            // 15 million subscribers: the achievement, kept by the account. SUBS+ jumps from 14.3M past the window, so the rest comes
            // as a video's new subscribers come (the game's own call).
            for (int i = 0; i < 12; i++) p.Do("gui SUBS+");
            ChannelDAO.IncreaseChannelSubscribers(ChannelDAO.getChannel(), 15000000 - ChannelDAO.getChannel().Subscribers);
            p.Do("wait 1");
            UnityEngine.Social.ShowAchievementsUI();
            Assert.Contains("YOUR_ACHIEVEMENT_ID_08 unlocked", p.TakeOutput());
            p.Quit();
        }

        [Fact]
        public void AnArcadeMinigameTakesTypedInputScoresAndCloses()
        {
            GamePlayer p = NewGame(0, true);
            // A side mission as a fair's seller sets one (PlayerTalkState: play a minigame), here of 10 points.
            var side = new EventMiniGameController();
            side.SetupMinigame(EventMiniGameController.MinigameType.PlayeMinigame, 10);
            try
            {
                p.Do("tap Arcade");
                p.Do("click Common/UISpawner/originalCircularPanel/0");   // OA_Play: the player walks to it and takes the pad
                p.Do("wait 4");
                MiniGameAbstract game = MiniGameController.currentMiniGame;
                Assert.True(game is MiniGameInvaders || game is MiniGameLunar, "no minigame");
                Assert.Equal(EPlayerStates.PS_Recreativa, Game.instance.player[0].currentStateEnum);
                // Submit fires (invaders) or, as the lander falls too fast, thrusts (and first starts the lander).
                for (int i = 0; i < 3000 && MiniGameController.currentMiniGame != null; i++)
                {
                    bool press = !(game is MiniGameLunar lunar) || !lunar.HasStarted() || lunar.module.rigid.velocity.y < -0.5f;
                    p.Do(press ? "key Submit" : "wait 0");
                    if (press && game is MiniGameInvaders) p.Do("wait 0.3");
                }
                Assert.Null(MiniGameController.currentMiniGame);
                p.Do("wait 1");
                Assert.Equal(EPlayerStates.PS_Idle, Game.instance.player[0].currentStateEnum);
                Assert.True(Game.instance.player[0].maxMinigameScoreInScene > 0, game.GetType().Name + " scored nothing");
                Assert.True(side.IsComplete());
            }
            finally { side.DestroyController(); }
            p.Quit();
        }

        [Fact]
        public void ANewCardIsPickedThenPutInTheDeckInTheAlbum()
        {
            GamePlayer p = NewGame(0, true);
            p.Do("click DebugInfoManager/debugButton");
            for (int i = 0; i < 2; i++) { p.Do("gui XP!"); p.Do("wait 3"); }   // level 2: card 6 can be won
            p.Do("click Common/UIController/canvasPopups/popRival/content/buttonClose");
            p.Do("wait 1");
            p.Do("gui CARTA");   // a card won, as a published video wins one (CardsDAO.rewardNewCardIfAvailable)
            const string NewCard = Screens + "UINewCard(Clone)/", Album = Screens + "UIAlbum(Clone)/";
            p.Do("key L");   // the cards button shows the cards won first
            Assert.Contains(NewCard + "card0/desc [Text] \"action_card_6\"", p.Do("wait 1") + p.Do("show"));
            p.Do("click " + NewCard + "card0");
            p.Do("wait 2");
            Action_card_owned Card6() { var owned = new Action_card_owneds(); owned.FillData(o => o.Id_savegame == Engine.GetSavegame() && o.Id_card == 6); return owned.Count > 0 ? owned[0] : null; }
            Assert.Equal(0, Card6().Active);   // won, not in the deck yet

            p.Do("key L");
            string shown = p.Do("wait 3") + p.Do("show");
            Assert.Contains(Album + "cards_count [Text] \"5<size=28>/24</size>\"", shown);   // the five first cards are the deck
            Assert.Contains(Album + "bombillas_average [Text] \"3.6\"", shown);   // the deck's energy, 6 over 5 cards, for 3 clips
            Assert.Contains(Album + "sections/cardContainer(Clone)/cardReference(Clone)/desc [Text] \"action_card_6\"", shown);
            p.Do("click " + Album + "sections/cardContainer(Clone)[2]/cardReference(Clone)[1]");   // the MidVideo section's second card: 6
            shown = p.Do("wait 1") + p.Do("show");
            Assert.Contains(Album + "cards_count [Text] \"6<size=28>/24</size>\"", shown);
            Assert.Contains(Album + "bombillas_average [Text] \"3.5\"", shown);   // card 6's 1 in it
            Assert.Contains(Album + "sections/cardContainer(Clone)/CartasSeccion/Title [Text] \"num_cards_section <size=24>2</size>/8\"", shown);
            Assert.Equal(1, Card6().Active);
            p.Do("click " + Album + "buttonClose");
            p.Quit();
        }
    }
}
