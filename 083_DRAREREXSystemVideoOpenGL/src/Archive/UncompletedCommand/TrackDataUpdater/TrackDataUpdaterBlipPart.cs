/*
 * Turns blip search results into closed alert events on the track, highest score first, showing
 * each score as a percentage and keeping it as a weight; results outside recorded archive are
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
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
  public class TrackDataUpdaterBlipPart : TrackDataPagingSupportPartBase<BlipQueryParams, IBlipRequest, BlipInfo>
  {
    public TrackDataUpdaterBlipPart(ITrack track, IBlipAsyncProcessor processor)
      : base(track, processor)
    { }

    protected override ICollection<ITimelineTrackAlertEventData> TransformToEventData(IBlipRequest request, BlipInfo[] data)
    {
      var transformed = new List<ITimelineTrackAlertEventData>();
      // Sorting by descending score puts the best matches first in the returned list.
      foreach (BlipInfo item in data.OrderByDescending(o => o.Score))
      {
        // The event moment is taken from GetDetectorTime on the item's args.
        var eventTime = item.Args.GetDetectorTime();
        var timeRange = new TimeRange(eventTime, eventTime + Constants.ALERT_ARCHIVE_DELAY);
        TimeRange fragmentTimeRange;
        // Only results with archive recorded over their window are kept, and the archive range
        // found here positions the flag and the alert.
        if (Track.ArchiveFragments.HasRecordForRange(timeRange, out fragmentTimeRange))
        {
          var id = Guid.NewGuid();
          // For example, a Score of 0.876 gives "87%" because the cast truncates, and a Score of 0
          // gives empty text.
          var score = item.Score == 0 ? string.Empty : $"{(int) (item.Score * 100)}%";
          // The weight is 100 minus the truncated percentage, so 0.876 gives 13 and a zero score
          // gives 100, which means higher scores get smaller weights.
          long weight = 100 - (int)(item.Score * 100);

          var text = StringResources.BlipEvent_ToolTip_Text;

          var trackData = new TrackFlagData(Track.Camera, FlagType.Blip, fragmentTimeRange.Begin,
            id, text, "", score, weight) { DetectorEventArgs = item.Args };
          var eventData = new TrackAlertEventData(Track.Camera, AlertState.Types.EState.Closed,
            id, fragmentTimeRange, SegmentType.CreatedByVideoDetector, trackData, null);
          transformed.Add(eventData);
        }
      }
      return transformed;
    }
  }
}
