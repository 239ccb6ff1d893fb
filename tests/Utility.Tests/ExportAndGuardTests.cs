using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.Utility;
using NUnit.Framework;
using Guard = DRAREREX.Utility.Guard;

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

        [Test]
        public void GuardAcceptsIteratorsAndLogsArgumentsHoldingBraces()
        {
            IEnumerable<int> one() { yield return 1; }
            Assert.That(Guard.ArgumentNotNullOrEmpty(one(), "values").Single(), Is.EqualTo(1));
            Assert.DoesNotThrow(() => Guard.LogAndFailWithTimeout("Bad value {0}", "{x}"));
        }

        [Test]
        public void StringEnumsDifferingInCaseAreOneKey()
        {
            var set = new HashSet<StringEnum> { "Camera" };
            Assert.That(set.Contains("CAMERA"), Is.True);
            Assert.That(default(StringEnum) == "x", Is.False);
        }

        [Test]
        public void OverlappingTimeRangesGiveTheirIntersectionAndRemainder()
        {
            var day = new DateTime(2024, 3, 1);
            var first = new TimeRange(day.AddHours(10), day.AddHours(12));
            var second = new TimeRange(day.AddHours(11), day.AddHours(13));
            Assert.That(first.GetIntersectWithoutOverlap(second), Is.EqualTo(new TimeRange(day.AddHours(11), day.AddHours(12))));
            Assert.That(first.GetRemainderOfIntersectionWith(second), Is.EqualTo(new TimeRange(day.AddHours(10), day.AddHours(11))));
            Assert.That(second.IsIntersectWithoutOverlap(new TimeRange(day.AddHours(13), day.AddHours(14))), Is.False);
        }
    }
}
