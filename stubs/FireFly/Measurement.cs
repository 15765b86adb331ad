// Stand-in for the FireFly receiver: the measurements. Each sweep computes the result packets the
// driver's decoder for the created type reads (ELVINIX.Measurements.*), from the parameters the
// host set and a simple radio scene: carriers every 5 MHz (at 2.5 MHz offset) over a -110 dBm floor.
using System;
using System.Collections.Generic;

namespace FireFlyStandIn
{
    /// <summary>
    /// Builds each sweep's results from the stored parameters with no measured input. Apart from
    /// the clock, the sweep count and the host receiver's temperature and speed, the same settings
    /// give the same levels on every sweep, unlike a receiver measuring live signals.
    /// </summary>
    internal class Measurement
    {
        internal readonly uint Id;
        internal readonly uint Type;
        internal bool Running;
        internal DateTime NextSweep;
        internal double Pulses;
        internal int Sweeps;
        internal uint FrameMask = 0xFFFFFFFF;
        private readonly Dictionary<uint, SortedDictionary<int, double>> _parameters =
            new Dictionary<uint, SortedDictionary<int, double>>();

        internal Measurement(uint id, uint type)
        {
            Id = id;
            Type = type;
        }

        /// <summary>Value words after ptype: 0 int, 1 float32, 2 float64 (low word first).</summary>
        internal void setParameter(uint parameterId, int index, uint ptype, List<uint> d, int at)
        {
            double value;
            switch (ptype)
            {
                case 0: value = (int)d[at]; break;
                case 1: value = BitConverter.ToSingle(BitConverter.GetBytes(d[at]), 0); break;
                default: value = BitConverter.Int64BitsToDouble((long)((ulong)d[at + 1] << 32 | d[at])); break;
            }
            SortedDictionary<int, double> values;
            if (!_parameters.TryGetValue(parameterId, out values))
                _parameters[parameterId] = values = new SortedDictionary<int, double>();
            values[index] = value;
        }

        internal double number(uint parameterId, double fallback = 0)
        {
            SortedDictionary<int, double> values;
            if (_parameters.TryGetValue(parameterId, out values) && values.ContainsKey(0))
                return values[0];
            return fallback;
        }

        private List<double> list(uint parameterId)
        {
            SortedDictionary<int, double> values;
            return _parameters.TryGetValue(parameterId, out values) ? new List<double>(values.Values) : new List<double>();
        }

        /// <summary>The frame mask bit of each result type; all are on until the host sets a mask.</summary>
        internal bool wants(uint resultType)
        {
            return resultType > 31 || (FrameMask >> (int)resultType & 1) != 0;
        }

        // ---- the scene ----

        internal static double level(double frequency)
        {
            double k = Math.Round((frequency - 2.5e6) / 5e6);
            double carrier = k * 5e6 + 2.5e6;
            double peak = -50 - (Math.Abs(k) % 7) * 5;
            double x = (frequency - carrier) / 0.6e6;
            return 10 * Math.Log10(Math.Pow(10, -11) + Math.Pow(10, peak / 10) * Math.Exp(-x * x));
        }

        private static uint f(double v) { return Receiver.bits((float)v); }
        private static uint i(int v) { return (uint)v; }

        private static void d(List<uint> words, double v)
        {
            ulong b = (ulong)BitConverter.DoubleToInt64Bits(v);
            words.Add((uint)b);
            words.Add((uint)(b >> 32));
        }

        /// <summary>16-bit packed float as Utils.adsPfunpack reads it: sign 15, exponent 11-14 (IEEE - 120), fraction 0-10.</summary>
        internal static uint pfloat(double v)
        {
            if (v == 0)
                return 0;
            uint b = Receiver.bits((float)v);
            int exp = (int)((b >> 23) & 0xFF) - 120;
            if (exp < 0)
                return 0;
            if (exp > 15)
                exp = 15;
            return ((b >> 16) & 0x8000) | (uint)exp << 11 | ((b >> 12) & 0x7FF);
        }

        private static List<uint> packed(IList<double> values)
        {
            var words = new List<uint>((values.Count + 1) / 2);
            for (int k = 0; k < values.Count; k += 2)
                words.Add(pfloat(values[k]) | (k + 1 < values.Count ? pfloat(values[k + 1]) : 0) << 16);
            return words;
        }

        private static float secondsOfDay()
        {
            return (float)DateTime.UtcNow.TimeOfDay.TotalSeconds;
        }

        private static List<double> trace(double start, double span, int n)
        {
            var values = new List<double>(n);
            for (int k = 0; k < n; k++)
                values.Add(level(start + span * k / Math.Max(1, n - 1)));
            return values;
        }

        /// <summary>The result packets of one sweep, as (result type, words).</summary>
        internal List<KeyValuePair<uint, List<uint>>> results(Receiver receiver)
        {
            var r = new List<KeyValuePair<uint, List<uint>>>();
            Action<uint, List<uint>> add = (rt, w) => r.Add(new KeyValuePair<uint, List<uint>>(rt, w));
            double center = number(13);
            switch (Type)
            {
                case 30:
                case 31401:
                {
                    // Spectrum over center +- span/2 (13, 14), display length 94 bins (even).
                    double span = number(14, 1e6);
                    int n = Math.Max(2, ((int)number(94, 256) + 1) / 2 * 2);
                    List<double> t = trace(center - span / 2, span, n);
                    add(0, packed(t));
                    if (Type == 31401)
                    {
                        double max = double.MinValue, min = double.MaxValue, sum = 0;
                        int at = 0;
                        for (int k = 0; k < n; k++)
                        {
                            if (t[k] > max) { max = t[k]; at = k; }
                            min = Math.Min(min, t[k]);
                            sum += t[k];
                        }
                        add(1, new List<uint> { f(center / 1e6), f(span / 1e6), f(n), f(max),
                            f((center - span / 2 + span * at / (n - 1)) / 1e6), f(min), f(sum / n), f(Sweeps),
                            f(receiver.Temperature), f(receiver.Speed) });
                    }
                    break;
                }
                case 1024:
                {
                    // Channel list: the array parameter the host set (the one with most
                    // entries), else the center frequency.
                    List<double> channels = new List<double>();
                    foreach (uint key in _parameters.Keys)
                        if (_parameters[key].Count > channels.Count && _parameters[key].Count > 1)
                            channels = list(key);
                    if (channels.Count == 0)
                        channels.Add(center);
                    var words = new List<uint>();
                    foreach (double c in channels)
                        d(words, c);
                    add(0, words);
                    // Detectors 1, 2, 4, 8: peak, average, rms, minimum.
                    double[] offsets = { 3.0, 0.0, 1.0, -3.0 };
                    for (int k = 0; k < 4; k++)
                    {
                        var p = new List<uint>();
                        foreach (double c in channels)
                            p.Add(f(level(c) + offsets[k]));
                        add((uint)(1 << k), p);
                    }
                    break;
                }
                case 4301:
                    umts(add, center);
                    break;
                case 41:
                    cdma(add, center);
                    break;
                case 350:
                    gsm(add);
                    break;
                case 9000:
                case 9001:
                    lte(add);
                    break;
                case 31400:
                    iq(add, center);
                    break;
            }
            return r;
        }

        private void umts(Action<uint, List<uint>> add, double center)
        {
            double io = level(center);
            int topN = Math.Max(1, (int)number(6012, 3));
            int baseCode = (int)(center / 1e5) % 512;
            add(0, new List<uint> { f(secondsOfDay()) });
            add(2, new List<uint> { f(io) });
            // Carrier error only with carrier tracking (249) on.
            add(1, new List<uint> { f(number(249) != 0 ? (center % 200e3) / 1e3 - 100 : 0) });
            var psch = new List<double>();
            for (int k = 0; k < 64; k++)
                psch.Add(-25 + 20 * Math.Exp(-Math.Pow((k - baseCode % 64) / 2.0, 2)));
            add(3, packed(psch));
            var top = new List<uint>();
            var mp = new List<uint>();
            for (int k = 0; k < topN; k++)
            {
                int code = (baseCode + 37 * k) % 512;
                double ecio = -3 - 4 * k;
                top.AddRange(new[] { f(ecio - 1), f(code / 8), f(ecio - 2), f(code), f(ecio), f(k * 256.0), f(ecio + 0.5), f(1.5 + k) });
                mp.Add(i(code));
                mp.Add(i(3));
                for (int j = 0; j < 24; j++)
                    mp.Add(f(j < 3 ? ecio - 6 * j : 0));
                for (int j = 0; j < 24; j++)
                    mp.Add(f(j < 3 ? j * 0.26 : 0));
            }
            add(5, top);
            add(6, mp);
            // Scrambling code list (6010) when the host set one.
            var scl = new List<uint>();
            foreach (double sc in list(6010))
            {
                int code = (int)sc;
                double ecio = -2 - (code % 20);
                scl.AddRange(new[] { i(code), f(ecio), f(code % 38400), f(ecio + 0.5), f(1.0) });
            }
            if (scl.Count > 0)
                add(8, scl);
            int zoom = Math.Max(2, (int)number(6002, 64));
            var z = new List<double>();
            for (int k = 0; k < zoom; k++)
                z.Add(-30 + 25 * Math.Exp(-Math.Pow((k - zoom / 2.0) / 3.0, 2)));
            add(11, packed(z));
        }

        private void cdma(Action<uint, List<uint>> add, double center)
        {
            double io = level(center);
            int basePn = (int)(center / 1e5) % 64;
            add(9, new List<uint> { f(io) });
            add(0, new List<uint> { f(secondsOfDay()) });
            add(1, new List<uint>());
            var all = new List<double>();
            for (int pn = 0; pn < 512; pn++)
                all.Add(pn % 64 == basePn ? -6 - (pn / 64) * 2 : -30);
            add(2, packed(all));
            var top = new List<uint>();
            for (int k = 0; k < 3; k++)
                top.AddRange(new[] { f(basePn + 64 * k), f(-6 - 2 * k), f(k * 1.5), f(0.8), f(-5.5 - 2 * k) });
            add(3, top);
            add(4, new List<uint>(top.GetRange(0, 5)));
            int span = Math.Max(2, (int)number(231, 64));
            var z = new List<double>();
            for (int k = 0; k < span; k++)
                z.Add(-28 + 22 * Math.Exp(-Math.Pow((k - span / 2.0) / 2.0, 2)));
            add(5, packed(z));
        }

        private void gsm(Action<uint, List<uint>> add)
        {
            double start = number(552, 935.2e6);
            double stop = number(553, start + 5e6);
            int n = Math.Min(1024, Math.Max(1, (int)Math.Round((stop - start) / 200e3) + 1));
            add(0, new List<uint> { f(secondsOfDay()) });
            var levels = new List<double>();
            var all = new List<uint>();
            for (int k = 0; k < n; k++)
            {
                levels.Add(level(start + k * 200e3));
                all.Add(f(levels[k]));
            }
            add(1, all);
            // Top N (555, default 4) strongest channels.
            var order = new List<int>();
            for (int k = 0; k < n; k++)
                order.Add(k);
            order.Sort((a, b) => levels[b].CompareTo(levels[a]));
            int topN = Math.Min(n, Math.Max(1, (int)number(555, 4)));
            var top = new List<uint>();
            var bsic = new List<uint>();
            var mp = new List<uint>();
            for (int k = 0; k < topN; k++)
            {
                double channel = start + order[k] * 200e3;
                double p = levels[order[k]];
                d(top, channel); top.Add(f(p)); top.Add(0);
                int code = order[k] % 64;
                d(bsic, channel); bsic.Add(f(p)); bsic.Add(i(p > -95 ? code : -1)); bsic.Add(f(p > -95 ? 0.01 : 1)); bsic.Add(0);
                d(mp, channel); mp.Add(f(p + 110)); mp.Add(i(2));
                for (int j = 0; j < 24; j++)
                    mp.Add(f(j < 2 ? p - 8 * j : 0));
                for (int j = 0; j < 24; j++)
                    mp.Add(f(j < 2 ? j * 3.69 : 0));
            }
            add(2, top);
            add(4, bsic);
            add(6, mp);
        }

        private void lte(Action<uint, List<uint>> add)
        {
            double start = number(552, 2110e6);
            double stop = number(553, start + 20e6);
            double bw = number(8000, 5e6);
            int n = Math.Min(512, Math.Max(1, (int)Math.Round((stop - start) / bw) + 1));
            var all = new List<uint>();
            var levels = new List<double>();
            for (int k = 0; k < n; k++)
            {
                levels.Add(level(start + k * bw));
                all.Add(f(levels[k]));
            }
            add(0, all);
            int topN = Math.Min(n, Math.Max(1, (int)number(555, 2)));
            var top = new List<uint>();
            var pci = new List<uint>();
            int firstCell = 0;
            for (int k = 0; k < topN; k++)
            {
                double channel = start + k * bw;
                double p = levels[k];
                int group = (int)(channel / 1e5) % 168, sector = k % 3, cell = 3 * group + sector;
                if (k == 0)
                    firstCell = cell;
                double rsrp = p - 27, rsrq = -10.5 - k, cinr = 15 - 3 * k;
                d(top, channel);
                top.AddRange(new[] { f(p), f(1.2 * k), i(sector), f(p - 3), i(cell), f(p - 4),
                    f(rsrp), f(rsrq), f(cinr), f(0.4), f(1.9), f(rsrp - 2), f(rsrq - 1), f(cinr - 2), f(0.5), f(2.1),
                    i(1), f(20), i(0), f(40) });
                d(pci, channel);
                pci.AddRange(new[] { i(cell), f(1.2 * k), f(rsrp), f(rsrp - 2), f(rsrq), f(rsrq - 1), f(cinr), f(cinr - 2) });
            }
            add(1, top);
            // MIB and one SIB block, terminated by 0.
            add(3, new List<uint> { i(2), i(firstCell), i(Sweeps % 1024), 0x5A0000u | (uint)(Sweeps % 1024),
                (5u << 24) | (64u << 8) | 2u, 0x12345678, 0x9ABCDEF0, 0 });
            var rs = new List<uint>();
            for (int k = 0; k < 12; k++)
                rs.Add(f(levels[0] - 27 - k * 0.5));
            add(4, rs);
            add(6, pci);
            var ch = new List<uint>();
            d(ch, start);
            add(7, ch);
            var profile = new List<uint>();
            for (int k = 0; k < 32; k++)
                profile.Add(f(levels[0] - 27 - 3 * k));
            add(8, profile);
        }

        /// <summary>
        /// IQ capture: open (0xD) with the settings, the samples (0xE, a tone 100 kHz above the
        /// center, I low half and Q high half of each word), close (0xF).
        /// </summary>
        private void iq(Action<uint, List<uint>> add, double center)
        {
            double bw = number(95, 1e6);
            int samples = Math.Max(1, (int)number(31400, 1024));
            int gain = (int)number(31403, 0);
            var header = new List<uint>();
            d(header, center);
            header.AddRange(new[] { f(bw), f(bw * 0.8), i(samples), i(gain), f(level(center + 1e5) + 110), f(20 - gain) });
            add(0xD, header);
            double fs = bw > 0 ? bw * 1.28 : 1.28e6;
            var block = new List<uint>();
            uint sum = 0;
            for (int k = 0; k < samples; k++)
            {
                double phase = 2 * Math.PI * 1e5 * k / fs;
                block.Add((ushort)(short)(8000 * Math.Cos(phase)) | (uint)(ushort)(short)(8000 * Math.Sin(phase)) << 16);
                sum += block[block.Count - 1];
                if (block.Count == 256 || k == samples - 1)
                {
                    add(0xE, block);
                    block = new List<uint>();
                }
            }
            add(0xF, new List<uint> { i(samples) });
            Console.WriteLine("FireFly: iq capture " + samples + " samples, sum 0x" + sum.ToString("X"));
        }
    }
}
