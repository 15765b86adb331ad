/*
 * Drives the bridge the way a native host does, through NativeHost's unmanaged bridge block and
 * its record callback. The first test only adds and removes drivers, and probes the managed skin
 * behind the bridge by opening GPS entries, which connect nothing. The second starts a FireFly
 * receiver process with FireFlyStandIn, opens a UMTS measurement, and waits on the records
 * NativeHost copies. It then checks how the sweep numbers, the carrier, the GPS and the status
 * records relate.
 */
using System;
using System.Linq;
using System.Threading;
using ELVINIX.Tests;
using Xunit;

namespace SoltaRo.Tests
{
    /// <summary>
    /// The bridge as the native host drives it, against the FireFly stand-in on 127.0.0.1.
    /// </summary>
    public unsafe class DeviceTests
    {
        /// <summary>
        /// F1 on the skin the bridge authorized: one device a port, model 66 attaches GPS to the
        /// device on its port, and the deletions. No device is opened, so none is needed.
        /// </summary>
        [Fact]
        public void TheAuthorizedSkinKeepsOneDeviceAPortAndAttachesGps()
        {
            using (var host = new NativeHost())
            {
                host.Bridge->Initialize();
                // The int-sized slot after the bridge block's first one holds a GCHandle value;
                // rebuilding the handle from it gives the skin object the bridge created in
                // Initialize.
                var skin = (ELVINIX.DragonFlySkin.DragonFlySkin)((System.Runtime.InteropServices.GCHandle)(IntPtr)(*((int*)host.Bridge + 1))).Target;
                // Tells whether the skin holds a driver by opening it: an
                // InvalidOperationException mentioning "not added" means absent, and any other
                // exception fails the test. It is only used on entries that open nothing, or on
                // ones already deleted.
                Func<int, bool> added = id =>
                {
                    try { skin.open(id); return true; }  // only GPS entries: they open nothing
                    catch (InvalidOperationException e) when (e.Message.Contains("not added")) { return false; }
                };
                int device = host.AddDriver("127.0.0.1");
                // Same port as the first device, so the skin keeps only the first, as
                // added(second) shows below.
                int second = host.AddDriver("127.0.0.1");
                int gps = host.AddDriver("127.0.0.1", 66);
                // A model 66 entry on a port with no device attaches to nothing and is not kept.
                int lonelyGps = host.AddDriver("no-device-here", 66);
                int spare = host.AddDriver("spare");
                Assert.False(added(second));
                Assert.True(added(gps));
                Assert.False(added(lonelyGps));
                // Measurement calls on the GPS driver are ignored, not thrown.
                int onGps = host.Bridge->AddMeasurement(gps, Measurements.Umts);
                host.Bridge->StartMeasurement(onGps);
                host.Bridge->StopMeasurement(onGps);
                host.Bridge->DeleteMeasurement(onGps);

                host.Bridge->RemoveDriver(spare);
                Assert.False(added(spare));
                // Removes the device on the port, but the GPS entry on it stays until deleteAll.
                skin.deleteDriversOnPort("127.0.0.1");
                Assert.False(added(device));
                Assert.True(added(gps));
                skin.deleteAll();
                Assert.False(added(gps));
            }
        }

        [Fact]
        public void TheBridgeDrivesTheReceiverAndDeliversItsRecords()
        {
            // The using blocks unwind inner first, so the bridge is disposed before the receiver
            // process is killed.
            using (FireFlyStandIn.Start("48.1374", "11.5755", "10"))
            using (var host = new NativeHost())
            {
                // Hands the bridge the DataEvent whose callback copies each record into
                // host.Records.
                host.Bridge->OnEvent(host.Event);
                host.Bridge->Initialize();
                int driverId = host.AddDriver("127.0.0.1");
                host.Bridge->Open(driverId);
                int umts = host.Bridge->AddMeasurement(driverId, Measurements.Umts);
                // The variant's type picks its field here: 1 goes with doubleValue, 0 with
                // intValue.
                var frequency = new SuperDuperFlySkinVariant { type = 1, doubleValue = 2112.4e6 };
                host.Bridge->SetParameter(umts, 13, 0, &frequency);
                var tracking = new SuperDuperFlySkinVariant { type = 0, intValue = 1 };
                host.Bridge->SetParameter(umts, 249, 0, &tracking);
                host.Bridge->StartMeasurement(umts);
                // Records returns a fresh copy on each call, so this poll sees the callbacks'
                // progress without holding their lock.
                Assert.True(WaitFor(() => host.Records.OfType<UmtsCarrier>().Count() >= 2
                                          && host.Records.OfType<Gps>().Any()
                                          && host.Records.OfType<ReceiverStatus>().Any(), 30000));
                host.Bridge->StopMeasurement(umts);
                // Lets records already on their way arrive, so they don't raise the timestamp
                // count taken next.
                Thread.Sleep(500);

                // A frame mask that keeps the timestamp alone: the single sweep brings no carrier.
                int timestamps = host.Records.OfType<UmtsTimeStamp>().Count();
                host.Bridge->ChangeMeasurement(umts, 1);
                host.Bridge->SingleSweepMeasurement(umts);
                Assert.True(WaitFor(() => host.Records.OfType<UmtsTimeStamp>().Count() > timestamps, 10000));
                // Gives any carrier from the single sweep time to arrive, so the check that the
                // last result is a timestamp would catch it.
                Thread.Sleep(1000);
                host.Bridge->DeleteMeasurement(umts);
                host.Bridge->Close(driverId);
                host.Bridge->RemoveDriver(driverId);

                var results = host.Records.Where(r => r is UmtsTimeStamp || r is UmtsCarrier).ToList();
                Assert.IsType<UmtsTimeStamp>(results.Last());
                // Each sweep's timestamp and carrier share one number; the sweeps count up from 0.
                int sweep = -1;
                foreach (object record in results)
                {
                    if (record is UmtsTimeStamp ts)
                    {
                        Assert.Equal(++sweep, ts.result.sequenceNumber);
                        Assert.Equal(umts, ts.result.measurementId);
                        Assert.Equal(driverId, ts.result.frame.deviceId);
                    }
                    else
                    {
                        var carrier = (UmtsCarrier)record;
                        Assert.Equal(sweep, carrier.result.sequenceNumber);
                        Assert.Equal(2112.4e6, carrier.carrier);
                        Assert.Equal(2, carrier.carrierFrequencyState);
                    }
                }

                Gps gps = host.Records.OfType<Gps>().Last();
                Assert.Equal(48.1374, gps.lat, 3);
                // Only an upper bound above the start: the receiver was started with speed 10, so
                // the longitude may move off its start value.
                Assert.InRange(gps.lon, 11.5755, 11.6);
                // gpsTime is a Windows file time, in 100 ns ticks since 1601 UTC.
                Assert.InRange(DateTime.FromFileTimeUtc(gps.gpsTime), DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(1));
                Assert.InRange(host.Records.OfType<ReceiverStatus>().Last().temperature, 30f, 45f);
            }
        }

        /// <summary>
        /// Checks the condition before the deadline, so it runs at least once even when timeoutMs
        /// is 0; otherwise it polls every 100 ms and returns as soon as the condition holds.
        /// </summary>
        static bool WaitFor(Func<bool> condition, int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }
    }
}
