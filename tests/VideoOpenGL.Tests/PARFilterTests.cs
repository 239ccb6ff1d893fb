using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL.AsyncProcessor;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>Which person-attribute events a track search keeps for its query.</summary>
    public class PARFilterTests
    {
        private class Processor : PARAsyncProcessor
        {
            public IDetectorSystemEvent[] Kept = new IDetectorSystemEvent[0];

            public Processor() { BatchCompleted += (s, e) => Kept = e.Data.Item2; }

            public void Filter(PARQueryParams query, params IDetectorSystemEvent[] events)
            {
                var range = new TimeRange(DateTime.Now.AddMinutes(-1), DateTime.Now);
                ObtainAndProcessResults(new PARRequest(Guid.NewGuid(), query, range, null), range, events);
            }
        }

        private class Event : IDetectorSystemEvent
        {
            public Event(params DetectorEventDetail[] details) =>
                Details = new DetectorEventArgs(Guid.NewGuid(), DateTime.Now, default(DetectorAlertState), details, "", "", default(DetectorType));
            public DetectorEventArgs Details { get; }
            public DetectorEventRectangle DetectorRectangle => null;
            public IEventMeta Meta => null;
            public Guid Id => Details.EventId;
            public Norvivio.Bl.Events.EEventType EventType => default;
            public DateTime EventTime => Details.Timestamp;
            public DateTime ArchiveTime => Details.Timestamp;
            public string Domain => "";
            public string[] Subjects => new string[0];
            public string CameraName => "";
            public EJournalSeverity JournalSeverity => default;
            public int Priority => 0;
            public List<ISystemEvent> LinkedEvents { get; set; }
            public string LocalizationText => "";
            public bool Match(string[] keywords, string userName) => false;
            public int CompareTo(ISystemEvent other) => 0;
            public bool Equals(ISystemEvent other) => ReferenceEquals(this, other);
            public void Dispose() { }
        }

        private static Event Person(int gender, params int[] clothes) => new Event(new EPARInfo(1, gender, clothes, 0));

        [Test]
        public void AnEmptyQueryKeepsPersonEventsAndEachGivenCriterionMustHold()
        {
            var processor = new Processor();
            var man = Person(1, 2, 3);
            var woman = Person(2, 3);
            var manInOther = Person(1, 5);

            processor.Filter(default(PARQueryParams), man, new Event());
            Assert.That(processor.Kept, Is.EqualTo(new[] { man }));

            processor.Filter(new PARQueryParams { Genders = new[] { 1 }, Clothes = new[] { 3, 4 } }, man, woman, manInOther);
            Assert.That(processor.Kept, Is.EqualTo(new[] { man }));
        }
    }
}
