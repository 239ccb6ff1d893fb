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
        /// <summary>
        /// A copy of the vertex; with the implicit conversions, also a vertex from a Point, PointF,
        /// Size or SizeF.
        /// </summary>
        public Vertex(Vertex vertex)
            : this(vertex.X, vertex.Y)
        {
        }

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

        /// <summary>
        /// The square of Length: (3, 4) gives 25.
        /// </summary>
        public double Length2 => X * X + Y * Y;

        /// <summary>
        /// The vertex scaled to length 1, same direction: (3, 4) gives (0.6, 0.8).
        /// </summary>
        public Vertex Normalized => this / Length;

        public static Vertex ZERO => new Vertex();

        /// <summary>
        /// X over Y, the aspect ratio of a size: (640, 480) gives 1.333.
        /// </summary>
        public double Ratio => X / Y;

        /// <summary>
        /// Takes the coordinates of the other vertex, in place, so holders of this vertex see the change.
        /// </summary>
        public void Set(Vertex vertex)
        {
            X = vertex.X;
            Y = vertex.Y;
        }

        /// <summary>
        /// True when the distance to the other vertex is at most threshold.
        /// </summary>
        public bool Near(Vertex vertex, double threshold)
        {
            return (this - vertex).Length <= threshold;
        }

        /// <summary>
        /// True when, along the one dimension (0 is X, 1 is Y), the vertices differ by at most threshold.
        /// </summary>
        public bool Near(Vertex vertex, int dimension, double threshold)
        {
            return Math.Abs(this[dimension] - vertex[dimension]) <= threshold;
        }

        /// <summary>
        /// True when, axis by axis, the vertices differ by at most the threshold's coordinate.
        /// </summary>
        public bool Near(Vertex vertex, Vertex threshold)
        {
            return Near(vertex, 0, threshold.X) && Near(vertex, 1, threshold.Y);
        }

        /// <summary>
        /// The vertex turned a quarter turn: (1, 2) gives (-2, 1).
        /// </summary>
        public Vertex Normal => new Vertex(-Y, X);

        /// <summary>
        /// Scales the vertex in place to length 1.
        /// </summary>
        public void Normalize()
        {
            Set(Normalized);
        }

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

        /// <summary>
        /// Axis by axis quotient, the inverse of MultiplyCoords: (8, 15) and (4, 5) give (2, 3).
        /// </summary>
        public static Vertex DivideCoords(Vertex first, Vertex second)
        {
            return new Vertex(first.X / second.X, first.Y / second.Y);
        }

        public static Vertex operator +(Vertex first, Vertex second)
        {
            return new Vertex(first.X + second.X, first.Y + second.Y);
        }

        public static Vertex operator -(Vertex first, Vertex second)
        {
            return new Vertex(first.X - second.X, first.Y - second.Y);
        }

        /// <summary>
        /// A point less a vertex, as a vertex (without it the point's own operators, through the
        /// conversion to Size, would make the expression ambiguous).
        /// </summary>
        public static Vertex operator -(PointF first, Vertex second)
        {
            return new Vertex(first.X - second.X, first.Y - second.Y);
        }

        /// <summary>
        /// The vertex relative to the box, the inverse of placing it there: (30, 40) in the box
        /// (10, 20)-(50, 60) gives (0.5, 0.5).
        /// </summary>
        public static Vertex operator /(Vertex vertex, Box box)
        {
            return DivideCoords(vertex - box.First, box.Size);
        }

        /// <summary>
        /// The dot product: zero for perpendicular vertices, e.g. (1, 2) and (-2, 1).
        /// </summary>
        public static double operator *(Vertex first, Vertex second)
        {
            return first.X * second.X + first.Y * second.Y;
        }

        /// <summary>
        /// True when the vertex lies inside the box, edges included.
        /// </summary>
        public static bool operator &(Vertex vertex, Box box)
        {
            return VertexHelper.InRectangle(box.First, box.Second, vertex);
        }

        public static Vertex operator *(Vertex vertex, double factor)
        {
            return new Vertex(vertex.X * factor, vertex.Y * factor);
        }

        public static Vertex operator /(Vertex vertex, double divisor)
        {
            return new Vertex(vertex.X / divisor, vertex.Y / divisor);
        }

        /// <summary>
        /// Equal when both coordinates are equal, so a vertex compares equal to Vertex.ZERO.
        /// </summary>
        public static bool operator ==(Vertex first, Vertex second)
        {
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
            {
                return ReferenceEquals(first, second);
            }
            return first.X == second.X && first.Y == second.Y;
        }

        public static bool operator !=(Vertex first, Vertex second)
        {
            return !(first == second);
        }

        public override bool Equals(object obj)
        {
            return obj is Vertex vertex && this == vertex;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ (Y.GetHashCode() * 397);
        }

        public static implicit operator Vertex(Point point)
        {
            return new Vertex(point.X, point.Y);
        }

        public static implicit operator Vertex(PointF point)
        {
            return new Vertex(point.X, point.Y);
        }

        public static implicit operator Vertex(SizeF size)
        {
            return new Vertex(size.Width, size.Height);
        }

        public static implicit operator Vertex(Size size)
        {
            return new Vertex(size.Width, size.Height);
        }

        /// <summary>
        /// Each axis rounded to the nearest whole number.
        /// </summary>
        public static implicit operator Size(Vertex vertex)
        {
            return new Size(vertex.X.Round(), vertex.Y.Round());
        }

        public static implicit operator PointF(Vertex vertex)
        {
            return new PointF((float)vertex.X, (float)vertex.Y);
        }

        /// <summary>
        /// Each axis rounded to the nearest whole number (042's drag behaviour takes a projected point as a Point).
        /// </summary>
        public static explicit operator Point(Vertex vertex)
        {
            return new Point(vertex.X.Round(), vertex.Y.Round());
        }

        /// <summary>
        /// X as the width, Y as the height (042's sprites take a texture's repeat count as a size).
        /// </summary>
        public static explicit operator SizeF(Vertex vertex)
        {
            return new SizeF((float)vertex.X, (float)vertex.Y);
        }

        public override string ToString()
        {
            return $"({X}, {Y})";
        }
    }
}
