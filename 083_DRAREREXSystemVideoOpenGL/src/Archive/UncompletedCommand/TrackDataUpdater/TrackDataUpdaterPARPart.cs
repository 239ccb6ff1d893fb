/*
 * Maps person-appearance search events to closed PAR alert events on the track, keeping only
 * events that have recorded archive within ALERT_ARCHIVE_DELAY after them.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Data;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater
{
  public class TrackDataUpdaterPARPart : TrackDataPagingSupportPartBase<PARQueryParams, IPARRequest, IDetectorSystemEvent>
  {
    public TrackDataUpdaterPARPart(ITrack track, IPARAsyncProcessor processor)
      : base(track, processor)
    { }

    protected override ICollection<ITimelineTrackAlertEventData> TransformToEventData(IPARRequest request, IDetectorSystemEvent[] data)
    {
      var transformed = new List<ITimelineTrackAlertEventData>();
      foreach (var systemEvent in data)
      {
        // The details timestamp is converted to local time before the archive lookup.
        DateTime eventTime = systemEvent.Details.Timestamp.ToLocalTime();
        var timeRange = new TimeRange(eventTime, eventTime + Constants.ALERT_ARCHIVE_DELAY);
        TimeRange fragmentTimeRange;
        // Without a recording over the window the event is skipped; with one, the returned archive
        // range replaces the window.
        if (Track.ArchiveFragments.HasRecordForRange(timeRange, out fragmentTimeRange))
        {
          // This id links the flag data to its alert event.
          var id = Guid.NewGuid();
          // The tooltip uses the person-appearance search text, the score is empty and the weight
          // is -1.
          var trackData = new TrackFlagData(Track.Camera, FlagType.PAR, fragmentTimeRange.Begin,
            id, StringResources.ArchiveFragmentsSearch_PersonAppearanceSearch, "", "", -1) { DetectorEventArgs = systemEvent.Details };
          // Alerts are created already closed and are marked as made by a video detector.
          var eventData = new TrackAlertEventData(Track.Camera, AlertState.Types.EState.Closed,
            id, fragmentTimeRange, SegmentType.CreatedByVideoDetector, trackData, null);
          transformed.Add(eventData);
        }
      }
      return transformed;
    }
  }
}
