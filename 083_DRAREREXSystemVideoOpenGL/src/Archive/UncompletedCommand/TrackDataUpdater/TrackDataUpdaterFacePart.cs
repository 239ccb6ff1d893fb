/*
 * Turns face search matches into closed Face alert events on the track, sorted by descending score
 * with a percentage label and a weight, and skips matches that lack recorded archive.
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
  public class TrackDataUpdaterFacePart : TrackDataPagingSupportPartBase<FaceQueryParams, IFaceRequest, FaceDetectedInfo>
  {
    public TrackDataUpdaterFacePart(ITrack track, IFaceAsyncProcessor processor)
      : base(track, processor)
    { }

    protected override ICollection<ITimelineTrackAlertEventData> TransformToEventData(IFaceRequest request, FaceDetectedInfo[] data)
    {
      var transformed = new List<ITimelineTrackAlertEventData>();
      // The best-scoring matches are added first.
      foreach (FaceDetectedInfo item in data.OrderByDescending(o=>o.Score))
      {
        // The event moment is GetDetectorTime on the match's args.
        DateTime eventTime = item.Args.GetDetectorTime();
        var timeRange = new TimeRange(eventTime, eventTime + Constants.ALERT_ARCHIVE_DELAY);
        TimeRange fragmentTimeRange;
        // The archive range found here, not the raw event window, sets the flag start and the
        // alert range.
        if (Track.ArchiveFragments.HasRecordForRange(timeRange, out fragmentTimeRange))
        {
          var id = Guid.NewGuid();
          // For example, a Score of 0.923 becomes "92%", and a Score of 0 leaves the label empty.
          var score = item.Score == 0 ? string.Empty : $"{(int) (item.Score * 100)}%";
          // The weight is 100 minus the percentage, so 0.923 gives 8 and 0 gives 100.
          long weight = 100 - (int)(item.Score * 100);

          // The tooltip depends on the query: face queries get the face text and other queries get
          // the image text.
          string text = request.Query.IsFace? StringResources.FaceEvent_ToolTip_Text : StringResources.ImageEvent_ToolTip_Text;

          // Both kinds of query still produce FlagType.Face.
          var trackData = new TrackFlagData(Track.Camera, FlagType.Face, fragmentTimeRange.Begin,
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
