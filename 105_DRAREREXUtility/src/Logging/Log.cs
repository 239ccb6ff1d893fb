/*
 * Process-wide logging facade. Every call formats its arguments with String.Format and forwards
 * the resulting text to one Log4NetLogger instance. That instance is created in the static
 * constructor before any member is first used.
 */
using System;
using DRAREREX.Utility.Logging;

namespace DRAREREX.Logging
{
    /// <summary>
    /// Static entry point for application logging.
    /// </summary>
    public static class Log
    {
        static Log()
        {
            // Creating the logger here configures log4net the first time any Log member is
            // touched, including the first Guard call.
            _logger = new Log4NetLogger();
        }

        private static readonly ILogger _logger;

        /// <summary>
        /// Shutdown logging machinery and flush buffers to a file.
        /// </summary>
        public static void Shutdown()
        {
            _logger.Shutdown();
        }

        public static string GetCurrentLogLevel()
        {
            return _logger.CurrentLogLevel;
        }

        public static string GetCurrentLogPath()
        {
            return _logger.CurrentLogPath;
        }

        /// <summary>
        /// The format is always run through String.Format, even with no args, so literal braces
        /// must be doubled; otherwise a FormatException is raised from inside the logging call.
        /// </summary>
        public static void Debug(string format, params object[] args)
        {
            _logger.Debug(String.Format(format, args));
        }

        public static void Debug(Exception e, string format, params object[] args)
        {
            _logger.Debug(e, String.Format(format, args));
        }

        public static void Info(string format, params object[] args)
        {
            _logger.Info(String.Format(format, args));
        }

        public static void Info(Exception e, string format, params object[] args)
        {
            _logger.Info(e, String.Format(format, args));
        }

        public static void Warn(string format, params object[] args)
        {
            _logger.Warn(String.Format(format, args));
        }

        public static void Warn(Exception e, string format, params object[] args)
        {
            _logger.Warn(e, String.Format(format, args));
        }

        public static void Error(string format, params object[] args)
        {
            _logger.Error(String.Format(format, args));
        }

        public static void Error(Exception e, string format, params object[] args)
        {
            _logger.Error(e, String.Format(format, args));
        }

        public static void Fatal(string format, params object[] args)
        {
            _logger.Fatal(String.Format(format, args));
        }

        public static void Fatal(Exception e, string format, params object[] args)
        {
            _logger.Fatal(e, String.Format(format, args));
        }
    }
}
