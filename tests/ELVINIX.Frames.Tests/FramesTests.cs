/*
 * Tests the frame classes that parse binary records. A reflection sweep feeds malformed input to
 * every concrete frame constructor, and targeted tests check field layouts, derived values, text
 * output and the lookup from frame names to types. Records are built with BinaryWriter, so
 * multi-byte values are little-endian and appear in the order written.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ELVINIX.Frames;
using Xunit;

namespace ELVINIX.Frames.Tests
{
    public class FramesTests
    {
        static byte[] Record(Action<BinaryWriter> write)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            write(writer);
            writer.Flush();
            return stream.ToArray();
        }

        [Fact]
        public void EveryParsingConstructorSurvivesShortAndZeroRecordsAndPrints()
        {
            // Collects every concrete FrameBase subclass and tries each constructor whose third
            // parameter is a byte array. Four-parameter constructors also get a frame kind.
            var frameTypes = typeof(FrameBase).Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(typeof(FrameBase)) && !t.IsAbstract).ToList();
            int parsed = 0;
            foreach (var type in frameTypes)
            {
                foreach (var ctor in type.GetConstructors(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    var p = ctor.GetParameters();
                    if (p.Length < 3 || p[2].ParameterType != typeof(byte[])) continue;
                    // The last record counts two entries where only one follows.
                    foreach (var data in new[] { new byte[0], new byte[512], Record(w => { w.Write((short)2); w.Write(new byte[64]); }) })
                    {
                        object[] args = p.Length == 3
                            ? new object[] { 7, 11, data }
                            : new object[] { 7, 11, data, FrameBase.FramesType.FRAME_LTE_USER_CHANNELS };
                        // Neither parsing nor printing throws.
                        ((FrameBase)ctor.Invoke(args)).ToString();
                    }
                    parsed++;
                }
            }
            // The lower bound keeps the test from passing when reflection finds few or no
            // constructors.
            Assert.True(parsed >= 35, parsed + " parsing constructors");
        }

        [Fact]
        public void SpectrumFrameReadsStartSpanAndReadings()
        {
            // The layout is a double start, a float span, a short count, then that many float
            // readings.
            var frame = new SpectrumFrame(1, 2, Record(w =>
            {
                w.Write(1.8e9); w.Write(5e6f); w.Write((short)3);
                w.Write(-80f); w.Write(-70.5f); w.Write(-60f);
            }));
            Assert.Equal(1.8e9, frame.Start);
            Assert.Equal(5e6f, frame.Span);
            Assert.Equal(new[] { -80f, -70.5f, -60f }, frame.SpectrumArray);
            Assert.Equal(FrameBase.FramesType.FRAME_SPECTRUM, frame.FrameType);
        }

        [Fact]
        public void ScramblingCodeListDerivesEbIoAndAbsoluteEc()
        {
            var frame = new ThreeGScramblingCodeListFrame(1, 2, Record(w =>
            {
                w.Write(-80f); w.Write((short)1);
                // After the leading -80 and a count of 1 comes one entry: four floats, then the
                // short code 301.
                w.Write(1.5f); w.Write(-10f); w.Write(-8f); w.Write(0.25f); w.Write((short)301);
            }));
            Assert.Equal(301, frame.ScramblingCode[0]);
            // The absolute values add the leading -80: relative Ec -10 gives -90 and aggregate -8
            // gives -88. Eb/Io is the relative Ec plus the EbToEc offset.
            Assert.Equal(-90f, frame.ScEc[0]);
            Assert.Equal(-88f, frame.ScAggEc[0]);
            Assert.Equal(-10f + ThreeGScramblingCodeListFrame.EbToEc, frame.ScEbIo[0]);
        }

        [Fact]
        public void GsmTopNKeepsItsKindAndPrintsChannelPowerPairs()
        {
            var frame = new GsmBchTopNListFrame(1, 2, Record(w =>
            {
                // The record is a count followed by (double channel, float power) pairs. The kind
                // passed in is kept as FrameType.
                w.Write((short)2); w.Write(10.0); w.Write(-70f); w.Write(20.0); w.Write(-75.5f);
            }), FrameBase.FramesType.GsmBchMs);
            Assert.Equal(FrameBase.FramesType.GsmBchMs, frame.FrameType);
            // The expected text formats the floats with string.Format, so the check follows the
            // current culture's decimal separator.
            Assert.Equal(string.Format("2,10,{0},20,{1}", -70f, -75.5f), frame.ToString());

            // Multipath: 24 powers and 24 delays per channel; each channel prints its first path.
            var multipath = new GsmMultipathBchTopNListFrame(1, 2, Record(w =>
            {
                w.Write((short)2);
                for (int channel = 1; channel <= 2; channel++)
                {
                    // Each channel has a double channel, float 9, short 1, then its 24 powers and
                    // 24 delays.
                    w.Write(channel * 10.0); w.Write(9f); w.Write((short)1);
                    for (int j = 0; j < 24; j++) w.Write(-60f - channel - j);
                    for (int j = 0; j < 24; j++) w.Write(channel + j / 10f);
                }
            }), FrameBase.FramesType.FRAME_GSM_MULTIPATH_BCH_TOP_N);
            // Channel 1 prints power -60-1-0 = -61 and delay 1+0/10 = 1. Channel 2 prints -62 and
            // 2.
            Assert.Equal(string.Format("2,10,9,1,{0},1,20,9,1,{1},2", -61f, -62f), multipath.ToString());
        }

        [Fact]
        public void FrameMapAndLookupByName()
        {
            Assert.NotNull(FrameBase.FramesTypeToDataClass);
            Assert.Equal(typeof(LteTopNListFrame), FrameBase.FramesTypeToDataClass[FrameBase.FramesType.FRAME_LTE_USER_CHANNELS]);

            FrameBase.GetFramesType("FRAME_GPS", out Type type, out FrameBase.FramesType kind);
            Assert.Equal(typeof(GpsFrame), type);
            Assert.Equal(FrameBase.FramesType.FRAME_GPS, kind);

            FrameBase.GetFramesType("FRAME_CDMA_TIMESTAMP", out type, out kind);
            // A known kind with no frame class gives a null type but still its enum value.
            Assert.Null(type);
            Assert.Equal(FrameBase.FramesType.FRAME_CDMA_TIMESTAMP, kind);

            FrameBase.GetFramesType("frame_gps", out type, out kind);
            // Names match case-sensitively, so an unknown name gives FRAME_NO_FRAME and a null
            // type.
            Assert.Null(type);
            Assert.Equal(FrameBase.FramesType.FRAME_NO_FRAME, kind);
        }
    }
}
