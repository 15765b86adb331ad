/*
 * Reads and writes fixed-width integers, 32-bit floats and fixed-length ASCII strings at the
 * stream's current position, in little- or big-endian order. Each wide value is built from
 * narrower ones: a 32-bit value is two 16-bit halves and a 16-bit value is two single bytes, so
 * every call moves the position forward by exactly the value's width. Floats are carried as their
 * raw bit patterns through the overlaid ByteStruct field, which each instance keeps. BinRwDe adds
 * order-neutral calls that a subclass binds to one byte order, and BinRwBe binds them to
 * big-endian.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ELVINIX.Common
{
  public class BinRw
  {
    public long Position
    {
      get
      {
        return _stream.Position;
      }
      set
      {
        _stream.Position = value;
      }
    }


    /// <summary>
    /// Both fields start at offset 0, so writing one and reading the other reinterprets the same
    /// four bytes with no numeric conversion; 1.0f reads back as uint 0x3F800000.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    protected struct ByteStruct
    {
      [FieldOffset(0)]internal uint uint32;
      [FieldOffset(0)]internal float float32;
    }

    protected ByteStruct bs;
    private Stream _stream;

    public BinRw(Stream stream)
    {
      _stream = stream;
    }

    public void Rewind()
    {
      this.Position = 0;
    }

    public void WriteFloat32LE(float value)
    {
      bs.float32 = value;
      // Writes the float's IEEE bit pattern, not a rounded integer value.
      WriteUInt32LE(bs.uint32);
    }

    public void WriteFloat32BE(float value)
    {
      bs.float32 = value;
      WriteUInt32BE(bs.uint32);
    }

    public void WriteInt32LE(int p)
    {
      WriteUInt32LE((uint)p);
    }

    public void WriteInt32BE(int p)
    {
      WriteUInt32BE((uint)p);
    }

    public void WriteUInt32LE(uint p)
    {
      // Low half first, then high: 0x11223344 goes out as bytes 44 33 22 11.
      WriteUInt16LE((ushort)p);
      WriteUInt16LE((ushort)(p >> 16));
    }

    public void WriteUInt32BE(uint p)
    {
      // High half first, then low: 0x11223344 goes out as bytes 11 22 33 44.
      WriteUInt16BE((ushort)(p >> 16));
      WriteUInt16BE((ushort)(p));
    }

    public void WriteUInt16LE(ushort p)
    {
      WriteUInt8((byte)p);
      WriteUInt8((byte)(p >> 8));
    }

    public void WriteUInt16BE(ushort p)
    {
      WriteUInt8((byte)(p >> 8));
      WriteUInt8((byte)(p));
    }

    public void WriteInt8(sbyte p)
    {
      _stream.WriteByte((byte)p);
    }

    public void WriteUInt8(byte p)
    {
      _stream.WriteByte(p);
    }

    /// <summary>
    /// Always writes exactly size bytes, truncating or padding with fill; "AB" with size 5 and fill
    /// 0x20 writes 41 42 20 20 20. Characters outside ASCII are encoded as '?'.
    /// </summary>
    public void WriteString(string str, int size, byte fill)
    {
      byte[] result = System.Text.Encoding.ASCII.GetBytes(str);

      int len = Math.Min(size, result.Length);
      _stream.Write(result, 0, len);

      int extra = size - len;
      if (extra > 0)
      {
        // Reuses the encoded array as the padding buffer when it is big enough, so a new array is
        // allocated only when the padding is longer.
        if (extra > result.Length)
          result = new byte[extra];
        for (int i = 0; i < extra; i++)
          result[i] = fill;
        _stream.Write(result, 0, extra);
      }
    }

    public float ReadFloat32LE()
    {
      bs.uint32 = ReadUInt32LE();
      return bs.float32;
    }

    public float ReadFloat32BE()
    {
      bs.uint32 = ReadUInt32BE();
      return bs.float32;
    }

    public int ReadInt32LE()
    {
      return (int)ReadUInt32LE();
    }

    public int ReadInt32BE()
    {
      return (int)ReadUInt32BE();
    }

    public uint ReadUInt32LE()
    {
      uint value = ReadUInt16LE();
      // The second 16-bit read supplies the high half.
      value += (uint)ReadUInt16LE() << 16;
      return value;
    }

    public uint ReadUInt32BE()
    {
      // The first 16-bit read is the high half, shifted up before the low half is added.
      uint value = ReadUInt16BE();
      value <<= 16;
      value += (uint)ReadUInt16BE();
      return value;
    }
    
    public short ReadInt16LE()
    {
      return (short)ReadUInt16LE();
    }

    public short ReadInt16BE()
    {
      return (short)ReadUInt16BE();
    }

    public ushort ReadUInt16LE()
    {
      ushort value = ReadUInt8();
      value += (ushort)(ReadUInt8() << 8);
      return value;
    }

    public ushort ReadUInt16BE()
    {
      ushort value = ReadUInt8();
      value <<= 8;
      value += ReadUInt8();
      return value;
    }

    public sbyte ReadInt8()
    {
      return ((sbyte)ReadUInt8());
    }

    public byte ReadUInt8()
    {
      // Stream.ReadByte returns -1 at end of stream, and the cast turns that into 255, so reading
      // past the end gives 0xFF bytes instead of an exception.
      return (byte)_stream.ReadByte();
    }

    public string ReadString(int size)
    {
      byte[] buffer = new byte[size];
      // Read can return fewer bytes than requested; any bytes it leaves unfilled stay zero and
      // decode as NUL characters.
      _stream.Read(buffer, 0, size);
      return (System.Text.Encoding.ASCII.GetString(buffer));
    }
  }

  /// <summary>
  /// Subclasses choose the byte order by implementing the four abstract primitives, and the float
  /// and signed helpers below route through them.
  /// </summary>
  public abstract class BinRwDe : BinRw
  {

    public abstract void WriteUInt32(uint p);
    public abstract void WriteUInt16(ushort p);

    public abstract uint ReadUInt32();
    public abstract ushort ReadUInt16();

    public BinRwDe(Stream stream)
      : base(stream)
    {
    }

    /// <summary>
    /// Uses the same overlay as the base class to move the float's bits through the subclass's
    /// chosen byte order.
    /// </summary>
    public void WriteFloat32(float value)
    {
      bs.float32 = value;
      WriteUInt32(bs.uint32);
    }

    public void WriteInt32(int p)
    {
      WriteUInt32((uint)p);
    }

    public void WriteInt16(short p)
    {
      WriteUInt16((ushort)p);
    }

    public float ReadFloat32()
    {
      bs.uint32 = ReadUInt32();
      return bs.float32;
    }

    public int ReadInt32()
    {
      return (int)ReadUInt32();
    }

    public short ReadInt16()
    {
      return (short)ReadUInt16();
    }
  }

  /// <summary>
  /// Binds the order-neutral calls to the big-endian methods of BinRw.
  /// </summary>
  public class BinRwBe : BinRwDe
  {
    public BinRwBe(Stream stream)
      : base(stream)
    {
    }

    public override void WriteUInt32(uint p)
    {
      WriteUInt32BE(p);
    }

    public override void WriteUInt16(ushort p)
    {
      WriteUInt16BE(p);
    }

    public override uint ReadUInt32()
    {
      return ReadUInt32BE();
    }

    public override ushort ReadUInt16()
    {
      return ReadUInt16BE();
    }
  }
}
