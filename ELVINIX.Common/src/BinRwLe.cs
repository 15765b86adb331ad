/*
 * Fixes the byte order to little-endian: the generic 32- and 16-bit read and write overrides of
 * BinRwDe forward to its LE variants on the stream given to the base constructor.
 */
using System.IO;

namespace ELVINIX.Common
{
    public class BinRwLe : BinRwDe
    {
        public BinRwLe(Stream stream) : base(stream)
        {
        }

        public override void WriteUInt32(uint p)
        {
            WriteUInt32LE(p);
        }

        public override void WriteUInt16(ushort p)
        {
            WriteUInt16LE(p);
        }

        public override uint ReadUInt32()
        {
            return ReadUInt32LE();
        }

        public override ushort ReadUInt16()
        {
            return ReadUInt16LE();
        }
    }
}
