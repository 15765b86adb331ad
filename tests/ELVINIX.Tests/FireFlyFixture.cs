using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ELVINIX.FireFly;
using ELVINIX.Frames;
using Xunit;

namespace ELVINIX.Tests
{
    /// <summary>One frame, GPS fix or message the driver raised through the skin's static events.</summary>
    internal class Event
    {
        internal int DriverId;
        internal int MeasurementId;
        internal object Frame;
        internal string Message;
        internal double Lat, Lon;
        internal DateTime GpsTime;
    }

    /// <summary>Records the skin's static events (setFrame, setGpsFix, message).</summary>
    internal static class Events
    {
        private static readonly List<Event> All = new List<Event>();

        static Events()
        {
            DragonFlySkin.DragonFlySkin.setFrame += (d, m, t, f) => add(new Event { DriverId = d, MeasurementId = m, Frame = f });
            DragonFlySkin.DragonFlySkin.setGpsFix += (time, lat, lon, alt, speed, fix, heading, visible, tracked) =>
                add(new Event { GpsTime = time, Lat = lat, Lon = lon });
            DragonFlySkin.DragonFlySkin.message += text => add(new Event { Message = text });
        }

        private static void add(Event e)
        {
            lock (All)
            {
                All.Add(e);
                Monitor.PulseAll(All);
            }
        }

        /// <summary>A mark: only events after it count in waits.</summary>
        internal static int Mark
        {
            get { lock (All) return All.Count; }
        }

        internal static List<Event> Since(int mark)
        {
            lock (All) return All.Skip(mark).ToList();
        }

        internal static Event WaitFor(int mark, Func<Event, bool> match, int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (All)
            {
                for (int i = mark; ; i++)
                {
                    while (i >= All.Count)
                    {
                        int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                        if (left <= 0 || !Monitor.Wait(All, left))
                            return null;
                    }
                    if (match(All[i]))
                        return All[i];
                }
            }
        }

        internal static T Frame<T>(int mark, int measurementId, int timeoutMs, Func<T, bool> match = null) where T : FrameBase
        {
            Event e = WaitFor(mark, x => x.Frame is T && x.MeasurementId == measurementId && (match == null || match((T)x.Frame)), timeoutMs);
            return e == null ? null : (T)e.Frame;
        }
    }

    /// <summary>
    /// The stand-in and one open device, shared by the tests of the "FireFly" collection (open and
    /// close take seconds). The stand-in asks for 1024 IQ samples every 3 s, which the device's
    /// replay source answers from the driver's replay file once a capture is put there (F11).
    /// </summary>
    public sealed class FireFlyFixture : IDisposable
    {
        internal static readonly string ReplayFile = Path.Combine(Path.GetTempPath(), "cdmaData1932_5.bin");
        internal const int DeviceId = 1;
        internal readonly FireFlyStandIn StandIn;
        internal readonly Device Device;

        public FireFlyFixture()
        {
            StandIn = FireFlyStandIn.Start("48.1374", "11.5755", "10", "--send-data", "1024");
            Device = new Device(DeviceId, "127.0.0.1");
            Device.open();
        }

        public void Dispose()
        {
            Device.close();
            StandIn.Dispose();
            // The replay file stays: the devices of other test runs may be opening it right now.
        }
    }

    [CollectionDefinition("FireFly")]
    public class FireFlyCollection : ICollectionFixture<FireFlyFixture>
    {
    }
}
