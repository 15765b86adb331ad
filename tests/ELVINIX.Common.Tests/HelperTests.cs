using System.Collections.Generic;
using ELVINIX.Common;
using Xunit;

namespace ELVINIX.Common.Tests
{
    public class HelperTests
    {
        [Fact]
        public void Crc32OfLittleEndianWordsIsTheIeeeCrc()
        {
            // "abcdefgh" as two little-endian words; zlib.crc32(b"abcdefgh") == 0xAEEF2A50
            var crc = new Crc32();
            Assert.Equal(0xAEEF2A50u, crc.ComputeChecksum(new List<uint> { 0x64636261, 0x68676665 }));
            Assert.Equal(0xAEEF2A50u, crc.ComputeChecksum(new List<uint> { 0x64636261, 0x68676665 }));
        }
    }
}
