using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters;
using Google.Protobuf.WellKnownTypes;
using Norvivio.Bl.Events;
using NUnit.Framework;
using AlertState = Norvivio.Bl.Events.DetectorEvent.Types.AlertState;

namespace VideoControllers.Tests
{
    // An event board's detector filter takes its detector's events of its state; a filter for a
    // signal that began also takes a user-specified event, and no other state.
    public class DetectorEventFilterTests
    {
        private const string Camera = "hosts/A/DeviceIpint.1/SourceEndpoint.video:0:0";
        private const string Detector = "hosts/A/AVDetector.1/EventSupplier";

        private static DetectorSystemEvent detectorEvent(AlertState state, string detector)
        {
            var blEvent = new Norvivio.Bl.Events.Event
            {
                EventType = EEventType.EtDetectorEvent,
                Body = Any.Pack(new DetectorEvent
                {
                    State = state,
                    EventType = "motion",
                    Timestamp = DateTime.Now.ToUtcTimestamp(),
                    OriginExt = new ComponentRef { AccessPoint = Camera },
                    DetectorExt = new ComponentRef { AccessPoint = detector }
                })
            };
            blEvent.Subjects.Add(Camera);
            return new DetectorSystemEvent(blEvent, "domain");
        }

        [Test]
        public void SignalOnFilterTakesUserSpecifiedEventsOfItsDetector()
        {
            var filter = new DetectorSystemEventFilter(new ComponentRef { AccessPoint = Camera }, AlertState.SignalOn,
                new ComponentRef { AccessPoint = Detector }, new KeyValuePair<string, string>("motion", "Motion"));

            Assert.That(filter.Accept(detectorEvent(AlertState.SignalOn, Detector)), Is.True);
            Assert.That(filter.Accept(detectorEvent(AlertState.UserDetectorEvent, Detector)), Is.True);
            Assert.That(filter.Accept(detectorEvent(AlertState.SignalOff, Detector)), Is.False);
            Assert.That(filter.Accept(detectorEvent(AlertState.SignalOn, "hosts/A/AVDetector.2/EventSupplier")), Is.False);
        }
    }
}
