using Valberio.Utility.Time;
using Xunit;

namespace SMD3.Tests
{
    public class StopwatchTests
    {
        [Fact]
        public void Placeholder() { Assert.NotNull(typeof(PrecisionStopwatch)); }
    }
}
