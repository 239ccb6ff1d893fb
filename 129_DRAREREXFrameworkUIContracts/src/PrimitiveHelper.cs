/*
 * Geometry helpers for shapes drawn over a video frame. They check shapes against an
 * IVideoFrameDrawingArea, convert rectangles and ellipses between absolute and relative
 * coordinates through that area, turn negative sizes positive, keep shapes inside the video
 * rectangle, and find where arrows start and end on shape edges. Ellipse conversions reuse the
 * rectangle ones through the ellipse's bounding box. Arrow points come from the private helpers:
 * getIntersectionLine picks the edge a centre-to-target segment crosses, areLinesCrossed tests
 * whether two segments cross, and getIntersectionPoint intersects two lines.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts
{
    public static class PrimitiveHelper
    {
        #region Primitive validator

        /// <summary>
        /// True only when all four corners pass the area's point check. Right and Bottom are
        /// X+Width and Y+Height, and they are tested as given.
        /// </summary>
        public static bool IsRectangleValidByDrawingArea(Rectangle rectangle, IVideoFrameDrawingArea drawingArea)
        {
            return drawingArea.IsPointValid(rectangle.Left, rectangle.Top) &&
                   drawingArea.IsPointValid(rectangle.Left, rectangle.Bottom) &&
                   drawingArea.IsPointValid(rectangle.Right, rectangle.Top) &&
                   drawingArea.IsPointValid(rectangle.Right, rectangle.Bottom);
        }

        /// <summary>
        /// Tests the four corners of the ellipse's bounding box, the centre plus or minus each
        /// radius. For example, centre (50,40) with radii 10 and 5 checks (40,35), (40,45), (60,35)
        /// and (60,45).
        /// </summary>
        public static bool IsEllipseValidByDrawingArea(Ellipse ellipse, IVideoFrameDrawingArea drawingArea)
        {
            return
                drawingArea.IsPointValid(ellipse.Center.X - ellipse.XRadius, ellipse.Center.Y - ellipse.YRadius) &&
                drawingArea.IsPointValid(ellipse.Center.X - ellipse.XRadius, ellipse.Center.Y + ellipse.YRadius) &&
                drawingArea.IsPointValid(ellipse.Center.X + ellipse.XRadius, ellipse.Center.Y - ellipse.YRadius) &&
                drawingArea.IsPointValid(ellipse.Center.X + ellipse.XRadius, ellipse.Center.Y + ellipse.YRadius);
        }

        #endregion Primitive validator

        #region Converter primitive data

        /// <summary>
        /// Converts the top-left and bottom-right corners separately, ignoring the out-of-range
        /// flag, and builds the rectangle from their difference. GetCorrectRectangle then turns it
        /// around if the converted corners came out in reverse order.
        /// </summary>
        public static RectangleF GetRelativeRectangleByDrawingArea(Rectangle rectangle, IVideoFrameDrawingArea drawingArea)
        {
            bool isOutOfRange;
            var p1 = drawingArea.GetInputRelativeCoord(rectangle.Location, out isOutOfRange, false, false);
            var bottomRight = new Point(rectangle.Location.X + rectangle.Width, rectangle.Location.Y + rectangle.Height);
            var p2 = drawingArea.GetInputRelativeCoord(bottomRight, out isOutOfRange, false, false);
            return GetCorrectRectangle(new RectangleF(p1, new SizeF(p2.X - p1.X, p2.Y - p1.Y)));
        }

        /// <summary>
        /// Mirror of the relative conversion: both corners go through GetZoomedAbsoluteCoord, and
        /// the result is made positive in the same way.
        /// </summary>
        public static Rectangle GetAbsoluteRectangleByDrawingArea(RectangleF relativeRectangle, IVideoFrameDrawingArea drawingArea)
        {
            bool isOutOfRange;
            var p1 = drawingArea.GetZoomedAbsoluteCoord(relativeRectangle.Location, out isOutOfRange, false, false);
            var bottomRight = new PointF(relativeRectangle.Location.X + relativeRectangle.Width, relativeRectangle.Location.Y + relativeRectangle.Height);
            var p2 = drawingArea.GetZoomedAbsoluteCoord(bottomRight, out isOutOfRange, false, false);
            return GetCorrectRectangle(new Rectangle(p1, new Size(p2.X - p1.X, p2.Y - p1.Y)));
        }

        /// <summary>
        /// Converts the ellipse through its bounding rectangle, then rebuilds the centre and the
        /// half-size radii from the converted bounds.
        /// </summary>
        public static EllipsF GetRelativeEllipse(Ellipse ellipse, IVideoFrameDrawingArea drawingArea)
        {
            var bounds = GetRelativeRectangleByDrawingArea(ellipse.RectangleBounds, drawingArea);
            return new EllipsF(VideoHelper.GetCenterPointOfRectangleF(bounds), bounds.Width / 2, bounds.Height / 2);
        }

        /// <summary>
        /// Integer halving truncates, so converted bounds 7 pixels wide give an X radius of 3.
        /// </summary>
        public static Ellipse GetAbsoluteEllipse(EllipsF ellipse, IVideoFrameDrawingArea drawingArea)
        {
            var bounds = GetAbsoluteRectangleByDrawingArea(ellipse.RectangleBounds, drawingArea);
            return new Ellipse(VideoHelper.GetCenterPointOfRectangle(bounds), bounds.Width / 2, bounds.Height / 2);
        }

        /// <summary>
        /// Starts at the centre of viewBounds, finds the edge that the segment toward point
        /// crosses, and returns where the line through the centre and point meets that edge's line.
        /// </summary>
        public static Point GetArrowBegin(Rectangle viewBounds, Point point)
        {
            var viewLocation = VideoHelper.GetCenterPointOfRectangle(viewBounds);
            var coordinate = getIntersectionLine(viewBounds, viewLocation, point);
            return getIntersectionPoint(viewLocation, point, coordinate.First, coordinate.Second);
        }

        /// <summary>
        /// Returns the arrow's start on the view's edge and its end on the target rectangle's edge,
        /// both on the line joining the two centres.
        /// </summary>
        public static Pair<Point, Point> GetArrowCoordinates(Rectangle viewBounds, Rectangle rectangle)
        {
            var viewLocation = VideoHelper.GetCenterPointOfRectangle(viewBounds);
            var pointLocation = VideoHelper.GetCenterPointOfRectangle(rectangle);

            var viewCoordinate = getIntersectionLine(viewBounds, viewLocation, pointLocation);
            var viewIntersectionPoint = getIntersectionPoint(viewLocation, pointLocation, viewCoordinate.First, viewCoordinate.Second);
            
            // When the target's centre lies inside the view, or the view's exit point already lies
            // inside the target, the arrow collapses to a single point, which is returned as both
            // start and end.
            if (viewBounds.Contains(pointLocation) || rectangle.Contains(viewIntersectionPoint))
            {
                return new Pair<Point, Point>(viewIntersectionPoint, viewIntersectionPoint);
            }

            // Searches the target's edges starting from its own centre and heading back toward the
            // view, so the end point lies where the line enters the target.
            var rectangleCoordinate = getIntersectionLine(rectangle, pointLocation, viewLocation);
            var rectangleIntersectionPoint = getIntersectionPoint(viewLocation, pointLocation, rectangleCoordinate.First, rectangleCoordinate.Second);
            return new Pair<Point, Point>(viewIntersectionPoint, rectangleIntersectionPoint);
        }

        /// <summary>
        /// Walks the ellipse outline as a chain of rounded points and returns the first vertex of
        /// the first segment that crosses begin–end, not the exact crossing point. Point.Empty
        /// means no segment crossed. PointsToDraw must hold at least one point, because item 0 is
        /// read first.
        /// </summary>
        [SuppressMessage("ReSharper", "LoopCanBePartlyConvertedToQuery")]
        public static Point GetArrowBegin(Ellipse ellipse, Point begin, Point end)
        {
            var p1 = new Point((int)Math.Round(ellipse.PointsToDraw[0].X), (int)Math.Round(ellipse.PointsToDraw[0].Y));
            for (int i = 1; i < ellipse.PointsToDraw.Count; i++)
            {
                var p2 = new Point((int)Math.Round(ellipse.PointsToDraw[i].X), (int)Math.Round(ellipse.PointsToDraw[i].Y));

                if (areLinesCrossed(p1, p2, begin, end))
                {
                    return p1;
                }
                p1 = p2;
            }
            return Point.Empty;
        }

        /// <summary>
        /// Turns a negative size positive by moving the origin to the opposite corner: X 10 with
        /// width -4 becomes X 6 with width 4. Positive sizes pass through unchanged.
        /// </summary>
        public static Rectangle GetCorrectRectangle(this Rectangle rec)
        {
            var left = rec.X;
            var top = rec.Y;
            var width = rec.Width;
            var height = rec.Height;
            if (width < 0)
            {
                left = left + width;
                width = Math.Abs(width);
            }

            if (height < 0)
            {
                top = top + height;
                height = Math.Abs(height);
            }

            return new Rectangle(left, top, width, height);
        }

        /// <summary>
        /// Same conversion for float rectangles.
        /// </summary>
        public static RectangleF GetCorrectRectangle(this RectangleF rec)
        {
            var left = rec.X;
            var top = rec.Y;
            var width = rec.Width;
            var height = rec.Height;
            if (width < 0)
            {
                left = left + width;
                width = Math.Abs(width);
            }

            if (height < 0)
            {
                top = top + height;
                height = Math.Abs(height);
            }

            return new RectangleF(left, top, width, height);
        }

        /// <summary>
        /// Only the radii are made non-negative; the centre is kept as it is.
        /// </summary>
        public static Ellipse GetCorrectEllipse(Ellipse ellipse)
        {
            var xRadius = Math.Abs(ellipse.XRadius);
            var yRadius = Math.Abs(ellipse.YRadius);
            return new Ellipse(ellipse.Center, xRadius, yRadius);
        }

        /// <summary>
        /// Shifts the centre so the ellipse fits within the video rectangle's width and height,
        /// leaving the radii alone; correctCoordinate does the clamping. The shifted ellipse is
        /// returned.
        /// </summary>
        public static Ellipse GetCorrectEllipsePositionToDrawingArea(Ellipse ellipse, IVideoFrameDrawingArea drawingArea)
        {
            var videoRectangle = drawingArea.GetVideoRectangle();
            var x = correctCoordinate(ellipse.Center.X, ellipse.XRadius, videoRectangle.Width);
            var y = correctCoordinate(ellipse.Center.Y, ellipse.YRadius, videoRectangle.Height);
            ellipse.Center = new Point(x, y);
            return ellipse;
        }

        /// <summary>
        /// Only moves the rectangle left or up, never right or down. With video width 100, X 90 and
        /// width 20, X becomes min(90, 80) = 80, while a negative X stays negative. Size is
        /// unchanged.
        /// </summary>
        public static Rectangle GetCorrectRectanglePositionToDrawingArea(Rectangle rectangle, IVideoFrameDrawingArea drawingArea)
        {
            var videoRectangle = drawingArea.GetVideoRectangle();
            var x = Math.Min(rectangle.Location.X, videoRectangle.Width - rectangle.Width);
            var y = Math.Min(rectangle.Location.Y, videoRectangle.Height - rectangle.Height);
            rectangle.Location = new Point(x, y);
            return rectangle;
        }

        #endregion Converter primitive data

        #region Private methods

        /// <summary>
        /// Clamps position into offset..limit-offset, checking the upper bound first. With limit
        /// 100 and offset 10, 95 becomes 90 and 5 becomes 10.
        /// </summary>
        private static int correctCoordinate(int position, int offset, int limit)
        {
            if (position > limit - offset)
            {
                position = limit - offset;
            }
            else if (position < offset)
            {
                position = offset;
            }

            return position;
        }

        /// <summary>
        /// Intersects the infinite line p1–p2 with the infinite line p3–p4. Here r is the fraction
        /// along p3–p4, and the float cast keeps the division fractional; the result is rounded to
        /// whole pixels. For example, p1 (0,0), p2 (10,10), p3 (0,10) and p4 (10,0) give r = -100 /
        /// -200 = 0.5, so the point is (5,5).
        /// </summary>
        private static Point getIntersectionPoint(Point p1, Point p2, Point p3, Point p4)
        {
            var r = ((p3.X - p1.X) * (p2.Y - p1.Y) - (p2.X - p1.X) * (p3.Y - p1.Y)) / ((float) (p2.X - p1.X) * (p4.Y - p3.Y) - (p4.X - p3.X) * (p2.Y - p1.Y));

            int x = (int)Math.Round(p3.X + (p4.X - p3.X) * r);
            int y = (int)Math.Round(p3.Y + (p4.Y - p3.Y) * r);

            return new Point(x, y);
        }

        /// <summary>
        /// Picks the edge of bounds that the segment first→second crosses. It takes the top edge
        /// when second is above first, otherwise the bottom edge, then the left edge when second is
        /// left of first. The right edge is returned untested when none of those match.
        /// </summary>
        private static Pair<Point, Point> getIntersectionLine(Rectangle bounds, Point first, Point second)
        {
            Point p1, p2;
            if (second.Y < first.Y)
            {
                p1 = bounds.Location;
                p2 = new Point(bounds.Right, bounds.Y);
                if (areLinesCrossed(p1, p2, second, first))
                {
                    return new Pair<Point, Point>(p1, p2);
                }
            }
            else
            {
                p1 = new Point(bounds.X, bounds.Bottom);
                p2 = new Point(bounds.Right, bounds.Bottom);
                if (areLinesCrossed(p1, p2, first, second))
                {
                    return new Pair<Point, Point>(p1, p2);
                }
            }

            if (second.X < first.X)
            {
                p1 = bounds.Location;
                p2 = new Point(bounds.X, bounds.Bottom);
                if (areLinesCrossed(p1, p2, first, second))
                {
                    return new Pair<Point, Point>(p1, p2);
                }
            }

            p1 = new Point(bounds.Right, bounds.Y);
            p2 = new Point(bounds.Right, bounds.Bottom);
            return new Pair<Point, Point>(p1, p2);
        }

        /// <summary>
        /// Integer cross-product test for crossing segments. A zero r means parallel or collinear
        /// segments, which report no crossing. Otherwise s and t are the crossing positions scaled
        /// by r, and both must lie between 0 and r, ends included.
        /// </summary>
        private static bool areLinesCrossed(Point p11, Point p12, Point p21, Point p22)
        {
            int r = (p22.Y - p21.Y) * (p12.X - p11.X) - (p22.X - p21.X) * (p12.Y - p11.Y);
            if (r == 0)
            {
                return false;
            }
                
            int s = (p22.X - p21.X) * (p11.Y - p21.Y) - (p22.Y - p21.Y) * (p11.X - p21.X);
            if (s < 0 || s > r)
            {
                return false;
            }
                
            int t = (p12.X - p11.X) * (p11.Y - p21.Y) - (p12.Y - p11.Y) * (p11.X - p21.X);
            if (t < 0 || t > r)
            {
                return false;
            }
                
            return true;         
        }

        #endregion Private methods
    }
}
