using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Builder;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.System.MomentQuest.Model.QueryBuilderProviders;
using Google.Protobuf;
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Vmda;
using NUnit.Framework;

namespace MomentQuest.Tests
{
    /// <summary>
    /// The query a metadata search sends to the VMDA service is built from the criterion's
    /// parameters by the basic query builders, and must survive the wire.
    /// </summary>
    public class BasicQueryBuilderTests
    {
        private static QueryDescription OverTheWire(QueryDescription query)
        {
            return QueryDescription.Parser.ParseFrom(query.ToByteArray());
        }

        [Test]
        public void LineCrossingQueryCarriesTheLineItsDirectionAndTheSizeFilter()
        {
            var criterion = new LineIntersectionCriterionBuilder().Build();
            criterion.Parameters.OfType<LineParameter>().Single()
                .SetPointsWithDirection(new PointF(0.2f, 0.25f), new PointF(0.8f, 0.5f), LineDirection.Right);
            var minSize = criterion.Parameters.OfType<MinObjectSizeParameter>().Single();
            minSize.Rectangle = new RectangleF(0, 0, 0.1f, 0.2f);
            minSize.Enabled = true;

            var query = OverTheWire(new BasicQueryBuilderProvider().GetBuilder(criterion).GetQueryDescription());

            Assert.That(query.QueryCase, Is.EqualTo(QueryDescription.QueryOneofCase.LineCrossing));
            Assert.That(query.LineCrossing.Line.Points.Select(p => (p.X, p.Y)),
                Is.EqualTo(new[] { (0.2f, 0.25f), (0.8f, 0.5f) }.Select(p => ((double)p.Item1, (double)p.Item2))));
            Assert.That(query.LineCrossing.Line.Direction, Is.EqualTo(NormalDirection.Right));
            Assert.That(query.LineCrossing.Direction, Is.EqualTo(CrossDirection.Positive));
            Assert.That((query.AdditionalFilters.MinSize.Width, query.AdditionalFilters.MinSize.Height), Is.EqualTo(((double)0.1f, (double)0.2f)));
            Assert.That(query.AdditionalFilters.MaxSize, Is.Null);
        }

        [Test]
        public void ZoneQueryCarriesEnterExitTheChosenDirectionsAndTheirMode()
        {
            var criterion = new MoveInZoneCriterionBuilder().Build();
            var direction = criterion.Parameters.OfType<DirectionParameter>().Single();
            // East and North of the eight 45-degree sectors
            direction.Sectors = new[] { new Pair<float, float>(-22.5f, 22.5f), new Pair<float, float>(67.5f, 112.5f) };
            direction.Advanced = true;
            direction.Enabled = true;
            var enterOrExit = criterion.Parameters.OfType<EnterOrExitParameter>().Single();
            enterOrExit.IsEnter = false;
            enterOrExit.IsExit = true;
            enterOrExit.Enabled = true;

            var query = OverTheWire(new BasicQueryBuilderProvider().GetBuilder(criterion).GetQueryDescription());

            Assert.That(query.MotionInArea.Area.Points.Count, Is.EqualTo(4));
            Assert.That(query.MotionInArea.EnterExit, Is.EqualTo(EnterExit.Exit));
            Assert.That(query.AdditionalFilters.Directions, Is.EquivalentTo(new[] { Direction.Right, Direction.Up }));
            Assert.That(query.AdditionalFilters.DirectionMode, Is.EqualTo(DirectionMode.Precise));
            Assert.That(query.AdditionalFilters.Velocity, Is.Null);
        }

        [Test]
        public void TwoZonesQueryCarriesTheZonesInTheChosenOrderAndTheObjectTypesChosen()
        {
            var criterion = new MoveBetweenTwoZonesCriterionBuilder().Build();
            var zones = criterion.Parameters.OfType<RelatedZonesParameter>().Single();
            zones.IsDirectionFromFirstZone = false;
            var objectType = criterion.Parameters.OfType<ObjectTypeParameter>().Single();
            objectType.ObjectType = ObjectType.Human | ObjectType.Vehicle;
            objectType.IsVisible = true;

            var query = OverTheWire(new BasicQueryBuilderProvider().GetBuilder(criterion).GetQueryDescription());

            Assert.That(query.MoveBetweenZones.FromArea.Points.Select(p => p.X).Min(), Is.EqualTo(0.6f).Within(1e-6));
            Assert.That(query.MoveBetweenZones.ToArea.Points.Select(p => p.X).Max(), Is.EqualTo(0.4f).Within(1e-6));
            Assert.That(query.MoveBetweenZones.BothWays, Is.False);
            Assert.That(query.AdditionalFilters.ObjectTypes, Is.EquivalentTo(new[] { ObjectType.Human, ObjectType.Vehicle }));
        }

        [Test]
        public void LongStayQueryWithoutItsZoneNamesNoUndefinedZone()
        {
            var criterion = new LongStayInZoneCriterionBuilder().Build();
            criterion.Parameters.OfType<PolygonParameter>().Single().Enabled = false;

            var text = new BasicQueryBuilderProvider().GetBuilder(criterion).GetTextQuery();

            Assert.That(text, Does.Not.Contain("fZone"));
            Assert.That(text, Does.Contain("global.dtSpec"));
        }
    }
}
