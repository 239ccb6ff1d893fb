using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI
{
    public partial interface ITrackUI
    {
        /// <summary>
        /// The older track builders' form (133 RollbackTrackBuilder): every segment, and the ones merged for drawing.
        /// </summary>
        void UpdateSegments(IEnumerable<ISegmentUI> segments, IEnumerable<ISegmentUI> segmentsOptimizedForDrawing);
    }
}
