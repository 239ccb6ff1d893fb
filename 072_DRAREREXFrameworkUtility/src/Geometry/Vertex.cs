using System.Drawing;

namespace DRAREREX.Framework.Utility.Geometry
{
    /// <summary>
    /// A point or size in two dimensions, with the axes reachable by index (0 is X, 1 is Y). It is a
    /// class: a Box holds its corners by reference, so callers take Copy where the source must not move.
    /// </summary>
    public class Vertex
    {
        public Vertex()
        {
        }

        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// With swap the two values change places: (main, cross) of a vertical chain is (cross, main)
        /// in X and Y.
        /// </summary>
        public Vertex(double x, double y, bool swap)
            : this(swap ? y : x, swap ? x : y)
        {
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double this[int dimension]
        {
            get { return dimension == 0 ? X : Y; }
            set
            {
                if (dimension == 0)
                {
                    X = value;
                }
                else
                {
                    Y = value;
                }
            }
        }

        public Vertex Copy => new Vertex(X, Y);

        /// <summary>
        /// Distance from (0, 0): (3, 4) has length 5.
        /// </summary>
        public double Length => Math.Sqrt(X * X + Y * Y);

        public static Vertex ZERO => new Vertex();

        public static Vertex Min(Vertex first, Vertex second)
        {
            return new Vertex(Math.Min(first.X, second.X), Math.Min(first.Y, second.Y));
        }

        public static Vertex Max(Vertex first, Vertex second)
        {
            return new Vertex(Math.Max(first.X, second.X), Math.Max(first.Y, second.Y));
        }

        /// <summary>
        /// Axis by axis product: (2, 3) and (4, 5) give (8, 15).
        /// </summary>
        public static Vertex MultiplyCoords(Vertex first, Vertex second)
        {
            return new Vertex(first.X * second.X, first.Y * second.Y);
        }

        public static Vertex operator +(Vertex first, Vertex second)
        {
            return new Vertex(first.X + second.X, first.Y + second.Y);
        }

        public static Vertex operator -(Vertex first, Vertex second)
        {
            return new Vertex(first.X - second.X, first.Y - second.Y);
        }

        public static explicit operator Vertex(PointF point)
        {
            return new Vertex(point.X, point.Y);
        }

        public static explicit operator Vertex(SizeF size)
        {
            return new Vertex(size.Width, size.Height);
        }

        public static explicit operator Vertex(Size size)
        {
            return new Vertex(size.Width, size.Height);
        }

        /// <summary>
        /// Each axis rounded to the nearest whole number.
        /// </summary>
        public static explicit operator Size(Vertex vertex)
        {
            return new Size(vertex.X.Round(), vertex.Y.Round());
        }

        public static explicit operator PointF(Vertex vertex)
        {
            return new PointF((float)vertex.X, (float)vertex.Y);
        }

        public override string ToString()
        {
            return $"({X}, {Y})";
        }
    }
}
