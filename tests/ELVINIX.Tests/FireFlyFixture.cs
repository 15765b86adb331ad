using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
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
    /// close take seconds). The IQ replay file the driver looks for is written first, so the
    /// device's replay source answers the stand-in's data requests.
    /// </summary>
    public sealed class FireFlyFixture : IDisposable
    {
        internal static readonly string ReplayFile = Path.Combine(Path.GetTempPath(), "cdmaData1932_5.bin");
        internal const int DeviceId = 1;
        internal readonly FireFlyStandIn StandIn;
        internal readonly Device Device;

        public FireFlyFixture()
        {
            writeReplayFile(ReplayFile, 1024);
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

        /// <summary>A capture file as the IQ measurement writes it (big-endian), with a ramp as samples.</summary>
        private static void writeReplayFile(string path, int samples)
        {
            var body = new List<byte>();
            Action<ulong, int> put = (v, n) => { for (int i = n - 1; i >= 0; i--) body.Add((byte)(v >> (8 * i))); };
            Action<double> putDouble = v => put((ulong)BitConverter.DoubleToInt64Bits(v), 8);
            put(0xADF8188F, 4);
            put(0x089DC0DA, 4);
            put(16, 8);
            body.AddRange(Encoding.ASCII.GetBytes("replay test\0\0\0\0\0"));
            put(0xCC14BB9B, 4);
            put(216, 8);
            putDouble(1932.5e6);
            putDouble(1.2288e6);
            putDouble(1.2288e6);
            put(BitConverter.ToUInt32(BitConverter.GetBytes(0.5f), 0), 4);
            put(BitConverter.ToUInt32(BitConverter.GetBytes(20f), 0), 4);
            putDouble(48.1);
            putDouble(11.5);
            put(0, 4);
            put(0, 4);
            body.AddRange(new byte[16 + 16 + 128]);
            put(0xAD0092CE, 4);
            put((ulong)samples * 4 + 12, 8);
            put(1, 4);
            put((ulong)samples * 4, 8);
            for (int i = 0; i < samples; i++)
                put((ulong)i, 4);
            // Left as it is when it holds these bytes already: a device's replay source may hold it.
            // Else written beside it and renamed over it, so a device of another test run opening it
            // at the same time never reads it half written.
            if (File.Exists(path) && File.ReadAllBytes(path).SequenceEqual(body))
                return;
            string part = path + "." + System.Diagnostics.Process.GetCurrentProcess().Id;
            File.WriteAllBytes(part, body.ToArray());
            if (File.Exists(path))
                File.Replace(part, path, null);
            else
                File.Move(part, path);
        }
    }

    [CollectionDefinition("FireFly")]
    public class FireFlyCollection : ICollectionFixture<FireFlyFixture>
    {
    }
}
