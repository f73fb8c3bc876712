// An event from the agenda (dress at the closet, out through the door, talk at the disco, the
// completion screen, home again); the mum's visit and a mini-story answered; the rules and data those chains rest on.
// An interview recorded at an event's photocall; an outside video offered, accepted and paid.
// A party at home from the agenda (paid, a friend invited): dressed at the closet, the guests come in and leave at its end.
// The cinema full but for the player's seat; the stories that book an event (a public concert, a guest chef's challenge).
using System.Linq;
using DAO;
using Host;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class EventTests
    {
        /// <summary>A new game in house 0 (gaming, unless another channel is given) whose player finished the tutorial once and
        /// skips it (events, visitors and mini-stories wait for the tutorial's end).</summary>
        static GamePlayer NewGameWithoutTutorial(string name, string channel = "Gaming", string typedChannelName = null)
        {
            GamePlayer p = TestGame.NewYoutuberInHouse0(channel, name, out _, typedChannelName, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            Assert.False(Engine.Get().tutorial.istutorialActive);
            return p;
        }

        const string Popups = "Common/UIController/canvasPopups/";
        const string Menu = "Common/UISpawner/originalCircularPanel/";

        /// <summary>A new game of the debug youtuber (UPLAY, NORVELIANS: the debug panel) without the tutorial, the panel shown.</summary>
        static GamePlayer DebugGameWithoutTutorial()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("UPLAY", out _, "NORVELIANS", "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            p.Do("click DebugInfoManager/debugButton");
            return p;
        }

        [Fact]
        public void AnInterviewIsRecordedWithAGuestAtThePhotocallFromLevel14()
        {
            GamePlayer p = DebugGameWithoutTutorial();
            // Level 14 (the interview's) is past house 0's last level (8): the debug panel's XP!, the next house, XP! again.
            for (int i = 0; i < 20 && Engine.Get().youtuber.mainLevel < 14; i++)
            {
                if (Engine.Get().current_house == 0 && Engine.Get().youtuber.mainLevel >= 8)
                    foreach (string line in new[] { "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "gui CASA++", "wait 10" }) p.Do(line);
                foreach (string line in new[] { "gui XP!", "wait 5" }) p.Do(line);
                for (int j = 0; j < 3; j++) { TestGame.AnswerPopup(p); p.Do("wait 1"); }
            }
            foreach (string line in new[] { "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "gui CINE", "wait 3", "click DebugInfoManager/debugButton", "wait 10",
                "click Common/UIController/screenscontainer/UICloset(Clone)/buttonParty", "wait 25" })
                p.Do(line);
            Assert.Equal(Loader.Escenario.Photocall_Cine, Loader.ActualScene);

            // A guest's menu offers the interview (a guest in front may take the tap: closed, the camera turned).
            PlayerStateManager guest = Game.instance.friends.First(f => f.gameObject.activeSelf);
            string offered = "";
            for (int i = 0; i < 6 && !offered.Contains(Menu + "995/title"); i++)
            {
                if (offered != "") { p.Do("click " + Menu + "-1"); p.Do("twist 360 960 900"); }
                offered = p.Do("tap " + GamePlayer.PathOf(guest.GetComponentInChildren<TPlayer>().gameObject)) + p.Do("show");
            }
            Assert.Contains(Menu + "995/title [Text] \"_record_interview\"", offered);
            p.Do("click " + Menu + "995");
            VideoMaker video = Engine.Get().pendingWorkingVideoMaker;
            Assert.Equal(VideoMaker.VideoType.Interview, video.videoType);
            Assert.Equal(guest.youtuberID, video.data.Id_interviewed);

            // Recorded there, a card a clip (more than 7 at this level), each card's skill shown on the steps panel; edited at home.
            string log = "";
            for (int i = 0; i < 300 && !(UIController.instance.popBi.isVisible && video.clips.Count == video.GetMaxClips()); i++)
            {
                if (UIController.instance.popBi.isVisible) log += TestGame.AnswerPopup(p);   // another popup that came meanwhile
                log += p.Do("wait 1");
                UnityEngine.GameObject card = GamePlayer.FindByPath("Common/UIController/screenscontainer/UIVideoCardsGame(Clone)/cardContainer/Card 0");
                if (card != null && card.GetComponent<UnityEngine.UI.Button>().interactable) log += p.Do("click " + GamePlayer.PathOf(card));
            }
            Assert.DoesNotContain("Exception", log);
            Assert.Equal(video.GetMaxClips(), video.clips.Count);
            Assert.True(video.clips.Count > ClipMaker.MAX_CLIPS_IN_VIDEO);
            Assert.Contains("popBi/textDes [Text] \"_video_already_recorded_edit_at_home\"", p.Do("show"));
            p.Quit();
        }

        [Fact]
        public void AnOutsideVideoIsOfferedAcceptedFromItsBriefAndPaidOnTheWayBackIn()
        {
            GamePlayer p = DebugGameWithoutTutorial();
            // The next house opens the orders (its story step); level 3's talent point buys the chapters (Capitulos).
            foreach (string line in new[] { "gui CASA++", "wait 10", "gui XP!", "wait 5", "gui XP!", "wait 5", "gui XP!", "wait 5", "click DebugInfoManager/debugButton" })
                p.Do(line);
            // The story's words on the level and the talent, then the house's first tutorial (the fridge).
            for (int i = 0; i < 3; i++) { TestGame.AnswerPopup(p); p.Do("wait 1"); }
            foreach (string line in new[] { "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "wait 1", "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "wait 1", "tap Fridge", "click " + Menu + "0", "wait 6",
                "click Common/UIController/screenscontainer/UIFood(Clone)/trContent/origianlBoxItem(Clone)[1]/btn", "wait 3", "tap Fridge", "click " + Menu + "1", "wait 8",
                "click PC/monitorAnchor/MONITOR_0(Clone)/uiScaler/UIMonitorShop(Clone)/buttonClose", "wait 2", "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "wait 2" })
                p.Do(line);
            for (int i = 0; i < 3; i++) { TestGame.AnswerPopup(p); p.Do("wait 1"); }
            const string Talents = "Common/UIController/screenscontainer/UITalents(Clone)/";
            foreach (string line in new[] { "key T", "wait 1", "click " + Talents + "tabs/pasivesButton", "click " + Talents + "pasivesGaming/Capitulos" }) p.Do(line);
            Assert.True(Engine.Get().talentController.talentTree.GetUnlockedValue(TalentTree.TalentType.Capitulos));
            p.Do("click " + Talents + "buttonClose");

            // Days after the player first comes back in (from a job), a later coming in offers the story; other popups declined.
            foreach (string line in new[] { "wait 1", "tap FrontDoor", "click " + Menu + "1", "wait 3",
                "click Common/UIController/screenscontainer/UIWork(Clone)/workContainer/workboxPrefab(Clone)[2]/buttonAccept", "wait 40" })
                p.Do(line);
            var popup = (UIGenericPopupBi)UIController.instance.popBi;
            Engine.Get().SetSpeedFactor(100f);
            for (int i = 0; i < 60 && popup.textTitle.text != "story_make_videogame_outside_title"; i++)
            {
                if (UIController.instance.popBi.isVisible) p.Do("click " + Popups + "popBi/buttonCancel");
                else TestGame.AnswerPopup(p);
                p.Do("wait 5");
            }
            Engine.Get().SetSpeedFactor(1f);
            Assert.Equal("story_make_videogame_outside_title", popup.textTitle.text);
            // Its brief offers it; accepted, the player goes out by the door to record it, the hours pass fast (UITime), and
            // coming back in pays the order's money (and the subscribers of the gap to the partner's channel).
            p.Do("click " + Popups + "popBi/buttonOk");
            float money = Engine.Get().Money;
            p.Do("click Common/UIController/screenscontainer/UIInfoMission(Clone)/boxAccept");
            StoryMakeVideoOutside story = Engine.Get().storyFactory.activeStories.OfType<StoryMakeVideoOutside>().Single();
            Assert.NotEqual(Engine.Get().youtuber.GetID(), story.data.Id_youtuber);
            Assert.Contains("Exit door UPLAY VideoOutside", p.Do("wait 25"));
            Assert.True(story.IsSuccess);
            Assert.Contains("popBi/textDes [Text] \"story_make_videogame_outside_complete\"", p.Do("show"));
            Assert.True(Engine.Get().Money > money);
            p.Quit();
        }

        [Fact]
        public void AnEventFromTheAgendaIsDressedForGoneToActedAtAndEndsBackHome()
        {
            GamePlayer p = NewGameWithoutTutorial("Party Goer");
            // A friend's invitation accepted (StoryEventCinemaParty.AcceptStory): the disco now, with friend 9, in the agenda.
            float day = Engine.Get().current_day;
            DAO.Event disco = Engine.Get().storyFactory.CreateReferenceEvent(EventDAO.EType.Disco, day, "9_X_X", 0, false);
            Engine.Get().agendaDAO.InsertNewRow(disco.Day, (int)day, "disco", YoutubersEnums.AgendaDAORowType.evento, disco.Id.ToString());
            Assert.Equal(disco.Id.ToString(), Engine.Get().agendaDAO.GetNext().Extra_data);

            // Due, it sends the player to the closet to dress, then out through the door to the disco.
            Assert.Contains("**** InitParty", p.Do("wait 20"));
            Assert.IsType<UIClosetScreen>(UIController.instance.activePopup);
            Assert.Contains("loadOperation finished Descarga: discoteca", p.Do("click Common/UIController/screenscontainer/UICloset(Clone)/buttonParty") + p.Do("wait 15"));
            Assert.IsType<Discoteca>(Game.instance.place);
            Assert.Contains(Game.instance.friends, f => f.youtuberID == 9);

            // The player taps a guest and talks about the first subject of its menu; the guest comments and becomes known.
            PlayerStateManager guest = Game.instance.friends.First(f => f.gameObject.activeSelf && f.youtuberID > 9);
            Assert.Contains("originalCircularPanel/24000/title [Text] \"_talk_about_",
                p.Do("tap " + GamePlayer.PathOf(guest.GetComponentInChildren<TPlayer>().gameObject)) + p.Do("show"));
            p.Do("click Common/UISpawner/originalCircularPanel/24000");
            p.Do("wait 20");
            Assert.Contains(Engine.Get().eventController.GetComments(), c => c.youtuber_id == guest.youtuberID);

            // The party's time runs out: the event-finished popup, then the completion screen, then home.
            string log = "";
            for (int i = 0; i < 20 && !UIController.instance.popBi.isVisible; i++) log += p.Do("wait 10");
            Assert.Contains("End party!", log);
            Assert.Contains("popBi/textTitle [Text] \"_event_finished_homo_title\"", p.Do("show"));
            p.Do("click " + Popups + "popBi/buttonOk");
            string shown = p.Do("wait 2") + p.Do("show");
            Assert.Contains("UICompleteEvent(Clone)/labelNameEvent [Text] \"" + disco.Name + "\"", shown);
            Assert.Contains("UICompleteEvent(Clone)/BoxComments/trContent/prefabComment(Clone)/user [Text] \"" + guest.youtuber.name + "\"", shown);
            Assert.Contains("UICompleteEvent(Clone)/friendBox0/labelName [Text]", shown);
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house0", p.Do("wait 15"));
            Assert.Equal(1, EventDAO.GetEvent(disco.Id).Assisted);
            Assert.Null(Engine.Get().youtuber.GetFutureParty());

            // After a first disco the days' schedules (Events.CheckNewEventTypes, daily) plan discos too, in the agenda.
            Assert.True(Engine.Get().progress.CheckProgressElement(ProgressController.ProgressElement.Disco));
            // (The home party, regenerating too, may be drawn first: the schedules run until a disco is among the incoming events.)
            DAO.Event next = null;
            for (int d = 0; d < 20 && next == null; d++)
            {
                Engine.Get().events.CheckNewEventTypes();
                next = EventDAO.GetAllIncomingEvents().Find(e => Type(e) == EventDAO.EType.Disco);
            }
            Assert.NotNull(next);
            Assert.NotNull(Engine.Get().events.GetEvent((int)next.Id));
            Assert.Contains(Engine.Get().agendaDAO.agendasDAO, a => a.Extra_data == next.Id.ToString());
            // An unpaid disco the schedules booked for tomorrow gives no notice, and the row after it (a home party) still gives its own.
            DAO.Event unpaid = Engine.Get().events.createEventInBD(EventDAO.GetEventData(1), Engine.Get().current_day + 1f);
            DAO.Event party = Engine.Get().events.createEventInBD(EventDAO.GetEventData(10), Engine.Get().current_day + 1.5f);
            Assert.Equal(0L, unpaid.Payed);
            p.Do("wait 30");
            Assert.DoesNotContain(Engine.Get().agendaDAO.agendasDAO, a => a.Extra_data == unpaid.Id.ToString() || a.Extra_data == party.Id.ToString());
            p.Quit();
        }

        [Fact]
        public void APartyAtHomeFromTheAgendaBringsTheInvitedFriendInAndSendsTheGuestsAwayAtItsEnd()
        {
            GamePlayer p = NewGameWithoutTutorial("Party Host");
            // The home party's regenerating row (10), booked by the days' schedules' own call, an hour and some ahead.
            DAO.Event party = Engine.Get().events.createEventInBD(EventDAO.GetEventData(10), Engine.Get().current_day + 0.05f);
            Assert.Equal(EventDAO.EType.FiestaCasa, Type(party));
            // On the phone's agenda (its first row) it is paid and a friend is put in its first slot; the phone closed.
            const string Phone = "Common/UIController/screenscontainer/UIMobile(Clone)/";
            foreach (string line in new[] { "key M", "wait 1", "click " + Phone + "agendaButton", "wait 1",
                "click " + Phone + "agendaScreen/agendaListBox/agendaContainer/UIMobileAgendaBoxList(Clone)/detailButton", "wait 1",
                "click " + Phone + "agendaScreen/agendaInfoBox/buyButton", "wait 1", "click " + Phone + "agendaScreen/agendaInfoBox/friend1Button", "wait 2",
                "click " + Phone + "eventFriendsScreen/friendsParent/UIMobileFriendBox(Clone)/inviteButton", "wait 1",
                "click " + Phone + "buttonBack", "click " + Phone + "buttonBack", "click " + Phone + "buttonBack" })
                p.Do(line);
            party = EventDAO.GetEvent(party.Id);
            Assert.Equal(1L, party.Payed);
            long friend = long.Parse(party.Friends_ids.Split('_')[0]);

            // Due, it sends the player to the closet to dress; dressed, the party is set up and the invited friend comes in.
            string log = "";
            for (int i = 0; i < 60 && !(UIController.instance.activePopup is UIClosetScreen); i++) log += p.Do("wait 1");
            Assert.Contains("**** InitParty", log);
            p.Do("click Common/UIController/screenscontainer/UICloset(Clone)/buttonParty");
            p.Do("wait 15");
            Assert.True(Game.instance.isParty);
            PlayerStateManager guest = Game.instance.friends.Single(f => f.youtuberID == friend);
            Assert.NotNull(guest.GetComponent<AI_Party>());

            // The party's four hours run out: the guests are sent away and leave by the door.
            log = "";
            for (int i = 0; i < 30 && Game.instance.isParty; i++) log += p.Do("wait 10");
            Assert.Contains("End party!", log);
            for (int i = 0; i < 30 && guest != null; i++) log += p.Do("wait 1");
            Assert.True(guest == null, "the guest did not leave");
            // Attended, it is over: no second setup, and the player is not sent to the closet again.
            log += p.Do("wait 20");
            Assert.DoesNotContain("Exception", log);
            Assert.Equal(1, EventDAO.GetEvent(party.Id).Assisted);
            Assert.False(Game.instance.isParty);
            Assert.Empty(Game.instance.friends);
            Assert.False(UIController.instance.activePopup is UIClosetScreen);
            p.Quit();
        }

        /// <summary>Answers the shown mini-story with the button labelled with that key (the two buttons swap at random).</summary>
        static void Answer(GamePlayer p, string key)
        {
            var popup = UIController.instance.popMiniHistorias;
            p.Do("click " + Popups + "popMiniHistorias/panelQuestion/" + (popup.textOK.text == key ? "buttonOK" : "buttonNO"));
        }

        [Fact]
        public void TheMumComesScoldsAndLeavesAndAMiniStoryIsAnsweredWithItsResult()
        {
            GamePlayer p = NewGameWithoutTutorial("Visited Tester");
            // The first weekly expenses (WeeklyExpenses.Update in house 0) bring the mum to check the week's study hours (none).
            Assert.True(Engine.Get().unexpectedIntruders.MakeMomAppearence(AI_Mom.WhatToDo.MONITORING));
            bool scolded = false;
            for (int i = 0; i < 30 && (i < 2 || Game.instance.momReference != null); i++)
            {
                p.Do("wait 1");
                scolded |= Game.instance.momReference != null && Game.instance.player[0].currentStateEnum == EPlayerStates.PS_Bronca;
                if (UIController.instance.popBi.isVisible) p.Do("click " + Popups + "popBi/buttonOk");
            }
            Assert.True(scolded, "the mum did not scold");
            Assert.Null(Game.instance.momReference);
            Assert.False(Engine.Get().unexpectedIntruders.IsThereIntruder());

            // The periodic mini-story (MiniHistorias.Update, every five days): offered, answered yes, its result applied.
            float money = Engine.Get().Money;
            Engine.Get().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.Periodico);
            Assert.Contains("popMiniHistorias/panelQuestion/pregunta [Text] \"mh_1_title\"", p.Do("wait 3") + p.Do("show"));
            Answer(p, "mh_1_yes");
            string shown = p.Do("wait 1") + p.Do("show");
            Assert.Contains("popMiniHistorias/panelAnswer/respuesta [Text] \"mh_1_yes_r\"", shown);
            Assert.Contains("popMiniHistorias/cambio0 [Text] \"$10\"", shown);
            Assert.Equal(money + 10, Engine.Get().Money);
            p.Do("click " + Popups + "popMiniHistorias/panelAnswer/buttonExit");
            Assert.DoesNotContain("popMiniHistorias", p.Do("wait 2") + p.Do("show"));
            p.Quit();
        }

        [Fact]
        public void AFollowUpMiniStoryComesOnlyAfterItsParentsAnswer()
        {
            GamePlayer p = NewGameWithoutTutorial("Story Tester");
            Engine.Get().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.Periodico);
            p.Do("wait 3");
            Answer(p, "mh_1_no");
            p.Do("click " + Popups + "popMiniHistorias/panelAnswer/buttonExit");
            p.Do("wait 2");
            // Story 1 was the last shown (repeatable, not twice in a row) and story 2 follows a yes only: none is offered.
            Engine.Get().miniHistorias.CheckKeyPoint(MiniHistorias.KeyPoint.Periodico);
            Assert.DoesNotContain("popMiniHistorias", p.Do("wait 3") + p.Do("show"));
            var responses = new Mini_historia_responses();
            responses.FillData(r => r.Id_minihistoria == 1);
            Assert.Equal(-1, responses.Single().Response);
            p.Quit();
        }

        [Fact]
        public void EachEventTheCodeCreatesFindsItsData()
        {
            GamePlayer p = NewGameWithoutTutorial("Data Tester");
            float day = Engine.Get().current_day + 3;
            Assert.Equal(EventDAO.EType.Disco, Type(EventDAO.CreateDisco(day)));
            Assert.Equal(EventDAO.EType.Cine, Type(EventDAO.CreateCinema(day)));
            Assert.Equal(EventDAO.EType.Presentacion, Type(EventDAO.CreatePresentation(20, day, 0)));
            Assert.Equal(EventDAO.EType.Yate, Type(Engine.Get().events.CreateBarcoEvent(9)));
            Assert.Equal(EventDAO.EType.Boda, Type(EventDAO.AddWeddingEvent(9)));
            Assert.Equal(EventDAO.EType.Premio, (EventDAO.EType)EventDAO.GetEventData(25).Type);   // SubscriberTrophies' award
            // The fairs, from a day's schedule once the story opens them: each fair's row is dated on its fixed day.
            foreach (int fair in new[] { 6, 7, 8 })
                Assert.True(EventDAO.GetEventData(fair).Fixed_day > 0 && EventDAO.GetEventData(fair).Type == (int)EventDAO.EType.Feria1 + fair - 6);
            p.Quit();
        }

        [Fact]
        public void AFullCinemaStillStartsTheFilmAndAGuestRefusedATakenSeatLeavesItTaken()
        {
            GamePlayer p = DebugGameWithoutTutorial();
            foreach (string line in new[] { "gui CINE", "wait 3", "click DebugInfoManager/debugButton", "wait 10",
                "click Common/UIController/screenscontainer/UICloset(Clone)/buttonParty", "wait 25", "tap Exit", "click " + Menu + "0", "wait 15" })
                p.Do(line);
            Assert.Equal(Loader.Escenario.cine, Loader.ActualScene);
            // Every seat but Seat20 taken (a full house): the friend who came along finds none, and the film starts all the same.
            TMovieSeat seat = GamePlayer.FindByPath("Seat20").GetComponent<TMovieSeat>();
            foreach (TMovieSeat s in Game.instance.tObjects.OfType<TMovieSeat>().Where(s => s != seat))
            {
                s.isBeingUsed = true;
                s.GetComponent<UnityEngine.Collider>().enabled = false;   // as the cinema leaves a taken seat's
            }
            foreach (string line in new[] { "tap Seat20", "click " + Menu + "0", "wait 20" }) p.Do(line);
            Assert.Equal(EPlayerStates.PS_Butaca, Game.instance.player[0].currentStateEnum);
            Assert.True(Game.instance.isPartyOutside, "the film did not start");
            // The friend sent to the player's seat, as the cinema sends a guest to one, is refused: the seat stays taken.
            PlayerStateManager friend = Game.instance.friends.Single(f => f.youtuberID == Engine.Get().youtuber.currentFriendsParty[0].Youtuber);
            friend.currentOrderQueue = new OrderQueue(EOrderActions.OA_None, friend, seat) { wantedState = EPlayerStates.PS_Butaca };
            friend.currentAction = EPlayerActions.PA_Butaca;
            for (int i = 0; i < 30 && friend.currentAction == EPlayerActions.PA_Butaca; i++) p.Do("wait 1");
            Assert.Equal(EPlayerActions.PA_None, friend.currentAction);
            Assert.True(seat.isBeingUsed, "the player's seat was freed");
            p.Quit();
        }

        /// <summary>The story offered (the day's check's own call), its popup's OK and its brief's accept.</summary>
        static Story OfferAndAccept(GamePlayer p, StoryDAO.EStoryType type)
        {
            Story story = Engine.Get().storyFactory.createStory(StoryDAO.GetStoryData(type));
            p.Do("wait 1");
            Assert.True(UIController.instance.popBi.isVisible);
            p.Do("click " + Popups + "popBi/buttonOk");
            p.Do("wait 1");
            p.Do("click Common/UIController/screenscontainer/UIInfoMission(Clone)/boxAccept");
            return story;
        }

        [Fact]
        public void APublicConcertAcceptedGoesOnTheFirstFreeDayFromAWeekOn() => TestGame.Bought(Purchaser.kProductIDNonConsumableMusic, () =>
        {
            GamePlayer p = NewGameWithoutTutorial("Concert Tester", "Music");
            // A home party the days' schedules booked a week from now takes that day.
            int week = (int)Engine.Get().current_day + 7;
            Assert.NotNull(Engine.Get().events.createEventInBD(EventDAO.GetEventData(10), week + 0.5f));
            var story = (StoryEventConcertPublico)OfferAndAccept(p, StoryDAO.EStoryType.ConcertPublico);
            DAO.Event concert = EventDAO.GetEvent(story.data.Param3);
            Assert.Equal(week + 1, (int)concert.Day);
            Assert.Single(EventDAO.GetAllIncomingEvents().FindAll(e => (int)e.Day == week));
            p.Quit();
        });

        [Fact]
        public void AGuestChefsChallengeAcceptedAfterTheFriendsOrderShowsInTheHudAndTheMissions() => TestGame.Bought(Purchaser.kProductIDNonConsumableCooking, () =>
        {
            GamePlayer p = NewGameWithoutTutorial("UPLAY", "Cocina", "NORVELIANS");
            // The debug panel's talents (the guest chef's, which opens the challenges) and subscribers (the story's first order).
            foreach (string line in new[] { "click DebugInfoManager/debugButton", "gui TALENTS", "gui SUBS+", "click DebugInfoManager/debugButton" }) p.Do(line);
            // The story's friend comes in with the order: talked to (OA_Talk), the order is taken (a story before the challenge's).
            for (int i = 0; i < 60 && Game.instance.friends.Count == 0; i++) p.Do("wait 1");
            p.Do("wait 5");
            string friend = "tap Youtuber_" + Narrativa.GetYoutuberController().name + "/root_smr/root/spine";
            for (int i = 0; i < 5 && GamePlayer.FindByPath(Menu + "111007") == null; i++) { if (i > 0) p.Do("click " + Menu + "-1"); p.Do(friend); p.Do("wait 1"); }
            foreach (string line in new[] { "click " + Menu + "111007", "wait 8", "click " + Popups + "popBi/buttonOk", "wait 3" }) p.Do(line);
            Assert.IsType<StoryMakeVideoCocina>(Engine.Get().storyFactory.activeStories.Single());

            // The challenge offered and accepted: its box on the HUD and its row in the missions (key J), by its own texts.
            OfferAndAccept(p, StoryDAO.EStoryType.DesafioCocina);
            Assert.Contains("uiBoxMissions/StoryBox1/descriptionText [Text] \"story_chef_invitado_brief\"", p.Do("wait 2") + p.Do("show"));
            Assert.Contains("missionBox(Clone)/missionText [Text] \"story_chef_invitado_brief_title\"", p.Do("key J") + p.Do("wait 1") + p.Do("show"));
            p.Quit();
        });

        static EventDAO.EType Type(DAO.Event e)
        {
            Assert.NotNull(e);
            return (EventDAO.EType)EventDAO.GetEventData((int)e.Id_event).Type;
        }
    }
}
