/*
 * Turns barcode detector events from the paging search into closed alert events on the track,
 * keeping only those whose time falls in recorded archive.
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
  public class TrackDataUpdaterBarcodePart : TrackDataPagingSupportPartBase<BarcodeQueryParams, IBarcodeRequest, IDetectorSystemEvent>
  {
    public TrackDataUpdaterBarcodePart(ITrack track, IBarcodeAsyncProcessor processor)
      : base(track, processor)
    { }

    protected override ICollection<ITimelineTrackAlertEventData> TransformToEventData(IBarcodeRequest request, IDetectorSystemEvent[] data)
    {
      var transformed = new List<ITimelineTrackAlertEventData>();
      foreach (var systemEvent in data)
      {
        // The event moment is the details timestamp, converted to local time.
        DateTime eventTime = systemEvent.Details.Timestamp.ToLocalTime();
        // This is the window checked against the archive, running from the event moment to
        // ALERT_ARCHIVE_DELAY later.
        var timeRange = new TimeRange(eventTime, eventTime + Constants.ALERT_ARCHIVE_DELAY);
        TimeRange fragmentTimeRange;
        // Events with no recording for this window are dropped; otherwise the archive range
        // returned here becomes both the flag's position and the alert's range.
        if (Track.ArchiveFragments.HasRecordForRange(timeRange, out fragmentTimeRange))
        {
          // One id is shared by the flag data and the alert event that wraps it.
          var id = Guid.NewGuid();
          // Barcode flags carry no score text and a weight of -1.
          var trackData = new TrackFlagData(Track.Camera, FlagType.Barcode, fragmentTimeRange.Begin,
            id, StringResources.BarcodeEvent_ToolTip_Text, "", "", -1) { DetectorEventArgs = systemEvent.Details };
          var eventData = new TrackAlertEventData(Track.Camera, AlertState.Types.EState.Closed,
            id, fragmentTimeRange, SegmentType.CreatedByVideoDetector, trackData, null);
          transformed.Add(eventData);
        }
      }
      return transformed;
    }
  }
}
