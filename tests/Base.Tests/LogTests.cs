using System;
using System.IO;
using DRAREREX.Framework.BaseUtils.Logging;
using NUnit.Framework;

namespace Base.Tests
{
    public class LogTests
    {
        [Test]
        public void ProgramStartWritesLogFileThroughLog4Net()
        {
            // As the programs do: configure at Main, take a context logger, and (as the client's
            // start-up does) reset the log before the first line of the run.
            Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
            ILogger contextLog = Log.WithContext(typeof(LogTests));
            Log.Reset();
            string marker = "started " + Guid.NewGuid();
            contextLog.Info(marker);
            string logFile = Log.GetCurrentLogFile();
            Log.Shutdown();

            Assert.That(File.ReadAllText(logFile), Does.Contain("INFO  LogTests - " + marker));
        }

        [Test]
        public void LogLevelOffTurnsTheLogOff()
        {
            // As the client's --log_level off does.
            Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
            var level = Log.CurrentLogLevel;
            try
            {
                Log.SetCurrentLogLevel(LogLevel.OFF);

                Assert.That(Log.WithContext(typeof(LogTests)).IsDebugEnabled, Is.False);
                Assert.That(Log.CurrentLogLevel, Is.EqualTo(LogLevel.OFF));
            }
            finally
            {
                Log.SetCurrentLogLevel(level);
                Log.Shutdown();
            }
        }
    }
}
