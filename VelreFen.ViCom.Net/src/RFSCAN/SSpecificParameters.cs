namespace VelreFen.ViCom.Net.RFSCAN
{
    /**************************************************************************************
    CLASS
        SSpecificParameters

    DESCRIPTION
        Input parameter to SViComRFPowerScanInterface::SetSpecificParameters
    NOTE
        Note that the default of this parameter is defined by DEFAULTS not by member initialization.
    **************************************************************************************/
    public class SSpecificParameters
    {
        public enum etFreqPostProcess
        {
            SPECTRUM_DISPLAY,
            CHANNEL_SEQUENCE
        }

        /// <summary>
        /// The explicit values do not follow declaration order; keep them unchanged when reordering
        /// or adding members, since they are what gets exchanged.
        /// </summary>
        public enum etTimeDetector
        {
            TD_AUTO_PEAK = 2,
            TD_MAX_PEAK = 0,
            TD_MIN_PEAK = 3,
            TD_RMS = 1,
            TD_ALL = 5,
            TD_HISTOGRAM = 4
        }

        public class SPowerValueFormatSpec
        {
            /// <summary>
            /// Power values must lie between -150 and 50 dBm, with a range of at least 10 dB.
            /// </summary>
            static readonly public ushort wMinOfMaxPowerInteger = 5;
            static readonly public int lMinPowerValueIndBm = -150;
            static readonly public int lMaxPowerValueIndBm = 50;
            static readonly public int lMinPowerValueRangeIndB = 10;

            public enum etPowerWithOverflowFormat
            {
                POWER_ONLY, // power value is not corrupted by overflow information, overflow information can be retrieved from SMeasResult::bOverflow
                /// <summary>
                /// With this format, shift the raw value right by one bit to get the power and read
                /// bit 0 for overflow.
                /// </summary>
                POWER_VALUE_LEFT_SHIFT1_OV_IN_BIT0, // overflow information in bit 0, power value left shifted by one bit
                POWER_VALUE_OV_IN_BIT0_OVERWRITE, // overflow information overwrites the least significant bit (LSB) in bit 0
            }

            public SPowerValueFormatSpec()
            {
            }

            public ushort wMaxPowerInteger;
            public float fMinPowerValueInDBm;
            public float fPowerResolutionInDB;
            public etPowerWithOverflowFormat ePowerWithOverflowFormat;
        }
        
        /// <summary>
        /// Request identifiers run from 0 to 31.
        /// </summary>
        static readonly public ushort wMaxRequestIdentifier = 31;
        static readonly public uint dwMaxTimeBetweenRequestsInMs = 60000; // Max. 1min = 60000ms (= 60s)

        public class UFreqPostProcess
        {
            public class SSpectrumDisplay
            {
                /// <summary>
                /// 10e6 / 781.25 = 12800, so the spectrum grid is 12.8 kHz wide.
                /// </summary>
                static readonly public uint dwRFSweepFrequencyResolutionInHz = (uint)(10e6 / 781.25);
                static readonly public uint dwMinCountOfDisplayLines = 1;
                /// <summary>
                /// The count of display lines must lie between 1 and 3000000.
                /// </summary>
                static readonly public uint dwMaxCountOfDisplayLines = 3000000;

                public enum etFreqDetector
                {
                    FD_PEAK,
                    FD_RMS,
                    FD_AUTO_PEAK
                }

                public SSpectrumDisplay()
                {
                }

                public double dMinFrequencyInHz;
                public double dMaxFrequencyInHz;
                public uint dwCountOfDisplayLines;
                public etFreqDetector eFreqDetector;
            }

            public class SChannelSequence
            {
                static readonly public uint dwMinCountOfSubSequences = 1;
                static readonly public uint dwMaxCountOfSubSequences = 500;
                static readonly public uint dwMinChannelCountInSubsequence = 1;
                /// <summary>
                /// At most 500 subsequences, each with at least one channel, and no more than 1000
                /// channels in total.
                /// </summary>
                static readonly public uint dwMaxCountOfChannels = 1000;

                public class SSubSequence
                {
                    public SSubSequence()
                    {
                        // The following member variables are used as output parameters. No initialization necessary: dwChannelCount, dFirstCenterFreqInHz, dChannelSpacingInHz.
                    }
                    public uint dwChannelCount;
                    public double dFirstCenterFreqInHz;
                    public double dChannelSpacingInHz;
                }

                public SChannelSequence()
                {
                    // The following member variables are used as output parameters. No initialization necessary: wFilterTag, SubSequence.
                }
                public ushort wFilterTag;
                public uint dwCountOfSubSequences;
                public SSubSequence[] SubSequence;
            }

            /// <summary>
            /// Both alternatives are allocated; eFreqPostProcess selects which one is used.
            /// </summary>
            public UFreqPostProcess()
            {
                SpectrumDisplay = new SSpectrumDisplay();
                ChannelSequence = new SChannelSequence();
            }

            public SSpectrumDisplay SpectrumDisplay;
            public SChannelSequence ChannelSequence;
        }

        /// <summary>
        /// The remaining members keep type defaults; the effective defaults are set elsewhere, not
        /// here.
        /// </summary>
        public SSpecificParameters()
        {
            FreqPostProcess = new UFreqPostProcess();
            PowerValueFormatSpec = new SPowerValueFormatSpec();
        }

        public ushort wRequestIdentifier;
        public uint dwCountOfRequests;
        public uint dwTimeBetweenRequestsInMs;
        public etFreqPostProcess eFreqPostProcess;
        public UFreqPostProcess FreqPostProcess;
        public etTimeDetector eTimeDetector;
        public SPowerValueFormatSpec PowerValueFormatSpec;
        public bool bUseRequestForMarker;
    }
}
