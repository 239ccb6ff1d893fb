using System.Drawing;

namespace DRAREREX.Framework.Utility.Geometry
{
    public static class VertexHelper
    {
        /// <summary>
        /// The corners of the rectangle, clockwise on the screen from the top left one.
        /// </summary>
        public static List<Vertex> RectangleContour(RectangleF rectangle)
        {
            return new List<Vertex>
            {
                new Vertex(rectangle.Left, rectangle.Top),
                new Vertex(rectangle.Right, rectangle.Top),
                new Vertex(rectangle.Right, rectangle.Bottom),
                new Vertex(rectangle.Left, rectangle.Bottom)
            };
        }

        /// <summary>
        /// The four sides of the rectangle, each from a corner of RectangleContour to the next.
        /// </summary>
        public static List<RectangleEdge> RectangleEdges(RectangleF rectangle)
        {
            var contour = RectangleContour(rectangle);
            var sides = new[] { System.Windows.Forms.VisualStyles.Edges.Top, System.Windows.Forms.VisualStyles.Edges.Right, System.Windows.Forms.VisualStyles.Edges.Bottom, System.Windows.Forms.VisualStyles.Edges.Left };
            return contour.Select((vertex, index) => new RectangleEdge(vertex, contour[(index + 1) % contour.Count], sides[index])).ToList();
        }

        /// <summary>
        /// The foot of the perpendicular from the vertex to the line through first and second:
        /// (3, 5) on the line through (0, 0) and (10, 0) gives (3, 0). A line of two equal points
        /// gives that point.
        /// </summary>
        public static Vertex ProjectToLine(Vertex first, Vertex second, Vertex vertex)
        {
            var direction = second - first;
            var length2 = direction.Length2;
            if (length2 == 0)
            {
                return first.Copy;
            }
            var vector = vertex - first;
            return first + direction * ((vector.X * direction.X + vector.Y * direction.Y) / length2);
        }

        /// <summary>
        /// True when the vertex lies, axis by axis, between first and second, whatever their
        /// order, ends included; for a point on their line, between the two points.
        /// </summary>
        public static bool Between(Vertex first, Vertex second, Vertex vertex)
        {
            return vertex.X >= Math.Min(first.X, second.X) && vertex.X <= Math.Max(first.X, second.X)
                   && vertex.Y >= Math.Min(first.Y, second.Y) && vertex.Y <= Math.Max(first.Y, second.Y);
        }
    

        /// <summary>
        /// True when the vertex lies inside the rectangle from min to max, edges included.
        /// </summary>
        public static bool InRectangle(Vertex min, Vertex max, Vertex vertex)
        {
            return vertex.X >= min.X && vertex.X <= max.X && vertex.Y >= min.Y && vertex.Y <= max.Y;
        }

        /// <summary>
        /// True when the vertex is within threshold (axis by axis) of the line through first and
        /// second; with segment, its foot must also lie between the two.
        /// </summary>
        public static bool NearEdge(Vertex first, Vertex second, Vertex vertex, Vertex threshold, bool segment)
        {
            var projection = ProjectToLine(first, second, vertex);
            return vertex.Near(projection, threshold) && (!segment || Between(first, second, projection));
        }

        /// <summary>
        /// The vector scaled to touch the border of a rectangle centred on zero with the given half
        /// size: (1, 0.5) in half size (4, 4) gives (4, 2). A zero vector stays zero.
        /// </summary>
        public static Vertex ProjectToRectangle(Vertex vector, Vertex halfSize)
        {
            double factor = double.MaxValue;
            if (vector.X != 0)
                factor = Math.Min(factor, halfSize.X / Math.Abs(vector.X));
            if (vector.Y != 0)
                factor = Math.Min(factor, halfSize.Y / Math.Abs(vector.Y));
            return factor == double.MaxValue ? vector.Copy : vector * factor;
        }
    }
}
