// Test-side starter of the FireFly receiver stand-in (stubs/FireFly). Self-contained, so any test
// project can link it:
//   <Compile Include="..\ELVINIX.Tests\FireFlyStandIn.cs" Link="FireFlyStandIn.cs" />
//   <ProjectReference Include="..\..\stubs\FireFly\FireFly.csproj" ReferenceOutputAssembly="false" />
// It starts `mono stubs/FireFly/bin/<config>/net48/FireFly.exe 17000 <args>` on 127.0.0.1:17000
// (the port the driver's Packeter fixes), waits until it listens, retries for up to ~5 minutes
// while another test run holds the port, and stops it by its own process id on Dispose.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace ELVINIX.Tests
{
    internal sealed class FireFlyStandIn : IDisposable
    {
        internal const int Port = 17000;
        private readonly Process _process;
        private readonly List<string> _output = new List<string>();

        private FireFlyStandIn(Process process)
        {
            _process = process;
        }

        /// <summary>
        /// Starts the stand-in with the given arguments after the port (latitude, longitude,
        /// speed, options; see stubs/FireFly/Program.cs).
        /// </summary>
        internal static FireFlyStandIn Start(params string[] args)
        {
            string exe = findExe();
            DateTime giveUp = DateTime.UtcNow.AddMinutes(5);
            while (true)
            {
                var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + Port + " " + string.Join(" ", args)
                                                        + " --parent " + Process.GetCurrentProcess().Id)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                var standIn = new FireFlyStandIn(Process.Start(info));
                if (standIn.waitListening())
                    return standIn;
                standIn.Dispose();
                if (DateTime.UtcNow > giveUp)
                    throw new TimeoutException("FireFly stand-in: port " + Port + " stayed taken for 5 minutes");
                Thread.Sleep(2000);
            }
        }

        private bool waitListening()
        {
            var listening = new ManualResetEventSlim(false);
            _process.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null)
                    return;
                lock (_output)
                {
                    _output.Add(e.Data);
                    Monitor.PulseAll(_output);
                }
                if (e.Data.Contains("listening on"))
                    listening.Set();
            };
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            // Exits at once (code 2) when the port is taken.
            while (!listening.Wait(100))
                if (_process.HasExited)
                    return false;
            return true;
        }

        private static string findExe()
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                foreach (string config in new[] { "Debug", "Release" })
                {
                    string exe = Path.Combine(dir.FullName, "stubs", "FireFly", "bin", config, "net48", "FireFly.exe");
                    if (File.Exists(exe))
                        return exe;
                }
            }
            throw new FileNotFoundException("FireFly stand-in not built (stubs/FireFly)");
        }

        /// <summary>The lines the stand-in printed so far.</summary>
        internal List<string> Output
        {
            get { lock (_output) return new List<string>(_output); }
        }

        /// <summary>Waits until the stand-in prints a line containing the text, from line <paramref name="from"/> on.</summary>
        internal bool WaitForOutput(string text, int timeoutMs, int from = 0)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (_output)
            {
                while (true)
                {
                    for (int i = from; i < _output.Count; i++)
                        if (_output[i].Contains(text))
                            return true;
                    int left = (int)(end - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                        return false;
                    Monitor.Wait(_output, left);
                }
            }
        }

        public void Dispose()
        {
            try
            {
                if (!_process.HasExited)
                {
                    Process.GetProcessById(_process.Id).Kill();
                    _process.WaitForExit(5000);
                }
            }
            catch (Exception)
            {
                // Already gone.
            }
            _process.Dispose();
        }
    }
}
