/*
 * Turns UBX binary frames, packed four bytes to a 32-bit word, into GPS position and satellite
 * frames, and builds UBX command and aiding messages for the receiver. decodeData runs a
 * byte-level state machine whose state survives between calls. It checks each frame's two running
 * checksums and passes good frames to processPacket, whose handlers cache the parsed fields.
 * Handlers flag bits per epoch, keyed on the first payload word, and a GpsFrame is queued once
 * four kinds of message share one epoch. Nested Packet types move aiding data between
 * comma-separated text, payload bytes and outgoing commands, finished by calcCheckSum and
 * littleEndianIt.
 */
namespace ELVINIX.FireFly
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Frames;
    using BitConverter = ELVINIX.Common.BitConverter;

    /// <summary>
    ///     GPS Parser Module for the Ublox GPS
    /// </summary>
    internal class GpsUBlox : IGpsDevice
    {
        /// <summary>
        /// Only used to name ACK-class messages in the debug log; processPacket has no handler that
        /// acts on them.
        /// </summary>
        internal enum AckMessageIds : byte
        {
            ACK = 0x01,
            NAK = 0x00
        }

        /// <summary>
        /// INI, HUI, ALM and EPH have Packet types and handlers in processPacket; the other names
        /// only appear in log text. DATA's value equals the id byte that PacketPollAidingData
        /// writes as a literal.
        /// </summary>
        internal enum AidMessageIds : byte
        {
            ALM = 0x30,
            ALPSRV = 0x32,
            ALP = 0x50,
            DATA = 0x10,
            EPH = 0x31,
            HUI = 0x02,
            INI = 0x01,
            REQ = 0x00
        }

        /// <summary>
        /// Used only to name CFG messages in the log. NMEA and TP share 0x07, so Enum.GetName may
        /// return either name for that value.
        /// </summary>
        internal enum CfgMessageIds : byte
        {
            ANT = 0x13,
            CFG = 0x09,
            DAT = 0x06,
            FXN = 0x0E,
            INF = 0x02,
            MSG = 0x01,
            NAV5 = 0x24,
            NAVX5 = 0x23,
            NMEA = 0x07,
            PM = 0x32,
            PRT = 0x00,
            RATE = 0x08,
            RINV = 0x34,
            RST = 0x04,
            RXM = 0x11,
            SBAS = 0x16,
            TMODE = 0x1D,
            TP = 0x07,
            USB = 0x1B
        }

        /// <summary>
        /// The two fixed bytes that open every frame; decodeData hunts for SYNC1 and then requires
        /// SYNC2 as the very next byte.
        /// </summary>
        private enum CharConst : byte
        {
            SYNC1 = 0xB5,
            SYNC2 = 0x62
        }

        /// <summary>
        /// The first byte after the sync pair; processPacket switches on it, and a value not listed
        /// here falls to the default branch, which only logs "N/A".
        /// </summary>
        internal enum ClassIds : byte
        {
            NAV = 0x01,
            RXM = 0x02,
            INF = 0x04,
            ACK = 0x05,
            CFG = 0x06,
            MON = 0x0A,
            AID = 0x0B,
            TIM = 0x0D
        }

        internal enum InfMessageIds : byte
        {
            DEBUG = 0x04,
            ERROR = 0x00,
            NOTICE = 0x02,
            TEST = 0x03,
            WARNING = 0x01
        }

        internal enum MonMessageIds : byte
        {
            HW = 0x09,
            IO = 0x02,
            MSGPP = 0x06,
            RXBUF = 0x07,
            RXR = 0x21,
            TXBUF = 0x08,
            VER = 0x04
        }

        /// <summary>
        /// POSLLH, STATUS, DOP, SOL, VELNED, SVINFO and TIMEGPS have handlers; frames with the
        /// other ids pass the checksum but are only logged.
        /// </summary>
        internal enum NavMessageIds : byte
        {
            CLOCK = 0x22,
            DOP = 0x04,
            POSECEF = 0x01,
            POSLLH = 0x02,
            SBAS = 0x32,
            SOL = 0x06,
            STATUS = 0x03,
            SVINFO = 0x30,
            TIMEGPS = 0x20,
            TIMEUTC = 0x21,
            VELECEF = 0x11,
            VELNED = 0x12
        }

        internal enum RxmMessageIds : byte
        {
            ALM = 0x30,
            EPH = 0x31,
            PMREQ = 0x41,
            POSREQ = 0x40,
            RAW = 0x10,
            ASFRB = 0x11,
            SVSI = 0x20
        }

        /// <summary>
        /// One state per frame field, in the order the fields arrive. _state keeps the current
        /// value between decodeData calls, so a frame split across two input buffers resumes
        /// exactly where the first buffer ended.
        /// </summary>
        enum States
        {
            SYNC1 = 0,
            SYNC2,
            CLASS,
            ID,
            LENGTH1,
            LENGTH2,
            BODY,
            CK_A,
            CK_B
        }

        internal enum TimMessageIds : byte
        {
            SVIN = 0x04,
            TM2 = 0x03,
            TP = 0x01
        }

        private static readonly Logger logger = Logger.GetLogger(typeof (GpsUBlox));
        /// <summary>
        /// _bytePtr, _wordPtr, _byteCount and _eof form the read cursor for a single decodeData
        /// call and are reset at its start; _bytePtr selects the byte inside the current word, 0
        /// being the least significant.
        /// </summary>
        private int _bytePtr;
        private int _wordPtr;
        private int _byteCount;
        private bool _eof;

        /// <summary>
        /// One list instance serves every decodeData call: it is cleared at the start of each call
        /// and then returned, so a caller must use or copy its contents before decoding the next
        /// buffer.
        /// </summary>
        private readonly List<FrameBase> _returnFrames = new List<FrameBase>(5);

        /// <summary>
        /// Set once for each frame whose checksums match, just before that frame's payload is
        /// processed.
        /// </summary>
        public BoolSem PacketFound = new BoolSem();
        private States _state;
        private byte _dataByte;
        private byte _classId;
        private byte _id;
        private byte _ckA;
        private byte _ckB;
        /// <summary>
        /// Running checksums over the class byte, id byte, both length bytes and the payload. They
        /// are reset when SYNC2 is accepted and compared with _ckA and _ckB at the end of the
        /// frame; byte arithmetic wraps modulo 256.
        /// </summary>
        private byte _calculatedCkA;
        private byte _calculatedCkB;
        private int _payloadLength;
        /// <summary>
        /// Payload bytes gathered in the BODY state; created on the first decodeData call and
        /// cleared whenever a new length is read, so it only ever holds the frame in progress.
        /// </summary>
        private List<byte> _payload;
        /// <summary>
        /// Array copy of the payload made by processPacket; every process handler and checkDataSet
        /// read from it, and payloadHas guards each read against frames too short for the fixed
        /// offsets.
        /// </summary>
        private byte[] _contents;
        /// <summary>
        /// The two output frames are single instances reused for every output: each send overwrites
        /// their fields, so a frame returned by an earlier call changes when later data is decoded.
        /// </summary>
        private readonly GpsFrame _gpsFrame;
        private readonly GpsSatelliteFrame _gpsSatelliteFrame;
        private readonly BitConverter _endien;
        private uint _timeStamp;

        private DateTime _time;
        private double _lat;
        private double _lon;
        private float _altitude;
        private float _velocity;
        /// <summary>
        /// Stays 0 until a STATUS or SOL message is decoded; after that it is 1, 2 or 3, because
        /// both handlers map every raw value other than 2 or 3 to 1.
        /// </summary>
        private int _fixType;
        private double _heading;
        private sbyte _satellitesVisible;
        private sbyte _satellitesTracked;
        private int _antennaStatus;

        private float _pdop;
        private float _hdop;
        private float _vdop;
        private float _tdop;

        /// <summary>
        /// Epoch key: the first four payload bytes of the last message passed to checkDataSet. A
        /// new value clears _dataSetBits so bits from different epochs never combine.
        /// </summary>
        private uint _itow;
        private uint _dataSetBits;
        /// <summary>
        /// Re-evaluated after every valid frame: set while _fixType is 3, cleared otherwise.
        /// </summary>
        public BoolSem ThreeDLock = new BoolSem();
        public BoolSem AidingDataStable = new BoolSem();
        private GpsUBloxAid _gpsUBloxAid;
        private readonly Packeter _packeter;
        /// <summary>
        /// Only written through setPercentComplete and copied into each GpsFrame; the decoder
        /// itself never changes it.
        /// </summary>
        private float _percentComplete;

        /// <summary>
        /// The converter built here is the one every payload handler reads fields with. _fixType
        /// starts at 0, a value the STATUS and SOL handlers never produce, so fix() returning 0
        /// means no fix message has been decoded yet. Both output frames are created once here with
        /// the measurement id and then reused.
        /// </summary>
        public GpsUBlox(Packeter packeter, int measurementId)
        {
            _endien = new BitConverter(true);
            _fixType = 0;
            _gpsFrame = new GpsFrame(measurementId);
            _gpsSatelliteFrame = new GpsSatelliteFrame(measurementId);
            _packeter = packeter;
        }

        /// <summary>
        /// Stops the aiding helper if stopAiding has not already stopped and released it.
        /// </summary>
        ~GpsUBlox()
        {
            if (_gpsUBloxAid != null)
            {
                _gpsUBloxAid.stop();
            }
        }

        /// <summary>
        /// Creates the aiding helper with a reference back to this instance; while it exists,
        /// processPacket forwards decoded INI, HUI, ALM and EPH payloads to its Rcvr.
        /// </summary>
        public void startAiding()
        {
            _gpsUBloxAid = new GpsUBloxAid(this);
        }

        /// <summary>
        /// Stops the helper and drops the reference; afterwards AID frames from the receiver are
        /// still checksummed and logged but no longer forwarded. Calling it while aiding is not
        /// running does nothing.
        /// </summary>
        public void stopAiding()
        {
            if (_gpsUBloxAid != null)
            {
                _gpsUBloxAid.stop();
                _gpsUBloxAid = null;
            }
        }

        /// <summary>
        /// Sends the fixed aiding poll; replies, if any, come back through decodeData and reach the
        /// aiding helper via processPacket.
        /// </summary>
        internal void queryAidingData()
        {
            PacketPollAidingData q = new PacketPollAidingData();
            _packeter.sendGpsCommand(q.byteCommand());
        }

        /// <summary>
        /// Hands the bytes to the Packeter as given; no checksum or byte reordering is added here.
        /// </summary>
        internal void sendGpsCommand(List<byte> byteCommand)
        {
            _packeter.sendGpsCommand(byteCommand);
        }

        internal class PacketPollAidingData
        {
            internal List<byte> byteCommand()
            {
                // Sync pair, class 0x0B, id 0x10 and a zero length, so the frame has no payload.
                // Worked: the checksum over 0B 10 00 00 gives A = 0x1B and B = 0x5C, and
                // littleEndianIt then turns B5 62 0B 10 00 00 1B 5C into 10 0B 62 B5 5C 1B 00 00.
                List<byte> byteCommand = new List<byte>
                {
                    0xb5, 0x62, 0x0b, 0x10, 0x00, 0x00
                };

                // The checksum has to be added before the reversal: calcCheckSum skips the first
                // two list positions, which hold the sync bytes only while the list is still in
                // frame order.
                calcCheckSum(byteCommand);
                littleEndianIt(byteCommand);
                return byteCommand;
            }
        }

        internal class PacketCfgPrt
        {
            private readonly byte _portId;
            private readonly uint _mode;
            private readonly uint _baudrate;
            private readonly ushort _inProtoMask;
            private readonly ushort _outProtoMask;

            public PacketCfgPrt(byte portId, uint mode, uint baudrate, ushort inProtoMask, ushort outProtoMask)
            {
                _portId = portId;
                _outProtoMask = outProtoMask;
                _inProtoMask = inProtoMask;
                _baudrate = baudrate;
                _mode = mode;
            }

            internal List<byte> byteCommand()
            {
                // A 20-byte payload (length bytes 0x14, 0x00): port id, three zero bytes, then
                // mode, baud rate and the two protocol masks, each split least significant byte
                // first by shifting. For example baud 115200 = 0x0001C200 gives 00 C2 01 00. With
                // six header bytes and two checksum bytes the command is 28 bytes.
                List<byte> byteCommand = new List<byte>(28)
                {
                    0xb5, 0x62,
                    0x06, 0x00,
                    0x14, 0x00,
                    _portId, 00, 00, 00,
                    (byte)(_mode & 0xff), (byte)((_mode >> 8) & 0xff), (byte)((_mode >> 16) & 0xff), (byte)((_mode >> 24) & 0xff),
                    (byte)(_baudrate & 0xff), (byte)((_baudrate >> 8) & 0xff), (byte)((_baudrate >> 16) & 0xff), (byte)((_baudrate >> 24) & 0xff),
                    (byte)(_inProtoMask & 0xff), (byte)((_inProtoMask >> 8) & 0xff), (byte)(_outProtoMask & 0xff), (byte)((_outProtoMask >> 8) & 0xff),
                    0, 0, 0, 0
                };
                calcCheckSum(byteCommand);
                littleEndianIt(byteCommand);
                return byteCommand;
            }
        }

        internal class PacketCfgMsg
        {
            private readonly byte _classId;
            private readonly byte _messageId;
            private readonly byte _rate;

            public PacketCfgMsg(ClassIds classId, byte messageId, byte rate)
            {
                _classId = (byte)classId;
                _rate = rate;
                _messageId = messageId;
            }

            internal List<byte> byteCommand()
            {
                // A 3-byte payload of class, message id and rate, giving 6 + 3 + 2 = 11 bytes. The
                // class is typed as ClassIds but the message id is a raw byte, so a value from one
                // of the id enums must be cast to byte by the caller.
                List<byte> byteCommand = new List<byte>(11)
                {
                    0xb5, 0x62,
                    0x06, 0x01,
                    0x03, 0x00,
                    _classId, _messageId, _rate
                };
                calcCheckSum(byteCommand);
                littleEndianIt(byteCommand);
                return byteCommand;
            }
        }

        /// <summary>
        /// Base for aiding messages that take three forms: comma-separated text
        /// (takePacket(string[]) reads back what ToString writes), payload bytes (the static
        /// process methods of each subclass), and an outgoing frame (byteCommand, sent through
        /// send).
        /// </summary>
        internal abstract class Packet
        {
            internal abstract Packet takePacket(string[] tokens);
            internal abstract List<byte> byteCommand();

            /// <summary>
            /// Token 0 picks the type by enum name: "ALM, 5, 0" splits into "ALM", " 5" and " 0"
            /// and yields a PacketAidAlm. The leading spaces left by ToString's ", " separator are
            /// accepted by the default integer and float TryParse styles. Enum.Parse is
            /// case-sensitive here and also accepts a numeric string such as "48". A name that
            /// fails to parse returns null through the catch, and names with no case below (DATA,
            /// REQ, ALP, ALPSRV) leave p null.
            /// </summary>
            internal static Packet createPacket(string packetString)
            {
                string[] tokens = packetString.Split(new[] { ',' });
                AidMessageIds packetType;
                try
                {
                    packetType = (AidMessageIds)Enum.Parse(typeof(AidMessageIds), tokens[0]);
                }
                catch
                {
                    return null;
                }
                Packet p = null;
                switch (packetType)
                {
                    case AidMessageIds.INI:
                        p = new PacketAidIni();
                        break;
                    case AidMessageIds.ALM:
                        p = new PacketAidAlm();
                        break;
                    case AidMessageIds.HUI:
                        p = new PacketAidHui();
                        break;
                    case AidMessageIds.EPH:
                        p = new PacketAidEph();
                        break;
                }
                if (p != null)
                {
                    p.takePacket(tokens);
                }
                return p;
            }

            /// <summary>
            /// The subclasses' byteCommand adds the checksum but does not reorder bytes, so the
            /// per-word reversal is applied here, once, just before the bytes leave.
            /// </summary>
            internal void send(GpsUBlox gpsUBlox)
            {
                List<byte> command = byteCommand();
                littleEndianIt(command);
                gpsUBlox.sendGpsCommand(command);
            }
        }

        /// <summary>
        /// Two running byte sums start at index 2, so the sync bytes are left out. A adds each
        /// byte, B adds the new A after each step, and both wrap at 256. The pair is appended, so
        /// the list grows by two; decodeData computes the same sums for incoming frames.
        /// </summary>
        private static void calcCheckSum(IList<byte> data)
        {
            byte CK_A = 0;
            byte CK_B = 0;

            for (int i = 2; i < data.Count; i++)
            {
                CK_A += data[i];
                CK_B += CK_A;
            }
            data.Add(CK_A);
            data.Add(CK_B);
        }

        internal class PacketAidIni : Packet
        {
            /// <summary>
            /// Declared in payload order; processAidIni reads them at offsets 0 to 44, and
            /// byteCommand writes them back in the same order, 48 bytes in all.
            /// </summary>
            internal int EcefXOrLat;
            internal int EcefYOrLon;
            internal int EcefZOrAlt;
            internal uint PosAcc;
            internal ushort TmCfg;
            internal ushort Wn;
            internal uint Tow;
            internal int TowNs;
            internal uint AccMs;
            internal uint AccNs;
            internal int ClkDOrFreq;
            internal uint ClkDAccOrFreqAcc;
            internal uint Flags;

            /// <summary>
            /// Reads tokens 1 to 13 in ToString order, so at least 14 tokens are needed. At the
            /// first token that does not parse it returns null, and fields parsed before that point
            /// keep their new values.
            /// </summary>
            internal override Packet takePacket(string[] tokens)
            {
                if (!Int32.TryParse(tokens[1], out EcefXOrLat))
                {
                    return null;
                }
                if (!Int32.TryParse(tokens[2], out EcefYOrLon))
                {
                    return null;
                }
                if (!Int32.TryParse(tokens[3], out EcefZOrAlt))
                {
                    return null;
                }
                if (!UInt32.TryParse(tokens[4], out PosAcc))
                {
                    return null;
                }
                if (!UInt16.TryParse(tokens[5], out TmCfg))
                {
                    return null;
                }
                if (!UInt16.TryParse(tokens[6], out Wn))
                {
                    return null;
                }
                if (!UInt32.TryParse(tokens[7], out Tow))
                {
                    return null;
                }
                if (!Int32.TryParse(tokens[8], out TowNs))
                {
                    return null;
                }
                if (!UInt32.TryParse(tokens[9], out AccMs))
                {
                    return null;
                }
                if (!UInt32.TryParse(tokens[10], out AccNs))
                {
                    return null;
                }
                if (!Int32.TryParse(tokens[11], out ClkDOrFreq))
                {
                    return null;
                }
                if (!UInt32.TryParse(tokens[12], out ClkDAccOrFreqAcc))
                {
                    return null;
                }
                if (!UInt32.TryParse(tokens[13], out Flags))
                {
                    return null;
                }
                return this;
            }

            /// <summary>
            /// Reads a record laid out as one byte, a two-byte length, the payload and two further
            /// bytes. The payload is parsed from offset + 3, and offset then moves past the whole
            /// record by length + 5 (1 + 2 + length + 2): an INI record of length 48 advances
            /// offset by 53 to the next record.
            /// </summary>
            internal static PacketAidIni takePacket(byte[] bytes, ref int offset)
            {
                var p = processAidIni(bytes, offset + 3);
                BitConverter bc = new BitConverter(true);
                var ll = bc.ToInt16(bytes, offset + 1);
                offset += ll + 5;
                return p;
            }

            /// <summary>
            /// Each field starts right after the previous one, so at least 48 bytes must follow
            /// offset; processPacket checks this with payloadHas(48) before calling.
            /// </summary>
            internal static PacketAidIni processAidIni(byte[] contents, int offset)
            {
                BitConverter bc = new BitConverter(true);
                return new PacketAidIni
                {
                    EcefXOrLat = bc.ToInt32(contents, offset),
                    EcefYOrLon = bc.ToInt32(contents, offset + 4),
                    EcefZOrAlt = bc.ToInt32(contents, offset + 8),
                    PosAcc = bc.ToUInt32(contents, offset + 12),
                    TmCfg = bc.ToUInt16(contents, offset + 16),
                    Wn = bc.ToUInt16(contents, offset + 18),
                    Tow = bc.ToUInt32(contents, offset + 20),
                    TowNs = bc.ToInt32(contents, offset + 24),
                    AccMs = bc.ToUInt32(contents, offset + 28),
                    AccNs = bc.ToUInt32(contents, offset + 32),
                    ClkDOrFreq = bc.ToInt32(contents, offset + 36),
                    ClkDAccOrFreqAcc = bc.ToUInt32(contents, offset + 40),
                    Flags = bc.ToUInt32(contents, offset + 44)
                };
            }

            /// <summary>
            /// Writes the type name first, then the fields in the order takePacket(string[]) and
            /// createPacket read them back.
            /// </summary>
            public override string ToString()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(AidMessageIds.INI).Append(", ");
                sb.Append(EcefXOrLat).Append(", ");
                sb.Append(EcefYOrLon).Append(", ");
                sb.Append(EcefZOrAlt).Append(", ");
                sb.Append(PosAcc).Append(", ");
                sb.Append(TmCfg).Append(", ");
                sb.Append(Wn).Append(", ");
                sb.Append(Tow).Append(", ");
                sb.Append(TowNs).Append(", ");
                sb.Append(AccMs).Append(", ");
                sb.Append(AccNs).Append(", ");
                sb.Append(ClkDOrFreq).Append(", ");
                sb.Append(ClkDAccOrFreqAcc).Append(", ");
                sb.Append(Flags);
                return sb.ToString();
            }

            /// <summary>
            /// Compares all 13 fields by value; two nulls count as equal and a single null as
            /// unequal. Equals casts to this type and reuses this operator.
            /// </summary>
            public static bool operator ==(PacketAidIni a, PacketAidIni b)
            {
                if (a is null && b is null)
                {
                    return true;
                }
                if (a is null || b is null)
                {
                    return false;
                }
                return a.EcefXOrLat == b.EcefXOrLat &&
                        a.EcefYOrLon == b.EcefYOrLon &&
                        a.EcefZOrAlt == b.EcefZOrAlt &&
                        a.PosAcc == b.PosAcc &&
                        a.TmCfg == b.TmCfg &&
                        a.Wn == b.Wn &&
                        a.Tow == b.Tow &&
                        a.TowNs == b.TowNs &&
                        a.AccMs == b.AccMs &&
                        a.AccNs == b.AccNs &&
                        a.ClkDOrFreq == b.ClkDOrFreq &&
                        a.ClkDAccOrFreqAcc == b.ClkDAccOrFreqAcc &&
                        a.Flags == b.Flags;
            }

            /// <summary>
            /// The null cases are settled before delegating, so the result is always the exact
            /// negation of ==.
            /// </summary>
            public static bool operator !=(PacketAidIni a, PacketAidIni b)
            {
                if (a is null && b is null)
                {
                    return false;
                }
                if (a is null || b is null)
                {
                    return true;
                }
                return !(a == b);
            }

            public override bool Equals(object obj)
            {
                return this == (PacketAidIni)obj;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// The header declares 0x30 = 48 payload bytes, matching the fields written below:
            /// eleven 4-byte values and two 2-byte values. The checksum is appended here, but the
            /// word reversal is left to send.
            /// </summary>
            internal override List<byte> byteCommand()
            {
                List<byte> byteCommand = new List<byte>(104)
                {
                    0xb5, 0x62,
                    0x0b, 0x01,
                    0x30, 0x00
                };
                BitConverter bc = new BitConverter(true);
                byteCommand.AddRange(bc.GetBytes(EcefXOrLat));
                byteCommand.AddRange(bc.GetBytes(EcefYOrLon));
                byteCommand.AddRange(bc.GetBytes(EcefZOrAlt));
                byteCommand.AddRange(bc.GetBytes(PosAcc));
                byteCommand.AddRange(bc.GetBytes(TmCfg));
                byteCommand.AddRange(bc.GetBytes(Wn));
                byteCommand.AddRange(bc.GetBytes(Tow));
                byteCommand.AddRange(bc.GetBytes(TowNs));
                byteCommand.AddRange(bc.GetBytes(AccMs));
                byteCommand.AddRange(bc.GetBytes(AccNs));
                byteCommand.AddRange(bc.GetBytes(ClkDOrFreq));
                byteCommand.AddRange(bc.GetBytes(ClkDAccOrFreqAcc));
                byteCommand.AddRange(bc.GetBytes(Flags));
                calcCheckSum(byteCommand);
                return byteCommand;
            }
        }

        internal class PacketAidHui : Packet
        {
            /// <summary>
            /// Declared in payload order, 72 bytes in all; processAidHui gives each field's offset.
            /// </summary>
            internal uint Health;
            internal double UtcA1;
            internal double UtcA0;
            internal int UtcTow;
            internal short UtcWnt;
            internal short UtcLs;
            internal short UtcWnf;
            internal short UtcDn;
            internal short UtcLsf;
            internal short UtcSpare;
            internal float KlobA0;
            internal float KlobA1;
            internal float KlobA2;
            internal float KlobA3;
            internal float KlobB0;
            internal float KlobB1;
            internal float KlobB2;
            internal float KlobB3;
            internal uint Flags;

            /// <summary>
            /// Reads tokens 1 to 19, so at least 20 tokens are needed. It returns null at the first
            /// token that fails to parse, keeping the values already parsed.
            /// </summary>
            internal override Packet takePacket(string[] tokens)
            {
                if (!UInt32.TryParse(tokens[1], out Health))
                {
                    return null;
                }
                if (!Double.TryParse(tokens[2], out UtcA1))
                {
                    return null;
                }
                if (!Double.TryParse(tokens[3], out UtcA0))
                {
                    return null;
                }
                if (!Int32.TryParse(tokens[4], out UtcTow))
                {
                    return null;
                }
                if (!short.TryParse(tokens[5], out UtcWnt))
                {
                    return null;
                }
                if (!short.TryParse(tokens[6], out UtcLs))
                {
                    return null;
                }
                if (!short.TryParse(tokens[7], out UtcWnf))
                {
                    return null;
                }
                if (!short.TryParse(tokens[8], out UtcDn))
                {
                    return null;
                }
                if (!short.TryParse(tokens[9], out UtcLsf))
                {
                    return null;
                }
                if (!short.TryParse(tokens[10], out UtcSpare))
                {
                    return null;
                }
                if (!float.TryParse(tokens[11], out KlobA0))
                {
                    return null;
                }
                if (!float.TryParse(tokens[12], out KlobA1))
                {
                    return null;
                }
                if (!float.TryParse(tokens[13], out KlobA2))
                {
                    return null;
                }
                if (!float.TryParse(tokens[14], out KlobA3))
                {
                    return null;
                }
                if (!float.TryParse(tokens[15], out KlobB0))
                {
                    return null;
                }
                if (!float.TryParse(tokens[16], out KlobB1))
                {
                    return null;
                }
                if (!float.TryParse(tokens[17], out KlobB2))
                {
                    return null;
                }
                if (!float.TryParse(tokens[18], out KlobB3))
                {
                    return null;
                }
                if (!UInt32.TryParse(tokens[19], out Flags))
                {
                    return null;
                }
                return this;
            }

            /// <summary>
            /// Same record layout as the INI version: a HUI record of length 72 advances offset by
            /// 77.
            /// </summary>
            internal static PacketAidHui takePacket(byte[] bytes, ref int offset)
            {
                var p = processAidHui(bytes, offset + 3);
                BitConverter bc = new BitConverter(true);
                var ll = bc.ToInt16(bytes, offset + 1);
                offset += ll + 5;
                return p;
            }

            /// <summary>
            /// Layout: a uint at 0, two 8-byte doubles at 4 and 12, an int at 20, six shorts from
            /// 24 to 34, eight floats from 36 to 64, and a uint at 68, ending at byte 72.
            /// </summary>
            internal static PacketAidHui processAidHui(byte[] contents, int offset)
            {
                BitConverter bc = new BitConverter(true);
                return new PacketAidHui
                {
                    Health = bc.ToUInt32(contents, offset),
                    UtcA1 = bc.ToDouble(contents, offset + 4),
                    UtcA0 = bc.ToDouble(contents, offset + 12),
                    UtcTow = bc.ToInt32(contents, offset + 20),
                    UtcWnt = bc.ToInt16(contents, offset + 24),
                    UtcLs = bc.ToInt16(contents, offset + 26),
                    UtcWnf = bc.ToInt16(contents, offset + 28),
                    UtcDn = bc.ToInt16(contents, offset + 30),
                    UtcLsf = bc.ToInt16(contents, offset + 32),
                    UtcSpare = bc.ToInt16(contents, offset + 34),
                    KlobA0 = bc.ToSingle(contents, offset + 36),
                    KlobA1 = bc.ToSingle(contents, offset + 40),
                    KlobA2 = bc.ToSingle(contents, offset + 44),
                    KlobA3 = bc.ToSingle(contents, offset + 48),
                    KlobB0 = bc.ToSingle(contents, offset + 52),
                    KlobB1 = bc.ToSingle(contents, offset + 56),
                    KlobB2 = bc.ToSingle(contents, offset + 60),
                    KlobB3 = bc.ToSingle(contents, offset + 64),
                    Flags = bc.ToUInt32(contents, offset + 68)
                };
            }

            public override string ToString()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(AidMessageIds.HUI).Append(", ");
                sb.Append(Health).Append(", ");
                sb.Append(UtcA1).Append(", ");
                sb.Append(UtcA0).Append(", ");
                sb.Append(UtcTow).Append(", ");
                sb.Append(UtcWnt).Append(", ");
                sb.Append(UtcLs).Append(", ");
                sb.Append(UtcWnf).Append(", ");
                sb.Append(UtcDn).Append(", ");
                sb.Append(UtcLsf).Append(", ");
                sb.Append(UtcSpare).Append(", ");
                sb.Append(KlobA0).Append(", ");
                sb.Append(KlobA1).Append(", ");
                sb.Append(KlobA2).Append(", ");
                sb.Append(KlobA3).Append(", ");
                sb.Append(KlobB0).Append(", ");
                sb.Append(KlobB1).Append(", ");
                sb.Append(KlobB2).Append(", ");
                sb.Append(KlobB3).Append(", ");
                sb.Append(Flags);
                return sb.ToString();
            }

            /// <summary>
            /// Field-by-field comparison; because doubles and floats compare with ==, a NaN in any
            /// of them makes two otherwise identical packets unequal.
            /// </summary>
            public static bool operator ==(PacketAidHui a, PacketAidHui b)
            {
                if (a is null && b is null)
                {
                    return true;
                }
                if (a is null || b is null)
                {
                    return false;
                }
                return a.Health == b.Health &&
                        a.UtcA1 == b.UtcA1 &&
                        a.UtcA0 == b.UtcA0 &&
                        a.UtcTow == b.UtcTow &&
                        a.UtcWnt == b.UtcWnt &&
                        a.UtcLs == b.UtcLs &&
                        a.UtcWnf == b.UtcWnf &&
                        a.UtcDn == b.UtcDn &&
                        a.UtcLsf == b.UtcLsf &&
                        a.UtcSpare == b.UtcSpare &&
                        a.KlobA0 == b.KlobA0 &&
                        a.KlobA1 == b.KlobA1 &&
                        a.KlobA2 == b.KlobA2 &&
                        a.KlobA3 == b.KlobA3 &&
                        a.KlobB0 == b.KlobB0 &&
                        a.KlobB1 == b.KlobB1 &&
                        a.KlobB2 == b.KlobB2 &&
                        a.KlobB3 == b.KlobB3 &&
                        a.Flags == b.Flags;
            }

            /// <summary>
            /// Plain negation works here because == already settles the null cases.
            /// </summary>
            public static bool operator !=(PacketAidHui a, PacketAidHui b)
            {
                return !(a == b);
            }

            public override bool Equals(object obj)
            {
                return this == (PacketAidHui)obj;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// The length byte 0x48 = 72 is the field sum 4 + 8 + 8 + 4 + 6×2 + 8×4 + 4. The
            /// checksum is appended, and the reversal is left to send.
            /// </summary>
            internal override List<byte> byteCommand()
            {
                List<byte> byteCommand = new List<byte>(104)
                {
                    0xb5, 0x62,
                    0x0b, 0x02,
                    0x48, 0x00
                };
                BitConverter bc = new BitConverter(true);
                byteCommand.AddRange(bc.GetBytes(Health));
                byteCommand.AddRange(bc.GetBytes(UtcA1));
                byteCommand.AddRange(bc.GetBytes(UtcA0));
                byteCommand.AddRange(bc.GetBytes(UtcTow));
                byteCommand.AddRange(bc.GetBytes(UtcWnt));
                byteCommand.AddRange(bc.GetBytes(UtcLs));
                byteCommand.AddRange(bc.GetBytes(UtcWnf));
                byteCommand.AddRange(bc.GetBytes(UtcDn));
                byteCommand.AddRange(bc.GetBytes(UtcLsf));
                byteCommand.AddRange(bc.GetBytes(UtcSpare));
                byteCommand.AddRange(bc.GetBytes(KlobA0));
                byteCommand.AddRange(bc.GetBytes(KlobA1));
                byteCommand.AddRange(bc.GetBytes(KlobA2));
                byteCommand.AddRange(bc.GetBytes(KlobA3));
                byteCommand.AddRange(bc.GetBytes(KlobB0));
                byteCommand.AddRange(bc.GetBytes(KlobB1));
                byteCommand.AddRange(bc.GetBytes(KlobB2));
                byteCommand.AddRange(bc.GetBytes(KlobB3));
                byteCommand.AddRange(bc.GetBytes(Flags));
                calcCheckSum(byteCommand);
                return byteCommand;
            }
        }

        internal class PacketAidAlm : Packet
        {
            /// <summary>
            /// Dwrd ends up holding none or eight words, depending on Week and on how much payload
            /// was available.
            /// </summary>
            internal uint Svid;
            internal uint Week;
            internal List<uint> Dwrd = new List<uint>(8);

            /// <summary>
            /// Every token after Week becomes one Dwrd entry, so the entry count follows the text;
            /// ToString writes none when Dwrd is empty. Entries are appended to whatever Dwrd
            /// already holds.
            /// </summary>
            internal override Packet takePacket(string[] tokens)
            {
                if (!UInt32.TryParse(tokens[1], out Svid))
                {
                    return null;
                }
                if (!UInt32.TryParse(tokens[2], out Week))
                {
                    return null;
                }
                int n = 3;
                while (n < tokens.Length)
                {
                    if (!UInt32.TryParse(tokens[n++], out uint dword))
                    {
                        return null;
                    }
                    Dwrd.Add(dword);
                }
                return this;
            }

            /// <summary>
            /// Same record layout as the INI version: length 8 advances offset by 13, and length 40
            /// by 45.
            /// </summary>
            internal static PacketAidAlm takePacket(byte[] bytes, ref int offset)
            {
                var p = processAidAlm(bytes, offset + 3);
                BitConverter bc = new BitConverter(true);
                var ll = bc.ToInt16(bytes, offset + 1);
                offset += ll + 5;
                return p;
            }

            /// <summary>
            /// If Week is zero or fewer than 40 bytes follow offset, Dwrd stays empty. For example,
            /// an 8-byte payload accepted by payloadHas(8) in processPacket yields Svid and Week
            /// only.
            /// </summary>
            internal static PacketAidAlm processAidAlm(byte[] contents, int offset)
            {
                BitConverter bc = new BitConverter(true);
                PacketAidAlm p = new PacketAidAlm
                {
                    Svid = bc.ToUInt32(contents, offset),
                    Week = bc.ToUInt32(contents, offset + 4)
                };
                if (p.Week != 0 && contents.Length >= offset + 40)
                {
                    p.Dwrd.Add(bc.ToUInt32(contents, offset + 8));
                    p.Dwrd.Add(bc.ToUInt32(contents, offset + 12));
                    p.Dwrd.Add(bc.ToUInt32(contents, offset + 16));
                    p.Dwrd.Add(bc.ToUInt32(contents, offset + 20));
                    p.Dwrd.Add(bc.ToUInt32(contents, offset + 24));
                    p.Dwrd.Add(bc.ToUInt32(contents, offset + 28));
                    p.Dwrd.Add(bc.ToUInt32(contents, offset + 32));
                    p.Dwrd.Add(bc.ToUInt32(contents, offset + 36));
                }
                return p;
            }

            /// <summary>
            /// Cutting two characters drops the final ", ", so the text ends on the last value,
            /// which is Week when Dwrd is empty.
            /// </summary>
            public override string ToString()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(AidMessageIds.ALM).Append(", ");
                sb.Append(Svid).Append(", ");
                sb.Append(Week).Append(", ");
                foreach (uint u in Dwrd)
                {
                    sb.Append(u).Append(", ");
                }
                sb.Length -= 2;
                return sb.ToString();
            }

            /// <summary>
            /// The count check comes before the indexed Where, so b.Dwrd[i] stays in range; Any
            /// stops at the first mismatching word.
            /// </summary>
            public static bool operator ==(PacketAidAlm a, PacketAidAlm b)
            {
                if (a is null && b is null)
                {
                    return true;
                }
                if (a is null || b is null)
                {
                    return false;
                }
                bool equal = a.Svid == b.Svid && a.Week == b.Week && a.Dwrd.Count == b.Dwrd.Count;
                if (!equal)
                {
                    return false;
                }
                bool difference = a.Dwrd.Where((t, i) => t != b.Dwrd[i]).Any();
                return !difference;
            }

            public static bool operator !=(PacketAidAlm a, PacketAidAlm b)
            {
                return !(a == b);
            }

            public override bool Equals(object obj)
            {
                return this == (PacketAidAlm)obj;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// The length byte is 8 (Svid and Week only) when Week is 0, otherwise 40 = 8 + 8×4.
            /// When Week is above 0 every Dwrd entry is written, so the declared 40 holds when Dwrd
            /// has eight entries.
            /// </summary>
            internal override List<byte> byteCommand()
            {
                List<byte> byteCommand = new List<byte>(104)
                {
                    0xb5, 0x62,
                    0x0b, 0x30,
                    (byte)(Week == 0 ? 0x08 : 0x28), 0x00
                };
                BitConverter bc = new BitConverter(true);
                byteCommand.AddRange(bc.GetBytes(Svid));
                byteCommand.AddRange(bc.GetBytes(Week));
                if (Week > 0)
                {
                    foreach (uint u in Dwrd)
                    {
                        byteCommand.AddRange(bc.GetBytes(u));
                    }
                }
                calcCheckSum(byteCommand);
                return byteCommand;
            }
        }

        internal class PacketAidEph : Packet
        {
            /// <summary>
            /// Sf1D, Sf2D and Sf3D each hold none or eight words. In payload bytes they sit as
            /// three consecutive blocks, while in text they are interleaved.
            /// </summary>
            internal uint Svid;
            internal uint How;
            internal List<uint> Sf1D = new List<uint>(8);
            internal List<uint> Sf2D = new List<uint>(8);
            internal List<uint> Sf3D = new List<uint>(8);

            /// <summary>
            /// Reads the remaining tokens in triples, one into each list per pass, matching
            /// ToString's interleaved order. Each pass indexes three tokens, so the token count
            /// after How must be a multiple of three.
            /// </summary>
            internal override Packet takePacket(string[] tokens)
            {
                if (!UInt32.TryParse(tokens[1], out Svid))
                {
                    return null;
                }
                if (!UInt32.TryParse(tokens[2], out How))
                {
                    return null;
                }
                int n = 3;
                while (n < tokens.Length)
                {
                    if (!UInt32.TryParse(tokens[n++], out uint dword))
                    {
                        return null;
                    }
                    Sf1D.Add(dword);
                    if (!UInt32.TryParse(tokens[n++], out dword))
                    {
                        return null;
                    }
                    Sf2D.Add(dword);
                    if (!UInt32.TryParse(tokens[n++], out dword))
                    {
                        return null;
                    }
                    Sf3D.Add(dword);
                }
                return this;
            }

            /// <summary>
            /// Same record layout as the INI version: length 104 advances offset by 109, and length
            /// 8 by 13.
            /// </summary>
            internal static PacketAidEph takePacket(byte[] bytes, ref int offset)
            {
                var p = processAidEph(bytes, offset + 3);
                BitConverter bc = new BitConverter(true);
                var ll = bc.ToInt16(bytes, offset + 1);
                offset += ll + 5;
                return p;
            }

            /// <summary>
            /// The lists are filled only when 104 bytes follow offset: an 8-byte header, then three
            /// 32-byte blocks at 8, 40 and 72. Entry i of each list comes from its own block; for
            /// example, i = 2 reads offsets 16, 48 and 80.
            /// </summary>
            internal static PacketAidEph processAidEph(byte[] contents, int offset)
            {
                BitConverter bc = new BitConverter(true);
                PacketAidEph p = new PacketAidEph
                {
                    Svid = bc.ToUInt32(contents, offset),
                    How = bc.ToUInt32(contents, offset + 4)
                };
                if (contents.Length > 8 && contents.Length >= offset + 104)
                {
                    for (int i = 0; i < 8; i++)
                    {
                        p.Sf1D.Add(bc.ToUInt32(contents, offset + 8 + i * 4));
                        p.Sf2D.Add(bc.ToUInt32(contents, offset + 40 + i * 4));
                        p.Sf3D.Add(bc.ToUInt32(contents, offset + 72 + i * 4));
                    }
                }
                return p;
            }

            /// <summary>
            /// Interleaves the three lists by index, so the text order differs from the byte
            /// layout; takePacket(string[]) reads it back in the same interleaved order.
            /// </summary>
            public override string ToString()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(AidMessageIds.EPH).Append(", ");
                sb.Append(Svid).Append(", ");
                sb.Append(How).Append(", ");
                for (int i = 0; i < Sf1D.Count; i++)
                {
                    sb.Append(Sf1D[i]).Append(", ");
                    sb.Append(Sf2D[i]).Append(", ");
                    sb.Append(Sf3D[i]).Append(", ");
                }
                sb.Length -= 2;
                return sb.ToString();
            }

            /// <summary>
            /// All three list counts are compared first. A single pass over Sf1D's indexes then
            /// checks the three lists at each index and stops at the first difference.
            /// </summary>
            public static bool operator ==(PacketAidEph a, PacketAidEph b)
            {
                if (a is null && b is null)
                {
                    return true;
                }
                if (a is null || b is null)
                {
                    return false;
                }
                bool equal = a.Svid == b.Svid && a.How == b.How &&
                             a.Sf1D.Count == b.Sf1D.Count &&
                             a.Sf2D.Count == b.Sf2D.Count &&
                             a.Sf3D.Count == b.Sf3D.Count;
                if (!equal)
                {
                    return false;
                }
                bool difference = a.Sf1D.Where((t, i) => t != b.Sf1D[i] || a.Sf2D[i] != b.Sf2D[i] || a.Sf3D[i] != b.Sf3D[i]).Any();
                return !difference;
            }

            public static bool operator !=(PacketAidEph a, PacketAidEph b)
            {
                return !(a == b);
            }

            public override bool Equals(object obj)
            {
                return this == (PacketAidEph)obj;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            /// <summary>
            /// The length byte is 8 when How is 0, otherwise 104 = 8 + 3×8×4. The lists are written
            /// one after another, Sf1D then Sf2D then Sf3D, which is the block layout processAidEph
            /// reads.
            /// </summary>
            internal override List<byte> byteCommand()
            {
                List<byte> byteCommand = new List<byte>(104)
                {
                    0xb5, 0x62,
                    0x0b, 0x31,
                    (byte)(How == 0 ? 0x08 : 0x68), 0x00
                };
                BitConverter bc = new BitConverter(true);
                byteCommand.AddRange(bc.GetBytes(Svid));
                byteCommand.AddRange(bc.GetBytes(How));
                if (How > 0)
                {
                    foreach (uint u in Sf1D)
                    {
                        byteCommand.AddRange(bc.GetBytes(u));
                    }
                    foreach (uint u in Sf2D)
                    {
                        byteCommand.AddRange(bc.GetBytes(u));
                    }
                    foreach (uint u in Sf3D)
                    {
                        byteCommand.AddRange(bc.GetBytes(u));
                    }
                }
                calcCheckSum(byteCommand);
                return byteCommand;
            }
        }

        /// <summary>
        ///     Passed 32bit words LSB first.  After processing should make MSB first.
        ///     We currently only deal with LSB first.
        /// </summary>
        internal static void littleEndianIt(IList<byte> data)
        {
            // Reverses the byte order inside each group of four, in place. A trailing group
            // shorter than four is reversed on its own, and no padding is added. For example 01 02
            // 03 04 05 06 becomes 04 03 02 01 06 05. Running it twice restores the original order.
            for (int i = 0; i < data.Count; i += 4)
            {
                byte[] quad = new byte[4] { 0, 0, 0, 0 };
                int n = 0;
                for (int j = i; j < data.Count && n < 4; j++)
                {
                    quad[n++] = data[j];
                }
                for (int j = i; j < data.Count && n > 0; j++)
                {
                    data[j] = quad[--n];
                }
            }
        }

        /// <summary>
        /// data[0] is a timestamp, data[1] the number of valid bytes, and data[2] onward the bytes,
        /// four per word, least significant first. Each loop pass runs one state. A state that
        /// reaches the end of input leaves _state as it is and the loop exits, so the next call
        /// continues the same frame. Frames completed during this call end up in the returned list.
        /// </summary>
        public List<FrameBase> decodeData(List<uint> data)
        {
            _returnFrames.Clear();

            _bytePtr = 0;
            // Starting at index 2 skips the timestamp and size words.
            _wordPtr = 2;
            _byteCount = 0;
            _eof = false;

            if (_payload == null)
            {
                _payload = new List<byte>(256);
            }

            _timeStamp = data[0];
            // The size bounds the bytes read even when more words follow: size 5 with three data
            // words reads all four bytes of the first word and one byte of the second.
            int size = (int)data[1];
            logger.Debug("Decode start.  State: " + _state);
            while (!_eof)
            {
                switch (_state)
                {
                    // Discards bytes until 0xB5 appears; noise before a frame and the remains of a
                    // rejected frame are dropped here.
                    case States.SYNC1:
                        _dataByte = 0;
                        while ((_dataByte != (byte)CharConst.SYNC1) && !_eof)
                        {
                            _dataByte = getByte(data, size);
                        }
                        if (!_eof)
                        {
                            _state = States.SYNC2;
                            logger.Debug("Got Sync1.");
                        }
                        break;
                    // The checksums are reset only after both sync bytes match, so the sums begin
                    // with the class byte. A byte other than 0x62 is dropped, and the search for
                    // SYNC1 restarts at the byte after it.
                    case States.SYNC2:
                        _dataByte = getByte(data, size);
                        if (!_eof)
                        {
                            _state = (_dataByte == (byte)CharConst.SYNC2) ? States.CLASS : States.SYNC1;
                            if (_state == States.CLASS)
                            {
                                logger.Debug("Got Sync2.");
                                _calculatedCkB = _calculatedCkA = 0;
                            }
                        }
                        break;
                    case States.CLASS:
                        _dataByte = getByte(data, size);
                        if (!_eof)
                        {
                            _classId = _dataByte;
                            logger.Debug("Got ClassId: 0x" + _classId.ToString("X"));
                            _state = States.ID;
                            _calculatedCkA += _dataByte;
                            _calculatedCkB += _calculatedCkA;
                        }
                        break;
                    case States.ID:
                        _dataByte = getByte(data, size);
                        if (!_eof)
                        {
                            _id = _dataByte;
                            logger.Debug("Got Id: 0x" + _id.ToString("X"));
                            _state = States.LENGTH1;
                            _calculatedCkA += _dataByte;
                            _calculatedCkB += _calculatedCkA;
                        }
                        break;
                    // The low length byte arrives first. Clearing _payload here drops any bytes
                    // left from an abandoned frame.
                    case States.LENGTH1:
                        _dataByte = getByte(data, size);
                        if (!_eof)
                        {
                            _payloadLength = _dataByte;
                            _payload.Clear();
                            _state = States.LENGTH2;
                            _calculatedCkA += _dataByte;
                            _calculatedCkB += _calculatedCkA;
                        }
                        break;
                    // The high byte is ORed in shifted by 8: bytes FF 03 give 1023 and are
                    // accepted, while 00 04 give 1024, which sends the decoder back to hunting for
                    // SYNC1.
                    case States.LENGTH2:
                        _dataByte = getByte(data, size);
                        if (!_eof)
                        {
                            _payloadLength |= (_dataByte << 8);
                            logger.Debug("Got payload length: " + _payloadLength);
                            if (_payloadLength < 1024)
                            {
                                _state = States.BODY;
                                _calculatedCkA += _dataByte;
                                _calculatedCkB += _calculatedCkA;
                            }
                            else
                            {
                                _state = States.SYNC1;
                                logger.Error("Payload too big, reset to look for Sync1.");
                            }
                        }
                        break;
                    // Reads one payload byte per pass until the remaining count reaches zero; a
                    // zero-length frame moves straight to CK_A without reading anything.
                    case States.BODY:
                        if (_payloadLength > 0)
                        {
                            _dataByte = getByte(data, size);
                            if (!_eof)
                            {
                                _payload.Add(_dataByte);
                                _calculatedCkA += _dataByte;
                                _calculatedCkB += _calculatedCkA;
                                _payloadLength--;
                            }
                        }
                        else
                        {
                            _state = States.CK_A;
                        }
                        break;
                    case States.CK_A:
                        _dataByte = getByte(data, size);
                        if (!_eof)
                        {
                            _ckA = _dataByte;
                            _state = States.CK_B;
                        }
                        break;
                    // Both received bytes must equal the computed sums. Either way the state
                    // returns to SYNC1, so a failed frame is dropped whole, and a good one is
                    // fully processed before the next byte is read.
                    case States.CK_B:
                        _dataByte = getByte(data, size);
                        if (!_eof)
                        {
                            _ckB = _dataByte;
                            if ((_ckA == _calculatedCkA) && (_ckB == _calculatedCkB))
                            {
                                PacketFound.set();
                                processPacket();
                            }
                            else
                            {
                                logger.Error("Invalid check sums: A: " + _ckA.ToString("X") + "," + _calculatedCkA.ToString("X") + " - " + _ckB.ToString("X") + "," + _calculatedCkB.ToString("X"));
                            }
                            _state = States.SYNC1;
                        }
                        break;
                }
            }
            return _returnFrames;
        }

        /// <summary>
        /// The payload is copied to _contents once, so every handler reads the same array.
        /// Enum.GetName returns null for an undefined value, which shows up as empty text in the
        /// debug line.
        /// </summary>
        private void processPacket()
        {
            string classString = Enum.GetName(typeof(ClassIds), _classId);
            _contents = _payload.ToArray();
            string messageIdString;

            switch ((ClassIds)_classId)
            {
                case ClassIds.NAV:
                    messageIdString = Enum.GetName(typeof(NavMessageIds), _id);
                    switch ((NavMessageIds)_id)
                    {
                        case NavMessageIds.POSLLH:
                            processNavPosllh();
                            break;
                        case NavMessageIds.STATUS:
                            processNavStatus();
                            break;
                        case NavMessageIds.DOP:
                            processNavDop();
                            break;
                        case NavMessageIds.SOL:
                            processNavSol();
                            break;
                        case NavMessageIds.VELNED:
                            processNavVelned();
                            break;
                        case NavMessageIds.SVINFO:
                            processNavSvinfo();
                            break;
                        case NavMessageIds.TIMEGPS:
                            processNavTimegps();
                            break;
                    }
                    break;
                case ClassIds.RXM:
                    messageIdString = Enum.GetName(typeof(RxmMessageIds), _id);
                    switch ((RxmMessageIds)_id)
                    {
                        case RxmMessageIds.SVSI:
                            processRxmSvsi();
                            break;
                    }
                    break;
                case ClassIds.INF:
                    messageIdString = Enum.GetName(typeof(InfMessageIds), _id);
                    break;
                case ClassIds.ACK:
                    messageIdString = Enum.GetName(typeof(AckMessageIds), _id);
                    break;
                case ClassIds.CFG:
                    messageIdString = Enum.GetName(typeof(CfgMessageIds), _id);
                    break;
                case ClassIds.MON:
                    messageIdString = Enum.GetName(typeof(MonMessageIds), _id);
                    switch ((MonMessageIds)_id)
                    {
                        case MonMessageIds.HW:
                            processMonHw();
                            break;
                    }
                    break;
                case ClassIds.AID:
                    messageIdString = Enum.GetName(typeof(AidMessageIds), _id);
                    switch ((AidMessageIds)_id)
                    {
                        case AidMessageIds.INI:
                            // Forwarding happens only while aiding runs and the payload covers the
                            // fixed layout. INI also stamps the helper's receive time before the
                            // decoded packet is passed on.
                            if (_gpsUBloxAid != null && payloadHas(48))
                            {
                                _gpsUBloxAid.Rcvr.TimeStamp = DateTime.Now;
                                _gpsUBloxAid.Rcvr.takePacket(PacketAidIni.processAidIni(_contents, 0), true);
                            }
                            break;
                        case AidMessageIds.HUI:
                            if (_gpsUBloxAid != null && payloadHas(72))
                            {
                                _gpsUBloxAid.Rcvr.takePacket(PacketAidHui.processAidHui(_contents, 0), true);
                            }
                            break;
                        case AidMessageIds.ALM:
                            if (_gpsUBloxAid != null && payloadHas(8))
                            {
                                _gpsUBloxAid.Rcvr.takePacket(PacketAidAlm.processAidAlm(_contents, 0), true);
                            }
                            break;
                        case AidMessageIds.EPH:
                            if (_gpsUBloxAid != null && payloadHas(8))
                            {
                                _gpsUBloxAid.Rcvr.takePacket(PacketAidEph.processAidEph(_contents, 0), true);
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case ClassIds.TIM:
                    messageIdString = Enum.GetName(typeof(TimMessageIds), _id);
                    break;
                default:
                    messageIdString = "N/A";
                    break;
            };

            // Runs after every valid frame, using _fixType as last set by STATUS or SOL, so the
            // flag is refreshed even by frames that never change the fix.
            if (_fixType == 3)
            {
                ThreeDLock.set();
            }
            else
            {
                ThreeDLock.clear();
            }

            logger.Debug("processPacket: Processed packet: " + classString + "," + messageIdString);
        }

        private bool payloadHas(int length)
        {
            return _contents != null && _contents.Length >= length;
        }

        /// <summary>
        /// Longitude at 4, latitude at 8 and altitude at 16; bytes 12 to 15 are not read. Scaling:
        /// raw 473977418 gives 47.3977418, and altitude 412345 gives 412.345. Marks epoch bit 1.
        /// </summary>
        private void processNavPosllh()
        {
            if (!payloadHas(20))
            {
                return;
            }
            int l = _endien.ToInt32(_contents, 4);
            double dVal = l / 1e7;
            _lon = dVal;
            l = _endien.ToInt32(_contents, 8);
            dVal = l / 1e7;
            _lat = dVal;
            l = _endien.ToInt32(_contents, 16);
            dVal = l / 1e3;
            _altitude = (float)dVal;
            checkDataSet(1);
        }

        /// <summary>
        /// Reads the fix byte at offset 4 and marks epoch bit 2, the same bit SOL marks.
        /// </summary>
        private void processNavStatus()
        {
            if (!payloadHas(5))
            {
                return;
            }
            byte bVal = _endien.ToUByte(_contents, 4);
            switch (bVal)
            {
                case 2:
                    _fixType = 2;
                    break;
                case 3:
                    _fixType = 3;
                    break;
                default:
                    _fixType = 1;
                    break;
            }
            checkDataSet(2);
        }

        /// <summary>
        /// Four 2-byte values at 6, 8, 10 and 12, each divided by 100: raw 135 gives 1.35. No epoch
        /// bit is marked and GpsFrame has no DOP fields, so these values are only available through
        /// the accessors.
        /// </summary>
        private void processNavDop()
        {
            if (!payloadHas(14))
            {
                return;
            }
            ushort uasVal = _endien.ToUInt16(_contents, 6);
            _pdop = (float)uasVal / 100;
            uasVal = _endien.ToUInt16(_contents, 8);
            _tdop = (float)uasVal / 100;
            uasVal = _endien.ToUInt16(_contents, 10);
            _vdop = (float)uasVal / 100;
            uasVal = _endien.ToUInt16(_contents, 12);
            _hdop = (float)uasVal / 100;
        }

        /// <summary>
        /// Sets the same epoch bit 2 as STATUS, so either message fulfils that part of the epoch.
        /// It also refreshes the fix type, the time and the tracked-satellite count.
        /// </summary>
        private void processNavSol()
        {
            if (!payloadHas(48))
            {
                return;
            }
            byte bVal = _endien.ToUByte(_contents, 10);
            switch (bVal)
            {
                case 2:
                    _fixType = 2;
                    break;
                case 3:
                    _fixType = 3;
                    break;
                default:
                    _fixType = 1;
                    break;
            }

            short gpsWeek = _endien.ToInt16(_contents, 8);
            uint spear = _endien.ToUInt32(_contents, 0);
            int fspear = _endien.ToInt32(_contents, 4);
            // Whole milliseconds plus a signed nanosecond correction: spear 345600000 with fspear
            // -250000 gives 345600 - 0.00025 = 345599.99975 seconds into the week.
            double gpsTow = (double)spear / 1000.0 + (((double)fspear) / 1000000000.0);
            _time = getUtc(gpsWeek, gpsTow);
            // Byte 47 is the last byte covered by the 48-byte length check above.
            _satellitesTracked = (sbyte)_endien.ToUByte(_contents, 47);
            checkDataSet(2);
        }

        /// <summary>
        /// Only marks epoch bit 4, the same bit SVINFO marks.
        /// </summary>
        private void processNavTimegps()
        {
            if (!payloadHas(4))
            {
                return;
            }
            checkDataSet(4);
        }

        /// <summary>
        /// Speed is read unsigned from offset 20 and divided by 100, heading signed from offset 24
        /// and divided by 100000: raw 1234 gives 12.34, and 4500000 gives 45.0. Marks epoch bit 8.
        /// </summary>
        private void processNavVelned()
        {
            if (!payloadHas(28))
            {
                return;
            }
            uint l = _endien.ToUInt32(_contents, 20);
            double dVal = l / 100.0;
            _velocity = (float)dVal;
            long dl = _endien.ToInt32(_contents, 24);
            dVal = dl / 100000.0;
            _heading = dVal;
            checkDataSet(8);
        }

        private void processNavSvinfo()
        {
            if (!payloadHas(8))
            {
                return;
            }
            // The count is the smaller of the byte at 4 and the number of whole 12-byte blocks
            // after the 8-byte header, then clamped to 127. For example, a 68-byte payload that
            // claims 7 yields 5. Within block n, Svid is read at 9 + 12n, Quality at 11 + 12n and
            // Cno at 12 + 12n.
            int count = Math.Min((int)_endien.ToUByte(_contents, 4), (_contents.Length - 8) / 12);
            _satellitesVisible = (sbyte)Math.Min(count, (int)sbyte.MaxValue);
            _gpsSatelliteFrame.N = _satellitesVisible;
            _gpsSatelliteFrame.Svid = new byte[_satellitesVisible];
            _gpsSatelliteFrame.Cno = new byte[_satellitesVisible];
            _gpsSatelliteFrame.Quality = new byte[_satellitesVisible];
            for (int n = 0; n < _satellitesVisible; n++)
            {
                _gpsSatelliteFrame.Svid[n] = _endien.ToUByte(_contents, 9 + 12 * n);
                _gpsSatelliteFrame.Cno[n] = _endien.ToUByte(_contents, 12 + 12 * n);
                _gpsSatelliteFrame.Quality[n] = _endien.ToUByte(_contents, 11 + 12 * n);
            }
            // The satellite frame is queued at once, independently of the epoch mask that gates
            // GpsFrame.
            _returnFrames.Add(_gpsSatelliteFrame);
            checkDataSet(4);
        }

        /// <summary>
        /// Maps the byte at offset 20 to 0, 2 or 1 for raw 2, 3 or 4, and to -1 for anything else.
        /// </summary>
        private void processMonHw()
        {
            if (!payloadHas(21))
            {
                return;
            }
            _antennaStatus = _endien.ToUByte(_contents, 20);
            switch (_antennaStatus)
            {
                case 2:
                    _antennaStatus = 0;
                    break;
                case 3:
                    _antennaStatus = 2;
                    break;
                case 4:
                    _antennaStatus = 1;
                    break;
                default:
                    _antennaStatus = -1;
                    break;
            }
        }

        private static DateTime getUtc(int week, double tow)
        {
            // Seconds since the GPS epoch (1980/01/06 00:00:00)
            double nowinsecs = week * 604800L + tow;
            // Seconds from 0001/01/01 to the GPS epoch.
            nowinsecs += 62451561600;
            // DateTime ticks are 100 ns, hence the factor 10^7. For week 2 and tow 10.5 the sum is
            // 2×604800 + 10.5 = 1209610.5 s after the epoch before the offset is added. The result
            // is marked Utc with no further adjustment.
            long tweak = (long)(nowinsecs * 10000000);
            DateTime time = new DateTime(tweak, DateTimeKind.Utc);
            return time;
        }

        private void checkDataSet(uint mask)
        {
            // The first four payload bytes act as the epoch key for every message type that calls
            // this.
            uint l = _endien.ToUInt32(_contents, 0);
            if (_itow != l)
            {
                _dataSetBits = 0;
                _itow = l;
            }
            _dataSetBits |= mask;
            // Example: POSLLH (1), SOL (2), SVINFO (4) and VELNED (8) arriving with the same key
            // reach 0xF and send one GpsFrame.
            if (_dataSetBits == 0xf)
            {
                sendGpsFrame();
                // Bumping 0xF to 0x10 means later bits from the same epoch can only reach values
                // from 0x10 to 0x1F, never 0xF again, so at most one GpsFrame goes out per key.
                _dataSetBits++;
            }
        }

        private void processRxmSvsi()
        {
            if (!payloadHas(7))
            {
                return;
            }
            // Shares _satellitesVisible with SVINFO, so whichever of the two was decoded last
            // supplies the count.
            _satellitesVisible = (sbyte)_endien.ToUByte(_contents, 6);
        }

        /// <summary>
        /// Copies the cached values into the reused frame and queues it; the DOP values and antenna
        /// status are not part of it.
        /// </summary>
        private void sendGpsFrame()
        {
            _gpsFrame.Altitude = _altitude;
            _gpsFrame.GpsTime = _time;
            _gpsFrame.Heading = _heading;
            _gpsFrame.Lat = _lat;
            _gpsFrame.Lon = _lon;
            _gpsFrame.SatellitesTracked = _satellitesTracked;
            _gpsFrame.SatellitesVisible = _satellitesVisible;
            _gpsFrame.Type = (sbyte)_fixType;
            _gpsFrame.Velocity = _velocity;
            _gpsFrame.PercentComplete = _percentComplete;
            _returnFrames.Add(_gpsFrame);
        }

        private byte getByte(IReadOnlyList<uint> data, int size)
        {
            if (_wordPtr < data.Count && _byteCount < size)
            {
                // Example: data = [ts, 3, 0x000B62B5] gives B5, then 62, then 0B. A fourth call
                // sets _eof and returns 0, and since 0 is also a valid byte, every caller checks
                // _eof rather than the value.
                byte b = (byte)((data[_wordPtr] >> (_bytePtr * 8)) & 0xff);
                _byteCount++;
                if (++_bytePtr > 3)
                {
                    _bytePtr = 0;
                    _wordPtr++;
                }
                return b;
            }
            _eof = true;
            return 0;
        }

        /// <summary>
        /// Returns the timestamp word of the most recent decodeData call.
        /// </summary>
        public uint timeStamp()
        {
            return _timeStamp;
        }

        /// <summary>
        /// 0 before any MON-HW frame is decoded, which is also the value mapped from raw 2;
        /// afterwards 0, 1, 2 or -1.
        /// </summary>
        public int antennaStatus()
        {
            return _antennaStatus;
        }

        public int fix()
        {
            return _fixType;
        }

        public float pdop()
        {
            return _pdop;
        }

        public float hdop()
        {
            return _hdop;
        }

        public float vdop()
        {
            return _vdop;
        }

        public float tdop()
        {
            return _tdop;
        }

        public double latitude()
        {
            return _lat;
        }

        public double longitude()
        {
            return _lon;
        }

        /// <summary>
        /// Returns the tracked count taken from SOL, not the visible count set by SVINFO or SVSI.
        /// </summary>
        public int satellites()
        {
            return _satellitesTracked;
        }

        public float percentComplete()
        {
            return _percentComplete;
        }

        /// <summary>
        /// The value is copied into every GpsFrame sent after this call.
        /// </summary>
        internal void setPercentComplete(float p)
        {
            _percentComplete = p;
        }
    }
}
