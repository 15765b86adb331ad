// Stand-in for the FireFly receiver: the GPS receiver behind its GPS port. By default a u-blox
// (UBX): it takes CFG-PRT (its baud rate) and CFG-MSG (which NAV/MON/RXM messages to send each
// second), answers AID-REQ with AID-INI/HUI/ALM/EPH and takes aiding uploads. With --tsip it is a
// Trimble TSIP receiver (0x4A position, 0x56 velocity, 0x6D satellites each second). Its position
// starts at the given latitude/longitude and moves with the given speed and heading.
using System;
using System.Collections.Generic;

namespace FireFlyStandIn
{
    /// <summary>
    /// Stands in for the GPS receiver behind the receiver's GPS port. A real u-blox acknowledges
    /// each CFG message with ACK-ACK or ACK-NAK, but this stub never sends either.
    /// </summary>
    internal class GpsReceiver
    {
        private readonly Options _options;
        private readonly Receiver _receiver;
        private bool _portStarted;
        private int _portBaud = 9600;
        private int _portParity;
        private int _receiverBaud = 9600;
        private readonly Dictionary<int, int> _rates = new Dictionary<int, int>();
        private readonly List<byte> _input = new List<byte>();
        private uint _timeStamp = 1;
        private double _lat, _lon;
        private int _aidUploads;
        private static readonly int[] Satellites = { 2, 5, 9, 12, 17, 21, 25, 29 };

        internal GpsReceiver(Options options, Receiver receiver)
        {
            _options = options;
            _receiver = receiver;
            _lat = options.Latitude;
            _lon = options.Longitude;
        }

        internal bool HasFix
        {
            get { return _portStarted; }
        }

        /// <summary>Commands to GPS_PORT: 9 baud, 10 parity, 11 flow control, 12 start, 13 stop, 14 bytes.</summary>
        internal void command(List<uint> d)
        {
            switch (d[0])
            {
                case 9: _portBaud = (int)d[1]; break;
                case 10: _portParity = (int)d[1]; break;
                case 11: break;
                case 12: _portStarted = true; break;
                case 13: _portStarted = false; break;
                case 14:
                {
                    // The host swaps each group of 4 bytes and packs them big-endian, so the first
                    // byte lands in bits 0-7; an all-zero tail word is left out.
                    int n = (int)d[1];
                    for (int k = 0; k < n; k++)
                    {
                        int word = 2 + k / 4;
                        _input.Add((byte)((word < d.Count ? d[word] : 0) >> (8 * (k % 4))));
                    }
                    if (!_options.Tsip)
                        takeUbx();
                    else
                        _input.Clear();
                    break;
                }
            }
        }

        private bool _onePpsSeen;

        /// <summary>The host's time for a GPS packet it got; the first is reported with its offset from this clock.</summary>
        internal void onePpsTime(uint timeStamp, double gpsSeconds)
        {
            if (_onePpsSeen)
                return;
            _onePpsSeen = true;
            double own = (DateTime.UtcNow - new DateTime(1980, 1, 6)).TotalSeconds;
            Console.WriteLine("FireFly: 1PPS time for packet " + timeStamp + ", " + (gpsSeconds - own).ToString("F0") + " s from UTC");
        }

        private void takeUbx()
        {
            while (true)
            {
                int at = _input.IndexOf(0xB5);
                if (at < 0) { _input.Clear(); return; }
                if (at > 0) _input.RemoveRange(0, at);
                if (_input.Count < 8) return;
                if (_input[1] != 0x62) { _input.RemoveAt(0); continue; }
                int len = _input[4] | _input[5] << 8;
                if (_input.Count < 8 + len) return;
                byte ckA = 0, ckB = 0;
                for (int k = 2; k < 6 + len; k++) { ckA += _input[k]; ckB += ckA; }
                bool good = ckA == _input[6 + len] && ckB == _input[7 + len];
                int cls = _input[2], id = _input[3];
                byte[] payload = _input.GetRange(6, len).ToArray();
                _input.RemoveRange(0, 8 + len);
                if (good)
                    ubx(cls, id, payload);
                else
                    Console.WriteLine("FireFly: GPS got a UBX frame with a bad checksum");
            }
        }

        private void ubx(int cls, int id, byte[] p)
        {
            // A u-blox applies CFG-PRT only to the port named in its first payload byte, but here
            // any CFG-PRT sets the one baud rate. A u-blox answers an AID-ALM or AID-EPH with an
            // empty or one-byte payload as a poll, but here every AID message other than the empty
            // 0x10 is only counted and gets no answer.
            if (cls == 0x06 && id == 0x00 && p.Length >= 12)
                _receiverBaud = BitConverter.ToInt32(p, 8);
            else if (cls == 0x06 && id == 0x01 && p.Length >= 3)
                _rates[p[0] << 8 | p[1]] = p[p.Length >= 8 ? 3 : 2];
            else if (cls == 0x0B && id == 0x10 && p.Length == 0)
                sendAiding();
            else if (cls == 0x0B)
                _aidUploads++;
        }

        /// <summary>Called once a second by the receiver.</summary>
        internal void second()
        {
            double dt = 1.0;
            double speed = _options.Speed;
            double heading = _options.Heading * Math.PI / 180;
            _lat += speed * dt * Math.Cos(heading) / 111320.0;
            _lon += speed * dt * Math.Sin(heading) / (111320.0 * Math.Cos(_lat * Math.PI / 180));
            if (!_portStarted)
                return;
            if (_options.Tsip)
            {
                if (_portParity == 1 && _portBaud == 9600)
                    sendTsip();
                return;
            }
            // A u-blox is heard only when the port runs at the receiver's rate, without parity.
            if (_portBaud != _receiverBaud || _portParity != 0)
                return;
            DateTime now = DateTime.UtcNow;
            // The GPS-UTC offset is fixed at 18 s here, where a real receiver takes it from the
            // broadcast UTC parameters.
            double gpsSeconds = (now - new DateTime(1980, 1, 6)).TotalSeconds + 18;
            int week = (int)(gpsSeconds / 604800);
            uint iTow = (uint)((gpsSeconds - week * 604800.0) * 1000) / 1000 * 1000;
            var bytes = new List<byte>();
            double vn = speed * Math.Cos(heading), ve = speed * Math.Sin(heading);
            if (rate(0x01, 0x02))
                frame(bytes, 0x01, 0x02, w => { u4(w, iTow); i4(w, (int)(_lon * 1e7)); i4(w, (int)(_lat * 1e7));
                    i4(w, (int)((_options.Altitude + 47) * 1000)); i4(w, (int)(_options.Altitude * 1000)); u4(w, 2500); u4(w, 4000); });
            if (rate(0x01, 0x03))
                frame(bytes, 0x01, 0x03, w => { u4(w, iTow); w.Add(3); w.Add(0x0D); w.Add(0); w.Add(0); u4(w, 31000); u4(w, iTow); });
            if (rate(0x01, 0x04))
                frame(bytes, 0x01, 0x04, w => { u4(w, iTow); u2(w, 190); u2(w, 160); u2(w, 90); u2(w, 130); u2(w, 110); u2(w, 80); u2(w, 70); });
            if (rate(0x01, 0x06))
                frame(bytes, 0x01, 0x06, w => { u4(w, iTow); i4(w, 0); u2(w, week); w.Add(3); w.Add(0x0D);
                    for (int k = 0; k < 3; k++) i4(w, 0); u4(w, 250); for (int k = 0; k < 3; k++) i4(w, 0); u4(w, 30);
                    u2(w, 160); w.Add(0); w.Add((byte)Satellites.Length); u4(w, 0); });
            if (rate(0x01, 0x12))
                frame(bytes, 0x01, 0x12, w => { u4(w, iTow); i4(w, (int)(vn * 100)); i4(w, (int)(ve * 100)); i4(w, 0);
                    u4(w, (uint)(speed * 100)); u4(w, (uint)(speed * 100)); i4(w, (int)(_options.Heading * 1e5)); u4(w, 50); u4(w, 100000); });
            if (rate(0x01, 0x20))
                frame(bytes, 0x01, 0x20, w => { u4(w, iTow); i4(w, 0); u2(w, week); w.Add(18); w.Add(7); u4(w, 30); });
            if (rate(0x01, 0x30))
                frame(bytes, 0x01, 0x30, w => { u4(w, iTow); w.Add((byte)Satellites.Length); w.Add(0); u2(w, 0);
                    for (int k = 0; k < Satellites.Length; k++)
                    {
                        w.Add((byte)k); w.Add((byte)Satellites[k]); w.Add(0x0D); w.Add(7); w.Add((byte)(44 - 2 * k));
                        w.Add((byte)(20 + 8 * k)); u2(w, 45 * k); i4(w, 0);
                    } });
            if (rate(0x0A, 0x09))
                frame(bytes, 0x0A, 0x09, w => { for (int k = 0; k < 20; k++) w.Add(0); w.Add(2); for (int k = 21; k < 68; k++) w.Add(0); });
            if (rate(0x02, 0x20))
                frame(bytes, 0x02, 0x20, w => { u4(w, iTow); u2(w, week); w.Add((byte)(Satellites.Length + 2)); w.Add((byte)Satellites.Length);
                    foreach (int sv in Satellites) { w.Add((byte)sv); w.Add(0x1F); u2(w, 0); w.Add(0); w.Add(0x0F); } });
            sendBytes(bytes);
        }

        private bool rate(int cls, int id)
        {
            int r;
            return _rates.TryGetValue(cls << 8 | id, out r) && r > 0;
        }

        /// <summary>Answers AID-REQ: INI (position, time), HUI (health), ALM and EPH per satellite.</summary>
        private void sendAiding()
        {
            var bytes = new List<byte>();
            double gpsSeconds = (DateTime.UtcNow - new DateTime(1980, 1, 6)).TotalSeconds + 18;
            int week = (int)(gpsSeconds / 604800);
            uint tow = (uint)((gpsSeconds - week * 604800.0) * 1000);
            frame(bytes, 0x0B, 0x01, w => { i4(w, (int)(_lat * 1e7)); i4(w, (int)(_lon * 1e7)); i4(w, (int)(_options.Altitude * 100));
                u4(w, 10000); u2(w, 0); u2(w, week); u4(w, tow); i4(w, 0); u4(w, 1000); u4(w, 0); i4(w, 0); u4(w, 0); u4(w, 0x23); });
            uint health = 0;
            foreach (int sv in Satellites)
                health |= 1u << (sv - 1);
            // HUI: health, UTC (18 leap seconds), Klobuchar (zero), flags: health, UTC and
            // Klobuchar valid.
            frame(bytes, 0x0B, 0x02, w => { u4(w, health); for (int k = 0; k < 16; k++) w.Add(0); i4(w, 0); u2(w, week % 256);
                u2(w, 18); u2(w, week % 256); u2(w, 7); u2(w, 18); u2(w, 0); for (int k = 0; k < 32; k++) w.Add(0); u4(w, 7); });
            sendBytes(bytes);
            for (int sv = 1; sv <= 32; sv++)
            {
                bytes = new List<byte>();
                bool known = Array.IndexOf(Satellites, sv) >= 0;
                int s = sv;
                frame(bytes, 0x0B, 0x30, w => { u4(w, (uint)s); u4(w, known ? (uint)week : 0); if (known) for (int k = 0; k < 8; k++) u4(w, (uint)(s * 1000 + k)); });
                frame(bytes, 0x0B, 0x31, w => { u4(w, (uint)s); u4(w, 0); });
                sendBytes(bytes);
            }
        }

        private void sendTsip()
        {
            DateTime now = DateTime.UtcNow;
            double gpsSeconds = (now - new DateTime(1980, 1, 6)).TotalSeconds + 18;
            float tow = (float)(gpsSeconds % 604800);
            double heading = _options.Heading * Math.PI / 180;
            var bytes = new List<byte>();
            tsip(bytes, 0x4A, new[] { (float)(_lat * Math.PI / 180), (float)(_lon * Math.PI / 180), (float)_options.Altitude, 1.5f, tow });
            tsip(bytes, 0x56, new[] { (float)(_options.Speed * Math.Sin(heading)), (float)(_options.Speed * Math.Cos(heading)), 0f, 0.01f, tow });
            var view = new List<byte> { (byte)(4 | Satellites.Length << 4) };
            foreach (float v in new[] { 1.6f, 1.3f, 0.9f, 0.7f })
                view.AddRange(be(v));
            foreach (int sv in Satellites)
                view.Add((byte)sv);
            tsipRaw(bytes, 0x6D, view);
            sendBytes(bytes);
        }

        private static byte[] be(float v)
        {
            byte[] b = BitConverter.GetBytes(v);
            Array.Reverse(b);
            return b;
        }

        private static void tsip(List<byte> bytes, byte id, float[] values)
        {
            var body = new List<byte>();
            foreach (float v in values)
                body.AddRange(be(v));
            tsipRaw(bytes, id, body);
        }

        private static void tsipRaw(List<byte> bytes, byte id, List<byte> body)
        {
            bytes.Add(0x10);
            bytes.Add(id);
            foreach (byte b in body)
            {
                bytes.Add(b);
                if (b == 0x10)
                    bytes.Add(0x10);
            }
            bytes.Add(0x10);
            bytes.Add(0x03);
        }

        private static void frame(List<byte> bytes, int cls, int id, Action<List<byte>> fill)
        {
            var payload = new List<byte>();
            fill(payload);
            var f = new List<byte> { (byte)cls, (byte)id, (byte)payload.Count, (byte)(payload.Count >> 8) };
            f.AddRange(payload);
            byte ckA = 0, ckB = 0;
            foreach (byte b in f) { ckA += b; ckB += ckA; }
            bytes.Add(0xB5);
            bytes.Add(0x62);
            bytes.AddRange(f);
            bytes.Add(ckA);
            bytes.Add(ckB);
        }

        private static void u2(List<byte> w, int v) { w.Add((byte)v); w.Add((byte)(v >> 8)); }
        private static void u4(List<byte> w, uint v) { w.AddRange(BitConverter.GetBytes(v)); }
        private static void i4(List<byte> w, int v) { w.AddRange(BitConverter.GetBytes(v)); }

        /// <summary>GPS bytes to the host: timestamp, byte count, bytes 4 per word, first byte in bits 0-7.</summary>
        private void sendBytes(List<byte> bytes)
        {
            const int chunk = 400;
            for (int at = 0; at < bytes.Count; at += chunk)
            {
                int n = Math.Min(chunk, bytes.Count - at);
                var words = new List<uint> { _timeStamp++, (uint)n };
                for (int k = 0; k < n; k += 4)
                {
                    uint w = 0;
                    for (int j = 0; j < 4 && k + j < n; j++)
                        w |= (uint)bytes[at + k + j] << (8 * j);
                    words.Add(w);
                }
                _receiver.send(Receiver.GPS_PORT, words);
            }
        }
    }
}
