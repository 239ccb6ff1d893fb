/*
 * Forwards ILogger calls to one log4net logger, created once as a process-wide singleton by the
 * static constructor. Construction first configures log4net from the application's XML
 * configuration. It keeps any configuration exception instead of throwing, then obtains the logger
 * and records the exception through it. The level, file and directory properties read log4net's
 * repository state rather than fields of this class.
 */
using System;
using System.IO;
using System.Linq;
using DRAREREX.Framework.BaseUtils.Logging;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Repository.Hierarchy;

namespace DRAREREX.Framework.Utility.Logging
{
    public class Log4NetLogger : ILogger
    {
        private const string LOGGER_NAME = "DRAREREX";

        private readonly ILog _logger;
        private const string DEFAULT_LOG_LEVEL = "ERROR";

        static Log4NetLogger()
        {
            Instace = new Log4NetLogger();
        }

        private Log4NetLogger()
        {
            Exception exception = null;

            try
            {
                configureLogger();
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            // The logger is fetched after the configuration attempt, so a failure is reported
            // through whatever configuration did load.
            _logger = LogManager.GetLogger(LOGGER_NAME);

            if (exception != null)
            {
                _logger.Error("Error during log4net loading", exception);
            }
        }

        public static Log4NetLogger Instace { get; private set; }

        private static void configureLogger()
        {
            XmlConfigurator.Configure();
        }

        public void Shutdown()
        {
            // Shuts down log4net for the whole process, not only this logger.
            LogManager.Shutdown();
        }

        public string CurrentLogLevel
        {
            get
            {
                // The level can only be read from a hierarchy logger. Any other logger type falls
                // back to DEFAULT_LOG_LEVEL.
                var logger = _logger.Logger as Logger;

                if (logger == null)
                {
                    return DEFAULT_LOG_LEVEL;
                }

                // Reports the root level of the hierarchy, not a level set on this named logger.
                return logger.Hierarchy.Root.Level.ToString();
            }
        }

        public string CurrentLogDirectory
        {
            get
            {
                string logFilePath = CurrentLogFile;
                if (!string.IsNullOrEmpty(logFilePath))
                {
                    FileInfo logFile = new FileInfo(logFilePath);
                    return logFile.DirectoryName;
                }

                // With no rolling file appender, the local application data folder is returned as
                // the directory.
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
        }

        public string CurrentLogFile
        {
            get
            {
                // Only the first RollingFileAppender in the repository is considered. With none,
                // the result is an empty string.
                var rollingFileAppender = LogManager.GetRepository().GetAppenders().OfType<RollingFileAppender>().FirstOrDefault();
                return rollingFileAppender != null ? rollingFileAppender.File : string.Empty;
            }
        }

        public void Debug(string logEntry)
        {
            _logger.Debug(logEntry);
        }

        public void Debug(Exception t, string logEntry)
        {
            // log4net takes the message first and the exception second, so the arguments are
            // swapped relative to this method's signature.
            _logger.Debug(logEntry, t);
        }

        public void Info(string logEntry)
        {
            _logger.Info(logEntry);
        }

        public void Info(Exception t, string logEntry)
        {
            _logger.Info(logEntry, t);
        }

        public void Warn(string logEntry)
        {
            _logger.Warn(logEntry);
        }

        public void Warn(Exception t, string logEntry)
        {
            _logger.Warn(logEntry, t);
        }

        public void Error(string logEntry)
        {
            _logger.Error(logEntry);
        }

        public void Error(Exception t, string logEntry)
        {
            _logger.Error(logEntry, t);
        }

        public void Fatal(string logEntry)
        {
            _logger.Fatal(logEntry);
        }

        public void Fatal(Exception t, string logEntry)
        {
            _logger.Fatal(logEntry, t);
        }
    }
}
