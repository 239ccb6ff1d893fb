using System;
using System.Collections.Generic;
using DRAREREX.Intellect.DataTypes;
using NUnit.Framework;

namespace Reporting.Data.Tests
{
    public class DataTypesTests
    {
        [Test]
        public void LastWeekPeriodRunsFromPreviousMondayToSunday()
        {
            var period = new DateTimePeriod { CurrentPeriodType = DatePeriodType.LastWeek };
            var wednesday = new DateTime(2020, 3, 11, 14, 25, 0);

            Assert.AreEqual(new DateTime(2020, 3, 2), period.GetFrom(wednesday));
            Assert.AreEqual(new DateTime(2020, 3, 8, 23, 59, 59, 999), period.GetTo(wednesday));
        }

        [Test]
        public void NHoursAgoPeriodKeepsMinutesAndDropsSeconds()
        {
            var period = new DateTimePeriod { CurrentPeriodType = DatePeriodType.NHoursAgo, NHoursAgo = 2 };
            var baseTime = new DateTime(2020, 3, 11, 14, 25, 40);

            Assert.AreEqual(new DateTime(2020, 3, 11, 12, 25, 0), period.GetFrom(baseTime));
            Assert.AreEqual(new DateTime(2020, 3, 11, 14, 25, 0), period.GetTo(baseTime));
        }

        public class Recognition
        {
            public string Number { get; set; }
            public int Speed { get; set; }
        }

        [Test]
        public void GridFilterKeepsRowsMatchingEveryRule()
        {
            var rows = new List<Recognition>
            {
                new Recognition { Number = "A123BC", Speed = 90 },
                new Recognition { Number = "a777bc", Speed = 40 },
                new Recognition { Number = "X555YZ", Speed = 120 },
            };
            var filter = new JqGridFilter
            {
                groupOp = "AND",
                rules = new[]
                {
                    new JqGridFilterRule { field = "Number", op = "cn", data = "BC" },
                    new JqGridFilterRule { field = "Speed", op = "ge", data = "60" },
                }
            };

            var result = filter.FilterData(rows);

            Assert.AreEqual(new[] { "A123BC" }, result.ConvertAll(r => r.Number));
        }

        [Test]
        public void GridFilterLessThanKeepsOnlySmallerValues()
        {
            var rows = new List<Recognition> { new Recognition { Number = "A123BC", Speed = 90 }, new Recognition { Number = "a777bc", Speed = 40 } };
            var filter = new JqGridFilter { rules = new[] { new JqGridFilterRule { field = "Speed", op = "lt", data = "90" } } };

            Assert.AreEqual(new[] { "a777bc" }, filter.FilterData(rows).ConvertAll(r => r.Number));
        }
    }
}
