/*
 * Converts face-contact detector events from the paging search into closed Face alert events on
 * the track, dropping those with no recorded archive around them.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Utility;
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
  public class TrackDataUpdaterFaceContactPart : TrackDataPagingSupportPartBase<FaceQueryParams, IFaceRequest, IDetectorSystemEvent>
  {
    public TrackDataUpdaterFaceContactPart(ITrack track, IFaceContactAsyncProcessor processor)
      : base(track, processor)
    { }

    protected override ICollection<ITimelineTrackAlertEventData> TransformToEventData(IFaceRequest request, IDetectorSystemEvent[] data)
    {
      var transformed = new List<ITimelineTrackAlertEventData>();
      foreach (var systemEvent in data)
      {
        // The moment comes from GetDetectorTime on the event details, not from the raw Timestamp.
        DateTime eventTime = systemEvent.Details.GetDetectorTime();
        // The window looked up spans ALERT_ARCHIVE_DELAY after that moment.
        var timeRange = new TimeRange(eventTime, eventTime + Constants.ALERT_ARCHIVE_DELAY);
        TimeRange fragmentTimeRange;
        // When a recording covers the window, the range it reports sets both the flag start and
        // the alert range.
        if (Track.ArchiveFragments.HasRecordForRange(timeRange, out fragmentTimeRange))
        {
          // The flag and its alert event are tied together by one new id.
          var id = Guid.NewGuid();
          // No score is shown, and the weight is -1.
          var trackData = new TrackFlagData(Track.Camera, FlagType.Face, fragmentTimeRange.Begin,
            id, StringResources.FaceEvent_ToolTip_Text, "", "", -1) { DetectorEventArgs = systemEvent.Details };
          var eventData = new TrackAlertEventData(Track.Camera, AlertState.Types.EState.Closed,
            id, fragmentTimeRange, SegmentType.CreatedByVideoDetector, trackData, null);
          transformed.Add(eventData);
        }
      }
      return transformed;
    }
  }
}
