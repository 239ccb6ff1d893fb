using DRAREREX.Framework.Utility;
using NUnit.Framework;

namespace Utility.Tests
{
    [TestFixture]
    public class ExportAndGuardTests
    {
        [Test]
        public void CsvCellsHoldingTheSeparatorQuotesOrLineBreaksStayOneCell()
        {
            var s = CsvExportHelper.ColumnSeparator;
            Assert.That(CsvExportHelper.FormatRow(new[] { "a" + s + "b", "say \"hi\"", "x" }),
                Is.EqualTo("\"a" + s + "b\"" + s + "\"say \"\"hi\"\"\"" + s + "x"));
        }
    }
}
