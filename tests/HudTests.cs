// The HUD: money, XP and subscriber changes complete and show on the HUD, its buttons reach their handlers,
// its pause button pauses until Continue, and quitting to the menu leaves no house HUD or clock running under it; the
// queued orders show in the HUD's action boxes and a box's cancel click removes its order; queued notifications show
// one after another, each hiding after its time.
using DAO;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    [Collection("engine")]
    public class HudTests
    {
        [Fact]
        public void ValueChangesCompleteOnTheHudAndItsButtonsReachTheirHandlers()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Hud Tester", out _);
            string log = p.Do("wait 1");
            // A reward as the game gives it: the icon flies to the money box, then the money is added.
            UISpawner.StartExpFX(Game.instance.player[0].transform.position, () => Engine.Get().AddMoney(50),
                YoutubersEnums.FXType.money, UIController.instance.uiGame.uiMoneyBox, true);
            log += p.Do("wait 3");
            Engine.Get().youtuber.AddMainExp(YoutuberController.getExperienciePerLevel(2));
            ChannelDAO.IncreaseChannelSubscribers(ChannelDAO.getChannel(), 30);
            string shown = p.Do("wait 3") + p.Do("show");
            Assert.DoesNotContain("Exception", log + shown);
            Assert.Contains("userInfo/textMoney [Text] \"$150\"", shown);
            Assert.Contains("userInfo/textLevel [Text] \"2\"", shown);
            Assert.Contains("uiRec/subscribers [Text] \"30\"", shown);
            Assert.DoesNotContain("UITutorial/popup", shown);   // the accepted welcome popup hides with its text and button

            // The money button of the HUD's bar opens the weekly expenses screen (the screen itself comes with its job).
            p.Do("click Common/UIController/canvasHUD/UIGame/barMoney");
            Assert.True(UIController.instance.screenTimeTable.ContainsKey(UIController.EPopup.WeeklyExpenses));
            p.Quit();
        }

        [Fact]
        public void TheHudPauseButtonPausesUntilContinueTwiceInARow()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Pause Tester", out _);
            p.Do("wait 1");
            for (int i = 0; i < 2; i++)
            {
                Assert.Contains("UIREC showpause", p.Do("click Common/UIController/canvasHUD/UIGame/uiRec/buttonPause_mobile"));
                float day = Engine.Get().current_day;
                p.Do("wait 5");
                Assert.True(UIController.instance.IsPauseActive(), "the pause menu closed by itself");
                Assert.Equal(day, Engine.Get().current_day);
                p.Do("click Common/UIController/screenscontainer/UIOptions(Clone)/mainPanel/buttonContinue");
                Assert.False(UIController.instance.IsPauseActive());
                p.Do("wait 2");
                Assert.True(Engine.Get().current_day > day, "the clock did not run after Continue");
            }
            p.Quit();
        }

        [Fact]
        public void TwoQueuedOrdersShowAndACancelClickRemovesThatOrder()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Queue Tester", out _, null, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");   // no order is cancelled while the tutorial runs
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            const string Menu = "Common/UISpawner/originalCircularPanel/", Boxes = "Common/UIController/canvasHUD/UIGame/goBoxActions/";
            foreach (string line in new[] { "tap Bookshelf", "click " + Menu + "2", "tap FrontDoor", "click " + Menu + "4" })   // OA_Study, OA_Eat
            {
                p.Do(line);
                p.Do("wait 1");
            }
            string shown = p.Do("wait 3") + p.Do("show");
            Assert.Contains(Boxes + "boxAction0/actionButton [Button]", shown);
            Assert.Contains(Boxes + "boxAction1/actionButton [Button]", shown);
            p.Do("click " + Boxes + "boxAction1/actionButton");
            PlayerStateManager player = Game.instance.player[0];
            Assert.False(player.IsOrderEnqueued(EOrderActions.OA_Eat));
            Assert.True(player.IsOrderEnqueued(EOrderActions.OA_Study));
            Assert.DoesNotContain(Boxes + "boxAction1", p.Do("wait 3") + p.Do("show"));
            p.Quit();
        }

        [Fact]
        public void QuittingToTheMenuLeavesNoHudAndStopsTheClock()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Menu Tester", out _);
            p.Do("wait 2");
            p.Do("click Common/UIController/canvasHUD/UIGame/uiRec/buttonPause_mobile");
            p.Do("click Common/UIController/screenscontainer/UIOptions(Clone)/mainPanel/buttonExit");
            p.Do("click Common/UIController/screenscontainer/UIOptions(Clone)/exitConfirmPanel/buttonAccept");
            Assert.Contains("loadOperation finished Descarga: main", p.Do("wait 6"));
            float day = Engine.Get().current_day;
            string shown = p.Do("wait 10") + p.Do("show");
            Assert.Contains("UIMainController/uiMain/buttonContinue", shown);
            Assert.DoesNotContain("Common/", shown);
            Assert.Null(Object.FindObjectOfType<UIGame>());
            Assert.Equal(day, Engine.Get().current_day);
            p.Quit();
        }

        [Fact]
        public void TwoNotificationsInARowShowOneAfterTheOtherAndHide()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Notice Tester", out _, null, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");   // the tutorial drops notifications
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            foreach (string des in new[] { "first", "second" })
                UIController.instance.uiNotificationsManager.EnqueueNotification(new UINotification.Data(UINotification.EType.MONEY) { des = des });
            const string Des = "Common/UIController/canvasNotification/uiNotificationsManager/notification/textDes [Text] ";
            Assert.Contains(Des + "\"first\"", p.Do("wait 1") + p.Do("show"));
            Assert.Contains(Des + "\"second\"", p.Do("wait 10") + p.Do("show"));   // the first's 8 s, then its out clip
            Assert.DoesNotContain(Des, p.Do("wait 9") + p.Do("show"));
            p.Quit();
        }
    }
}
