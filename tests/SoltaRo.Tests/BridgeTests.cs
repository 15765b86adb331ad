/*
 * Tests drive the bridge's function table through a NativeHost as a native caller would, covering
 * the driver and measurement slot tables, refusals returned as -1 or thrown, per-measurement
 * sequence numbering, frame-to-record conversion and the cap on records delivered to the data
 * event. Each test builds its own host in a using block, so tables and records start empty every
 * time. Frames are pushed straight into the host's EventReceiver, and they come back as records
 * only after OnEvent has handed the bridge host.Event.
 */
using System;
using System.Linq;
using ELVINIX.Frames;
using Xunit;

// Frames reach every bridge through the skin's static setFrame event, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoltaRo.Tests
{
    /// <summary>
    /// The bridge's tables, refusals, records and call limit, through the Bridge functions as a
    /// native host calls them. No device: the skin stays unauthorized (no BridgeInitialize).
    /// </summary>
    public unsafe class BridgeTests
    {
        [Fact]
        public void AnUnauthorizedSkinIgnoresTheDriverTheBridgeNumbers()
        {
            using (var host = new NativeHost())
            {
                Assert.Equal(1, host.AddDriver("127.0.0.1"));
                // AddDriver returned id 1, yet Open still throws because the unauthorized skin
                // never took the driver; the message check pins this refusal rather than some
                // other InvalidOperationException.
                var e = Assert.Throws<InvalidOperationException>(() => host.Bridge->Open(1));
                Assert.Contains("not added", e.Message);
            }
        }

        [Fact]
        public void DriverIdsRunFromSlotOneAndAFullTableGivesMinusOne()
        {
            using (var host = new NativeHost())
            {
                // Ids 1 through 99 fill the driver table, so it holds 99 slots starting at one,
                // and the hundredth call gets -1.
                for (int i = 1; i < 100; i++)
                {
                    Assert.Equal(i, host.AddDriver("127.0.0.1"));
                }
                Assert.Equal(-1, host.AddDriver("127.0.0.1"));
                // Closing driver 7 frees a slot, and the next AddDriver reuses 7 because it is the
                // only free one.
                host.Bridge->Close(7);
                Assert.Equal(7, host.AddDriver("127.0.0.1"));
            }
        }

        [Fact]
        public void MeasurementIdsRunFromZeroAndRefusalsGiveMinusOne()
        {
            using (var host = new NativeHost())
            {
                int driverId = host.AddDriver("127.0.0.1");
                // driverId + 1 was never added, so the measurement is refused with -1 rather than
                // an exception.
                Assert.Equal(-1, host.Bridge->AddMeasurement(driverId + 1, Measurements.Umts));
                // 500 measurements take ids 0 through 499; the 501st call is refused with -1
                // whatever its type.
                for (int i = 0; i < 500; i++)
                {
                    Assert.Equal(i, host.Bridge->AddMeasurement(driverId, Measurements.Umts));
                }
                Assert.Equal(-1, host.Bridge->AddMeasurement(driverId, Measurements.Spectrum));

                // Deleting measurement 3 leaves a gap that the calls below must tolerate and that
                // the last AddMeasurement fills again.
                host.Bridge->DeleteMeasurement(3);
                // An emptied slot is ignored; an id outside the table throws.
                host.Bridge->StartMeasurement(3);
                host.Bridge->StopMeasurement(3);
                host.Bridge->ChangeMeasurement(3, 0xFF);
                // Built on the stack so its address can go to SetParameter, which takes a pointer.
                SuperDuperFlySkinVariant value = new SuperDuperFlySkinVariant { type = 0, intValue = 1 };
                host.Bridge->SetParameter(3, 1, 0, &value);
                // 500 is one past the last slot, so this call throws instead of being ignored like
                // the emptied slot 3.
                Assert.Throws<IndexOutOfRangeException>(() => host.Bridge->StartMeasurement(500));
                // The refilled id is 3, the only free slot, even though the type differs from the
                // deleted one.
                Assert.Equal(3, host.Bridge->AddMeasurement(driverId, Measurements.Spectrum));
            }
        }

        [Fact]
        public void SequenceNumbersRiseWhenTheFrameTypeDoesNotRise()
        {
            using (var host = new NativeHost())
            {
                int measId = host.Bridge->AddMeasurement(host.AddDriver("127.0.0.1"), Measurements.Umts);
                // Trace: types 0, 1 and 2 each rise, so all get 0; the next 0 does not rise above
                // 2, so the number goes to 1; the following 1 rises above 0 and keeps 1.
                int[] numbers = new[] { 0, 1, 2, 0, 1 }.Select(type => host.Bridge->GetSequenceNumber(measId, type)).ToArray();
                Assert.Equal(new[] { 0, 0, 0, 1, 1 }, numbers);
                // Unknown measurement ids, whether past the end or negative, give 0 instead of
                // throwing.
                Assert.Equal(0, host.Bridge->GetSequenceNumber(measId + 1, 0));
                Assert.Equal(0, host.Bridge->GetSequenceNumber(-1, 0));
            }
        }

        [Fact]
        public void FramesBecomeNativeRecordsWithTheirSequenceNumbers()
        {
            using (var host = new NativeHost())
            {
                int driverId = host.AddDriver("127.0.0.1");
                int umts = host.Bridge->AddMeasurement(driverId, Measurements.Umts);
                int lte = host.Bridge->AddMeasurement(driverId, Measurements.Lte);
                // Without this registration the bridge has nowhere to deliver records, and
                // host.Records would stay empty.
                host.Bridge->OnEvent(host.Event);
                EventReceiver receiver = host.Receiver;

                // Two timestamp-then-carrier sweeps give each frame type the sequence numbers 0
                // then 1 on the UMTS measurement.
                for (int sweep = 0; sweep < 2; sweep++)
                {
                    var ts = new TimestampFrame(driverId, umts, FrameBase.FramesType.FRAME_3G_TIMESTAMP) { TimeStamp = 10.5f + sweep };
                    receiver.setFrame(driverId, umts, (int)ts.FrameType, ts);
                    var carrier = new ThreeGCarrierFrame(driverId, umts) { Carrier = 2112.4e6, CarrierError = 0.25f, CarrierFrequencyState = 2 };
                    receiver.setFrame(driverId, umts, (int)carrier.FrameType, carrier);
                }
                var lteTs = new TimestampFrame(driverId, lte, FrameBase.FramesType.FRAME_LTE_TIMESTAMP) { TimeStamp = 3.25f };
                receiver.setFrame(driverId, lte, (int)lteTs.FrameType, lteTs);
                // The same LTE timestamp is sent twice, so the second gets sequence number 1
                // because the type did not rise.
                receiver.setFrame(driverId, lte, (int)lteTs.FrameType, lteTs);
                var spectrum = new SpectrumFrame(driverId, lte);
                receiver.setFrame(driverId, lte, (int)spectrum.FrameType, spectrum);
                var status = new ReceiverStatusFrame(driverId) { DeviceId = driverId, Temperature = 41.5f, Dac = 1234, GainState = 3, GpsSatellites = 7, GpsHdop = 1.5f, PercentComplete = 0.5f };
                receiver.setFrame(driverId, 3843, (int)status.FrameType, status);
                var gps = new GpsFrame(3841);
                DateTime time = new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc);
                gps.SetGpsData(time, 48.125, 11.5, 520f, 3f, 2, 90.0, 9, 8);
                receiver.setFrame(driverId, 3841, (int)gps.FrameType, gps);

                var records = host.Records;
                // 2 UMTS timestamps + 2 carriers + 2 LTE timestamps + 1 status + 1 GPS = 8, so the
                // spectrum frame adds no record.
                Assert.Equal(8, records.Count);
                var umtsTs = records.OfType<UmtsTimeStamp>().ToArray();
                var carriers = records.OfType<UmtsCarrier>().ToArray();
                // LTE timestamps come in the same layout, told apart by the technology.
                Assert.Equal(new[] { ResultFrame.Type.Umts, ResultFrame.Type.Umts, ResultFrame.Type.Lte, ResultFrame.Type.Lte },
                    umtsTs.Select(r => r.result.technology).ToArray());
                Assert.Equal(new[] { 0, 1, 0, 1 }, umtsTs.Select(r => r.result.sequenceNumber).ToArray());
                Assert.Equal(new[] { 10.5f, 11.5f, 3.25f, 3.25f }, umtsTs.Select(r => r.timeStamp).ToArray());
                Assert.Equal(Frame.Type.Result, umtsTs[0].result.frame.type);
                Assert.Equal(driverId, umtsTs[0].result.frame.deviceId);
                Assert.Equal(umts, umtsTs[0].result.measurementId);
                Assert.Equal(lte, umtsTs[2].result.measurementId);

                Assert.Equal(new[] { 0, 1 }, carriers.Select(r => r.result.sequenceNumber).ToArray());
                Assert.Equal(1, carriers[0].result.subType);
                Assert.Equal(2, carriers[0].carrierFrequencyState);
                Assert.Equal(0.25f, carriers[0].carrierError);
                Assert.Equal(2112.4e6, carriers[0].carrier);

                ReceiverStatus rs = records.OfType<ReceiverStatus>().Single();
                Assert.Equal(Frame.Type.ReceiverStatus, rs.frame.type);
                Assert.Equal(driverId, rs.frame.deviceId);
                Assert.Equal(41.5f, rs.temperature);
                // frequencyLock and mode were never set on the status frame, so these values come
                // from the bridge's own conversion.
                Assert.Equal(-1, rs.frequencyLock);
                Assert.Equal(7, rs.gpsSatellites);
                Assert.Equal(1.5f, rs.gpsHdop);
                Assert.Equal(driverId, rs.deviceId);
                Assert.Equal(2, rs.mode);
                Assert.Equal(1234, rs.dac);
                Assert.Equal(3, rs.gainState);
                Assert.Equal(0.5f, rs.percentComplete);

                Gps g = records.OfType<Gps>().Single();
                Assert.Equal(Frame.Type.Gps, g.frame.type);
                Assert.Equal(driverId, g.frame.deviceId);
                // The GPS time arrives as a Windows file time (100 ns ticks since 1601 UTC), not
                // as a DateTime.
                Assert.Equal(time.ToFileTime(), g.gpsTime);
                Assert.Equal(48.125, g.lat);
                Assert.Equal(11.5, g.lon);
                Assert.Equal(520.0, g.altitude);
                // type, heading and the satellite counts come from the sixth through ninth
                // SetGpsData arguments; the 3f argument is not checked.
                Assert.Equal(2, g.type);
                Assert.Equal(90.0, g.heading);
                Assert.Equal(9, g.satellitesVisible);
                Assert.Equal(8, g.satellitesTracked);
            }
        }

        [Fact]
        public void OnlyTheFirst9000RecordsReachTheDataEvent()
        {
            using (var host = new NativeHost())
            {
                host.Bridge->OnEvent(host.Event);
                EventReceiver receiver = host.Receiver;
                var status = new ReceiverStatusFrame(1);
                // 9001 identical status frames are one more than the cap, so exactly one must be
                // dropped.
                for (int i = 0; i < 9001; i++)
                {
                    receiver.setFrame(1, 3843, (int)status.FrameType, status);
                }
                Assert.Equal(9000, host.Records.Count);
                // The cap does not mark measurement 0 active; no measurement was added in this
                // test.
                Assert.False(host.Bridge->IsActive(0));
            }
        }
    }
}
