/*
 * Hit-tests a point against a line segment using a tolerance measured in video pixels. The public
 * extension first requires the point to lie inside the segment's bounding rectangle grown by
 * precision. It then requires the point's distance to the line through both ends to be within
 * precision. Both checks map relative coordinates through the drawing area's zoom and scale by the
 * video size before comparing.
 */
namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    using global::System.Drawing;
    using Contracts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Geometry;

    public static class GeometryExtension
    {
        public static bool PointBelongToLine(this Segment segment, IVideoFrameDrawingArea drawingArea, PointF point, float precision)
        {
            return pointBelongToSegmentRectangle(segment, drawingArea, point, precision) && PointBelongToLine(segment.As<Line>(), drawingArea, point, precision);
        }

        private static bool PointBelongToLine(this Line line, IVideoFrameDrawingArea drawingArea, PointF point, float precision)
        {
            var videoSize = drawingArea.GetVideoSize();
            // Each point goes from relative input, to a zoomed absolute pixel, and back to
            // relative to the video size, so the line test measures the zoomed view.
            var absolutePoint = getRelativeOutputCoordByRelativeIntput(drawingArea, videoSize, point);
            var absoluteFirst = getRelativeOutputCoordByRelativeIntput(drawingArea, videoSize, line.First);
            var absoluteSecond = getRelativeOutputCoordByRelativeIntput(drawingArea, videoSize, line.Second);

            var shifts = VideoHelper.ShiftsBetweenLineSegmentAndPoint(absoluteFirst, absoluteSecond, absolutePoint);

            // The shifts are scaled to pixels by the video width and height, and the rounded
            // length is the distance. Shifts (0.01, 0.02) on 640x480 video give 6.4 and 9.6
            // pixels, about 11.5, rounded to 12, so a precision of 10 fails.
            var deltaW = shifts.Width * videoSize.Width;
            var deltaH = shifts.Height * videoSize.Height;
            var distance = global::System.Math.Round(global::System.Math.Sqrt(deltaW * deltaW + deltaH * deltaH));
            return distance <= precision;
        }

        private static bool pointBelongToSegmentRectangle(Segment segment, IVideoFrameDrawingArea drawingArea, PointF point, float precision)
        {
            var videoSize = drawingArea.GetVideoSize();
            PointF first = segment.First;
            PointF second = segment.Second;
            // In simple drawing mode the rectangle test works on the raw relative coordinates;
            // otherwise first, second and point are checked in delta zoom. Either way they are
            // scaled to video pixels so that precision is compared against pixels.
            if (!drawingArea.IsSimpleDetectorsDrawing)
            {
                point = getRelativeOutputCoordByRelativeIntput(drawingArea, videoSize, point);
                first = getRelativeOutputCoordByRelativeIntput(drawingArea, videoSize, first);
                second = getRelativeOutputCoordByRelativeIntput(drawingArea, videoSize, second);
            }
            return pointBelongToRectangleSimple(
                new PointF(point.X * videoSize.Width, point.Y * videoSize.Height),
                new PointF(first.X * videoSize.Width, first.Y * videoSize.Height),
                new PointF(second.X * videoSize.Width, second.Y * videoSize.Height),
                precision);
        }

        private static PointF getRelativeOutputCoordByRelativeIntput(IVideoFrameDrawingArea drawingArea, Size videoSize, PointF point)
        {
            bool _;
            return MathHelper.AbsolutePointToRelative(videoSize, drawingArea.GetZoomedAbsoluteCoord(point, out _, false, false), true);
        }

        private static bool pointBelongToRectangleSimple(PointF point, PointF first, PointF second, float precision)
        {
            // Each coordinate is fitted into the span between the two corners, whatever their
            // order, and the point passes when fitting moved it by at most precision on both axes.
            // With corners (100, 50) and (20, 80), point (110, 60) and precision 10, x fits to 100
            // (off by 10) and y stays at 60, so the point passes.
            var x = first.X < second.X ? MathHelper.FitToInterval(point.X, first.X, second.X) : MathHelper.FitToInterval(point.X, second.X, first.X);
            var y = first.Y < second.Y ? MathHelper.FitToInterval(point.Y, first.Y, second.Y) : MathHelper.FitToInterval(point.Y, second.Y, first.Y);
            return global::System.Math.Abs(x - point.X) <= precision && global::System.Math.Abs(y - point.Y) <= precision;
        }
    }
}
