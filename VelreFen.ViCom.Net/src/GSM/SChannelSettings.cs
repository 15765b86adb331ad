using System;

namespace VelreFen.ViCom.Net.GSM
{
    /// <summary>
    /// GSM Frequency settings    
    /// </summary>	
    public class SFrequencySetting
    {
        /// <summary>
        /// Center frequency in Hz
        /// </summary>
        public double dCenterFrequencyInHz;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SFrequencySetting()
        {
            // Zero is only the unset default and has no channel meaning.
            dCenterFrequencyInHz = 0;
        }
    }

    /// <summary>
    /// GSM Channel settings    
    /// </summary>	
    public class SChannelSettings
    {
        /// <summary>
        /// This bitmask represents the selection of the measurement front ends (spectrometers).
        /// Several front ends can be selected. They will operate together synchronously
        /// and so measure the same input signal simultaneously, but with different
        /// parameters (frequencies, levels, resolution bandwidths).
        /// </summary>
        public UInt32 dwFrontEndSelectionMask;

        /// <summary>
        /// Count of frequency settings
        /// </summary>
        public UInt32 dwCount;

        /// <summary>
        /// Measurement Rate per 1000 seconds.
        /// Setting a measurement rate of zero means continous-mode with back to back measurements.
        /// </summary>
        public UInt32 dwMeasRatePer1000Sec;

        /// <summary>
        /// Table of frequency settings
        /// </summary>
        public SFrequencySetting[] pTableOfFrequencySetting;

        /// <summary>
        /// Maximum detectable drift in ppm. It effects the measurement duration. Maximum value is 2.
        /// </summary>
        public float fMaxDetectableDriftInPpm;

        /// <summary>
        /// Maximum allowed number of scanners. Valid range (1 to 255).
        /// </summary>
        public byte bMaxNofScanners;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SChannelSettings()
        {
            // Mask 1 selects only the first front end. Each set bit adds one more front end
            // running in sync.
            dwFrontEndSelectionMask = 1;
            // dwCount is kept separate from the table. It has to match
            // pTableOfFrequencySetting.Length, and both start at 0/null.
            dwCount = 0;
            // Zero means continuous, back-to-back measurement. For example, 1000 means one
            // measurement per second.
            dwMeasRatePer1000Sec = 0;
            pTableOfFrequencySetting = null;
            fMaxDetectableDriftInPpm = 0.0f;
            // The documented valid range is 1 to 255, so 1 is the smallest valid value. A byte
            // cannot hold 0 in a meaningful way here, and it cannot exceed 255.
            bMaxNofScanners = 1;
        }
    }
}
