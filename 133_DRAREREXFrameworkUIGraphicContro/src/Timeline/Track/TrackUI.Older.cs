using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Track
{
  /// <summary>
  /// The older track builders' form (133 RollbackTrackBuilder): a track made of every segment with the ones merged for
  /// drawing beside them.
  /// </summary>
  public partial class TrackUI
  {
    public TrackUI(IEnumerable<ISegmentUI> segments, Guid trackId, ICameraAdapter camera, IEnumerable<IArchiveDataSource> archives,
      IEnumerable<ISegmentUI> segmentsOptimizedForDrawing)
      : this(segments, trackId, camera, archives)
    {
      SegmentsOptimizedForDrawing = segmentsOptimizedForDrawing;
    }

    public IEnumerable<ISegmentUI> SegmentsOptimizedForDrawing { get; private set; }

    public void UpdateSegments(IEnumerable<ISegmentUI> segments, IEnumerable<ISegmentUI> segmentsOptimizedForDrawing)
    {
      UpdateSegments(segments);
      SegmentsOptimizedForDrawing = segmentsOptimizedForDrawing;
    }
  }
}
