/*
 * Builds closed Tampering alert events on the track from tampering search results, dropping
 * results that have no archive recorded in the window after them.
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
  public class TrackDataUpdaterTamperingPart : TrackDataPagingSupportPartBase<TamperingQueryParams, ITamperingRequest, IDetectorSystemEvent>
  {
    public TrackDataUpdaterTamperingPart(ITrack track, ITamperingAsyncProcessor processor)
      : base(track, processor)
    { }

    protected override ICollection<ITimelineTrackAlertEventData> TransformToEventData(ITamperingRequest request, IDetectorSystemEvent[] data)
    {
      var transformed = new List<ITimelineTrackAlertEventData>();
      foreach (var systemEvent in data)
      {
        // The local time of the details timestamp marks the event.
        DateTime eventTime = systemEvent.Details.Timestamp.ToLocalTime();
        // For example, with an ALERT_ARCHIVE_DELAY of d, an event at t checks the range from t to
        // t+d.
        var timeRange = new TimeRange(eventTime, eventTime + Constants.ALERT_ARCHIVE_DELAY);
        TimeRange fragmentTimeRange;
        // The recorded range found becomes the flag position and the alert range, so it may differ
        // from t to t+d.
        if (Track.ArchiveFragments.HasRecordForRange(timeRange, out fragmentTimeRange))
        {
          // Each event gets a fresh id, shared by its flag and its alert.
          var id = Guid.NewGuid();
          // The tooltip is the tampering mode text, with no score and a weight of -1.
          var trackData = new TrackFlagData(Track.Camera, FlagType.Tampering, fragmentTimeRange.Begin,
            id, StringResources.ArchiveFragmentsSearch_TamperingMode, "", "", -1) { DetectorEventArgs = systemEvent.Details };
          var eventData = new TrackAlertEventData(Track.Camera, AlertState.Types.EState.Closed,
            id, fragmentTimeRange, SegmentType.CreatedByVideoDetector, trackData, null);
          // Events are added in the order the processor returned them.
          transformed.Add(eventData);
        }
      }
      return transformed;
    }
  }
}
