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
                default:
                    Console.Error.WriteLine("usage: Host controls");
                    return 2;
            }
        }
    }
}
