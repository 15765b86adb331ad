/*
 * Computes the reflected CRC-32 (polynomial 0xEDB88320, start value all ones, result inverted)
 * over 32-bit words, feeding each word's four bytes low byte first. Reset, Add and Crc allow
 * checksums to be built up in steps, and ComputeChecksum runs all three at once.
 */
using System.Collections.Generic;
using System;

namespace ELVINIX.Common
{
  public class Crc32
  {
    public uint ComputeChecksum(List<uint> data)
    {
      Reset();
      Add(data);
      return (Crc);
    }

    public void Add(List<uint> data)
    {
      for (int i = 0; i < data.Count; i++)
        Add(data[i]);
    }

    public void Add(uint dataWord)
    {
      for (int i = 0; i < 4; ++i)
      {
        byte tableIndex = (byte)(dataWord & 0xFF);
        // Table-driven step: the low byte of the running crc XOR the data byte picks a table
        // entry, which is XORed into crc shifted right by one byte.
        byte nextIndex = (byte)((crc & 0xFF) ^ tableIndex);
        crc = (crc >> 8) ^ table[nextIndex];
        dataWord >>= 8;
      }
    }

    public void Reset()
    {
      this.crc = 0xFFFFFFFF; // start with all 1's instead of the usual 0
    }

    public uint Crc
    {
      get { return ~ this.crc; } // invert at the end
    }

    public Crc32()
    {
      Reset();
      // The table is static, so the first instance builds it and every later instance reuses it.
      if (table != null)
        return;
      // else, so we can share this table between instances
      table = new UInt32[256];
      const uint poly = 0xEDB88320; //CRC-32 polynomial, bit-reversed
      for (uint i = 0; i < table.Length; ++i)
      {
        uint value = i;
        for (int j = 8; j > 0; --j)
          if ((value & 1) == 1)
            value = (value >> 1) ^ poly;
          else
            value >>= 1;
        table[i] = value;
      }
    }

    private static uint[] table;
    private uint crc;
  }
}
