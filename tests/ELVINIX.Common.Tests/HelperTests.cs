/*
 * Unit tests for the common helpers: checksum, word and byte converters, stream readers and
 * writers, packed-float unpacking, a blocking byte ring, a boolean wait signal, a register model
 * and complex arithmetic. Each test builds its input inline and checks exact results, so the
 * expected numbers spell out each byte order and layout. The threaded tests put a timeout on every
 * wait, so a blocking bug fails the test instead of hanging the run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ELVINIX.Common;
using ELVINIX.Common.Complex;
using Xunit;

namespace ELVINIX.Common.Tests
{
    public class HelperTests
    {
        [Fact]
        public void Crc32OfLittleEndianWordsIsTheIeeeCrcAndResetsBetweenRuns()
        {
            // "abcdefgh" as two little-endian words; the IEEE CRC-32 of "abcdefgh" is 0xAEEF2A50
            var crc = new Crc32();
            // The second call on the same instance gives the same value, so no running state
            // carries over from the first call.
            Assert.Equal(0xAEEF2A50u, crc.ComputeChecksum(new List<uint> { 0x64636261, 0x68676665 }));
            Assert.Equal(0xAEEF2A50u, crc.ComputeChecksum(new List<uint> { 0x64636261, 0x68676665 }));
        }

        [Fact]
        public void WordConverterReadsFloatIntAndTwoWordDoubleInOrder()
        {
            // The double's 64 bits are split into two words, low half first, which is the order
            // getDouble must read them in.
            long bits = System.BitConverter.DoubleToInt64Bits(2.25);
            var words = new List<uint>
            {
                (uint)System.BitConverter.ToInt32(System.BitConverter.GetBytes(1.5f), 0),
                unchecked((uint)-2),
                (uint)bits, (uint)(bits >> 32)
            };
            // Each get consumes one word and getDouble consumes two. isMoreData reports whether
            // words remain, and a read past the end throws.
            var wc = new WordConverter(words);
            Assert.Equal(1.5f, wc.getFloat());
            Assert.Equal(-2, wc.getInt());
            Assert.True(wc.isMoreData());
            Assert.Equal(2.25, wc.getDouble());
            Assert.False(wc.isMoreData());
            Assert.Throws<ArgumentOutOfRangeException>(() => wc.getInt());
        }

        [Fact]
        public void BitConverterHonoursTheChosenByteOrder()
        {
            var little = new ELVINIX.Common.BitConverter(true);
            var big = new ELVINIX.Common.BitConverter(false);
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, little.GetBytes(0x01020304));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, big.GetBytes(0x01020304));
            Assert.Equal(0x01020304, big.ToInt32(new byte[] { 0, 1, 2, 3, 4 }, 1));
            Assert.Equal(-1.25, big.ToDouble(big.GetBytes(-1.25), 0));
            Assert.Equal((short)0x0102, big.ToInt16(new byte[] { 1, 2 }, 0));
        }

        [Fact]
        public void BigEndianByteConverterReadsFloatsAndDoubles()
        {
            Assert.Equal(1.5f, ByteConverter.Float32b(new byte[] { 0, 0x3F, 0xC0, 0, 0 }, 1));
            Assert.Equal(-2.0, ByteConverter.Float64b(new byte[] { 0xC0, 0, 0, 0, 0, 0, 0, 0 }, 0));
        }

        [Fact]
        public void BinRwBeAndLeRoundTripInTheirOwnByteOrder()
        {
            // One stream is both written and read back. Rewind moves the position to the start so
            // the reads see the bytes just written.
            var stream = new MemoryStream();
            var be = new BinRwBe(stream);
            be.WriteUInt32(0x01020304);
            be.WriteFloat32(-0.5f);
            be.WriteInt16(-3);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, stream.ToArray().Take(4));
            be.Rewind();
            Assert.Equal(0x01020304u, be.ReadUInt32());
            Assert.Equal(-0.5f, be.ReadFloat32());
            Assert.Equal((short)-3, be.ReadInt16());

            stream = new MemoryStream();
            var le = new BinRwLe(stream);
            le.WriteUInt32(0x01020304);
            le.WriteInt32(-7);
            // ReadString(4) reads back the same 4-byte field, and only the "AB" prefix is checked.
            le.WriteString("AB", 4, 0x20);
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, stream.ToArray().Take(4));
            le.Rewind();
            Assert.Equal(0x01020304u, le.ReadUInt32());
            Assert.Equal(-7, le.ReadInt32());
            Assert.StartsWith("AB", le.ReadString(4));
        }

        [Fact]
        public void PfloatUnpackGivesTwoValuesPerWordLowHalfFirst()
        {
            // 0x3C00: sign 0, exponent 7 (IEEE 127), fraction 0x400 (one half) = 1.5; 0xBC00 = -1.5
            var values = new List<float> { 99f };
            // The list starts with a stale 99f and ends with exactly four values, so the call
            // replaces its contents. Each word yields two values, low 16 bits first, which puts
            // 0x3C00 before 0xBC00 and takes two zeros from the second word.
            Utils.adsPfunpack(new List<uint> { 0xBC003C00, 0x00000000 }, values);
            Assert.Equal(new[] { 1.5f, -1.5f, 0f, 0f }, values);
            Assert.Equal(3.0, Utils.getDouble(3));
            Assert.Equal(-3.0, Utils.getDouble((short)-3));
            Assert.Equal(2.5f, Utils.getFloat(2.5));
        }

        [Fact]
        public void CircularBufferPassesMoreBytesThanItHoldsInOrder()
        {
            // The buffer has 256 bytes of room for 1000 bytes of data, so Add has to wait while it
            // is full and resume as GetByte frees space. The i*7 pattern lets the order be checked
            // byte by byte.
            var buffer = new CircularBuffer(256);
            var data = new byte[1000];
            for (int i = 0; i < data.Length; i++) data[i] = (byte)(i * 7);
            var producer = new Thread(() => buffer.Add(data, data.Length));
            producer.Start();
            for (int i = 0; i < data.Length; i++)
                Assert.Equal(data[i], buffer.GetByte());
            // The 5 s Join bound turns a stuck producer into a failure, and Used() of 0 shows
            // every byte written was consumed.
            Assert.True(producer.Join(5000));
            Assert.Equal(0, buffer.Used());
        }

        [Fact]
        public void BoolSemWaitsUntilSetAndTimesOutWhenClear()
        {
            var sem = new BoolSem();
            Assert.False(sem.wait(50));
            sem.set();
            sem.set();
            // Setting twice leaves it simply set, and a zero-timeout wait returns at once with
            // that state.
            Assert.True(sem.wait(0));
            sem.clear();
            Assert.False(sem.wait(50));
            // The set arrives 50 ms after the wait begins, showing that a blocked wait wakes on
            // set.
            new Thread(() => { Thread.Sleep(50); sem.set(); }).Start();
            Assert.True(sem.wait(5000));

            // Two waiters blocked before set() both wake.
            sem.clear();
            int woken = 0;
            var waiters = new[]
            {
                new Thread(() => { sem.wait(); Interlocked.Increment(ref woken); }) { IsBackground = true },
                new Thread(() => { if (sem.wait(5000)) Interlocked.Increment(ref woken); }) { IsBackground = true }
            };
            foreach (var waiter in waiters) waiter.Start();
            // The pause gives both waiters time to block before set. Background threads keep a
            // waiter that never wakes from holding the process open.
            Thread.Sleep(100);
            sem.set();
            foreach (var waiter in waiters) Assert.True(waiter.Join(6000));
            // A count of two shows that set releases every blocked waiter, not just one.
            Assert.Equal(2, woken);
        }

        [Fact]
        public void Max7301WritesOnlyTheRegistersWhosePinsChanged()
        {
            var chip = new MAX7301(3);
            var writes = new List<ushort>();
            chip.WriteRegister += (id, value) => { Assert.Equal(3, id); writes.Add(value); };
            chip.Init(0, 0, 0);
            Assert.Equal(0x0401, writes[0]);
            Assert.Equal(12, writes.Count); // 0x04, four 8-pin writes, seven configuration registers
            writes.Clear();
            chip.Int = 0x30;      // pins 4-5
            // Changing pins 4 and 5 gives one write, and assigning the same value again gives
            // none, so only changed registers are sent.
            Assert.Equal(new ushort[] { 0x4403 }, writes);
            writes.Clear();
            chip.Int = 0x30;
            Assert.Empty(writes);
        }

        [Fact]
        public void ComplexHelpersComputeSquareRootPowerAndScaling()
        {
            var root = ComplexMath.Sqrt(new Complex.Complex { Re = -4, Im = 0 });
            Assert.Equal(0, root.Re, 9);
            Assert.Equal(2, root.Im, 9);
            var square = ComplexMath.Pow(new ComplexF { Re = 0, Im = 1 }, 2);
            Assert.Equal(-1f, square.Re, 5);
            // Scalar multiplication scales both parts: (1.5, -2) times 2 is (3, -4).
            var scaled = new ComplexFloat32(1.5f, -2f) * 2;
            Assert.Equal(3f, scaled.R);
            Assert.Equal(-4f, scaled.I);
        }
    }
}
