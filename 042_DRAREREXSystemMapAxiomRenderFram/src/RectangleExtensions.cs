/*
 * Extension helpers that turn rectangles into Axiom Vector4 values in x, y, width, height order,
 * scale them to fractions of a size, and walk their outline point by point.
 */
using System.Collections.Generic;
using System.Drawing;
using Axiom.Math;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    public static class RectangleExtensions
    {
        public static Vector4 ToVector4(this RectangleF rectangle)
        {
            return new Vector4((Real)rectangle.X, (Real)rectangle.Y, (Real)rectangle.Width, (Real)rectangle.Height);
        }

        public static Vector4 ToVector4(this Rectangle rectangle)
        {
            return new Vector4((Real)rectangle.X, (Real)rectangle.Y, (Real)rectangle.Width, (Real)rectangle.Height);
        }

        /// <summary>
        /// The rectangle in fractions of the size (a tile's part of its image, of the map surface).
        /// </summary>
        public static RectangleF Normalize(this Rectangle rectangle, Size size)
        {
            // Each value is divided by the matching dimension, so (100, 50, 200, 100) in a 400 by
            // 200 size gives (0.25, 0.25, 0.5, 0.5); a zero width or height yields infinity or NaN
            // from float division.
            return new RectangleF((float)rectangle.X / size.Width, (float)rectangle.Y / size.Height,
                (float)rectangle.Width / size.Width, (float)rectangle.Height / size.Height);
        }

        public static IEnumerable<Point> GetPerimeterPoints(this Rectangle rectangle)
        {
            // Rectangles one unit wide or tall, or smaller, yield no points.
            if (rectangle.Width > 1 && rectangle.Height > 1)
            {
                // Each loop yields the current point before stepping it, so every corner comes out
                // once and the start is not repeated. A 3 by 3 rectangle at (0, 0) gives (0,0),
                // (1,0), (2,0), (2,1), (2,2), (1,2), (0,2), (0,1), which is 2*(w-1) + 2*(h-1) = 8
                // points.
                var point = rectangle.Location;
                for (var x = point.X + 1; x < rectangle.Right; ++x)
                {
                    yield return point;
                    point = new Point(x, point.Y);
                }
                for (var y = point.Y + 1; y < rectangle.Bottom; ++y)
                {
                    yield return point;
                    point = new Point(point.X, y);
                }
                for (var x = rectangle.Right - 2; x >= rectangle.Left; --x)
                {
                    yield return point;
                    point = new Point(x, point.Y);
                }
                for (var y = rectangle.Bottom - 2; y >= rectangle.Top; --y)
                {
                    yield return point;
                    point = new Point(point.X, y);
                }
                }
        }
    }
}
