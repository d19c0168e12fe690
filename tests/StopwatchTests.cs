/*
 * Checks PrecisionStopwatch by sleeping between laps: each lap is timed from the previous one, the
 * last lap's total is their sum, and a watch never started reports zero.
 */
using System.Threading;
using Valberio.Utility.Time;
using Xunit;

namespace SMD3.Tests
{
    /// <summary>
    /// PrecisionStopwatch laps and totals.
    /// </summary>
    public class StopwatchTests
    {
        [Fact]
        public void LapsAddUpToTheTotalAndStopGivesTheTotal()
        {
            var watch = new PrecisionStopwatch();
            watch.Start();
            Thread.Sleep(20);
            PrecisionStopwatch.LapInfo first = watch.Lap();
            Thread.Sleep(20);
            PrecisionStopwatch.LapInfo second = watch.Lap();
            double total = watch.Stop();
            // Values are in seconds, so 0.015 sits below the 20 ms sleep to allow for timer slack.
            Assert.True(first.ElapsedLap >= 0.015);
            // Nine decimal places: the laps must sum to the running total.
            Assert.Equal(first.ElapsedLap + second.ElapsedLap, second.ElapsedTotal, 9);
            Assert.True(total >= second.ElapsedTotal);
        }

        [Fact]
        public void StopAndLapBeforeStartGiveZero()
        {
            var watch = new PrecisionStopwatch();
            Assert.Equal(0.0, watch.Stop());
            Assert.Equal(0.0, watch.Lap().ElapsedTotal);
        }
    }
}
