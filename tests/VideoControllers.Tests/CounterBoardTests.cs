using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // A counter board counts events in day slots; an event on a slot boundary belongs to the earlier slot.
    // Month points a factor apart stay that far apart across a new year.
    public class CounterBoardTests
    {
        private sealed class EventMeta : IEventMeta
        {
            public EventMeta(DateTime time) { EventTime = time; }
            public Guid Id { get; } = Guid.NewGuid();
            public Norvivio.Bl.Events.EEventType EventType => Norvivio.Bl.Events.EEventType.Unspecified;
            public DateTime EventTime { get; }
            public bool Equals(IEventMeta other) => ReferenceEquals(this, other);
        }

        [Test]
        public void DaySlotsCountBoundaryEventsInTheEarlierSlot()
        {
            var today = DateTime.Today;
            var range = new TimeRange(today.AddDays(-3), today.AddHours(1));
            var events = new IEventMeta[] { new EventMeta(today.AddDays(-1)), new EventMeta(today.AddDays(-1).AddHours(6)) };
            var builder = new DayPointBuilder();

            var slots = builder.BuildIntervalData(events, range);
            var points = builder.BuildPointForHistory(range, slots, 2, DateTime.Now);

            Assert.That(slots.Select(s => s.EventCount), Is.EqualTo(new[] { 0, 1, 1 }));
            Assert.That(points.Select(p => p.Count), Is.EqualTo(new int?[] { 2 }));
        }

        [Test]
        public void MonthPointsEveryTwoMonthsKeepTheirStepOverNewYear()
        {
            var range = new TimeRange(new DateTime(2025, 6, 1), new DateTime(2026, 3, 15));

            var points = new MonthPointBuilder().BuildPointForHistory(range, null, 2, new DateTime(2026, 3, 15));

            Assert.That(points.Select(p => p.Time), Is.EqualTo(new[]
                { new DateTime(2025, 9, 1), new DateTime(2025, 11, 1), new DateTime(2026, 1, 1), new DateTime(2026, 3, 1) }));
        }
    }
}
