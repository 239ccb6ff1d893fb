/*
 * Represents a line through two float points and finds where lines cross. The instance method and
 * the Line overload of Cross treat both lines as unbounded and return their crossing point. The
 * Pair overload treats its inputs as segments and returns a point only when the segments
 * themselves meet. Both return null for parallel lines.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.Utility.Geometry
{
    public class Line
    {
        public PointF First;
        public PointF Second;

        public Line(PointF first, PointF second)
        {
            First = first;
            Second = second;
        }

        public Line(float firstX, float firstY, float secondX, float secondY) :
            this(new PointF(firstX, firstY), new PointF(secondX, secondY))
        {
        }

        /// <summary>
        /// Euclidean distance between the endpoints, computed in double and cast to float.
        /// </summary>
        public float Length
        {
            get
            {
                double x = Second.X - First.X;
                double y = Second.Y - First.Y;

                return (float)Math.Sqrt(x * x + y * y);
            }
        }

        public virtual PointF? GetCrossingPointWith(Line crossingLine)
        {
            return Cross(this, crossingLine);
        }

        /// <summary>
        /// Intersection of the two infinite lines, so the crossing may lie outside either pair of
        /// endpoints. E.g. (0,0)-(2,2) and (0,2)-(2,0) give uaTop = -8 and ua = -4, a ratio of 0.5,
        /// and the result (1,1).
        /// </summary>
        public static PointF? Cross(Line first, Line second)
        {
            // p1x and p1y hold the X coordinates of the first line's two endpoints, and p2x and
            // p2y hold their Y coordinates; p3 and p4 follow the same scheme for the second line.
            float p1x = first.First.X;
            float p1y = first.Second.X;
            float p2x = first.First.Y;
            float p2y = first.Second.Y;

            // Each line is read from its endpoint with the smaller X.
            if (first.First.X > first.Second.X)
            {
                p1x = first.Second.X;
                p1y = first.First.X;
                p2x = first.Second.Y;
                p2y = first.First.Y;
            }

            float p3x = second.First.X;
            float p3y = second.Second.X;
            float p4x = second.First.Y;
            float p4y = second.Second.Y;

            if (second.First.X > second.Second.X)
            {
                p3x = second.Second.X;
                p3y = second.First.X;
                p4x = second.Second.Y;
                p4y = second.First.Y;
            }


            float firstXUnit = p1y - p1x;
            float firstYUnit = p2y - p2x;
            float secondXUnit = p3y - p3x;
            float secondYUnit = p4y - p4x;

            float firstAndSecondXUnit = p1x - p3x;
            float firstAndSecondYUnit = p2x - p4x;

            // Cross product of the two direction vectors; zero means the lines are parallel or
            // coincident and have no single crossing point.
            float uaTop = secondYUnit * firstXUnit - secondXUnit * firstYUnit;

            if (uaTop == 0)
            {
                return null;
            }

            float ua = secondXUnit * firstAndSecondYUnit - secondYUnit * firstAndSecondXUnit;

            // The ratio ua / uaTop is the position along the first line, measured from its
            // smaller-X endpoint, and is not clamped to 0..1.
            float xTmp = p1x + (p1y - p1x) * ua / uaTop;
            float yTmp = p2x + (p2y - p2x) * ua / uaTop;

            return new PointF((float)Math.Round(xTmp, 9), (float)Math.Round(yTmp, 9));
        }

        /// <summary>
        /// t and u are the positions along each segment, and a point is returned only when both lie
        /// in 0..1 with the endpoints included. E.g. (0,0)-(2,2) and (0,2)-(2,0) give a divisor of
        /// -8 and t = u = 0.5, so the result is (1,1).
        /// </summary>
        public static PointF? Cross(Pair<PointF, PointF> firstSegment, Pair<PointF, PointF> secondSegment)
        {
            float x1 = firstSegment.First.X;
            float y1 = firstSegment.First.Y;
            float x2 = firstSegment.Second.X;
            float y2 = firstSegment.Second.Y;
            float x3 = secondSegment.First.X;
            float y3 = secondSegment.First.Y;
            float x4 = secondSegment.Second.X;
            float y4 = secondSegment.Second.Y;

            var divisor = (x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4);

            if (divisor == 0)
            {
                return null;
            }

            var t = ((x1 - x3) * (y3 - y4) - (y1 - y3) * (x3 - x4)) / divisor;
            var u = ((x1 - x3) * (y1 - y2) - (y1 - y3) * (x1 - x2)) / divisor;

            if (t >= 0 && t <= 1.0f && u >= 0 && u <= 1.0f)
            {
                float outX = x1 + (t) * (x2 - x1);
                float outY = y1 + (t) * (y2 - y1);

                return new PointF(outX, outY);
            }

            return null;
        }
    }
}
