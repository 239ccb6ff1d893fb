/*
 * Provides geometry for velocity segments given by begin and end points in unit coordinates, where
 * the segment's length is the velocity. FitToRectangle clips the segment at x = 0, x = 1, y = 1
 * and y = 0, in that order. Each step works on the points left by the one before.
 * GetVelocityCoordinates rebuilds the segment at a requested length, choosing the case from how
 * the points relate: both empty, nearly coincident, nearly vertical, nearly horizontal, or
 * general.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility.Geometry;
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.MomentQuest.Controllers.Parameter
{
    public static class CalculationVelocityHelper
    {
        /// <summary>
        /// Tolerance, in unit coordinates, for treating points as coincident or a segment as
        /// axis-parallel, and for the segment membership test.
        /// </summary>
        private const float PRECISION = 0.01f;
        /// <summary>
        /// Gives the Euclidean length of the segment. Example: (0.1, 0.1) to (0.4, 0.5) gives dx
        /// 0.3, dy 0.4 and length 0.5.
        /// </summary>
        public static double GetVelocity(PointF beginPoint, PointF endPoint)
        {
            var dx = getDX(beginPoint, endPoint);
            var dy = getDY(beginPoint, endPoint);
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public static void FitToRectangle(IVideoFrameDrawingArea drawingArea, ref PointF first, ref PointF second)
        {
            fitToLeftBorder(drawingArea, ref first, ref second);
            fitToRightBorder(drawingArea, ref first, ref second);
            fitToBottomBorder(drawingArea, ref first, ref second);
            fitToTopBorder(drawingArea, ref first, ref second);
        }

        /// <summary>
        /// Cases are tried in order and the first match returns. A velocity that rounds to 0.00,
        /// such as 0.004, returns the points unchanged. Both parallel checks come before the
        /// general case, so getCoorginates only sees segments with dx and dy above 0.01 and never
        /// divides by zero.
        /// </summary>
        public static KeyValuePair<PointF, PointF> GetVelocityCoordinates(PointF beginPoint, PointF endPoint, float velocity)
        {
            if (Math.Round(velocity, 2) == 0)
            {
                return new KeyValuePair<PointF, PointF>(beginPoint, endPoint);
            }

            if (verifyEmptyCoordinates(beginPoint, endPoint))
            {
                return getCoordinatesIfStartIsEmpty(velocity);
            }

            if (verifyVelocityIsPoint(beginPoint, endPoint))
            {
                return getVelocityIfEndEqualToBegin(beginPoint, velocity);
            }

            if (verifyParallelAxesX(beginPoint, endPoint))
            {
                return getParallelAxesXCoordinates(beginPoint, endPoint, velocity);
            }

            if (verifyParallelAxesY(beginPoint, endPoint))
            {
                return getParallelAxesYCoordinates(beginPoint, endPoint, velocity);
            }

            return getCoorginates(beginPoint, endPoint, velocity);
        }
        /// <summary>
        /// Spreads the segment diagonally around the point, spanning velocity on each axis.
        /// Example: (0.5, 0.5) with velocity 0.2 gives (0.4, 0.4) to (0.6, 0.6); correctCoordinate
        /// then pulls each axis back inside 0 to 1.
        /// </summary>
        private static KeyValuePair<PointF, PointF> getVelocityIfEndEqualToBegin(PointF point, float velocity)
        {
            var beginX = point.X - velocity / 2;
            var beginY = point.Y - velocity / 2;
            var endX = point.X + velocity / 2;
            var endY = point.Y + velocity / 2;
            correctCoordinate(velocity, ref beginX, ref endX);
            correctCoordinate(velocity, ref beginY, ref endY);
            return new KeyValuePair<PointF, PointF>(new PointF(beginX, beginY), new PointF(endX, endY));
        }
        /// <summary>
        /// Both axis differences must be under PRECISION; a difference of exactly 0.01 falls
        /// through to the parallel checks, which use &lt;=.
        /// </summary>
        private static bool verifyVelocityIsPoint(PointF beginPoint, PointF endPoint)
        {
            return Math.Abs(beginPoint.X - endPoint.X) < PRECISION && Math.Abs(beginPoint.Y - endPoint.Y) < PRECISION;
        }

        /// <summary>
        /// halfDX and halfDY reduce to dx / 2 and dy / 2, so (x0, y0) is the midpoint. The new dx
        /// and dy are the old ones scaled by velocity / fullVelocity, which keeps the direction and
        /// gives length velocity. Example: (0.1, 0.1) to (0.4, 0.5) at 0.25 has midpoint (0.25,
        /// 0.3) and yields (0.175, 0.2) to (0.325, 0.4).
        /// </summary>
        private static KeyValuePair<PointF, PointF> getCoorginates(PointF beginPoint, PointF endPoint, float velocity)
        {
            var fullVelocity = GetVelocity(beginPoint, endPoint);
            var dx = getDX(beginPoint, endPoint);
            var dy = getDY(beginPoint, endPoint);
            var tan = fullVelocity / dy;
            var ctan = fullVelocity / dx;
            var extendedHalfVelocity = fullVelocity / 2;
            var halfDX = extendedHalfVelocity / ctan;
            var halfDY = extendedHalfVelocity / tan;
            var x0 = endPoint.X - halfDX;
            // dx and dy are absolute values, so the direction on each axis is restored by
            // comparing the original coordinates.
            if (endPoint.X < beginPoint.X)
            {
                x0 = endPoint.X + halfDX;
            }

            var y0 = endPoint.Y - halfDY;
            if (endPoint.Y < beginPoint.Y)
            {
                y0 = endPoint.Y + halfDY;
            }

            dx = velocity / ctan;
            dy = velocity / tan;

            var xBegin = (float)(x0 - dx / 2);
            var xEnd = (float)(x0 + dx / 2);
            if (beginPoint.X > endPoint.X)
            {
                xBegin = (float)(x0 + dx / 2);
                xEnd = (float)(x0 - dx / 2);
            }

            var yBegin = (float)(y0 - dy / 2);
            var yEnd = (float)(y0 + dy / 2);
            if (beginPoint.Y > endPoint.Y)
            {
                yBegin = (float)(y0 + dy / 2);
                yEnd = (float)(y0 - dy / 2);
            }

            PointF begin = new PointF(xBegin, yBegin);
            var end = new PointF(xEnd, yEnd);
            return new KeyValuePair<PointF, PointF>(begin, end);
        }
        /// <summary>
        /// Clips at y = 1. If the line through the points crosses it at a point on the segment, the
        /// endpoint with the larger Y is replaced by that crossing; otherwise nothing changes.
        /// Example: (0.2, 0.6) to (0.6, 1.4) crosses at (0.4, 1), which becomes the second point.
        /// </summary>
        private static void fitToBottomBorder(IVideoFrameDrawingArea drawingArea, ref PointF first, ref PointF second)
        {
            var moveLine = new Line(first, second);
            var bottomLine = new Line(new PointF(0, 1), new PointF(1, 1));
            var crossPointWithBottomLine = moveLine.GetCrossingPointWith(bottomLine);
            if (crossPointWithBottomLine.HasValue == false || !pointBelongsToSegment(drawingArea, first, second, crossPointWithBottomLine.Value))
            {
                return;
            }

            if (first.Y > second.Y)
            {
                first = crossPointWithBottomLine.Value;
            }
            else
            {
                second = crossPointWithBottomLine.Value;
            }
        }
        private static bool pointBelongsToSegment(IVideoFrameDrawingArea drawingArea, PointF first, PointF second, PointF point)
        {
            var segment = new Segment(first, second);
            var belong = segment.PointBelongToLine(drawingArea, point, PRECISION);
            return belong;
        }

        /// <summary>
        /// Does the same as the bottom step at x = 1, replacing the endpoint with the larger X.
        /// </summary>
        private static void fitToRightBorder(IVideoFrameDrawingArea drawingArea, ref PointF first, ref PointF second)
        {
            var moveLine = new Line(first, second);
            var rightLine = new Line(new PointF(1, 0), new PointF(1, 1));
            var crossPointWithRightLine = moveLine.GetCrossingPointWith(rightLine);
            if (crossPointWithRightLine.HasValue == false || !pointBelongsToSegment(drawingArea, first, second, crossPointWithRightLine.Value))
            {
                return;
            }

            if (first.X > second.X)
            {
                first = crossPointWithRightLine.Value;
            }
            else
            {
                second = crossPointWithRightLine.Value;
            }
        }

        /// <summary>
        /// Does the same at y = 0, replacing the endpoint with the smaller Y; this step runs last.
        /// </summary>
        private static void fitToTopBorder(IVideoFrameDrawingArea drawingArea, ref PointF first, ref PointF second)
        {
            var moveLine = new Line(first, second);
            var topLine = new Line(new PointF(0, 0), new PointF(1, 0));
            var crossPointWithTopLine = moveLine.GetCrossingPointWith(topLine);
            if (crossPointWithTopLine.HasValue == false || !pointBelongsToSegment(drawingArea, first, second, crossPointWithTopLine.Value))
            {
                return;
            }

            if (first.Y < second.Y)
            {
                first = crossPointWithTopLine.Value;
            }
            else
            {
                second = crossPointWithTopLine.Value;
            }
        }

        /// <summary>
        /// Does the same at x = 0, replacing the endpoint with the smaller X; this step runs first.
        /// </summary>
        private static void fitToLeftBorder(IVideoFrameDrawingArea drawingArea, ref PointF first, ref PointF second)
        {
            var moveLine = new Line(first, second);
            var leftLine = new Line(new PointF(0, 0), new PointF(0, 1));
            var crossPointWithLeftLine = moveLine.GetCrossingPointWith(leftLine);
            if (crossPointWithLeftLine.HasValue == false || !pointBelongsToSegment(drawingArea, first, second, crossPointWithLeftLine.Value))
            {
                return;
            }

            if (first.X < second.X)
            {
                first = crossPointWithLeftLine.Value;
            }
            else
            {
                second = crossPointWithLeftLine.Value;
            }
        }

        /// <summary>
        /// PointF.IsEmpty holds when both coordinates are zero, so this case means both points sit
        /// at the origin.
        /// </summary>
        private static bool verifyEmptyCoordinates(PointF beginPoint, PointF endPoint)
        {
            return beginPoint.IsEmpty && endPoint.IsEmpty;
        }

        /// <summary>
        /// Builds a default horizontal segment centered at X 0.5 on Y 0.15. Example: velocity 0.2
        /// gives (0.4, 0.15) to (0.6, 0.15).
        /// </summary>
        private static KeyValuePair<PointF, PointF> getCoordinatesIfStartIsEmpty(float velocity)
        {
            var yCenter = 0.5f;
            var xPosition = 0.15f;
            return new KeyValuePair<PointF, PointF>(new PointF(yCenter - velocity / 2, xPosition), new PointF(yCenter + velocity / 2, xPosition));
        }

        /// <summary>
        /// A Y difference within PRECISION means the segment is treated as horizontal.
        /// </summary>
        private static bool verifyParallelAxesY(PointF beginPoint, PointF endPoint)
        {
            var endBeginY = beginPoint.Y;
            var endY = endPoint.Y;
            return Math.Abs(endBeginY - endY) <= PRECISION;
        }

        /// <summary>
        /// Keeps the X midpoint and the begin-to-end direction while setting the X span to
        /// velocity. Example: (0.7, 0.3) to (0.3, 0.3) at 0.2 gives xHalf -0.1 and X values 0.6 and
        /// 0.4.
        /// </summary>
        private static KeyValuePair<PointF, PointF> getParallelAxesYCoordinates(PointF beginPoint, PointF endPoint, float velocity)
        {
            var beginX = beginPoint.X;
            var endX = endPoint.X;
            var beginY = beginPoint.Y;
            var endY = endPoint.Y;
            var xCenter = Math.Min(beginX, endX) + Math.Abs(endX - beginX) / 2;
            var xHalf = beginX > endX ? -velocity / 2 : velocity / 2;
            beginX = xCenter - xHalf;
            endX = xCenter + xHalf;
            correctCoordinate(velocity, ref beginX, ref endX);
            // The Y pair also goes through correctCoordinate with the velocity, so an out-of-range
            // Y is replaced as well.
            correctCoordinate(velocity, ref beginY, ref endY);
            return new KeyValuePair<PointF, PointF>(new PointF(beginX, beginY), new PointF(endX, endY));
        }

        /// <summary>
        /// Only the first matching check applies, placing the segment flush against the crossed
        /// border with length velocity. Example: begin -0.05 at velocity 0.2 becomes begin 0, end
        /// 0.2; begin 1.1 becomes 1, with end 1 - velocity.
        /// </summary>
        private static void correctCoordinate(float velocity, ref float begin, ref float end)
        {
            if (begin < 0)
            {
                begin = 0;
                end = velocity;
                return;
            }

            if (begin > 1)
            {
                begin = 1;
                end = 1 - velocity;
                return;
            }

            if (end < 0)
            {
                end = 0;
                begin = velocity;
                return;
            }

            if (end > 1)
            {
                end = 1;
                begin = 1 - velocity;
            }
        }

        /// <summary>
        /// An X difference within PRECISION means the segment is treated as vertical; this check
        /// runs before the horizontal one.
        /// </summary>
        private static bool verifyParallelAxesX(PointF beginPoint, PointF endPoint)
        {
            var endBeginX = beginPoint.X;
            var endX = endPoint.X;
            return Math.Abs(endBeginX - endX) <= PRECISION;
        }

        /// <summary>
        /// Mirrors the horizontal case on Y: it keeps the Y midpoint and direction, sets the Y span
        /// to velocity, and passes both pairs through correctCoordinate.
        /// </summary>
        private static KeyValuePair<PointF, PointF> getParallelAxesXCoordinates(PointF beginPoint, PointF endPoint, float velocity)
        {
            var begintX = beginPoint.X;
            var endX = endPoint.X;
            var beginY = beginPoint.Y;
            var endY = endPoint.Y;
            var yCenter = Math.Min(beginY, endY) + Math.Abs(endY - beginY) / 2;
            var yHalf = beginY > endY ? -velocity / 2 : velocity / 2;
            beginY = yCenter - yHalf;
            endY = yCenter + yHalf;
            correctCoordinate(velocity, ref begintX, ref endX);
            correctCoordinate(velocity, ref beginY, ref endY);
            return new KeyValuePair<PointF, PointF>(new PointF(begintX, beginY), new PointF(endX, endY));
        }

        private static double getDX(PointF beginPoint, PointF endPoint)
        {
            return Math.Abs(endPoint.X - beginPoint.X);
        }

        private static double getDY(PointF beginPoint, PointF endPoint)
        {
            return Math.Abs(endPoint.Y - beginPoint.Y);
        }
    }
}
