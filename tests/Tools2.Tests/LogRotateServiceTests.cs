using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DRAREREX.Application.LogRotateService;
using NUnit.Framework;

namespace Tools2.Tests
{
    /// <summary>
    /// The rules of LogRotate's library (030): level names, the server's dictionary, log4net rolling settings.
    /// </summary>
    public class LogRotateServiceTests
    {
        internal const string Log4Net = "<log4net><appender name=\"RollingFileAppender\"><maxSizeRollBackups value=\"5\" />"
            + "<maximumFileSize value=\"20MB\" /></appender><root><level value=\"INFO\" /></root></log4net>";

        [Test]
        public void LevelNamesMapToLevelsBothWays()
        {
            Assert.That(LogLevelHelpers.Log4NetToEnumLevels("warn"), Is.EqualTo(ELogLevel.Warning));
            Assert.That(LogLevelHelpers.Log4NetToEnumLevels("FATAL"), Is.EqualTo(ELogLevel.Error));
            Assert.That(LogLevelHelpers.Log4NetToEnumLevels("OFF"), Is.EqualTo(ELogLevel.None));
            Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => LogLevelHelpers.InfraToEnumLevels("FATAL"));
            Assert.That(LogLevelHelpers.EnumToInfraLevels(ELogLevel.Trace), Is.EqualTo("ALL"));
            Assert.Throws<Exception>(() => LogLevelHelpers.EnumToLog4NetLevels(ELogLevel.Unknown));
            Assert.Throws<InvalidOperationException>(() => LogLevelHelpers.EnumToLog4NetLevels(ELogLevel.Unsupported));
            Assert.That(LogLevelHelpers.AggregateLogLevels(new[] { ELogLevel.Info, ELogLevel.Info }), Is.EqualTo(ELogLevel.Info));
            Assert.That(LogLevelHelpers.AggregateLogLevels(new[] { ELogLevel.Info, ELogLevel.Debug, ELogLevel.Info }), Is.EqualTo(ELogLevel.Unsupported));
            Assert.That(LogLevelHelpers.AggregateLogLevels(new ELogLevel[0]), Is.EqualTo(ELogLevel.Unsupported));
        }

        [Test]
        public void ServerDictionaryLevelIsMovedToTheEndOfEachArgv()
        {
            using (var run = new ToolRun())
            {
                string dictionary = Path.Combine(Directory.CreateDirectory(Path.Combine(run.Dir, "Dictionary.local")).FullName, "infra.dictionary");
                File.WriteAllText(dictionary, "<boost_serialization><dictionary><hostprocesses>"
                    + "<item><argv>-a --debug-level=INFO -b</argv></item><item><argv>--debug-level=info</argv></item></hostprocesses>"
                    + "<coreservices><item><argv>-c --debug-level=WARN</argv></item></coreservices></dictionary></boost_serialization>");
                var configurator = new InfraDictLocalLogConfigurator(run.Dir);
                Assert.That(configurator.GetLogLevel(), Is.EqualTo(ELogLevel.Unsupported));

                configurator.SetLogLevel(ELogLevel.Debug);
                Assert.That(XDocument.Load(dictionary).Descendants("argv").Select(argv => argv.Value),
                    Is.EqualTo(new[] { "-a -b --debug-level=DEBUG", " --debug-level=DEBUG", "-c --debug-level=DEBUG" }));
                Assert.That(configurator.GetLogLevel(), Is.EqualTo(ELogLevel.Debug));
            }
        }

        [Test]
        public void ServerDictionaryEntryWithoutALevelLeavesTheSharedLevel()
        {
            using (var run = new ToolRun())
            {
                string dictionary = Path.Combine(Directory.CreateDirectory(Path.Combine(run.Dir, "Dictionary.local")).FullName, "infra.dictionary");
                File.WriteAllText(dictionary, "<boost_serialization><dictionary><hostprocesses>"
                    + "<item><argv>-a --debug-level=INFO</argv></item><item><argv>-b</argv></item></hostprocesses>"
                    + "<coreservices><item><argv>--debug-level=INFO</argv></item></coreservices></dictionary></boost_serialization>");

                Assert.That(new InfraDictLocalLogConfigurator(run.Dir).GetLogLevel(), Is.EqualTo(ELogLevel.Info));
            }
        }

        [Test]
        public void RollingSettingsWriteOnlyWhatChanged()
        {
            using (var run = new ToolRun())
            {
                string config = Path.Combine(Directory.CreateDirectory(Path.Combine(run.Dir, "bin")).FullName, garvito.ngp.Common.Logging.Log.GetCommonConfigFileName());
                File.WriteAllText(config, Log4Net);
                var configurator = new BlLogConfigurator(run.Dir);
                LogRollingSettings settings = configurator.GetRollingSettings();
                Assert.That(new[] { settings.BackupFilesCount, settings.MaxFileSize }, Is.EqualTo(new[] { 5, 20 }));

                var changes = new LogClientRollingSettingsChanges(settings);
                changes.ClientLogBackupsMaxNum.Value = 5;
                changes.ClientLogsMaxSize.Value = 7;
                File.WriteAllText(config, Log4Net.Replace("value=\"5\"", "value=\"9\""));
                configurator.SetRollingSettings(changes);
                settings = configurator.GetRollingSettings();
                Assert.That(new[] { settings.BackupFilesCount, settings.MaxFileSize }, Is.EqualTo(new[] { 9, 7 }));

                File.WriteAllText(config, Log4Net.Replace("</log4net>", "<appender name=\"RollingFileAppender\" /></log4net>"));
                Assert.Throws<Exception>(() => configurator.GetLogLevel());
            }
        }
    }
}
