// Stand-in for the maker's OCL_Logging library (cannot be had): a plain log writer with the members
// the program calls. Lines go to a dated file in CurrentLogsDirectory.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace OCL_Logging
{
    public enum LogLevels { None, Error, Warning, Info, Verbose, MethodStartEnd }

    public static class Log
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<string, Stopwatch> _timings = new Dictionary<string, Stopwatch>();
        private static string _moduleName = "RapidRedact";

        public static LogLevels Level { get; set; } = LogLevels.Info;
        public static LogLevels AlertLevel { get; set; } = LogLevels.None;

        public static string ModuleName
        {
            get => _moduleName;
            set => _moduleName = string.IsNullOrEmpty(value) ? "RapidRedact" : value;
        }

        /// <summary>The folder the log files go to, without a trailing separator.</summary>
        public static string CurrentLogsDirectory => _logsDirectory.Value;

        private static readonly Lazy<string> _logsDirectory = new Lazy<string>(() =>
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                                   "RapidRedact", "Logs")).FullName);

        public static string CurrentLogFile =>
            Path.Combine(CurrentLogsDirectory, $"{ModuleName} {DateTime.Now:yyyy-MM-dd}.log");

        public static void Error(Exception ex, string message) => Write(LogLevels.Error, $"{message} {ex}", 1);
        public static void Error(string message) => Write(LogLevels.Error, message, 1);
        public static void Error(string message, int skipFrames) => Write(LogLevels.Error, message, skipFrames + 1);
        public static void Warning(string message) => Write(LogLevels.Warning, message, 1);
        public static void Warning(string message, int skipFrames) => Write(LogLevels.Warning, message, skipFrames + 1);
        public static void Info(string message) => Write(LogLevels.Info, message, 1);
        public static void Info(string message, int skipFrames) => Write(LogLevels.Info, message, skipFrames + 1);
        public static void Verbose(string message) => Write(LogLevels.Verbose, message, 1);
        public static void Verbose(string message, int skipFrames) => Write(LogLevels.Verbose, message, skipFrames + 1);

        /// <summary>Counts one use of a UI action.</summary>
        public static void Count(string eventName) => Write(LogLevels.Info, $"Count: {eventName}", 1);

        public static void TimingStart(string key)
        {
            lock (_timings)
            {
                _timings[key] = Stopwatch.StartNew();
            }
        }

        public static void TimingStop(string key)
        {
            Stopwatch watch;
            lock (_timings)
            {
                if (!_timings.TryGetValue(key, out watch))
                {
                    return;
                }
                _timings.Remove(key);
            }
            Write(LogLevels.Verbose, $"Timing: {key} took {watch.ElapsedMilliseconds} ms", 1);
        }

        private static void Write(LogLevels level, string message, int skipFrames)
        {
            if (level > Level)
            {
                return;
            }
            var method = new StackFrame(skipFrames + 1).GetMethod();
            string caller = method == null ? "" : $"{method.DeclaringType?.Name}.{method.Name}";
            string line = $"{DateTime.Now:HH:mm:ss.fff} {level,-7} [{caller}] {message}";
            try
            {
                lock (_lock)
                {
                    File.AppendAllText(CurrentLogFile, line + Environment.NewLine);
                }
            }
            catch (IOException)
            {
                Trace.WriteLine(line);
            }
        }
    }

    /// <summary>Logs how long the block it wraps took.</summary>
    public sealed class LogTimer : IDisposable
    {
        private readonly string _name;
        private readonly Stopwatch _watch = Stopwatch.StartNew();

        public LogTimer(string name)
        {
            _name = name;
        }

        public void Dispose()
        {
            Log.Verbose($"Timing: {_name} took {_watch.ElapsedMilliseconds} ms", 1);
        }
    }
}
