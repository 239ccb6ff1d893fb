using System;
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Map.AxiomRenderFramework.GlobalTracking;
using Norvivio.Bl.Metadata;
using NUnit.Framework;
using State = Norvivio.Bl.Metadata.GlobalTracklet.Types.GlobalTrackState;

namespace Map.Tests
{
    [TestFixture]
    public class GlobalTrackingDataTests
    {
        // A global tracker's tracklets: an appeared one puts an object on the map, a disappeared one hides it, a
        // terminated one removes it, and a terminated one never seen adds nothing.
        [Test]
        public void TrackletStatesAddHideAndRemoveObjects()
        {
            using (var data = new GlobalTrackingData())
            {
                data.Update(sample("a", State.GtStateAppeared));
                data.Update(sample("b", State.GtStateTerminated));
                Assert.That(data.TrackingObjects.Keys, Is.EquivalentTo(new[] { "a" }));
                Assert.That(data.TrackingObjects.Items.Single().Disappeared, Is.False);

                data.Update(sample("a", State.GtStateDisappeared));
                Assert.That(data.TrackingObjects.Items.Single().Disappeared, Is.True);

                data.Update(sample("a", State.GtStateNormal));
                Assert.That(data.TrackingObjects.Items.Single().Disappeared, Is.False);

                data.Update(sample("a", State.GtStateTerminated));
                Assert.That(data.TrackingObjects.Count, Is.Zero);
            }
        }

        private static MetadataSample sample(string guid, State state) => new MetadataSample
        {
            Timestamp = DateTime.UtcNow.ToUtcTimestamp(),
            GlobalTracklets = new GlobalTracklets { Tracklets = { new GlobalTracklet { Guid = guid, State = state } } }
        };
    }
}
