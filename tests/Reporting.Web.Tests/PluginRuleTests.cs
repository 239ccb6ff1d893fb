using System;
using System.IO;
using System.Text;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.WorkTimeManagement;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.QueueLengthPlugin.Models;
using NUnit.Framework;

namespace Reporting.Web.Tests
{
    /// <summary>
    /// The plug-ins' own rules behind the site's licence check (which refuses here), through their code: the report
    /// data and the users' report rights sit in the video-surveillance database, which is not here (the test's
    /// App.config points it at this machine).
    /// </summary>
    [TestFixture]
    public class PluginRuleTests
    {
        [OneTimeSetUp]
        public void NameTheLocalizationFolder()
        {
            // The site names its localization folder at start; an empty one leaves the names as keys.
            DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Reporting.Web.Tests")).FullName);
        }

        // QueueLength (164): a report runs through its data query, which fails for want of the database, and the
        // document is made without rows.
        [Test]
        public void QueueLengthReportWithoutTheDatabaseIsMadeWithoutRows()
        {
            var report = new QueueLengthReport { ChartView = false, SourceDescriptors = new[] { "1" } };
            var stream = new MemoryStream();

            report.Generate(stream, ReportFormat.Csv, DateTime.Now);

            // The document holds the report's name and its data sources; the samples' source has no row.
            var lines = Encoding.UTF8.GetString(stream.ToArray()).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            StringAssert.EndsWith("QueueLength-QueueLengthReport", lines[0]);
            Assert.AreEqual("VersionData", lines[Array.IndexOf(lines, "MainData") + 1]);
        }

        // QueueLength (164): a saved average queue-length report (a rule's state) comes back with its step.
        [Test]
        public void AverageQueueLengthReportKeepsItsStepWhenSaved()
        {
            var report = (AverageQueueLengthReport)Activator.CreateInstance(typeof(AverageQueueLengthReport), true);
            report.Step = DRAREREX.Intellect.QueueLength.Models.StepType.Hour;
            var stream = new MemoryStream();

            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, report);
            stream.Position = 0;

            Assert.AreEqual(DRAREREX.Intellect.QueueLength.Models.StepType.Hour, ((AverageQueueLengthReport)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(stream)).Step);
        }

        // AccessManager (156): report rights that cannot be read grant no report: the settings list each report
        // unticked.
        [Test]
        public void AccessManagerReportRightsThatCannotBeReadAreAllUnticked()
        {
            var controller = new DRAREREX.Reporting.AccessManager.Controllers.SettingsController(new WorkTimeStorage(DBSettings.IntellectDB));

            var reports = new JavaScriptSerializer().Serialize(((JsonResult)controller.GetReportsForUser("rs")).Data);

            StringAssert.Contains("\"Checked\":false", reports);
            StringAssert.DoesNotContain("\"Checked\":true", reports);
        }
    }
}
