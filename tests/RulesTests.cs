// Rules the screens and the video maker rest on: LocaleManager's number, money, date and span formats; video energy and clips;
// the channel's status bars moved by the player's actions (Moral_system_actions_data).
using Host;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares the "engine" xUnit collection with the other game test classes, so these tests never
    /// run in parallel with them over the engine's shared state.
    /// </summary>
    [Collection("engine")]
    public class RulesTests
    {
        [Theory]
        [InlineData(999, 1, "999")]
        [InlineData(-1500, 1, "-1.5K")]
        [InlineData(999999, 1, "1M")]
        [InlineData(2500000000, 0, "3B")]
        public void NumberShortPicksTheUnitAfterRounding(double value, int decimals, string expected)
        {
            // The 999999 case shows that rounding comes before the unit is picked: at one decimal
            // it would read 1000.0K, so the unit moves up to M. Likewise, 2500000000 at no
            // decimals rounds 2.5 up to 3B.
            Assert.Equal(expected, LocaleManager.formatNumberShort(value, decimals));
        }

        [Theory]
        [InlineData(1234567, LocaleManager.MoneyType.Full, "$1,234,567")]
        [InlineData(-1234, LocaleManager.MoneyType.Full, "-$1,234")]
        [InlineData(-1234, LocaleManager.MoneyType.Short, "-$1K")]
        public void MoneyPutsTheSignBeforeTheDollar(double value, LocaleManager.MoneyType type, string expected)
        {
            // The negative cases expect the minus before the dollar sign, and Short turns -1234
            // into -$1K.
            Assert.Equal(expected, LocaleManager.formatMoney(value, type));
        }

        [Theory]
        [InlineData(59, "default", false, "29/02/2000")]
        [InlineData(0.5, "default", true, "01/01/2000 12:00")]
        [InlineData(31, "MMMM yyyy", false, "February 2000")]
        public void DateCountsDaysFromTheGamesFirstDay(double day, string format, bool withTime, string expected)
        {
            // Day 0 is 01/01/2000. January's 31 days make day 31 the first of February and day 59
            // the 29th, since 2000 is a leap year; the fraction 0.5 shows as noon.
            Assert.Equal(expected, LocaleManager.formatDate(day, format, withTime));
        }

        [Theory]
        [InlineData(2.5f, "2.5d")]
        [InlineData(0.25f, "6h")]
        [InlineData(-0.5f, "-12h")]
        public void SpanShowsDaysFromOneDayElseHours(float days, string expected)
        {
            // A span of one day or more reads in days (2.5d); below that it reads in hours, so
            // 0.25 days is 6h and -0.5 is -12h.
            Assert.Equal(expected, LocaleManager.formatTime(days));
        }

        [Theory]
        [InlineData(10, 1f, 30)]
        [InlineData(10, 0f, 2)]
        [InlineData(400, 0.45f, 51)]
        public void VideoEnergyGrowsWithLevelAndNeedsWithinBounds(float level, float percent, long expected)
        {
            // At level 10, a percent of 0 and of 1 give the two ends, 2 and 30 points; level 400
            // at 0.45 expects 51.
            Assert.Equal(expected, VideoMaker.getEnergyPoints(level, percent));
        }

        [Theory]
        [InlineData(7, 5)]
        [InlineData(40, 12)]
        public void VideoClipsGrowWithChannelLevelUpToTwelve(int level, int expected)
        {
            // Level 40 expects 12, the ceiling the test's name gives.
            Assert.Equal(expected, VideoMaker.GetMaxClips(level));
        }
    
        /// <summary>The publication bar (ChannelDAO.UpdateMoral by the action's row): it drains while the first smartphone is the
        /// best phone, and a selfie posted at home (with a phone that has the camera) raises it by its row's Add.</summary>
        [Fact]
        public void ASelfiePostedAtHomeRaisesThePublicationBar()
        {
            const string Phone = "Common/UIController/screenscontainer/UIMobile(Clone)/";
            GamePlayer p = TestGame.NewGamingYoutuberInHouse0("Moral Tester", out _, null, "call PlayerPrefsCustom.SetInt yut-li-has-done-tutorial 1");
            // The prefs flag set before the game started makes the skip box appear; its confirm
            // popup is accepted next.
            p.Do("click Common/UIController/canvasTutorial/UITutorial/boxSkiptutorial/buttonSkip");
            p.Do("click Common/UIController/canvasPopups/globalAlertPopup/alertAccept");
            // The first smartphone is the best phone owned during the wait that follows, so the
            // bar drains.
            TechnologyDAO.AddPurchaseTech(TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Blackberry), 0, 30, 100, true);
            p.Do("wait 100");
            // The camera phone is bought only after the drain, so the selfie can be taken and
            // posted.
            TechnologyDAO.AddPurchaseTech(TechnologyDAO.GetMobile(TechnologyDAO.EMobiles.Samsung), 0, 30, 100, true);
            p.Do("key M");
            p.Do("wait 1");
            p.Do("click " + Phone + "selfieButton");
            p.Do("wait 2");
            p.Do("click Common/UIController/selfieCamera/UISelfie/shutter");
            p.Do("wait 1");
            // Read just before sending, so the difference is the post's own rise.
            float before = ChannelDAO.getChannel().PublicationDesire;
            p.Do("click " + Phone + "wallnewMessageContainer/sendWall");
            Assert.True(before < 99f, "the bar did not drain: " + before);
            // The rise must be between 0.9 and 1.
            Assert.InRange(ChannelDAO.getChannel().PublicationDesire - before, 0.9f, 1f);
            p.Quit();
        }
    }
}
