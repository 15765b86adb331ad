/*
 * Typed views over the payload bytes of parsed GPS packets. A base class holds the ID, the buffer,
 * the declared capacity, the minimum accepted length and the used byte count. Each subclass reads
 * big-endian fields at fixed offsets and may override sane() to reject implausible values.
 * ByteConverter decodes big-endian values by writing bytes into an explicit-layout struct in
 * reverse order and reading the overlapping float, double or short.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Size is the buffer capacity the parser allocates, Min is the fewest payload bytes it accepts,
/// and UsedBytes is how many it actually stored.
/// </summary>
public abstract class GpsPacket
{
    protected byte Id;
    protected byte[] Data;
    protected int Size;
    protected int Min;
    protected int UsedBytes;

    protected GpsPacket(byte id)
    {
        this.Id = id;
    }

    public virtual bool sane()
    {
        return true;
    }

    /// <summary>
    /// Leaves Id at 0 and every size at 0.
    /// </summary>
    protected GpsPacket() { }

    /// <summary>
    /// Every field getter in the subclasses reads this buffer, so reading one before a buffer is
    /// assigned throws NullReferenceException.
    /// </summary>
    public byte[] data
    {
        set
        {
            this.Data = value;
        }
        get
        {
            return this.Data;
        }
    }

    public byte id
    {
        get
        {
            return this.Id;
        }
    }

    public int size
    {
        get
        {
            return this.Size;
        }
    }

    public int min
    {
        get
        {
            return this.Min;
        }
    }

    /// <summary>
    /// May be smaller than the buffer length; only PacketPositionDouble consults it when reading
    /// fields.
    /// </summary>
    public int usedBytes
    {
        get
        {
            return this.UsedBytes;
        }
        set
        {
            this.UsedBytes = value;
        }
    }
}

/// <summary>
/// Layout: a float at offset 0, a short at 4 and a float at 6, which is 10 bytes in all.
/// </summary>
public class PacketTimeRpt : GpsPacket
{
    public PacketTimeRpt(byte id)
        : base(id)
    {
        this.Size = 10;
        this.Min = 10;
    }

    public float timeOfWeek
    {
        get
        {
            return (ByteConverter.float32B(this.Data, 0));
        }
    }

    public short weekNumber
    {
        get
        {
            return (ByteConverter.int16B(this.Data, 4));
        }
    }

    public float gpsUtcOffset
    {
        get
        {
            return (ByteConverter.float32B(this.Data, 6));
        }
    }

    public override bool sane()
    {
        // Time of week must lie strictly between 0.000001 and 1000000; the offset must be below
        // 1000 and either exactly zero or above 0.001, so any negative offset fails.
        return (this.timeOfWeek < 1000000.0 && this.timeOfWeek > 0.000001) &&
            (this.gpsUtcOffset < 1000.0 && (this.gpsUtcOffset == 0.0 || this.gpsUtcOffset > 0.001));
    }
}

/// <summary>
/// Three bytes of status flags; byte 0 is not read by any property.
/// </summary>
public class PacketMachineIdAndStatus : GpsPacket
{
    public PacketMachineIdAndStatus(byte id)
        : base(id)
    {
        this.Size = 3;
        this.Min = 3;
    }

    public bool rtcNotAvailable
    {
        get
        {
            return ((this.Data[1] & 0x02) != 0);
        }
    }

    public bool almanacNotCurrent
    {
        get
        {
            return ((this.Data[1] & 0x08) != 0);
        }
    }

    public bool superPacketsSupported
    {
        get
        {
            return ((this.Data[2] & 0x08) != 0);
        }
    }
}

/// <summary>
/// Twelve bytes of velocity floats plus the time float at offset 16; offsets 12 to 15 are not read.
/// </summary>
public class PacketVelocity : GpsPacket
{
    public PacketVelocity(byte id)
        : base(id)
    {
        this.Size = 20;
        this.Min = 20;
    }

    public float east
    {
        get
        {
            return ByteConverter.float32B(this.Data, 0);
        }
    }

    public float north
    {
        get
        {
            return ByteConverter.float32B(this.Data, 4);
        }
    }

    public float up
    {
        get
        {
            return ByteConverter.float32B(this.Data, 8);
        }
    }

    /// <summary>
    /// Used only by sane().
    /// </summary>
    private float timeOfFix
    {
        get
        {
            return ByteConverter.float32B(this.Data, 16);
        }
    }

    public override bool sane()
    {
        var eastValue = Math.Abs(east);
        var northValue = Math.Abs(north);
        var upValue = Math.Abs(up);
        var fixValue = timeOfFix;

        // Each component's magnitude must be below 1000 and either exactly zero or above 0.000001,
        // and the time must be strictly positive and below 1000000. Example: east of -12.5 gives
        // 12.5 and passes.
        return (eastValue < 1000.0 && (eastValue == 0.0 || eastValue > 0.000001)) &&
            (northValue < 1000.0 && (northValue == 0.0 || northValue > 0.000001)) &&
            (upValue < 1000.0 && (upValue == 0.0 || upValue > 0.000001)) &&
            (fixValue < 1000000.0 && fixValue > 0.000001);
    }
}

public class PacketHealth : GpsPacket
{
    public PacketHealth(byte id)
        : base(id)
    {
        this.Size = 2;
        this.Min = 2;
    }

    public byte status
    {
        get
        {
            return this.Data[0];
        }
    }

    /// <summary>
    /// These three flags are true when their bit is clear.
    /// </summary>
    public bool bbramAvailable
    {
        get
        {
            return (this.Data[1] & 0x01) == 0;
        }
    }

    public bool antennaeFault
    {
        get
        {
            return (this.Data[1] & 0x10) == 0;
        }
    }

    public bool antennaeShort
    {
        get
        {
            return (this.Data[1] & 0x20) == 0;
        }
    }

    public override bool sane()
    {
        // Status must be below 16, and at least one of bits 0x01, 0x10 or 0x20 in byte 1 must be
        // clear; for example, byte 1 equal to 0x31 has all three set and fails.
        return this.status < 16 && (this.bbramAvailable || this.antennaeFault || this.antennaeShort);
    }
}

public class PacketSatelliteSystemData : GpsPacket
{
    public PacketSatelliteSystemData(byte id)
        : base(id)
    {
        this.Size = 256; /* we don't know how big it will be so have arbitrary size */
        // Fewer than 4 stored bytes are rejected by the parser's minimum check.
        this.Min = 4;
    }
}

/// <summary>
/// Byte 0 packs the mode in bits 0 to 2, a flag in bit 3 and the satellite count in bits 4 to 7.
/// Four DOP floats follow at offsets 1, 5, 9 and 13, so 17 bytes are the minimum; the buffer allows
/// up to 40. Example: byte 0x63 gives mode 3, flag false and 6 satellites.
/// </summary>
public class PacketSatellitesInView : GpsPacket
{
    public PacketSatellitesInView(byte id)
        : base(id)
    {
        this.Size = 40;
        this.Min = 17;
    }

    /// <summary>
    /// Returns the same value as mode.
    /// </summary>
    public int dimension
    {
        get
        {
            return this.mode;
        }
    }

    public int mode
    {
        get
        {
            return (this.Data[0] & 0x07);
        }
    }

    public bool autoMan
    {
        get
        {
            return ((this.Data[0] & 0x08) != 0);
        }
    }

    public int numSVs
    {
        get
        {
            return (this.Data[0] >> 4);
        }
    }

    public float pdop
    {
        get
        {
            return (ByteConverter.float32B(this.Data, 1));
        }
    }

    public float hdop
    {
        get
        {
            return (ByteConverter.float32B(this.Data, 5));
        }
    }

    public float vdop
    {
        get
        {
            return (ByteConverter.float32B(this.Data, 9));
        }
    }

    public float tdop
    {
        get
        {
            return (ByteConverter.float32B(this.Data, 13));
        }
    }

    public override bool sane()
    {
        // Each DOP must be below 1000 and either exactly zero or above 0.001.
        return (this.pdop < 1000.0 && (this.pdop == 0.0 || this.pdop > 0.001)) &&
            (this.hdop < 1000.0 && (this.hdop == 0.0 || this.hdop > 0.001)) &&
            (this.vdop < 1000.0 && (this.vdop == 0.0 || this.vdop > 0.001)) &&
            (this.tdop < 1000.0 && (this.tdop == 0.0 || this.tdop > 0.001));
    }
}

/// <summary>
/// Angles are stored in radians and converted to degrees on read; for example, π/2 becomes 90. The
/// product is narrowed to float.
/// </summary>
public class PacketPosition : GpsPacket
{
    public PacketPosition(byte id)
        : base(id)
    {
        this.Size = 20;
        this.Min = 20;
    }

    private const double Rad2Deg = 180.0 / Math.PI;

    public float latitude
    {
        get
        {
            return ByteConverter.float32B(this.Data, 0) * (float) Rad2Deg;
        }
    }

    public float longitude
    {
        get
        {
            return ByteConverter.float32B(this.Data, 4) * (float) Rad2Deg;
        }
    }

    public float altitude
    {
        get
        {
            return ByteConverter.float32B(this.Data, 8);
        }
    }

    public float clockBias
    {
        get
        {
            return ByteConverter.float32B(this.Data, 12);
        }
    }

    public float timeOfFix
    {
        get
        {
            return ByteConverter.float32B(this.Data, 16);
        }
    }

    public override bool sane()
    {
        var latValue = Math.Abs(this.latitude);
        var lonValue = Math.Abs(this.longitude);
        var altValue = Math.Abs(this.altitude);

        // Requires |latitude| strictly below 90, so an exact 90 fails; longitude below 181;
        // altitude strictly between -1000 and 100000, with nonzero values above 0.001 in size; and
        // time of fix below 1000000, either zero or above 0.000001.
        return latValue < 90.0 && lonValue < 181.0 &&
                (this.altitude > -1000.0 && (this.altitude < 100000.0 &&
                (this.altitude == 0.0 || altValue > 0.001))) &&
                (this.timeOfFix < 1000000.0 && (this.timeOfFix == 0.0 || this.timeOfFix > 0.000001));
    }
}

/// <summary>
/// Eight-byte fields sit at offsets 0, 8, 16 and 24, followed by the time of fix at 32. The minimum
/// of 36 bytes allows that last field to be a 4-byte float.
/// </summary>
public class PacketPositionDouble : GpsPacket
{
    public PacketPositionDouble(byte id)
        : base(id)
    {
        this.Size = 40;
        this.Min = 36;
    }

    private const double Rad2Deg = 180.0 / Math.PI;

    public double latitude
    {
        get
        {
            return ByteConverter.float64B(this.Data, 0) * Rad2Deg;
        }
    }

    public double longitude
    {
        get
        {
            return ByteConverter.float64B(this.Data, 8) * Rad2Deg;
        }
    }

    public double altitude
    {
        get
        {
            return ByteConverter.float64B(this.Data, 16);
        }
    }

    public double clockBias
    {
        get
        {
            return ByteConverter.float64B(this.Data, 24);
        }
    }

    public double timeOfFix
    {
        get
        {
            // Exactly 36 stored bytes read the time as a float32; any other count, such as the
            // full 40, reads an 8-byte double.
            if (this.UsedBytes == 36)
            {
                return ByteConverter.float32B(this.Data, 32);
            }

            return ByteConverter.float64B(this.Data, 32);
        }
    }

    public override bool sane()
    {
        var latValue = Math.Abs(this.latitude);
        var lonValue = Math.Abs(this.longitude);
        var altValue = Math.Abs(this.altitude);

        // Same limits as the single-precision position packet.
        return latValue < 90.0 && lonValue < 181.0 &&
                (this.altitude > -1000.0 && (this.altitude < 100000.0 &&
                (this.altitude == 0.0 || altValue > 0.001))) &&
                (this.timeOfFix < 1000000.0 && (this.timeOfFix == 0.0 || this.timeOfFix > 0.000001));
    }
}

public class ByteConverter
{
    /// <summary>
    /// Byte fields occupy offsets 0 to 7, and the double, float and short all start at offset 0, so
    /// writing bytes sets the overlapping value directly.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    protected struct ByteStruct
    {
        [FieldOffset(0)]
        internal byte byte1;

        [FieldOffset(1)]
        internal byte byte2;

        [FieldOffset(2)]
        internal byte byte3;

        [FieldOffset(3)]
        internal byte byte4;

        [FieldOffset(4)]
        internal byte byte5;

        [FieldOffset(5)]
        internal byte byte6;

        [FieldOffset(6)]
        internal byte byte7;

        [FieldOffset(7)]
        internal byte byte8;

        [FieldOffset(0)]
        internal double doubleValue;

        [FieldOffset(0)]
        internal float floatValue;

        [FieldOffset(0)]
        internal short shortValue;
    }

    /// <summary>
    /// Writes input bytes into the struct in reverse order; on a little-endian host this turns
    /// big-endian data into the native value. Example: 3F 80 00 00 gives 1.0f. Needs four bytes
    /// from offset, or an IndexOutOfRangeException is thrown.
    /// </summary>
    public static float float32B(byte[] data, int offset)
    {
        var thing = new ByteStruct();

        thing.floatValue = 0;
        thing.byte4 = data[offset + 0];
        thing.byte3 = data[offset + 1];
        thing.byte2 = data[offset + 2];
        thing.byte1 = data[offset + 3];
        return (thing.floatValue);
    }

    /// <summary>
    /// Same reversal over eight bytes; offset plus 7 must still be inside the array.
    /// </summary>
    public static double float64B(byte[] data, int offset)
    {
        var thing = new ByteStruct();

        thing.doubleValue = 0;
        thing.byte8 = data[offset + 0];
        thing.byte7 = data[offset + 1];
        thing.byte6 = data[offset + 2];
        thing.byte5 = data[offset + 3];
        thing.byte4 = data[offset + 4];
        thing.byte3 = data[offset + 5];
        thing.byte2 = data[offset + 6];
        thing.byte1 = data[offset + 7];

        return (thing.doubleValue);
    }

    /// <summary>
    /// Two bytes, high byte first: 01 02 gives 0x0102, which is 258.
    /// </summary>
    public static short int16B(byte[] data, int offset)
    {
        var thing = new ByteStruct();

        thing.shortValue = 0;
        thing.byte2 = data[offset + 0];
        thing.byte1 = data[offset + 1];

        return (thing.shortValue);
    }
}
