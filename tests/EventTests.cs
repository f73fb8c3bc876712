// Issue 13, jobs 32-33: an event from the agenda (dress at the closet, out through the door, talk at the disco, the
// completion screen, home again); the mum's visit and a mini-story answered; the rules and data those chains rest on.
using System.Linq;
using DAO;
using Host;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class EventTests
    {
        /// <summary>A new gaming game in house 0 whose player finished the tutorial once and skips it (events, visitors and
        /// mini-stories wait for the tutorial's end).</summary>
        static GamePlayer NewGameWithoutTutorial(string name)
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0(name, out _, null, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("call UITutorial.SkipTutorial");
            p.Do("call UIMenuConfirmation.OnButtonAccept");
            Assert.False(Engine.Get().tutorial.istutorialActive);
            return p;
        }

        const string Popups = "Common/UIController/canvasPopups/";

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
            for (int d = 0; d < 10 && Engine.Get().events.GetNextEvent() == null; d++) Engine.Get().events.CheckNewEventTypes();
            DAO.Event next = Engine.Get().events.GetNextEvent();
            Assert.Equal(EventDAO.EType.Disco, Type(next));
            Assert.Contains(Engine.Get().agendaDAO.agendasDAO, a => a.Extra_data == next.Id.ToString());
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

        static EventDAO.EType Type(DAO.Event e)
        {
            Assert.NotNull(e);
            return (EventDAO.EType)EventDAO.GetEventData((int)e.Id_event).Type;
        }
    }
}
