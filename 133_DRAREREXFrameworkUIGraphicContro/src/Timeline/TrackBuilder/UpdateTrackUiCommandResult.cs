/*
 * Holds one track's rebuilt UI data: its id, flags, full segment collection and drawing-optimised
 * segments. Each value is set only by the constructor, which stores the passed references as they
 * are, so the caller and this result share the same collections.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.BaseUtils;


namespace DRAREREX.Framework.UI.GraphicControls.Timeline.TrackBuilder
{
    public class UpdateTrackUiCommandResult
    {
        public global::System.Guid TrackId { get; private set; }
        public IList<IFlagUI> Flags { get; private set; }
        public SynchronizedCollection<ISegmentUI> Segments { get; private set; }
        public SynchronizedCollection<ISegmentUI> SegmentsOptimizedForDrawing { get; private set; }

        public UpdateTrackUiCommandResult(
            global::System.Guid trackId, IList<IFlagUI> flags, SynchronizedCollection<ISegmentUI> segments, SynchronizedCollection<ISegmentUI> segmentsOptimizedForDrawing)
        {
            TrackId = trackId;
            Flags = flags;
            Segments = segments;
            SegmentsOptimizedForDrawing = segmentsOptimizedForDrawing;
        }
    }
}
