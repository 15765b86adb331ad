using System;
using System.Threading;
using ELVINIX.FireFly;
using Xunit;
using Xunit.Abstractions;

namespace ELVINIX.Tests
{
    public class Smoke
    {
        private readonly ITestOutputHelper _out;
        public Smoke(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void OpenSweepClose()
        {
            using (var standIn = FireFlyStandIn.Start())
            {
                int frames = 0;
                DragonFlySkin.DragonFlySkin.setFrame += (d, m, t, f) => { Interlocked.Increment(ref frames); _out.WriteLine(m + " " + t + " " + f.GetType().Name); };
                var dev = new Device(1, "127.0.0.1");
                dev.open();
                dev.addMeasurement(30, 1);
                dev.setParameter(1, 13, 0, 2140e6);
                dev.setParameter(1, 14, 0, 20e6);
                dev.singleSweep(1);
                Thread.Sleep(8000);
                _out.WriteLine("frames " + frames);
                foreach (var l in standIn.Output) _out.WriteLine(l);
                Assert.True(frames > 0);
            }
        }
    }
}
