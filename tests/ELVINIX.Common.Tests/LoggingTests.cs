/*
 * Tests the configuration-driven logger end to end. A Log.config beside the executable sets a root
 * level and a per-class level, messages land in Log.txt filtered by level, and rewriting the
 * config changes the levels while the test runs. The finally block deletes the config so later
 * runs start without it.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ELVINIX.Common;
using Xunit;

namespace ELVINIX.Common.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// This class has no logger entry in the config, so its logger falls back to the root
        /// level.
        /// </summary>
        class RootLevelClass { }

        static void WriteConfig(string path, string rootLevel)
        {
            File.WriteAllText(path,
                "<configuration><root><level value=\"" + rootLevel + "\"/><tofile value=\"true\"/></root>" +
                "<logger name=\"" + typeof(LoggingTests).FullName + "\"><level value=\"debug\"/><tofile value=\"true\"/></logger>" +
                "</configuration>");
        }

        static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times at 50 ms, about 5 s, then checks once more so the result
            // reflects the final state.
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
            return condition();
        }

        [Fact]
        public void LogConfigSetsRootAndClassLevelsWritesLogTxtAndReloads()
        {
            string dir = Path.GetDirectoryName(Application.ExecutablePath);
            string config = Path.Combine(dir, "Log.config");
            WriteConfig(config, "warn");
            try
            {
                var root = Logger.GetLogger(typeof(RootLevelClass));
                var perClass = Logger.GetLogger(typeof(LoggingTests));
                // Repeated lookups for one type return the same logger instance.
                Assert.Same(root, Logger.GetLogger(typeof(RootLevelClass)));
                Assert.True(WaitFor(() => perClass.IsDebugEnabled));
                Assert.True(root.IsWarnEnabled);
                Assert.False(root.IsInfoEnabled);

                root.Warn("warn-marker");
                root.Info("info-marker");
                perClass.Debug("debug-marker");
                string log;
                // FileShare.ReadWrite lets the file be read while the logger still has it open.
                using (var reader = new StreamReader(new FileStream(Path.Combine(dir, "Log.txt"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    log = reader.ReadToEnd();
                Assert.Contains("WARN  warn-marker", log);
                Assert.Contains("DEBUG debug-marker", log);
                Assert.DoesNotContain("info-marker", log);

                WriteConfig(config, "error");
                Assert.True(WaitFor(() => !root.IsWarnEnabled));
                Assert.True(root.IsErrorEnabled);
                Assert.True(perClass.IsDebugEnabled);
            }
            finally
            {
                File.Delete(config);
            }
        }
    }
}
