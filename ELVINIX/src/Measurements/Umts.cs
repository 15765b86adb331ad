/*
 * Decodes UMTS measurement packets into frames. handlePacket splits packet.Arg into a 4-bit
 * sequence number and a measurement id, and the sequence number picks the layout read from
 * packet.Data through a WordConverter, which yields values in the order they are read. Sequence
 * numbers 2, 4, 7 and 10 carry only an Io value, which is kept in _io for the frames of types 3,
 * 5, 8 and 11; those frames therefore use whatever Io arrived last, or 0 before any.
 * MeasurementData supplies the carrier frequency, carrier-tracking flag and zoomed span.
 */
using System;
using System.Collections.Generic;
using ELVINIX.Common;
using ELVINIX.FireFly;
using ELVINIX.Frames;

namespace ELVINIX.Measurements
{
    internal class Umts : MeasBase
    {
        #region Parameters

        private enum ParameterTypes
        {
            CENTER_FREQUENCY = 13,
            TOPN = 6012,
            TIMESLOTS = 6016,
            CARRIER_TRACKING = 249,
            SYNC_EVERY_X_UPDATES = 6019,
            SCRAMBLING_CODE_LIST = 6010,
            ZOOMED_SPAN = 6002,
            ZOOMED_SCRAMBLING_CODE = 6020
        }

        #endregion

        #region Member Declarations

        /// <summary>
        /// Added to each Ec/Io value to form the matching Eb/Io; for example, an Ec/Io of -10 gives
        /// 11.0721.
        /// </summary>
        private const float EB_CONSTANT = 21.0721F;
        /// <summary>
        /// Persists between packets, so an Io packet must precede the frames that should use it.
        /// </summary>
        private float _io;

        #endregion

        internal Umts(int measurementId, Packeter packeter) : base(measurementId, packeter)
        {
            // Seeded as double, as handlePacket reads it.
            MeasurementData.Add((int)ParameterTypes.CENTER_FREQUENCY, 0.0);
            // Only the center frequency is seeded as a double; the rest are boxed ints. This
            // matters because case 1 unboxes CARRIER_TRACKING with (int), and case 11 tests the
            // type of ZOOMED_SPAN.
            MeasurementData.Add((int)ParameterTypes.TOPN, 0);
            MeasurementData.Add((int)ParameterTypes.TIMESLOTS, 0);
            MeasurementData.Add((int)ParameterTypes.CARRIER_TRACKING, 0);
            MeasurementData.Add((int)ParameterTypes.SYNC_EVERY_X_UPDATES, 0);
            MeasurementData.Add((int)ParameterTypes.SCRAMBLING_CODE_LIST, 0);
            MeasurementData.Add((int)ParameterTypes.ZOOMED_SPAN, 0);
            MeasurementData.Add((int)ParameterTypes.ZOOMED_SCRAMBLING_CODE, 0);
            
            // Registers the measurement as UMTS under its id once the parameter defaults are in
            // place.
            packeter.createMeasurement((int)MeasurementTypes.UMTS, measurementId);
        }

        internal override void setParameter(int parameterType, int index, object value)
        {
            base.setParameter(parameterType, index, value);
        }

        internal override List<FrameBase> handlePacket(int driverId, Packet packet)
        {
            var frames = new List<FrameBase>(1);

            /* Property that extracts the 4 least significant bits, which represents the sequence number. */
            const byte sequenceNumber = 15;

            // Example: an Arg of 0x35 gives sequence 5 and measurement id 3.
            int seq = (int)packet.Arg & sequenceNumber;
            int measId = (int)packet.Arg >> 4;

            var wordConverter = new WordConverter(packet.Data);

            switch (seq)
            {
                case 0:
                    // *.1.0 PKT TIMESTAMP 47395.seconds
                    var tsFrame = new TimestampFrame(driverId, measId, FrameBase.FramesType.FRAME_3G_TIMESTAMP)
                        {TimeStamp = wordConverter.getFloat()};
                    frames.Add(tsFrame);
                    break;

                case 1:
                    // cpich v timeoffset SCHsync rakesplit tpsplit   AggCinr
                    // 2e 5e004ec 1072c00 ffffff6a ffffff7c   89f25  454ae110 417bfe24 c0ec0e24  371d6730
                    var diffFrame = new ThreeGCarrierFrame(driverId, measId) { Carrier = Utils.getDouble(MeasurementData[(int)ParameterTypes.CENTER_FREQUENCY]) };

                    // The stored value must be a boxed int, because unboxing a double with (int)
                    // throws; 0 gives state 0 and any other value gives state 2.
                    if ((int)MeasurementData[(int)ParameterTypes.CARRIER_TRACKING] == 0)
                        diffFrame.CarrierFrequencyState = 0;
                    else
                        diffFrame.CarrierFrequencyState = 2;

                    diffFrame.CarrierError = wordConverter.getFloat();

                    frames.Add(diffFrame);
                    break;

                case 2:
                case 4:
                case 7:
                case 10:
                    // *.1.2
                    // 3.0639004E-9
                    _io = wordConverter.getFloat();
                    // No frame is produced here; the value only updates _io for the packets that
                    // follow.
                    break;

                case 3:
                    // 11772f38 11852f00 11942f19 11a72f00: X 417bfe24 50dfc8b8 0 11942f19
                    // P-SCH   XCorr  E    Ec/Io
                    // *.1.3 3x xX N sets of 9 PFU
                    // *.1.9 3B v12 N sets of ...
                    var sectFrame = new ThreeGPrimarySchScanFrame(driverId, measId);
                    sectFrame.Io = _io;
                    // N is twice the word count, matching the unpacked trace length. Each Eb/Io
                    // point adds the frame's WcdmaEcToEb rather than EB_CONSTANT.
                    sectFrame.N = (short)(packet.Data.Count * 2);
                    var array = new List<float>(packet.Data.Count * 2);
                    Utils.adsPfunpack(packet.Data, array);
 
                    sectFrame.SchTraceEcIo = new float[packet.Data.Count * 2];
                    array.CopyTo(sectFrame.SchTraceEcIo);
                    sectFrame.SchTraceEbIo = new float[packet.Data.Count * 2];
                    for (var i = 0; i < packet.Data.Count * 2; i++)
                        sectFrame.SchTraceEbIo[i] = sectFrame.SchTraceEcIo[i] + sectFrame.WcdmaEcToEb;

                    frames.Add(sectFrame);
                    break;

                case 5:
                    // 21af4ab0 01e6b06c 08be9c10 3f8e1c62 12a2f1f2-continued 417bfe24 ec9f840f c0ec0e24 00004ddb c000 c000 50e80336 c6820f22 c5daf4ba c5a44614
                    var topN = new ThreeGScramblingCodeTopNFrame(driverId, measId);
                    topN.TopNIo = _io;
                    // Eight values are read per entry, so N is the word count divided by eight
                    // with any remainder ignored; for example, 43 words give 5 entries.
                    topN.N = (short)(packet.Data.Count / 8);
                    var n = topN.N;
                    topN.RelativeTime = new float[n];
                    topN.PrimarySchEcIo = new float[n];
                    topN.PrimarySchEbIo = new float[n];
                    topN.ScGroup = new int[n];
                    topN.SschEcIo = new float[n];
                    topN.SschEbIo = new float[n];
                    topN.ScramblingCode = new int[n];
                    topN.ScEcIo = new float[n];
                    topN.ScEbIo = new float[n];
                    topN.ScAggrEcIo = new float[n];
                    topN.ScAggrEbIo = new float[n];
                    topN.DelaySpread = new float[n];
                    topN.SectorHint = new float[n];
                    topN.PschEc = new float[n];
                    topN.SschEc = new float[n];
                    topN.ScEc = new float[n];
                    topN.ScAggEc = new float[n];
                    for (var i = 0; i < n; i++)
                    {
                        topN.PrimarySchEcIo[i] = wordConverter.getFloat();
                        topN.ScGroup[i] = (int)wordConverter.getFloat();
                        topN.SschEcIo[i] = wordConverter.getFloat();
                        topN.ScramblingCode[i] = (int)wordConverter.getFloat();
                        topN.ScEcIo[i] = wordConverter.getFloat();
                        // RelativeTime is the sixth value in each entry, so these reads must stay
                        // in packet order, not in field order.
                        topN.RelativeTime[i] = wordConverter.getFloat();
                        topN.ScAggrEcIo[i] = wordConverter.getFloat();
                        topN.DelaySpread[i] = wordConverter.getFloat();
                        topN.SectorHint[i] = -1;
                        topN.PrimarySchEbIo[i] = topN.PrimarySchEcIo[i] + EB_CONSTANT;
                        // A negative group or code forces the matching Ec/Io to -999 before its
                        // Eb/Io and Ec are derived.
                        if (topN.ScGroup[i] < 0)
                            topN.SschEcIo[i] = -999.0F;
                        topN.SschEbIo[i] = topN.SschEcIo[i] + EB_CONSTANT;
                        if (topN.ScramblingCode[i] < 0)
                            topN.ScEcIo[i] = -999.0F;
                        topN.ScEbIo[i] = topN.ScEcIo[i] + EB_CONSTANT;
                        topN.ScAggrEbIo[i] = topN.ScAggrEcIo[i] + EB_CONSTANT;
                        // Each Ec adds the stored Io to an Ec/Io; for example, -10 with an Io of
                        // -80 gives -90.
                        topN.PschEc[i] = topN.PrimarySchEcIo[i] + _io;
                        topN.SschEc[i] = topN.SschEcIo[i] + _io;
                        topN.ScEc[i] = topN.ScEcIo[i] + _io;
                        topN.ScAggEc[i] = topN.ScAggrEcIo[i] + _io;
                    }
                    frames.Add(topN);
                    break;

                case 6:
                case 9:
                    // *.2.6 MP v12 temp ISH Lag Energy, where the Lag is in the range 0..55 (256 chips per lag, not downsampled, =14.6us per lag).
                    if (packet.Data.Count >= 2)
                    {
                        // Packets shorter than two words produce no frame, and sequence 9 reuses
                        // this layout under the zoomed lag-energy frame type.
                        FrameBase.FramesType type = FrameBase.FramesType.FRAME_3G_SC_MULTIPATH_TOP_N;
                        if (seq == 9)
                            type = FrameBase.FramesType.THREE_G_ZOOMED_LAG_ENERGY_MULTIPATH;

                        // Each code takes 50 values: the code and path count as ints, then 24
                        // powers and 24 delays. So 100 words give 2 codes and 48-entry power and
                        // delay arrays, and 2 to 49 words give zero codes.
                        var mp = new ThreeGscMultipathTopNFrame(driverId, measId, type) {NumSc = (short)(packet.Data.Count / 50)};
                        mp.ScramblingCode = new int[mp.NumSc];
                        mp.NumScMultipath = new int[mp.NumSc];
                        mp.ScMultiPathPower = new float[mp.NumSc * 24];
                        mp.ScMultiPathDelay = new float[mp.NumSc * 24];
                        for (var i = 0; i < mp.NumSc; i++)
                        {
                            mp.ScramblingCode[i] = wordConverter.getInt();
                            mp.NumScMultipath[i] = wordConverter.getInt();
                            for (var j = 0; j < 24; j++)
                                mp.ScMultiPathPower[j + i * 24] = wordConverter.getFloat();
                            for (var k = 0; k < 24; k++)
                                mp.ScMultiPathDelay[k + i * 24] = wordConverter.getFloat();
                        }
                        frames.Add(mp);
                    }
                    break;

                case 8:
                    // 91dbee42 c16d4114 3f792a64 12a2f1f4-continued c16d4114
                    var list = new ThreeGScramblingCodeListFrame(driverId, measId);
                    list.ListIo = _io;
                    // Each entry takes five values, read as code, Ec/Io, relative time, aggregate
                    // Ec/Io and delay spread, so 20 words give 4 entries.
                    list.N = (short)(packet.Data.Count / 5);
                    list.RelativeTime = new float[list.N];
                    list.ScEcIo = new float[list.N];
                    list.ScEbIo = new float[list.N];
                    list.ScAggrEcIo = new float[list.N];
                    list.ScAggrEbIo = new float[list.N];
                    list.DelaySpread = new float[list.N];
                    list.ScramblingCode = new int[list.N];
                    list.ScEc = new float[list.N];
                    list.ScAggEc = new float[list.N];
                    for (var i = 0; i < list.N; i++)
                    {
                        list.ScramblingCode[i] = wordConverter.getInt();
                        var ecio = wordConverter.getFloat();
                        list.RelativeTime[i] = wordConverter.getFloat();
                        var aggr = wordConverter.getFloat();
                        list.DelaySpread[i] = wordConverter.getFloat();
                        list.ScEcIo[i] = ecio;
                        list.ScEbIo[i] = ecio + EB_CONSTANT;
                        list.ScAggrEcIo[i] = aggr;
                        list.ScAggrEbIo[i] = aggr + EB_CONSTANT;
                        list.ScEc[i] = ecio + list.ListIo;
                        list.ScAggEc[i] = aggr + list.ListIo;
                    }
                    frames.Add(list);
                    break;

                case 11:
                    // 7e 2.0 8f 22 b8f 1cb0 fc958c12 ffff ffff ffff ffff ffff ffff ffff ffff fffa ebf2 9812 8c02 ffed 9ff0 06da 312e ccf0 d574 c0c4 931a a34e fd0a d652 b3bc fe0e f5b2 0168 339e fffe 026a 189e 057e fd9c fa16 f2ce ec28 ecc4 1684 3c74 2f14 e610 ebc4 c59c ecd2 eb68 ecaa d61e cf98 cb6c d970 ec76
                    var zcpich = new ThreeGZoomedCPICH(driverId, measId);
                    zcpich.IO = _io;

                    // Span accepts either an int or a double setting. A double is truncated, so
                    // 2500.7 gives 2500, and any other type leaves Span unset.
                    object value = MeasurementData[(int) ParameterTypes.ZOOMED_SPAN];
                    if (value is double)
                        zcpich.Span = (int)Math.Truncate((double)value);
                    else if (value is int)
                        zcpich.Span = (int)MeasurementData[(int)ParameterTypes.ZOOMED_SPAN];

                    // Centers the span on zero: a span of 2500 starts at -1250.
                    var start = (zcpich.Span / (float)-2);
                    zcpich.Start = start;

                    zcpich.N = (short)(packet.Data.Count * 2);
                    var zarray = new List<float>(packet.Data.Count * 2);
                    Utils.adsPfunpack(packet.Data, zarray);

                    zcpich.CPICH = new float[packet.Data.Count * 2];
                    zarray.CopyTo(zcpich.CPICH);

                    frames.Add(zcpich);
                    break;

                default:
                    // Unmatched sequence numbers go to MeasBase, and the caller gets an empty
                    // frame list.
                    base.handlePacket(driverId, packet);
                    break;
            }

            return frames;
        }
    }
}
