// Stand-in for the FireFly receiver: the packet link (framing, escaping, CRC, sequence numbers),
// written from the driver's Packeter, both directions.
using System;
using System.Collections.Generic;
using System.IO;

namespace FireFlyStandIn
{
    internal class Packet
    {
        internal uint Sequence;
        internal uint Arg;
        internal bool AckMe;
        internal bool Ack;
        internal List<uint> Data = new List<uint>();
    }

    internal class Link
    {
        internal const uint START = 0x45534302;
        internal const uint END = 0x4553430D;
        internal const uint ESC = 0x4553431B;
        // The host escapes a marker in its data by the bytes 'E','S','C',0x1B written before the
        // marker's last byte, so on the wire the marker is followed by these four bytes.
        private static readonly byte[] DataEscapeTail = { 0x53, 0x43, 0x1B, 0x45 };

        private readonly Stream _stream;
        private readonly object _writeLock = new object();
        private readonly byte[] _buffer = new byte[4096];
        private int _count;
        private int _index;
        private uint _writeSequence;

        internal Link(Stream stream)
        {
            _stream = stream;
        }

        private static bool isMarker(uint word)
        {
            return word == START || word == END || word == ESC;
        }

        private int readByte()
        {
            if (_index >= _count)
            {
                _count = _stream.Read(_buffer, 0, _buffer.Length);
                _index = 0;
                if (_count <= 0)
                    throw new EndOfStreamException("host closed the link");
            }
            return _buffer[_index++];
        }

        private readonly List<int> _pushBack = new List<int>();

        private int nextByte()
        {
            if (_pushBack.Count > 0)
            {
                int b = _pushBack[0];
                _pushBack.RemoveAt(0);
                return b;
            }
            return readByte();
        }

        /// <summary>
        /// Reads the next good packet from the host; frames with a bad CRC are dropped, as the
        /// host drops them.
        /// </summary>
        internal Packet read()
        {
            while (true)
            {
                List<uint> words = readFrame();
                if (words == null || words.Count < 2)
                    continue;
                uint crc = words[words.Count - 1];
                words.RemoveAt(words.Count - 1);
                if (Crc32.compute(words) != crc)
                {
                    Console.WriteLine("FireFly: bad CRC from host, frame dropped");
                    continue;
                }
                uint ctrl = words[0];
                var packet = new Packet
                {
                    Sequence = ctrl & 0xFFFF,
                    Arg = (ctrl >> 16) & 0xFFF,
                    AckMe = (ctrl & 0x80000000) != 0,
                    Ack = (ctrl & 0x40000000) != 0
                };
                words.RemoveAt(0);
                packet.Data = words;
                return packet;
            }
        }

        /// <summary>
        /// Returns ctrl, data and CRC words, unescaped, or null for a broken frame.
        /// </summary>
        private List<uint> readFrame()
        {
            uint window = 0;
            while (window != START)
                window = (window >> 8) | ((uint)nextByte() << 24);

            var bytes = new List<byte>(64);
            int literal = 0;
            while (true)
            {
                byte b = (byte)nextByte();
                bytes.Add(b);
                if (literal > 0)
                {
                    literal--;
                    continue;
                }
                if (bytes.Count < 4)
                    continue;
                int n = bytes.Count;
                uint word = (uint)(bytes[n - 4] | bytes[n - 3] << 8 | bytes[n - 2] << 16 | bytes[n - 1] << 24);
                if (!isMarker(word))
                    continue;
                // A data marker escaped by the host: keep it, drop the four escape bytes.
                var peek = new List<int>(4);
                bool escaped = true;
                for (int i = 0; i < 4 && escaped; i++)
                {
                    peek.Add(nextByte());
                    escaped = peek[i] == DataEscapeTail[i];
                }
                if (escaped)
                    continue;
                _pushBack.InsertRange(0, peek);
                bytes.RemoveRange(n - 4, 4);
                if (word == ESC)
                {
                    literal = 4;
                }
                else if (word == START)
                {
                    bytes.Clear();
                }
                else
                {
                    // END: the CRC word follows, after an ESC when it equals a marker.
                    if (bytes.Count % 4 != 0)
                        return null;
                    uint crc = readWord();
                    if (crc == ESC)
                        crc = readWord();
                    var words = new List<uint>(bytes.Count / 4 + 1);
                    for (int i = 0; i < bytes.Count; i += 4)
                        words.Add((uint)(bytes[i] | bytes[i + 1] << 8 | bytes[i + 2] << 16 | bytes[i + 3] << 24));
                    words.Add(crc);
                    return words;
                }
            }
        }

        private uint readWord()
        {
            uint w = 0;
            for (int i = 0; i < 4; i++)
                w |= (uint)nextByte() << (8 * i);
            return w;
        }

        /// <summary>
        /// Sends one packet; every ctrl, data or CRC word equal to a marker gets an ESC before it,
        /// as the host's readPacket expects.
        /// </summary>
        internal void send(uint arg, IList<uint> data, bool ack = false)
        {
            lock (_writeLock)
            {
                uint ctrl = (_writeSequence++ & 0xFFFF) | ((arg & 0xFFF) << 16) | (ack ? 0x40000000u : 0);
                var words = new List<uint>(data.Count + 1) { ctrl };
                words.AddRange(data);
                var wire = new MemoryStream(8 * words.Count + 24);
                putWord(wire, START);
                foreach (uint w in words)
                {
                    if (isMarker(w))
                        putWord(wire, ESC);
                    putWord(wire, w);
                }
                putWord(wire, END);
                uint crc = Crc32.compute(words);
                if (isMarker(crc))
                    putWord(wire, ESC);
                putWord(wire, crc);
                _stream.Write(wire.GetBuffer(), 0, (int)wire.Length);
                _stream.Flush();
            }
        }

        private static void putWord(Stream s, uint w)
        {
            for (int i = 0; i < 4; i++)
                s.WriteByte((byte)(w >> (8 * i)));
        }
    }

    internal static class Crc32
    {
        private static readonly uint[] Table = makeTable();

        private static uint[] makeTable()
        {
            var t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                t[i] = c;
            }
            return t;
        }

        /// <summary>CRC-32 (IEEE) over the little-endian bytes of the words.</summary>
        internal static uint compute(IList<uint> words)
        {
            uint crc = 0xFFFFFFFF;
            foreach (uint w in words)
                for (int i = 0; i < 4; i++)
                    crc = Table[(crc ^ (w >> (8 * i))) & 0xFF] ^ (crc >> 8);
            return ~crc;
        }
    }
}
