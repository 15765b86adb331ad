using System;
using System.Linq;
using System.Text.RegularExpressions;
using ELVINIX.FireFly;
using ELVINIX.Frames;
using Xunit;

namespace ELVINIX.Tests
{
    /// <summary>
    /// A receiver with a TSIP GPS on a line that loses every 10th host packet: its own stand-in
    /// and device (the "FireFly" collection's stand-in is stopped by then: collections run one
    /// after the other).
    /// </summary>
    public sealed class TsipFixture : IDisposable
    {
        internal readonly FireFlyStandIn StandIn;
        internal readonly Device Device;
        internal readonly int Mark;

        public TsipFixture()
        {
            StandIn = FireFlyStandIn.Start("-33.8688", "151.2093", "5", "--heading", "0", "--tsip", "--lose", "10");
            Mark = Events.Mark;
            Device = new Device(3, "127.0.0.1");
            Device.open();
        }

        public void Dispose()
        {
            Device.close();
            StandIn.Dispose();
        }
    }

    [CollectionDefinition("FireFly TSIP")]
    public class TsipCollection : ICollectionFixture<TsipFixture>
    {
    }

    [Collection("FireFly TSIP")]
    public class TsipTests
    {
        private readonly TsipFixture _fx;

        public TsipTests(TsipFixture fx)
        {
            _fx = fx;
        }

        [Fact]
        public void F6_TsipGps_GivesFixesDatedThisWeek()
        {
            Event fix = Events.WaitFor(_fx.Mark, x => x.Frame == null && x.Message == null && x.Lat != 0, 25000);
            Assert.NotNull(fix);
            Assert.InRange(fix.Lat, -33.87, -33.86);
            Assert.InRange(fix.Lon, 151.20, 151.22);
            // The fix time is the time of week counted from this week's Sunday.
            Assert.InRange((fix.GpsTime - DateTime.UtcNow).TotalSeconds, -5, 25);
        }

        [Fact]
        public void LostHostPackets_AreSentAgainWithTheirSequenceNumber()
        {
            Assert.True(_fx.StandIn.WaitForOutput("lost host packet", 10000));
            string lost = _fx.StandIn.Output.First(l => l.Contains("lost host packet"));
            string sequence = Regex.Match(lost, @"\d+$").Value;
            Assert.True(_fx.StandIn.WaitForOutput("host resent packet " + sequence, 5000));
            Assert.True(_fx.Device.ack());
        }
    }
}
