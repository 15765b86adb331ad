using System.Collections.Generic;
using ELVINIX.Common;
using ELVINIX.Frames;
using ELVINIX.FireFly;

namespace ELVINIX.Measurements
{
    /// <summary>
    /// LTE measurement. It changes some parameters to the numeric types the device expects and
    /// turns result packets into display frames.
    /// </summary>
    internal class Lte : MeasBase
    {
        private enum ParameterTypes
        {
            START_FREQUENCY = 552,
            STOP_FREQUENCY = 553,
            CHANNEL_BANDWIDTH = 8000 ,
            FRAME_LENGTH = 8001,
            SYNCHRONOUS_FRAME = 8002,
            NUMBER_OF_TOP_N = 555,
            NUMBER_OF_TOP_N_USER = 562,
            TOP_NWITH_CELL_ID = 9001,
            USER_LISTWITH_CELL_ID = 9002,
            USER_LIST = 550,
            SCH_DECODE_THRESHOLD = 2302,
            LTE_TYPE = 8003
        }

        private enum ResultType
        {
            ALL_CHANNEL = 0,
            TOP_N = 1,
            USER_LIST_RESULTS = 2,
            MIB_SIB = 3,
            RS_POWER = 4,
            CYCLIC_PREFIX_POWER = 5,
            PCI_LIST = 6,
            DELAY_PROFILE = 7,
            DELAY_PROFILE_DATA = 8
        }

        private double _channel;

        /// <summary>
        /// The bandwidth is seeded as double, as handlePacket casts it; the start frequency is read as
        /// a double whatever its type.
        /// </summary>
        internal Lte(int measurementId, Packeter packeter) : base(measurementId, packeter)
        {
            MeasurementData.Add((int)ParameterTypes.START_FREQUENCY, 0.0);
            MeasurementData.Add((int)ParameterTypes.STOP_FREQUENCY, 0);
            MeasurementData.Add((int)ParameterTypes.CHANNEL_BANDWIDTH, 0.0);
            MeasurementData.Add((int)ParameterTypes.FRAME_LENGTH, 0);
            MeasurementData.Add((int)ParameterTypes.SYNCHRONOUS_FRAME, 0);
            MeasurementData.Add((int)ParameterTypes.NUMBER_OF_TOP_N, 0);
            MeasurementData.Add((int)ParameterTypes.NUMBER_OF_TOP_N_USER, 0);
            MeasurementData.Add((int)ParameterTypes.TOP_NWITH_CELL_ID, 0);
            MeasurementData.Add((int)ParameterTypes.USER_LISTWITH_CELL_ID, 0);
            MeasurementData.Add((int)ParameterTypes.USER_LIST, 0);
            MeasurementData.Add((int)ParameterTypes.SCH_DECODE_THRESHOLD, 0);
            MeasurementData.Add((int)ParameterTypes.LTE_TYPE, 0);
            packeter.createMeasurement((int)MeasurementTypes.LTE, measurementId);
        }

        internal override void setParameter(int parameterType, int index, object value)
        {
            switch (parameterType)
            {
                // Bandwidth is stored as a double, because handlePacket unboxes it as one.
                case (int)ParameterTypes.CHANNEL_BANDWIDTH:
                    value = Utils.getDouble(value);
                    break;
                case (int)ParameterTypes.FRAME_LENGTH:
                    value = Utils.getFloat(value);
                    break;
                case (int)ParameterTypes.SCH_DECODE_THRESHOLD:
                    value = Utils.getFloat(value);
                    break;
                default:
                    // No change.
                    break;
            }
            base.setParameter(parameterType, index, value);
        }       

        internal override List<FrameBase> handlePacket(int driverId, Packet packet)
        {
            List<FrameBase> frames = new List<FrameBase>(1);
            int packetType = (int)packet.Arg & 0xF;
            int measId = (int)packet.Arg >> 4;
            WordConverter wordConverter = new WordConverter(packet.Data);

            switch (packetType)
            {              
                case (int)ResultType.ALL_CHANNEL:
                    // Error check.
                    {
                        LTEAllChannelFrame frame = new LTEAllChannelFrame(driverId, measId);
                        if (packet.Data.Count != 0)
                        {
                            int count = packet.Data.Count;
                            frame.N = (short)count;
                            frame.AllChannelArray = new float[count];
                            // This entry is then overwritten by the loop, which starts again at
                            // index 0.
                            frame.AllChannelArray[0] = (float)packet.Data[0];
                            int i = 0;
                            while (wordConverter.isMoreData())
                            {
                                frame.AllChannelArray[i++] = wordConverter.getFloat();
                            }

                            // The span is the bin spacing times the gaps between bins; 10 bins at
                            // 15000 gives 135000.
                            frame.Span = (float)((double)MeasurementData[(int)ParameterTypes.CHANNEL_BANDWIDTH] * (count - 1));
                            frame.Start = Utils.getDouble(MeasurementData[(int)ParameterTypes.START_FREQUENCY]);
                            frames.Add(frame);
                            return frames;
                        }
                    }
                    break;
                case (int)ResultType.TOP_N:
                case (int)ResultType.USER_LIST_RESULTS:
                    if (packet.Data.Count != 0)
                    {
                        FrameBase.FramesType frameType = FrameBase.FramesType.FRAME_LTE_TOPN_CHANNELS;
                        switch (packetType)
                        {
                            case (int)ResultType.TOP_N:
                                frameType = FrameBase.FramesType.FRAME_LTE_TOPN_CHANNELS;
                                break;
                            case (int)ResultType.USER_LIST_RESULTS:
                                frameType = FrameBase.FramesType.FRAME_LTE_USER_CHANNELS;
                                break;
                        }
                        LteTopNListFrame LTETopNListFrame = new LteTopNListFrame(driverId, measId, packet.Data, frameType);
                        double bw = (double)MeasurementData[(int)ParameterTypes.CHANNEL_BANDWIDTH];

                        // Add 10log10(RBs) to get total LTE power in dBm based on Table 6.2.3-1 in 3GPP TS 36.521-1 V8.3.0 (2008-12)
                        for (int i = 0; i < LTETopNListFrame.N; i++)
                        {
                            if (LTETopNListFrame.LteDataList[i].Rsrp > -999)
                                if (bw < 1.41e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower = LTETopNListFrame.LteDataList[i].Rsrp + 10.79f;  // 6 RBs for 1.4 MHz BW
                                else if (bw < 3.01e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower = LTETopNListFrame.LteDataList[i].Rsrp + 14.77f;  // 15 RBs for 3.0 MHz BW 
                                else if (bw < 5.01e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower = LTETopNListFrame.LteDataList[i].Rsrp + 16.99f;  // 25 RBs for 5.0 MHz BW
                                else if (bw < 10.01e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower = LTETopNListFrame.LteDataList[i].Rsrp + 20;     // 50 RBs for 10 MHz BW
                                else if (bw < 15.01e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower = LTETopNListFrame.LteDataList[i].Rsrp + 21.76f;  // 75 RBs for 15 MHz BW
                                else if (bw < 20.01e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower = LTETopNListFrame.LteDataList[i].Rsrp + 23.01f;  // 100 RBs for 20 MHz BW
                                else
                                    LTETopNListFrame.LteDataList[i].TotRsPower = -999.0f;  // unknown bw
                            else
                                LTETopNListFrame.LteDataList[i].TotRsPower = LTETopNListFrame.LteDataList[i].Rsrp;

                            if (LTETopNListFrame.LteDataList[i].Rsrp1 > -999)
                                if (bw < 1.41e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower1 = LTETopNListFrame.LteDataList[i].Rsrp1 + 10.79f;  // 6 RBs for 1.4 MHz BW
                                else if (bw < 3.01e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower1 = LTETopNListFrame.LteDataList[i].Rsrp1 + 14.77f;  // 15 RBs for 3.0 MHz BW
                                else if (bw < 5.01e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower1 = LTETopNListFrame.LteDataList[i].Rsrp1 + 16.99f;  // 25 RBs for 5.0 MHz BW
                                else if (bw < 10.01e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower1 = LTETopNListFrame.LteDataList[i].Rsrp1 + 20;     // 50 RBs for 10 MHz BW
                                else if (bw < 15.01e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower1 = LTETopNListFrame.LteDataList[i].Rsrp1 + 21.76f;  // 75 RBs for 15 MHz BW
                                else if (bw < 20.01e6)
                                    LTETopNListFrame.LteDataList[i].TotRsPower1 = LTETopNListFrame.LteDataList[i].Rsrp1 + 23.01f;  // 100 RBs for 20 MHz BW
                                else
                                    LTETopNListFrame.LteDataList[i].TotRsPower1 = -999.0f;  // unknown bw
                            else
                                LTETopNListFrame.LteDataList[i].TotRsPower1 = LTETopNListFrame.LteDataList[i].Rsrp1;
                        }

                        frames.Add(LTETopNListFrame);
                        return frames;
                    }
                    break;
                case (int)ResultType.PCI_LIST:
                    {
                        LtePciListFrame pciListFrame = new LtePciListFrame(driverId, measId, packet.Data);
                        double bw = (double)MeasurementData[(int)ParameterTypes.CHANNEL_BANDWIDTH];

                        // Same total power calculation as for the top N list.
                        for (int i = 0; i < pciListFrame.N; i++)
                        {
                            if (pciListFrame.LteDataList[i].Rsrp > -999)
                                if (bw < 1.41e6)
                                    pciListFrame.LteDataList[i].TotRsPower = pciListFrame.LteDataList[i].Rsrp + 10.79f;
                                else if (bw < 3.01e6)
                                    pciListFrame.LteDataList[i].TotRsPower = pciListFrame.LteDataList[i].Rsrp + 14.77f;
                                else if (bw < 5.01e6)
                                    pciListFrame.LteDataList[i].TotRsPower = pciListFrame.LteDataList[i].Rsrp + 16.99f;
                                else if (bw < 10.01e6)
                                    pciListFrame.LteDataList[i].TotRsPower = pciListFrame.LteDataList[i].Rsrp + 20;
                                else if (bw < 15.01e6)
                                    pciListFrame.LteDataList[i].TotRsPower = pciListFrame.LteDataList[i].Rsrp + 21.76f;
                                else if (bw < 20.01e6)
                                    pciListFrame.LteDataList[i].TotRsPower = pciListFrame.LteDataList[i].Rsrp + 23.01f;
                                else
                                    pciListFrame.LteDataList[i].TotRsPower = -999.0f;  // unknown bw
                            else
                                pciListFrame.LteDataList[i].TotRsPower = pciListFrame.LteDataList[i].Rsrp;

                            if (pciListFrame.LteDataList[i].Rsrp1 > -999)
                                if (bw < 1.41e6)
                                    pciListFrame.LteDataList[i].TotRsPower1 = pciListFrame.LteDataList[i].Rsrp1 + 10.79f;
                                else if (bw < 3.01e6)
                                    pciListFrame.LteDataList[i].TotRsPower1 = pciListFrame.LteDataList[i].Rsrp1 + 14.77f;
                                else if (bw < 5.01e6)
                                    pciListFrame.LteDataList[i].TotRsPower1 = pciListFrame.LteDataList[i].Rsrp1 + 16.99f;
                                else if (bw < 10.01e6)
                                    pciListFrame.LteDataList[i].TotRsPower1 = pciListFrame.LteDataList[i].Rsrp1 + 20;
                                else if (bw < 15.01e6)
                                    pciListFrame.LteDataList[i].TotRsPower1 = pciListFrame.LteDataList[i].Rsrp1 + 21.76f;
                                else if (bw < 20.01e6)
                                    pciListFrame.LteDataList[i].TotRsPower1 = pciListFrame.LteDataList[i].Rsrp1 + 23.01f;
                                else
                                    pciListFrame.LteDataList[i].TotRsPower1 = -999.0f;  // unknown bw
                            else
                                pciListFrame.LteDataList[i].TotRsPower1 = pciListFrame.LteDataList[i].Rsrp1;
                        }

                        frames.Add(pciListFrame);
                        return frames;
                    }
                case (int)ResultType.MIB_SIB:
                    {
                        LteMibSibFrame frame = new LteMibSibFrame(driverId, measId);
                        frame.AntennaeNum = wordConverter.getInt();
                        frame.CellId = wordConverter.getInt();
                        frame.FrameNum = wordConverter.getInt();
                        frame.Mib = wordConverter.getInt();

                        // Sibs == NULL terminated lists of (word)sf_num|num_bits|num_bytes + 1 word(num_bytes) of payload.
                        // Read them into a list as they are found.
                        List<LteMibSibFrame.SibBlock> sibBlocks = new List<LteMibSibFrame.SibBlock>(10);
                        int header = wordConverter.getInt();
                        while (header != 0)
                        {
                            int subFrame = header >> 24;
                            int numBits = (header >> 8) & 0xFFFF;
                            int numBytes = (header) & 0xFF;

                            LteMibSibFrame.SibBlock sibBlock = new LteMibSibFrame.SibBlock();
                            sibBlock.SubFrameNum = subFrame;
                            sibBlock.NumSibBits = numBits;
                            sibBlock.NumSibBitWords = numBytes;
                            sibBlock.SibBits = new int[numBytes];
                            for (int i = 0; i < numBytes; i++)
                            {
                                sibBlock.SibBits[i] = wordConverter.getInt();
                            }

                            sibBlocks.Add(sibBlock);
                            header = wordConverter.getInt();
                        }

                        // Create array representation and set in frame.
                        frame.Sibs = new LteMibSibFrame.SibBlock[sibBlocks.Count];
                        sibBlocks.CopyTo(frame.Sibs);
                        frames.Add(frame);
                        return frames;
                    }
                case (int)ResultType.RS_POWER:
                case (int)ResultType.CYCLIC_PREFIX_POWER:
                    {
                        LteRsPowerFrame frame = null;
                        if (packetType == (int)ResultType.RS_POWER)
                        {
                            frame = new LteRsPowerFrame(driverId, measId, FrameBase.FramesType.FRAME_LTE_FULL_RSCINR);
                        }
                        else
                        {
                            frame = new LteRsPowerFrame(driverId, measId, FrameBase.FramesType.LTE_CYCLIC_PREFIX_POWER);
                        }

                        while (wordConverter.isMoreData())
                        {
                            frame.LtePowerList.Add(wordConverter.getFloat());
                        }

                        frames.Add(frame);
                        return frames;
                    }
                case (int)ResultType.DELAY_PROFILE:
                    // The channel from this packet is held for the DELAY_PROFILE_DATA packets that
                    // follow, so this one must come first.
                    _channel = wordConverter.getDouble();
                    break;
                case (int)ResultType.DELAY_PROFILE_DATA:
                    {
                        LteDelayProfileFrame delayProfileFrame = new LteDelayProfileFrame(driverId, measId, packet.Data);
                        delayProfileFrame.Channel = _channel;
                        frames.Add(delayProfileFrame);
                    }
                    break;
                default:
                    // Any other packet type is handled as an IQ file packet.
                    base.handlePacket(driverId, packet);
                    break;
            }

            return frames;
        }
    }
}
