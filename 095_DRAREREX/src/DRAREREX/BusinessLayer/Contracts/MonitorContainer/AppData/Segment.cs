/*
 * Line segment between two float points; HumanBoneObject lists these in Segments.
 */
using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData
{
    public struct Segment
    {
        public PointF Start { get; set; }
        
        public PointF End { get; set; }
    }
}
