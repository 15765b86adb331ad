using System;
using VelreFen.ViCom.Net.ACD;
using VelreFen.ViCom.Net.CDMA;

namespace VelreFen.ViCom.Net.CDMA
{
    /// <summary>
    /// This class defines the values of frequency settings.
    /// Frequency settings for n-th channel are the n-th member in the array of SFrequencySetting elements.
    /// </summary>
    public class SFrequencySetting {
        /// <summary>
        /// Fixed length expected for bTableOfPNOffsetArbitraryLimitation, one flag per entry.
        /// </summary>
        public static readonly uint dwFixCountOfPNOffsetArbitraryLimits = 512;

        /// <summary>
        /// This value determines the frequency to be adjusted in the device. This value is given in Hz.
        /// </summary>
        public double dCenterFrequencyInHz;

        ///<summary>
        /// The following elements apply only to CDMA2000.
        ///</summary>
        public bool[] bTableOfPNOffsetArbitraryLimitation;

        ///<summary>
        /// Otherwise the receiver is initialized as CDMA2000 receiver.
        ///</summary>
        public bool bIsEvdoFrequency;

        /// <summary>
        /// Constructor
        /// Initializes settings which determine how a CDMA-channel is treated.
        /// </summary>
        public SFrequencySetting()
        {
            // defaults
            dCenterFrequencyInHz = 0;
            // defaults
            bIsEvdoFrequency = false;
            bTableOfPNOffsetArbitraryLimitation = new bool[dwFixCountOfPNOffsetArbitraryLimits];
        }
    }

    /// <summary>
    /// This class defines the Measurement channel settings.
    /// </summary>
    public class SChannelSettings {
        /// <summary>
        /// Must hold at least dwCount entries; it stays null by default, which is consistent only
        /// with dwCount = 0.
        /// </summary>
        public SFrequencySetting[] pTableOfFrequencySetting;

        /// <summary>
        /// The value defines the number of measurements per 1000 seconds (measurement rate). It is valid under condition that this value is divisible by the count of the registered frequencies.
        /// Therefore, this value will be adjusted automatically to a valid value.
        /// A value of dwMeasRatePer1000Sec=0 sets a single shot measurement mode.
        /// In this case, the receiver is capable of sending a message to the PC after each received frame from one of the registered channels.
        ///</summary>
        public uint dwMeasRatePer1000Sec;

        /// <summary>
        /// Size of pTableOfFrequenceSetting[]
        /// Value of dwCount can be in the range of 1 to 128.
        /// </summary>
        public uint dwCount;

        /// <summary>
        /// This value determines the RF front end which is to be used by the ForStudio forStudio iVTS-V CDMA EVDO Monitoring associated slot. The value is interpreted as array of bits.
        /// If a bit is set, the appropriate front end is used. If dwFrontEndSelectionMask contains more than 1 bit set, the front ends are alternately switched and the results are merged.
        /// Bit 0 0x1 Ant1 Rx 1
        /// Bit 1 0x2 Ant1 Rx 2
        /// Bit 2 0x4 Ant1 Rx 3 ForStudio iVTS-I
        /// Bit 3 0x8 Ant1 Rx 4 ForStudio iVTS-I
        /// The default setting is 0x1.
        ///</summary>
        public uint dwFrontEndSelectionMask;

        /// <summary>
        /// Constructor
        /// Initializes CDMA-channel settings.
        /// </summary>
        public SChannelSettings()
        {
            // default value
            dwCount = 0;
            // default value
            pTableOfFrequencySetting = null;
            // default: no scan
            dwMeasRatePer1000Sec = 0;
            // default
            dwFrontEndSelectionMask = 1;
        }
    }

    /// <summary>
    /// This class defines 1-PPS settings.
    /// </summary>
    public class SPPSSettings {
        /// <summary>
        /// value for iDelayOfPPSFallingEdgeIn100ns.
        /// the valid value area reaches from -10000 to 9999999
        /// </summary>
        public static readonly int iDelayOfPPSFallingEdgeIn100nsLowerLimit = -10000;

        /// <summary>
        /// value for iDelayOfPPSFallingEdgeIn100ns.
        /// the valid value area reaches from -10000 to 9999999
        /// </summary>
        public static readonly int iDelayOfPPSFallingEdgeIn100nsUpperLimit = 9999999;

        /// <summary>
        /// if the received value equals iInvalidPPSDelayIn100ns - PPS disabled
        /// set to other value to enable
        /// </summary>
        public static readonly int iInvalidPPSDelayIn100ns = 9999999 + 1;

        /// <summary>
        /// This value is the time will be added to a received 1PPS - value iInvalidPPSDelayIn100ns disables 1PPS synchronisation
        /// the valid value area reaches from -10000 to 9999999
        /// </summary>
        public int iDelayOfPPSFallingEdgeIn100ns;

        /// <summary>
        /// Constructor
        /// default invalid setting
        /// </summary>
        public SPPSSettings()
        {
            // Starts one above the valid upper limit, 9999999 + 1 = 10000000, so a default object
            // has 1PPS synchronisation disabled until a value in -10000..9999999 is set.
            iDelayOfPPSFallingEdgeIn100ns = iInvalidPPSDelayIn100ns;
        }
    }

    /// <summary>
    /// This class defines the demodulation mode.
    /// </summary>
    public class SyncChannelDemodulationMode {

        /// <summary>
        /// Type of demodulations.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// feature unused
            /// </summary>
            ONCE = 1,

            /// <summary>
            /// Currently unused
            /// </summary>
            ALL = 2,

            /// <summary>
            /// demodulates only the SYNCH channel
            /// </summary>
            FAST = 4,
        }

        /// <summary>
        /// Holds no data; only the nested enum is used.
        /// </summary>
        public SyncChannelDemodulationMode()
        {
        }
    }

    /// <summary>
    /// Maximum velocity with allowed range 0 to 300 km/h and default 100 km/h.
    /// </summary>
    public class SMaxVelocity {
        public static readonly uint dwMaxVelocityInKmPerHourLowerLimit = 0;
        public static readonly uint dwMaxVelocityInKmPerHourUpperLimit = 300;
        public static readonly uint dwMaxVelocityInKmPerHourDefault   = 100;

        public double dMaxVelocityInKmPerHour;

        public SMaxVelocity()
        {
            // The uint default is widened to double, so a new object holds 100.0.
            dMaxVelocityInKmPerHour = dwMaxVelocityInKmPerHourDefault;
        }
    }

    /// <summary>
    /// This class defines possible values for the PDU field in the SPduSpec structure
    /// </summary>
    public class Pdu {

        /// <summary>
        /// Holds no data; only the nested enum is used.
        /// </summary>
        public Pdu() {}

        /// <summary>
        /// The values are not consecutive: the CDMA2000 ones are 1 to 10, 56 and 101, EVDO is 201
        /// to 204, and UNKNOWN is -1.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// No PDU
            /// </summary>
            NONE = 0,

            #region CDMA 2000 PDU
            /// <summary>
            /// SysParams PDU
            /// </summary>
            SYS_PARAMS = 1,

            /// <summary>
            /// Extended System Params PDU
            /// </summary>
            EXT_SYS_PARAMS = 2,

            /// <summary>
            /// ChannelList PDU
            /// </summary>
            CHAN_LIST = 3,

            /// <summary>
            /// Extended ChannelList PDU
            /// </summary>
            EXT_CHAN_LIST = 4,

            /// <summary>
            /// NeighborList PDU
            /// </summary>
            NEIGHBOR_LIST = 5,

            /// <summary>
            /// Extended neighbourList PDU
            /// </summary>
            EXT_NEIGHBOR_LIST = 6,

            /// <summary>
            /// Generic Neighbour PDU
            /// </summary>
            GEN_NEIGHBOR_LIST = 7,

            /// <summary>
            /// GSD Universal Change PDU
            /// </summary>
            GLOBAL_SERV_DIR = 8,

            /// <summary>
            /// Extended GSD Universal Change PDU
            /// </summary>
            EXT_GLOBAL_SERV_RE = 9,

            /// <summary>
            /// Access Parameters PDU
            /// </summary>
            ACCESS_PARAMETERS  = 10,

            /// <summary>
            /// Sync Message PDU
            /// </summary>
            SYNC_MESSAGE = 101,

            /// <summary>
            /// ATIM Message PDU
            /// </summary>
            ATIM_MESSAGE = 56,
            #endregion

            #region CDMA EVDO PDU
            /// <summary>
            /// Quick Paging Channel Synchronous Capsule PDU
            /// </summary>
            EVDO_QUICK_CONFIG = 201,

            /// <summary>
            /// Forward traffic Channel MAC sub layer Sync Capsule PDU
            /// </summary>
            EVDO_SYNC = 202,

            /// <summary>
            /// Quick Config PDU
            /// </summary>
            EVDO_SECTOR_PARAMETERS = 203,

            /// <summary>
            /// Quick Paging Channel Access Parameters PDU
            /// </summary>
            EVDO_ACCESS_PARAMETERS = 204,
            #endregion

            /// <summary>
            /// Unknown PDU
            /// </summary>
            UNKNOWN = -1
        }
    }

    /// <summary>
    /// This class defines possible values for the PDU field in the SPduSpec structure.
    /// </summary>
    public class ChannelType {

        /// <summary>
        /// UNKNOWN and ALL share 0xffff, so they compare equal and either may be printed as the
        /// name of that value.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// invalid PDU
            /// </summary>
            INVALID = 0,

            /// <summary>
            /// Broadcast Control Channel
            /// </summary>
            BCCH = 2,

            /// <summary>
            /// Paging Channel
            /// </summary>
            PCH = 1,

            /// <summary>
            /// Synchronization Channel
            /// </summary>
            SYNC = 4,

            /// <summary>
            /// Common Control Channel
            /// </summary>
            CCSYN = 8,

            /// <summary>
            /// Unknown Channel
            /// </summary>
            UNKNOWN = 0xffff,

            /// <summary>
            /// All Channels
            /// </summary>
            ALL = 0xffff,
        }

        /// <summary>
        /// Holds no data; only the nested enum is used.
        /// </summary>
        public ChannelType() {}
    }

    /// <summary>
    /// This class defines possible values for the EvdoProtocl element in the SPduSpec structure.
    /// </summary>
    public class EvdoProtocol {
        /// <summary>
        /// Valid protocols use 10 to 36; 0 and 0xffff mark invalid and unknown.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// INVALID Protocol
            /// </summary>
            INVALID = 0,

            /// <summary>
            /// Physical Layer Prtocol
            /// </summary>
            PHY_Layer = 10,

            /// <summary>
            /// Control Channel MAC Layer Prtocol
            /// </summary>
            CTRL_CH_MAC = 11,

            /// <summary>
            /// Access Channel MAC Layer Prtocol
            /// </summary>
            ACCESS_CH_MAC = 12,

            /// <summary>
            /// Forward Traffic Channel MAC Layer Prtocol
            /// </summary>
            FWD_TRAF_CH_MAC = 13,

            /// <summary>
            /// Reverse Traffic Channel MAC Layer Prtocol
            /// </summary>
            REV_TRAF_CH_MAC = 14,

            /// <summary>
            /// Key Exchange Prtocol
            /// </summary>
            KEY_EXCHANGE = 15,

            /// <summary>
            /// Authentication Prtocol
            /// </summary>
            AUTHENT = 16,

            /// <summary>
            /// Encryption Protocol
            /// </summary>
            ENCRYPTION = 17,

            /// <summary>
            /// Security Layer Prtocol
            /// </summary>
            SECURITY = 18,

            /// <summary>
            /// Packet Consolidation Prtocol
            /// </summary>
            PACK_CONSOL = 19,

            /// <summary>
            /// Airlink Management Prtocol
            /// </summary>
            AIR_LINK_MAN = 20,

            /// <summary>
            /// Initialisation State Prtocol
            /// </summary>
            INIT_STATE = 21,

            /// <summary>
            /// Idle State Protocol
            /// </summary>
            IDLE_STATE = 22,

            /// <summary>
            /// Connected State Protocol
            /// </summary>
            CONNECTED_STATE = 23,

            /// <summary>
            /// Status Udate Protocol
            /// </summary>
            ROUTE_UPDATE = 24,

            /// <summary>
            /// Overhead Message Protocol
            /// </summary>
            OVHD_MSG = 25,

            /// <summary>
            /// Seesion Management Protocol
            /// </summary>
            SESSION_MAN = 26,

            /// <summary>
            /// Address Management Protocol
            /// </summary>
            ADDRESS_MAN = 27,

            /// <summary>
            /// Session Configuration Protocol
            /// </summary>
            SESSION_CFG = 28,

            /// <summary>
            /// Stream Protocol
            /// </summary>
            STREAM = 29,

            /// <summary>
            /// Stream 1 Applications Prtocol
            /// </summary>
            STREAM_0_APP = 30,

            /// <summary>
            /// Stream 2 Applications Prtocol
            /// </summary>
            STREAM_1_APP = 31,

            /// <summary>
            /// Stream 3 Applications Prtocol
            /// </summary>
            STREAM_2_APP = 32,

            /// <summary>
            /// Stream 4 Applications Prtocol
            /// </summary>
            STREAM_3_APP = 33,

            /// <summary>
            /// Virtual Stream Prtocol
            /// </summary>
            VIRTUAL_STREAM = 34,

            /// <summary>
            /// Virtual Applications Prtocol
            /// </summary>
            VIRTUAL_STREAM_APP = 35,

            /// <summary>
            /// Multi Mode Capability Dscovery Protocol
            /// </summary>
            MULTI_MODE_CAP_DIS = 36,

            /// <summary>
            /// Unknown protocol
            /// </summary>
            UNKNOWN = 0xffff,
        }

        /// <summary>
        /// Holds no data; only the nested enum is used.
        /// </summary>
        public EvdoProtocol() {}
    }

    /// <summary>
    /// This class defines all possible demodulating operation modes.
    /// </summary>
    public class DemodMode {
        /// <summary>
        /// Values 0 to 8 are consecutive; ONCE is 0, so a zero-initialised mode means a single
        /// demodulation.
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Demodulation once
            /// </summary>
            ONCE                 =  0,

            /// <summary>
            /// Demodulate a frame once if trigger present
            /// </summary>
            ON_CMD               =  1,

            /// <summary>
            /// Demodulate a frame cyclically every wRepetitionDelayIn100ms
            /// </summary>
            REPETITION           =  2,

            /// <summary>
            /// Demodulate a frame cyclically every wRepetitionDelayIn100ms and structure frames by the BTS reference
            /// </summary>
            BTS                  =  3,

            /// <summary>
            /// Demodulate frames demanded by the user until a frame is received which was sent by the BTS
            /// </summary>
            BTS_FORCE            =  4,

            /// <summary>
            /// Demodulate frames cyclically every wRepetitionDelayIn100ms and structure frames by BTS references until a frame is received which was sent by the BTS
            /// and then switch into the operation mode DemodMode::Type::BTS
            /// </summary>
            BTS_RESET            =  5,

            /// <summary>
            /// If set to DemodMode::Type::CHANNEL_RESET then internal demodulation source-channels are re-initialized and the operation mode is set back to its internal value.
            /// Examples for the cases an operation mode is set back to its internal value are:
            /// the demodulation is idle or (in case of BTS_RESET) a fresh frame structure reference has just been received.
            /// </summary>
            CHANNEL_RESET        =  6,

            /// <summary>
            /// Selects the first, old algorithm for mode DemodMode::Type::BTS
            /// </summary>
            BTS_OLD              =  7,

            /// <summary>
            /// Selects the first, old algorithm for mode DemodMode::Type::BTS_FORCE
            /// </summary>
            BTS_OLD_FORCE        =  8
        }

        /// <summary>
        /// Holds no data; only the nested enum is used.
        /// </summary>
        public DemodMode() {}
    }

    /// <summary>
    /// This class defines a CDMA/EVDO protocol data unit
    /// </summary>
    public class SPduSpec {
        /// <summary>
        /// Protocol data unit
        /// </summary>
        public Pdu.Type ePDU;

        /// <summary>
        /// Type of channel where the PDU was received
        /// </summary>
        public ChannelType.Type eChannelType;

        /// <summary>
        /// EVDO protocol of PDU
        /// </summary>
        public EvdoProtocol.Type eEvdoProtocol;

        /// <summary>
        /// Constructor
        /// Initializes a CDMA/EVDO protocol data unit
        /// </summary>
        public SPduSpec()
        {
            // default value - all pdus
            ePDU = Pdu.Type.NONE;
            // default value - all pdus
            eChannelType = ChannelType.Type.UNKNOWN;
            // default value - all pdus
            eEvdoProtocol = EvdoProtocol.Type.INVALID; // no EVDO protocol
        }
    }

    /// <summary>
    /// This class contains the list of demodulation requests.
    /// </summary>
    public class SDemodRequests {
        /// <summary>
        /// Size of pDemodRequests[]
        /// Value of dwCountOfRequests can be in the range of 1 to 128.
        ///
        /// defines the number of valid elements of the array pStartMeasurementRequests.
        /// </summary>
        public uint dwCountOfRequests;

        /// <summary>
        /// Must hold at least dwCountOfRequests entries; it is null while the count is 0.
        /// </summary>
        public SDemodRequests.SDemodRequest[] pDemodRequests;

        /// <summary>
        /// Constructor
        /// Contains requester list for demodulation
        /// </summary>
        public SDemodRequests()
        {
            // Count 0 with a null array describes an empty request list, which lies below the
            // documented range of 1 to 128.
            dwCountOfRequests = 0;
            pDemodRequests = null; // no request defined; list empty
        }

        /// <summary>
        /// This class deinfes a Demodulation request.
        /// </summary>
        public class SDemodRequest {
            /// <summary>
            /// This value adresses a channel to the demodulation. 0 is the first channel as defined in settings. \n
            /// If dwChannelIndex >= count of adjusted channels then the call returns a set call status equals one of SSetCdmaSettingsReturn::eValueError.
            /// </summary>
            public uint dwChannelIndex;

            /// <summary>
            /// The type of the PDU to demodulate.
            /// </summary>
            public SPduSpec PduSpec;

            /// <summary>
            /// This demodulation operation mode is locally effective for this SDemodRequest.
            /// </summary>
            public DemodMode.Type eDemodulationMode;

            /// <summary>
            /// This value determines the repetition delay of a demodulation.
            /// It is only used, when this request is linked with the demodulation mode DemodMode::Type::REPETITION.
            ///
            /// The repetition delay is defined in 100 micro seconds.
            ///
            /// This command must not tried after processing dwCountOfRequests.
            ///
            /// If the element's settings conflicts with another PDU's element, the call returns a set call status equals one of SSetCdmaSettingsReturn::eValueError.
            /// </summary>
            public ushort wRepetitionDelayIn100ms;

            /// <summary>
            /// This demodulation request has been associated to base-station wBtsId. \n
            ///
            /// Check SChannel::BtsId.wBtsId to find out, if a received data unit has been transmitted by base-station wBtsId. \n
            ///
            /// wBtsId is valid in range 0..32767. \n
            ///
            /// Use wBtsId = Cvicom::ACD::ui16NotUsedBtsId for any base-station. \n
            /// </summary>
            public ushort wBtsId;

            /// <summary>
            /// Constructor
            /// Initializes a demodulation request.
            /// </summary>
            public SDemodRequest()
            {
                // PduSpec is always created, so a new request has a non-null PDU spec with NONE,
                // UNKNOWN channel type and no EVDO protocol.
                PduSpec = new SPduSpec();
                // Starts at 0.
                dwChannelIndex = 0;
                // mode doOneShot.
                eDemodulationMode = DemodMode.Type.ONCE;
                // This value has a meaning only in REPETITION mode.
                wRepetitionDelayIn100ms = 0;
                // 0 selects base-station 0, not "any base-station"; the not-used id has to be set
                // explicitly for that.
                wBtsId = 0;
            }
        }
    }

    /// <summary>
    /// This class defines various demodulation settings.
    /// </summary>
    public class SDemodulationSettings{

        /// <summary>
        /// This value determines the minimum EcIo value for successful demodulation of CDMA signals. The value is given in 10 Log Ec/Io.
        ///
        /// The unit of the EcIo threshold is 1/100 dB. -1500 to 0.
        /// To avoid extreme FER values when receiver shows a misaligned signal you may apply a limit. Insert a value into this variable. Opt for a value around ..10 dB.
        /// Don't expect too high of a value because, of course, the Ec/Io also will be limited. Use 0 to switch off.
        /// Example:
        /// lEcToIoThresholdInDB100 = -600 , switches off demodulation after the BS Ec/Io is smaller than -6 dB.
        /// </summary>
        public int lEcToIoThresholdInDB100_for_CDMA;

        /// <summary>
        /// This value determines the minimum EcIo value for successful demodulation of EVDO signals. The value is given in 10 Log Ec/Io.
        /// Handling like the CDMA mode EcIoThreshold.
        /// </summary>
        public int lEcToIoThresholdInDB100_for_EVDO;

        /// <summary>
        /// This value is only used for CDMA and EVDO demodulation
        /// This value determines the RF Front End which is to be used by the ForStudio iVTS-c CDMA2000 1xEvDO Monitoring associated slot.
        /// The value is interpreted as array of bits.
        /// If a bit is set, the appropriate front end is used. If dwFrontEndSelectionMask contains more than 1 bit set, the front ends are alternately switched and the results are merged.
        /// When using ForStudio iVTS-I a scan must be set up before. If the ForStudio iVTS-I is in modus Constant Signal usage of this parameter leads to an error. Synchronizations or the start of a
        /// demodulation is not be allowed in this case.
        ///
        /// Bit 0 0x1 Ant1 Rx 1
        /// Bit 1 0x2 Ant1 Rx 2
        /// Bit 2 0x4 Ant1 Rx 3
        /// Bit 3 0x8 Ant1 Rx 4
        /// The default setting is 0x1.
        /// </summary>
        public uint dwFrontEndSelectionMask;

        /// <summary>
        /// List of demodulation requests.
        /// </summary>
        public SDemodRequests sStartMeasurementRequests;

        /// <summary>
        /// Constructor
        /// </summary>
        public SDemodulationSettings()
        {
            // The request list is always created, so callers can fill it without a null check; it
            // starts empty.
            sStartMeasurementRequests = new SDemodRequests();
            // default value
            lEcToIoThresholdInDB100_for_CDMA = 0;
            // default
            lEcToIoThresholdInDB100_for_EVDO = 0;
            // default
            dwFrontEndSelectionMask = 1;
        }
    }

    /// <summary>
    /// These values are internally settable feature.
    /// </summary>
    public class SEvdoControlSettings {
        /// <summary>
        /// Defaults to no EVDO measurement rate and keeps CDMA2000 running after sync.
        /// </summary>
        public SEvdoControlSettings() {
            dwMeasRatePer1000Sec = 0;
            bStopCdma2000AfterSync = false;

            // Both sync rates start at their maximum of 10000 per 1000 seconds, which is 10 per
            // second.
            dwFullSyncRatePer1000Sec = SEvdoControlSettings.dwMaxFullSyncRatePer1000Sec;
            dwShortSyncRatePer1000Sec = SEvdoControlSettings.dwMaxShortSyncRatePer1000sec;
            // Starts with the 160-chip range instead of the 320-chip one; both lie in 1..1024.
            dwShortSyncRangeInChips = SEvdoControlSettings.dwRecommendedDownTownSyncRangeInChips;
        }

        /// <summary>
        /// Valid full-sync rate range is 1000 to 10000 per 1000 seconds, which is 1 to 10 per
        /// second.
        /// </summary>
        public static readonly uint dwMinFullSyncRatePer1000Sec = 1000;
        public static readonly uint dwMaxFullSyncRatePer1000Sec = 10000;

        public static readonly uint dwMinShortSyncRatePer1000sec = 1000;
        public static readonly uint dwMaxShortSyncRatePer1000sec = 10000;

        /// <summary>
        /// Valid short-sync range is 1 to 1024 chips.
        /// </summary>
        public static readonly uint dwMinShortSyncRange = 1;
        public static readonly uint dwMaxShortSyncRange = 1024;
        public static readonly uint dwRecommendedDownTownSyncRangeInChips = 160;
        public static readonly uint dwRecommendedUrbanSyncRangeInChips = 320;

        public uint dwMeasRatePer1000Sec;
        public bool bStopCdma2000AfterSync;
        public uint dwFullSyncRatePer1000Sec;
        public uint dwShortSyncRatePer1000Sec;
        public uint dwShortSyncRangeInChips;
    }

    /// <summary>
    /// Groups all CDMA/EVDO settings; the constructor creates every nested settings object, so none
    /// is null on a new instance.
    /// </summary>
    public class SSettings {
        /// <summary>
        /// The enum fields are not set here, so they stay 0: FAST is not the sync demodulation mode
        /// until it is assigned.
        /// </summary>
        public uint dwReceiverIndex;
        public TimeBaseSynchronisationMode.Type eTimeBaseSynchronisationMode;
        public SResultBufferDepth ResultBufferDepth;
        public SChannelSettings ChannelSettings;
        public SPPSSettings PPSSettings;
        public SMaxVelocity MaxVelocity;
        public SyncChannelDemodulationMode.Type eSyncChannelDemodulationMode;
        public SDemodulationSettings DemodulationSettings;
        public SEvdoControlSettings EvdoSettings;

        public SSettings() {
            ResultBufferDepth = new SResultBufferDepth();
            ChannelSettings = new SChannelSettings();
            PPSSettings = new SPPSSettings();
            MaxVelocity = new SMaxVelocity();
            DemodulationSettings = new SDemodulationSettings();
            EvdoSettings = new SEvdoControlSettings();
        }
    }
}
