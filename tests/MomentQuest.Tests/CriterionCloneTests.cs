using System;
using System.Drawing;
using System.Linq;
using DRAREREX.System.MomentQuest.Model.Criterion.Builder;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using NUnit.Framework;

namespace MomentQuest.Tests
{
    /// <summary>
    /// A saved or edited search works on a copy of its criterion, made through the criterion's
    /// own serialization.
    /// </summary>
    public class CriterionCloneTests
    {
        [Test]
        public void CloneOfMoveInZoneCriterionKeepsTheZoneAndIsSeparate()
        {
            var criterion = new MoveInZoneCriterionBuilder().Build();
            var zone = criterion.Parameters.OfType<PolygonParameter>().Single();
            zone.Vertices = new[] { new PointF(0.1f, 0.1f), new PointF(0.9f, 0.1f), new PointF(0.5f, 0.8f) };

            var clone = criterion.Clone();

            Assert.That(clone, Is.InstanceOf<MoveInZoneCriterion>());
            var clonedZone = clone.Parameters.OfType<PolygonParameter>().Single();
            Assert.That(clonedZone, Is.Not.SameAs(zone));
            Assert.That(clonedZone.Vertices, Is.EqualTo(zone.Vertices));
            Assert.That(clonedZone.Enabled && clonedZone.IsVisible, Is.True);
            Assert.That(clone.Parameters.Select(p => p.GetType()), Is.EqualTo(criterion.Parameters.Select(p => p.GetType())));
        }

        [Test]
        public void CloneOfTemperatureCriterionKeepsTheTimeFilter()
        {
            var criterion = new TemperatureCriterion();
            var filter = criterion.Parameters.OfType<TimeFilterParameter>().Single();
            filter.AllArchive = false;
            filter.Start = new DateTime(2024, 3, 1, 8, 0, 0);
            filter.End = new DateTime(2024, 3, 1, 18, 0, 0);

            var clonedFilter = criterion.Clone().Parameters.OfType<TimeFilterParameter>().Single();

            Assert.That(clonedFilter.AllArchive, Is.False);
            Assert.That(new[] { clonedFilter.Start, clonedFilter.End }, Is.EqualTo(new[] { filter.Start, filter.End }));
        }
    }
}
