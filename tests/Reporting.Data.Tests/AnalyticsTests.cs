using System;
using System.Linq;
using System.Reflection;
using Drarerex.Analytics.DataContract;
using Drarerex.Analytics.DataContract.HeatMap;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Intellect.Analytics.Contract.Mock;
using DRAREREX.Intellect.Analytics.Contract.RequestCriteria;
using DRAREREX.Intellect.Analytics.Contract.RequestResampling;
using Newtonsoft.Json;
using NUnit.Framework;
using PROTOCOL = DRAREREX.Intellect.Analytics.DataSource.PROTOCOL;

namespace Reporting.Data.Tests
{
    public class AnalyticsTests
    {
        [Test]
        public void MockStorageAveragesSamplesIntoAlignedBucketsWithinTheRange()
        {
            var from = new DateTime(2020, 1, 1);
            var storage = new AnalyticsStorage(2, from, from.AddHours(2), 8);
            var request = new Request
            {
                Resampling = new AverageDownsampling { Interval = TimeSpan.FromMinutes(30) },
                Criteria = new Criterion[]
                {
                    new ProtocolCriterion { Protocols = new[] { new SourceProtocol { SourceId = "1" } } },
                    new TimeRange { From = from, To = from.AddMinutes(45) }
                }
            };

            var data = storage.MakeRequests(new[] { request }).Single().Data.ToList();

            Assert.AreEqual(new[] { from, from.AddMinutes(30) }, data.Select(s => s.DateTime));
            Assert.That(data.Select(s => s.Value), Is.All.InRange(0.0, 100.0));
        }

        [Test]
        public void DailyInOutOccupancyCountsEachEventFromItsOwnTime()
        {
            var from = new DateTime(2020, 1, 1, 10, 0, 0);
            var rows = new[]
            {
                new PROTOCOL { time = from.AddMinutes(15), action = "IN" },
                new PROTOCOL { time = from.AddMinutes(45), action = "OUT" }
            };
            var storage = new DRAREREX.Intellect.Analytics.DataSource.AnalyticsStorage("Data Source=.", 30);
            var prepare = storage.GetType().GetMethod("prepareRequest", BindingFlags.Instance | BindingFlags.NonPublic, null,
                new[] { typeof(IQueryable<PROTOCOL>), typeof(TimeRange), typeof(DailyInOutCountingAndAverageDownsampling) }, null);

            var data = ((IQueryable<Sample>)prepare.Invoke(storage, new object[]
            {
                rows.AsQueryable(), new TimeRange { From = from, To = from.AddHours(1) },
                new DailyInOutCountingAndAverageDownsampling { Interval = TimeSpan.FromHours(1) }
            })).ToList();

            Assert.AreEqual(1, data.Count);
            Assert.AreEqual(0.5, data[0].Value, 0.001);
        }

        [Test]
        public void HeatMapMessageIsReadAsTheTypeItNames()
        {
            var uid = Guid.NewGuid();
            var json = "{\"Type\":\"ZoneMessage\",\"Time\":\"2020-03-11T10:00:00+00:00\",\"SourceUid\":\"" + uid + "\",\"Value\":7}";

            var message = JsonConvert.DeserializeObject<BasicMessage>(json);

            Assert.IsInstanceOf<ZoneMessage>(message);
            Assert.AreEqual(uid, ((ZoneMessage)message).SourceUid);
            Assert.AreEqual(7, ((ZoneMessage)message).Value);
        }
    }
}
