using System;

namespace DRAREREX.Utility.Logging
{
    /// <summary>
    /// Log formats entries before calling in, so implementations receive finished text. Exception
    /// overloads take the exception first.
    /// </summary>
    internal interface ILogger
    {
        void Debug(string logEntry);
        void Debug(Exception t, string logEntry);
        
        void Info(string logEntry);
        void Info(Exception t, string logEntry);
        
        void Warn(string logEntry);
        void Warn(Exception t, string logEntry);

        void Error(string logEntry);
        void Error(Exception t, string logEntry);

        void Fatal(string logEntry);
        void Fatal(Exception t, string logEntry);
        
        /// <summary>
        /// Flush logs to external file.
        /// </summary>
        void Shutdown();

        /// <summary>
        /// Returns the level of log messages such as error, warning, debug, etc.
        /// </summary>
        string CurrentLogLevel { get; }

        /// <summary>
        /// Return the path where logger puts the logs.
        /// </summary>
        string CurrentLogPath { get; }
    }
}
