using System;

namespace DRAREREX.Framework.BaseUtils.Logging
{
    /// <summary>
    /// Static entry point for logging. A program calls ConfigureWithLogger with its adapter type
    /// first; until then entries go to DummyLogger and are discarded.
    /// </summary>
    public static class Log
    {
        private static Type _adapterType;
        private static volatile ILoggerFactoryAdapter _adapter;

        /// <summary>
        /// Creates the adapter (for Log4NetLoggerFactoryAdapter this loads the log4net
        /// configuration). An adapter configured before is shut down first.
        /// </summary>
        public static void ConfigureWithLogger(Type loggerFactoryAdapterType)
        {
            _adapter?.Shutdown();
            _adapterType = loggerFactoryAdapterType;
            _adapter = (ILoggerFactoryAdapter)Activator.CreateInstance(loggerFactoryAdapterType);
        }

        /// <summary>
        /// Restarts logging with a fresh adapter of the configured type; loggers handed out
        /// before keep working.
        /// </summary>
        public static void Reset()
        {
            if (_adapterType != null)
            {
                ConfigureWithLogger(_adapterType);
            }
        }

        /// <summary>
        /// Flushes and closes the log.
        /// </summary>
        public static void Shutdown()
        {
            _adapter?.Shutdown();
        }

        /// <summary>
        /// The application logger ("APP").
        /// </summary>
        public static ILogger Logger => _adapter?.GetLogger() ?? DummyLogger.Instance;

        public static ILogger WithContext(Type type)
        {
            return _adapter?.GetLogger(type) ?? DummyLogger.Instance;
        }

        public static ILogger WithContext(string key)
        {
            return _adapter?.GetLogger(key) ?? DummyLogger.Instance;
        }

        public static ILogger WithContext<T>()
        {
            return _adapter?.GetLogger<T>() ?? DummyLogger.Instance;
        }

        public static ILogger WithContext<T>(T context)
        {
            return _adapter?.GetLogger(context) ?? DummyLogger.Instance;
        }

        public static LogLevel CurrentLogLevel => Logger.CurrentLogLevel;

        public static LogLevel GetCurrentLogLevel()
        {
            return Logger.CurrentLogLevel;
        }

        public static void SetCurrentLogLevel(LogLevel logLevel)
        {
            Logger.CurrentLogLevel = logLevel;
        }

        public static string CurrentLogDirectory => Logger.CurrentLogDirectory;

        public static string GetCurrentLogDirectory()
        {
            return Logger.CurrentLogDirectory;
        }

        public static string GetCurrentLogFile()
        {
            return Logger.CurrentLogFile;
        }

        public static bool IsTraceEnabled => Logger.IsTraceEnabled;

        public static string GetNextTraceId()
        {
            return Logger.GetNextTraceId();
        }

        public static void Trace(string logEntry) => Logger.Trace(logEntry);
        public static void Trace(Exception t, string logEntry) => Logger.Trace(t, logEntry);
        public static void Trace(string format, params object[] args) => Logger.Trace(format, args);
        public static void Trace(Exception e, string format, params object[] args) => Logger.Trace(e, format, args);

        public static void Debug(string logEntry) => Logger.Debug(logEntry);
        public static void Debug(Exception t, string logEntry) => Logger.Debug(t, logEntry);
        public static void Debug(string format, params object[] args) => Logger.Debug(format, args);
        public static void Debug(Exception e, string format, params object[] args) => Logger.Debug(e, format, args);

        public static void Info(string logEntry) => Logger.Info(logEntry);
        public static void Info(Exception t, string logEntry) => Logger.Info(t, logEntry);
        public static void Info(string format, params object[] args) => Logger.Info(format, args);
        public static void Info(Exception e, string format, params object[] args) => Logger.Info(e, format, args);

        public static void Warn(string logEntry) => Logger.Warn(logEntry);
        public static void Warn(Exception t, string logEntry = "") => Logger.Warn(t, logEntry);
        public static void Warn(string format, params object[] args) => Logger.Warn(format, args);
        public static void Warn(Exception e, string format, params object[] args) => Logger.Warn(e, format, args);
        public static void WarnFormat(string format, params object[] args) => Logger.Warn(format, args);

        public static void Error(string logEntry) => Logger.Error(logEntry);
        public static void Error(Exception e, string logEntry = "") => Logger.Error(e, logEntry);
        public static void Error(string format, params object[] args) => Logger.Error(format, args);
        public static void Error(Exception e, string format, params object[] args) => Logger.Error(e, format, args);

        public static void Fatal(string logEntry) => Logger.Fatal(logEntry);
        public static void Fatal(Exception e, string logEntry) => Logger.Fatal(e, logEntry);
        public static void Fatal(string format, params object[] args) => Logger.Fatal(format, args);
        public static void Fatal(Exception e, string format, params object[] args) => Logger.Fatal(e, format, args);

        public static bool IsDebugEnabled => Logger.IsDebugEnabled;
    }
}
