/*
 * Adapts log4net to ILogger under one fixed logger name. The constructor reads the configuration
 * but lets a failure through only as a logged error. The properties look into the log4net
 * hierarchy to report the root level and the folder of the first rolling file appender.
 */
using System;
using System.Diagnostics;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Repository.Hierarchy;

namespace DRAREREX.Utility.Logging
{
    internal class Log4NetLogger : ILogger
    {
        private const string LOGGER_NAME = "DRAREREX";
        private const string DEFAULT_LOG_LEVEL = "ERROR";

        private readonly ILog _logger;

        /// <summary>
        /// Configuration errors are caught so that a missing or broken log4net section cannot stop
        /// the application. The logger is obtained afterwards in either case, so the failure can be
        /// written to it.
        /// </summary>
        public Log4NetLogger()
        {
            Exception exception = null;

            // catch this or else entire app may fail if log4net is not configured
            try
            {
                configureLogger();
            }
            catch (Exception e)
            {
                exception = e;
            }

            // we should get our logger even if configuration failed and write the exception to it
            _logger = LogManager.GetLogger(LOGGER_NAME);

            // write message if logger is not configured
            if (exception != null)
            {
                _logger.Error("Error during log4net loading", exception);
            }
        }

        private static void configureLogger()
        {
            // configure log4net
            XmlConfigurator.Configure();
        }

        public void Shutdown()
        {
            LogManager.Shutdown();
        }

        public string CurrentLogLevel
        {
            get
            {
                // Reports the root level of the hierarchy, not any level set on this named logger.
                // "ERROR" is returned when the underlying logger is not a hierarchy Logger.
                var logger = _logger.Logger as Logger;
                if (logger == null)
                {
                    return DEFAULT_LOG_LEVEL;
                }
                return logger.Hierarchy.Root.Level.ToString();
            }
        }

        public string CurrentLogPath
        {
            get
            {
                var appenders = LogManager.GetRepository().GetAppenders();
                // Only the first appender in the repository is examined. A
                // UserHomeRollingFileAppender also qualifies, since it derives from
                // RollingFileAppender, and its already absolute file path yields the logs folder.
                if (appenders.Length > 0 && appenders[0] is RollingFileAppender)
                {
                    IAppender appender = appenders[0];
                    return new FileInfo(((RollingFileAppender)appender).File).DirectoryName;
                }
                // Used when there are no appenders or the first one does not write to a rolling
                // file.
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
        }

        public void Debug(string logEntry)
        {
            _logger.Debug(logEntry);
        }

        public void Debug(Exception t, string logEntry)
        {
            // ILog takes the message first and the exception second, so the arguments are swapped
            // here and in each overload that takes an exception.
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
