// Rules the screens and the video maker rest on: LocaleManager's number, money, date and span formats; video energy and clips.
using Xunit;

namespace Tests
{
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
            Assert.Equal(expected, LocaleManager.formatNumberShort(value, decimals));
        }

        [Theory]
        [InlineData(1234567, LocaleManager.MoneyType.Full, "$1,234,567")]
        [InlineData(-1234, LocaleManager.MoneyType.Full, "-$1,234")]
        [InlineData(-1234, LocaleManager.MoneyType.Short, "-$1K")]
        public void MoneyPutsTheSignBeforeTheDollar(double value, LocaleManager.MoneyType type, string expected)
        {
            Assert.Equal(expected, LocaleManager.formatMoney(value, type));
        }

        [Theory]
        [InlineData(59, "default", false, "29/02/2000")]
        [InlineData(0.5, "default", true, "01/01/2000 12:00")]
        [InlineData(31, "MMMM yyyy", false, "February 2000")]
        public void DateCountsDaysFromTheGamesFirstDay(double day, string format, bool withTime, string expected)
        {
            Assert.Equal(expected, LocaleManager.formatDate(day, format, withTime));
        }

        [Theory]
        [InlineData(2.5f, "2.5d")]
        [InlineData(0.25f, "6h")]
        [InlineData(-0.5f, "-12h")]
        public void SpanShowsDaysFromOneDayElseHours(float days, string expected)
        {
            Assert.Equal(expected, LocaleManager.formatTime(days));
        }

        [Theory]
        [InlineData(10, 1f, 30)]
        [InlineData(10, 0f, 2)]
        [InlineData(400, 0.45f, 51)]
        public void VideoEnergyGrowsWithLevelAndNeedsWithinBounds(float level, float percent, long expected)
        {
            Assert.Equal(expected, VideoMaker.getEnergyPoints(level, percent));
        }

        [Theory]
        [InlineData(7, 5)]
        [InlineData(40, 12)]
        public void VideoClipsGrowWithChannelLevelUpToTwelve(int level, int expected)
        {
            Assert.Equal(expected, VideoMaker.GetMaxClips(level));
        }
    }
}
