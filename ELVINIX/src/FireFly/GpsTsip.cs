/*
 * Decodes a buffer of byte-stuffed GPS serial data into one GpsFrame per call. decodeData takes a
 * timestamp word, a byte count and packed 32-bit words, and pulls bytes through getByte. A
 * two-state parser finds a DLE, reads an ID, asks createPacket for a typed packet and fills that
 * packet's buffer until DLE ETX. Parser state, the current packet and a pending DLE are kept in
 * fields, so a packet cut off at the end of one buffer continues in the next call. Completed
 * packets that pass their length and sane() checks are copied into the frame and into fields read
 * by the accessor methods.
 */
using ELVINIX.Common;

namespace ELVINIX.FireFly
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Frames;

    /// <summary>
    /// One instance must receive buffers in stream order, and calls on it must not overlap, because
    /// every parse field is shared between calls and nothing here locks them.
    /// </summary>
    internal class GpsTsip : IGpsDevice
    {
        /// <summary>
        /// Reused by every call: it is cleared and refilled with one frame, so a caller that keeps
        /// the returned list across calls sees its contents replaced.
        /// </summary>
        private readonly List<FrameBase> _returnFrames = new List<FrameBase>(5);
        /// <summary>
        /// Passed to each GpsFrame created in decodeData.
        /// </summary>
        private readonly int _measurementId;

        public GpsTsip(int measurementId)
        {
            this._measurementId = measurementId;
        }

        /// <summary>
        /// Expects data[0] to hold a timestamp, data[1] the number of valid payload bytes, and
        /// data[2] onward the payload packed four bytes per word. Returns null for null or
        /// shorter-than-two input; otherwise it returns the shared list holding one frame, even
        /// when no packet completed.
        /// </summary>
        public List<FrameBase> decodeData(List<uint> data)
        {
            string decodedBytes = "";
            // Rejecting here leaves _returnFrames and all parse state exactly as the previous call
            // left them.
            if (data == null || data.Count < 2)
            {
                decodedBytes = @"SuperDuperFly\FireFly\GPS_TSIP.cs::decodeData: Error decoding data. Data is null or too small";
                _logger.Debug("GPS Message: " + decodedBytes);
                return null;
            }
            _returnFrames.Clear();
            var frame = new GpsFrame(this._measurementId);

            // Byte reading restarts at the first payload word on each call, but _state, _packet,
            // _byteIndex and _savedDle are not reset, which lets an unfinished packet continue.
            this._bytePtr = 0;
            this._wordPtr = 2;
            this._byteCount = 0;
            this._eof = false;

            // Collects the packets completed in this call, in arrival order.
            var list = new ArrayList(10);

            this._timeStamp = data[0];
            // Counts bytes, not words: with length 5, only the first byte of the second payload
            // word is read and the rest of that word is ignored.
            var length = (int)data[1];

            // Runs until getByte reports the end of the buffer; either state can stop partway
            // through once _eof turns true.
            while (!this._eof)
            {
                // The state carries over from the previous call, so a call can begin in
                // STATE_BODY.
                switch (_state)
                {
                    case States.STATE_START:
                        decodedBytes = "";
                        this._dataByte = 0;

                        // look for DLE
                        while (this._dataByte != (int)CharConst.DLE && !this._eof)
                        {
                            // Bytes before the DLE are skipped; they appear only in the debug hex
                            // dump.
                            this._dataByte = this.getByte(data, length);
                            decodedBytes += this._dataByte.ToString("X2") + " ";
                        }

                        // get the ID
                        this._id = this.getByte(data, length);
                        decodedBytes += this._id.ToString("X2") + " ";

                        // If the buffer ended during the search, _id is the 0 that getByte returns
                        // at the end, createPacket gives null and the state stays STATE_START. IDs
                        // without a packet class also drop back to the DLE search.
                        this._packet = createPacket(this._id);
                        this._state = this._packet == null ? States.STATE_START : States.STATE_BODY;

                        break;
                    case States.STATE_BODY:
                        this._discard = "";

                        byte[] dataBytes;
                        if (this._packet != null)
                        {
                            // A packet that already has a buffer keeps filling it from the
                            // retained _byteIndex, which is how a packet interrupted at the end of
                            // a call is resumed. A new packet gets a buffer of its declared size,
                            // starting at index 0.
                            if (this._packet.data != null)
                            {
                                dataBytes = this._packet.data;
                            }
                            else
                            {
                                dataBytes = new byte[this._packet.size];
                                this._byteIndex = 0;
                            }
                        }
                        else
                        {
                            this._discard = "Packet class null";
                            this._state = States.STATE_START;
                            break;
                        }
                        // Reads one payload byte per pass. Plain bytes are stored. A DLE looks at
                        // the following byte to choose between a literal 0x10, the ETX end mark or
                        // a new packet ID.
                        while (true)
                        {
                            this._dataByte = this.getByte(data, length);
                            if (this._eof)
                            {
                                // The partial buffer is stored on the packet and the state is left
                                // in STATE_BODY, so the next call appends to it; the discard text
                                // keeps it out of this call's list and logs a warning.
                                this._discard = "End of data";
                                this._state = States.STATE_BODY; /* try to restart */
                                this._packet.data = dataBytes;
                                break;
                            }

                            decodedBytes += this._dataByte.ToString("X2") + " ";

                            if (this._dataByte != (int)CharConst.DLE && !this._savedDle)
                            {
                                // Example: a PacketVelocity has size 20, so a 21st plain byte
                                // abandons the packet and returns to the DLE search.
                                if (this._byteIndex >= this._packet.size)
                                {
                                    this._discard = "Too many Bytes";
                                    this._state = States.STATE_START;

                                    break;
                                }

                                dataBytes[this._byteIndex++] = this._dataByte;

                                continue;
                            }

                            // When _savedDle is set, the DLE was the last byte of the previous
                            // call, so the byte read at the top of the loop is already the one
                            // that follows it.
                            if (!this._savedDle)
                            {
                                this._dataByte = this.getByte(data, length);
                            }
                            if (this._eof)
                            {
                                this._discard = "eof after DLE";
                                this._packet.data = dataBytes;
                                // Remembers the DLE so the next call treats its first byte as the
                                // one after it; _state stays STATE_BODY.
                                this._savedDle = true;

                                break;
                            }

                            this._savedDle = false;                   
                            decodedBytes += this._dataByte.ToString("X2") + " ";

                            // A doubled DLE, 10 10, stores a single 0x10 byte in the payload.
                            if (this._dataByte == (int)CharConst.DLE)
                            {
                                // We dump the DLE and consider it part of the message

                                if (this._byteIndex < this._packet.size)
                                {
                                    dataBytes[this._byteIndex++] = this._dataByte;
                                    continue;
                                }
                                this._discard = "Too many bytes";
                                this._state = States.STATE_START;
                                break;
                            }

                            //If the next byte is not ETX, it is the next packet ID
                            if (this._dataByte != (int)CharConst.ETX)
                            {
                                // The unfinished packet is dropped, since its discard text is set
                                // below, and a fresh packet for the new ID is parsed next.
                                // Example: a DLE followed by 0x56 switches to a PacketVelocity.
                                this._id = this._dataByte;
                                this._packet = createPacket(this._id);

                                if (this._packet == null)
                                {
                                    this._state = States.STATE_START;
                                    this._discard = "Found new ID but invalid";
                                    break;
                                }
                                this._state = States.STATE_BODY;
                                this._discard = "Found new ID";
                            }

                            // Reaching this point with _discard still empty means DLE ETX ended
                            // the packet normally.
                            break;
                        }

                        // usedBytes and data are set before sane() runs, because the checks read
                        // the payload and PacketPositionDouble chooses the width of its time field
                        // from usedBytes.
                        if (this._discard == "" && this._packet != null)
                        {
                            this._packet.usedBytes = this._byteIndex;

                            // Example: a PacketSatellitesInView needs 17 bytes, so one that ends
                            // after 16 is rejected here; the sanity check still runs afterwards.
                            if(this._packet.usedBytes < this._packet.min)
                            {
                                this._discard = "Too few bytes";
                            }

                            this._packet.data = dataBytes;

                            if (!this._packet.sane())
                            {
                                this._discard = "Failed sanity check";
                            }
                        }

                        // Writes one debug line per body pass, holding the hex of every byte read
                        // since the last dump, skipped bytes included.
                        _logger.Debug("GPS Message: " + decodedBytes);
                        decodedBytes = "";

                        // Rejected packets are only logged; the state stays wherever the branches
                        // above left it.
                        if (this._discard != "")
                        {
                            _logger.Warn("Parse message: " + this._discard);
                        }
                        else
                        {
                            if (this._packet != null)
                            {
                                list.Add(this._packet);
                            }

                            // we have the complete packet, start over
                            this._state = States.STATE_START;
                        }
                        break;
                }

            }

            // Packets are applied in arrival order, so a later packet of the same type overwrites
            // the frame fields set by an earlier one. Time, health, machine ID and satellite
            // system packets are parsed and checked but not copied into the frame.
            foreach (var packet in list)
                switch (((GpsPacket)packet).id)
                {
                    case (byte)PacketType.PKT_ALL_IN_VIEW_SATELLITES:
                        var viewPacket = (PacketSatellitesInView)packet;
                        // numSVs comes from the upper four bits of one byte, so the count runs
                        // from 0 to 15 and fits an sbyte; the same value is used for both tracked
                        // and visible.
                        frame.SatellitesTracked = (sbyte)viewPacket.numSVs;
                        frame.SatellitesVisible = (sbyte)viewPacket.numSVs;

                        this._satellites = frame.SatellitesTracked;

                        // Example: mode 3 gives Type 2, while modes 5 through 7 fall to the
                        // default and give 0.
                        switch (viewPacket.mode)
                        {
                            case 0x0:
                                frame.Type = -1; // No fix
                                break;
                            case 0x1:
                                frame.Type = 0; // GPS Fix
                                break;
                            case 0x2:
                            case 0x3:
                                frame.Type = 2; // DGPS Fix
                                break;
                            case 0x4:
                                frame.Type = 3; // PPS fix
                                break;
                            default:
                                frame.Type = 0; // invalid
                                break;
                        }

                        this._fix = frame.Type;
                        // The DOP values are kept only in fields for the accessors; the frame does
                        // not receive them.
                        this._pdop = viewPacket.pdop;
                        this._vdop = viewPacket.vdop;
                        this._hdop = viewPacket.hdop;
                        this._tdop = viewPacket.tdop;
                        break;
                    case (byte)PacketType.PKT_POSITION_RPT:
                        var positionPacket = (PacketPosition)packet;
                        // Latitude and longitude arrive already converted to degrees by the packet
                        // class.
                        frame.Altitude = positionPacket.altitude;
                        frame.Lat = positionPacket.latitude;
                        this._latitude = positionPacket.latitude;
                        frame.Lon = positionPacket.longitude;
                        this._longitude = positionPacket.longitude;
                        // timeOfFix is seconds into the GPS week; convertGpsSeconds places it in
                        // the current UTC week.
                        frame.GpsTime = GpsTsip.convertGpsSeconds(positionPacket.timeOfFix);
                        break;
                    case (byte)PacketType.PKT_POSITION_DOUBLE_RPT:
                        var positionDoublePacket = (PacketPositionDouble)packet;
                        frame.Altitude = positionDoublePacket.altitude;
                        frame.Lat = positionDoublePacket.latitude;
                        this._latitude = positionDoublePacket.latitude;
                        frame.Lon = positionDoublePacket.longitude;
                        this._longitude = positionDoublePacket.longitude;
                        // Same mapping as the single-precision report, using double values.
                        frame.GpsTime = GpsTsip.convertGpsSeconds(positionDoublePacket.timeOfFix);
                        break;
                    case (byte)PacketType.PKT_VELOCITY_FIX:
                        var velocityPacket = (PacketVelocity)packet;
                        // Speed is the length of the east, north and up vector; for example, 3, 4
                        // and 0 give 5.
                        frame.Velocity = Math.Sqrt(Math.Pow(velocityPacket.east, 2.0) + Math.Pow(velocityPacket.north, 2.0) + Math.Pow(velocityPacket.up, 2.0));
                        break;
                }

            // Reset on every call and set nowhere else here, so antennaStatus() reports 0 after
            // any decode.
            this._antennaStatus = 0;
            // One frame is added even when no packet completed, leaving its fields at whatever
            // GpsFrame starts them with.
            this._returnFrames.Add(frame);
            return this._returnFrames;
        }

        /// <summary>
        /// Splits seconds into days, hours, minutes and whole seconds, counted from the start
        /// (Sunday 00:00 UTC) of the current GPS week. Example: 90061 s gives Monday, 01:01:01.
        /// </summary>
        private static DateTime convertGpsSeconds(double gpsSeconds)
        {
            int days = (int)(gpsSeconds / 86400.0);
            double seconds = gpsSeconds - (days * 86400);
            int hours = (int)(seconds / 3600.0);
            seconds -= (hours * 3600);
            int minutes = (int)(seconds / 60.0);
            int secondsInt = (int)(seconds - ((double)minutes * 60.0));
            // Round-trips the local clock through UTC file time, which gives the current time as a
            // UTC DateTime, so the week start below is the UTC Sunday.
            DateTime date = DateTime.FromFileTimeUtc(DateTime.Now.ToFileTimeUtc());

            // Fractional seconds are dropped. The day is the day of the week, so it counts from
            // this week's Sunday, not from the first of the month.
            DateTime weekStart = date.Date.AddDays(-(int)date.DayOfWeek);
            // Values of days above 6 are not wrapped; AddDays moves the result into a later week.
            return new DateTime(weekStart.Year, weekStart.Month, weekStart.Day, hours, minutes, secondsInt).AddDays(days);
        }

        /// <summary>
        /// Builds the framed I/O options command sent to the receiver.
        /// </summary>
        public class PacketIoOptions
        {
            public static List<byte> byteCommand()
            {
                // Frame layout: DLE, command ID, four option bytes, DLE, ETX. None of the option
                // bytes equals 0x10, so no DLE doubling is needed; an option byte of 0x10 would
                // have to be doubled. The list is passed to GpsUBlox.littleEndianIt before being
                // returned.
                var command = new List<byte>(104) { (int)CharConst.DLE, (byte)PacketType.PKT_IO_OPTIONS_CMD, 22, 0x2, 0x1, 0x0, (int)CharConst.DLE, (int)CharConst.ETX };

                GpsUBlox.littleEndianIt(command);
                return command;
            }
        }

        /// <summary>
        /// The parser's position in the framing: hunting for a packet start, or reading the body of
        /// a known packet.
        /// </summary>
        private enum States
        {
            STATE_START,
            STATE_BODY
        }

        /// <summary>
        /// Bytes come out of each word lowest first, so word 0x44332211 yields 11, 22, 33, 44.
        /// Reading stops when the words run out or when length bytes have been taken, whichever
        /// comes first. At that point _eof is set and 0 is returned, so callers must check _eof
        /// rather than the value.
        /// </summary>
        private byte getByte(IList data, int length)
        {
            if ((this._wordPtr < data.Count) && (this._byteCount < length))
            {
                byte b = (byte)((uint)data[this._wordPtr] >> (this._bytePtr * 8));
                this._byteCount++;
                b &= 0xFF;
                this._bytePtr++;
                if (this._bytePtr > 3)
                {
                    this._bytePtr = 0;
                    this._wordPtr++;
                }

                return b;
            }

            this._eof = true;
            return 0;
        }

        /// <summary>
        /// A DLE starts a packet and escapes the byte after it; DLE followed by ETX ends a packet.
        /// </summary>
        private enum CharConst : byte
        {
            DLE = 0x10,
            ETX = 0x03,
        }

        /// <summary>
        /// Packet IDs as they appear right after the starting DLE.
        /// </summary>
        public enum PacketType : byte
        {
            PKT_GET_TIME_CMD = 0x21,
            PKT_REQUEST_HEALTH_CMD = 0x26,
            PKT_SET_TIME_CMD = 0x2E,
            PKT_INITIAL_POSITION_CMD = 0x32,
            PKT_IO_OPTIONS_CMD = 0x35,
            PKT_SATELLITE_SYSTEM_DATA_CMD = 0x38,
            PKT_TIME_RPT = 0x41,
            PKT_HEALTH_RPT = 0x46,
            PKT_POSITION_RPT = 0x4A,
            PKT_MACHINE_ID_AND_STATUS = 0x4B,
            PKT_IO_OPTIONS_RPT = 0x55,
            PKT_VELOCITY_FIX = 0x56,
            PKT_SATELLITE_SYSTEM_DATA_RPT = 0x58,
            PKT_ALL_IN_VIEW_SATELLITES = 0x6d,
            PKT_DIFF_POSITION_FIX_MODE = 0x82,
            PKT_POSITION_DOUBLE_RPT = 0x84,
            PKT_NONE = 0x00                             /* No Packet */
        }

        /// <summary>
        /// Returns a packet object only for report IDs whose layout is defined in GpsPacket.cs.
        /// Command IDs, the I/O options report, the fix mode report, PKT_NONE and unlisted IDs give
        /// null, which sends the parser back to the DLE search.
        /// </summary>
        private static GpsPacket createPacket(byte id)
        {
            switch (id)
            {
                case (byte)PacketType.PKT_NONE:
                    break;
                case (byte)PacketType.PKT_INITIAL_POSITION_CMD:
                    break;
                case (byte)PacketType.PKT_IO_OPTIONS_CMD:
                    break;
                case (byte)PacketType.PKT_SET_TIME_CMD:
                    break;
                case (byte)PacketType.PKT_REQUEST_HEALTH_CMD:
                    break;
                case (byte)PacketType.PKT_GET_TIME_CMD:
                    break;
                case (byte)PacketType.PKT_SATELLITE_SYSTEM_DATA_CMD:
                    break;
                case (byte)PacketType.PKT_TIME_RPT:
                    return new PacketTimeRpt(id);
                case (byte)PacketType.PKT_HEALTH_RPT:
                    return new PacketHealth(id);
                case (byte)PacketType.PKT_POSITION_RPT:
                    return new PacketPosition(id);
                case (byte)PacketType.PKT_MACHINE_ID_AND_STATUS:
                    return new PacketMachineIdAndStatus(id);
                case (byte)PacketType.PKT_IO_OPTIONS_RPT:
                    break;
                case (byte)PacketType.PKT_VELOCITY_FIX:
                    return new PacketVelocity(id);
                case (byte)PacketType.PKT_SATELLITE_SYSTEM_DATA_RPT:
                    return new PacketSatelliteSystemData(id);
                case (byte)PacketType.PKT_ALL_IN_VIEW_SATELLITES:
                    return new PacketSatellitesInView(id);
                case (byte)PacketType.PKT_DIFF_POSITION_FIX_MODE:
                    break;
                case (byte)PacketType.PKT_POSITION_DOUBLE_RPT:
                    return new PacketPositionDouble(id);
            }

            return null;
        }

        //****************************************************
        //                  Public Methods beyond interface
        //****************************************************

        public uint timeStamp()
        {
            // Returns data[0] from the last call that passed the length check.
            return this._timeStamp;
        }

        public int antennaStatus()
        {
            return this._antennaStatus;
        }

        /// <summary>
        /// This and the accessors below return values from the last accepted packet that carried
        /// them, possibly from an earlier call, because decodeData never clears them; fix is -1, 0,
        /// 2 or 3.
        /// </summary>
        public int fix()
        {
            return this._fix;
        }

        public float pdop()
        {
            return this._pdop;
        }

        public float hdop()
        {
            return this._hdop;
        }

        public float vdop()
        {
            return this._vdop;
        }

        public float tdop()
        {
            return this._tdop;
        }

        public double latitude()
        {
            return this._latitude;
        }

        public double longitude()
        {
            return this._longitude;
        }

        public int satellites()
        {
            return this._satellites;
        }

        public float percentComplete()
        {
            // Constant 1.0; nothing in this decoder tracks progress.
            return 1.0f;
        }

        //******************************************
        //           Member Fields
        //******************************************
        private int _bytePtr;
        /// <summary>
        /// Together with _bytePtr (0 to 3, the byte inside the word), this is the read position; it
        /// starts at 2 to skip the timestamp and length words.
        /// </summary>
        private int _wordPtr;
        /// <summary>
        /// Bytes taken in this call, compared against data[1].
        /// </summary>
        private int _byteCount;
        private bool _eof;

        private byte _id;
        /// <summary>
        /// This field and those through _savedDle survive between calls and carry an unfinished
        /// packet into the next buffer.
        /// </summary>
        private States _state;
        private byte _dataByte;
        private GpsPacket _packet;
        /// <summary>
        /// Next write position in the current packet's buffer.
        /// </summary>
        private int _byteIndex;
        /// <summary>
        /// Set when the buffer ended right after a DLE.
        /// </summary>
        private bool _savedDle;
        /// <summary>
        /// Empty means the current packet is accepted; any text is the rejection reason and is
        /// logged as a warning.
        /// </summary>
        private string _discard = "";

        private int _antennaStatus;
        private int _fix;
        private int _satellites;
        private float _pdop;
        private float _hdop;
        private float _vdop;
        private float _tdop;
        private uint _timeStamp;
        private double _latitude;
        private double _longitude;

        private static readonly Logger _logger = Logger.GetLogger(typeof(GpsTsip));
    }
}
