// A gaming video made from the tutorial's video step to its reward, its comments answered,
// promoted and resolved; two videos in a row from the PC; a vlog published at home that pays; the Music and Cocina
// videos (channel marked bought by the test).
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class VideoTests
    {
        const string Screens = "Common/UIController/screenscontainer/";
        const string Editor = "PC/monitorAnchor/MONITOR_0(Clone)/uiScaler/UICreateVideo(Clone)/";
        const string VideoBox = "Common/UIController/canvasHUD/UIGame/goBoxVideos/uiBoxVideos/trContent/originalBoxVideo(Clone)";

        static VideoMaker Video() => Engine.Get().videoMaker.LastOrDefault();

        /// <summary>Waits (at most the given seconds) until the video reaches the state.</summary>
        static void WaitFor(GamePlayer p, VideoMaker.EState state, int seconds)
        {
            for (int i = 0; i < seconds && Video().status != state; i++) p.Do("wait 1");
            Assert.Equal(state, Video().status);
        }

        /// <summary>Lets the video run its course (the debug panel's x100) until it has ended: its views' curve peaks by 0.7 x its
        /// Published_time (2 days at most) and falls from at most 100 by 30 or more a day (VideoMaker.UpdatePublishedState), so it
        /// is watched under 5 game days from its phase's start.</summary>
        static void WatchedToItsEnd(GamePlayer p)
        {
            Engine.Get().SetSpeedFactor(100f);
            for (int i = 0; i < 300 && Video().status != VideoMaker.EState.Ended
                && (Video().status != VideoMaker.EState.Published || Engine.Get().current_day < Video().data.Start_phase_time + 5f); i++)
                p.Do("wait 1");
            Assert.Equal(VideoMaker.EState.Ended, Video().status);
        }

        /// <summary>The recording setup's three lists set to their first option (each list offers it), then Next (or the button
        /// named) and Start; with a title, the suggested one is first blanked (Start is off then) and the title typed.</summary>
        internal static void SetUpAndStart(GamePlayer p, string screen = "UICreativity", string next = "buttonNext", string title = null)
        {
            string creativity = Screens + screen + "(Clone)/";
            foreach (string[] drop in new[] { new[] { "dropResolution", "_video_resolution_1" }, new[] { "dropMicFilter", "_mic_filter_1" }, new[] { "dropMicRecording", "_mic_recording_1" } })
            {
                p.Do("click " + creativity + drop[0]);
                Assert.DoesNotContain("no active object", p.Do("click " + creativity + drop[0] + "/Dropdown List/Item 1: " + drop[1]));
            }
            p.Do("click " + creativity + next);
            if (title != null)
            {
                p.Do("type " + creativity + "goPopupName/inputNameVideo");
                Assert.Contains(creativity + "goPopupName/buttonStart [Button] (not interactable)", p.Do("wait 1") + p.Do("show"));
                p.Do("type " + creativity + "goPopupName/inputNameVideo " + title);
                p.Do("wait 1");
            }
            p.Do("click " + creativity + "goPopupName/buttonStart");
        }

        /// <summary>Records the working video: a card a clip, as they are dealt.</summary>
        static void Record(GamePlayer p)
        {
            WaitFor(p, VideoMaker.EState.Recording, 5);
            for (int i = 0; i < 300 && Video().status == VideoMaker.EState.Recording; i++)
            {
                p.Do("wait 1");
                GameObject card = GamePlayer.FindByPath(Screens + "UIVideoCardsGame(Clone)/cardContainer/Card 0");
                if (card != null && card.GetComponent<UnityEngine.UI.Button>().interactable) p.Do("click " + Screens + "UIVideoCardsGame(Clone)/cardContainer/Card 0");
            }
        }

        /// <summary>Edits the working video at the PC (each clip dropped onto the timeline) and publishes it.</summary>
        static void EditAndPublish(GamePlayer p)
        {
            WaitFor(p, VideoMaker.EState.Editing, 10);
            p.Do("wait 3");
            for (int i = 0; i < Video().clips.Count; i++) p.Do("drop " + Editor + "clipsContainer/defaultClip(Clone) > " + Editor + "timeline");
            p.Do("click " + Editor + "publishButton");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            p.Do("wait 12");
            Assert.Contains(Screens + "UIResultadoVideo(Clone)/goButtonPublish [Button]", p.Do("show"));
            p.Do("click " + Screens + "UIResultadoVideo(Clone)/goButtonPublish");
        }

        /// <summary>A gaming video from the games collection that the tapped object's menu item opens: the first game, the
        /// recording setup, the card game, the editor and the result, published.</summary>
        internal static void MakeAndPublish(GamePlayer p, string tapped, int item, string title = null)
        {
            p.Do("tap " + tapped);
            p.Do("click Common/UISpawner/originalCircularPanel/" + item);
            p.Do("wait 4");
            p.Do("click " + Screens + "UIGameCollection(Clone)/contentBox/scrollParent/videoEntryPrefab(Clone)/botonCrear");
            p.Do("click " + Screens + "UIGameCollection(Clone)/optionsPanel/botonCrear");
            Assert.IsType<VideoMakerGaming>(Video());
            p.Do("wait 9");
            SetUpAndStart(p, title: title);
            Record(p);
            EditAndPublish(p);
        }

        /// <summary>A new gaming game through the tutorial's first step, then its video step at the games shelf.</summary>
        static GamePlayer PublishTheTutorialsVideo(string name, params string[] atMainMenu)
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0(name, out _, null, atMainMenu);
            foreach (string line in new[] { "tap 1200 300", "wait 1", "drag 400 300 300 0", "twist 45", "pinch 1.5", "wait 3" }) p.Do(line);
            Assert.IsType<TutorialStateVideo>(Engine.Get().tutorial.actualTutorial);
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("wait 1");
            MakeAndPublish(p, "ObjectsLoaderChannel/gamingChannelAnchor/CONSOLES_POSITIONER_HOUSE_0(Clone)/GamesCollection", 0);
            return p;
        }

        /// <summary>A paid channel's tutorial video from its recording setup: recorded, edited, published (the video step ends,
        /// the study step follows) and commented.</summary>
        static void TheTutorialsVideoIsMadeAndPublished(GamePlayer p, string setup)
        {
            SetUpAndStart(p, setup);
            Record(p);
            EditAndPublish(p);
            p.Do("wait 2");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.IsType<TutorialStateEstudiar>(Engine.Get().tutorial.actualTutorial);   // the video step is done
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            WaitFor(p, VideoMaker.EState.Comments, 60);
            p.Quit();
        }

        /// <summary>A new youtuber of a paid channel, bought by the test before character creation (set back unpaid by the
        /// caller), in house 0 through the tutorial's first step by touch.</summary>
        static GamePlayer NewBoughtChannel(string channel, string product)
        {
            UnityEngine.Purchasing.FakeStore.MarkBought(product);
            GamePlayer p = TestGame.NewYoutuberInHouse0(channel, "Paid Maker", out _);
            foreach (string line in new[] { "tap 1200 300", "wait 1", "drag 400 300 300 0", "twist 45", "pinch 1.5", "wait 3" })
                p.Do(line);
            return p;
        }

        /// <summary>The channel unpaid again for the other tests (the store's product and the engine's flag).</summary>
        static void Unbuy(string product)
        {
            ((Dictionary<string, string>)typeof(UnityEngine.Purchasing.FakeStore).GetField("bought", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Remove(product);
            Engine.MusicChannelPurchased = Engine.CookingChannelPurchased = false;
        }

        [Fact]
        public void TheTutorialsVideoStepPublishesAGamingVideoThatPaysOnTheHud()
        {
            GamePlayer p = PublishTheTutorialsVideo("Vid Maker");
            float money = Engine.Get().Money;
            p.Do("wait 2");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            Assert.IsType<TutorialStateEstudiar>(Engine.Get().tutorial.actualTutorial);   // the video step is done
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            WatchedToItsEnd(p);
            WaitFor(p, VideoMaker.EState.Finish, 15);   // the box shows the end for 10 s, then the reward
            string shown = p.Do("wait 4") + p.Do("show");
            Assert.True(Video().data.Views > 0 && Video().data.Subscribers > 0);
            Assert.Contains("uiRec/views [Text] \"" + Video().data.Views + "\"", shown);
            Assert.Contains("uiRec/subscribers [Text] \"" + Video().data.Subscribers + "\"", shown);
            Assert.True(Video().data.Money >= 1 && Engine.Get().Money >= money + (int)Video().data.Money, "paid " + Video().data.Money + ", money " + money + " -> " + Engine.Get().Money);
            Assert.Contains("userInfo/textMoney [Text] \"$" + Engine.Get().Money + "\"", shown);
            Assert.True(Engine.Get().youtuber.data.Main_exp > 0);
            p.Quit();
        }

        [Fact]
        public void TwoVideosInARowAreMadeFromThePCAndBothPublished()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Two Videos", out _, null, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            p.Do("wait 2");
            MakeAndPublish(p, "PC", 2);   // the PC's create_video_gaming: the player goes to the games shelf
            VideoMaker first = Video();
            // Rendered and uploaded, the PC is free again (the comments come, then the video shows).
            for (int i = 0; i < 60 && first.status != VideoMaker.EState.Comments && first.status != VideoMaker.EState.Published; i++) p.Do("wait 1");
            p.Do("tap 1200 300");   // the player, back from the PC, stands in front of it
            p.Do("wait 3");
            MakeAndPublish(p, "PC", 2, "Second Run");   // its title typed over a blank one
            Assert.NotSame(first, Video());
            Assert.Equal("Second Run", Video().data.Title);
            Assert.True(VideoMaker.IsVideoPublished(first) && VideoMaker.IsVideoPublished(Video()), first.status + ", " + Video().status);
            p.Quit();
        }

        [Fact]
        public void APublishedVideoOverADayOldGoesOnAfterContinueOutsideTheDaysFirstFourHours()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Day Old", out _, null, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            p.Do("wait 2");
            MakeAndPublish(p, "PC", 2);
            WaitFor(p, VideoMaker.EState.Published, 120);
            // Run on until the video has written itself back (every few game hours) over a day old, the hour past the day's first
            // block of four hours (VideoMaker.UpdatePublishedState); saved, quit and continued, it goes on.
            long id = Video().data.Id;
            float hour() => Engine.Get().current_day % 1f * 24f;
            Engine.Get().SetSpeedFactor(100f);
            for (int i = 0; i < 100 && (DAO.DAOExcel.Video.getByid(id).Video_age < 1f || hour() < 4f || hour() > 23f); i++)
            {
                TestGame.AnswerPopup(p);
                p.Do("wait 0.3");
            }
            Engine.Get().SetSpeedFactor(1f);
            Assert.Equal(VideoMaker.EState.Published, Video().status);
            TestGame.ExitAndContinue(p);
            Assert.Equal(VideoMaker.EState.Published, Engine.Get().videoMaker.Find(v => v.data.Id == id).status);
            p.Quit();
        }

        [Fact]
        public void APublishedVideosCommentsAreAnsweredItIsPromotedAndItsDetailsAndStrikeShow()
        {
            // A player who has finished the tutorial once skips the rest of it after the video step.
            GamePlayer p = PublishTheTutorialsVideo("Vid Replier", "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("wait 2");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            Assert.False(Engine.Get().tutorial.istutorialActive);
            WaitFor(p, VideoMaker.EState.Comments, 60);

            // The video box's menu: its comments are answered at the PC (the box over the player).
            p.Do("click " + VideoBox);
            p.Do("click Common/UISpawner/originalCircularPanel/10");
            Assert.Equal(VideoMaker.EState.Published, Video().status);
            p.Do("wait 3");
            Assert.Equal(YoutuberController.YoutuberAction.RespondingComments, Engine.Get().youtuber.action);
            string shown = "";
            for (int i = 0; i < 60 && Video().data.Reply_comments == 0; i++) shown += p.Do("wait 1") + p.Do("show");
            Assert.Contains("Common/UISpawner/uiBoxComments(Clone)/nameText [Text] \"ui_ResponseComents\"", shown);
            Assert.Equal(1, Video().data.Reply_comments);

            // Promotion comes at level 2: the first costs 5 a level.
            Engine.Get().youtuber.AddMainExp(YoutuberController.getExperienciePerLevel(2));
            float money = Engine.Get().Money;
            p.Do("click " + VideoBox);
            p.Do("click Common/UISpawner/originalCircularPanel/20");
            p.Do("wait 1");
            p.Do("click " + Screens + "UIPromocionar(Clone)/buttonPromo1");
            Assert.False(Video().isPromobable);
            Assert.Equal(money - 10, Engine.Get().Money);

            // Once ended, the box shows the result for a while: its details screen.
            WatchedToItsEnd(p);
            p.Do("click " + VideoBox);
            p.Do("click Common/UISpawner/originalCircularPanel/30");
            string details = p.Do("wait 1") + p.Do("show");
            Assert.Contains(Screens + "UIVideoDetails(Clone)/title [Text] \"" + Video().data.Title + "\"", details);

            // The comments screen (UIController.ShowVideoComments queues it) and the strike popup, paid.
            DAO.Video video = Video().data;
            p.Do("click " + Screens + "UIVideoDetails(Clone)/buttonClose");
            UIController.instance.ShowVideoComments(video);
            Assert.Contains(Screens + "UIComentarios(Clone)/title [Text]", p.Do("wait 3") + p.Do("show"));
            // In a network, its try (1% protection) hides the network button, and the next filling shows it again.
            DAO.Channel channel = ChannelDAO.getChannel();
            NetworkDAO.JoinNetwork(channel.Id_youtuber, channel.Id, 1);
            UIController.instance.popup_resolve.Fill(video.Id, 0, null);
            p.Do("click Common/UIController/canvasPopups/popup_resolve/button_network");
            UIController.instance.popup_resolve.Fill(video.Id, 0, null);
            Assert.Contains("Common/UIController/canvasPopups/popup_resolve/button_network [Button]", p.Do("show"));
            p.Do("click Common/UIController/canvasPopups/popup_resolve/button_pay");
            Assert.Equal(3, DAO.DAOExcel.Video.getByid(video.Id).Strike_fixed);
            p.Quit();
        }

        [Fact]
        public void AVlogIsRecordedAtAPhotocallAndEditedAndPublishedAtHome()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("UPLAY", out _, "NORVELIANS", "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");

            // A vlog: from level 6 the player's own menu offers it at an event's photocall (the debug panel's XP! and CINE, then the
            // closet's party dress). Recorded there, it is thought up and edited at home, where the PC offers to continue it.
            string close = "click Common/UIController/canvasPopups/popRival/content/buttonClose", menu = "Common/UISpawner/originalCircularPanel/";
            p.Do("click DebugInfoManager/debugButton");
            for (int i = 0; i < 7; i++) foreach (string line in new[] { "gui XP!", "wait 5", close, "wait 1", close, "wait 1" }) p.Do(line);
            foreach (string line in new[] { "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "wait 1", "gui CINE", "wait 3", "click DebugInfoManager/debugButton", "wait 10",
                "click " + Screens + "UICloset(Clone)/buttonParty", "wait 25" })
                p.Do(line);
            Assert.True(Engine.Get().youtuber.mainLevel >= 6);
            Assert.Equal(Loader.Escenario.Photocall_Cine, Loader.ActualScene);
            PlayerStateManager player = Game.instance.player[0];
            string offered = "";
            for (int i = 0; i < 6 && !offered.Contains(menu + "0/title"); i++)
            {
                // A guest in front of the player takes the tap (their menu): closed, and the camera turned to see past them.
                if (offered != "") { p.Do("click " + menu + "-1"); p.Do("twist 360 960 900"); }
                TestGame.AnswerPopup(p);
                offered = p.Do("wait 2") + p.Do("tap " + GamePlayer.PathOf(player.GetComponentInChildren<TPlayer>().gameObject)) + p.Do("show");
            }
            Assert.Contains(menu + "0/title [Text] \"_record_vlog\"", offered);
            p.Do("click " + menu + "0");
            p.Do("wait 2");
            Assert.Equal(EPlayerStates.PS_RecordVlog, player.currentStateEnum);
            Record(p);
            WaitFor(p, VideoMaker.EState.Thinking, 10);
            for (int i = 0; i < 60 && !UIController.instance.popBi.isVisible; i++) p.Do("wait 1");
            Assert.Contains("popBi/textDes [Text] \"_video_already_recorded_edit_at_home\"", p.Do("show"));
            foreach (string line in new[] { "click Common/UIController/canvasPopups/popBi/buttonOk", "wait 1", "tap Exit", "click " + menu + "0", "wait 15",
                "tap Seat20", "click " + menu + "0", "wait 5" })
                p.Do(line);
            Engine.Get().SetSpeedFactor(100f);
            for (int i = 0; i < 60 && Loader.ActualScene != Loader.Escenario.Casa1; i++) { TestGame.AnswerPopup(p); p.Do("wait 1"); }
            Engine.Get().SetSpeedFactor(1f);
            p.Do("wait 10");
            TestGame.AnswerPopup(p);
            // At home the vlog under way waits, paused, in the HUD's action queue: its box's button resumes it at the PC.
            p.Do("click Common/UIController/canvasHUD/UIGame/goBoxActions/boxAction0/actionButton");
            p.Do("wait 9");
            SetUpAndStart(p);
            EditAndPublish(p);
            // Published, the clock runs on at the player's speed, and the vlog pays once watched to its end.
            float day = Engine.Get().current_day, money = Engine.Get().Money;
            p.Do("click Common/UIController/canvasHUD/UIGame/uiRec/buttonFastNormal_mobile");
            p.Do("wait 10");
            Assert.True(Engine.Get().current_day > day && !Engine.Get().game_paused, "day " + day + " -> " + Engine.Get().current_day);
            WatchedToItsEnd(p);
            WaitFor(p, VideoMaker.EState.Finish, 15);
            Assert.True(Video().data.Views > 0 && Engine.Get().Money >= money + (int)Video().data.Money, "paid " + Video().data.Money + ", money " + money + " -> " + Engine.Get().Money);
            p.Quit();
        }

        [Fact]
        public void TheCookingTutorialsVideoOfItsRecipeIsPublished()
        {
            try
            {
                GamePlayer p = NewBoughtChannel("Cocina", Purchaser.kProductIDNonConsumableCooking);
                string shelf = "ObjectsLoaderChannel/cocinaChannelAnchor/COOKING_SET_HOUSE0(Clone)/ReceiptShelf", creator = Screens + "UICrearReceta(Clone)/";
                string options = Screens + "UICookingCollection(Clone)/optionsPanel/";
                // The recipe step (the cooking part's lines), then the video step at the same bookcase.
                foreach (string line in new[] { "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "wait 2", "tap " + shelf, "click Common/UISpawner/originalCircularPanel/27", "wait 1",
                    "click " + creator + "gastronomyBox/carnivorosBox/toggle", "click " + creator + "ingredientBox/ingredientSetParent/slotTemplate(Clone)[0]",
                    "click " + creator + "ingredientBox/ingredientSetParent/slotTemplate(Clone)[1]", "click " + creator + "ingredientBox/buttonNext", "wait 3",
                    "type " + creator + "resultadoBox/nameInputField Tomato Rice", "click " + creator + "resultadoBox/saveRecetaButton", "wait 2",
                    "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "wait 2", "tap " + shelf, "click Common/UISpawner/originalCircularPanel/0", "wait 4",
                    "click " + Screens + "UICookingCollection(Clone)/scrollParent/recetaBox(Clone)/botonCrear", "click " + options + "videoType0",
                    "click " + options + "preparacionBut", "click " + options + "preparacionItem0", "click " + options + "coccionBut",
                    "click " + options + "coccionItem0", "click " + options + "botonCrear", "wait 9" })
                    p.Do(line);
                Assert.IsType<VideoMakerCocina>(Video());
                TheTutorialsVideoIsMadeAndPublished(p, "UICreativity");
            }
            finally { Unbuy(Purchaser.kProductIDNonConsumableCooking); }
        }

        [Fact]
        public void TheMusicTutorialsVideoOfASongIsPublished()
        {
            try
            {
                GamePlayer p = NewBoughtChannel("Music", Purchaser.kProductIDNonConsumableMusic);
                string options = Screens + "UIMusicCollection(Clone)/optionsPanel/";
                // The music shelf's collection: a song, then a cover of it with the microphone, in rock.
                foreach (string line in new[] { "click Common/UIController/canvasTutorial/UITutorial/popup/buttonAccept", "wait 2", "tap ObjectsLoaderChannel/musicChannelAnchor/MusicStudioRoom_0(Clone)/MusicShelf",
                    "click Common/UISpawner/originalCircularPanel/0", "wait 4", "click " + Screens + "UIMusicCollection(Clone)/contentBox/scrollParent/songBox(Clone)/botonCrear",
                    "click " + options + "type0", "click " + options + "instrumentBut", "click " + options + "instrument0", "click " + options + "genreBut",
                    "click " + options + "Rock", "click " + options + "botonCrear", "wait 9" })
                    p.Do(line);
                Assert.IsType<VideoMakerMusic>(Video());
                TheTutorialsVideoIsMadeAndPublished(p, "UICreativityMusic");
            }
            finally { Unbuy(Purchaser.kProductIDNonConsumableMusic); }
        }
    }
}
