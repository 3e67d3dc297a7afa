/*
 * Checks that FormatHelper splits a count of seconds into two-digit minutes and two-digit
 * remaining seconds.
 */
using global::CalviVel.Utility;
using Xunit;

namespace CalviVel.Tests.Toolbar
{
    // The free-meeting windows' countdown line "剩余时间：[minitues]分[seconds]秒".
    public class CountdownFormatTests
    {
        [Theory]
        [InlineData(600, "10", "00")]
        [InlineData(305, "05", "05")]
        [InlineData(59, "00", "59")]
        [InlineData(0, "00", "00")]
        public void SecondsSplitIntoTwoDigitMinutesAndSeconds(int seconds, string minutes, string rest)
        {
            // For example, 305 seconds is 5 minutes and 5 seconds, so both parts read "05".
            Assert.Equal(minutes, FormatHelper.TimerFormat_Minitues(seconds));
            Assert.Equal(rest, FormatHelper.TimerFormat_Second(seconds));
        }
    }
}
