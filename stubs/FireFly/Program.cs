// Stand-in for the FireFly receiver (the device the ELVINIX driver talks to; it can't be had here).
// A console program that serves the driver's packet protocol over TCP on 127.0.0.1 (the driver
// takes any port name not starting with "COM" as a network host, on TCP port 17000). Written from
// the driver's own code (Packeter, Device, the measurements, the GPS decoders); no canned answers:
// results are computed from what the host sent.
//
// Usage: FireFly.exe [port] [latitude] [longitude] [speed m/s] [--heading deg] [--alt m] [--tsip]
//                    [--send-data samples]
//   --tsip         the GPS behind the receiver talks Trimble TSIP instead of u-blox UBX
//   --send-data n  ask the host for n IQ samples (SEND_DATA message) every 3 s while connected
//   --lose n       lose every n-th packet from the host (no ack, not done), as a bad line would
//   --parent pid   exit when that process is gone (tests pass their own id)
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace FireFlyStandIn
{
    internal class Options
    {
        internal int Port = 17000;
        internal double Latitude = 48.1374;
        internal double Longitude = 11.5755;
        internal double Speed = 10.0;
        internal double Heading = 90.0;
        internal double Altitude = 520.0;
        internal bool Tsip;
        internal int SendDataSamples;
        internal int Lose;
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            var options = new Options();
            int positional = 0;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                switch (a)
                {
                    case "--tsip": options.Tsip = true; break;
                    case "--send-data": options.SendDataSamples = int.Parse(args[++i]); break;
                    case "--heading": options.Heading = parse(args[++i]); break;
                    case "--alt": options.Altitude = parse(args[++i]); break;
                    case "--lose": options.Lose = int.Parse(args[++i]); break;
                    case "--parent": watchParent(int.Parse(args[++i])); break;
                    default:
                        switch (positional++)
                        {
                            case 0: options.Port = int.Parse(a); break;
                            case 1: options.Latitude = parse(a); break;
                            case 2: options.Longitude = parse(a); break;
                            case 3: options.Speed = parse(a); break;
                            default:
                                Console.Error.WriteLine("FireFly: unknown argument " + a);
                                return 1;
                        }
                        break;
                }
            }

            var listener = new TcpListener(IPAddress.Loopback, options.Port);
            // ReuseAddress, so a port left in TIME_WAIT by an earlier run can be bound at once. On
            // Linux it is set as SO_REUSEADDR alone: Mono's ReuseAddress also sets SO_REUSEPORT,
            // which would let a second stand-in listen on the same port.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                int one = 1;
                setsockopt(listener.Server.Handle, 1, 2, ref one, 4);
            }
            else
            {
                listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            }
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Console.Error.WriteLine("FireFly: port " + options.Port + " taken: " + e.Message);
                return 2;
            }
            Console.WriteLine("FireFly stand-in listening on 127.0.0.1:" + options.Port);
            Console.Out.Flush();

            // One host connection at a time, as a receiver has one link; a new open after close
            // gets a freshly booted receiver.
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Console.WriteLine("FireFly: host connected");
                try
                {
                    new Receiver(client, options).run();
                }
                catch (Exception e)
                {
                    Console.WriteLine("FireFly: link ended: " + e.Message);
                }
                client.Close();
                Console.WriteLine("FireFly: host disconnected");
            }
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int setsockopt(IntPtr socket, int level, int name, ref int value, int length);

        private static void watchParent(int pid)
        {
            new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(1000);
                    try
                    {
                        if (Process.GetProcessById(pid).HasExited)
                            Environment.Exit(3);
                    }
                    catch (ArgumentException)
                    {
                        Environment.Exit(3);
                    }
                }
            }) { IsBackground = true }.Start();
        }

        private static double parse(string s)
        {
            return double.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
