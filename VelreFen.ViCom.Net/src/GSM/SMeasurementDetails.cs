using System;

namespace VelreFen.ViCom.Net.GSM
{
    /// <summary>
    /// GSM Spectrum Specification  
    /// The RBW used will be 200 KHz.  
    /// The VBW will be 200 KHz.  
    /// These are hard coded and cannot be changed.  
    /// </summary>
    public class SSpectrumSpec
    {
        /// <summary>
        /// Minimum allowed count for property wCountOfPowerValuesPerChannel.
        /// </summary>
        public static readonly UInt16 wMinCountOfPowerValuesPerChannel = 1;

        /// <summary>
        /// Maximum allowed count for property wCountOfPowerValuesPerChannel.
        /// </summary>
        public static readonly UInt16 wMaxCountOfPowerValuesPerChannel = 100;

        /// <summary>
        /// Default value for property wCountOfPowerValuesPerChannel.
        /// </summary>
        public static readonly UInt16 wDefaultCountOfPowerValuesPerChannel = 50;

        /// <summary>
        /// Minimum allowed value in 100 us for property wCollectionTimeIn100us.
        /// </summary>
        public static readonly UInt16 wMinCollectionTimeIn100us = 0;

        /// <summary>
        /// Maximum allowed value in 100 us for property wCollectionTimeIn100us.
        /// </summary>
        public static readonly UInt16 wMaxCollectionTimeIn100us = 520;

        /// <summary>
        /// Default value in 100 us for  property wCollectionTimeIn100us.
        /// </summary>
        public static readonly UInt16 wDefaultCollectionTimeIn100us = 50;

        /// <summary>
        /// Count of the power values per channel
        /// </summary>
        public UInt16 wCountOfPowerValuesPerChannel;

        /// <summary>
        /// Collection Time in 100 us
        /// 1 LSB = 100 us
        /// </summary>
        public UInt16 wCollectionTimeIn100us;

        /// <summary>
        /// Frequency detector
        /// 1: PEAK
        /// 2: Invalid
        /// </summary>
        public class FreqDetector
        {
            /// <summary>
            /// The enum values are fixed numbers and are presumably passed on by number, so do not
            /// renumber them.
            /// </summary>
            public enum Type
            {
                PEAK = 1, INVALID = 2
            }
        }
        public FreqDetector.Type eFreqDetector;

        /// <summary>
        /// Average
        /// 0: RMS
        /// 1: Peak
        /// 2: Invalid
        /// </summary>
        public class TimeDetector
        {
            public enum Type
            {
                /// <summary>
                /// RMS is 0, so a zeroed struct means RMS, and the constructor also picks RMS.
                /// </summary>
                RMS = 0, PEAK = 1, INVALID = 2
            }
        }
        public TimeDetector.Type eTimeDetector;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SSpectrumSpec()
        {
            // The default of 50 lies inside the allowed 1..100 range. Nothing here checks values a
            // caller sets.
            wCountOfPowerValuesPerChannel = wDefaultCountOfPowerValuesPerChannel;
            // 50 units of 100 us is 5 ms. The maximum of 520 gives 52 ms. The minimum of 0 is
            // allowed.
            wCollectionTimeIn100us = wDefaultCollectionTimeIn100us;
            eFreqDetector = SSpectrumSpec.FreqDetector.Type.PEAK;
            eTimeDetector = SSpectrumSpec.TimeDetector.Type.RMS;
        }
    }

    /// <summary>
    /// GSM Channel Power Specification
    /// </summary>
    public class SChannelPowerSpec
    {
        /// <summary>
        /// Minimum allowed value in 40 ns for property wRMSLengthIn40ns.
        /// </summary>
        public static readonly UInt16 wMinRMSLengthIn40ns = 160;

        /// <summary>
        /// Maximim allowed value in 40 ns for property wRMSLengthIn40ns.
        /// </summary>
        public static readonly UInt16 wMaxRMSLengthIn40ns = 14425;

        /// <summary>
        /// Default value in 40 ns for  property wRMSLengthIn40ns.
        /// </summary>
        public static readonly UInt16 wDefaultRMSLengthIn40ns = 900;

        /// <summary>
        /// Minumum allowed count for property wCountOfResultsPerGSMTimeSlot.
        /// </summary>
        public static readonly UInt16 wMinCountOfResultsPerGSMTimeSlot = 1;

        /// <summary>
        /// Maximum allowed count for property wCountOfResultsPerGSMTimeSlot.
        /// </summary>
        public static readonly UInt16 wMaxCountOfResultsPerGSMTimeSlot = 50;

        /// <summary>
        /// Default value for property wCountOfResultsPerGSMTimeSlot.
        /// </summary>
        public static readonly UInt16 wDefaultCountOfResultsPerGSMTimeSlot = 16;

        /// <summary>
        /// Collection of RMS values are averaged in a configurable RMS window in unit steps of 40 ns. The window is placed from the start of the burst or the SCH correlation value with an offset of 20.5 microseconds.  
        /// 1 LSB = 40 ns
        /// </summary>
        public UInt16 wRMSLengthIn40ns;

        /// <summary>
        /// Number of Channel Power results provided for the selected burst type in unit per SCH or burst  
        /// Number of values  
        /// Min: 1  
        /// Max: 50 
        /// </summary>
        public UInt16 wCountOfResultsPerGSMTimeSlot;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SChannelPowerSpec()
        {
            // 900 units of 40 ns is 36 us. The allowed range 160..14425 covers 6.4 us to 577 us.
            wRMSLengthIn40ns = wDefaultRMSLengthIn40ns;
            // The default of 16 lies inside 1..50. No setter enforces the range.
            wCountOfResultsPerGSMTimeSlot = wDefaultCountOfResultsPerGSMTimeSlot;
        }
    }

    /// <summary>
    /// Measurement Specification Type Array 
    /// </summary>
    public class SChannelMeasSpec
    {
        /// <summary>
        /// Default value for property bMEAS_SCH.
        /// </summary>
        public static readonly Boolean bDefaultMEAS_SCH = true;

        /// <summary>
        /// Default value for property bMEAS_CARRIER_TO_INTERFERENCE.
        /// </summary>
        public static readonly Boolean bDefaultMEAS_CARRIER_TO_INTERFERENCE = true;

        /// <summary>
        /// Default value for property bMEAS_DB_REMOVAL.
        /// </summary>
        public static readonly Boolean bDefaultMEAS_DB_REMOVAL = false;

        /// <summary>
        /// Default value for property bMEAS_DB_POWER.
        /// </summary>
        public static readonly Boolean bDefaultMEAS_DB_POWER = false;

        /// <summary>
        /// Default value for property bMEAS_TSC.
        /// </summary>
        public static readonly Boolean bDefaultMEAS_TSC = false;

        /// <summary>
        /// Default value for property bMEAS_CHANNEL_POWER.
        /// </summary>
        public static readonly Boolean bDefaultMEAS_CHANNEL_POWER = false;

        /// <summary>
        /// Default value for property bMEAS_SPECTRUM.
        /// </summary>
        public static readonly Boolean bDefaultMEAS_SPECTRUM = false;

        /// <summary>
        /// Default value for property bMEAS_REPORT_FAILED_TRIALS.
        /// </summary>
        public static readonly Boolean bDefaultMEAS_REPORT_FAILED_TRIALS = false;

        /// <summary>
        /// Referring to one of the channel frequencies configured in GSM FREQUENCY settings in the Channel Settings page
        /// </summary>
        public UInt32 dwFrequencyIndex;

        /// <summary>
        /// GSM Measurements configuration
        /// true : Measurement enabled
        /// false: Measurement disabled
        /// </summary>
        public Boolean bMEAS_SCH;

        /// <summary>
        /// Whether Carrier to interference measurement is selected
        /// </summary>
        public Boolean bMEAS_CARRIER_TO_INTERFERENCE;
        /// <summary>
        /// This defaults to false, from bDefaultMEAS_DB_REMOVAL.
        /// </summary>
        public Boolean bMEAS_DB_REMOVAL;
        public Boolean bMEAS_DB_POWER;
        public Boolean bMEAS_TSC;

        /// <summary>
        /// Whether ChannelPower is to be measured
        /// </summary>
        public Boolean bMEAS_CHANNEL_POWER;

        /// <summary>
        /// Whether Spectrum Trace is to be measured.
        /// </summary>
        public Boolean bMEAS_SPECTRUM;
        /// <summary>
        /// This defaults to false, from bDefaultMEAS_REPORT_FAILED_TRIALS.
        /// </summary>
        public Boolean bMEAS_REPORT_FAILED_TRIALS;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SChannelMeasSpec()
        {
            // Index 0 points at the first configured channel frequency, so at least one frequency
            // should be configured.
            dwFrequencyIndex = 0;
            // Only SCH and carrier-to-interference are on by default. Every other measurement
            // starts off.
            bMEAS_SCH = bDefaultMEAS_SCH;
            bMEAS_CARRIER_TO_INTERFERENCE = bDefaultMEAS_CARRIER_TO_INTERFERENCE;
            bMEAS_DB_REMOVAL = bDefaultMEAS_DB_REMOVAL;
            bMEAS_DB_POWER = bDefaultMEAS_DB_POWER;
            bMEAS_TSC = bDefaultMEAS_TSC;
            bMEAS_CHANNEL_POWER = bDefaultMEAS_CHANNEL_POWER;
            bMEAS_SPECTRUM = bDefaultMEAS_SPECTRUM;
            bMEAS_REPORT_FAILED_TRIALS = bDefaultMEAS_REPORT_FAILED_TRIALS;
        }
    }

    /// <summary>
    /// GSM Measurement Details   
    /// </summary>	
    public class SMeasurementDetails
    {
        /// <summary>
        /// Defines the parameter associated with the measurements and the specification required by VBW and RBW for spectrum analysis.  
        /// </summary>
        public SSpectrumSpec SpectrumSpec;

        /// <summary>
        /// Defines the parameter associated with the Channel size and collection method.  
        /// </summary>
        public SChannelPowerSpec ChannelPowerSpec;

        /// <summary>
        /// Count of measurement settings
        /// </summary>
        public UInt32 dwCount;

        /// <summary>
        /// Each array s specifications individual measurement parameter bits - SCH, BSIC, Carrier to Interference , Delay Spread , TSC, Burst Power, ChannelPower, Wide Band Spectrum 
        /// </summary>
        public SChannelMeasSpec[] pTableOfChannelMeasSpec;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SMeasurementDetails()
        {
            // Both spec objects are created with their own defaults, so they are never null after
            // construction.
            SpectrumSpec = new SSpectrumSpec();
            ChannelPowerSpec = new SChannelPowerSpec();
            // dwCount has to match pTableOfChannelMeasSpec.Length. Zero with a null table means no
            // per-channel measurement.
            dwCount = 0;
            pTableOfChannelMeasSpec = null;
        }
    }
}
