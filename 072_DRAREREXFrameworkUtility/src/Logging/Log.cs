using System;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.Framework.Utility.Logging
{
    /// <summary>
	/// Логирование в текстовый файл.
	/// </summary>
	public static class Log
    {
        /// <summary>
        /// Logger to save messages.
        /// </summary>
        private static readonly ILogger _logger; 

        /// <summary>
        /// Initializes static factory.
        /// </summary>
        static Log()
        {
            // The single logger for the whole process, created on first use of Log.
            _logger = Log4NetLogger.Instace;
        }

        /// <summary>
        /// Shutdown logger.
        /// </summary>
        public static void Shutdown()
        {
            // After Shutdown, later calls still go to the same logger instance.
            _logger.Shutdown();
        }

        /// <summary>
        /// Get current logging level
        /// </summary>
        /// <returns>Logging level</returns>
        public static string GetCurrentLogLevel()
        {
            return _logger.CurrentLogLevel;
        }

        /// <summary>
        /// Get current logging path
        /// </summary>
        /// <returns>Logging path</returns>
        public static string GetCurrentLogPath()
        {
            return _logger.CurrentLogDirectory;
        }

        /// <summary>
        /// Вывести текст сообщения в лог.
        /// </summary>
        /// <param name="format">Форматная строка.</param>
        /// <param name="args">Аргументы.</param>
        public static void Debug(string format, params object[] args)
        {
            // The message is always formatted with string.Format, so literal braces in a message
            // with no args still throw FormatException.
            _logger.Debug(string.Format(format, args));
        }

        /// <summary>
        /// Вывести текст сообщения в лог.
        /// </summary>
        /// <param name="e">Exception.</param>
        /// <param name="format">Форматная строка.</param>
        /// <param name="args">Аргументы.</param>
        public static void Debug(Exception e, string format, params object[] args)
        {
            _logger.Debug(e, string.Format(format, args));
        }

        /// <summary>
        /// Вывести текст сообщения в лог.
        /// </summary>
        /// <param name="format">Форматная строка.</param>
        /// <param name="args">Аргументы.</param>
        public static void Info(string format, params object[] args)
        {
            _logger.Info(string.Format(format, args));
        }

        /// <summary>
        /// Вывести текст сообщения в лог.
        /// </summary>
        /// <param name="e">Exception.</param>
        /// <param name="format">Форматная строка.</param>
        /// <param name="args">Аргументы.</param>
        public static void Info(Exception e, string format, params object[] args)
        {
            _logger.Info(e, string.Format(format, args));
        }

        /// <summary>
        /// Вывести текст сообщения в лог.
        /// </summary>
        /// <param name="format">Форматная строка.</param>
        /// <param name="args">Аргументы.</param>
        public static void Warn(string format, params object[] args)
        {
            _logger.Warn(string.Format(format, args));
        }

        /// <summary>
        /// Вывести текст сообщения в лог.
        /// </summary>
        /// <param name="e">Exception.</param>
        /// <param name="format">Форматная строка.</param>
        /// <param name="args">Аргументы.</param>
        public static void Warn(Exception e, string format, params object[] args)
        {
            _logger.Warn(e, string.Format(format, args));
        }

        /// <summary>
        /// Вывести текст сообщения в лог.
        /// </summary>
        /// <param name="format">Форматная строка.</param>
        /// <param name="args">Аргументы.</param>
        public static void Error(string format, params object[] args)
        {
            _logger.Error(string.Format(format, args));
        }

        /// <summary>
        /// Вывести текст сообщения в лог.
        /// </summary>
        /// <param name="e">Exception.</param>
        /// <param name="format">Форматная строка.</param>
        /// <param name="args">Аргументы.</param>
        public static void Error(Exception e, string format, params object[] args)
        {
            _logger.Error(e, string.Format(format, args));
        }

        /// <summary>
        /// Вывести текст сообщения в лог.
        /// </summary>
        /// <param name="format">Форматная строка.</param>
        /// <param name="args">Аргументы.</param>
        public static void Fatal(string format, params object[] args)
        {
            _logger.Fatal(string.Format(format, args));
        }

        /// <summary>
        /// Вывести текст сообщения в лог.
        /// </summary>
        /// <param name="e">Exception.</param>
        /// <param name="format">Форматная строка.</param>
        /// <param name="args">Аргументы.</param>
        public static void Fatal(Exception e, string format, params object[] args)
        {
            _logger.Fatal(e, string.Format(format, args));
        }
	}
}
