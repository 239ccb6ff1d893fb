/*
 * Supplies the SegmentUi instances that BaseTrackUiUpdater asks for when it repositions or joins
 * segments.
 */
using System;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Track;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.TrackBuilder
{
  class TrackUiUpdater : BaseTrackUiUpdater<ISegmentUI>
  {
    protected override ISegmentUI CreateSegment(ISegmentUI segment, float top, float bottom)
    {
      return new SegmentUi(segment.EventGuid, segment.Type, top, bottom, segment.ToolTipTitle, segment.ToolTipText);
    }

    protected override ISegmentUI CreateCombinedSegment(ISegmentUI topSegment, ISegmentUI bottomSegment)
    {
      // The merged span runs from the smaller top to the larger bottom, so 10–20 and 15–30 give
      // 10–30, and it keeps the top segment's event, type and tooltips.
      return new SegmentUi(topSegment.EventGuid, topSegment.Type, Math.Min(topSegment.Top, bottomSegment.Top),
        Math.Max(topSegment.Bottom, bottomSegment.Bottom), topSegment.ToolTipTitle, topSegment.ToolTipText);
    }
  }
}
