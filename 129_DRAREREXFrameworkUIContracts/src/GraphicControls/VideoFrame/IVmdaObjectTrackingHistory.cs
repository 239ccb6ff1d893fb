/*
 * One tracking history point: a timestamp with a floating-point position.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVmdaObjectTrackingHistory
    {
        DateTime Timestamp { get; }
        PointF Position { get; }
    }
}
