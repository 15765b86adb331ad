using System;

namespace VelreFen.ViCom.Net.GSM
{
    /// <summary>
    /// GSM Pdu types available for decoding.
    /// </summary>		
    public class Pdu
    {
        public enum Type
        {
            /// <summary>
            /// The values are sparse and not in name order, because each one is a fixed code. Do
            /// not reorder or renumber them.
            /// </summary>
            SITYPE_1 = 25,
            SITYPE_2 = 26,
            SITYPE_2_BIS = 2,
            SITYPE_2_N = 69,
            SITYPE_2_QUATER = 7,
            SITYPE_2_TER = 3,
            SITYPE_3 = 27,
            SITYPE_4 = 28,
            SITYPE_7 = 31,
            SITYPE_8 = 24,
            SITYPE_9 = 4,
            SITYPE_13_ALT = 68,
            SITYPE_13 = 0,
            SITYPE_15 = 67,
            SITYPE_16 = 61,
            SITYPE_17 = 62,
            SITYPE_18 = 64,
            SITYPE_19 = 65,
            SITYPE_20 = 66,
            SITYPE_21 = 70,
            SITYPE_22 = 71,
            /// <summary>
            /// UNKNOWN is the only negative value.
            /// </summary>
            UNKNOWN = -1
        };
    }

    /// <summary>
    /// GSM Demod mode
    /// </summary>
    public class DemodMode
    {
        public enum Type
        {
            /// <summary>
            /// ONCE is 0, so a zeroed request uses single demodulation. The constructor also picks
            /// ONCE.
            /// </summary>
            ONCE = 0,
            ON_CMD = 1,
            REPETITION = 2,
            BTS = 3,
            BTS_FORCE = 4,
            BTS_RESET = 5,
            CHANNEL_RESET = 6,
            BTS_OLD = 7,
            BTS_OLD_FORCE = 8
        }
    }

    /// <summary>
    /// GSM Demod request
    /// </summary>	
    public class SDemodRequests
    {
        /// <summary>
        /// GSM Single Demod Request
        /// </summary>			
        public class SDemodRequest
        {
            /// <summary>
            /// Maximum allowed value in 100 ms for property wRepetitionDelayIn100ms.
            /// </summary>
            public static readonly UInt16 wMaxRepetitionDelayIn100ms = 36000;

            /// <summary>
            /// Index to channel configured in Channel settings
            /// </summary>
            public UInt32 dwChannelIndex;

            /// <summary>
            /// Requested PDU for decoding
            /// </summary>
            public Pdu.Type ePDU;

            /// <summary>
            /// Demod mode         
            /// </summary>            
            public DemodMode.Type eDemodulationMode;

            /// <summary>
            /// A value of zero shall be ignored when eDemodulationMode is different from REPETITION. 
            /// REPETITION: Delay between response and next request start in 100 ms.
            /// </summary>
            public UInt16 wRepetitionDelayIn100ms;

            /// <summary>
            /// This indicator identifies which parameter that needs a SCH demodulation in the quantity of the relevant measurements done before.
            ///  0 = no SCH demodulation
            ///  1 = SCH demodulation
            /// </summary>
            public UInt32 dwSCHIndicator;

            /// <summary>
            /// The constructor.
            /// </summary>
            public SDemodRequest()
            {
                dwChannelIndex = 0;
                ePDU = Pdu.Type.SITYPE_1;
                eDemodulationMode = DemodMode.Type.ONCE;
                // The delay is only used for REPETITION. Its unit is 100 ms, so the maximum of
                // 36000 gives 3600 s.
                wRepetitionDelayIn100ms = 0;
                dwSCHIndicator = 0;
            }
        };

        /// <summary>
        /// Count of GSM Demod Requests
        /// </summary>
        public uint dwCountOfRequests;

        /// <summary>
        /// GSM Demod Request array
        /// </summary>		
        public SDemodRequest[] pDemodRequests;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SDemodRequests()
        {
            // dwCountOfRequests has to match pDemodRequests.Length. Zero with null means no
            // requests.
            dwCountOfRequests = 0;
            pDemodRequests = null;
        }
    }

    /// <summary>
    /// GSM Demodulation Settings   
    /// </summary>	
    public class SDemodulationSettings
    {
        /// <summary>
        /// Total power offset in 1/10 dB
        /// </summary>
        public int lTotalPowerOffsetInDB10;

        /// <summary>
        /// This bitmask represents the selection of the measurement front ends
        /// Several front ends can be selected. They will operate together synchronously
        /// and so measure the same input signal simultaneously, but with different
        /// parameters (frequencies, levels, resolution bandwidths).
        /// </summary>
        public UInt32 dwFrontEndSelectionMask;

        /// <summary>
        /// initial start request set for eDemodulationMode != REPETETION.
        /// </summary>
        public SDemodRequests sStartMeasurementRequests;

        /// <summary>
        /// The constructor.
        /// </summary>
        public SDemodulationSettings()
        {
            // The nested request set is created so that it is never null after construction.
            sStartMeasurementRequests = new SDemodRequests();
            lTotalPowerOffsetInDB10 = 0;
            // Mask 1 selects only the first front end, the same as the channel settings default.
            dwFrontEndSelectionMask = 1;
        }
    }
}
