using System;
using System.Collections.Generic;
using ELVINIX.Frames;
using FireFlyPacket = ELVINIX.FireFly.Packet;
using FireFlyPacketer = ELVINIX.FireFly.Packeter;
using FireFlyMessage = ELVINIX.Measurements.Message;
using ELVINIX.FireFly;
using ELVINIX.Common;

namespace ELVINIX.Measurements
{
    /// <summary>
    /// Decodes GSM broadcast-channel scan packets: power sweep, top-N lists, BSIC lists and
    /// multipath records.
    /// </summary>
    class GsmBch : MeasBase
    {
        private enum ParameterTypes
        {
            START_FREQUENCY = 552,
            STOP_FREQUENCY = 553,
            NUMBER_OF_TOP_N = 555,
            USER_LIST = 550,
            UPDATES_PER_FULL_UPDATE = 2301,
            BSIC_DECODE_THRESHOLD = 2302
        }

        internal GsmBch(int measurementId, FireFlyPacketer packeter)
        : base(measurementId, packeter)
        {
            // Seeded as double; packet type 1 reads start and stop as doubles whatever their type.
            MeasurementData.Add((int)ParameterTypes.START_FREQUENCY, 0.0);
            MeasurementData.Add((int)ParameterTypes.STOP_FREQUENCY, 0.0);
            MeasurementData.Add((int)ParameterTypes.NUMBER_OF_TOP_N, 0);
            MeasurementData.Add((int)ParameterTypes.USER_LIST, 0);
            MeasurementData.Add((int)ParameterTypes.UPDATES_PER_FULL_UPDATE, 0);
            MeasurementData.Add((int)ParameterTypes.BSIC_DECODE_THRESHOLD, 0);

            // Registers under type code 350.
            packeter.createMeasurement((int)MeasurementTypes.GSM_BCH, measurementId);
        }
        internal override List<FrameBase> handlePacket(int driverId, FireFlyPacket packet)
        {
            List<FrameBase> frames = new List<FrameBase>(1);

            int packetType = (int)packet.Arg & 0x0F;
            int pieceCounter = (int)packet.Arg >> 4;

            WordConverter converter = new WordConverter(packet.Data);

            switch (packetType)
            {
                case 0:
                    TimestampFrame timestampFrame = new TimestampFrame(driverId, pieceCounter, FrameBase.FramesType.FRAME_GSM_BCH_TIMESTAMP) {
                        TimeStamp = converter.getFloat()
                    };
                    frames.Add(timestampFrame);
                    break;

                case 1:
                    GsmAllBchFrame bchFrame = new GsmAllBchFrame(driverId, pieceCounter);
                    // One float per word here, unlike the packed traces.
                    bchFrame.N = (short)packet.Data.Count;
                    bchFrame.BchArray = new float[packet.Data.Count];
                    for (int i = 0; i < bchFrame.N; i++)
                    {
                        bchFrame.BchArray[i] = converter.getFloat();
                    }

                    bchFrame.Start = Utils.getDouble(MeasurementData[(int)ParameterTypes.START_FREQUENCY]);
                    // Span is stop minus start, so 935 to 960 gives 25.
                    bchFrame.Span = (float)(Utils.getDouble(MeasurementData[(int)ParameterTypes.STOP_FREQUENCY]) - bchFrame.Start);
                    frames.Add(bchFrame);
                    break;

                case 2:
                    GsmBchTopNListFrame topNFrame = new GsmBchTopNListFrame(driverId, pieceCounter, FrameBase.FramesType.FRAME_GSM_BCH_TOP_N);
                    // Each record is four words: a double channel (two words), a power float and
                    // one skipped int that must still be read to stay aligned.
                    topNFrame.N = (short)(packet.Data.Count / 4);
                    topNFrame.Channel = new double[topNFrame.N];
                    topNFrame.Power = new float[topNFrame.N];

                    for (int i = 0; i < topNFrame.N; i++)
                    {
                        topNFrame.Channel[i] = converter.getDouble();
                        topNFrame.Power[i] = converter.getFloat();
                        converter.getInt();
                    }

                    frames.Add(topNFrame);
                    break;

                case 3:
                    GsmBchTopNListFrame ms_topNFrame = new GsmBchTopNListFrame(driverId, pieceCounter, FrameBase.FramesType.GsmBchMs);
                    ms_topNFrame.N = (short)(packet.Data.Count / 4);
                    ms_topNFrame.Channel = new double[ms_topNFrame.N];
                    ms_topNFrame.Power = new float[ms_topNFrame.N];

                    for (int i = 0; i < ms_topNFrame.N; i++)
                    {
                        ms_topNFrame.Channel[i] = converter.getDouble();
                        ms_topNFrame.Power[i] = converter.getFloat();
                        converter.getInt();
                    }

                    frames.Add(ms_topNFrame);
                    break;

                case 4:
                    GsmTopNListBsicFrame bsicTopNFrame = new GsmTopNListBsicFrame(driverId, pieceCounter, FrameBase.FramesType.FRAME_GSM_BCH_TOP_N_BSIC);
                    // Each record is six words: channel (2), power, BSIC word, BER and one skipped
                    // int.
                    bsicTopNFrame.N = (short)(packet.Data.Count / 6);
                    bsicTopNFrame.Channel = new double[bsicTopNFrame.N];
                    bsicTopNFrame.Power = new float[bsicTopNFrame.N];
                    bsicTopNFrame.Ber = new float[bsicTopNFrame.N];
                    bsicTopNFrame.Bsic = new int[bsicTopNFrame.N];

                    for (int i = 0; i < bsicTopNFrame.N; i++)
                    {
                        bsicTopNFrame.Channel[i] = converter.getDouble();
                        bsicTopNFrame.Power[i] = converter.getFloat();
                        int withFlag = converter.getInt();
                        // -1 marks no decoded BSIC and maps to 99. Otherwise bits 3-5 and 0-2 form
                        // a two-digit value, so 0x1D (011 101) gives 35.
                        bsicTopNFrame.Bsic[i] = (withFlag == -1) ? 99 : ((withFlag >> 3) & 7) * 10 + (withFlag & 7);
                        bsicTopNFrame.Ber[i] = converter.getFloat();
                        converter.getInt();
                    }
                    frames.Add(bsicTopNFrame);
                    break;

                case 5:
                    GsmTopNListBsicFrame ms_bsicTopNFrame = new GsmTopNListBsicFrame(driverId, pieceCounter, FrameBase.FramesType.GsmBsicMs);
                    ms_bsicTopNFrame.N = (short)(packet.Data.Count / 6);
                    ms_bsicTopNFrame.Channel = new double[ms_bsicTopNFrame.N];
                    ms_bsicTopNFrame.Power = new float[ms_bsicTopNFrame.N];
                    ms_bsicTopNFrame.Bsic = new int[ms_bsicTopNFrame.N];
                    ms_bsicTopNFrame.Ber = new float[ms_bsicTopNFrame.N];

                    for (int i = 0; i < ms_bsicTopNFrame.N; i++)
                    {
                        ms_bsicTopNFrame.Channel[i] = converter.getDouble();
                        ms_bsicTopNFrame.Power[i] = converter.getFloat();
                        int withFlag = converter.getInt();
                        // As in type 4, the upper part is masked to three bits, so bits above
                        // bit 5 do not feed the tens digit.
                        ms_bsicTopNFrame.Bsic[i] = (withFlag == -1) ? 99 : ((withFlag >> 3) & 7) * 10 + (withFlag & 7);
                        ms_bsicTopNFrame.Ber[i] = converter.getFloat();
                        converter.getInt();
                    }
                    frames.Add(ms_bsicTopNFrame);
                    break;

                // Non-BSIC multipath (MSMS only)
                case 6:  
                    List<double> MpChannelList = new List<double>(10);
                    List<float> C2INfList      = new List<float>(10);
                    List<int> NumMultipathList = new List<int> (10);
                    List<float> MpPowerList    = new List<float>(10);
                    List<float> MpDelayList    = new List<float>(10);

                    // Parse data
                    for (int i = 0; i < packet.Data.Count;)
                    {
                        MpChannelList.Add(converter.getDouble()); 
                        i+=2;
                        
                        C2INfList.Add(converter.getFloat()); 
                        i++;

                        NumMultipathList.Add(converter.getInt()); 
                        i++;

                    	// Exactly 24 slots are always read whatever the multipath count, so the
                    	// power and delay lists hold 24 entries per channel.
                    	for (int j = 0; j<24; j++ )
                    	{
                            MpPowerList.Add(converter.getFloat());
                            i++;
                        }

                        for (int j = 0; j < 24; j++)
                    	{
                            MpDelayList.Add(converter.getFloat());
                            i++;
                        }
                    }
                   
                    GsmMultipathBchTopNListFrame ms_mpBchTopNFrame = new GsmMultipathBchTopNListFrame(driverId, pieceCounter, FrameBase.FramesType.FRAME_GSM_MULTIPATH_BCH_TOP_N);
                    ms_mpBchTopNFrame.Channel = new double[MpChannelList.Count];
                    MpChannelList.CopyTo(ms_mpBchTopNFrame.Channel);

                    ms_mpBchTopNFrame.NumChannel = (short) MpChannelList.Count;

                    ms_mpBchTopNFrame.C2I = new float[C2INfList.Count];
                    C2INfList.CopyTo(ms_mpBchTopNFrame.C2I);

                    ms_mpBchTopNFrame.NumMultipath = new int[NumMultipathList.Count];
                    NumMultipathList.CopyTo(ms_mpBchTopNFrame.NumMultipath);
                    
                    ms_mpBchTopNFrame.MultiPathPower = new float[MpPowerList.Count];
                    MpPowerList.CopyTo(ms_mpBchTopNFrame.MultiPathPower);
                    
                    ms_mpBchTopNFrame.MultiPathDelay = new float[MpDelayList.Count];
                    MpDelayList.CopyTo(ms_mpBchTopNFrame.MultiPathDelay);

                    frames.Add(ms_mpBchTopNFrame);
                    break;

                // BSIC multipath (MSMS only)
                case 7:
                    List<double> ms_MpChannelList = new List<double>(10);
                    List<float> ms_C2INfList = new List<float>(10);
                    List<int> ms_NumMultipathList = new List<int>(10);
                    List<float> ms_MpPowerList = new List<float>(10);
                    List<float> ms_MpDelayList = new List<float>(10);

                    // Parse data
                    for (int i = 0; i < packet.Data.Count; )
                    {
                        ms_MpChannelList.Add(converter.getDouble());
                        i += 2;

                        ms_C2INfList.Add(converter.getFloat());
                        i++;

                        ms_NumMultipathList.Add(converter.getInt());
                        i++;

                        for (int j = 0; j < 24; j++)
                        {
                            ms_MpPowerList.Add(converter.getFloat());
                            i++;

                            ms_MpDelayList.Add(converter.getFloat());
                            i++;
                        }
                    }

                    // Uses the same GsmMpBch frame type as type 6, so clients cannot tell BSIC
                    // from non-BSIC multipath by type.
                    GsmMultipathBchTopNListFrame ms_bsicMpBchTopNFrame = new GsmMultipathBchTopNListFrame(driverId, pieceCounter, FrameBase.FramesType.FRAME_GSM_MULTIPATH_BCH_TOP_N);
                    ms_bsicMpBchTopNFrame.Channel = new double[ms_MpChannelList.Count];
                    ms_MpChannelList.CopyTo(ms_bsicMpBchTopNFrame.Channel);

                    ms_bsicMpBchTopNFrame.NumChannel = (short)ms_MpChannelList.Count;

                    ms_bsicMpBchTopNFrame.C2I = new float[ms_C2INfList.Count];
                    ms_C2INfList.CopyTo(ms_bsicMpBchTopNFrame.C2I);

                    ms_bsicMpBchTopNFrame.NumMultipath = new int[ms_NumMultipathList.Count];
                    ms_NumMultipathList.CopyTo(ms_bsicMpBchTopNFrame.NumMultipath);

                    ms_bsicMpBchTopNFrame.MultiPathPower = new float[ms_MpPowerList.Count];
                    ms_MpPowerList.CopyTo(ms_bsicMpBchTopNFrame.MultiPathPower);

                    ms_bsicMpBchTopNFrame.MultiPathDelay = new float[ms_MpDelayList.Count];
                    ms_MpDelayList.CopyTo(ms_bsicMpBchTopNFrame.MultiPathDelay);

                    frames.Add(ms_bsicMpBchTopNFrame);
                    break;

                default:
                    base.handlePacket(driverId, packet);
                    break;
            }

            return frames;
        }
    }
}
