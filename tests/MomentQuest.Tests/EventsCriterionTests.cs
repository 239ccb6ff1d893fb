using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using NUnit.Framework;

namespace MomentQuest.Tests
{
    /// <summary>
    /// The events criterion: each filter keeps its event types apart from its initiator scope,
    /// and a copy of the criterion keeps every filter.
    /// </summary>
    public class EventsCriterionTests
    {
        [Test]
        public void EventTypeAndInitiatorScopeEachChangeOnlyTheirOwnBits()
        {
            var filter = new EventFilterParameter();

            filter.EventType = EventFilter.AlarmFlag | EventFilter.Detector;
            Assert.That(filter.Filter, Is.EqualTo(EventFilter.Type | EventFilter.Detector | EventFilter.Searcher | EventFilter.AlarmFlag));

            filter.SetInitiatorDescriptors(EventFilter.InitiatedByOperator | EventFilter.WarningFlag,
                new[] { InitiatorDescriptor.CreateRayDescriptor("hosts/Server1/DeviceIpint.1/RayChannel.0") });
            Assert.That(filter.EventType, Is.EqualTo(EventFilter.AlarmFlag));
            Assert.That(filter.Initiator, Is.EqualTo(EventFilter.InitiatedByOperator));
            Assert.That(filter.InitiatorDescriptors.Single().Type, Is.EqualTo(InitiatorDescriptorType.Ray));
        }

        [Test]
        public void CloneKeepsEveryFilterWithItsScopeAndInitiators()
        {
            var criterion = new EventsCriterion();
            var second = new EventFilterParameter { EventType = EventFilter.DetectorEvents, Comment = "gate" };
            second.SetInitiatorDescriptors(EventFilter.Detector,
                new[] { InitiatorDescriptor.CreateDetectorDescriptor(SearcherType.Detector, "MotionDetected", "hosts/Server1/AVDetector.1/EventSupplier", "1") });
            criterion.Add(second);

            var filters = criterion.Clone().Parameters.OfType<EventFilterParameter>().ToArray();

            Assert.That(filters.Length, Is.EqualTo(2));
            Assert.That(filters[1], Is.Not.SameAs(second));
            Assert.That(filters[1].Filter, Is.EqualTo(second.Filter));
            Assert.That(filters[1].Comment, Is.EqualTo("gate"));
            Assert.That(filters[1].InitiatorDescriptors, Is.EqualTo(second.InitiatorDescriptors));
        }
    }
}
