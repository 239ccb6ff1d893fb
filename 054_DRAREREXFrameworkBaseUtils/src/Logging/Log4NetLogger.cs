/*
 * Adapts a log4net ILog to the framework's ILogger. Each level has plain, exception and format
 * overloads that forward to log4net. Debug and Trace check whether the level is enabled before
 * formatting. CurrentLogLevel reads and writes the level of the hierarchy's root logger, so a
 * change reaches every logger that inherits the root level, not only this instance. The log file
 * and directory come from the first RollingFileAppender in the default repository.
 */
using System;
using System.Linq;
using log4net;
using log4net.Core;
using log4net.Repository.Hierarchy;

namespace DRAREREX.Framework.BaseUtils.Logging
{
    public class Log4NetLogger : ILogger
    {
        /// <summary>
        /// Passed to Logger.Log as the stack boundary type, so log4net's caller location info skips
        /// this wrapper's frames.
        /// </summary>
        private static readonly Type _declaringType = typeof(Log4NetLogger);
        /// <summary>
        /// Returned by CurrentLogLevel when the wrapped logger is not a hierarchy Logger.
        /// </summary>
        private const LogLevel DEFAULT_LOG_LEVEL = LogLevel.ERROR;
        private readonly log4net.ILog _logger;

        public Log4NetLogger(log4net.ILog logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Null when the wrapped ILog's logger is not a log4net.Repository.Hierarchy.Logger. The
        /// level properties and Appenders then fall back instead of throwing.
        /// </summary>
        protected Logger Logger => _logger.Logger as Logger;

        public log4net.Appender.IAppender[] Appenders => Logger?.Repository.GetAppenders();

        public LogLevel CurrentLogLevel
        {
            get
            {
                var logger = Logger;
                if (logger == null)
                {
                    return DEFAULT_LOG_LEVEL;
                }
                // The root level is compared with each known level in turn; e.g. a root at Warn
                // fails the Error test and returns WARN.
                if (logger.Hierarchy.Root.Level == log4net.Core.Level.Error)
                {
                    return LogLevel.ERROR;
                }
                if (logger.Hierarchy.Root.Level == log4net.Core.Level.Warn)
                {
                    return LogLevel.WARN;
                }
                if (logger.Hierarchy.Root.Level == log4net.Core.Level.Info)
                {
                    return LogLevel.INFO;
                }
                if (logger.Hierarchy.Root.Level == log4net.Core.Level.Debug)
                {
                    return LogLevel.DEBUG;
                }
                if (logger.Hierarchy.Root.Level == log4net.Core.Level.Off)
                {
                    return LogLevel.OFF;
                }
                // Any root level other than these five, including All, is reported as TRACE.
                return LogLevel.TRACE;
            }
            set
            {
                var logger = Logger;
                if (logger == null)
                {
                    return;
                }
                // A round trip keeps the level: setting TRACE stores Level.Trace, which matches
                // none of the getter's five checks and is read back as TRACE.
                switch (value)
                {
                    case LogLevel.ERROR:
                        logger.Hierarchy.Root.Level = log4net.Core.Level.Error;
                        break;
                    case LogLevel.WARN:
                        logger.Hierarchy.Root.Level = log4net.Core.Level.Warn;
                        break;
                    case LogLevel.INFO:
                        logger.Hierarchy.Root.Level = log4net.Core.Level.Info;
                        break;
                    case LogLevel.DEBUG:
                        logger.Hierarchy.Root.Level = log4net.Core.Level.Debug;
                        break;
                    case LogLevel.OFF:
                        logger.Hierarchy.Root.Level = log4net.Core.Level.Off;
                        break;
                    // TRACE and every other value, including MAX, set the root to Trace.
                    default:
                        logger.Hierarchy.Root.Level = log4net.Core.Level.Trace;
                        break;
                }
            }
        }

        public string CurrentLogDirectory
        {
            get
            {
                // CurrentLogFile is empty when no rolling file appender exists, so the directory
                // falls back to the user's local application data folder.
                var logFilePath = CurrentLogFile;
                if (string.IsNullOrEmpty(logFilePath))
                {
                    return System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                }
                else
                {
                    // Gives the parent folder of the configured file, e.g. "C:\logs\app.log" gives
                    // "C:\logs".
                    return new System.IO.FileInfo(logFilePath).DirectoryName;
                }
            }
        }

        public string CurrentLogFile
        {
            get
            {
                // Queries the default repository through LogManager, not the wrapped logger's
                // repository, and takes only the first RollingFileAppender. Other appender types
                // are ignored.
                var fileAppender = log4net.LogManager.GetRepository()
                    .GetAppenders()
                    .OfType<log4net.Appender.RollingFileAppender>()
                    .FirstOrDefault();

                if (fileAppender == null)
                {
                    return string.Empty;
                }

                return fileAppender.File;
            }
        }

        public bool IsDebugEnabled => _logger.IsDebugEnabled;

        /// <summary>
        /// ILog exposes no trace flag, so the underlying logger is asked directly whether
        /// Level.Trace is enabled.
        /// </summary>
        public bool IsTraceEnabled => _logger.Logger.IsEnabledFor(log4net.Core.Level.Trace);

        [Obsolete("Use string interpolation instead")]
        public void Debug(string format, params object[] args)
        {
            // The check runs before string.Format, so the formatting cost is skipped when Debug is
            // disabled.
            if (IsDebugEnabled)
            {
                _logger.Debug(string.Format(format, args));
            }
        }

        public void Debug(string logEntry)
        {
            if (IsDebugEnabled)
            {
                _logger.Debug(logEntry);
            }
        }

        public void Debug(Exception t, string logEntry)
        {
            if (IsDebugEnabled)
            {
                _logger.Debug(logEntry, t);
            }
        }

        [Obsolete("Use string interpolation instead")]
        public void Debug(Exception e, string format, params object[] args)
        {
            if (IsDebugEnabled)
            {
                _logger.Debug(string.Format(format, args), e);
            }
        }

        [Obsolete("Use string interpolation instead")]
        public void Info(string format, params object[] args)
        {
            // Unlike Debug, this formats before log4net applies its own level check, so
            // string.Format runs even when Info is disabled.
            _logger.Info(string.Format(format, args));
        }

        public void Info(string logEntry)
        {
            _logger.Info(logEntry);
        }

        public void Info(Exception t, string logEntry)
        {
            _logger.Info(logEntry, t);
        }

        [Obsolete("Use string interpolation instead")]
        public void Info(Exception e, string format, params object[] args)
        {
            _logger.Info(string.Format(format, args), e);
        }

        [Obsolete("Use string interpolation instead")]
        public void Warn(string format, params object[] args)
        {
            _logger.Warn(string.Format(format, args));
        }

        public void Warn(string logEntry)
        {
            _logger.Warn(logEntry);
        }

        /// <summary>
        /// The default empty message lets callers log only an exception.
        /// </summary>
        public void Warn(Exception t, string logEntry = "")
        {
            _logger.Warn(logEntry, t);
        }

        [Obsolete("Use string interpolation instead")]
        public void Warn(Exception e, string format, params object[] args)
        {
            _logger.Warn(string.Format(format, args), e);
        }

        [Obsolete("Use string interpolation instead")]
        public void Error(string format, params object[] args)
        {
            _logger.Error(string.Format(format, args));
        }

        public void Error(string logEntry)
        {
            _logger.Error(logEntry);
        }

        public void Error(Exception e, string logEntry = "")
        {
            _logger.Error(logEntry, e);
        }

        [Obsolete("Use string interpolation instead")]
        public void Error(Exception e, string format, params object[] args)
        {
            _logger.Error(string.Format(format, args), e);
        }

        [Obsolete("Use string interpolation instead")]
        public void Fatal(string format, params object[] args)
        {
            _logger.Fatal(string.Format(format, args));
        }

        public void Fatal(string logEntry)
        {
            _logger.Fatal(logEntry);
        }

        public void Fatal(Exception e, string logEntry)
        {
            _logger.Fatal(logEntry, e);
        }

        [Obsolete("Use string interpolation instead")]
        public void Fatal(Exception e, string format, params object[] args)
        {
            _logger.Fatal(string.Format(format, args), e);
        }

        public void Trace(string logEntry)
        {
            // Overload resolution picks Trace(Exception, string) with a null exception; that
            // overload performs the enabled check.
            Trace(null, logEntry);
        }

        [Obsolete("Use string interpolation instead")]
        public void Trace(string format, params object[] args)
        {
            if (IsTraceEnabled)
            {
                // The formatted text goes through Trace(string), which checks the level again
                // before writing.
                Trace(string.Format(format, args));
            }
        }

        [Obsolete("Use string interpolation instead")]
        public void Trace(Exception e, string format, params object[] args)
        {
            if (IsTraceEnabled)
            {
                Trace(e, string.Format(format, args));
            }
        }

        public void Trace(Exception t, string logEntry)
        {
            if (IsTraceEnabled)
            {
                // ILog has no trace method, so the entry is written through Logger.Log with
                // Level.Trace and this type as the stack boundary.
                _logger.Logger.Log(_declaringType, Level.Trace, logEntry, t);
            }
        }

        public string GetNextTraceId()
        {
            // The 32-bit hash of a new GUID is printed in lowercase hex inside "(#...)"; e.g. 255
            // gives "(#ff)" and -1 gives "(#ffffffff)". Ids can repeat because hashes can collide.
            return $"(#{Guid.NewGuid().GetHashCode():x})";
        }
    }
}
