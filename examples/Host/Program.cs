using System;

namespace Host
{
    /// <summary>
    /// The program's start: the host's part of each job, one command each.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            string command = args.Length > 0 ? args[0] : "";
            switch (command)
            {
                case "controls":
                    return Controls.Run();
                case "firefly" when args.Length > 1:
                    return FireFly.Run(args[1]);
                default:
                    Console.Error.WriteLine("usage: Host controls | Host firefly <port>");
                    return 2;
            }
        }
    }
}
