/*
 * Holds block-IQ acquisition settings. SChannelSettings carries one channel's front-end mask,
 * frequency, rates, sample format and block sizing, and its constructor sets defaults. SSettings
 * groups a receiver index, a result buffer depth and one channel settings object, and its
 * constructor allocates both objects.
 */
using System;

namespace VelreFen.ViCom.Net.BLOCKIQ
{
    public class SChannelSettings
    {
        public SChannelSettings()
        {
            this.dwFrontEndSelectionMask = 0x01;
            this.dCenterFrequencyInHz = 0.0f;
            this.dwBandwidthInHz = 20000000;
            // Derived from the bandwidth set just above, so these two lines must stay in this
            // order: 1.15 × 20,000,000 = 23,000,000 Hz.
            this.dwSampleRateInHz = (uint)(1.15 * this.dwBandwidthInHz);
            this.eDataFormat = SChannelSettings.DataFormat.Type.DATA_16_BIT;
            this.dwNofSamplesPerBlock = 1000;
            this.dwMeasRatePer1000Sec = 1000;
        }

        public static readonly UInt32 dwMaxSampleCount = 10000000;

        public class DataFormat
        {
            public enum Type
            {
                /// <summary>
                /// Each member's value equals its bit width.
                /// </summary>
                DATA_8_BIT = 8,
                DATA_12_BIT = 12,
                DATA_16_BIT = 16,
                DATA_20_BIT = 20
            }
        }
        public UInt32 dwFrontEndSelectionMask;
        public double dCenterFrequencyInHz;
        public UInt32 dwSampleRateInHz;
        public UInt32 dwBandwidthInHz;
        public DataFormat.Type eDataFormat;
        public UInt32 dwNofSamplesPerBlock;
        public UInt32 dwMeasRatePer1000Sec;
    }

    public class SSettings
    {
        public SSettings()
        {
            this.ResultBufferDepth = new SResultBufferDepth();
            this.ChannelSettings = new SChannelSettings();
        }

        public UInt32 dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public SChannelSettings ChannelSettings;
    }

}
