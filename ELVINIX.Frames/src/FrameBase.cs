/*
 * Builds typed frame objects from binary measurement payloads. FrameBase holds the driver,
 * measurement and frame identifiers. When it is given a byte array it opens a BinaryReader over
 * it, and each subclass that takes bytes then reads its fields from that reader in a fixed order
 * inside a try/catch; if the payload is short, the fields not yet read keep their defaults. Every
 * subclass reports its kind by overriding FrameType. A static map from FramesType to a subclass
 * lets GetFramesType turn an enum name string into both a kind and a class. Frames built without
 * bytes start empty and have their public fields set elsewhere.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ELVINIX.Frames
{
    /// <summary>
    /// Base of every frame kind here; it offers two constructors, one that parses from bytes
    /// through rdr and one that only stores identifiers.
    /// </summary>
    public abstract class FrameBase
    {
        protected string xml = "";

        /// <summary>
        /// Backing store for frameId, kept as a 16-bit unsigned value, so anything set through
        /// frameId is narrowed to 0..65535.
        /// </summary>
        private UInt16 _frameId;
        /// <summary>
        /// Starts at 1; only the byte-array constructor changes it, to 0 when the measurement id is
        /// negative.
        /// </summary>
        protected UInt16 itemCount = 1;
        private int _measurementId;

        /// <summary>
        /// Reader over the payload, positioned at its start; it is null in frames built with the
        /// data-less constructor, so subclasses only read from it in their byte-array constructors.
        /// </summary>
        protected BinaryReader rdr;

        /// <summary>
        /// Runs before the subclass constructor body, so rdr is ready and positioned at byte 0 when
        /// the subclass starts reading.
        /// </summary>
        protected FrameBase(int DriverId, int MeasurementId, byte[] Data)
        {
            driverId = DriverId;
            _measurementId = MeasurementId;
            // Example: MeasurementId -1 gives itemCount 0, while 0 or 7 gives 1.
            itemCount = (_measurementId >= 0 ? (UInt16)1 : (UInt16)0);
            // BinaryReader reads little-endian. A null Data makes MemoryStream throw
            // ArgumentNullException here, in the base call, outside any subclass try block, so it
            // reaches the caller.
            rdr = new BinaryReader(new MemoryStream(Data));
        }

        /// <summary>
        /// Stores only the identifiers; rdr stays null and itemCount keeps its initial value of 1
        /// whatever measurementId is.
        /// </summary>
        protected FrameBase(int driverId, int measurementId)
        {
            this.driverId = driverId;
            _measurementId = measurementId;
        }
        /// <summary>
        /// Builds the kind-to-class table that FramesTypeToDataClass holds. Dictionary.Add throws
        /// on a repeated key, and the catch then makes the method return null instead of a partial
        /// table.
        /// </summary>
        static Dictionary<FramesType, Type> makeFrameMap()
        {
            try
            {
                Dictionary<FramesType, Type> tmp;
                tmp = new Dictionary<FramesType, Type>();

                tmp.Add(FramesType.FRAME_3G_CARRIER, typeof(ELVINIX.Frames.ThreeGCarrierFrame));
                tmp.Add(FramesType.FRAME_3G_PRIMARY_SCH_SCAN, typeof(ELVINIX.Frames.ThreeGPrimarySchScanFrame));
                // A null value records the kind as known while pairing it with no class, so
                // GetFramesType returns the kind with a null type.
                tmp.Add(FramesType.FRAME_3G_SC_MULTIPATH_LIST, null);
                tmp.Add(FramesType.FRAME_3G_SC_MULTIPATH_TOP_N, typeof(ELVINIX.Frames.ThreeGscMultipathTopNFrame));
                tmp.Add(FramesType.FRAME_3G_SCRAMBLING_CODE_LIST, typeof(ELVINIX.Frames.ThreeGScramblingCodeListFrame));
                tmp.Add(FramesType.FRAME_3G_SCRAMBLING_CODE_TOP_N, typeof(ELVINIX.Frames.ThreeGScramblingCodeTopNFrame));
                // FRAME_3G_TIMESTAMP and FRAME_WCDMA_TIMESTAMP both map to TimestampFrame, which
                // takes the kind it reports as a constructor argument instead of fixing it in
                // FrameType.
                tmp.Add(FramesType.FRAME_3G_TIMESTAMP, typeof(ELVINIX.Frames.TimestampFrame));
                tmp.Add(FramesType.FRAME_3G_ZOOMED_CPICH, typeof(ELVINIX.Frames.ThreeGZoomedCPICH));
                tmp.Add(FramesType.FRAME_BASE_STATION_SPECTRUM, typeof(ELVINIX.Frames.SpectrumFrame));
                tmp.Add(FramesType.FRAME_CDMA_ALL_PILOTS, typeof(ELVINIX.Frames.CdmaAllPilotsFrame));
                tmp.Add(FramesType.FRAME_CDMA_CARRIER, typeof(ELVINIX.Frames.CdmaCarrierFrame));
                tmp.Add(FramesType.FRAME_CDMA_CODE_DOMAIN_POWER, typeof(ELVINIX.Frames.CdmaCodeDomainPowerFrame));
                tmp.Add(FramesType.FRAME_CDMA_CODE_DOMAIN_STATISTICS, typeof(ELVINIX.Frames.CdmaCodeDomainStaticsFrame));
                tmp.Add(FramesType.FRAME_CDMA_PILOT_LIST, null);
                tmp.Add(FramesType.FRAME_CDMA_PILOT_LIST_MULTIPATH, typeof(ELVINIX.Frames.CdmaPilotTopNListMultipathFrame));
                tmp.Add(FramesType.FRAME_CDMA_PILOT_TOP_N, typeof(ELVINIX.Frames.CdmaPilotTopNListFrame));
                tmp.Add(FramesType.FRAME_CDMA_TIMESTAMP, null);
                tmp.Add(FramesType.FRAME_CDMA_ZOOMED_PILOTS, typeof(ELVINIX.Frames.CdmaZoomedPilotFrame));
                tmp.Add(FramesType.FRAME_CDMA2000_CODE_DOMAIN_POWER, typeof(ELVINIX.Frames.Cdma2000CodeDomainPowerFrame));
                tmp.Add(FramesType.FRAME_CDMA2000_CODE_DOMAIN_STATISTICS, typeof(ELVINIX.Frames.Cdma2000CodeDomainStatisticsFrame));
                tmp.Add(FramesType.FRAME_CHANNEL_POWER_LIST, typeof(ELVINIX.Frames.ChannelPowerFrame));
                tmp.Add(FramesType.FRAME_CHANNEL_POWER_TRACE, null);
                tmp.Add(FramesType.FRAME_CW_POWER_LIST, null);
                tmp.Add(FramesType.FRAME_CW_POWER_TRACE, null);
                tmp.Add(FramesType.FRAME_DISTANCE, typeof(ELVINIX.Frames.DistanceFrame));
                tmp.Add(FramesType.FRAME_EEPROM_READ, typeof(ELVINIX.Frames.EePromFrame));
                tmp.Add(FramesType.FRAME_GPS, typeof(ELVINIX.Frames.GpsFrame));
                tmp.Add(FramesType.FRAME_GPS_SATELLITE, typeof(ELVINIX.Frames.GpsSatelliteFrame));
                tmp.Add(FramesType.FRAME_GSM_ADJ_CHAN_INTERF, typeof(ELVINIX.Frames.GsmAdjChanInterferenceFrame));
                tmp.Add(FramesType.FRAME_GSM_ALL_BCH, typeof(ELVINIX.Frames.GsmAllBchFrame));
                tmp.Add(FramesType.FRAME_GSM_BCH_LIST, null);
                tmp.Add(FramesType.FRAME_GSM_BCH_LIST_BSIC, null);
                tmp.Add(FramesType.FRAME_GSM_BCH_TIMESTAMP, null);
                tmp.Add(FramesType.FRAME_GSM_BCH_TOP_N, typeof(ELVINIX.Frames.GsmBchTopNListFrame));
                tmp.Add(FramesType.FRAME_GSM_BCH_TOP_N_BSIC, null);
                tmp.Add(FramesType.FRAME_GSM_CO_CHAN_INTERF, typeof(ELVINIX.Frames.GsmCoChanInterferenceFrame));
                tmp.Add(FramesType.FRAME_GSM_MULTIPATH_BCH_LIST, typeof(ELVINIX.Frames.GsmTopNListBsicFrame));
                tmp.Add(FramesType.FRAME_GSM_MULTIPATH_BCH_TOP_N, typeof(ELVINIX.Frames.GsmMultipathBchTopNListFrame));
                tmp.Add(FramesType.FRAME_IDEN_ADJ_CHAN_INTERF, typeof(ELVINIX.Frames.IdenAdjChanInterferenceFrame));
                tmp.Add(FramesType.FRAME_IDEN_ALL_CHANNELS, typeof(ELVINIX.Frames.IdenAllChannelsFrame));
                tmp.Add(FramesType.FRAME_IDEN_CHAN_LIST, null);
                tmp.Add(FramesType.FRAME_IDEN_CHAN_TOP_N, typeof(ELVINIX.Frames.IdenChannelTopNListFrame));
                tmp.Add(FramesType.FRAME_IDEN_TIMESTAMP, null);
                tmp.Add(FramesType.FRAME_IQ_STATUS, typeof(ELVINIX.Frames.IqStatusFrame));
                tmp.Add(FramesType.FRAME_LTE_ALL_CHANNELS, typeof(ELVINIX.Frames.LTEAllChannelFrame));
                tmp.Add(FramesType.FRAME_LTE_DELAY_PROFILE, typeof(ELVINIX.Frames.LteDelayProfileFrame));
                tmp.Add(FramesType.FRAME_LTE_FULL_RSCINR, typeof(ELVINIX.Frames.LteRsPowerFrame));
                tmp.Add(FramesType.FRAME_LTE_FULL_RSRQ, null);
                tmp.Add(FramesType.FRAME_LTE_MIB_SIB, typeof(ELVINIX.Frames.LteMibSibFrame));
                tmp.Add(FramesType.FRAME_LTE_TIMESTAMP, null);
                tmp.Add(FramesType.FRAME_LTE_TOPN_CHANNELS, typeof(ELVINIX.Frames.LteTopNListFrame));
                // FRAME_LTE_TOPN_CHANNELS and FRAME_LTE_USER_CHANNELS share LteTopNListFrame.
                tmp.Add(FramesType.FRAME_LTE_USER_CHANNELS, typeof(ELVINIX.Frames.LteTopNListFrame));
                tmp.Add(FramesType.FRAME_WCDMA_CARRIER, typeof(ELVINIX.Frames.WcdmaCarrierFrame));
                tmp.Add(FramesType.FRAME_WCDMA_PERCH_SCAN, typeof(ELVINIX.Frames.WcdmaPerchScanFrame));
                tmp.Add(FramesType.FRAME_WCDMA_PERCH_TOP_N, typeof(ELVINIX.Frames.WcdmaPerchTopNFrame));
                tmp.Add(FramesType.FRAME_WCDMA_TIMESTAMP, typeof(ELVINIX.Frames.TimestampFrame));

                return tmp;
            }
            catch (Exception)
            { }
            // Only reached after an exception, leaving FramesTypeToDataClass null.
            return null;
        }

        /// <summary>
        /// Exposed as int but stored narrowed; in the default unchecked context, setting 70000
        /// reads back as 4464 (70000 - 65536).
        /// </summary>
        public int frameId
        {
            get { return _frameId; }
            set { _frameId = (UInt16)value; }
        }
        public int driverId { get; set; }
        public int measurementId
        {
            get { return _measurementId; }
            set { _measurementId = value; }
        }
        /// <summary>
        /// Base answer for frames that do not override it; every subclass here overrides it with
        /// its own kind.
        /// </summary>
        public virtual FramesType FrameType
        {
            get { return FramesType.FRAME_NO_FRAME; }
        }
        /// <summary>
        /// Numeric kind codes; the keys of FramesTypeToDataClass are a subset of these members.
        /// </summary>
        public enum FramesType
        {
            FRAME_NO_FRAME = 0,
            FRAME_BASE_STATION_SPECTRUM = 0x00000001,
            FRAME_CDMA_CODE_DOMAIN_POWER = 0x00000002,
            FRAME_CDMA_CODE_DOMAIN_STATISTICS = 0x00000003,
            FRAME_CDMA_CARRIER = 0x00000004,
            FRAME_CDMA_ALL_PILOTS = 0x00000005,
            FRAME_CDMA_PILOT_TOP_N = 0x00000006,
            FRAME_CDMA_PILOT_TOP_N_MULTIPATH = 0x00000007,
            FRAME_CDMA_PILOT_LIST = 0x00000008,
            FRAME_CDMA_PILOT_LIST_MULTIPATH = 0x00000009,
            FRAME_CDMA_ZOOMED_PILOTS = 0x0000000A,
            FRAME_CDMA_TIMESTAMP = 0x0000000B,
            FRAME_CHANNEL_POWER_LIST = 0x0000000C,
            FRAME_CHANNEL_POWER_TRACE = 0x0000000D,
            FRAME_CW_POWER_LIST = 0x0000000E,
            FRAME_CW_POWER_TRACE = 0x0000000F,
            FRAME_SPECTRUM = 0x00000010,
            FRAME_GSM_ADJ_CHAN_INTERF = 0x00000011,
            FRAME_GSM_CO_CHAN_INTERF = 0x00000012,
            FRAME_GSM_ALL_BCH = 0x00000013,
            FRAME_GSM_BCH_TOP_N = 0x00000014,
            FRAME_GSM_BCH_TOP_N_BSIC = 0x00000015,
            FRAME_GSM_BCH_LIST = 0x00000016,
            FRAME_GSM_BCH_LIST_BSIC = 0x00000017,
            FRAME_GSM_BCH_TIMESTAMP = 0x00000018,
            FRAME_TDMA_ALL_CHANNELS = 0x00000019,
            FRAME_TDMA_CHAN_LIST = 0x0000001A,
            FRAME_TDMA_TIMESTAMP = 0x0000001B,
            FRAME_TDMA_CHAN_TOP_N = 0x0000001C,
            FRAME_TDMA_ADJ_CHAN_INTERF = 0x0000001D,//29
            FRAME_3G_CARRIER = 0x0000001E,//30
            FRAME_3G_PRIMARY_SCH_SCAN = 0x0000001F,
            FRAME_3G_SCRAMBLING_CODE_LIST = 0x00000020,
            FRAME_3G_SCRAMBLING_CODE_TOP_N = 0x00000021,
            FRAME_3G_TIMESTAMP = 0x00000022,//34
            FRAME_WCDMA_CARRIER = 0x00000023,//35
            FRAME_WCDMA_PERCH_SCAN = 0x00000024,
            FRAME_WCDMA_PERCH_TOP_N = 0x00000025,
            FRAME_WCDMA_TIMESTAMP = 0x00000026,//38
            FRAME_CDMA2000_CODE_DOMAIN_POWER = 0x00000027,
            FRAME_CDMA2000_CODE_DOMAIN_STATISTICS = 0x00000028,
            FRAME_PULSE_CALIBRATION = 0x00000029,
            FRAME_IDEN_ALL_CHANNELS = 0x0000002A,
            FRAME_IDEN_CHAN_LIST = 0x0000002B,//43
            FRAME_IDEN_TIMESTAMP = 0x0000002C,
            FRAME_IDEN_CHAN_TOP_N = 0x0000002D,
            FRAME_IDEN_ADJ_CHAN_INTERF = 0x0000002E,//46
            FRAME_3G_ZOOMED_CPICH = 0x0000002F,//47 Scanner
            FRAME_RECEIVER_STATUS = 0X00000030,//48
            FRAME_SCHEDULE_STATUS = 0X00000031,//49
            FRAME_WIMAX_TIMESTAMP = 0x00000032,
            FRAME_WIMAX_ALL_CHANNELS = 0x00000033,//51
            FRAME_WIMAX_TOPN_CHANNELS = 0x00000034,
            FRAME_WIMAX_USER_CHANNELS = 0x00000035,//53
            FRAME_WIMAX_CO_CHANNEL_INT = 0x00000036,//54
            FRAME_LTE_TIMESTAMP = 0x00000037,
            FRAME_LTE_ALL_CHANNELS = 0x00000038,//56
            FRAME_LTE_TOPN_CHANNELS = 0x00000039,
            FRAME_LTE_USER_CHANNELS = 0x0000003A,
            FRAME_WIMAX_TIME_DOMAIN = 0x0000003B,//59
            FRAME_3G_SC_MULTIPATH_TOP_N = 0x0000003C,
            FRAME_3G_SC_MULTIPATH_LIST = 0x0000003D,
            FRAME_GSM_MULTIPATH_BCH_TOP_N = 0x0000003E,
            FRAME_GSM_MULTIPATH_BCH_LIST = 0x0000003F,//63
            FRAME_LTE_MIB_SIB = 0x00000040,
            FRAME_LTE_FULL_RSRQ = 0x00000041,
            FRAME_LTE_FULL_RSCINR = 0x00000042,
            FRAME_LTE_USER_PCI = 0x00000043,//67
            FRAME_LTE_DELAY_PROFILE = 0x00000044,
            // Kinds the measurements deliver that have no FRAME_* of their own.
            CdmaTopNMpMs = 0x00000045,
            GsmBchMs = 0x00000046,
            GsmBsicMs = 0x00000047,
            ChannelPowerA = 0x00000048,
            ChannelPowerB = 0x00000049,
            ChannelPowerC = 0x0000004A,
            ChannelPowerD = 0x0000004B,
            THREE_G_ZOOMED_LAG_ENERGY_MULTIPATH = 0x0000004C,
            LTE_CYCLIC_PREFIX_POWER = 0x0000004D,

            FRAME_GPS = 0x00000063,//99

            FRAME_IQ_STATUS = 0x00007A98,//31400
            FRAME_TEST_MEAS = 0x00007A99,
            FRAME_DISTANCE = 0x00007D00,//Scanner
            FRAME_GPS_SATELLITE = 0x00007D01,//Scanner
            FRAME_EEPROM_READ = 0x00007D02,//Scanner
            /// <summary>
            /// Has the same value as FRAME_EEPROM_READ, so the two names compare equal and either
            /// can be returned when such a value is turned back into text.
            /// </summary>
            FRAME_EEPROM_WRITE = 0x00007D02//Scanner
        }

        /// <summary>
        /// Does a linear search of FramesTypeToDataClass, matching sFrameType against each key's
        /// enum name; a frame kind that is not a key is never matched, even if the enum declares
        /// it.
        /// </summary>
        public static void GetFramesType(string sFrameType, out Type typFrameType, out FramesType eFramesType)
        {
            foreach(var pair in FramesTypeToDataClass)
            {
                // Exact, case-sensitive comparison with the member name. "FRAME_GPS" yields
                // typeof(GpsFrame) and FRAME_GPS; "FRAME_CDMA_TIMESTAMP" yields a null type with
                // FRAME_CDMA_TIMESTAMP; "frame_gps" or an unknown name falls through to the
                // defaults below.
                if (pair.Key.ToString() == sFrameType)
                {
                    typFrameType = pair.Value;
                    eFramesType = pair.Key;
                    return;
                }
            }
            // Both out parameters must be assigned on every path; no match gives a null type and
            // FRAME_NO_FRAME.
            typFrameType = null;
            eFramesType = FramesType.FRAME_NO_FRAME;
        }
        /// <summary>
        /// Filled once by makeFrameMap when the class is first initialized; GetFramesType reads it
        /// on every call.
        /// </summary>
        public static Dictionary<FramesType, Type> FramesTypeToDataClass = makeFrameMap();

    }

    /// <summary>
    /// Payload: a float ListIo, an Int16 count N, then N records of four floats and one Int16 (18
    /// bytes each), so N = 2 takes 6 + 36 = 42 bytes.
    /// </summary>
    public class ThreeGScramblingCodeListFrame : FrameBase
    {
        /// <summary>
        /// Fixed offset added to each Ec/Io figure to get the matching Eb/Io one.
        /// </summary>
        public const float EbToEc = (float)(21.0722 - 0.0001);// CHIPS_PER_SYMBOL / processing gain;

        /// <summary>
        /// Every array below has length N and is indexed in step, so index i across all of them
        /// describes the same record.
        /// </summary>
        public float[] DelaySpread;
        public float ListIo;
        public short N;
        public float[] RelativeTime;
        public float[] ScAggEc;
        public float[] ScAggrEbIo;
        public float[] ScAggrEcIo;
        public float[] ScEbIo;
        public float[] ScEc;
        public float[] ScEcIo;
        public int[] ScramblingCode;

        public ThreeGScramblingCodeListFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            // A short or malformed payload throws inside this block and is swallowed. A negative N
            // makes the array allocation throw, leaving every array null, while a truncated
            // payload leaves later entries at 0.
            try
            {
                // The leading Io value, which the loop adds to each record's Ec/Io values to build
                // ScEc and ScAggEc.
                ListIo = rdr.ReadSingle();


                N = rdr.ReadInt16();

                RelativeTime = new float[N];
                ScEcIo = new float[N];
                ScEbIo = new float[N];
                ScAggrEcIo = new float[N];
                ScAggrEbIo = new float[N];
                DelaySpread = new float[N];
                ScramblingCode = new int[N];
                ScEc = new float[N];
                ScAggEc = new float[N];

                // The read order within a record sets the wire layout: relative time, Ec/Io,
                // aggregate Ec/Io, delay spread, then the code as Int16.
                for (int i = 0; i < N; i++)
                {
                    RelativeTime[i] = rdr.ReadSingle();
                    var ecio = rdr.ReadSingle();
                    ScEcIo[i] = ecio;
                    // Example: an Ec/Io of -10 gives an Eb/Io of -10 + 21.0721 = 11.0721.
                    ScEbIo[i] = ecio + EbToEc;
                    var aggreEcIo = rdr.ReadSingle();
                    ScAggrEcIo[i] = aggreEcIo;
                    ScAggrEbIo[i] = aggreEcIo + EbToEc;
                    DelaySpread[i] = rdr.ReadSingle();
                    // The Int16 is widened to int, so a value above 32767 on the wire reads back
                    // negative.
                    ScramblingCode[i] = rdr.ReadInt16();
                    // Example: ecio -12 with ListIo -80 gives ScEc -92; the same addition turns
                    // the aggregate value into ScAggEc.
                    ScEc[i] = ecio + ListIo;
                    ScAggEc[i] = aggreEcIo + ListIo;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Builds an empty frame: N is 0 and every array is null until other code assigns them.
        /// </summary>
        public ThreeGScramblingCodeListFrame(int DriverId, int MeasurementId)
            : base(DriverId, MeasurementId)
        {
        }
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_3G_SCRAMBLING_CODE_LIST; }
        }
    }// end of ThreeGScramblingCode

    /// <summary>
    /// Payload is one state byte followed by a float progress value, 5 bytes in all.
    /// </summary>
    public class IqStatusFrame : FrameBase
    {
        public float Progress;

        public enum IqState { STATE_NOT_STARTED, STATE_STARTED, STATE_TRANSFER, STATE_COMPLETE, STATE_FAIL };
        /// <summary>
        /// Defaults to STATE_NOT_STARTED, the first enum member, until the constructor sets it.
        /// </summary>
        public IqState State;

        public IqStatusFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            try
            {
                var state = rdr.ReadByte();
                // Codes 0 to 4 map in order to the enum members; any other byte matches no case
                // and leaves State at its default, and Progress is still read.
                switch (state)
                {
                    case 0:
                        State = IqState.STATE_NOT_STARTED;
                        break;
                    case 1:
                        State = IqState.STATE_STARTED;
                        break;
                    case 2:
                        State = IqState.STATE_TRANSFER;
                        break;
                    case 3:
                        State = IqState.STATE_COMPLETE;
                        break;
                    case 4:
                        State = IqState.STATE_FAIL;
                        break;
                }
                // Read after the state byte whatever its value, so the layout does not depend on
                // the state.
                Progress = rdr.ReadSingle();
            }
            catch (Exception)
            { }
        }

        public IqStatusFrame(int driverId, int MeasurementId)
            : base(driverId, MeasurementId)
        {
        }
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_IQ_STATUS; }
        }
    }

    // WCDMA Frames
    public class ThreeGPrimarySchScanFrame : FrameBase
    {
        /// <summary>
        /// Payload: float Io, float WcdmaEcToEb, Int16 N, then N floats of Ec/Io trace; both trace
        /// arrays have length N.
        /// </summary>
        public short N;
        public float Io;
        public float[] SchTraceEbIo;
        public float[] SchTraceEcIo;
        /// <summary>
        /// Offset taken from the payload here, unlike the fixed EbToEc constant in
        /// ThreeGScramblingCodeListFrame.
        /// </summary>
        public float WcdmaEcToEb;

        public ThreeGPrimarySchScanFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            try
            {
                Io = rdr.ReadSingle();

                // Must be read before the loop, since each Eb/Io point is derived from it.
                WcdmaEcToEb = rdr.ReadSingle();

                N = rdr.ReadInt16();
                SchTraceEcIo = new float[N];
                SchTraceEbIo = new float[N];
                for (int i = 0; i < N; i++)
                {
                    SchTraceEcIo[i] = rdr.ReadSingle();
                    // Example: a trace point of -15 with WcdmaEcToEb 21.072 gives -15 + 21.072 =
                    // 6.072.
                    SchTraceEbIo[i] = SchTraceEcIo[i] + WcdmaEcToEb;
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// The empty frame gets an offset of 21.072 while N stays 0 and both trace arrays stay
        /// null.
        /// </summary>
        public ThreeGPrimarySchScanFrame(int DriverId, int MeasurementId)
            : base(DriverId, MeasurementId)
        {
            // Default offset for frames not built from bytes; other code may overwrite it.
            WcdmaEcToEb = 21.072f;
        }
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_3G_PRIMARY_SCH_SCAN; }
        }
        /// <summary>
        /// Writes Io, the offset, N, then an Ec/Io and Eb/Io pair for each point. With N = 2 that
        /// is "Io,offset,2,ec0,eb0,ec1,eb1". With N = 0 the null arrays are never touched.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(Io.ToString());
            sb.Append(",");
            sb.Append(WcdmaEcToEb.ToString());
            sb.Append(",");
            sb.Append(N.ToString());
            for (int i = 0; i < N; i++)
            {
                sb.Append(",");
                sb.Append((SchTraceEcIo[i]));
                sb.Append(",");
                sb.Append((SchTraceEbIo[i]));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// Frame with no byte parsing; TestArray is null until other code sets it.
    /// </summary>
    public class TestMeasFrame : FrameBase
    {
        public float[] TestArray;  

        public TestMeasFrame(int DriverId, int MeasurementId)
            : base(DriverId, MeasurementId)
        {
        }

        public override FramesType FrameType
        {
            get { return FramesType.FRAME_TEST_MEAS; }
        }
    }
    // End WCDMA Frames

    /* CDMA 2000 Frames */

    public class Cdma2000CodeDomainPowerFrame : FrameBase
    {
        /// <summary>
        /// Payload: Int16 Valid, float Io, float Threshold, Int16 N, then N floats followed by four
        /// runs of N Int16 values, 12 + 12N bytes in all.
        /// </summary>
        public short Valid;
        public float Io;
        public float Threshold;
        public short N;
        public float[] CodeDomainPowerTrace;
        public int[] CodeDomainPowerChWidth;
        public int[] CodeDomainPowerChActive;
        public int[] CodeDomainPowerChType;
        public int[] CodeDomainPowerChLowest;

        public Cdma2000CodeDomainPowerFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            try
            {
                Valid = rdr.ReadInt16();
                Io = rdr.ReadSingle();
                Threshold = rdr.ReadSingle();
                N = rdr.ReadInt16();
                CodeDomainPowerTrace = new float[N];
                CodeDomainPowerChWidth = new int[N];
                CodeDomainPowerChActive = new int[N];
                CodeDomainPowerChType = new int[N];
                CodeDomainPowerChLowest = new int[N];
                // The data is stored array by array, not record by record: all N trace floats come
                // first, then each Int16 attribute in its own run, so changing the loop order
                // changes which bytes land in which array.
                for (int i = 0; i < N; i++)
                {
                    CodeDomainPowerTrace[i] = rdr.ReadSingle();
                }
                for (int i = 0; i < N; i++)
                {
                    // Each Int16 is widened into an int array; a value above 32767 on the wire
                    // reads back negative.
                    CodeDomainPowerChWidth[i] = rdr.ReadInt16();
                }
                for (int i = 0; i < N; i++)
                {
                    CodeDomainPowerChActive[i] = rdr.ReadInt16();
                }
                for (int i = 0; i < N; i++)
                {
                    CodeDomainPowerChType[i] = rdr.ReadInt16();
                }
                for (int i = 0; i < N; i++)
                {
                    CodeDomainPowerChLowest[i] = rdr.ReadInt16();
                }
            }
            catch (Exception)
            { }
        }

        public override FramesType FrameType
        {
            get { return FramesType.FRAME_CDMA2000_CODE_DOMAIN_POWER; }
        }
    }

    /* CDMA 2000 Frames */

    public class WcdmaPerchTopNFrame : FrameBase
    {
        /// <summary>
        /// Payload: float TopNIo, Int16 N, then N records of 20 bytes; the six arrays share index
        /// i.
        /// </summary>
        public float TopNIo;
        public short N;
        public int[] Perch2;
        public float[] P2Power;
        public int[] BtsCode;
        public float[] BtsPower;
        public float[] RelativeTime;
        public float[] Io;

        public WcdmaPerchTopNFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            try
            {
                TopNIo = rdr.ReadSingle();

                N = rdr.ReadInt16();
                Perch2 = new int[N];
                P2Power = new float[N];
                BtsCode = new int[N];
                BtsPower = new float[N];
                RelativeTime = new float[N];
                Io = new float[N];

                // Per record: Int16, float, Int16, float, float, float, in the order of the six
                // arrays as they are filled below.
                for (int i = 0; i < N; i++)
                {
                    Perch2[i] = rdr.ReadInt16();
                    P2Power[i] = rdr.ReadSingle();
                    BtsCode[i] = rdr.ReadInt16();
                    BtsPower[i] = rdr.ReadSingle();
                    RelativeTime[i] = rdr.ReadSingle();
                    Io[i] = rdr.ReadSingle();
                }
            }
            catch (Exception)
            { }
        }

        public override FramesType FrameType
        {
            get { return FramesType.FRAME_WCDMA_PERCH_TOP_N; }
        }
    }

    // Begin WCDMA frames
    public class WcdmaCarrierFrame : FrameBase
    {
        /// <summary>
        /// Payload is one byte of state followed by a float error, 5 bytes in all.
        /// </summary>
        public byte CarrierFrequencyState;
        public float CarrierError;

        public WcdmaCarrierFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            try
            {
                // The byte is stored raw with no mapping, so any value 0 to 255 passes through.
                CarrierFrequencyState = rdr.ReadByte();

                CarrierError = rdr.ReadSingle();
            }
            catch (Exception)
            { }
        }

        public override FramesType FrameType
        {
            get { return FramesType.FRAME_WCDMA_CARRIER; }
        }
    }
    // End WCDMA frames
    public class EePromWriteFrame : FrameBase
    {
        /// <summary>
        /// Not filled by this class; other code sets it.
        /// </summary>
        public uint status;

        public EePromWriteFrame(int DriverId, int MeasurementId)
            : base(DriverId, MeasurementId)
        {
        }

        /// <summary>
        /// Reports FRAME_EEPROM_READ, which has the same value as FRAME_EEPROM_WRITE, so
        /// comparisons against either name succeed.
        /// </summary>
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_EEPROM_READ; }
        }
    }

    /// <summary>
    /// Flat, fixed-size payload of 108 bytes: 23 floats, 4 Int16 values and a closing double.
    /// </summary>
    public class Cdma2000CodeDomainStatisticsFrame : FrameBase
    {
        public float Io;
        public short Valid;
        public short Pn;
        public float Delay;
        public float MultipathPower;
        public float PilotDominance;
        public float EstimatedRho;
        public float PagingMinusPilot;
        public float SyncMinusPilot;
        public float QuickPageMinusPilot;
        public float NoiseFloor;
        public short ActiveChannels;
        public float Threshold;
        public float PercentCapacity;
        public float CarrierFeedThrough;
        public float AvgTrafChanPower;
        public float AvgNumberOfTrafChan;
        public float PeakTrafChanPower;
        public short PeakNumberOfTrafChan;
        public float PercentTrafChanUtiliza;
        public float PeakPercentTrafChanUtiliza;
        public float AvgPercentTrafChanUtiliza;
        public float PeakPercentCapacity;
        public float AvgPercentCapacity;
        public float PeakSupplTrafChanDataRate;
        public float PilotPower;
        public float ChannelPower;
        public double CarrierFrequency;

        public Cdma2000CodeDomainStatisticsFrame(int DriverId, int MeasurementId, byte[] Data) : base(DriverId, MeasurementId, Data)
        {
            // The reads follow the wire layout, not the order the fields are declared in.
            // PilotPower and QuickPageMinusPilot are read later than their declarations suggest,
            // so reordering these lines would shift every later value.
            try
            {
                Io = rdr.ReadSingle();
                Valid = rdr.ReadInt16();
                Pn = rdr.ReadInt16();
                Delay = rdr.ReadSingle();
                MultipathPower = rdr.ReadSingle();
                PilotDominance = rdr.ReadSingle();
                EstimatedRho = rdr.ReadSingle();
                PagingMinusPilot = rdr.ReadSingle();
                SyncMinusPilot = rdr.ReadSingle();
                NoiseFloor = rdr.ReadSingle();
                ActiveChannels = rdr.ReadInt16();
                Threshold = rdr.ReadSingle();
                PercentCapacity = rdr.ReadSingle();
                CarrierFeedThrough = rdr.ReadSingle();
                AvgTrafChanPower = rdr.ReadSingle();
                AvgNumberOfTrafChan = rdr.ReadSingle();
                PeakTrafChanPower = rdr.ReadSingle();
                PeakNumberOfTrafChan = rdr.ReadInt16();
                // On the wire, PilotPower comes right after PeakNumberOfTrafChan and before
                // QuickPageMinusPilot.
                PilotPower = rdr.ReadSingle();
                QuickPageMinusPilot = rdr.ReadSingle();
                PercentTrafChanUtiliza = rdr.ReadSingle();
                PeakPercentTrafChanUtiliza = rdr.ReadSingle();
                AvgPercentTrafChanUtiliza = rdr.ReadSingle();
                PeakPercentCapacity = rdr.ReadSingle();
                AvgPercentCapacity = rdr.ReadSingle();
                PeakSupplTrafChanDataRate = rdr.ReadSingle();
                ChannelPower = rdr.ReadSingle();

                // The only 8-byte value, at offset 100; a payload shorter than 108 bytes leaves it
                // at 0.
                CarrierFrequency = rdr.ReadDouble();

            }
            catch (Exception)
            { }
        }
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_CDMA2000_CODE_DOMAIN_STATISTICS; }
        }
    }

    /// <summary>
    /// Payload: double Start, float Span, Int16 N, then N floats, so it takes 14 + 4N bytes.
    /// </summary>
    public class WiMAXAllChannelFrame : FrameBase
    {
        public double Start;
        public float Span;
        public short N;
        public float[] AllChannelArray ;

        public WiMAXAllChannelFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            try
            {
                Start = rdr.ReadDouble();
                Span = rdr.ReadSingle();
                // N sizes AllChannelArray; a negative count makes the allocation throw, which the
                // catch swallows, leaving the array null.
                N = rdr.ReadInt16();
                AllChannelArray = new float[N];
                for (int i = 0; i < N; i++)
                {
                    AllChannelArray[i] = rdr.ReadSingle();
                }
            }
            catch (Exception)
            { }
        }

        public override FramesType FrameType
        {
            get { return FramesType.FRAME_WIMAX_ALL_CHANNELS; }
        }

    }//End of AllChannelFrame

    /// <summary>
    /// Fixed layout with no count field: three blocks of 114 floats, then 3 threshold floats, 1380
    /// bytes in all.
    /// </summary>
    public class WiMAXCoChannelInterferenceFrame : FrameBase
    {
        public float[] PreambleRSSI; 
        public float[] PreambleDelay; 
        public float[] PreambleCINR; 
        public float[]  Threshold;

        public WiMAXCoChannelInterferenceFrame(int DriverId, int MeasurementId, byte[] Data)
            : base(DriverId, MeasurementId, Data)
        {
            try
            {
                // Allocated before any read, so a short payload leaves the arrays present, with
                // zeros where no data arrived.
                PreambleRSSI = new float[3 * 38];
                PreambleDelay = new float[3 * 38];
                PreambleCINR = new float[3 * 38];
                Threshold = new float[3];
                for (int i = 0; i < 3 * 38; i++)
                {
                    PreambleRSSI[i] = rdr.ReadSingle();
                }
                for (int i = 0; i < 3 * 38; i++)
                {
                    PreambleDelay[i] = rdr.ReadSingle();
                }
                for (int i = 0; i < 3 * 38; i++)
                {
                    PreambleCINR[i] = rdr.ReadSingle();
                }
                for (int i = 0; i < 3 ; i++)
                {
                    Threshold[i] = rdr.ReadSingle();
                }
            }
            catch (Exception)
            { }
        }

        public override FramesType FrameType
        {
            get { return FramesType.FRAME_WIMAX_CO_CHANNEL_INT; }
        }

    }//End of COINT

    /// <summary>
    /// One class serves several timestamp kinds; the caller passes the kind, and FrameType returns
    /// it.
    /// </summary>
    public class TimestampFrame : FrameBase
    {
        public float TimeStamp;
        private readonly FramesType _frameType;
        public TimestampFrame(int DriverId, int MeasurementId, byte[] Data, FramesType frameType)
            : base(DriverId, MeasurementId, Data)
        {
            // Set before the try block so the reported kind holds even if reading the float fails.
            _frameType = frameType;
            try
            {
                TimeStamp = rdr.ReadSingle();
            }
            catch (Exception)
            { }
        }
        
        /// <summary>
        /// Empty timestamp frame with TimeStamp at 0 and the given kind.
        /// </summary>
        public TimestampFrame(int driverId, int measurementId, FramesType frameType)
            : base(driverId, measurementId)
        {
            _frameType = frameType;
        }

        public override FramesType FrameType
        {
            get { return _frameType; }
        }

        public override string ToString()
        {
            // Uses the current culture's number format.
            return TimeStamp.ToString();
        }
    }

    /// <summary>
    /// Frame with no byte parsing; its fields, including Sibs, are filled by other code before
    /// ToString is used.
    /// </summary>
    public class LteMibSibFrame : FrameBase
    {
        /// <summary>
        /// One block of SIB bits. SibBits holds 32-bit words whose first word may be partial, as
        /// set by NumSibBits; ToString expects at least one word.
        /// </summary>
        public class SibBlock  
        {
            public int SubFrameNum;
            public int NumSibBits;
            public int NumSibBitWords;
            public int[] SibBits;
        }

        public int AntennaeNum;
        public int CellId;
        public int FrameNum;
        /// <summary>
        /// Printed as at least six uppercase hex digits.
        /// </summary>
        public int Mib;
        public SibBlock[] Sibs;
        /// <summary>
        /// Leaves Sibs null; ToString requires it to be assigned first.
        /// </summary>
        public LteMibSibFrame(int driverId, int measurementId)
            : base(driverId, measurementId)
        {
        }
        public override FramesType FrameType
        {
            get { return FramesType.FRAME_LTE_MIB_SIB; }
        }

        /// <summary>
        /// Writes antenna count, cell id and frame number, the MIB in hex, then for each SIB its
        /// subframe, bit count, hex bits and a literal "00000000" field. Sibs must be non-null and
        /// every SibBits must have an element 0.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(AntennaeNum.ToString()).Append(",");
            sb.Append(CellId.ToString()).Append(",");
            sb.Append(FrameNum.ToString()).Append(",");
            // "X6" pads to six digits but does not cut: a value of 0x1234567 prints all seven
            // digits.
            sb.Append(Mib.ToString("X6")).Append(",");
            // A null Sibs throws NullReferenceException here, since foreach does not skip a null
            // collection.
            foreach (SibBlock sib in Sibs)
            {
                sb.Append(sib.SubFrameNum.ToString()).Append(",");
                sb.Append(sib.NumSibBits.ToString()).Append(",");
                // When NumSibBits is a multiple of 32, pad is 0, and the first word is a full
                // word that prints as eight digits. Example: 40 bits gives pad 8, chars 2, so the
                // first word prints as two hex digits.
                int pad = sib.NumSibBits % 32;
                // calculate how many hex digits the first word needs
                int chars = pad == 0 ? 8 : (pad + 3) / 4;
                string format = "X" + chars;
                // Example: 33 bits gives pad 1 and chars 1, so only the last hex digit of a first
                // word of 1 shows as "1". A negative word prints as eight digits whatever the
                // format asks for.
                sb.Append(sib.SibBits[0].ToString(format));
                for (int i = 1; i < sib.SibBits.Length; i++)
                {
                    // Later words are always full, padded to eight digits so their bits line up.
                    sb.Append(sib.SibBits[i].ToString("X8"));
                }
                // Each SIB entry ends with a fixed zero field and a comma; the final comma is
                // removed after the loop. With no SIBs, the comma after the MIB is the one
                // removed.
                sb.Append(",").Append("00000000").Append(",");
            }
            // remove trailing comma
            sb.Length = sb.Length - 1;
            // Example with one SIB of 40 bits, words 0xAB and 0x12:
            // "2,5,9,001A2B,3,40,AB00000012,00000000".
            return sb.ToString();
        }
    }
}
