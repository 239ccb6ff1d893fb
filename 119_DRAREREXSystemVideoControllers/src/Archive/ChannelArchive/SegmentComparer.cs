/*
 * Orders timeline segments by Top, breaking ties by Bottom. Both arguments are cast to
 * ISegmentBase, so every segment compared must implement it. Example: (10,20) sorts before
 * (10,30), which sorts before (15,18).
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;

namespace DRAREREX.System.Video.Controllers.Archive.ChannelArchive
{
    public class SegmentComparer : IComparer<ISegmentWithRange>
    {
        public int Compare(ISegmentWithRange x, ISegmentWithRange y)
        {
            if (x == null || y == null)
            {
                return -1;
            }
            ISegmentBase xSegment = (ISegmentBase)x;
            ISegmentBase ySegment = (ISegmentBase)y;
            int returnValue = xSegment.Top.CompareTo(ySegment.Top);
            if (returnValue == 0)
            {
                returnValue = xSegment.Bottom.CompareTo(ySegment.Bottom);
            }
            return returnValue;
        }
    }
}
