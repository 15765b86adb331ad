// Stand-in for the FireFly receiver: one host link. Acks every packet that asks for it, answers
// the board commands, keeps an EEPROM in memory, sends the status messages every second, runs the
// measurements the host created and answers as the GPS behind the receiver.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FireFlyStandIn
{
    internal class Receiver
    {
        // Destinations (Arg) as the driver's Packeter names them.
        internal const uint GPS_PORT = 0xF01;
        internal const uint MESSAGE_PORT = 0xF03;
        internal const uint MEASUREMENT_PORT = 0xF04;
        internal const uint DRIVER_PORT = 0xF05;
        internal const uint BOARD_PORT = 0xF06;

        // Message types (word 0 of a packet to MESSAGE_PORT), as the driver's MessageDecoder reads them.
        private const uint MSG_TEMP = 3;
        private const uint MSG_MEM_ALLOC = 4;
        private const uint MSG_AGC = 5;
        private const uint MSG_STACK = 6;
        private const uint MSG_SCHED = 7;
        private const uint MSG_STOPPED = 8;
        private const uint MSG_FREQ_LOCK = 12;
        private const uint MSG_SEND_DATA = 13;

        internal const uint DATE_CODE = 2024061500;

        private readonly TcpClient _client;
        private readonly Options _options;
        private readonly Link _link;
        private readonly Dictionary<uint, Measurement> _measurements = new Dictionary<uint, Measurement>();
        private readonly byte[] _eeprom = new byte[8192];
        private readonly Dictionary<uint, uint[]> _driverParameters = new Dictionary<uint, uint[]>();
        private readonly Queue<uint> _seenSequences = new Queue<uint>();
        private readonly HashSet<uint> _lost = new HashSet<uint>();
        private int _received;
        private readonly GpsReceiver _gps;
        private volatile bool _running = true;
        private readonly DateTime _bootTime = DateTime.UtcNow;
        private int _dac = 2048;
        private int _sendDataBlocks;
        private int _sendDataWords;
        private uint _sendDataSum;
        private double _sendDataCenter;

        internal Receiver(TcpClient client, Options options)
        {
            _client = client;
            _options = options;
            _client.NoDelay = true;
            _link = new Link(client.GetStream());
            for (int i = 0; i < _eeprom.Length; i++)
                _eeprom[i] = 0xFF;
            _gps = new GpsReceiver(options, this);
        }

        internal void send(uint arg, IList<uint> data)
        {
            _link.send(arg, data);
        }

        internal void run()
        {
            var ticker = new Thread(tick) { IsBackground = true, Name = "tick" };
            ticker.Start();
            try
            {
                while (true)
                {
                    Packet packet = _link.read();
                    if (packet.Ack)
                        continue;
                    if (_options.Lose > 0 && ++_received % _options.Lose == 0 && _lost.Add(packet.Sequence))
                    {
                        Console.WriteLine("FireFly: lost host packet " + packet.Sequence);
                        continue;
                    }
                    if (_lost.Remove(packet.Sequence))
                        Console.WriteLine("FireFly: host resent packet " + packet.Sequence);
                    if (packet.AckMe)
                        _link.send(0, new List<uint> { packet.Sequence }, true);
                    // A resend of a packet already done is acked again but not done twice.
                    if (_seenSequences.Contains(packet.Sequence))
                        continue;
                    _seenSequences.Enqueue(packet.Sequence);
                    if (_seenSequences.Count > 512)
                        _seenSequences.Dequeue();
                    lock (this)
                        handle(packet);
                }
            }
            finally
            {
                _running = false;
                ticker.Join(2000);
            }
        }

        private void handle(Packet packet)
        {
            List<uint> d = packet.Data;
            if (d.Count == 0)
                return;
            switch (packet.Arg)
            {
                case MEASUREMENT_PORT:
                    measurementCommand(d);
                    break;
                case BOARD_PORT:
                    boardCommand(d);
                    break;
                case DRIVER_PORT:
                    driverCommand(d);
                    break;
                case GPS_PORT:
                    _gps.command(d);
                    break;
                default:
                    Console.WriteLine("FireFly: packet to unknown Arg 0x" + packet.Arg.ToString("X"));
                    break;
            }
        }

        private void measurementCommand(List<uint> d)
        {
            uint id = d[0];
            Measurement m;
            _measurements.TryGetValue(id, out m);
            switch (d.Count > 1 ? d[1] : uint.MaxValue)
            {
                case 0: // CREATE
                    _measurements[id] = new Measurement(id, d[2]);
                    Console.WriteLine("FireFly: created measurement " + id + " type " + d[2]);
                    // The receiver reports the memory it took for the measurement.
                    send(MESSAGE_PORT, new List<uint> { MSG_MEM_ALLOC, 0x20000000u + id * 0x10000u, 0x1000u + (d[2] % 16) * 0x100u });
                    break;
                case 1: // START
                    if (m != null)
                    {
                        m.Running = true;
                        m.NextSweep = DateTime.UtcNow;
                        m.Pulses = 0;
                    }
                    break;
                case 2: // STOP
                    if (m != null)
                        stop(m);
                    break;
                case 3: // SET_MEASUREMENT_PARAMETER: id, 3, paramId, index, ptype, value...
                    if (m != null)
                    {
                        m.setParameter(d[2], (int)d[3], d[4], d, 5);
                        // The schedule the host told the device: time period (s) and wheel pulses.
                        if (d[2] == 43 || d[2] == 699)
                            Console.WriteLine("FireFly: measurement " + id + " parameter " + d[2] + " = " + m.number(d[2]));
                    }
                    break;
                case 5: // SINGLE_STEP
                    if (m != null)
                        sweep(m);
                    break;
                case 6: // DESTROY
                    if (_measurements.Remove(id))
                        Console.WriteLine("FireFly: deleted measurement " + id);
                    break;
                case 8: // SET_FRAME_MASK
                    if (m != null)
                        m.FrameMask = d[2];
                    break;
                default:
                    Console.WriteLine("FireFly: measurement command not known: " + (d.Count > 1 ? d[1] : 0));
                    break;
            }
        }

        private void stop(Measurement m)
        {
            m.Running = false;
            send(MESSAGE_PORT, new List<uint> { MSG_STOPPED, 0, m.Id });
        }

        private void boardCommand(List<uint> d)
        {
            switch (d[0])
            {
                case 7: // STOP_ALL
                    foreach (Measurement m in _measurements.Values)
                        if (m.Running)
                            stop(m);
                    break;
                case 17: // ACK
                    send(BOARD_PORT, new List<uint> { 17 });
                    break;
                case 20: // PROGRAM_DAC_VALUE: dac, temperature
                    _dac = (int)d[1];
                    send(BOARD_PORT, new List<uint> { 20, 1 });
                    break;
                case 21: // GET_SERIAL_NUMBER
                    sendText(21, "FF" + _options.Port.ToString("D6") + "0001 ");
                    break;
                case 22: // GET_DATE_CODE
                    send(BOARD_PORT, new List<uint> { 22, DATE_CODE });
                    break;
                case 23: // STACK_REPORT: a STACK message per task
                    stackReport("meas", 8192, 2210);
                    stackReport("gps", 4096, 1030);
                    break;
                case 24: // GET_MODEL
                    sendText(24, "FireFly-K2 rev 3");
                    break;
                case 25: // GET_OPTION
                    sendText(25, (_options.Tsip ? "TSIP" : "UBX") + (_options.SendDataSamples > 0 ? "+DATA" : "") + " ");
                    break;
                case 53: // READ_EE_PROM: address, count -> 53, count, bytes big-endian 4 per word
                {
                    int address = (int)d[1], n = (int)d[2];
                    var reply = new List<uint> { 53, (uint)n };
                    for (int i = 0; i < n; i += 4)
                    {
                        uint w = 0;
                        for (int k = 0; k < 4; k++)
                            w |= (uint)(i + k < n ? _eeprom[(address + i + k) % _eeprom.Length] : 0) << (8 * (3 - k));
                        reply.Add(w);
                    }
                    send(BOARD_PORT, reply);
                    break;
                }
                case 54: // WRITE_EE_PROM: address, count, bytes -> 54, status (0 = written)
                {
                    int address = (int)d[1], n = (int)d[2];
                    bool ok = d.Count >= 3 + (n + 3) / 4 && address >= 0 && address + n <= _eeprom.Length;
                    if (ok)
                        for (int i = 0; i < n; i++)
                            _eeprom[address + i] = (byte)(d[3 + i / 4] >> (8 * (3 - i % 4)));
                    send(BOARD_PORT, new List<uint> { 54, ok ? 0u : 1u });
                    break;
                }
                case 50: case 51: case 52: case 55: case 56: // FE bits, LEDs, DAC, PLL
                    Console.WriteLine("FireFly: board command " + d[0] + " = 0x" + (d.Count > 1 ? d[1] : 0).ToString("X"));
                    break;
                case 57: // SEND_TIGER: count, one ushort per word
                    Console.WriteLine("FireFly: tiger words " + d[1] + " received " + (d.Count - 2));
                    break;
                default:
                    Console.WriteLine("FireFly: board command not known: " + d[0]);
                    break;
            }
        }

        private void stackReport(string name, uint size, uint max)
        {
            var words = new List<uint> { MSG_STACK };
            words.AddRange(textWords((name + "                ").Substring(0, 16)));
            words.AddRange(new uint[] { size, max, size / 2, max / 3 });
            send(MESSAGE_PORT, words);
        }

        /// <summary>16 characters, low byte first, 4 per word.</summary>
        private static List<uint> textWords(string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text.PadRight(16).Substring(0, 16));
            var words = new List<uint>(4);
            for (int i = 0; i < 16; i += 4)
                words.Add((uint)(b[i] | b[i + 1] << 8 | b[i + 2] << 16 | b[i + 3] << 24));
            return words;
        }

        private void sendText(uint code, string text)
        {
            var words = new List<uint> { code };
            words.AddRange(textWords(text));
            send(BOARD_PORT, words);
        }

        private void driverCommand(List<uint> d)
        {
            switch (d[0])
            {
                case 15: // SET_DRIVER_PARAMETER: id, value words
                    if (!_driverParameters.ContainsKey(d[1]))
                        Console.WriteLine("FireFly: driver parameter " + d[1] + " = 0x" + (d.Count > 2 ? d[2] : 0).ToString("X"));
                    _driverParameters[d[1]] = d.GetRange(2, d.Count - 2).ToArray();
                    break;
                case 16: // BOOT: the receiver restarts; its measurements are gone
                    _measurements.Clear();
                    Console.WriteLine("FireFly: boot");
                    break;
                case 18: // SEND_ONE_PPS_TIME: timestamp, seconds since 1980-01-06 (double)
                    _gps.onePpsTime(d[1], BitConverter.Int64BitsToDouble((long)((ulong)d[3] << 32 | d[2])));
                    break;
                case 19: // SET_FLASH_PERIOD: seconds (float)
                    Console.WriteLine("FireFly: flash period = 0x" + d[1].ToString("X"));
                    break;
                case 58: // SEND_DATA_HEADER: center frequency, sample rate, gain, time stamp (doubles)
                    _sendDataBlocks = 0;
                    _sendDataWords = 0;
                    _sendDataSum = 0;
                    _sendDataCenter = BitConverter.Int64BitsToDouble((long)((ulong)d[2] << 32 | d[1]));
                    break;
                case 59: // SEND_DATA: block, words; an empty block ends the transfer
                    if (d.Count <= 2)
                        Console.WriteLine("FireFly: replay data " + _sendDataWords + " samples in " + _sendDataBlocks + " blocks at "
                                          + _sendDataCenter / 1e6 + " MHz, sum 0x" + _sendDataSum.ToString("X"));
                    _sendDataBlocks++;
                    _sendDataWords += d.Count - 2;
                    for (int i = 2; i < d.Count; i++)
                        _sendDataSum += d[i];
                    break;
                default:
                    Console.WriteLine("FireFly: driver command not known: " + d[0]);
                    break;
            }
        }

        internal float Speed
        {
            get
            {
                uint[] v;
                // Parameter 1000 is the speed the host's GPS sends back (float).
                if (_driverParameters.TryGetValue(1000, out v) && v.Length == 1)
                    return BitConverter.ToSingle(BitConverter.GetBytes(v[0]), 0);
                return (float)_options.Speed;
            }
        }

        internal float Temperature
        {
            get { return 38.0f + 4.0f * (float)Math.Sin((DateTime.UtcNow - _bootTime).TotalSeconds / 60.0); }
        }

        private void sweep(Measurement m)
        {
            foreach (var result in m.results(this))
                if (m.wants(result.Key))
                    send((m.Id << 4) | result.Key, result.Value);
            send(MESSAGE_PORT, new List<uint> { MSG_SCHED, m.Id, 0 });
            m.Sweeps++;
        }

        private void tick()
        {
            DateTime nextSecond = DateTime.UtcNow;
            DateTime nextDataRequest = DateTime.UtcNow.AddSeconds(3);
            DateTime last = DateTime.UtcNow;
            try
            {
                while (_running)
                {
                    Thread.Sleep(50);
                    DateTime now = DateTime.UtcNow;
                    double dt = (now - last).TotalSeconds;
                    last = now;
                    lock (this)
                    {
                        if (now >= nextSecond)
                        {
                            nextSecond = nextSecond.AddSeconds(1);
                            float t = Temperature;
                            send(MESSAGE_PORT, new List<uint> { MSG_TEMP, bits(t) });
                            int gain = t > 40 ? 2 : 1;
                            send(MESSAGE_PORT, new List<uint> { MSG_AGC, 1, (uint)gain, bits(-12.5f - gain), 0, 0 });
                            send(MESSAGE_PORT, new List<uint> { MSG_FREQ_LOCK, _gps.HasFix ? 1u : 2u });
                            _gps.second();
                        }
                        if (_options.SendDataSamples > 0 && now >= nextDataRequest)
                        {
                            nextDataRequest = now.AddSeconds(3);
                            send(MESSAGE_PORT, new List<uint> { MSG_SEND_DATA, 0, 0, (uint)_options.SendDataSamples });
                        }
                        foreach (Measurement m in new List<Measurement>(_measurements.Values))
                        {
                            if (!m.Running)
                                continue;
                            // Schedule: the time period (parameter 43, s) if set, else the wheel
                            // pulse count (699) with pulses at 10 per metre from the speed, else
                            // once a second.
                            double period = m.number(43);
                            double pulses = m.number(699);
                            if (period <= 0 && pulses > 0)
                            {
                                m.Pulses += Speed * 10.0 * dt;
                                if (m.Pulses >= pulses)
                                {
                                    m.Pulses -= pulses;
                                    sweep(m);
                                }
                            }
                            else if (now >= m.NextSweep)
                            {
                                m.NextSweep = now.AddSeconds(period > 0 ? period : 1.0);
                                sweep(m);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("FireFly: ticker ended: " + e.Message);
                try { _client.Close(); } catch (Exception) { }
            }
        }

        internal static uint bits(float f)
        {
            return BitConverter.ToUInt32(BitConverter.GetBytes(f), 0);
        }
    }
}
