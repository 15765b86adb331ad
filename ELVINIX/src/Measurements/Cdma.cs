/*
 * Turns packets from a CDMA measurement into display frames. The constructor seeds default
 * parameter values and registers the measurement with the packeter. handlePacket then splits each
 * packet's Arg into a packet type and a piece counter, and builds at most one frame per packet.
 * Type 9 carries no frame; it stores an Io level in a field that the later pilot packets (types 2
 * to 5) copy into their frames and use for PeakEc, so Io is 0 until the first type 9 arrives.
 * Unknown types are passed to the base class.
 */
using System;
using System.Collections.Generic;
using ELVINIX.Common;
using ELVINIX_Errors;
using ELVINIX.Frames;
using FireFlyPacket = ELVINIX.FireFly.Packet;
using FireFlyPacketer = ELVINIX.FireFly.Packeter;
using FireFlyMessage = ELVINIX.Measurements.Message;
using ELVINIX.FireFly;

namespace ELVINIX.Measurements
{
    class Cdma : MeasBase
    {
        /// <summary>
        /// Latest Io level from a type 9 packet; it persists across packets and is shared by every
        /// pilot frame built afterwards.
        /// </summary>
        float _io;

        /// <summary>
        /// The values are used as the integer keys of MeasurementData, so they are fixed ids, not a
        /// sequence.
        /// </summary>
        private enum ParameterTypes
        {
            CENTER_FREQUENCY = 13,
            CARRIER_TRACKING = 249,
            START_CHIP = 232,
            SPAN = 231
        }

        internal Cdma(int measurementId, FireFlyPacketer packeter)
        : base(measurementId, packeter)
        {
            // Center frequency is seeded as a double; packet type 1 reads it as a double whatever
            // its type.
            MeasurementData.Add((int)ParameterTypes.CENTER_FREQUENCY, 0.0);
            MeasurementData.Add((int)ParameterTypes.CARRIER_TRACKING, 0);
            MeasurementData.Add((int)ParameterTypes.START_CHIP, 0);
            MeasurementData.Add((int)ParameterTypes.SPAN, 0);

            // Registers the measurement under the CDMA type and this id, only after its defaults
            // are in place.
            packeter.createMeasurement((int)MeasurementTypes.CDMA, measurementId);
        }

        internal override void setParameter(int parameterType, int index, object value)
        {
            // Adds no CDMA-specific handling; all parameter storage is left to the base class.
            base.setParameter(parameterType, index, value);
        }

        internal override List<FrameBase> handlePacket(int driverId, FireFlyPacket packet)
        {
            // Capacity of one because each branch adds at most one frame; type 9 and unknown types
            // add none.
            List<FrameBase> frames = new List<FrameBase>(1);

            // The low four bits pick the packet type and the remaining bits are the piece counter;
            // for example, Arg 0x23 gives type 3 and piece 2.
            int packetType = (int)packet.Arg & 0x0F;
            int pieceCounter = (int)packet.Arg >> 4;

            // One converter reads the data words in order; only types 0, 3, 4 and 9 read from it.
            WordConverter converter = new WordConverter(packet.Data);

            switch (packetType)
            {
                case 0:
                    // The first float of the data is taken as the timestamp.
                    TimestampFrame timestampFrame = new TimestampFrame(driverId, pieceCounter, FrameBase.FramesType.FRAME_CDMA_TIMESTAMP)
                    {
                        TimeStamp = converter.getFloat()
                    };
                    frames.Add(timestampFrame);
                    break;

                case 1:
                    // Built from stored state rather than packet data: the carrier is the last
                    // center frequency set, the error is NaN, and the 1 PPS status comes from
                    // Message.
                    CdmaCarrierFrame carrierFrame = new CdmaCarrierFrame(driverId, pieceCounter)
                    {
                        CarrierFrequencyState = 0,
                        CarrierError = float.NaN, Carrier = Utils.getDouble(MeasurementData[(int)ParameterTypes.CENTER_FREQUENCY]),
                        OnePps = (byte)Message.getPpsStatus()
                    };
                    frames.Add(carrierFrame);
                    break;


                // All the pilots
                case 2:

                    CdmaAllPilotsFrame allPilotsFrame = new CdmaAllPilotsFrame(driverId, pieceCounter);
                    allPilotsFrame.Io = _io;
                    // The trace length is taken as twice the word count, so 100 words give an N of
                    // 200; the unpacked values are then copied into an array of that size.
                    allPilotsFrame.N = (short) (packet.Data.Count * 2);
                    List<float> floatValues = new List<float>(packet.Data.Count * 2);
                    Utils.adsPfunpack(packet.Data, floatValues);
                    allPilotsFrame.AllPilotsTrace = new float[packet.Data.Count * 2];
                    floatValues.CopyTo(allPilotsFrame.AllPilotsTrace);

                    frames.Add(allPilotsFrame);
                    break;

                // Top N
                case 3:
                    CdmaPilotTopNListMultipathFrame topNFrame = new CdmaPilotTopNListMultipathFrame(driverId, pieceCounter, FrameBase.FramesType.FRAME_CDMA_PILOT_TOP_N_MULTIPATH);
                    topNFrame.Io = _io;
                    // Each pilot entry spans five words, read in the order below; leftover words
                    // are ignored, so 23 words give an N of 4.
                    topNFrame.N = (short)(packet.Data.Count / 5);
                    topNFrame.Pn = new int[topNFrame.N];
                    topNFrame.PeakEcIo = new float[topNFrame.N];
                    topNFrame.AggrEcIo = new float[topNFrame.N];
                    topNFrame.Delay = new float[topNFrame.N];
                    topNFrame.DelaySpread = new float[topNFrame.N];
                    topNFrame.AggrMinusPeak = new float[topNFrame.N];
                    topNFrame.PeakEc = new float[topNFrame.N];
                    topNFrame.SINR = new float[topNFrame.N];
                    topNFrame.AggrSINR = new float[topNFrame.N];

                    for (int i = 0; i < topNFrame.N; i++)
                    {
                        // The PN offset arrives as a float and is truncated to an int.
                        topNFrame.Pn[i] = (int)converter.getFloat();
                        topNFrame.PeakEcIo[i] = converter.getFloat();
                        topNFrame.Delay[i] = converter.getFloat();
                        topNFrame.DelaySpread[i] = converter.getFloat();
                        topNFrame.AggrEcIo[i] = converter.getFloat();
                        // AggrMinusPeak is the gap between aggregate and peak Ec/Io. PeakEc adds
                        // back the stored Io, so its value depends on a type 9 packet having
                        // arrived first.
                        topNFrame.AggrMinusPeak[i] = topNFrame.AggrEcIo[i] - topNFrame.PeakEcIo[i];
                        topNFrame.PeakEc[i] = topNFrame.PeakEcIo[i] + _io;

                        // Converts Ec/Io in dB to a ratio r, then computes SINR as
                        // 10*log10(r/(1-r)) capped at 15 dB; for -10 dB, r is 0.1 and SINR is
                        // about -9.5 dB. At 0 dB the division gives infinity, which the cap turns
                        // into 15. Above 0 dB the ratio is negative, and the NaN logarithm passes
                        // the cap unchanged.
                        double snrLinear = Math.Pow(10, topNFrame.PeakEcIo[i] / 10.0f);
                        double snr = 10.0 * Math.Log10(snrLinear / (1.0d - snrLinear));
                        if (snr > 15)
                            topNFrame.SINR[i] = 15;
                        else
                            topNFrame.SINR[i] = (float)snr;

                        // Same conversion and cap, applied to the aggregate Ec/Io.
                        snrLinear = Math.Pow(10, topNFrame.AggrEcIo[i] / 10.0f);
                        snr = 10.0 * Math.Log10(snrLinear / (1.0d - snrLinear));
                        if (snr > 15)
                            topNFrame.AggrSINR[i] = 15;
                        else
                            topNFrame.AggrSINR[i] = (float)snr;
                    }

                    frames.Add(topNFrame);
                    break;

                // Top N (from MSMS)
                case 4:
                    // Same decoding as type 3; only the frame type passed to the constructor
                    // differs.
                    CdmaPilotTopNListMultipathFrame ms_topNFrame = new CdmaPilotTopNListMultipathFrame(driverId, pieceCounter, FrameBase.FramesType.CdmaTopNMpMs);
                    ms_topNFrame.Io = _io;
                    ms_topNFrame.N = (short)(packet.Data.Count / 5);
                    ms_topNFrame.Pn = new int[ms_topNFrame.N];
                    ms_topNFrame.PeakEcIo = new float[ms_topNFrame.N];
                    ms_topNFrame.AggrEcIo = new float[ms_topNFrame.N];
                    ms_topNFrame.Delay = new float[ms_topNFrame.N];
                    ms_topNFrame.DelaySpread = new float[ms_topNFrame.N];
                    ms_topNFrame.AggrMinusPeak = new float[ms_topNFrame.N];
                    ms_topNFrame.PeakEc = new float[ms_topNFrame.N];
                    ms_topNFrame.SINR = new float[ms_topNFrame.N];
                    ms_topNFrame.AggrSINR = new float[ms_topNFrame.N];

                    for (int i = 0; i < ms_topNFrame.N; i++)
                    {
                        ms_topNFrame.Pn[i] = (int)converter.getFloat();
                        ms_topNFrame.PeakEcIo[i] = converter.getFloat();
                        ms_topNFrame.Delay[i] = converter.getFloat();
                        ms_topNFrame.DelaySpread[i] = converter.getFloat();
                        ms_topNFrame.AggrEcIo[i] = converter.getFloat();
                        ms_topNFrame.AggrMinusPeak[i] = ms_topNFrame.AggrEcIo[i] - ms_topNFrame.PeakEcIo[i];
                        ms_topNFrame.PeakEc[i] = ms_topNFrame.PeakEcIo[i] + _io;

                        double snrLinear = Math.Pow(10, ms_topNFrame.PeakEcIo[i] / 10.0f);
                        double snr = 10.0 * Math.Log10(snrLinear / (1.0d - snrLinear));
                        if (snr > 15)
                            ms_topNFrame.SINR[i] = 15;
                        else
                            ms_topNFrame.SINR[i] = (float)snr;

                        snrLinear = Math.Pow(10, ms_topNFrame.AggrEcIo[i] / 10.0f);
                        snr = 10.0 * Math.Log10(snrLinear / (1.0d - snrLinear));
                        if (snr > 15)
                            ms_topNFrame.AggrSINR[i] = 15;
                        else
                            ms_topNFrame.AggrSINR[i] = (float)snr;
                    }

                    frames.Add(ms_topNFrame);
                    break;

                // Zoomed Pilot trace (from MSMS)
                case 5:
                    CdmaZoomedPilotFrame ms_zoomedFrame = new CdmaZoomedPilotFrame(driverId, pieceCounter);
                    ms_zoomedFrame.Io = _io;
                    // Unpacked like the all-pilots trace: the length is twice the word count, and
                    // Io is copied from the stored value.
                    ms_zoomedFrame.N = (short)(packet.Data.Count * 2);
                    List<float> ms_floatValues = new List<float>(packet.Data.Count * 2);
                    Utils.adsPfunpack(packet.Data, ms_floatValues);
                    ms_zoomedFrame.ZoomedPilotsTrace = new float[packet.Data.Count * 2];
                    ms_floatValues.CopyTo(ms_zoomedFrame.ZoomedPilotsTrace);

                    frames.Add(ms_zoomedFrame);
                    break;


                // I0 Value
                case 9:
                    // Only updates state; no frame is returned for this packet.
                    _io = converter.getFloat();
                    break;

                default:
                    // Any frames the base class returns are not added, so the caller gets an empty
                    // list for these types.
                    base.handlePacket(driverId, packet);
                    break;
            }

            return frames;
        }
    }
}
