/*
 * The area a video frame is drawn in, converting between absolute and relative coordinates under
 * zoom, offset and aspect ratio. It exposes the video size and rectangle, checks whether a point
 * is valid, transforms polygon vertices for queries, and raises events for size, invalidation,
 * offset and completed initialization.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using static Norvivio.Bl.Layout.VideoParameters.Types;

namespace DRAREREX.Framework.UI.Contracts
{
    public interface IVideoFrameDrawingArea : IDisposable
    {
        event EventHandler SizeChanged;
        event EventHandler Invalidated;
        event EventHandler InitializationCompleted;
        event EventHandler OffsetChanged;
        bool IsInitialized { get; }
        EAspectRatioType AspectRatioType { get; set; }
        bool KeepAspectRatio { get; }
        Size Offset { get; }
        Size GetVideoSize();
        bool RestrictByAreaBounds { get; set; }
        bool IsSimpleDetectorsDrawing { get; }
        bool IsPointValid(int x, int y);
        Rectangle GetVideoRectangle();
        IEnumerable<PointF> TransformCoordinatesForQuery(IEnumerable<PointF> vertices);
        void SetOffset(int x, int y);
        /// <summary>
        /// fit and useCameraTransform default to false; success comes back through an out flag
        /// telling whether the conversion worked.
        /// </summary>
        Point GetZoomedAbsoluteCoord(PointF relCoord, out bool success, bool fit = false, bool useCameraTransform = false);
        PointF GetInputRelativeCoord(int absXcoord, int absYcoord, out bool success, bool fit = false, bool useCameraTransform = false);
        PointF GetInputRelativeCoord(Point absCoord, out bool success, bool fit = false, bool useCameraTransform = false);
        Rectangle GetZoomedRectForRelativeRect(RectangleF relativeRect);
        void Invalidate();
    }
}
