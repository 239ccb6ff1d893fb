/*
 * Runs the log rotation utility: with no arguments it opens MainForm, otherwise it executes one
 * command-line option and exits. Both paths first set thread localization and build a MapCreator
 * from the product root and home directories. Option -b saves every service's log level with the
 * archiving and client rolling settings to an XML file, -r reads such a file and rewrites the
 * configs through ConfigUpdater, and -l changes one service's level. Usage errors become
 * SilentRunError and are printed with the help text; any other exception makes Main return -1.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using DRAREREX.Application.LogRotate.UpdateConfig;
using DRAREREX.Application.LogRotateService;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Application.LogRotate
{
    public static class Program
    {
        private static ILogger ContextLog = null;

        [STAThread]
        static int Main(string[] args)
        {
            int result = 0;
            // Logging is set up first so failures in the localization or map setup below still get
            // logged.
            Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
            ContextLog = Log.WithContext(typeof(Program));

            int pid = Process.GetCurrentProcess().Id;
            ContextLog.Info("==================================================");
            ContextLog.Info(string.Format("LogRotateUtility started, PID={0}", pid));
            
            try
            {
                {
                    // Scoped so ConfigurationStorage serves only to pick this thread's culture and
                    // calendar.
                    ConfigurationStorage configurationStorage = new ConfigurationStorage(false);
                    LocalizationManager.InitThreadLocalization(configurationStorage.CultureName, configurationStorage.CalendarType);
                }
                string homeDir = LogRotateServiceUtils.GetHomeDir();
                MapCreator mapCreator = new MapCreator(LogRotateServiceUtils.GetProductRootDir(), homeDir);
                // Application.Run blocks until MainForm closes; Main then logs Exit and returns 0.
                if (args.Length == 0)
                {
                    System.Windows.Forms.Application.EnableVisualStyles();
                    System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
                    System.Windows.Forms.Application.Run(new MainForm(homeDir, mapCreator));
                }
                else
                {
                    SilentRun(args, homeDir, mapCreator);
                }
            }
            catch (Exception e)
            {
                // Everything SilentRun does not catch lands here, such as IO, XML or duplicate-key
                // errors from -b and -r.
                ContextLog.Error(e, "Program has been crashed");
                result = -1;
            }
            ContextLog.Info("Exit");
            Log.Shutdown();
            return result;
        }

        /// <summary>
        /// Runs one option against a freshly reset Map; Main only calls it with at least one
        /// argument. Options match ordinally, so "-B" is unknown. Only SilentRunError is caught,
        /// turning into an error line, the arguments and the help text; a successful option prints
        /// nothing.
        /// </summary>
        private static void SilentRun(string[] args, string homeDir, MapCreator mapCreator)
        {
            Map map = new Map();
            mapCreator.ResetMap(map);
            List<string> messageLines = new List<string>();

            string command = args[0];
            // -h has no branch below: it just sets this flag, skips the final else-if, and help is
            // printed afterwards.
            bool doHelp = command.Equals("-h", StringComparison.Ordinal);
            try
            {
                if (command.Equals("-b", StringComparison.Ordinal))
                {
                    // The count includes the option itself: "-b out.xml" is 2, while "-b" alone or
                    // with extra words throws SilentRunError.
                    CheckArgsLen(args, 2, command);
                    string backupLogsPath = args[1];
                    ProcessBackup(homeDir, map, backupLogsPath);
                }
                else if (command.Equals("-r", StringComparison.Ordinal))
                {
                    CheckArgsLen(args, 2, command);
                    string restoreInputPath = args[1];
                    ProcessRotate(homeDir, map, restoreInputPath);
                }
                else if (command.Equals("-l", StringComparison.Ordinal))
                {
                    CheckArgsLen(args, 3, command);
                    string serviceName = args[1];
                    string newLogLevelStr = args[2];
                    ProcessLogLevel(map, serviceName, newLogLevelStr);
                }
                else if (command.Equals("--trace-exceptions", StringComparison.Ordinal))
                {
                    // Only logs a warning; nothing is printed and no error is raised.
                    ContextLog.Warn("The argument [trace-exceptions] is obsolete");
                }
                else if (!doHelp)
                {
                    throw new SilentRunError("Unknown option '{0}'", command);
                }
            }
            catch (SilentRunError e)
            {
                messageLines.AddRange(new[]
                {
                    string.Format("Error: {0}", e.Message),
                    string.Format("Arguments: {0}", string.Join(" ", args)),
                    string.Empty
                });
            }
            // E.g. "-x" prints "Error: Unknown option '-x'", "Arguments: -x", a blank line, then
            // the usage.
            if (doHelp || (messageLines.Count > 0))
            {
                messageLines.AddRange(GetHelpLines());
                ShowCmdMessage(messageLines.ToArray());
            }
            return;
        }

        /// <summary>
        /// Copies the LogRotateCfg loaded from homeDir and only BackupFilesCount and MaxFileSize
        /// from the map's rolling settings, then records each service's level. Levels are read
        /// without message boxes, so an unreadable one is saved as Unknown. FileMode.Create
        /// overwrites any file at path.
        /// </summary>
        static void ProcessBackup(string homeDir, Map map, string path)
        {
            LogRotateCfg logRotateCfg = new LogRotateCfg();
            Utils.LoadCfg(homeDir, ref logRotateCfg);
            LogRollingSettings rollingSettings = map.AllModulesRollingSettings.FirstOrDefault;
            var backup = new LogRotateBackup();
            backup.LogRotateCfg = logRotateCfg;
            backup.LogRollingSettings.BackupFilesCount = rollingSettings.BackupFilesCount;
            backup.LogRollingSettings.MaxFileSize = rollingSettings.MaxFileSize;
            foreach (ServiceCfg service in map.Services)
            {
                ELogLevel logLevel = LogRotateUtils.GetServiceLogLevel(service, false);
                var item = new ServiceLogLevel(service.ProgrammaticName, logLevel);
                backup.Items.Add(item);
            }
            XmlSerializer serializer = new XmlSerializer(typeof(LogRotateBackup));
            using (FileStream fileStream = File.Open(path, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(fileStream, backup);
            }
        }

        /// <summary>
        /// Reverse of ProcessBackup: deserializes the file at path, turns it into server and client
        /// rolling change sets plus a name-to-level map, and passes all of it to
        /// ConfigUpdater.SaveNewCfg.
        /// </summary>
        static void ProcessRotate(string homeDir, Map map, string path)
        {
            LogRotateBackup backup;
            using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LogRotateBackup));
                backup = (LogRotateBackup)serializer.Deserialize(fileStream);
            }

            var serverSettingsChanges = new LogServerRollingSettingsChanges();
            serverSettingsChanges.ArchiveSavesPeriodEnabled.Value = backup.LogRotateCfg.RestrictRetentionPeriod;
            serverSettingsChanges.ArchiveSavesPeriod.Value = backup.LogRotateCfg.RetentionPeriod;
            serverSettingsChanges.ArchiveSpaceLimitEnabled.Value = backup.LogRotateCfg.RestrictDiskSpace;
            serverSettingsChanges.ArchiveSpaceLimit.Value = backup.LogRotateCfg.DiskSpace;
            serverSettingsChanges.ArchiveLocation.Value = backup.LogRotateCfg.ArchiveLocation;
            serverSettingsChanges.StorageSavesPeriod.Value = backup.LogRotateCfg.ArchivingPeriod;
            serverSettingsChanges.StorageSaveFileSize.Value = backup.LogRotateCfg.MaxSrvFileSize;

            var clientSettingsChanges = new LogClientRollingSettingsChanges();
            clientSettingsChanges.ClientLogBackupsMaxNum.Value = backup.LogRollingSettings.BackupFilesCount;
            clientSettingsChanges.ClientLogsMaxSize.Value = backup.LogRollingSettings.MaxFileSize;

            var levels = new Dictionary<string, ELogLevel>();
            // Add throws on a duplicate ProgrammaticName, and SaveNewCfg throws if a service in
            // the current map has no entry here; both end in Main's catch with -1.
            foreach (ServiceLogLevel serviceLogLevel in backup.Items)
            {
                levels.Add(serviceLogLevel.ProgrammaticName, serviceLogLevel.Level);
            }
            ConfigUpdater.SaveNewCfg(homeDir, backup.LogRotateCfg, serverSettingsChanges, clientSettingsChanges, map, levels);
        }

        /// <summary>
        /// Finds the service by name, parses the level and saves one LogLevel command through
        /// ConfigUpdater, whose Save also calls RestartMe. Enum.TryParse here is case-sensitive and
        /// also accepts numeric text. The command is skipped when the level is Unknown, None or
        /// already reads back in every config.
        /// </summary>
        private static void ProcessLogLevel(Map map, string serviceName, string newLogLevelStr)
        {
            ServiceCfg serviceCfg;
            if (!map.TryGetService(serviceName, out serviceCfg))
            {
                throw new SilentRunError("Service '{0}' not found.", serviceName);
            }
            ELogLevel logLevel;
            if (!Enum.TryParse(newLogLevelStr, out logLevel))
            {
                throw new SilentRunError(string.Format("Unknown log level '{0}'", newLogLevelStr));
            }
            ConfigUpdater configUpdater = new ConfigUpdater();
            configUpdater.AddLogLevel(serviceCfg, logLevel);
            configUpdater.Save();
        }

        private static string[] GetHelpLines()
        {
            string[] allEnumNames = Enum.GetNames(typeof(ELogLevel));
            // GetMembers also returns the enum's inherited methods, so members are first narrowed
            // to the enum names; a member marked [Browsable(false)] is then dropped, and one
            // without the attribute is listed.
            IEnumerable<string> logLevels = typeof(ELogLevel).GetMembers()
                .Where(member => allEnumNames.Contains(member.Name))
                .Where(enumMember => enumMember.GetCustomAttributes(inherit: true).OfType<System.ComponentModel.BrowsableAttribute>().FirstOrDefault()?.Browsable ?? true)
                .Select(enumMember => enumMember.Name);

            return new[]
            {
                string.Format("Usage: {0} [SINGLE_OPTION]", typeof(Program).Assembly.GetName().Name),
                "Options:",
                GetHelpLine("-b <PATH>", "Backup (archive) logs."),
                GetHelpLine("-r <PATH>", "Rotate logs."),
                GetHelpLine("-l", "Change log level.", "Syntax: -l <SERVICE_NAME> <NEW_LEVEL>", string.Format("Levels: {0}", string.Join(", ", logLevels))),
                GetHelpLine("-h", "Help.")
            };
        }

        /// <summary>
        /// Formats one option block: the option and the first 50-character chunk of the
        /// description, further chunks indented by 7 spaces, detail lines by 9. The result starts
        /// with a newline, so joined blocks are separated by a blank line.
        /// </summary>
        private static string GetHelpLine(string option, string description, params string[] detailLines)
        {
            const int DescLineWidth = 50;
            // Gives "  {0,-5}{1}": "-h" becomes "  -h   Help.", while options of five or more
            // characters, such as "-b <PATH>", get no padding before the description.
            string optionLineTemplate = new String(' ', 2) + string.Format("{{0,{0}}}{{1}}", -5);
            string descLineTemplate = new String(' ', 7) + "{0}";
            string detailLineTemplate = new String(' ', 9) + "{0}";

            // Whole 50-character chunks; a 120-character description gives two, and the next line
            // adds the last 20. At exactly 50 characters the remainder is empty and prints as an
            // indented blank line.
            List<string> descLines = Enumerable.Range(0, description.Length / DescLineWidth)
                .Select(i => description.Substring(i * DescLineWidth, DescLineWidth))
                .ToList();
            descLines.Add(description.Substring(descLines.Count * DescLineWidth)); // rest of description

            var resultLines = new List<string>();
            using (List<string>.Enumerator i = descLines.GetEnumerator())
            {
                // Always succeeds, as the remainder is always added.
                i.MoveNext();
                // Option and First Line of Description
                resultLines.Add(string.Format(optionLineTemplate, option, i.Current));
                // Rest Lines of Description
                while (i.MoveNext())
                {
                    resultLines.Add(string.Format(descLineTemplate, i.Current));
                }
            }
            // Details
            foreach (string detailLine in detailLines)
            {
                resultLines.Add(string.Format(detailLineTemplate, detailLine));
            }
            return String.Format("\n{0}", String.Join("\n", resultLines));
        }

        static void CheckArgsLen(string[] args, int len, string option)
        {
            if (args.Length != len)
            {
                throw new SilentRunError("Invalind number of urguments provided for the option '{0}': takes {1}, but {2} given.", option, len, args.Length);
            }
        }

        /// <summary>
        /// Prefixes a blank line, the title and another blank line, then writes the text to the
        /// console and to the log as one entry.
        /// </summary>
        public static void ShowCmdMessage(string[] msgLines)
        {
            var header = new[] { string.Empty, "DRAREREX IntellectX Log Roatting and Backup Utility", string.Empty };
            var allLines = String.Join("\n", header.Concat(msgLines));
            Console.WriteLine(allLines);
            ContextLog.Info(allLines);
        }
    }
}
