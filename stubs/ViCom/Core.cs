// Stand-in for the vendor's native ViCom layer: its core types (namespace VelreFen.ViCom), as the
// wrapper VelreFen.ViCom.Net reaches them through pointers. Own code, written from the wrapper's
// callers; no vendor header was to hand.
//
// How the stand-in is built (each technology file follows it):
// - A vendor struct is a C# unsafe blittable struct: the native twin of the wrapper's managed model,
//   same names, same order. Enums are copied by value, so their numbers equal the managed ones.
// - A vendor object (loader, interface) is a struct holding a handle of the stand-in's managed object
//   (StandIn/), created and released by its static Create/Release; its members forward to it. Every
//   member takes a CViComError* last and fills it (code 0 on success).
// - A listener is a struct of function-pointer slots (m_CB_...) that the wrapper fills from its
//   delegates; the stand-in calls them. The wrapper's own listener structs start with the same slots
//   in the same order, so a pointer to them is passed as a pointer to these.
// - Memory the stand-in hands out (results, tables, texts) stays the stand-in's: a result lives until
//   the listener call returns or until the next GetResult of that interface.
using System;
using VelreFen.ViCom.StandIn;

namespace std
{
    /// <summary>A C++ std::exception as the wrapper receives it: its what() text.</summary>
    public unsafe struct exception
    {
        public fixed sbyte what[256];
    }
}

namespace VelreFen.ViCom
{
    public unsafe struct CViComError
    {
        public uint dwErrorCode;
        public fixed sbyte acErrorString[256];
    }

    public struct SResultBufferDepth
    {
        public uint dwValue;
    }

    /// <summary>The limits a Get...Limits call fills (the managed SRange of the same fields).</summary>
    public struct SRange<T> where T : unmanaged
    {
        public T minimum;
        public T maximum;
        public T defaultValue;
    }

    public struct STSMPort
    {
        public struct Port { public enum Type { TSMW_PULSE1 = 0, TSMW_PULSE2 = 1, TSMW_EXT_REF = 2 } }
        public struct Mode { public enum Type { NOT_USED = 0, ACTIVE = 1, TRIGGER_OUT = 2, TRIGGER_IN = 3, PPS_OUT = 4, PPS_IN = 5 } }
        public Port.Type ePort;
        public Mode.Type eMode;
    }

    public struct SReceiverSettings
    {
        public float fAgcTimeConstantInMs;
    }

    public struct SPreSelection
    {
        public enum Type { AUTO = 1, ON = 2, OFF = 3 }
    }

    public struct TimeBaseSynchronisationMode
    {
        public enum Type { INTERNAL = 0, GSM = 1, PPS_WATCHED_BY_GSM = 2, PPS = 3, WCDMA = 4, CDMA = 5, UNKNOWN = 0x100 }
    }

    public struct Technology
    {
        public enum Type
        {
            UNKNOWN = 0, GSM = 1, WCDMA = 2, CDMA = 3, EVDO = 4, LTE = 5, WIMAX = 6, TETRA = 8, GPS = 9, CW = 10,
            RFPS = 11, RFSCAN = 12, RS232 = 13, ACD = 14, CWScan = 15, IOT = 16, BLOCKIQ = 17, NR = 18, NRACD = 19,
            IOTACD = 20, FastACD = 21,
        }
    }

    public struct Receiver
    {
        public enum Type
        {
            UNKNOWN = 0, TSMU = 2, TSMU_H = 3, TSMQ = 50, TSML_CW = 15, TSML_W = 11, TSML_G = 13, TSML_C = 12,
            TSML_E = 16, TSML_GW = 20, TSMW = 300102, TSME = 150051, TSME6 = 150052, TSMX_PPS2 = 20521,
        }
    }

    /// <summary>The attenuation a result was measured with (GSM, WCDMA, CDMA, ... results).</summary>
    public struct STSMxAttenuation
    {
        public struct AttMode
        {
            public enum Type
            {
                PA_ON_RF0_IF0 = 0, PA_OFF_RF0_IF0 = 1, PA_OFF_RF0_IF10 = 2, PA_OFF_RF0_IF15 = 3,
                TSMXH_PA_ON_RF0_IF0 = 10, TSMXH_PA_OFF_RF0_IF0 = 11, TSMXH_PA_OFF_RF10_IF0 = 12, TSMXH_PA_OFF_RF20_IF0 = 13,
                TSMXH_PA_OFF_RF30_IF0 = 14, TSMXH_PA_OFF_RF30_IF10 = 15, TSMXH_PA_OFF_RF30_IF15 = 16,
            }
        }
        public struct AttReason { public enum Type { IF_OVERFLOW = 0, INTERMODULATION = 1 } }
        public AttMode.Type eMode;
        public AttReason.Type eReason;
    }

    public struct STimeBaseSynchronisation
    {
        public TimeBaseSynchronisationMode.Type eTimeBaseSynchronisationMode;
        public int lEstimatedTimeBaseCorrectionInNanoSecPerSec;
        public int lPcTimeStampOfLastChangeInMs;
        public int lReceiverTemperatureInDegree100;
    }

    public struct SMeasurementRate
    {
        public struct MeasRateType { public enum Type { INVALID = 0, TOTAL = 1, SUB_TOTAL = 2, RECENT = 3 } }
        public MeasRateType.Type eMeasRateType;
        public uint dwCountOfMeasurements;
        public double dStartTimeInSec;
        public double dEndTimeInSec;
        public uint dwMeasRateInMilliHz;
    }

    public struct SResultCounters
    {
        public uint dwCountOfBufferedResults;
        public uint dwCountOfThrashedResults;
    }

    public struct SVersionInfo
    {
        public uint dwVersionMajor;
        public uint dwVersionMinor;
        public uint dwBasicInterfaceVersion;
        public uint dwApplicationInterfaceVersion;
        public uint dwVersionBuild;
    }

    public unsafe struct SMessage
    {
        public struct MessageType { public enum Type { UNDEFINED = 0, INFO = 1, WARNING = 2, ERROR_ = 3 } }
        public MessageType.Type eMessageType;
        public sbyte* pcszMessageText;
    }

    public unsafe struct SConnectedReceiverTable
    {
        public unsafe struct SReceiver
        {
            public struct STemperature
            {
                public struct TemperatureType { public enum Type { ANALYZER = 1, CONTROLLER = 2, PROCESSOR_BOARD = 3, RF1 = 4, RF2 = 5 } }
                public TemperatureType.Type eType;
                public short sTemperatureInDegreeC;
            }

            public unsafe struct SDeviceOption
            {
                public bool boActiveOption;
                public ushort wOptionIndex;
                public sbyte* pcOptionType;
                public sbyte* pcOptionMaterialNo;
                public sbyte* pcActivationType;
                public sbyte* pcValidFrom;
                public sbyte* pcValidTo;
                public sbyte* pcInvalidityReason;
                public sbyte* pcTimeToExpiration;
            }

            public struct SCalibrationInfo
            {
                public uint dwCalibrationDateT1970InSec;
                public uint dwVersion;
                public uint dwLastTcxoCorrDateT1970InSec;
                public uint dwLastTcxoSelfAlignmentDateT1970InSec;
            }

            public unsafe struct STsmeDcInfo
            {
                public struct Downconverter { public enum Type { TSME30DC = 0, TSME44DC = 1 } }
                public Downconverter.Type dcType;
                public uint dwSerialNumber;
                public uint dwFirmwareVersion;
                public short sRfBoardTemperatureInC;
                public short sControllerBoardTemperatureInC;
                public sbyte* pcConfigurationComment;
            }

            /// <summary>SRange&lt;double&gt; of the managed model.</summary>
            public struct SRange
            {
                public double minimum;
                public double maximum;
                public double defaultValue;
            }

            public uint dw1394ChainPosition;
            public uint dw1394DriverVersion;
            /// <summary>4 bytes used for IPv4, 16 for IPv6 (bIpVersion).</summary>
            public fixed byte bIpAddress[16];
            public fixed byte bAutoIpAddress[16];
            public byte bIpVersion;
            public uint dwNetworkInterfaceIndex;
            public Receiver.Type eReceiver;
            public uint dwSerialNumber;
            public uint dwModelNumber;
            public sbyte* pcMaterialNumber;
            public uint dwSoftwareVersion;
            public uint dwHardwareVersion;
            public ulong dwAvailableMeasurementMask;
            public uint dwAvailableFrontEndMask;
            public uint dwCountOfFrequencyBands;
            public SRange* ListOfFrequencyBands;
            public uint dwCountOfTemperatures;
            public STemperature* ListOfTemperatures;
            public uint dwCountOfDeviceOptions;
            public SDeviceOption* ListOfDeviceOptions;
            public SCalibrationInfo CalibrationInfo;
            /// <summary>Null for receivers without a TSME downconverter.</summary>
            public STsmeDcInfo* pTsmeDcInfo;
            public bool bHasGpsAntenna;
        }

        public uint dwCountOfReceivers;
        public SReceiver* Receivers;
    }

    /// <summary>The receiver listener: connect progress, warnings and errors.</summary>
    public struct CViComReceiverListener
    {
        public struct Error { public enum Type { LicenseError = 0, ConnectionLost = 1, CableSyncFailure = 2, RfOverflow = 3, InsufficientMtuSize = 4 } }
        public struct Warning { public enum Type { DspLimitReached = 0, BadThroughput = 1, SelfAlignmentDataMissing = 2, FirmwareOutdated = 3, RfLevelHigh = 4 } }
        /// <summary>(float progressInPct, sbyte* text)</summary>
        public nint m_CB_OnConnectProgress;
        /// <summary>(Warning.Type, sbyte* text)</summary>
        public nint m_CB_OnWarning;
        /// <summary>(Error.Type, sbyte* text)</summary>
        public nint m_CB_OnError;
    }

    /// <summary>The raw data listener.</summary>
    public struct CViComRawDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(byte* pRawData, uint dwLength, int rawDataInfo: 0 Begin, 1 Data, 2 CellIdent)</summary>
        public nint m_CB_OnScannerDataMeasured;
        /// <summary>Not called by this stand-in.</summary>
        public nint m_CB_OnPolledControlEvent;
    }

    /// <summary>
    /// The process-wide low-level error handler the wrapper installs. It is the wrapper's native
    /// half, but stands here with the native global that holds it, because the native layer reads it.
    /// </summary>
    public struct NativeLowLevelErrorHandlerInterface
    {
        /// <summary>(sbyte* text, sbyte* caption, uint nType)</summary>
        public nint m_CB_OnLowLevelError;
    }

    public static unsafe class ViComNativeGlobals
    {
        public static NativeLowLevelErrorHandlerInterface* g_lowLevelErrHandlerForwarder;
        /// <summary>The message tracer: (sbyte* text); zero while none is set.</summary>
        public static nint g_messageTracer;
    }

    /// <summary>The receiver's basic interface, shared by every technology interface of a loader.</summary>
    public unsafe struct CViComBasicInterface
    {
        internal nint m_hImpl;
        private Session Impl { get { return NativeObject.Get<Session>(m_hImpl); } }

        public void GetVersionInfo(SVersionInfo* pInfo, CViComError* pError) { Impl.GetVersionInfo(pInfo, pError); }
        public sbyte* GetVersionInfoText(CViComError* pError) { return Impl.GetVersionInfoText(pError); }
        public void GetConnectedReceivers(uint dwTimeOutInMs, SConnectedReceiverTable* pTable, CViComError* pError) { Impl.GetConnectedReceivers(pTable, pError); }
        public void SelectReceiver(uint dwReceiverIndex, CViComError* pError) { Impl.SelectReceiver(dwReceiverIndex, pError); }
        public uint GetSelectedReceiverIndex(CViComError* pError) { return Impl.GetSelectedReceiverIndex(pError); }
        public void Identify(CViComError* pError) { Impl.Identify(pError); }
        /// <summary>A null path unloads the transducer file.</summary>
        public void LoadTransducerFile(sbyte* pcTransducerFilePath, CViComError* pError) { Impl.LoadTransducerFile(pcTransducerFilePath, pError); }
        public void SetPortConfiguration(STSMPort* pPort, CViComError* pError) { Impl.SetPortConfiguration(pPort, pError); }
        public void GetPortConfiguration(STSMPort* pPort, CViComError* pError) { Impl.GetPortConfiguration(pPort, pError); }
        public void SetResultBufferDepth(SResultBufferDepth* pDepth, CViComError* pError) { Impl.SetResultBufferDepth(pDepth, pError); }
        public void SetTimebaseSynchronisationMode(TimeBaseSynchronisationMode.Type eMode, CViComError* pError) { Impl.SetTimebaseSynchronisationMode(eMode, pError); }
        public void SetPreSelection(SPreSelection.Type ePreSelection, CViComError* pError) { Impl.SetPreSelection(ePreSelection, pError); }
        public void StartMeasurement(CViComError* pError) { Impl.StartMeasurement(pError); }
        public bool IsMeasurementStarted(CViComError* pError) { return Impl.IsMeasurementStarted(pError); }
        /// <summary>The messages of the last start; *pdwCount gets their number.</summary>
        public SMessage* GetMessagesDuringStartMeasurement(uint* pdwCount, CViComError* pError) { return Impl.GetMessagesDuringStartMeasurement(pdwCount, pError); }
        public void GetResultCounters(SResultCounters* pCounters, CViComError* pError) { Impl.GetResultCounters(pCounters, pError); }
        public void StopMeasurement(CViComError* pError) { Impl.StopMeasurement(pError); }
        public bool HasMeasurementStopped(uint dwTimeOutInMs, CViComError* pError) { return Impl.HasMeasurementStopped(dwTimeOutInMs, pError); }
        public void RegisterRawDataListener(CViComRawDataProcessor* pListener, CViComError* pError) { Impl.RegisterRawDataListener(pListener, pError); }
        public void UnregisterRawDataListener(CViComRawDataProcessor* pListener, CViComError* pError) { Impl.UnregisterRawDataListener(pListener, pError); }
    }

    /// <summary>
    /// What every family/technology loader has in common (the C++ loaders derive from it): a loader
    /// pointer of any technology is passed as a pointer to this.
    /// </summary>
    public unsafe struct CViComLoader
    {
        internal nint m_hImpl;
        private Session Impl { get { return NativeObject.Get<Session>(m_hImpl); } }

        /// <summary>Fills the error and returns false when the scanner does not answer at the address.</summary>
        public bool Connect(sbyte* pcIpAddress, CViComReceiverListener* pListener, CViComError* pError) { return Impl.Connect(pcIpAddress, pListener, pError); }
        public bool Disconnect(CViComError* pError) { return Impl.Disconnect(pError); }
        public void SetSettings(SReceiverSettings* pSettings, CViComError* pError) { Impl.SetSettings(pSettings, pError); }
        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.GetBasicInterface(pError); }
        /// <summary>Disconnects if needed and frees the loader.</summary>
        public static void Release(CViComLoader* pLoader) { Session.Release(pLoader); }
    }
}
