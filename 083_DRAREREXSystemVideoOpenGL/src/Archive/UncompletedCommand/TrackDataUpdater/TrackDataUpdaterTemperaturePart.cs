/*
 * Turns temperature detector events from a paged query into timeline alert events for the track,
 * through the TransformToEventData hook of TrackDataPagingSupportPartBase. Each event that carries
 * temperature info and falls inside a recorded archive range becomes a Temperature flag joined to
 * a detector event segment; the rest are dropped.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Video.OpenGL.TrackData.Data;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
    public class TrackDataUpdaterTemperaturePart : TrackDataPagingSupportPartBase<TemperatureQueryParams, ITemperatureRequest, IDetectorSystemEvent>
    {
        public TrackDataUpdaterTemperaturePart(ITrack track, ITemperatureAsyncProcessor processor)
            : base(track, processor)
        {
            //do nothing
        }

        /// <summary>
        /// The returned list may be shorter than data, or empty, since unmatched events are skipped
        /// rather than failing.
        /// </summary>
        protected override ICollection<ITimelineTrackAlertEventData> TransformToEventData(ITemperatureRequest request, IDetectorSystemEvent[] data)
        {
            var events = new List<ITimelineTrackAlertEventData>();

            foreach (IDetectorSystemEvent detectorSystemEvent in data)
            {
                // Only the first TemperatureInfo among the event's details is used; events with
                // none are skipped.
                var temperatureDetail = detectorSystemEvent.Details.Details
                    .FirstOrDefault(d => d is TemperatureInfo) as TemperatureInfo;
                if (temperatureDetail == null)
                    continue;

                // The timestamp is converted to local time before the range lookup against the
                // track's archive fragments.
                DateTime eventTime = detectorSystemEvent.Details.Timestamp.ToLocalTime();
                // With delay D, an event at T is looked up over T to T+D; the flag and segment
                // then use the recorded range found, starting at resultRange.Begin.
                var rangeEndExtended = new TimeRange(eventTime, eventTime + Constants.ALERT_ARCHIVE_DELAY);
                if (Track.ArchiveFragments.HasRecordForRange(rangeEndExtended, out var resultRange))
                {
                    string localizedString = temperatureDetail.ToLocalizedString();
                    // The same id marks the flag and the alert segment, tying the two together.
                    var flagId = Guid.NewGuid();
                    var trackFlagData = new TrackFlagData(Track.Camera,
                        Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.FlagType.Temperature,
                        resultRange.Begin, flagId, StringResources.TemperatureEvent_ToolTip_Text, localizedString, localizedString)
                    {
                        DetectorEventArgs = detectorSystemEvent.Details
                    };

                    var alertEventData = new TrackAlertEventData(Track.Camera,
                        Norvivio.Bl.Events.AlertState.Types.EState.EsActivated,
                        flagId,
                        resultRange, Framework.UI.Contracts.GraphicControls.Timeline.TrackUI.SegmentType.DetectorEvent,
                        trackFlagData, null);
                    events.Add(alertEventData);
                }
            }
            return events;
        }
    }
}
