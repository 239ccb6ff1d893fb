/*
 * Mutable value type holding the start and end points of one line segment.
 */
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.MediaSource
{
    public struct VmdaObjectSegment
    {
        public PointF Start;
        public PointF End;

        public VmdaObjectSegment(PointF start, PointF end)
        {
            Start = start;
            End = end;
        }
    }
}
