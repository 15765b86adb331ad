using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ELVINIX.FireFly;
using ELVINIX.Frames;
using Xunit;

namespace ELVINIX.Tests
{
    /// <summary>
    /// The driver's jobs F2-F12 against the FireFly stand-in, behind the authorization: the tests
    /// drive Device and its measurements directly, and the skin only where no authorization is
    /// needed. F1 runs through the bridge's authorized skin (SoltaRo.Tests).
    /// </summary>
    [Collection("FireFly")]
    public class DriverJobTests
    {
        private readonly FireFlyFixture _fx;
        private Device Dev { get { return _fx.Device; } }

        public DriverJobTests(FireFlyFixture fx)
        {
            _fx = fx;
        }

        [Fact]
        public void F2_OpenCloseAndOpenAgain_AndAPortWithNoDeviceFails()
        {
            // The stand-in serves one link at a time, so a second device gets no ack.
            int mark = Events.Mark;
            var silent = new Device(2, "127.0.0.1");
            var e = Assert.Throws<InvalidOperationException>(() => silent.open());
            Assert.Contains("Could not open port", e.Message);
            Assert.NotNull(Events.WaitFor(mark, x => x.Message != null && x.Message.Contains("Could not open port"), 1000));

            int line = _fx.StandIn.Output.Count;
            Dev.close();
            Assert.True(_fx.StandIn.WaitForOutput("FireFly: boot", 1000, line));
            mark = Events.Mark;
            Dev.open();
            Assert.NotNull(Events.Frame<ReceiverStatusFrame>(mark, 3843, 3000));
            Assert.Equal(2024061500.0, getLimit(1104));
        }

        private double getLimit(int parameter)
        {
            object value = null, min = null, max = null;
            Dev.getParameterLimits(0, parameter, 0, ref value, ref min, ref max);
            return (double)value;
        }

        [Fact]
        public void F3_MeasurementLifecycle_SweepsStartsStopsAndDeletes()
        {
            const int id = 10;
            Dev.addMeasurement(30, id);
            Dev.setParameter(id, 13, 0, 2140e6);
            // The span is an int, as a bridge variant of type 0 gives it.
            Dev.setParameter(id, 14, 0, 20000000);
            Dev.setParameter(id, 94, 0, 200);
            Dev.setFrameMask(id, 1);
            Assert.Equal(1, Dev.getFrameMask(id));

            int mark = Events.Mark;
            Dev.singleSweep(id);
            SpectrumFrame s = Events.Frame<SpectrumFrame>(mark, id, 3000);
            Assert.NotNull(s);
            Assert.Equal(200, s.N);
            Assert.Equal(2130e6, s.Start);
            Assert.Equal(20e6, s.Span);
            // The strongest bin lies on the strongest carrier in the span (2137.5 MHz, -50 dBm).
            int peak = Array.IndexOf(s.SpectrumArray, s.SpectrumArray.Max());
            Assert.InRange(s.Start + s.Span * peak / (s.N - 1), 2137.4e6, 2137.6e6);
            Assert.Equal(-50.0, s.SpectrumArray[peak], 0);
            Assert.NotNull(Events.Frame<ReceiverScheduleFrame>(mark, id, 1000));

            // Started, it sweeps again and again.
            mark = Events.Mark;
            Dev.startMeasurement(id);
            Assert.NotNull(Events.Frame<SpectrumFrame>(mark, id, 10000));
            Assert.NotNull(Events.Frame<SpectrumFrame>(Events.Mark, id, 10000));
            DateTime before = DateTime.UtcNow;
            Dev.stopMeasurement(id);
            Assert.True((DateTime.UtcNow - before).TotalSeconds < 5, "stop waits for the device's STOPPED");
            Dev.deleteMeasurement(id);
            Assert.True(_fx.StandIn.WaitForOutput("deleted measurement " + id, 3000));
        }

        // LTE TDD (9001) makes the same Lte measurement as FDD; the IQ capture (31400) is tested with
        // its replay (F11).
        [Theory]
        [InlineData(1024, 21)]
        [InlineData(4301, 22)]
        [InlineData(41, 23)]
        [InlineData(350, 24)]
        [InlineData(9000, 25)]
        [InlineData(31401, 26)]
        public void F4_EachMeasurementType_YieldsItsFrames(int type, int id)
        {
            Type[] expected;
            Dev.addMeasurement(type, id);
            // Whole frequencies are mostly ints, as a bridge variant of type 0 gives them.
            switch (type)
            {
                case 1024:
                    Dev.setParameter(id, 13, 0, new[] { 1932.5e6, 1935e6, 1960e6 });
                    expected = new[] { typeof(ChannelPowerFrame) };
                    break;
                case 4301:
                    Dev.setParameter(id, 13, 0, 2112400000);
                    Dev.setParameter(id, 249, 0, 1);
                    Dev.setParameter(id, 6010, 0, new[] { 17, 300 });
                    expected = new[] { typeof(TimestampFrame), typeof(ThreeGCarrierFrame), typeof(ThreeGPrimarySchScanFrame),
                        typeof(ThreeGScramblingCodeTopNFrame), typeof(ThreeGscMultipathTopNFrame), typeof(ThreeGScramblingCodeListFrame),
                        typeof(ThreeGZoomedCPICH) };
                    break;
                case 41:
                    Dev.setParameter(id, 13, 0, 881520000);
                    expected = new[] { typeof(TimestampFrame), typeof(CdmaCarrierFrame), typeof(CdmaAllPilotsFrame),
                        typeof(CdmaPilotTopNListMultipathFrame), typeof(CdmaZoomedPilotFrame) };
                    break;
                case 350:
                    Dev.setParameter(id, 552, 0, 935200000);
                    Dev.setParameter(id, 553, 0, 945.2e6);
                    expected = new[] { typeof(TimestampFrame), typeof(GsmAllBchFrame), typeof(GsmBchTopNListFrame),
                        typeof(GsmTopNListBsicFrame), typeof(GsmMultipathBchTopNListFrame) };
                    break;
                case 31401:
                    Dev.setParameter(id, 13, 0, 1000000000);
                    Dev.setParameter(id, 14, 0, 10000000);
                    expected = new[] { typeof(SpectrumFrame), typeof(TestMeasFrame) };
                    break;
                default:
                    Dev.setParameter(id, 552, 0, 2110000000);
                    Dev.setParameter(id, 553, 0, 2130e6);
                    Dev.setParameter(id, 8000, 0, 5e6);
                    expected = new[] { typeof(LTEAllChannelFrame), typeof(LteTopNListFrame), typeof(LteMibSibFrame),
                        typeof(LteRsPowerFrame), typeof(LtePciListFrame), typeof(LteDelayProfileFrame) };
                    break;
            }
            int mark = Events.Mark;
            Dev.singleSweep(id);
            Assert.NotNull(Events.Frame<ReceiverScheduleFrame>(mark, id, 3000));
            Thread.Sleep(200);
            List<object> frames = Events.Since(mark).Where(x => x.MeasurementId == id).Select(x => x.Frame).ToList();
            Dev.deleteMeasurement(id);
            foreach (Type t in expected)
                Assert.Contains(frames, f => f.GetType() == t);

            switch (type)
            {
                case 1024:
                    // Four detectors, one power per channel, computed at each channel.
                    var powers = frames.OfType<ChannelPowerFrame>().ToList();
                    Assert.Equal(4, powers.Select(p => p.FrameType).Distinct().Count());
                    Assert.All(powers, p => Assert.Equal(new[] { 1932.5e6, 1935e6, 1960e6 }, p.Frequency));
                    break;
                case 350:
                    // One channel each 200 kHz from start to stop.
                    GsmAllBchFrame bch = frames.OfType<GsmAllBchFrame>().Single();
                    Assert.Equal(935.2e6, bch.Start);
                    Assert.Equal(10e6f, bch.Span);
                    Assert.Equal(51, bch.N);
                    break;
                case 9000:
                    // One bin each channel bandwidth from start to stop.
                    LTEAllChannelFrame all = frames.OfType<LTEAllChannelFrame>().Single();
                    Assert.Equal(2110e6, all.Start);
                    Assert.Equal(20e6f, all.Span);
                    break;
            }
        }

        [Fact]
        public void F5_SweepSchedule_ByTimeByWheelPulsesAndByGpsDistance()
        {
            const int id = 40;
            FireFlyStandIn standIn = _fx.StandIn;
            Dev.addMeasurement(30, id);
            Dev.setParameter(id, 13, 0, 900e6);
            Dev.setParameter(id, 14, 0, 1e6);
            Assert.NotNull(Events.WaitFor(Events.Mark, x => x.Frame is GpsFrame, 15000));

            // GPS distance: the host itself sweeps each given distance at the GPS speed, so a
            // shorter distance gives the next sweeps sooner than a longer one. The shorter one is
            // an int, as a bridge variant of type 0 gives it.
            Func<object, TimeSpan> threeSweeps = distance =>
            {
                Dev.setParameter(id, 803, 0, distance);
                Assert.NotNull(Events.Frame<SpectrumFrame>(Events.Mark, id, 15000));
                DateTime first = DateTime.UtcNow;
                for (int n = 0; n < 3; n++)
                    Assert.NotNull(Events.Frame<SpectrumFrame>(Events.Mark, id, 15000));
                return DateTime.UtcNow - first;
            };
            TimeSpan near = threeSweeps(2), far = threeSweeps(10.0);
            Assert.True(far > near, "3 sweeps each 10 m took " + far + ", each 2 m " + near);

            // Time, straight from GPS distance: the device is told a sweep each 0.4 s and no wheel
            // pulses. The host's GPS sweeps end, and the measurement, never started, stays so.
            int line = standIn.Output.Count;
            Dev.setParameter(id, 804, 0, 1);
            Dev.setParameter(id, 43, 0, 0.4);
            Assert.True(standIn.WaitForOutput("measurement 40 parameter 43 = 0.4", 3000, line));
            Assert.True(standIn.WaitForOutput("measurement 40 parameter 699 = 0", 3000, line));
            Thread.Sleep(400);
            Assert.Null(Events.Frame<SpectrumFrame>(Events.Mark, id, 2000));

            // Wheel pulses: 100 pulses on 30 m, a sweep each 10 m = 33 pulses, and no time period.
            line = standIn.Output.Count;
            Dev.setParameter(id, 804, 0, 0);
            Dev.setParameter(id, 814, 0, 100);
            Dev.setParameter(id, 815, 0, 30.0);
            Dev.setParameter(id, 803, 0, 10.0);
            Dev.setParameter(id, 812, 0, 1);
            Assert.True(standIn.WaitForOutput("measurement 40 parameter 699 = 33", 3000, line));
            Assert.True(standIn.WaitForOutput("measurement 40 parameter 43 = 0", 3000, line));
            Dev.deleteMeasurement(id);
        }

        [Fact]
        public void F6_UbloxGps_GivesFixesSatellitesStatusFieldsAndAiding()
        {
            int mark = Events.Mark;
            Event fix = Events.WaitFor(mark, x => x.Frame == null && x.Message == null, 15000);
            Assert.NotNull(fix);
            // The stand-in starts at 48.1374 N 11.5755 E and drives east at 10 m/s.
            Assert.InRange(fix.Lat, 48.1373, 48.1375);
            Assert.InRange(fix.Lon, 11.5755, 11.60);
            Assert.InRange((fix.GpsTime - DateTime.UtcNow).TotalSeconds, -5, 25);
            GpsFrame gps = Events.Frame<GpsFrame>(mark, 3841, 3000);
            Assert.Equal(10.0, gps.Velocity, 1);
            Assert.Equal(90.0, gps.Heading, 1);
            GpsSatelliteFrame sats = Events.Frame<GpsSatelliteFrame>(mark, 3841, 3000);
            Assert.NotNull(sats);
            ReceiverStatusFrame status = Events.Frame<ReceiverStatusFrame>(mark, 3843, 3000, f => f.GpsFix == 3);
            Assert.Equal(8, status.GpsSatellites);
            Assert.Equal(1.6f, status.GpsPdop, 2);
            // Time and speed go back to the receiver.
            Assert.True(_fx.StandIn.WaitForOutput("1PPS time for packet", 3000));
            Assert.True(_fx.StandIn.WaitForOutput("driver parameter 1000 = 0x41200000", 3000));
            // Aiding: after its 3D seconds the host collects the receiver's almanacs, one for
            // each of the 8 healthy satellites.
            Assert.NotNull(Events.Frame<ReceiverStatusFrame>(mark, 3843, 30000, f => f.PercentComplete >= 0.999f));
        }

        [Fact]
        public void F7_ReceiverStatusAndMessages()
        {
            int mark = Events.Mark;
            ReceiverStatusFrame status = Events.Frame<ReceiverStatusFrame>(mark, 3843, 3000, f => f.Temperature != 0);
            Assert.InRange(status.Temperature, 33.9f, 42.1f);
            Assert.NotNull(Events.Frame<ReceiverStatusFrame>(mark, 3843, 3000, f => f.GainState == 1 || f.GainState == 2));
            // The receiver reports the memory it takes for a new measurement.
            Dev.addMeasurement(31401, 50);
            Assert.NotNull(Events.WaitFor(mark, x => x.Message != null && x.Message.Contains("20320000"), 3000));
            Dev.deleteMeasurement(50);
        }

        [Fact]
        public void F8_DeviceMaintenanceCommands()
        {
            Dev.setStatusLed(1);
            Dev.setTempLed(1);
            Dev.setFeBits(0x15);
            Dev.setDac(0x800);
            Dev.setPll(0x1234);
            Dev.sendTiger(Enumerable.Range(0, 300).Select(i => (ushort)i).ToArray());
            Dev.setFlashPeriod(0.5f);
            Assert.True(Dev.pgmDacValue(2100, 37.5f));
            Assert.True(Dev.ack());
            Assert.True(Dev.stackReport());
            Dev.setDriverParameter(2001, 0, 1234.5678);
            Dev.sendDeviceParameters();
            FireFlyStandIn s = _fx.StandIn;
            Assert.True(s.WaitForOutput("board command 50 = 0x15", 2000));
            Assert.True(s.WaitForOutput("board command 51 = 0x1", 2000));
            Assert.True(s.WaitForOutput("board command 52 = 0x1", 2000));
            Assert.True(s.WaitForOutput("board command 55 = 0x800", 2000));
            Assert.True(s.WaitForOutput("board command 56 = 0x1234", 2000));
            Assert.True(s.WaitForOutput("tiger words 300 received 300", 2000));
            Assert.True(s.WaitForOutput("flash period = 0x3F000000", 2000));
            // A double goes as two words; the stand-in shows the first, the low word.
            Assert.True(s.WaitForOutput("driver parameter 2001 = 0x6D5CFAAD", 2000));
        }

        [Fact]
        public void F9_Identity()
        {
            Assert.Equal("FF0170000001", Dev.getSerialNumber());
            Assert.Equal("FireFly-K2", Dev.getModel());
            Assert.Equal("UBX+DATA", Dev.getOption());
            Assert.Equal(0.0, getLimit(1103));
        }

        [Fact]
        public void F10_EepromWriteThenRead()
        {
            byte[] data = Enumerable.Range(0, 600).Select(i => (byte)(i * 7)).ToArray();
            int mark = Events.Mark;
            Dev.writeEeProm(100, data.Length, data);
            EePromWriteFrame written = Events.Frame<EePromWriteFrame>(mark, 3846, 3000);
            Assert.Equal(0u, written.status);
            Dev.readEeProm(100, data.Length);
            EePromFrame read = Events.Frame<EePromFrame>(mark, 3846, 3000);
            Assert.Equal(data, read.Data);
        }

        [Fact]
        public void F4_F11_IqCaptureToAFile_IsReplayedToTheReceiversDataRequests()
        {
            // The capture: as many samples as the stand-in asks for every 3 s, written beside the
            // replay file and renamed over it, so a device of a parallel test run never opens it
            // half written.
            const int id = 60;
            string part = FireFlyFixture.ReplayFile + "." + Process.GetCurrentProcess().Id;
            Dev.addMeasurement(31400, id);
            Dev.setParameter(id, 31401, 0, part);
            Dev.setParameter(id, 13, 0, 1932.5e6);
            Dev.setParameter(id, 95, 0, 1.25e6);
            Dev.setParameter(id, 31400, 0, 1024.0);
            Dev.setParameter(id, 31402, 0, "Drive test, Straße 5");
            int mark = Events.Mark, line = _fx.StandIn.Output.Count;
            Dev.singleSweep(id);
            Assert.NotNull(Events.Frame<IqStatusFrame>(mark, id, 5000, f => f.State == IqStatusFrame.IqState.STATE_COMPLETE));
            Dev.deleteMeasurement(id);
            var states = Events.Since(mark).Select(x => x.Frame).OfType<IqStatusFrame>().Select(f => f.State).ToList();
            Assert.Equal(IqStatusFrame.IqState.STATE_STARTED, states.First());
            Assert.Contains(IqStatusFrame.IqState.STATE_TRANSFER, states);
            Assert.Equal(IqStatusFrame.IqState.STATE_COMPLETE, states.Last());
            Assert.True(_fx.StandIn.WaitForOutput("iq capture 1024 samples", 3000, line));
            string captured = _fx.StandIn.Output.Skip(line).First(l => l.Contains("iq capture"));
            // The comment keeps its 128 bytes whatever its letters, so the data section starts at
            // byte 396, right after the 240-byte snapshot section.
            Assert.Equal(new byte[] { 0xAD, 0x00, 0x92, 0xCE }, File.ReadAllBytes(part).Skip(396).Take(4));
            if (File.Exists(FireFlyFixture.ReplayFile))
                File.Replace(part, FireFlyFixture.ReplayFile, null);
            else
                File.Move(part, FireFlyFixture.ReplayFile);

            // The replay source, made when the device opens with the file present, answers the
            // receiver's requests with the captured samples at the captured frequency.
            Dev.close();
            Dev.open();
            Assert.True(_fx.StandIn.WaitForOutput("replay data 1024 samples in 1 blocks at 1932.5 MHz, "
                                                  + captured.Substring(captured.IndexOf("sum ")), 15000, line));
        }

        [Fact]
        public void F12_PortChooserAndPortLists()
        {
            var fixedPort = new ComPortSelect("127.0.0.1");
            fixedPort.Show();
            Assert.False(fixedPort.Visible);
            Assert.Equal("127.0.0.1", fixedPort.ComPort);
            Assert.False(fixedPort.IsCancel);

            string[] comPorts;
            DragonFlySkin.DragonFlySkin.GetCOMPorts(out comPorts);

            // Auto mode lists the ports and waits for a choice; Cancel closes it.
            var auto = new ComPortSelect(null);
            string[] listed = null;
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (o, e) =>
            {
                timer.Stop();
                listed = ((ComboBox)auto.Controls.Find("cboComPorts", true)[0]).Items.Cast<object>().Select(x => x.ToString()).ToArray();
                ((Button)auto.Controls.Find("cmdCancel", true)[0]).PerformClick();
            };
            timer.Start();
            auto.Show();
            Assert.True(auto.IsCancel);
            Assert.Equal("", auto.ComPort);
            Assert.Equal(comPorts, listed);
        }
    }
}
