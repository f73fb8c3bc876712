// Home: a bought item arrives as a parcel that the player opens; the door's house info moves the
// player to the next house (autosaved, entered through its intro), the last move ends the game's story; the HUD's expenses
// screen, two unpaid months end the game and its OK reloads the most recent save. House 0's story played from its
// first video to the fair booked on the phone (the rest of the story, to the door's move, is the README's play). And
// the paid channels' first commission accepted at the friend's popup, and their story's concert or restaurant seen ending.
using System.Linq;
using DAO;
using Host;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class HomeTests
    {
        const string Shop = "PC/monitorAnchor/MONITOR_0(Clone)/uiScaler/UIMonitorShop(Clone)";
        const string InfoHouse = "Common/UIController/screenscontainer/UIInfoHouse(Clone)";
        const string PopupOk = "Common/UIController/canvasPopups/popRival/content/buttonClose";

        /// <summary>A new game of the debug youtuber (a Gaming channel, or the one given) in house 0, the tutorial skipped (by a
        /// player who has finished it once).</summary>
        static GamePlayer DebugYoutuberInHouse0(string channel = "Gaming")
        {
            GamePlayer p = TestGame.NewYoutuberInHouse0(channel, "UPLAY", out _, "NORVELIANS", "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            return p;
        }

        /// <summary>The door's house info (after the story's popups of the house are read; what it shows), then its move
        /// button confirmed; returns what was printed.</summary>
        static string MoveFromTheDoor(GamePlayer p) =>
            HouseInfo(p) + p.Do("click " + InfoHouse + "/move_button") + p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");

        static string HouseInfo(GamePlayer p)
        {
            ReadPopups(p);
            p.Do("tap 1200 300");   // the player steps into the room, not to stand between the camera and the door
            p.Do("wait 3");
            return p.Do("tap FrontDoor") + p.Do("click Common/UISpawner/originalCircularPanel/5") + p.Do("wait 1") + p.Do("show");
        }

        /// <summary>House 0 to 1 as a player does: the story step that opens the move (as the debug panel's CASA++ completes
        /// it), the money it asks for ($$ twice: 225), then the door.</summary>
        static string MoveToHouse1(GamePlayer p)
        {
            Engine.Get().narrativa.CompletarPaso((int)NarrativaGaming.EPaso.Casa1_Cambiar);
            string log = p.Do("click DebugInfoManager/debugButton") + p.Do("gui $$") + p.Do("wait 3") + p.Do("gui $$") + p.Do("wait 3");
            log += p.Do("click DebugInfoManager/debugButton") + MoveFromTheDoor(p);
            return log + p.Do("wait 12");
        }

        /// <summary>The player reads the popups shown one after another (their OK button).</summary>
        static void ReadPopups(GamePlayer p)
        {
            for (int i = 0; i < 5; i++)
                if (UIController.instance.popRival.isVisible) p.Do("click " + PopupOk); else p.Do("wait 1");
        }

        const string Screens = "Common/UIController/screenscontainer/";
        const string Menu = "Common/UISpawner/originalCircularPanel/";
        const string Editor = "PC/monitorAnchor/MONITOR_0(Clone)/uiScaler/UICreateVideo(Clone)/";

        /// <summary>The clock runs (the debug panel's x100) until the condition holds; a popup that came is answered (a
        /// question declined, e.g. a friend's invitation out).</summary>
        static string RunUntil(GamePlayer p, System.Func<bool> done, int seconds)
        {
            string log = "";
            p.Do("click DebugInfoManager/debugButton");
            p.Do("gui x100");
            p.Do("click DebugInfoManager/debugButton");
            for (int i = 0; i < seconds && !done(); i++)
            {
                log += p.Do("wait 1");
                if (UIController.instance.popBi.isVisible && GamePlayer.FindByPath(PopupBi + "/buttonCancel") != null) p.Do("click " + PopupBi + "/buttonCancel");
                else if (GamePlayer.FindByPath(TutorialOk) != null) { p.Do("click " + TutorialOk); Needs(p); }
                else TestGame.AnswerPopup(p);
            }
            p.Do("click DebugInfoManager/debugButton");
            p.Do("gui RESET");
            p.Do("click DebugInfoManager/debugButton");
            Assert.True(done(), "not reached in " + seconds + " s");
            return log;
        }
        const string PopupBi = "Common/UIController/canvasPopups/popBi";
        const string TutorialOk = "Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept";

        /// <summary>The needs' tutorial steps, which hold the story's popups while they run: sleep in the bed, eat at the door.</summary>
        static void Needs(GamePlayer p)
        {
            TutorialManager.PostTutorial step = Engine.Get().tutorial.actualPostTutorialKey;
            if (step == TutorialManager.PostTutorial.Dormir) { TapFor(p, "Bed", 0, "OA_Rest"); p.Do("click " + Menu + "0"); p.Do("wait 12"); }
            if (step == TutorialManager.PostTutorial.ComerInicio) { TapFor(p, "FrontDoor", 4, "OA_Eat"); p.Do("click " + Menu + "4"); p.Do("wait 10"); }
        }

        /// <summary>Taps the object until its radial menu offers the item: out of view the camera pans toward it, and when
        /// something in front takes the tap the camera turns.</summary>
        static void TapFor(GamePlayer p, string obj, int item, string title = null)
        {
            System.Func<bool> offered = () => GamePlayer.FindByPath(Menu + item) != null
                && (title == null || GamePlayer.FindByPath(Menu + item + "/title").GetComponent<UnityEngine.UI.Text>().text == title);
            string last = "";
            for (int i = 0; i < 10 && !offered(); i++)
            {
                if (i > 0) p.Do("wait 2");
                last = p.Do("tap " + obj);
                if (offered()) break;
                p.Do("click " + Menu + "-1");   // another object's menu is closed before the fingers move the camera
                var far = System.Text.RegularExpressions.Regex.Match(last, @"out of the camera's view \(screen point \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
                var at = System.Text.RegularExpressions.Regex.Match(last, @"at \(([-\d.]+), ([-\d.]+)\)");
                if (far.Success)
                {
                    float x = float.Parse(far.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), y = float.Parse(far.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
                    p.Do("drag 960 540 " + (x < 100 ? 400 : x > 1820 ? -400 : 0) + " " + (y < 100 || far.Groups[3].Value.StartsWith("-") ? 300 : y > 980 ? -300 : 0));
                }
                // Something in front, or the HUD over the point: the camera turns, or brings the point to the middle.
                else if (i % 2 == 1 || !at.Success) p.Do("twist 360 960 900");
                else p.Do("drag 960 540 " + (int)((960 - float.Parse(at.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)) / 2) + " "
                    + (int)((540 - float.Parse(at.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture)) / 2));
            }
            Assert.True(offered(), obj + " offers no " + (title ?? item.ToString()) + " (" + last.Trim() + ")");
        }

        /// <summary>A gaming video from the PC (create_video_gaming) of the collection's first game: the recording setup,
        /// the card game (a card as each hand is dealt), the editor and the result, published.</summary>
        static void MakeVideo(GamePlayer p)
        {
            p.Do("tap 1200 300");
            p.Do("wait 3");
            TapFor(p, "PC", 2, "create_video_gaming");
            p.Do("click " + Menu + "2");
            p.Do("wait 4");
            p.Do("click " + Screens + "UIGameCollection(Clone)/contentBox/scrollParent/videoEntryPrefab(Clone)/botonCrear");
            p.Do("click " + Screens + "UIGameCollection(Clone)/optionsPanel/botonCrear");
            p.Do("wait 9");
            VideoTests.SetUpAndStart(p);
            for (int i = 0; i < 60 && GamePlayer.FindByPath(Editor + "clipsContainer/defaultClip(Clone)") == null; i++)
            {
                p.Do("wait 1");
                UnityEngine.GameObject card = GamePlayer.FindByPath(Screens + "UIVideoCardsGame(Clone)/cardContainer/Card 0");
                if (card != null && card.GetComponent<UnityEngine.UI.Button>().interactable) p.Do("click " + Screens + "UIVideoCardsGame(Clone)/cardContainer/Card 0");
            }
            p.Do("wait 2");
            while (GamePlayer.FindByPath(Editor + "clipsContainer/defaultClip(Clone)") != null) p.Do("drop " + Editor + "clipsContainer/defaultClip(Clone) > " + Editor + "timeline");
            p.Do("click " + Editor + "publishButton");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            p.Do("wait 12");
            Assert.Contains(Screens + "UIResultadoVideo(Clone)/goButtonPublish [Button]", p.Do("show"));
            p.Do("click " + Screens + "UIResultadoVideo(Clone)/goButtonPublish");
            p.Do("wait 2");
        }

        /// <summary>The story's friend, come in by the door, is talked to (their OA_Talk); returns what was printed, the
        /// popups they bring answered.</summary>
        static string TalkToTheStorysFriend(GamePlayer p)
        {
            p.Do("wait 5");
            // A player asleep in the needs' step turns no camera: the step ends first.
            for (int i = 0; i < 60 && (Game.instance.player[0].currentStateEnum == EPlayerStates.PS_BedUse || Engine.Get().tutorial.istutorialActive); i++) p.Do("wait 1");
            TapFor(p, "Youtuber_" + Narrativa.GetYoutuberController().name + "/root_smr/root/spine", 111007, "OA_Talk");
            string log = p.Do("click " + Menu + "111007") + p.Do("wait 5");
            for (int i = 0; i < 8; i++)
            {
                log += p.Do("show");
                if (GamePlayer.FindByPath(TutorialOk) != null) { p.Do("click " + TutorialOk); Needs(p); }
                log += TestGame.AnswerPopup(p) + p.Do("wait 1");
            }
            return log;
        }

        [Fact]
        public void HouseZerosStoryFromTheFirstVideoBringsTheFriendsCommissionWhoseEndBooksTheFairOnThePhone()
        {
            GamePlayer p = DebugYoutuberInHouse0();
            Narrativa story = Engine.Get().narrativa;
            MakeVideo(p);
            // The first video's subscribers (13-23) pass the first commission's 10: the friend comes in with it.
            RunUntil(p, () => story.IsPasoStarted((int)NarrativaGaming.EPaso.Casa1_Encargo), 60);
            string log = TalkToTheStorysFriend(p);
            Assert.Contains("textDes [Text] \"narrativa_encargo_1_1\"", log);
            Assert.True(story.IsPasoCompleted((int)NarrativaGaming.EPaso.Casa1_Encargo));
            Assert.Contains("StoryBox0/descriptionText [Text] \"history_game_coming_title: video_type_gameplay\"", p.Do("show"));

            // The commissioned game comes by post; its video ends the commission and the friend comes again.
            RunUntil(p, () => Engine.Get().deliverySystem.isShowing, 30);
            TapFor(p, "Parcel/anim_box/box", 0, "OA_BoxOpen");
            p.Do("click " + Menu + "0");
            p.Do("wait 5");
            MakeVideo(p);
            RunUntil(p, () => story.IsPasoStarted((int)NarrativaGaming.EPaso.Casa1_EncargoFin), 30);
            log = TalkToTheStorysFriend(p);
            Assert.Contains("textDes [Text] \"narrativa_encargo_2\"", log);   // the fair, on the last day of the month
            DAO.Event fair = EventDAO.GetAllEventsByType((int)EventDAO.EType.Feria1).Single();
            Assert.Equal(6L, fair.Id_event);
            Assert.Equal(30f, fair.Day);

            // The events tutorial: the phone's agenda, the fair's entry, its ticket bought ($100), the phone closed.
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("key M");
            p.Do("wait 1");
            p.Do("click " + Screens + "UIMobile(Clone)/agendaButton");
            p.Do("wait 1");
            string agenda = p.Do("show");
            int row = System.Array.IndexOf(System.Text.RegularExpressions.Regex.Matches(agenda, "UIMobileAgendaBoxList\\(Clone\\)/message \\[Text\\] \"([^\"]*)\"")
                .Select(m => m.Groups[1].Value).ToArray(), "event_fair_1");
            Assert.True(row >= 0, "no fair in the agenda");
            p.Do("click " + Screens + "UIMobile(Clone)/agendaScreen/agendaListBox/agendaContainer/UIMobileAgendaBoxList(Clone)" + (row > 0 ? "[" + row + "]" : "") + "/detailButton");
            p.Do("wait 1");
            float money = Engine.Get().Money;
            log = p.Do("click " + Screens + "UIMobile(Clone)/agendaScreen/agendaInfoBox/buyButton") + p.Do("wait 1") + p.Do("show");
            Assert.Contains("agendaInfoBox/second_line_message [Text] \"_assist_event\"", log);
            Assert.Equal(1L, EventDAO.GetAllEventsByType((int)EventDAO.EType.Feria1).Single().Payed);
            Assert.Equal(money - 100f, Engine.Get().Money);
            for (int i = 0; i < 3; i++) p.Do("click " + Screens + "UIMobile(Clone)/buttonBack");
            Assert.Contains("popupText [Text] \"tutorial_events_conversation_2\"", p.Do("wait 1") + p.Do("show"));
            p.Quit();
        }

        /// <summary>A paid channel (bought for the test, unpaid again after): the debug panel's SUBS+ passes the first
        /// commission's 10 subscribers, the friend comes and their popup's OK accepts the channel's own commission; left to
        /// expire, it brings the friend back, who books the story's concert (restaurant) under the id the story looks for;
        /// the events tutorial done on the phone, that event's day goes by and the story's end step for it starts.</summary>
        [Theory]
        [InlineData("Music")]
        [InlineData("Cocina")]
        public void APaidChannelsFirstCommissionIsAcceptedAndTheStorysConcertOrRestaurantEndsItsStep(string channel)
        {
            bool music = channel == "Music";
            string product = music ? Purchaser.kProductIDNonConsumableMusic : Purchaser.kProductIDNonConsumableCooking;
            UnityEngine.Purchasing.FakeStore.MarkBought(product);
            try
            {
                GamePlayer p = DebugYoutuberInHouse0(channel);
                Narrativa story = Engine.Get().narrativa;
                int commission = (int)NarrativaMusic.EPaso.Casa1_Encargo, end = (int)NarrativaMusic.EPaso.Casa1_ConciertoFin;   // the cooking story's are the same
                p.Do("click DebugInfoManager/debugButton");
                p.Do("gui SUBS+");
                p.Do("click DebugInfoManager/debugButton");
                RunUntil(p, () => story.IsPasoStarted(commission), 60);
                string log = TalkToTheStorysFriend(p);
                Assert.Contains(music ? "textDes [Text] \"narrativa_encargo_music_1_1\"" : "textDes [Text] \"narrativa_encargo_chef_1\"", log);
                Assert.DoesNotContain("Exception", log);
                Assert.True(story.IsPasoCompleted(commission));
                Assert.IsType(music ? typeof(StoryMakeVideoMusic) : typeof(StoryMakeVideoCocina), Assert.Single(Engine.Get().storyFactory.activeStories));

                RunUntil(p, () => story.IsPasoStarted((int)NarrativaMusic.EPaso.Casa1_EncargoFin), 200);   // the commission expired
                TalkToTheStorysFriend(p);
                DAO.Event booked = EventDAO.GetAllEventsByType((int)(music ? EventDAO.EType.Concierto1 : EventDAO.EType.Restaurante1)).Single();
                Assert.Equal((music ? DAOExcel.Game_balance_narrativa.Casa1_ConciertoId : DAOExcel.Game_balance_narrativa.Casa1_RestauranteId).Value, booked.Id_event);
                p.Do("key M");
                p.Do("wait 1");
                p.Do("click " + Screens + "UIMobile(Clone)/agendaButton");
                p.Do("wait 1");
                p.Do("click " + Screens + "UIMobile(Clone)/agendaScreen/agendaListBox/agendaContainer/UIMobileAgendaBoxList(Clone)/detailButton");
                for (int i = 0; i < 3; i++) p.Do("click " + Screens + "UIMobile(Clone)/buttonBack");
                RunUntil(p, () => story.IsPasoStarted(end), 400);
                Assert.True(booked.Day < Engine.Get().current_day);
                p.Quit();
            }
            finally
            {
                ((System.Collections.Generic.Dictionary<string, string>)typeof(UnityEngine.Purchasing.FakeStore)
                    .GetField("bought", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Remove(product);
                Engine.MusicChannelPurchased = Engine.CookingChannelPurchased = false;
            }
        }

        [Fact]
        public void AnItemBoughtInTheShopArrivesAsAParcelThatThePlayerOpens()
        {
            GamePlayer p = DebugYoutuberInHouse0();
            p.Do("tap PC");
            p.Do("click Common/UISpawner/originalCircularPanel/123");
            p.Do("wait 8");
            p.Do("click " + Shop + "/uiMain/stores/Technology/icon");
            p.Do("wait 2");
            string log = p.Do("click " + Shop + "/UINewejj(Clone)/trNewejjContent/originalItemBox(Clone)[5]/button") + p.Do("click " + Shop + "/buttonClose");
            Assert.Equal(StoreDAO.PuchaseState.Delivering, (StoreDAO.PuchaseState)TechnologyDAO.GetTechOwned(3).Purchasestate);
            UnityEngine.Transform box = Game.instance.box.transform.Find("anim_box");
            Assert.Equal(UnityEngine.Vector3.zero, box.localScale);   // hidden (scaled to nothing, so not tappable) until it comes
            log += p.Do("wait 170");
            Assert.True(Engine.Get().deliverySystem.isShowing, "no parcel came");
            Assert.Equal(UnityEngine.Vector3.one, box.localScale);
            Assert.Equal(StoreDAO.PuchaseState.Delivered, (StoreDAO.PuchaseState)TechnologyDAO.GetTechOwned(3).Purchasestate);
            p.Do("tap Parcel/anim_box/box");
            Assert.Contains("originalCircularPanel/0/title [Text] \"OA_BoxOpen\"", p.Do("show"));
            log += p.Do("click Common/UISpawner/originalCircularPanel/0") + p.Do("wait 4");
            Assert.DoesNotContain("Exception", log);
            Assert.Equal(StoreDAO.PuchaseState.Purchased, (StoreDAO.PuchaseState)TechnologyDAO.GetTechOwned(3).Purchasestate);
            Assert.False(Engine.Get().deliverySystem.isShowing);
            Assert.Equal(UnityEngine.Vector3.zero, box.localScale);
            // The monitor stands on the PC in the old one's place, and the PC still opens its menu (the player steps aside first).
            Assert.NotNull(UnityEngine.GameObject.Find("PC/monitorAnchor/MONITOR_1(Clone)"));
            Assert.Contains("originalCircularPanel/123/title [Text] \"OA_Shop\"", p.Do("wait 1") + p.Do("tap 1200 300") + p.Do("wait 3") + p.Do("tap PC") + p.Do("show"));
            p.Quit();
        }

        [Fact]
        public void TheDoorsHouseInfoMovesThePlayerToTheNextHouseAutosavedAndEnteredThroughItsIntro()
        {
            GamePlayer p = DebugYoutuberInHouse0();
            string log = MoveToHouse1(p);
            Assert.Contains(InfoHouse + "/right_house/titleCasa_der [Text] \"_title_casa_1\"", log);
            Assert.Contains(InfoHouse + "/right_house/precioAlq_der [Text] \"$80\"", log);
            Assert.Contains("AutoSave Game Ok", log);
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house1", log);
            Assert.DoesNotContain("Exception", log);
            Assert.Equal(Loader.Escenario.Casa2, Loader.ActualScene);
            Assert.Equal(225f - 160f, Engine.Get().Money);
            Assert.Contains("_auto_", string.Join(" ", SaveGameDataManager.Instance.GetSlots()));
            // The intro has played: it gave the main camera back and is gone.
            Assert.False(UIInfoHouse.changeHouse);
            Assert.True(Game.instance.cameras.mainCamera.enabled);
            Assert.Null(UnityEngine.Object.FindObjectOfType<IntroStartHouseController>());
            p.Quit();
        }

        [Fact]
        public void TheLastMovePlaysTheEndingIntoTheLastHouseWhoseInfoOffersNoNextAndTheCreditsLeadBackThere()
        {
            GamePlayer p = DebugYoutuberInHouse0();
            p.Do("click DebugInfoManager/debugButton");
            for (int house = 1; house <= 4; house++)
                Assert.Contains("loadOperation finished Descarga: habitacio_marc_house" + house, p.Do("gui CASA++") + p.Do("wait 10"));
            p.Do("click DebugInfoManager/debugButton");
            Engine.Get().narrativa.CompletarPaso((int)NarrativaGaming.EPaso.Casa5_NumeroUno);
            Engine.Get().AddMoney(HouseData.moneyReq[5]);
            string log = MoveFromTheDoor(p) + p.Do("wait 12");
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house5", log);
            Assert.Equal(5, Engine.Get().current_house);
            string shown = HouseInfo(p);
            Assert.Contains(InfoHouse + "/left_house/titleCasa_izq [Text] \"_title_casa_5\"", shown);
            Assert.DoesNotContain("right_house", shown);
            Assert.Contains(InfoHouse + "/move_button [Button] (not interactable)", shown);

            // The credits scene, loaded as the debug menu's house step does in the last house: three skips go back to it.
            Game.instance.loading = true;
            Game.currentEngine = Engine.Get();
            log = p.Do("call Loader.LoadScene \"Final Cinematic\"") + p.Do("wait 4");
            Assert.Contains("_locales_credits", log + p.Do("show"));
            for (int i = 0; i < 3; i++) log += p.Do("key Escape");
            log += p.Do("wait 10");
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house5", log);
            p.Quit();
        }

        [Fact]
        public void TheExpensesScreenShowsTheRentAndTwoUnpaidMonthsEndTheGameBackToTheLastSave()
        {
            GamePlayer p = DebugYoutuberInHouse0();
            MoveToHouse1(p);
            ReadPopups(p);
            p.Do("click Common/UIController/canvasHUD/UIGame/barMoney");
            string shown = p.Do("wait 1") + p.Do("show");
            Assert.Contains("UIInfoGastos(Clone)/housePrice [Text] \"$80\"", shown);
            Assert.Contains("UIInfoGastos(Clone)/totalExpenses [Text] \"$80\"", shown);
            Assert.Contains("UIInfoGastos(Clone)/colab0/unavailablePanel/unlock_text", shown);
            p.Do("click Common/UIController/screenscontainer/UIInfoGastos(Clone)/buttonClose");

            Engine.Get().SpendWithoutCheck(Engine.Get().Money);
            p.Do("click DebugInfoManager/debugButton");
            p.Do("gui x100");
            p.Do("click DebugInfoManager/debugButton");
            // The first unpaid month warns (a popup queued behind the new house's tutorial), the second ends the game.
            bool warned = false;
            for (int i = 0; i < 40 && Engine.Get().savegameData.Unpayed < 2; i++)
            {
                p.Do("wait 20");
                warned |= Engine.Get().savegameData.Unpayed == 1;
            }
            Assert.True(warned);
            Assert.Equal(2, Engine.Get().savegameData.Unpayed);
            Assert.True(Engine.Get().game_paused);
            Assert.Contains("textTitle [Text] \"title_game_over_final\"", p.Do("wait 1") + p.Do("show"));

            string log = p.Do("click " + PopupOk) + p.Do("wait 12");
            Assert.Contains("loadOperation finished Descarga: checkpoint_loader", log);
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house1", log);   // the move's autosave
            Assert.Equal(0, Engine.Get().savegameData.Unpayed);
            Assert.Equal(225f - 160f, Engine.Get().Money);
            Assert.True(Engine.Get().current_day < 1f);
            p.Quit();
        }
    }
}
