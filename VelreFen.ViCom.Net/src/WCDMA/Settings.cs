/*
 * Defines the WCDMA scan configuration objects and their defaults. These cover channel settings
 * with a frequency table, demodulation settings with a list of PDU requests, and a top-level
 * SSettings that bundles them with a receiver index, time-base mode and result buffer depth.
 * Constructors only assign defaults and allocate child objects; no value is range-checked.
 * Pdu.Type values are explicit and not in declaration order, so the members do not form a
 * contiguous range.
 */
using System;
using VelreFen.ViCom.Net.RFSCAN;

namespace VelreFen.ViCom.Net.WCDMA
{
    /// <summary/>
    public class SChannelState
    {
        /// <summary/>
        public UInt32 dwChannelIndex;
        /// <summary/>
        public bool bIsEnabled;

        /// <summary/>
        public SChannelState()
        {
            // A new state starts at SDefs.INVALID_DWORD_VALUE rather than 0, and starts disabled.
            this.dwChannelIndex = SDefs.INVALID_DWORD_VALUE;
            this.bIsEnabled = false;
        }
    }

    /// <summary/>
    public class SFrequencySetting
    {
        /// <summary/>
        public Double dCenterFrequencyInHz;
    }

    /// <summary/>
    public class MeasurementMode
    {
        /// <summary/>
        public enum Type : int
        {
            /// <summary/>
            HIGH_SPEED = 0,
            /// <summary/>
            HIGH_DYNAMIC = 1,
        };
    }

    /// <summary/>
    public class SChannelSettings
    {
        /// <summary/>
        public UInt32 dwFrontEndSelectionMask;
        /// <summary/>
        public MeasurementMode.Type eMeasurementMode;
        /// <summary/>
        public UInt32 dwMeasRatePer1000Sec;
        /// <summary/>
        public UInt32 dwToaAvgWindowLengthMs;
        /// <summary/>
        public UInt32 dwCount;
        /// <summary/>
        public SFrequencySetting[] pTableOfFrequencySetting;
        /// <summary/>
        public Single fDriftWarningThresholdInPpm;
        /// <summary/>
        public bool bDriftScanning;

        /// <summary/>
        public SChannelSettings()
        {
            // The front-end mask defaults to 1, with only bit 0 set. The frequency table starts
            // null with dwCount 0; dwCount is a separate field and is not derived from the array
            // length.
            this.dwFrontEndSelectionMask = 1;
            this.dwCount = 0;
            this.eMeasurementMode = MeasurementMode.Type.HIGH_SPEED;
            this.dwToaAvgWindowLengthMs = 0;
            this.dwMeasRatePer1000Sec = 0;
            this.pTableOfFrequencySetting = null;
            this.fDriftWarningThresholdInPpm = 0;
            this.bDriftScanning = false;
        }
    }

    /// <summary/>
    public class Pdu
    {
        /// <summary/>
        public enum Type : int
        {
	        /// <summary/>
	        UNDEFINED = 0,
	        /// <summary/>
	        MIB = 14,
	        /// <summary/>
	        SIB1 = 15,
	        /// <summary/>
	        SIB2 = 16,
	        /// <summary/>
	        SIB3 = 17,
	        /// <summary/>
	        SIB5 = 19,
	        /// <summary/>
	        SIB5bis = 53,
	        /// <summary/>
	        SIB7 = 21,
	        /// <summary/>
	        SIB11 = 25,
	        /// <summary/>
	        SIB11ter = 60,
	        /// <summary/>
	        SIB11bis = 61,
	        /// <summary/>
	        SIB12 = 26,
	        /// <summary/>
	        SIB13 = 27,
	        /// <summary/>
	        SIB13_1 = 28,
	        /// <summary/>
	        SIB13_2 = 29,
	        /// <summary/>
	        SIB13_3 = 30,
	        /// <summary/>
	        SIB13_4 = 31,
	        /// <summary/>
	        SIB15 = 33,
	        /// <summary/>
	        SIB15_bis = 67,
	        /// <summary/>
	        SIB15_1 = 34,
	        /// <summary/>
	        SIB15_1bis = 68,
	        /// <summary/>
	        SIB15_2 = 35,
	        /// <summary/>
	        SIB15_2bis = 69,
	        /// <summary/>
	        SIB15_2ter = 70,
	        /// <summary/>
	        SIB15_3 = 36,
	        /// <summary/>
	        SIB15_3bis = 71,
	        /// <summary/>
	        SIB15_4 = 37,
	        /// <summary/>
	        SIB15_5 = 38,
	        /// <summary/>
	        SIB15_6 = 72,
	        /// <summary/>
	        SIB15_7 = 73,
	        /// <summary/>
	        SIB15_8 = 74,
	        /// <summary/>
	        SIB16 = 39,
	        /// <summary/>
	        SIB18 = 41,
	        /// <summary/>
	        SIB19 = 75,
	        /// <summary/>
	        SIB20 = 76,
            /// <summary/>
	        SIB23 = 46,
	        /// <summary/>
	        SIB24 = 47,
	        /// <summary/>
	        SB1 = 42,
	        /// <summary/>
	        SB2 = 43,
	        /// <summary/>
	        UNKNOWN = -1,
        };
    }

    /// <summary/>
    public class DemodMode
    {
        /// <summary/>
        public enum Type : int
        {
	        /// <summary/>
	        ONCE = 0,
	        /// <summary/>
	        ON_CMD = 1,
	        /// <summary/>
	        REPETITION = 2,
	        /// <summary/>
	        BTS = 3,
	        /// <summary/>
	        BTS_FORCE = 4,            
	        /// <summary/>
	        BTS_RESET = 5,            
	        /// <summary/>
	        CHANNEL_RESET = 6,        
	        /// <summary/>
	        BTS_OLD = 7,              
	        /// <summary/>
	        BTS_OLD_FORCE = 8,        
        };
    }

    /// <summary/>
    public class SDemodRequests
    {
        /// <summary/>
        public UInt32 dwCountOfRequests;

        /// <summary/>
        public SDemodRequest[] pDemodRequests;

        /// <summary/>
        public SDemodRequests()
        {
             // An empty request list: count 0 and a null array. dwCountOfRequests is maintained
             // separately from pDemodRequests.
             this.dwCountOfRequests = 0;
             this.pDemodRequests = null;
        }

        /// <summary/>
        public class SDemodRequest
        {

            /// <summary/>
            public UInt32 dwChannelIndex;
            /// <summary/>
            public Pdu.Type ePDU;
            /// <summary/>
            public DemodMode.Type eDemodulationMode;
            /// <summary/>
            public UInt16 wRepetitionDelayIn100ms;
            /// <summary/>
            public UInt16 wPrimarySCFrom0To511; 
            /// <summary/>
            public UInt16 wScId;

            /// <summary/>
             public SDemodRequest()
            {
                // A new request targets channel 0 and asks for SIB3 once, with zero for the
                // repetition delay and both code fields.
                this.dwChannelIndex = 0;
                this.ePDU = Pdu.Type.SIB3;
                this.eDemodulationMode = DemodMode.Type.ONCE;
                this.wRepetitionDelayIn100ms = 0;
                this.wPrimarySCFrom0To511 = 0;
                this.wScId = 0;
            }
        }
    }

    /// <summary/>
    public class SDemodulationSettings
    {
        /// <summary/>
        public Int32 lEcToIoThresholdInDB100;
        /// <summary/>
        public UInt32 dwMaxNodeBHoldTimeInSec;
        /// <summary/>
        public static readonly UInt32 dwMinMaxNodeBHoldTimeInSec = 15;
        /// <summary/>
        public static readonly UInt32 dwOptMaxNodeBHoldTimeInSec = 300;
        /// <summary/>
        public UInt32 dwFrontEndSelectionMask;
        /// <summary/>
        public SDemodRequests sStartMeasurementRequests;

        /// <summary/>		
	    public SDemodulationSettings()
        {
            // Hold time starts at dwOptMaxNodeBHoldTimeInSec (300); dwMinMaxNodeBHoldTimeInSec
            // (15) is only published here and is not applied to later assignments.
            this.sStartMeasurementRequests = new SDemodRequests();
		    this.lEcToIoThresholdInDB100 = 0;
		    this.dwMaxNodeBHoldTimeInSec = dwOptMaxNodeBHoldTimeInSec;
            this.dwFrontEndSelectionMask = 1;
        }
    }

    /// <summary/>
    public class SSettings
    {
        /// <summary/>
        public UInt32 dwReceiverIndex; 
        /// <summary/>
        public TimeBaseSynchronisationMode.Type eTimeBaseSynchronisationMode;
        /// <summary/>
        public SResultBufferDepth ResultBufferDepth;
        /// <summary/>
        public SChannelSettings ChannelSettings;
        /// <summary/>
        public SDemodulationSettings DemodulationSettings;

        /// <summary/>
        public SSettings()
        {
            // Child objects are created up front so callers can set nested fields directly, while
            // dwReceiverIndex and eTimeBaseSynchronisationMode keep their zero defaults. This is
            // the WCDMA SSettings, separate from the RFSCAN SSettings that the converter builds.
            this.ResultBufferDepth = new SResultBufferDepth();
            this.ChannelSettings = new SChannelSettings();
            this.DemodulationSettings = new SDemodulationSettings();
        }
    }
}
