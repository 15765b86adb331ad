/*
 * Picks a command from the first argument. A missing or unknown command, or one with too few
 * further arguments, prints usage and returns 2.
 */
using System;

namespace Host
{
    /// <summary>
    /// The program's start: the host's part of each job, one command each.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the thread that runs the controls
        /// form.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0] : "";
            switch (command)
            {
                case "controls":
                    return Controls.Run();
                // The when guard sends firefly without a port to usage instead of reading a
                // missing args[1].
                case "firefly" when args.Length > 1:
                    return FireFly.Run(args[1]);
                case "vicom" when args.Length > 3:
                    return ViCom.Run(args[1], args[2], args[3]);
                default:
                    Console.Error.WriteLine("usage: Host controls | Host firefly <port> | Host vicom <DeviceType> <technology> <address>");
                    return 2;
            }
        }
    }
}
