// The house: a new gaming youtuber made through character creation plays in house 0 (the clock runs), and
// a game saved and left through the pause menu comes back through the main menu's Continue.
// Game statics that survive EngineRuntime.Reset are set back by TestGame.ToMainMenu.
using DAO;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so these tests take turns with the
    /// other engine tests over the shared Engine statics.
    /// </summary>
    [Collection("engine")]
    public class HouseTests
    {
        /// <summary>
        /// Picks the channel rows of the current youtuber in the current savegame and returns the
        /// first one, so a caller expects that youtuber to already have a channel.
        /// </summary>
        static Channel MyChannel()
        {
            var channels = new Channels();
            channels.FillData(c => c.Id_youtuber == Engine.Get().youtuber.GetID() && c.Id_savegame == Engine.GetSavegame());
            return channels[0];
        }

        [Fact]
        public void NewGamingYoutuberSeesTheClockRunInHouse0()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Alex Tester", out string channelName);
            Assert.True(Loader.IsInHouse());
            float before = Engine.Get().current_day;
            // The two outputs are joined so that the Exception check below covers the waiting as
            // well as the show.
            string shown = p.Do("wait 20") + p.Do("show");
            Assert.True(Engine.Get().current_day > before, "the clock did not advance");
            Assert.DoesNotContain("Exception", shown);
            Assert.Contains("userInfo/textName [Text] \"Alex Tester\"", shown);
            // Only the date part and its trailing space are matched, because the time of day after
            // the wait is left open.
            Assert.Contains("uiRec/textDate [Text] \"01/01/2000 ", shown);
            Assert.Equal(ChannelDAO.ChannelType.Gaming, (ChannelDAO.ChannelType)MyChannel().Type);
            Assert.False(string.IsNullOrEmpty(channelName));
            // The name handed back by character creation must be the one stored on the channel
            // row.
            Assert.Equal(channelName, MyChannel().Name);
            p.Quit();
        }

        [Fact]
        public void SaveQuitAndContinueBringBackTheSameGame()
        {
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Sam Saver", out string channelName);
            p.Do("wait 10");
            // A smartphone other than the Blackberry, bought with the game's own purchase call (already at home).
            TechnologyDAO.AddPurchaseTech(TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Samsung), 0, 30, 100, true);
            p.Do("click Common/UIController/canvasHUD/UIGame/uiRec/buttonPause_mobile");
            p.Do("click Common/UIController/screenscontainer/UIOptions(Clone)/mainPanel/buttonExit");
            Assert.Contains("Saving ", p.Do("click Common/UIController/screenscontainer/UIOptions(Clone)/exitConfirmPanel/buttonAccept"));
            // Day and money are read after the save and before the main menu loads, so they are
            // the values the Continue below must restore.
            float day = Engine.Get().savegameData.Current_date, money = Engine.Get().savegameData.Money;
            Assert.Equal(channelName, MyChannel().Name);
            Assert.Contains("loadOperation finished Descarga: main", p.Do("wait 6"));

            // Both outputs are joined because the house scene's load message may appear during the
            // click or during the wait.
            Assert.Contains("loadOperation finished Descarga: habitacio_marc_house0", p.Do("click UIMainController/uiMain/buttonContinue") + p.Do("wait 8"));
            Assert.Equal("Sam Saver", Engine.Get().youtuber.name);
            Assert.Equal(channelName, MyChannel().Name);
            Assert.Equal(ChannelDAO.ChannelType.Gaming, (ChannelDAO.ChannelType)MyChannel().Type);
            Assert.Equal(money, Engine.Get().savegameData.Money);
            // This allows a slightly earlier date, or one up to 0.05 later, since the clock may
            // run a little before it is read back.
            Assert.InRange(Engine.Get().savegameData.Current_date, day - 0.01f, day + 0.05f);
            Assert.Contains("userInfo/textName [Text] \"Sam Saver\"", p.Do("show"));
            // After the non-Blackberry smartphone purchase and the reload, the HUD's publication
            // slider must still be enabled.
            Assert.True(UIController.instance.uiGame.publicationslider.enabled, "the HUD's publication bar is hidden with a smartphone");
            p.Quit();
        }
    }
}
