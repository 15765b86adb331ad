/*
 * A single process-wide logging configuration. It truncates Log.txt beside the executable and
 * opens it for writing, and it watches Log.config in the same folder. File events only restart a
 * one-shot timer, and the timer callback parses the XML: root-level level, tofile and totrace
 * values, plus per-logger overrides keyed by a name attribute. Callers ask per class name through
 * the is*Enabled, LogToFile and LogToTrace methods, which use the override when there is one and
 * the root values otherwise. ConfigChanged is raised after every successful reload.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Xml;

namespace ELVINIX.Common
{
  public class LoggerConfig
  {
    private class ClassSettings
    {
      internal Logger.LogLevel LogLevel;
      internal bool LogToFile;
      internal bool LogToTrace;
    }

    /// <summary>
    /// Created on first use by GetLoggerConfig.
    /// </summary>
    private static LoggerConfig _loggerConfig;
    private readonly Hashtable _classSettings = new Hashtable(10);

    private LoggerConfig()
    {
      // Both the watched config file and the log file live in the executable's folder.
      string filePath = System.IO.Path.GetDirectoryName(System.Windows.Forms.
                                                          Application.ExecutablePath);

      FileSystemWatcher fsw = new System.IO.FileSystemWatcher();
      fsw.Path = filePath;
      fsw.Filter = "Log.config";
      fsw.NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.CreationTime;
      fsw.Changed += new FileSystemEventHandler(fsw_Changed);
      fsw.Created += new FileSystemEventHandler(fsw_Changed);
      fsw.Deleted += new FileSystemEventHandler(fsw_Changed);

      fsw.Renamed += new RenamedEventHandler(fsw_Renamed);
      fsw.EnableRaisingEvents = true;

      // Created disarmed; GetLoggerConfig and the watcher handlers arm it, and processConfigFile
      // runs on a thread-pool thread.
      _fileChangeTimer = new Timer(processConfigFile, null, Timeout.Infinite, Timeout.Infinite);

      _logFileName = Path.Combine(filePath, "Log.txt");
      // The false argument overwrites any existing Log.txt instead of appending to it.
      _logFile = new StreamWriter(_logFileName, false);
      _logFile.AutoFlush = true;

      _logFileConfig = Path.Combine(filePath, fsw.Filter);
    }

    public static LoggerConfig GetLoggerConfig()
    {
      if (_loggerConfig == null)
        _loggerConfig = new LoggerConfig();
      // Every call, not only the first, re-arms the timer for 25 ms, so each request schedules a
      // fresh reload of the config.
      _fileChangeTimer.Change(25, Timeout.Infinite);
      return (_loggerConfig);
    }

    /// <summary>
    /// Class settings override the root level. This and the four checks below return true only when
    /// the effective level is at or above the named level in LogLevel's ordering.
    /// </summary>
    internal bool isDebugEnabled(string className)
    {
      Logger.LogLevel logLevel = _logLevel;

      // Hashtable returns null for a missing key, so a class with no logger entry falls back to
      // the root level.
      ClassSettings cs = (ClassSettings)_classSettings[className];
      if (cs != null)
      {
        logLevel = cs.LogLevel;
      }
      if (logLevel < Logger.LogLevel.DEBUG)
        return (false);
      return (true);
    }

    internal bool isInfoEnabled(string className)
    {
      Logger.LogLevel logLevel = _logLevel;

      ClassSettings cs = (ClassSettings)_classSettings[className];
      if (cs != null)
      {
        logLevel = cs.LogLevel;
      }
      if (logLevel < Logger.LogLevel.INFO)
        return (false);
      return (true);
    }

    internal bool isWarnEnabled(string className)
    {
      Logger.LogLevel logLevel = _logLevel;

      ClassSettings cs = (ClassSettings)_classSettings[className];
      if (cs != null)
      {
        logLevel = cs.LogLevel;
      }
      if (logLevel < Logger.LogLevel.WARN)
        return (false);
      return (true);
    }

    internal bool isErrorEnabled(string className)
    {
      Logger.LogLevel logLevel = _logLevel;

      ClassSettings cs = (ClassSettings)_classSettings[className];
      if (cs != null)
      {
        logLevel = cs.LogLevel;
      }
      if (logLevel < Logger.LogLevel.ERROR)
        return (false);
      return (true);
    }

    internal bool isFatalEnabled(string className)
    {
      Logger.LogLevel logLevel = _logLevel;

      ClassSettings cs = (ClassSettings)_classSettings[className];
      if (cs != null)
      {
        logLevel = cs.LogLevel;
      }
      if (logLevel < Logger.LogLevel.FATAL)
        return (false);
      return (true);
    }
  
    /// <summary>
    /// An override replaces the root setting completely; a logger entry without totrace yields
    /// false instead of inheriting the root value.
    /// </summary>
    internal bool LogToTrace(string className)
    {
      ClassSettings cs = (ClassSettings)_classSettings[className];
      if (cs != null)
      {
        return (cs.LogToTrace);
      }
      return (_logToTrace);
    }

    internal bool LogToFile(string className)
    {
      ClassSettings cs = (ClassSettings)_classSettings[className];
      if (cs != null)
      {
        return (cs.LogToFile);
      }
      return (_logToFile);
    }

    private void fsw_Changed(object sender, FileSystemEventArgs e)
    {
      if (e.ChangeType == WatcherChangeTypes.Changed || e.ChangeType == WatcherChangeTypes.Created)
      {
        // Each Changed or Created event restarts the 500 ms countdown, so a burst of writes
        // produces one reload 500 ms after the last event.
        _fileChangeTimer.Change(500, Timeout.Infinite);
        return;
      }
      if (e.ChangeType == WatcherChangeTypes.Deleted)
      {
        // Deleting the file turns root logging off and drops all overrides at once, without
        // reloading or raising ConfigChanged.
        _logLevel = Logger.LogLevel.OFF;
        _classSettings.Clear();
      }
    }

    private void fsw_Renamed(object sender, RenamedEventArgs e)
    {
      // A rename whose new name is the config file triggers a reload; any other reported rename,
      // such as renaming the config file away, turns logging off.
      if (string.Equals(e.Name, Path.GetFileName(_logFileConfig), StringComparison.OrdinalIgnoreCase))
      {
        _fileChangeTimer.Change(500, Timeout.Infinite);
        return;
      }
      _logLevel = Logger.LogLevel.OFF;
      _classSettings.Clear();
    }

    private void processConfigFile(object state)
    {
      try
      {
        // Overrides are rebuilt from scratch on each reload, but root values the file leaves out
        // keep their previous values.
        _classSettings.Clear();
        if (File.Exists(_logFileConfig))
        {
          StreamReader sr = new StreamReader(_logFileConfig);
          XmlTextReader tr = new XmlTextReader(sr);
          // With no resolver, external resources that the document references are not fetched
          // while loading.
          tr.XmlResolver = null;
          XmlDocument xmlDocument = new XmlDocument();
          xmlDocument.XmlResolver = null;
          // load the contents of the file
          xmlDocument.Load(tr);
          tr.Close();
          sr.Close();

          // Only a top-level configuration element is processed; processConfiguration then works
          // through its children recursively.
          foreach (XmlNode node in xmlDocument.ChildNodes)
          {
            if (node.Name == "configuration")
              processConfiguration(node);
          }
        }
        else
        {
          _logLevel = Logger.LogLevel.OFF;
        }
        // Reached only if loading succeeds; any exception above is swallowed and ConfigChanged is
        // not raised.
        SignalConfigChanged();
      }
      catch (Exception)
      {
      }
    }


    private void processConfiguration(XmlNode node)
    {
      // Each element is handled in its own try, so a logger element with a missing attribute or a
      // bad boolean is skipped while its siblings still apply; inside root, an error stops the
      // root children that follow it.
      try
      {
        switch (node.Name)
        {
          case "configuration":
            {
              foreach (XmlNode childNode in node.ChildNodes)
                processConfiguration(childNode);
            }
            break;
          case "root":
            {
              foreach (XmlNode n in node.ChildNodes)
              {
                switch (n.Name)
                {
                  case "level":
                    _logLevel = convertLogLevel(n.Attributes["value"].Value);
                    break;
                  case "tofile":
                    // XmlConvert.ToBoolean accepts only true, false, 1 or 0; any other value
                    // throws.
                    _logToFile = (XmlConvert.ToBoolean(n.Attributes["value"].Value));
                    break;
                  case "totrace":
                    _logToTrace = (XmlConvert.ToBoolean(n.Attributes["value"].Value));
                    break;
                }
              }
            }
            break;
          case "logger":
            {
              ClassSettings cs = new ClassSettings();
              foreach (XmlNode n in node.ChildNodes)
              {
                switch (n.Name)
                {
                  case "level":
                    cs.LogLevel = convertLogLevel(n.Attributes["value"].Value);
                    break;
                  case "tofile":
                    cs.LogToFile = (XmlConvert.ToBoolean(n.Attributes["value"].Value));
                    break;
                  case "totrace":
                    cs.LogToTrace = (XmlConvert.ToBoolean(n.Attributes["value"].Value));
                    break;
                }
              }
              // Hashtable.Add throws on a duplicate name, so if the same logger name appears
              // twice, the first entry wins.
              _classSettings.Add(node.Attributes["name"].Value, cs);
            }
            break;
        }
      }
      catch (Exception)
      {
      }
    }

    private static Logger.LogLevel convertLogLevel(string level)
    {
      // Matching ignores case; any unrecognised level name becomes OFF.
      string loglevel = level.ToLower();

      switch (loglevel)
      {
        case "all":
          return (Logger.LogLevel.ALL);
        case "error":
          return (Logger.LogLevel.ERROR);
        case "debug":
          return (Logger.LogLevel.DEBUG);
        case "fatal":
          return (Logger.LogLevel.FATAL);
        case "info":
          return (Logger.LogLevel.INFO);
        case "off":
          return (Logger.LogLevel.OFF);
        case "warn":
          return (Logger.LogLevel.WARN);
        default:
          return (Logger.LogLevel.OFF);
      }
    }

    internal void WriteLogRecord(string message)
    {
      // Locking on the writer keeps lines from different threads from interleaving.
      if (_logFile != null)
        lock (_logFile)
          _logFile.WriteLine(message);
    }

    internal delegate void ConfigChangedHandler();
    internal event ConfigChangedHandler ConfigChanged;

    private readonly string _logFileConfig = "";

    private Logger.LogLevel _logLevel;
    private bool _logToTrace;
    private bool _logToFile;
    private readonly String _logFileName = "";
    private readonly StreamWriter _logFile;
    private static Timer _fileChangeTimer;

    /// <summary>
    /// Raised on the timer's thread pool thread, not on the UI thread.
    /// </summary>
    internal void SignalConfigChanged()
    {
      if (ConfigChanged != null)
        ConfigChanged();
    }
  }
}
