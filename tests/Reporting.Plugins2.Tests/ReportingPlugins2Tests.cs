using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using NUnit.Framework;

namespace Reporting.Plugins2.Tests
{
    [TestFixture]
    public class ReportingPlugins2Tests
    {
        // POS (163): the consolidated reports export their sheets through the plug-in's own writer; a header cell
        // spanning columns is merged over them, and numbers stay numbers.
        [Test]
        public void PosSheetWriterMergesSpannedHeaderAndKeepsNumbers()
        {
            var stream = new MemoryStream();
            using (var creator = new DRAREREX.Reporting.Pos.Code.OpenXmlCreator(stream, "Statistics by cashier"))
            {
                creator.AddNewRow();
                creator.AddHeaderCell("Statistics by cashier", 3);
                creator.AddNewRow();
                creator.AddCell(42);
                creator.Save();
            }

            stream.Position = 0;
            using (var document = SpreadsheetDocument.Open(stream, false))
            {
                var sheet = document.WorkbookPart.WorksheetParts.Single().Worksheet;
                Assert.AreEqual("A1:C1", sheet.Descendants<MergeCell>().Single().Reference.Value);
                var cells = sheet.Descendants<Cell>().ToList();
                Assert.AreEqual(new[] { "A1", "B1", "C1", "A2" }, cells.Select(c => c.CellReference.Value).ToArray());
                Assert.AreEqual("Statistics by cashier", cells[0].CellValue.Text);
                Assert.AreEqual(CellValues.Number, cells[3].DataType.Value);
                Assert.AreEqual("42", cells[3].CellValue.Text);
            }
        }

        // POS (163): the layout settings page's number is taken even when the settings file has no entry for it yet.
        [Test]
        public void PosLayoutNumberIsAddedWhenTheSettingIsAbsent()
        {
            var manager = new DRAREREX.Reporting.Pos.Code.PosConfigurationManager();
            manager.LayoutNumber = 2;
            Assert.AreEqual(2, manager.LayoutNumber);
        }

        // WorkTime (170): a report gated by an access key (the zone reports by EnableZoneReports) is offered only
        // when that setting is true; a report without a key is always offered.
        [Test]
        public void WorkTimeReportListHidesReportsWhoseAccessKeyIsNotEnabled()
        {
            // The web application names its localization folder at start; an empty one leaves the names as keys.
            DRAREREX.Localization.SharpShooterMultiLanguage.GetInstance(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Reporting.Plugins2.Tests")).FullName);
            var offered = DRAREREX.Reporting.WorkTime.Content.ReportsList.WorkTimeReportListMethod(
                new List<string> { "GeneralReport", "GeneralOperativeByHMReport" });

            Assert.AreEqual(new[] { "GeneralReport" }, offered.Keys.ToArray());
        }
    }
}
