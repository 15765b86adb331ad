using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ELVINIX.FireFly;
using ELVINIX.Frames;
using Xunit;

namespace ELVINIX.Tests
{
    /// <summary>The rules the jobs rest on: framing and escaping both ways, UBX checksums.</summary>
    [Collection("FireFly")]
    public class LinkRuleTests
    {
        private readonly FireFlyFixture _fx;

        public LinkRuleTests(FireFlyFixture fx)
        {
            _fx = fx;
        }

        [Fact]
        public void MarkerValues_CrossTheLinkEscaped_BothWays()
        {
            const int id = 60;
            // The span's double holds START's bytes across its two words (host escapes them in its
            // data); the center, as the float the stand-in echoes back, is START itself (the
            // stand-in escapes it with an ESC word).
            double span = BitConverter.Int64BitsToDouble(0x4145534302000000);
            float start = BitConverter.ToSingle(BitConverter.GetBytes(0x45534302u), 0);
            Device dev = _fx.Device;
            dev.addMeasurement(31401, id);
            dev.setParameter(id, 13, 0, start * 1e6);
            dev.setParameter(id, 14, 0, span);
            int mark = Events.Mark;
            dev.singleSweep(id);
            TestMeasFrame echo = Events.Frame<TestMeasFrame>(mark, id, 3000);
            dev.deleteMeasurement(id);
            Assert.Equal(0x45534302u, BitConverter.ToUInt32(BitConverter.GetBytes(echo.TestArray[0]), 0));
            Assert.Equal((float)(span / 1e6), echo.TestArray[1]);
        }

        private static List<uint> gpsPacket(params byte[] bytes)
        {
            var words = new List<uint> { 1, (uint)bytes.Length };
            for (int i = 0; i < bytes.Length; i += 4)
                words.Add((uint)(bytes[i] | (i + 1 < bytes.Length ? bytes[i + 1] << 8 : 0)
                                 | (i + 2 < bytes.Length ? bytes[i + 2] << 16 : 0) | (i + 3 < bytes.Length ? bytes[i + 3] << 24 : 0)));
            return words;
        }

        private static byte[] navStatus()
        {
            // NAV-STATUS, 16 bytes of payload, with its Fletcher checksum.
            var frame = new List<byte> { 0x01, 0x03, 16, 0 };
            frame.AddRange(new byte[] { 0xE8, 0x03, 0, 0, 3, 0x0D, 0, 0, 0, 0, 0, 0, 0xE8, 0x03, 0, 0 });
            byte a = 0, b = 0;
            foreach (byte x in frame) { a += x; b += a; }
            return new byte[] { 0xB5, 0x62 }.Concat(frame).Concat(new[] { a, b }).ToArray();
        }

        [Fact]
        public void UbxFrames_CountOnlyWithAGoodChecksum()
        {
            byte[] good = navStatus();
            byte[] bad = (byte[])good.Clone();
            bad[bad.Length - 1] ^= 0x55;

            var ubx = new GpsUBlox(new Packeter(null), 3841);
            ubx.decodeData(gpsPacket(bad));
            Assert.False(ubx.PacketFound.wait(0));
            ubx.decodeData(gpsPacket(good));
            Assert.True(ubx.PacketFound.wait(0));
        }

        [Fact]
        public void SplitUbxMessage_AndSpacelessReply_AreTakenAsSent()
        {
            // A u-blox message whose block ends just before CK_B finishes on the next block.
            byte[] message = navStatus();
            var ubx = new GpsUBlox(new Packeter(null), 3841);
            ubx.decodeData(gpsPacket(message.Take(message.Length - 1).ToArray()));
            ubx.decodeData(gpsPacket(message.Skip(message.Length - 1).ToArray()));
            Assert.True(ubx.PacketFound.wait(0));

            // A 16-character reply (serial number, model, option) with no space comes back whole.
            byte[] text = System.Text.Encoding.ASCII.GetBytes("FireFly-K2-rev-3");
            var reply = new List<uint> { 24 };
            for (int i = 0; i < 16; i += 4) reply.Add(BitConverter.ToUInt32(text, i));
            MethodInfo toString = typeof(Measurements.Command).GetMethod("toString", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal("FireFly-K2-rev-3", toString.Invoke(null, new object[] { reply }));
        }

        [Fact]
        public void TsipReport_SplitAfterAnEscapingDle_IsJoinedWhole()
        {
            // Position report: latitude 0.5 rad, longitude 2 rad, altitude 144 m (43 10 00 00, its
            // 0x10 sent as DLE DLE), clock bias 0, time of fix 90061 s; all big-endian floats.
            Func<float, byte[]> be = f => BitConverter.GetBytes(f).Reverse().ToArray();
            var body = new List<byte>();
            foreach (float f in new[] { 0.5f, 2f, 144f, 0f, 90061f }) body.AddRange(be(f));
            body.Insert(10, 0x10);
            var report = new List<byte> { 0x10, 0x4A };
            report.AddRange(body);
            report.AddRange(new byte[] { 0x10, 0x03 });
            int split = 2 + 10;  // the first call ends with the escaping DLE

            var tsip = new GpsTsip(3841);
            Assert.Equal(0, ((GpsFrame)tsip.decodeData(gpsPacket(report.Take(split).ToArray()))[0]).Lat);
            GpsFrame fix = (GpsFrame)tsip.decodeData(gpsPacket(report.Skip(split).ToArray()))[0];
            Assert.Equal(0.5 * 180 / Math.PI, fix.Lat, 3);
            Assert.Equal(2 * 180 / Math.PI, fix.Lon, 3);
            Assert.Equal(144.0, fix.Altitude);
        }
    }
}
