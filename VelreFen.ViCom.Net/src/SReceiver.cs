/*
 * Plain data types for receivers and measurements. Enums are wrapped in small classes so they read
 * as qualified names such as STSMPort.Port.Type, and there are settings records and the connected
 * receiver table with its nested per-device details. Apart from constructors that fill defaults,
 * so that strings, lists and nested objects start non-null, the classes only hold public fields
 * and check nothing. The converter copies several of these types field by field to and from native
 * structures and casts enum values directly, so their numeric values must match the native side.
 */
using System;
using System.Collections.Generic;

namespace VelreFen.ViCom.Net
{
    public class Receiver
    {
        public enum Type
        {
            TSMU = 2,
            TSMU_H = 3,
            /// <summary>
            /// TSMQ and TSMM share the value 50, so the two cannot be told apart at run time, and
            /// converting the value to a name yields only one of them.
            /// </summary>
            TSMQ = 50,
            TSMM = 50,
            TSML_CW = 15,
            TSML_W = 11,
            TSML_G = 13,
            TSML_C = 12,
            TSML_E = 16,
            TSML_GW = 20,
            TSMW = 300102,
            TSME = 150051,
            TSME6 = 150052,
            TSMX_PPS2 = 20521,
            UNKNOWN = 0,
        }
    }

    public class Technology
    {
        public enum Type
        {
            /// <summary>
            /// Values run without gaps from 0 to 21 except 7, which has no member.
            /// </summary>
            UNKNOWN = 0,

            GSM = 1,
            WCDMA = 2,
            CDMA = 3,
            EVDO = 4,
            LTE = 5,
            WIMAX = 6,

            TETRA = 8,
            GPS = 9,
            CW = 10,

            RFPS = 11,
            RFSCAN = 12,
            RS232 = 13,

            ACD = 14,
            CWScan = 15,
            IOT = 16,
            BLOCKIQ = 17,

            NR = 18,
            NRACD = 19,
	        IOTACD = 20,
            FastACD = 21,
        }
    }

    public class STSMPort
    {
        public class Port
        {
            public enum Type
            {
                TSMW_PULSE1 = 0,
                TSMW_PULSE2 = 1,
                TSMW_EXT_REF = 2
            }
        }

        public class Mode
        {
            public enum Type
            {
                /// <summary>
                /// NOT_USED is 0, so a new STSMPort starts with this mode and with port
                /// TSMW_PULSE1.
                /// </summary>
                NOT_USED = 0,
                ACTIVE = 1,
                TRIGGER_OUT = 2,
                TRIGGER_IN = 3,
                PPS_OUT = 4,
                PPS_IN = 5
            }
        }
        public STSMPort.Port.Type ePort;
        public STSMPort.Mode.Type eMode;
    }

    public class SReceiverSettings
    {
        public SReceiverSettings()
        {
            // Default AGC time constant: 30e3 ms, that is 30,000 ms or 30 s.
            fAgcTimeConstantInMs = 30e3f;
        }
        public float fAgcTimeConstantInMs;
    }

    public class SPreSelection
    {
        public enum Type
        {
            /// <summary>
            /// Numbering starts at 1, so default(Type), which is 0, is not a named member.
            /// </summary>
            AUTO = 1,
            ON = 2,
            OFF = 3
        };
    }

    public class SConnectedReceiverTable
    {
        public class SReceiver
        {
            public class STemperature
            {
                /// <summary>
                /// The empty constructor leaves eType at 0, which is no named TemperatureType, and
                /// the temperature at 0.
                /// </summary>
                public STemperature()
                {
                }
                public class TemperatureType
                {
                    public enum Type
                    {
                        ANALYZER = 1,
                        CONTROLLER = 2,
                        PROCESSOR_BOARD = 3,
                        RF1 = 4,
                        RF2 = 5,
                    }
                };

                public SConnectedReceiverTable.SReceiver.STemperature.TemperatureType.Type eType;
                /// <summary>
                /// Signed 16-bit field, range -32,768 to 32,767.
                /// </summary>
                public Int16 sTemperatureInDegreeC;
            }

            public class SDeviceOption
            {
                /// <summary>
                /// Every string starts empty rather than null; boActiveOption starts false and
                /// wOptionIndex starts at 0.
                /// </summary>
                public SDeviceOption()
                {
                    pcOptionType = "";
                    pcOptionMaterialNo = "";
                    pcActivationType = "";
                    pcValidFrom = "";
                    pcValidTo = "";
                    pcInvalidityReason = "";
                    pcTimeToExpiration = "";
                }
                public Boolean boActiveOption;
                public UInt16 wOptionIndex;
                public string pcOptionType;
                public string pcOptionMaterialNo;
                public string pcActivationType;
                public string pcValidFrom;
                public string pcValidTo;
                public string pcInvalidityReason;
                public string pcTimeToExpiration;
            }


            public class SCalibrationInfo
            {
                public UInt32 dwCalibrationDateT1970InSec;
                public UInt32 dwVersion;
                public UInt32 dwLastTcxoCorrDateT1970InSec;
                public UInt32 dwLastTcxoSelfAlignmentDateT1970InSec;
            }
            public class STsmeDcInfo
            {
                /// <summary>
                /// Calls the object base constructor; dcType stays at its default 0, which is
                /// TSME30DC.
                /// </summary>
                public STsmeDcInfo()
                    : base()
                {
                    pcConfigurationComment = "";
                }
                public class Downconverter
                {
                    public enum Type
                    {
                        TSME30DC = 0,
                        TSME44DC = 1
                    }
                }
                public Downconverter.Type dcType;
                public UInt32 dwSerialNumber;
                public UInt32 dwFirmwareVersion;
                public Int16 sRfBoardTemperatureInC;
                public Int16 sControllerBoardTemperatureInC;
                public string pcConfigurationComment;
            }

            /// <summary>
            /// RFScan and RFPowerScan both use bit 0x20 (32), so a test for either one matches the
            /// same receivers.
            /// </summary>
            public static readonly UInt64 dwFlagForRFScan = 0x20;
            public static readonly UInt64 dwFlagForRFPowerScan = 0x20;

            /// <summary>
            /// Measurement flags for dwAvailableMeasurementMask: apart from the 0x20 pair each is a
            /// distinct power of two, tested with bitwise AND; for example a mask of 516 (512 + 4)
            /// has the LTE scanner and GSM scanner bits set.
            /// </summary>
            public static readonly UInt64 dwFlagForWcdmaScanner = 1;
            public static readonly UInt64 dwFlagForWcdmaDemodulator = 2;
            public static readonly UInt64 dwFlagForGsmScanner = 4;
            public static readonly UInt64 dwFlagForCdmaScanner = 8;
            public static readonly UInt64 dwFlagForEvdoScanner = 16;

            public static readonly UInt64 dwFlagForCwMeasurement = 64;
            public static readonly UInt64 dwFlagForRawDataHandlerIot = 128;
            public static readonly UInt64 dwFlagForRawDataHandlerWcdma = 256;
            /// <summary>
            /// 0x1000000 is 16,777,216, bit 24, which lies between the Air flag (bit 23) and the
            /// Remote flag (bit 25).
            /// </summary>
            public static readonly UInt64 dwFlagForRawDataHandlerNr = 0x1000000;

            public static readonly UInt64 dwFlagForLteScanner = 512;
            public static readonly UInt64 dwFlagForRawDataHandlerCdma = 1024;
            public static readonly UInt64 dwFlagForRawDataHandlerGsm = 2048;
            public static readonly UInt64 dwFlagForWimaxScanner = 4096;
            public static readonly UInt64 dwFlagForTetraScanner = 8192;
            public static readonly UInt64 dwFlagForRawDataHandlerLte = 16384;
            public static readonly UInt64 dwFlagForRawDataHandlerWimax = 32768;
            public static readonly UInt64 dwFlagForRawDataHandlerTetra = 65536;
            public static readonly UInt64 dwFlagForLteMimoScanner = 131072;
            public static readonly UInt64 dwFlagForNrScannerAddon = 262144;
            public static readonly UInt64 dwFlagForPps = 524288;

            public static readonly UInt64 dwFlagForNrScanner = 1048576;
            public static readonly UInt64 dwFlagForTetraDMO = 2097152;
            public static readonly UInt64 dwFlagForRawDataHandlerGps = 4194304;
            public static readonly UInt64 dwFlagForRawDataHandlerAir = 8388608;

            public static readonly UInt64 dwFlagForRemote = 33554432;

            public static readonly UInt64 dwFlagForAutomaticChannelDetection = 67108864;
            public static readonly UInt64 dwFlagForLteMbmsScanner = 134217728;
            public static readonly UInt64 dwFlagForReserved2 = 268435456; 
            public static readonly UInt64 dwFlagForIotScanner = 536870912;
            public static readonly UInt64 dwFlagForBlockIq = 1073741824;
            /// <summary>
            /// 2,147,483,648 is bit 31, the top bit of a 32-bit value.
            /// </summary>
            public static readonly UInt64 dwFlagForReserved1 = 2147483648;

            /// <summary>
            /// 4,294,967,296 is bit 32, beyond the range of UInt32, so it can only be held because
            /// the flags and the mask are UInt64.
            /// </summary>
            public static readonly UInt64 dwFlagForLteMScanner = 4294967296;
            /// <summary>
            /// Allocates every list and nested object and empties the material number; the IP
            /// address arrays are not allocated and start null.
            /// </summary>
            public SReceiver()
            {
                this.pcMaterialNumber = String.Empty;
                this.ListOfFrequencyBands = new List<SRange<double>>();
                this.ListOfTemperatures = new List<SReceiver.STemperature>();
                this.ListOfDeviceOptions = new List<SReceiver.SDeviceOption>();
                this.CalibrationInfo = new SCalibrationInfo();
                this.pTsmeDcInfo = new STsmeDcInfo();
            }

            public UInt32 dw1394ChainPosition;
            public UInt32 dw1394DriverVersion;
            /// <summary>
            /// Nothing here fixes the array length; bIpVersion is a separate field.
            /// </summary>
            public byte[] bIpAddress;
            public byte[] bAutoIpAddress;
            public byte bIpVersion;
            public UInt32 dwNetworkInterfaceIndex;
            public Receiver.Type eReceiver;
            public UInt32 dwSerialNumber;
            public UInt32 dwModelNumber;
            public string pcMaterialNumber;
            public UInt32 dwSoftwareVersion;
            public UInt32 dwHardwareVersion;
            public UInt64 dwAvailableMeasurementMask;
            public UInt32 dwAvailableFrontEndMask;
            /// <summary>
            /// Each entry is an SRange&lt;double&gt;, a struct, so reading an element from the list
            /// yields a copy, and changing that copy leaves the list unchanged.
            /// </summary>
            public List<SRange<double>> ListOfFrequencyBands;
            public List<STemperature> ListOfTemperatures;
            public List<SDeviceOption> ListOfDeviceOptions;
            public SCalibrationInfo CalibrationInfo;
            public STsmeDcInfo pTsmeDcInfo;
            public Boolean bHasGpsAntenna;
        }
        /// <summary>
        /// dwCountOfReceivers and the Receivers array are separate fields and the class has no
        /// constructor, so Receivers starts null, and nothing here keeps the count, the array
        /// length and this maximum of 8 in step.
        /// </summary>
        public static readonly UInt32 dwMaxCountOfConnectedReceivers = 8;
        public UInt32 dwCountOfReceivers;
        public SReceiver[] Receivers;
    }

    public class SResultBufferDepth
    {
        public SResultBufferDepth() : base()
        {
            // New objects start at the maximum 1024; dwMin and dwMax are not enforced, and the
            // converter copies dwValue to the native structure unchanged.
            this.dwValue = dwMax;
        }

        public static readonly uint dwMin = 1;
        public static readonly uint dwMax = 1024;

        public uint dwValue;
    }

    public class TimeBaseSynchronisationMode
    {
        public enum Type
        {
            /// <summary>
            /// INTERNAL is 0, so a new synchronisation record starts in internal mode; UNKNOWN is
            /// 0x100 (256), well apart from the real modes 0 to 5.
            /// </summary>
            INTERNAL        = 0,
            GSM             = 1,
            PPS_WATCHED_BY_GSM = 2,
            PPS             = 3,
            WCDMA           = 4,
            CDMA            = 5,
            UNKNOWN         = 0x100,
        }
    }

    public class SMessage
    {
        public SMessage() : base()
        {
            // The text starts empty, while the type starts at 0, UNDEFINED.
            this.pcszMessageText = String.Empty;
        }

        public class MessageType
        {
            public enum Type
            {
                /// <summary>
                /// The converter casts the native message type straight to this enum, so any native
                /// value outside 0 to 3 lands here unnamed.
                /// </summary>
                INFO = 1,
                WARNING = 2,
                ERROR_ = 3,
                UNDEFINED = 0
            }
        }

        public SMessage.MessageType.Type eMessageType;
        public String pcszMessageText;
    }

    public class SResultCounters
    {
        /// <summary>
        /// Filled from the native counters by the converter, which returns null instead when the
        /// native pointer is null.
        /// </summary>
        public UInt32 dwCountOfBufferedResults;
        public UInt32 dwCountOfThrashedResults;
    };

    public class STSMxAttenuation
    {
        public class AttMode
        {
            public enum Type
            {
                /// <summary>
                /// Two groups, 0 to 3 and 10 to 16; values 4 to 9 have no member.
                /// </summary>
                PA_ON_RF0_IF0		= 0,
                PA_OFF_RF0_IF0		= 1,
                PA_OFF_RF0_IF10		= 2,
                PA_OFF_RF0_IF15		= 3,
                TSMXH_PA_ON_RF0_IF0	= 10,
                TSMXH_PA_OFF_RF0_IF0 = 11,
                TSMXH_PA_OFF_RF10_IF0 = 12,
                TSMXH_PA_OFF_RF20_IF0 = 13,
                TSMXH_PA_OFF_RF30_IF0 = 14,
                TSMXH_PA_OFF_RF30_IF10 = 15,
                TSMXH_PA_OFF_RF30_IF15 = 16
            }
        }
        public class AttReason
        {
            public enum Type
            {
                IF_OVERFLOW = 0,
                INTERMODULATION = 1
            }
        }
        public AttMode.Type eMode;
        public AttReason.Type eReason;
    };

    public class STimeBaseSynchronisation
    {
        public TimeBaseSynchronisationMode.Type eTimeBaseSynchronisationMode;
        /// <summary>
        /// Signed 32-bit fields, so each can hold negative values.
        /// </summary>
        public Int32 lEstimatedTimeBaseCorrectionInNanoSecPerSec;
        public Int32 lPcTimeStampOfLastChangeInMs;
        public Int32 lReceiverTemperatureInDegree100;
    }

    public class SRFPort
    {
        public enum Type
        {
            /// <summary>
            /// Each port is one bit, so several ports can be combined into a mask with bitwise OR;
            /// for example RF_1 | RF_3 is 0x5.
            /// </summary>
            RF_1 = 0x00000001,
            RF_2 = 0x00000002,
            RF_3 = 0x00000004,
            RF_4 = 0x00000008,
            RF_5 = 0x00000010,
            RF_6 = 0x00000020,
            RF_7 = 0x00000040,
            RF_8 = 0x00000080,
            RF_9 = 0x00000100,
            RF_10 = 0x00000200,
            RF_11 = 0x00000400,
            RF_12 = 0x00000800,
            RF_13 = 0x00001000,
            RF_14 = 0x00002000,
            RF_15 = 0x00004000,
            RF_16 = 0x00008000,
            RF_17 = 0x00010000,
            RF_18 = 0x00020000,
            RF_19 = 0x00040000,
            RF_20 = 0x00080000,
            RF_21 = 0x00100000,
            RF_22 = 0x00200000,
            RF_23 = 0x00400000,
            RF_24 = 0x00800000,
            RF_25 = 0x01000000,
            RF_26 = 0x02000000,
            RF_27 = 0x04000000,
            RF_28 = 0x08000000,
            RF_29 = 0x10000000,
            RF_30 = 0x20000000,
            RF_31 = 0x40000000,
            /// <summary>
            /// 0x80000000 does not fit a positive int, so the unchecked cast makes RF_32 equal to
            /// int.MinValue, -2,147,483,648.
            /// </summary>
            RF_32 = unchecked((int)0x80000000),
        }
    }

    public class SMeasurementRate
    {
        public class MeasRateType
        {
            public enum Type
            {
                INVALID     = 0,   // This value can be used to invalidate the report
                TOTAL       = 1,   // Aggregated over entire test period
                SUB_TOTAL   = 2,   // Aggregated since last report 
                RECENT      = 3    // Value since last report (current rate)
            }
        }
        public MeasRateType.Type eMeasRateType;
        public uint  dwCountOfMeasurements;
        public double dStartTimeInSec;
        public double dEndTimeInSec;
        public uint  dwMeasRateInMilliHz;
    }

    public class SComplex
    {
        /// <summary>
        /// SComplex and SComplexLong are classes, so unlike the SRange struct they are shared by
        /// reference when assigned.
        /// </summary>
        public float fRe;
        public float fIm;
    };

    public class SComplexLong
    {
        public Int32 lRe;
        public Int32 lIm;
    }

    public class SubInterval
    {
        public double dStartFrequencyInHz;
        public double dStopFrequencyInHz;
    };
}
