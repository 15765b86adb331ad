// Stand-in for the vendor's native ViCom layer, GPS technology (namespace VelreFen.ViCom.GPS): its
// types as the wrapper reaches them (see Core.cs for how they are built), its loader (every family)
// and interface objects, and the scanner's GNSS receiver: a position moving along a track, UTC and
// GPS time, the satellites of the configured constellations, velocity, statistics, antenna state,
// dead reckoning sensors, the NMEA/UBX messages of the configured format, answers to messages sent
// to it and aiding data on request. Own code, written from the wrapper's callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using VelreFen.ViCom.StandIn;

namespace VelreFen.ViCom.GPS
{
    public struct GPSMessageFormat { public enum Type { VICOM_GPS_FORMAT_UNKNOWN = 0, VICOM_GPS_FORMAT_NMEA = 1, VICOM_GPS_FORMAT_UBLOX = 2, VICOM_GPS_FORMAT_BOTH = 3 } }
    public struct ResetMode { public enum Type { NONE, HOTSTART, WARMSTART, COLDSTART } }
    public struct GnssMode { public enum Type { GPS, GPS_GLONASS_GALILEO, GPS_BEIDOU } }
    public struct DynamicPlatformModel { public enum Type { PORTABLE, STATIONARY, PEDESTRIAN, AUTOMOTIVE, NAVAL, AIRBORNE_1G, AIRBORNE_2G, AIRBORNE_4G } }
    public struct Gnss { public enum Type { GPS = 1, GLONASS = 2, GALILEO = 4, BEIDOU = 8, SBAS = 16, IMES = 32, QZSS = 64, UNKNOWN = 65 } }
    public struct PositionFix { public enum Type { NONE, FIX_2D, FIX_3D, TIME_ONLY, GPS_AND_DR, DR_ONLY, UNKNOWN } }
    public struct AntennaPowerState { public enum Type { OFF, ON, UNKNOWN } }
    public struct AntennaState { public enum Type { INIT, SHORT, OPEN, OK, UNKNOWN } }

    public struct SDeadReckoningSettings
    {
        public struct State { public enum Type { ENABLED, DISABLED } }
        public struct DirectionPinPolarity { public enum Type { HIGH_FORWARDS, HIGH_BACKWARDS } }
        public struct GyroRotation { public enum Type { CLOCKWISE_POS, ANTI_CLOCKWISE_POS } }
        public State.Type enState;
        public DirectionPinPolarity.Type enDirectionPinPolarity;
        public GyroRotation.Type enGyroRotation;
        public bool bClrTempComp;
        public bool bClrCalib;
    }

    public struct SGPSDeviceSettings
    {
        public GPSMessageFormat.Type enGPSMessageFormat;
        public ResetMode.Type enResetMode;
        public SDeadReckoningSettings deadReckoningSettings;
        public GnssMode.Type enGnssMode;
        public DynamicPlatformModel.Type enDynamicPlatformModel;
    }

    public struct SSettings
    {
        public uint dwReceiverIndex;
        public SResultBufferDepth ResultBufferDepth;
        public SGPSDeviceSettings GpsDeviceSettings;
    }

    public unsafe struct SGPSMessage
    {
        public uint dwPcTimeStampInMs;
        public GPSMessageFormat.Type enMessageFormat;
        public uint dwMessageLength;
        public byte* pbMessageText;
    }

    public struct DateTimeUtc
    {
        public ushort year;
        public ushort month;
        public ushort day;
        public ushort hour;
        public ushort minute;
        public double second;
        public long secondsSinceEpoch;
    }

    public struct SGeoPosition
    {
        public double dLatitude;
        public double dLongitude;
        public double dAltitude;
        public double dTime;
        public double dGnssTime;
        public double iLeapSeconds;
        public bool bTimeValid;
        public DateTimeUtc dateAndTimeInUtc;
    }

    public struct SSatInfo
    {
        public Gnss.Type enGnssType;
        public byte bSatID;
        public byte bSignalQuality;
    }

    public struct SVelocity
    {
        public double dGroundSpeedInMPerS;
        public double d2DHeadingInDegree;
        public double d3DSpeedInMPerS;
    }

    public struct SStatistics
    {
        public float fhDOP;
        public float fvDOP;
        public float fpDOP;
        public float f2DPositionAccuracyEstimate;
        public float f3DPositionAccuracyEstimate;
        public float f3DSpeedAccuracyEstimate;
        public PositionFix.Type enPositionFix;
        public byte bUsedSatellites;
    }

    public unsafe struct SReceiverInfo
    {
        public AntennaPowerState.Type enAntennaPowerState;
        public AntennaState.Type enAntennaState;
        public sbyte* pcReceiverInfoText;
    }

    public unsafe struct SDeadReckoningInfo
    {
        public struct State { public enum Type { NOT_USED, USED, INVALID_SENSOR_DATA, DISABLED, UNKNOWN } }

        public unsafe struct SSensorData
        {
            public struct SensorType { public enum Type { SINGLE_WHEEL_TICK, Z_AXIS_GYRO, TEMPERATURE, DIRECTION } }
            public struct CalibrationState { public enum Type { NO_CALIBRATION, IN_PROGRESS, COARSE_CALIBRATION, FINE_CALIBRATION, UNKNOWN } }
            public struct FaultState { public enum Type { BAD_MEASUREMENTS, BAD_TIME_TAGS, MEASUREMENTS_MISSING, NOISY_MEASUREMENTS, UNKNOWN } }
            public SensorType.Type enType;
            public bool bUsed;
            /// <summary>Each of the four is null when the sensor does not report it.</summary>
            public CalibrationState.Type* penSensorCalibrationState;
            public CalibrationState.Type* penTimeCalibrationState;
            public FaultState.Type* penFaultState;
            public double* pdSensorValue;
        }

        public State.Type enDeadReckoningState;
        public uint dwCountOfSensorData;
        public SSensorData* pListOfSensorData;
    }

    public unsafe struct SGnssAiding
    {
        public unsafe struct SAlmanac
        {
            public byte bSatId;
            public uint dwWeekNumber;
            public uint dwCountOfAlmanacElements;
            public uint* pAlmanac;
        }

        public unsafe struct SEphemeris
        {
            public byte bSatId;
            public uint dwHandover;
            public uint dwCountOfSubFrame1Elements;
            public uint* pSubFrame1;
            public uint dwCountOfSubFrame2Elements;
            public uint* pSubFrame2;
            public uint dwCountOfSubFrame3Elements;
            public uint* pSubFrame3;
        }

        public uint dwCountOfAlmanacPerSatellite;
        public SAlmanac* pListOfAlmanacPerSatellite;
        public uint dwCountOfEphemerisPerSatellite;
        public SEphemeris* pListOfEphemerisPerSatellite;
    }

    /// <summary>A result; each part is null when the receiver has nothing to report for it.</summary>
    public unsafe struct SMeasResult
    {
        public uint dwPcTimeStampInMs;
        public uint dwCountOfMessages;
        public SGPSMessage* pListOfMessages;
        public SGeoPosition* pPosition;
        public uint dwCountOfSatInfo;
        public SSatInfo* pListOfSatInfo;
        public SVelocity* pVelocity;
        public SStatistics* pStatistics;
        public SReceiverInfo* pReceiverInfo;
        public SDeadReckoningInfo* pDeadReckoningInfo;
        public SGnssAiding* pGnssAiding;
    }

    /// <summary>The GPS result listener.</summary>
    public struct CViComGpsInterfaceDataProcessor
    {
        /// <summary>(ushort dwScannerDataId)</summary>
        public nint m_CB_RegisterScannerId;
        public nint m_CB_RemoveScannerId;
        /// <summary>(SMeasResult* pData)</summary>
        public nint m_CB_OnScannerDataMeasured;
    }

    public unsafe struct CViComGpsInterface
    {
        internal nint m_hImpl;
        private GpsScanner Impl { get { return NativeObject.Get<GpsScanner>(m_hImpl); } }

        public CViComBasicInterface* GetBasicInterface(CViComError* pError) { return (CViComBasicInterface*)Impl.Basic(pError); }
        public void SetConfiguration(SGPSDeviceSettings* pSettings, CViComError* pError) { Impl.SetConfiguration(pSettings, pError); }
        public void GetSettings(SSettings* pSettings, CViComError* pError) { Impl.GetSettings(pSettings, pError); }
        /// <summary>The oldest result; valid until the next GetResult.</summary>
        public SMeasResult* GetResult(uint dwTimeOutInMs, CViComError* pError) { return (SMeasResult*)Impl.GetResult(dwTimeOutInMs, pError); }
        /// <summary>Sends a message to the GNSS receiver; its answer comes with a later result.</summary>
        public void SendMessage(SGPSMessage* pMessage, CViComError* pError) { Impl.SendMessage(pMessage, pError); }
        /// <summary>The aiding data come with the next result.</summary>
        public void RequestAidingData(CViComError* pError) { Impl.RequestAidingData(pError); }
        public void RegisterResultDataListener(CViComGpsInterfaceDataProcessor* pListener, CViComError* pError) { Impl.RegisterResultDataListener(pListener, pError); }
        public void UnregisterResultDataListener(CViComGpsInterfaceDataProcessor* pListener, CViComError* pError) { Impl.UnregisterResultDataListener(pListener, pError); }
    }

    /// <summary>The GPS loader, for every family.</summary>
    public unsafe struct ICViComTsmxLoaderGps
    {
        internal nint m_hImpl;

        public static ICViComTsmxLoaderGps* CreateTsmxPps2() { return Create(Family.TsmxPps2); }
        public static ICViComTsmxLoaderGps* CreateTsmw() { return Create(Family.Tsmw); }
        public static ICViComTsmxLoaderGps* CreateTsme() { return Create(Family.Tsme); }

        private static ICViComTsmxLoaderGps* Create(Family family)
        {
            return (ICViComTsmxLoaderGps*)Session.Create(family, s => new GpsScanner(s), t => (nint)NativeObject.Create(t));
        }

        public CViComGpsInterface* GetInterface(CViComError* pError) { return (CViComGpsInterface*)NativeObject.Get<Session>(m_hImpl).GetInterface(pError); }
    }

    /// <summary>The scanner's GNSS receiver.</summary>
    internal sealed unsafe class GpsScanner : TechnologyScanner
    {
        private const uint INVALID_MESSAGE_FORMAT = 19003, NMEA_FORMAT_NOT_ENABLED = 19004, UBLOX_FORMAT_NOT_ENABLED = 19005, INVALID_MESSAGE_SIZE = 19007,
            INVALID_SAT_NAV_SYSTEM = 19009, INVALID_RESET_MODE = 19014, DR_NOT_SUPPORTED = 19015, INVALID_DIRECTION_PIN_POLARITY = 19016,
            INVALID_GYRO_ROTATION = 19017, INVALID_DYNAMIC_PLATFORM_MODE = 19020;
        /// <summary>Where the track starts, and its speed and heading.</summary>
        public static double StartLatitude = 48.1374, StartLongitude = 11.5755, Altitude = 520, SpeedInMPerS = 10, HeadingInDegree = 90;

        private SGPSDeviceSettings m_settings;
        private readonly List<byte[]> m_answers = new List<byte[]>();
        private bool m_aidingRequested;
        private int m_noFixLeft;
        private Stopwatch m_since = Stopwatch.StartNew();

        public GpsScanner(Session session) : base(session)
        {
            m_settings.enGPSMessageFormat = GPSMessageFormat.Type.VICOM_GPS_FORMAT_UBLOX;
            m_settings.deadReckoningSettings.enState = SDeadReckoningSettings.State.Type.DISABLED;
            m_settings.deadReckoningSettings.enDirectionPinPolarity = SDeadReckoningSettings.DirectionPinPolarity.Type.HIGH_BACKWARDS;
            m_settings.deadReckoningSettings.enGyroRotation = SDeadReckoningSettings.GyroRotation.Type.ANTI_CLOCKWISE_POS;
        }

        public override Technology.Type Technology { get { return ViCom.Technology.Type.GPS; } }
        public override uint InterfaceNotFoundCode { get { return StandInCodes.INTERFACE_NOT_FOUND; } }

        public void* Basic(CViComError* pError) { return Session.GetBasicInterface(pError); }

        public void SetConfiguration(SGPSDeviceSettings* p, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (p->enGPSMessageFormat < GPSMessageFormat.Type.VICOM_GPS_FORMAT_NMEA || p->enGPSMessageFormat > GPSMessageFormat.Type.VICOM_GPS_FORMAT_BOTH)
                    StandInCodes.Fail(pError, INVALID_MESSAGE_FORMAT, "unknown message format " + p->enGPSMessageFormat);
                else if (p->enResetMode < ResetMode.Type.NONE || p->enResetMode > ResetMode.Type.COLDSTART)
                    StandInCodes.Fail(pError, INVALID_RESET_MODE, "unknown reset mode " + p->enResetMode);
                else if (p->enGnssMode < GnssMode.Type.GPS || p->enGnssMode > GnssMode.Type.GPS_BEIDOU)
                    StandInCodes.Fail(pError, INVALID_SAT_NAV_SYSTEM, "unknown GNSS mode " + p->enGnssMode);
                else if (p->enDynamicPlatformModel < DynamicPlatformModel.Type.PORTABLE || p->enDynamicPlatformModel > DynamicPlatformModel.Type.AIRBORNE_4G)
                    StandInCodes.Fail(pError, INVALID_DYNAMIC_PLATFORM_MODE, "unknown dynamic platform model " + p->enDynamicPlatformModel);
                else if (p->deadReckoningSettings.enState == SDeadReckoningSettings.State.Type.ENABLED && Session.Family == Family.TsmxPps2)
                    StandInCodes.Fail(pError, DR_NOT_SUPPORTED, "no dead reckoning on " + Session.SelectedReceiver->eReceiver);
                else if (p->deadReckoningSettings.enDirectionPinPolarity < SDeadReckoningSettings.DirectionPinPolarity.Type.HIGH_FORWARDS || p->deadReckoningSettings.enDirectionPinPolarity > SDeadReckoningSettings.DirectionPinPolarity.Type.HIGH_BACKWARDS)
                    StandInCodes.Fail(pError, INVALID_DIRECTION_PIN_POLARITY, "unknown direction pin polarity " + p->deadReckoningSettings.enDirectionPinPolarity);
                else if (p->deadReckoningSettings.enGyroRotation < SDeadReckoningSettings.GyroRotation.Type.CLOCKWISE_POS || p->deadReckoningSettings.enGyroRotation > SDeadReckoningSettings.GyroRotation.Type.ANTI_CLOCKWISE_POS)
                    StandInCodes.Fail(pError, INVALID_GYRO_ROTATION, "unknown gyro rotation " + p->deadReckoningSettings.enGyroRotation);
                else
                {
                    m_settings = *p;
                    // a reset loses the fix for a while: the colder, the longer
                    m_noFixLeft = (int)p->enResetMode;
                }
            }
        }

        public void GetSettings(SSettings* pSettings, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                pSettings->dwReceiverIndex = 0;
                pSettings->ResultBufferDepth.dwValue = Session.ResultBufferDepth;
                pSettings->GpsDeviceSettings = m_settings;
            }
        }

        private bool Nmea { get { return m_settings.enGPSMessageFormat == GPSMessageFormat.Type.VICOM_GPS_FORMAT_NMEA || m_settings.enGPSMessageFormat == GPSMessageFormat.Type.VICOM_GPS_FORMAT_BOTH; } }
        private bool Ublox { get { return m_settings.enGPSMessageFormat == GPSMessageFormat.Type.VICOM_GPS_FORMAT_UBLOX || m_settings.enGPSMessageFormat == GPSMessageFormat.Type.VICOM_GPS_FORMAT_BOTH; } }

        /// <summary>
        /// A UBX message is acknowledged (ACK-ACK, or ACK-NAK on a bad checksum); an NMEA query
        /// ($--GPQ,sss) is answered with that sentence.
        /// </summary>
        public void SendMessage(SGPSMessage* p, CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (!Session.Check(pError))
                    return;
                if (p->dwMessageLength == 0 || p->pbMessageText == null)
                {
                    StandInCodes.Fail(pError, INVALID_MESSAGE_SIZE, "empty message");
                    return;
                }
                byte[] m = new byte[p->dwMessageLength];
                for (int i = 0; i < m.Length; i++)
                    m[i] = p->pbMessageText[i];
                if (p->enMessageFormat == GPSMessageFormat.Type.VICOM_GPS_FORMAT_UBLOX)
                {
                    if (!Ublox) { StandInCodes.Fail(pError, UBLOX_FORMAT_NOT_ENABLED, "UBX format not enabled"); return; }
                    if (m.Length < 8 || m[0] != 0xB5 || m[1] != 0x62 || m[4] + (m[5] << 8) != m.Length - 8)
                    {
                        StandInCodes.Fail(pError, INVALID_MESSAGE_SIZE, "UBX message of " + m.Length + " bytes does not match its length field");
                        return;
                    }
                    byte[] sum = Checksum(m, 2, m.Length - 4);
                    bool ok = sum[0] == m[m.Length - 2] && sum[1] == m[m.Length - 1];
                    m_answers.Add(Ubx(0x05, (byte)(ok ? 0x01 : 0x00), new byte[] { m[2], m[3] }));
                }
                else if (p->enMessageFormat == GPSMessageFormat.Type.VICOM_GPS_FORMAT_NMEA)
                {
                    if (!Nmea) { StandInCodes.Fail(pError, NMEA_FORMAT_NOT_ENABLED, "NMEA format not enabled"); return; }
                    string text = Encoding.ASCII.GetString(m).Trim();
                    int q = text.IndexOf("GPQ,", StringComparison.Ordinal);
                    if (!text.StartsWith("$") || q < 0 || text.Length < q + 7)
                    {
                        StandInCodes.Fail(pError, INVALID_MESSAGE_FORMAT, "not an NMEA query: " + text);
                        return;
                    }
                    string sentence = text.Substring(q + 4, 3);
                    m_answers.Add(Encoding.ASCII.GetBytes(sentence == "RMC" ? Rmc(Fix()) : Gga(Fix(), 8)));
                }
                else
                    StandInCodes.Fail(pError, INVALID_MESSAGE_FORMAT, "unknown message format " + p->enMessageFormat);
            }
        }

        public void RequestAidingData(CViComError* pError)
        {
            lock (Session.Sync)
            {
                if (Session.Check(pError))
                    m_aidingRequested = true;
            }
        }

        public override bool Prepare(List<KeyValuePair<SMessage.MessageType.Type, string>> messages, CViComError* pError)
        {
            if (!Session.SelectedReceiver->bHasGpsAntenna)
                messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.WARNING, "no GPS antenna: no fix will come"));
            messages.Add(new KeyValuePair<SMessage.MessageType.Type, string>(SMessage.MessageType.Type.INFO, "GNSS " + m_settings.enGnssMode + ", " + m_settings.enGPSMessageFormat));
            return true;
        }

        public override int CycleTimeMs { get { return 200; } }

        private struct Position { public double Lat, Lon; public DateTime Utc; }

        /// <summary>The position on the track now.</summary>
        private Position Fix()
        {
            double t = m_since.Elapsed.TotalSeconds, d = SpeedInMPerS * t, h = HeadingInDegree * Math.PI / 180;
            Position p;
            p.Lat = StartLatitude + d * Math.Cos(h) / 111320.0;
            p.Lon = StartLongitude + d * Math.Sin(h) / (111320.0 * Math.Cos(StartLatitude * Math.PI / 180));
            p.Utc = DateTime.UtcNow;
            return p;
        }

        private struct Sat { public Gnss.Type Type; public byte Id; public byte Quality; }

        private List<Sat> Satellites()
        {
            List<Sat> sats = new List<Sat>();
            for (byte i = 0; i < 8; i++)
                sats.Add(new Sat { Type = Gnss.Type.GPS, Id = (byte)(3 + 4 * i), Quality = (byte)(30 + (i * 7) % 20) });
            if (m_settings.enGnssMode == GnssMode.Type.GPS_GLONASS_GALILEO)
                for (byte i = 0; i < 4; i++)
                {
                    sats.Add(new Sat { Type = Gnss.Type.GLONASS, Id = (byte)(65 + 2 * i), Quality = (byte)(28 + i * 3) });
                    sats.Add(new Sat { Type = Gnss.Type.GALILEO, Id = (byte)(5 + 6 * i), Quality = (byte)(32 + i * 2) });
                }
            if (m_settings.enGnssMode == GnssMode.Type.GPS_BEIDOU)
                for (byte i = 0; i < 5; i++)
                    sats.Add(new Sat { Type = Gnss.Type.BEIDOU, Id = (byte)(1 + 5 * i), Quality = (byte)(27 + i * 3) });
            return sats;
        }

        private static string Nmea0183(string body)
        {
            byte sum = 0;
            foreach (char c in body)
                sum ^= (byte)c;
            return "$" + body + "*" + sum.ToString("X2") + "\r\n";
        }

        private static string Angle(double v, bool lat)
        {
            double a = Math.Abs(v);
            int deg = (int)a;
            return deg.ToString(lat ? "00" : "000") + ((a - deg) * 60).ToString("00.00000", CultureInfo.InvariantCulture) + "," + (lat ? (v >= 0 ? "N" : "S") : (v >= 0 ? "E" : "W"));
        }

        private static string Gga(Position p, int used)
        {
            return Nmea0183("GPGGA," + p.Utc.ToString("HHmmss.ff", CultureInfo.InvariantCulture) + "," + Angle(p.Lat, true) + "," + Angle(p.Lon, false) + ",1," + used.ToString("00") + ",0.9,"
                + Altitude.ToString("0.0", CultureInfo.InvariantCulture) + ",M,47.0,M,,");
        }

        private static string Rmc(Position p)
        {
            return Nmea0183("GPRMC," + p.Utc.ToString("HHmmss.ff", CultureInfo.InvariantCulture) + ",A," + Angle(p.Lat, true) + "," + Angle(p.Lon, false) + ","
                + (SpeedInMPerS * 1.943844).ToString("0.0", CultureInfo.InvariantCulture) + "," + HeadingInDegree.ToString("0.0", CultureInfo.InvariantCulture) + "," + p.Utc.ToString("ddMMyy", CultureInfo.InvariantCulture) + ",,,A");
        }

        private static byte[] Checksum(byte[] m, int from, int count)
        {
            byte a = 0, b = 0;
            for (int i = from; i < from + count; i++)
            {
                a += m[i];
                b += a;
            }
            return new[] { a, b };
        }

        private static byte[] Ubx(byte cls, byte id, byte[] payload)
        {
            byte[] m = new byte[8 + payload.Length];
            m[0] = 0xB5; m[1] = 0x62; m[2] = cls; m[3] = id;
            m[4] = (byte)payload.Length; m[5] = (byte)(payload.Length >> 8);
            payload.CopyTo(m, 6);
            byte[] sum = Checksum(m, 2, 4 + payload.Length);
            m[m.Length - 2] = sum[0]; m[m.Length - 1] = sum[1];
            return m;
        }

        /// <summary>UBX NAV-POSLLH: time of week, longitude and latitude in 1e-7 degree, heights and accuracies in mm.</summary>
        private static byte[] PosLlh(Position p, uint towMs)
        {
            byte[] payload = new byte[28];
            BitConverter.GetBytes(towMs).CopyTo(payload, 0);
            BitConverter.GetBytes((int)Math.Round(p.Lon * 1e7)).CopyTo(payload, 4);
            BitConverter.GetBytes((int)Math.Round(p.Lat * 1e7)).CopyTo(payload, 8);
            BitConverter.GetBytes((int)(Altitude * 1000 + 47000)).CopyTo(payload, 12);
            BitConverter.GetBytes((int)(Altitude * 1000)).CopyTo(payload, 16);
            BitConverter.GetBytes(2500u).CopyTo(payload, 20);
            BitConverter.GetBytes(4000u).CopyTo(payload, 24);
            return Ubx(0x01, 0x02, payload);
        }

        /// <summary>A bump allocator over one block, so a result is freed at once.</summary>
        private sealed class Block
        {
            public int Size;
            public int Add(int size) { int at = Size; Size += (size + 7) & ~7; return at; }
        }

        public override void* Measure(ulong u64DeviceTimeIn40ns, uint dwPcTimeStampInMs)
        {
            bool antenna = Session.SelectedReceiver->bHasGpsAntenna;
            bool fix = antenna && m_noFixLeft <= 0;
            if (m_noFixLeft > 0) m_noFixLeft--;
            Position p = Fix();
            List<Sat> sats = antenna ? Satellites() : new List<Sat>();
            bool dr = m_settings.deadReckoningSettings.enState == SDeadReckoningSettings.State.Type.ENABLED;
            double gpsSeconds = (p.Utc - new DateTime(1980, 1, 6)).TotalSeconds + 18;
            uint towMs = (uint)(gpsSeconds % (7 * 86400) * 1000);

            List<byte[]> messages = new List<byte[]>(m_answers);
            m_answers.Clear();
            if (fix && Nmea) messages.Add(Encoding.ASCII.GetBytes(Gga(p, sats.Count)));
            if (fix && Ublox) messages.Add(PosLlh(p, towMs));
            string info = "u-blox stand-in, " + m_settings.enGnssMode + ", " + m_settings.enDynamicPlatformModel;
            byte[] infoBytes = Encoding.ASCII.GetBytes(info + "\0");
            bool aiding = m_aidingRequested && fix;
            if (aiding) m_aidingRequested = false;

            // one block: the result, then each part it points to
            Block b = new Block();
            int oResult = b.Add(sizeof(SMeasResult));
            int oMessages = b.Add(messages.Count * sizeof(SGPSMessage));
            int[] oTexts = new int[messages.Count];
            for (int i = 0; i < messages.Count; i++) oTexts[i] = b.Add(messages[i].Length);
            int oPosition = b.Add(sizeof(SGeoPosition)), oSats = b.Add(sats.Count * sizeof(SSatInfo)), oVelocity = b.Add(sizeof(SVelocity));
            int oStatistics = b.Add(sizeof(SStatistics)), oInfo = b.Add(sizeof(SReceiverInfo)), oInfoText = b.Add(infoBytes.Length);
            int oDr = b.Add(sizeof(SDeadReckoningInfo)), oSensors = b.Add(2 * sizeof(SDeadReckoningInfo.SSensorData)), oSensorValues = b.Add(2 * (2 * sizeof(int) + sizeof(double)));
            int gps = aiding ? 8 : 0;
            int oAiding = b.Add(sizeof(SGnssAiding)), oAlmanac = b.Add(gps * sizeof(SGnssAiding.SAlmanac)), oEphemeris = b.Add(gps * sizeof(SGnssAiding.SEphemeris));
            int oWords = b.Add(gps * (8 + 3 * 10) * sizeof(uint));
            byte* block = (byte*)NativeObject.Alloc(b.Size);

            SMeasResult* r = (SMeasResult*)(block + oResult);
            r->dwPcTimeStampInMs = dwPcTimeStampInMs;
            r->dwCountOfMessages = (uint)messages.Count;
            r->pListOfMessages = (SGPSMessage*)(block + oMessages);
            for (int i = 0; i < messages.Count; i++)
            {
                SGPSMessage* m = &r->pListOfMessages[i];
                m->dwPcTimeStampInMs = dwPcTimeStampInMs;
                m->enMessageFormat = messages[i][0] == 0xB5 ? GPSMessageFormat.Type.VICOM_GPS_FORMAT_UBLOX : GPSMessageFormat.Type.VICOM_GPS_FORMAT_NMEA;
                m->dwMessageLength = (uint)messages[i].Length;
                m->pbMessageText = block + oTexts[i];
                for (int k = 0; k < messages[i].Length; k++)
                    m->pbMessageText[k] = messages[i][k];
            }
            r->pPosition = (SGeoPosition*)(block + oPosition);
            r->pPosition->bTimeValid = antenna;
            r->pPosition->dLatitude = fix ? p.Lat : -99999;
            r->pPosition->dLongitude = fix ? p.Lon : -99999;
            r->pPosition->dAltitude = fix ? Altitude : -99999;
            r->pPosition->dTime = p.Utc.TimeOfDay.TotalSeconds;
            r->pPosition->dGnssTime = towMs / 1000.0;
            r->pPosition->iLeapSeconds = 18;
            r->pPosition->dateAndTimeInUtc.year = (ushort)p.Utc.Year;
            r->pPosition->dateAndTimeInUtc.month = (ushort)p.Utc.Month;
            r->pPosition->dateAndTimeInUtc.day = (ushort)p.Utc.Day;
            r->pPosition->dateAndTimeInUtc.hour = (ushort)p.Utc.Hour;
            r->pPosition->dateAndTimeInUtc.minute = (ushort)p.Utc.Minute;
            r->pPosition->dateAndTimeInUtc.second = p.Utc.Second + p.Utc.Millisecond / 1000.0;
            r->pPosition->dateAndTimeInUtc.secondsSinceEpoch = (long)(p.Utc - new DateTime(1970, 1, 1)).TotalSeconds;
            r->dwCountOfSatInfo = (uint)sats.Count;
            r->pListOfSatInfo = (SSatInfo*)(block + oSats);
            for (int i = 0; i < sats.Count; i++)
            {
                r->pListOfSatInfo[i].enGnssType = sats[i].Type;
                r->pListOfSatInfo[i].bSatID = sats[i].Id;
                r->pListOfSatInfo[i].bSignalQuality = sats[i].Quality;
            }
            if (fix)
            {
                r->pVelocity = (SVelocity*)(block + oVelocity);
                r->pVelocity->dGroundSpeedInMPerS = SpeedInMPerS;
                r->pVelocity->d2DHeadingInDegree = HeadingInDegree;
                r->pVelocity->d3DSpeedInMPerS = SpeedInMPerS;
            }
            r->pStatistics = (SStatistics*)(block + oStatistics);
            r->pStatistics->bUsedSatellites = (byte)(fix ? sats.Count : 0);
            r->pStatistics->enPositionFix = !antenna ? PositionFix.Type.NONE : !fix ? PositionFix.Type.TIME_ONLY : dr ? PositionFix.Type.GPS_AND_DR : PositionFix.Type.FIX_3D;
            r->pStatistics->fhDOP = fix ? (float)(6.0 / Math.Sqrt(sats.Count)) : 99.99f;
            r->pStatistics->fvDOP = r->pStatistics->fhDOP * 1.4f;
            r->pStatistics->fpDOP = (float)Math.Sqrt(r->pStatistics->fhDOP * r->pStatistics->fhDOP + r->pStatistics->fvDOP * r->pStatistics->fvDOP);
            r->pStatistics->f2DPositionAccuracyEstimate = r->pStatistics->fhDOP * 3;
            r->pStatistics->f3DPositionAccuracyEstimate = r->pStatistics->fpDOP * 3;
            r->pStatistics->f3DSpeedAccuracyEstimate = fix ? 0.3f : 99.99f;
            r->pReceiverInfo = (SReceiverInfo*)(block + oInfo);
            r->pReceiverInfo->enAntennaPowerState = antenna ? AntennaPowerState.Type.ON : AntennaPowerState.Type.OFF;
            r->pReceiverInfo->enAntennaState = antenna ? AntennaState.Type.OK : AntennaState.Type.OPEN;
            r->pReceiverInfo->pcReceiverInfoText = (sbyte*)(block + oInfoText);
            for (int k = 0; k < infoBytes.Length; k++)
                r->pReceiverInfo->pcReceiverInfoText[k] = (sbyte)infoBytes[k];
            r->pDeadReckoningInfo = (SDeadReckoningInfo*)(block + oDr);
            r->pDeadReckoningInfo->enDeadReckoningState = dr ? SDeadReckoningInfo.State.Type.USED : SDeadReckoningInfo.State.Type.DISABLED;
            if (dr)
            {
                // a wheel tick sensor and a gyro; the gyro reports no fault state
                SDeadReckoningInfo.SSensorData* s = (SDeadReckoningInfo.SSensorData*)(block + oSensors);
                int* states = (int*)(block + oSensorValues);
                double* values = (double*)(states + 4);
                r->pDeadReckoningInfo->dwCountOfSensorData = 2;
                r->pDeadReckoningInfo->pListOfSensorData = s;
                double ticks = m_since.Elapsed.TotalSeconds * SpeedInMPerS * 50;
                for (int k = 0; k < 2; k++)
                {
                    s[k].enType = k == 0 ? SDeadReckoningInfo.SSensorData.SensorType.Type.SINGLE_WHEEL_TICK : SDeadReckoningInfo.SSensorData.SensorType.Type.Z_AXIS_GYRO;
                    s[k].bUsed = true;
                    states[2 * k] = (int)(m_settings.deadReckoningSettings.bClrCalib ? SDeadReckoningInfo.SSensorData.CalibrationState.Type.NO_CALIBRATION : SDeadReckoningInfo.SSensorData.CalibrationState.Type.FINE_CALIBRATION);
                    states[2 * k + 1] = (int)SDeadReckoningInfo.SSensorData.CalibrationState.Type.FINE_CALIBRATION;
                    s[k].penSensorCalibrationState = (SDeadReckoningInfo.SSensorData.CalibrationState.Type*)&states[2 * k];
                    s[k].penTimeCalibrationState = (SDeadReckoningInfo.SSensorData.CalibrationState.Type*)&states[2 * k + 1];
                    values[k] = k == 0 ? Math.Floor(ticks) : 0.0;
                    s[k].pdSensorValue = &values[k];
                }
            }
            SGnssAiding* a = (SGnssAiding*)(block + oAiding);
            r->pGnssAiding = a;
            if (aiding)
            {
                // almanac and ephemeris words per GPS satellite, from its id, the week and the time
                uint week = (uint)(gpsSeconds / (7 * 86400));
                uint* words = (uint*)(block + oWords);
                a->dwCountOfAlmanacPerSatellite = (uint)gps;
                a->pListOfAlmanacPerSatellite = (SGnssAiding.SAlmanac*)(block + oAlmanac);
                a->dwCountOfEphemerisPerSatellite = (uint)gps;
                a->pListOfEphemerisPerSatellite = (SGnssAiding.SEphemeris*)(block + oEphemeris);
                for (int i = 0; i < gps; i++)
                {
                    uint* w = words + i * 38;
                    for (int k = 0; k < 38; k++)
                        w[k] = (uint)(sats[i].Id * 0x01000193u ^ (uint)k * 0x9E3779B9u ^ week) & 0x3FFFFFFF;
                    SGnssAiding.SAlmanac* al = &a->pListOfAlmanacPerSatellite[i];
                    al->bSatId = sats[i].Id;
                    al->dwWeekNumber = week;
                    al->dwCountOfAlmanacElements = 8;
                    al->pAlmanac = w;
                    SGnssAiding.SEphemeris* e = &a->pListOfEphemerisPerSatellite[i];
                    e->bSatId = sats[i].Id;
                    e->dwHandover = (uint)(towMs / 6000) << 7;
                    e->dwCountOfSubFrame1Elements = 10; e->pSubFrame1 = w + 8;
                    e->dwCountOfSubFrame2Elements = 10; e->pSubFrame2 = w + 18;
                    e->dwCountOfSubFrame3Elements = 10; e->pSubFrame3 = w + 28;
                }
            }
            return r;
        }

        public override void FreeResult(void* pResult)
        {
            NativeObject.Free(pResult);
        }

        /// <summary>The messages of the result, one after the other.</summary>
        public override byte[] RawBytes(void* pResult)
        {
            SMeasResult* r = (SMeasResult*)pResult;
            List<byte> b = new List<byte>();
            for (int i = 0; i < r->dwCountOfMessages; i++)
                for (int k = 0; k < r->pListOfMessages[i].dwMessageLength; k++)
                    b.Add(r->pListOfMessages[i].pbMessageText[k]);
            return b.ToArray();
        }
    }
}
