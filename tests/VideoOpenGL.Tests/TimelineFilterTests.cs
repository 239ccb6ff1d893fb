using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.OpenGL;
using DRAREREX.System.Video.OpenGL.TrackData.Data;
using Moq;
using AlertState = Norvivio.Bl.Events.AlertState;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>Which alert segments the archive timeline shows under the operator's event filter.</summary>
    public class TimelineFilterTests
    {
        private static readonly ICameraAdapter Camera = Mock.Of<ICameraAdapter>(camera => camera.DisplayId == "1");

        private static TrackAlertEventData segment(SegmentType segmentType, FlagType? flagType)
        {
            var range = new TimeRange(DateTime.Now.AddMinutes(-1), DateTime.Now);
            var flag = flagType == null ? null : new TrackFlagData(Camera, flagType.Value, range.Begin, Guid.NewGuid(), "camera");
            return new TrackAlertEventData(Camera, AlertState.Types.EState.Closed, Guid.NewGuid(), range, segmentType, flag, null);
        }

        [Test]
        public void AnAlertShowsWhenBothItsClassAndItsInitiatorAreLetThrough()
        {
            var operatorAlarm = segment(SegmentType.CreatedByOperator, FlagType.Alarm);
            var detectorAlarm = segment(SegmentType.CreatedByVideoDetector, FlagType.Alarm);
            var detectorWarning = segment(SegmentType.CreatedByVideoDetector, FlagType.Warning);
            var record = segment(SegmentType.WithArchiveRecord, null);

            var filter = new TrackDataFilter();
            Assert.That(filter.ShouldAlertEventBeDisplayed(operatorAlarm), Is.True);
            Assert.That(filter.ShouldAlertEventBeDisplayed(detectorWarning), Is.True);

            filter.UserEventFilter = EventFilter.AlarmFlag | EventFilter.InitiatedByVideoDetector;
            Assert.That(filter.ShouldAlertEventBeDisplayed(detectorAlarm), Is.True);
            Assert.That(filter.ShouldAlertEventBeDisplayed(operatorAlarm), Is.False);
            Assert.That(filter.ShouldAlertEventBeDisplayed(detectorWarning), Is.False);
            Assert.That(filter.ShouldAlertEventBeDisplayed(record), Is.True);
        }

        /// <summary>An archive search for the operator's alarms finds them and no other alert.</summary>
        [Test]
        public void ASearchFindsOnlyTheAlertsOfItsClassAndInitiator()
        {
            var request = new SearchFragmentEventFilter();
            request.Initiators.Add(new SearchFragmentEventFilter.Initiator
                { AlertFlagType = EventFilter.AlarmFlag, Initiators = EventFilter.InitiatedByOperator });
            var search = new SearchFragmentDataFilter(request);

            Assert.That(search.ShouldAlertEventBeDisplayed(segment(SegmentType.CreatedByOperator, FlagType.Alarm)), Is.True);
            Assert.That(search.ShouldAlertEventBeDisplayed(segment(SegmentType.CreatedByOperator, FlagType.Warning)), Is.False);
            Assert.That(search.ShouldAlertEventBeDisplayed(segment(SegmentType.CreatedByVideoDetector, FlagType.Alarm)), Is.False);
            Assert.That(search.ShouldAlertEventBeDisplayed(segment(SegmentType.WithArchiveRecord, null)), Is.False);
        }

        /// <summary>A search for a ray's alerts passes over an operator's flag, which has no alert.</summary>
        [Test]
        public void ARaySearchPassesOverAFlagWithoutAnAlert()
        {
            var request = new SearchFragmentEventFilter();
            request.Initiators.Add(new SearchFragmentEventFilter.Initiator { AlertFlagType = EventFilter.AlarmFlag, Ray = Mock.Of<IRay>() });

            Assert.That(new SearchFragmentDataFilter(request).ShouldAlertEventBeDisplayed(segment(SegmentType.CreatedByOperator, FlagType.Alarm)), Is.False);
        }
    }
}
