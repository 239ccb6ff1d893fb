using System;
using System.IO;
using log4net;
using log4net.Config;

namespace garvito.ngp.Common.Logging
{
    /// <summary>
    /// Leveled log of the ngp libraries, written through log4net. Unless the process has configured
    /// log4net itself, the common config file beside this assembly (GetCommonConfigFileName) is used
    /// when present.
    /// </summary>
    public static class Log
    {
        private static readonly ILog _log;

        static Log()
        {
            if (!LogManager.GetRepository(typeof(Log).Assembly).Configured)
            {
                string path = Path.Combine(Path.GetDirectoryName(typeof(Log).Assembly.Location) ?? ".", GetCommonConfigFileName());
                if (File.Exists(path))
                {
                    XmlConfigurator.ConfigureAndWatch(LogManager.GetRepository(typeof(Log).Assembly), new FileInfo(path));
                }
            }
            _log = LogManager.GetLogger(typeof(Log).Assembly, "garvito.ngp");
        }

        /// <summary>Name of the log4net config file shared by the ngp libraries, in the product's bin folder.</summary>
        public static string GetCommonConfigFileName()
        {
            return "garvito.ngp.Common.log4net.config";
        }

        private static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        public static void Trace(string format, params object[] args)
        {
            // log4net has no trace level of its own; trace messages go out as debug.
            if (_log.IsDebugEnabled) _log.Debug(Format(format, args));
        }

        public static void Debug(string format, params object[] args)
        {
            if (_log.IsDebugEnabled) _log.Debug(Format(format, args));
        }

        /// <summary>Debug message prefixed with the class and method it comes from.</summary>
        public static void DebugFrom(string className, string methodName, string format, params object[] args)
        {
            if (_log.IsDebugEnabled) _log.Debug(className + "." + methodName + ": " + Format(format, args));
        }

        public static void Info(string format, params object[] args)
        {
            if (_log.IsInfoEnabled) _log.Info(Format(format, args));
        }

        public static void Info(Exception exception, string format, params object[] args)
        {
            if (_log.IsInfoEnabled) _log.Info(Format(format, args), exception);
        }

        public static void Warn(string format, params object[] args)
        {
            if (_log.IsWarnEnabled) _log.Warn(Format(format, args));
        }

        public static void Error(string format, params object[] args)
        {
            _log.Error(Format(format, args));
        }

        public static void Error(Exception exception)
        {
            _log.Error(exception.Message, exception);
        }

        public static void Error(Exception exception, string format, params object[] args)
        {
            _log.Error(Format(format, args), exception);
        }
    }
}
