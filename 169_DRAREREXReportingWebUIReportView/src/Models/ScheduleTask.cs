/*
 * Runs one scheduled reporting task, normally on its own thread. It loads the task record,
 * generates each rule's report into its own new temporary folder, and stamps and saves the task's
 * run times. It then emails each successful rule's files and copies every generated file to the
 * configured folders. Last, it deletes the temporary files and folders and logs the next
 * activation date. StartDateTime is the scheduled time rather than the wall clock, and it is used
 * for report generation, file names, email subjects and LastRunTime alike.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DRAREREX.DbUtility;
using DRAREREX.DbUtility.Entities;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Utility;
using DRAREREX.Reporting.WebUI.ReportViewer.Scheduling;
using DRAREREX.Reporting.WebUI.ReportViewer.Security;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Models
{
    public class ScheduleTask : ITask
    {
        /// <summary>
        /// Email address lists and folder lists are split on carriage return, line feed or
        /// semicolon, so entries may be one per line or separated by semicolons.
        /// </summary>
        public static char[] SPLITTERS = { '\r', '\n', ';' };

        public ScheduleTask(int id, DateTime startDateTime, IReportRepository reportProvider)
        {
            _reportProvider = Guard.ArgumentNotNull(reportProvider, "reportProvider");
            ID = id;
            // StartDateTime is the scheduled moment; Start and UpdateTaskStart store it as
            // LastRunTime, while the actual wall-clock time goes to LastSystemRunTime.
            StartDateTime = startDateTime;
        }

        public int ID { get; private set; }
        public DateTime StartDateTime { get; private set; }

        /// <summary>
        /// Returns the paths of every file written for the rule, or an empty list when the
        /// repository yields no report for it; multi-file reports write their own files under the
        /// base path, single-file reports get the format's extension appended.
        /// </summary>
        private List<string> generateReport(Rule rule)
        {
            var report = _reportProvider.CreateReport(rule);
            var generatedFilePaths = new List<string>();
            if (report == null)
                return generatedFilePaths;

            // Each call creates a fresh GUID folder, so two rules with the same name in one run
            // never overwrite each other's files.
            var reportFilePath = getReportFilePath(rule.Name);

            if (report.IsMultiFilesReport)
            {
                generatedFilePaths.AddRange(report.GenerateMultipleFiles(report.Format, StartDateTime, reportFilePath));
            }
            else
            {
                var path = reportFilePath + "." + report.Format.Extension;

                // FileMode.Create overwrites any existing file, and the using block closes the
                // stream before the path is returned, so the file can later be attached, copied
                // and deleted.
                using (var fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite))
                {
                    report.Generate(fs, report.Format, StartDateTime);
                }

                generatedFilePaths.Add(path);
            }

            return generatedFilePaths;
        }

        /// <summary>
        /// Characters not allowed in Windows file names are replaced with "-", so a rule named
        /// "A/B:C" becomes "A-B-C", followed by a space and the time stamp; the stamp uses dashes
        /// instead of colons for the same reason.
        /// </summary>
        private string getReportFilePath(string reportName, string extension = "")
        {
            var reportFileName = Regex.Replace(reportName,
                @"[?:\\/*""<>|]", "-") + " " +
                                 StartDateTime.ToString("dd-MM-yy HH-mm-ss") + extension;
            return Path.Combine(getTempFolderGuid(), reportFileName);
        }

        /// <summary>
        /// A new uniquely named directory under the system temp path; cleanup in Start removes it
        /// through the directory of the rule's first file.
        /// </summary>
        private static string getTempFolderGuid()
        {
            var folderPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folderPath);
            return folderPath;
        }

        // This one is running in its own thread
        public void Start()
        {
            // The culture is set before any report is built, so generated content and formatting
            // follow the profile language.
            setCultureForThread();

            // These two lists stay parallel by position: a rule and its file list are appended
            // only when generateReport returns without throwing, and the email loop depends on
            // that pairing.
            List<List<string>> generatedReports = new List<List<string>>();
            List<Rule> generatedRules = new List<Rule>();

            var task = _reportProvider.GetTask(ID);
            // The run times are saved by UpdateTask only after all rules are generated, and before
            // delivery starts.
            task.LastRunTime = StartDateTime;
            task.LastSystemRunTime = DateTime.Now;

            foreach (var rule in task.Rules)
            {
                try
                {
                    generatedReports.Add(generateReport(rule));
                    generatedRules.Add(rule);
                }
                catch (Exception ex)
                {
                    // A failing rule is logged and skipped, so the remaining rules still run; its
                    // files, if any, are not delivered.
                    Log.Error(ex, "reportTemplate = {0}", rule.ReportTemplate);
                }
            }

            // Обновление сведений о дате запуска задачи:
            _reportProvider.UpdateTask(task);

            try
            {
                // Only entries that pass IsValidEmail are kept, so blank or malformed entries are
                // dropped rather than sent to.
                var emailAddresses =
                    task.EmailAddresses.Split(SPLITTERS)
                        .Where(
                            s => s.IsValidEmail()).ToArray();
                // Отправка:
                if (emailAddresses.Any())
                {
                    // Each successful rule sends one message to all addresses at once, with the
                    // rule name plus start time as subject; getEmailBody creates the report again
                    // from the repository just to describe its properties.
                    var emailSender = new EmailSender();
                    using (var ruleEnumerator = generatedRules.GetEnumerator())
                    using (var reportEnumerator = generatedReports.GetEnumerator())
                    {
                        // Pairs successfully generated rules with their file lists by position.
                        while (ruleEnumerator.MoveNext() && reportEnumerator.MoveNext())
                        {
                            emailSender.Send(
                                    emailAddresses,
                                    ruleEnumerator.Current.Name + " " + StartDateTime,
                                    getEmailBody(ruleEnumerator.Current), reportEnumerator.Current.ToArray());
                        }
                    }
                }

                // Копирование в папку:
                var folders = task.Folders.Split(SPLITTERS)
                    .Where(s => s.IsValidPath()).ToArray();

                // Every file from every rule is copied into each valid folder.
                if (folders.Any())
                {
                    // Копирование в папки:
                    var folderSender = new ReportToFolderPublisher();
                    folderSender.Publish(generatedReports.SelectMany(r => r).ToArray(), folders);

                }
            }
            catch (Exception ex)
            {
                // An exception from either delivery step skips whatever delivery remains, but the
                // temporary-file cleanup below still runs.
                Log.Error(ex, "Task {0} failed.", task.TaskId);
            }

            // Удаление временных файлов отчетов:
            foreach (var reportList in generatedReports)
            {
                // Each rule's cleanup has its own try, so a locked file in one rule does not keep
                // the other rules' files from being removed.
                try
                {
                    foreach (var reportFile in reportList)
                    {
                        File.Delete(reportFile);
                    }
                    // All files of one rule share one GUID folder, so the first file's directory
                    // is that folder; the files are deleted first because a non-recursive
                    // Directory.Delete requires an empty directory.
                    Directory.Delete(Path.GetDirectoryName(reportList.First()));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Could not delete temporary file.");
                }
            }

            // Лог:
            var nextDateTime = DRAREREX.DbUtility.Entities.ScheduleItem.Helper.Create(task.ScheduleItem).Strategy.GetNextActivationDate(task.ScheduleItem.StartDateTime, task.LastRunTime);

            // The next activation date is computed from the schedule item's start and the
            // LastRunTime just set, and it is used only for this log line.
            Log.Info("Task.{0:00} scheduled for the [{1:s}] started at [{2:s}]. Next start scheduled for the [{3:s}].",

            ID, StartDateTime, DateTime.Now, nextDateTime);

        }

        /// <summary>
        /// Stamps and saves the run times immediately; Scheduler calls this before queueing Start
        /// on the thread pool, so the record shows the run before the reports are generated.
        /// </summary>
        public void UpdateTaskStart()
        {
            var task = _reportProvider.GetTask(ID);
            task.LastRunTime = StartDateTime;
            task.LastSystemRunTime = DateTime.Now;
            _reportProvider.UpdateTask(task);
        }


        /// <summary>
        /// Concatenates the single-rule bodies in the order given.
        /// </summary>
        private string getEmailBody(IEnumerable<Rule> rules)
        {
            StringBuilder body = new StringBuilder();
            foreach (var rule in rules)
            {
                body.Append(getEmailBody(rule));
            }

            return body.ToString();
        }

        /// <summary>
        /// The body is the rule name in bold, followed by the report's automatic property
        /// description; when the repository returns no report, only the heading remains.
        /// </summary>
        private string getEmailBody(Rule rule)
        {
            StringBuilder body = new StringBuilder();
            body.AppendLine();
            body.AppendLine(string.Format("<b>{0}</b><br><br>", rule.Name));
            body.AppendLine();

            var report = _reportProvider.CreateReport(rule);
            if (report != null)
            {
                body.AppendLine(report.GetPropertiesAutoDescription());
            }

            return body.ToString();
        }

        private void setCultureForThread()
        {
            // The culture is changed only when the profile exists and names a language; otherwise
            // the thread keeps its current culture.
            ReportSystemProfile profile = ReportSystemProfile.ForUser("rs");

            if (profile != null && !String.IsNullOrEmpty(profile.Lang))
            {
                CultureInfo ci = new CultureInfo(profile.Lang);

                // CreateSpecificCulture turns a neutral name into a specific culture (for example
                // "en" becomes "en-US"), which CurrentCulture needs for formatting.
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(ci.Name);
                System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(ci.Name);
            }
        }

        private readonly IReportRepository _reportProvider;
    }
}
