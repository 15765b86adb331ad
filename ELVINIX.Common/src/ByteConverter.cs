/*
 * Reads big-endian numbers out of a byte array by writing the bytes into a struct whose fields all
 * overlap, then reading back the overlapping float, double or short. Each method stores the first
 * input byte in the highest-addressed slot and the last in the lowest. On a little-endian host
 * this gives the big-endian value.
 */
using System.Runtime.InteropServices;

namespace ELVINIX.Common
{
    //  For conversion betwen float type and 4 bytes:

    public class ByteConverter {
        /// <summary>
        /// Explicit layout puts every field at offset 0 or later in one 8-byte block, so the byte
        /// fields and the numeric fields share memory.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        protected struct ByteStruct {   // 8 bytes
            [FieldOffset(0)] internal byte byte1;
            [FieldOffset(1)] internal byte byte2;
            [FieldOffset(2)] internal byte byte3;
            [FieldOffset(3)] internal byte byte4;
            [FieldOffset(4)] internal byte byte5;
            [FieldOffset(5)] internal byte byte6;
            [FieldOffset(6)] internal byte byte7;
            [FieldOffset(7)] internal byte byte8;
            [FieldOffset(0)] internal double doubleValue;
            [FieldOffset(0)] internal float floatValue;
            [FieldOffset(0)] internal short shortValue;
        }

        /// <summary>
        /// Reads data[offset] through data[offset+3]; an offset within three bytes of the end
        /// throws IndexOutOfRangeException. For example, 3F 80 00 00 gives 1.0f.
        /// </summary>
        public static float Float32b(byte[] data, int offset)
        {
            ByteStruct bs = new ByteStruct(); // for easy type conversion
            bs.floatValue = 0;
            bs.byte4 = data[offset + 0];
            bs.byte3 = data[offset + 1];
            bs.byte2 = data[offset + 2];
            bs.byte1 = data[offset + 3];
            return bs.floatValue;
        }
        
        /// <summary>
        /// Needs eight bytes from offset. For example, 3F F0 00 00 00 00 00 00 gives 1.0.
        /// </summary>
        public static double Float64b(byte[] data, int offset)
        {
            ByteStruct bs = new ByteStruct(); // for easy type conversion
            bs.doubleValue = 0;
            bs.byte8 = data[offset + 0];
            bs.byte7 = data[offset + 1];
            bs.byte6 = data[offset + 2];
            bs.byte5 = data[offset + 3];
            bs.byte4 = data[offset + 4];
            bs.byte3 = data[offset + 5];
            bs.byte2 = data[offset + 6];
            bs.byte1 = data[offset + 7];
            return bs.doubleValue;
        }

        public static short Int16b(byte[] data, int offset)
        {
            ByteStruct bs = new ByteStruct(); // for easy type conversion
            bs.shortValue = 0;
            // data[offset] and data[offset+1] are read, high byte first: 0x01, 0x02 gives 258.
            bs.byte2 = data[offset + 0];
            bs.byte1 = data[offset + 1];
            return bs.shortValue;
        }
    }
}
