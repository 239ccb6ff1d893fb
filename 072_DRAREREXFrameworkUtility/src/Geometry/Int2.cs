using System.Drawing;

namespace DRAREREX.Framework.Utility.Geometry
{
    /// <summary>
    /// A pair of whole numbers, a cell index or a size in cells or pixels, with the axes reachable by
    /// index (0 is X, 1 is Y) as in Vertex.
    /// </summary>
    public struct Int2
    {
        public Int2(int x, int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// With swap the two values change places: (main, cross) of a vertical band is (cross, main)
        /// in X and Y.
        /// </summary>
        public Int2(int x, int y, bool swap)
            : this(swap ? y : x, swap ? x : y)
        {
        }

        public int X { get; set; }

        public int Y { get; set; }

        public int this[int dimension]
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

        public static Int2 operator +(Int2 first, Int2 second)
        {
            return new Int2(first.X + second.X, first.Y + second.Y);
        }

        public static Int2 operator -(Int2 first, Int2 second)
        {
            return new Int2(first.X - second.X, first.Y - second.Y);
        }

        public static bool operator ==(Int2 first, Int2 second)
        {
            return first.X == second.X && first.Y == second.Y;
        }

        public static bool operator !=(Int2 first, Int2 second)
        {
            return !(first == second);
        }

        public override bool Equals(object obj)
        {
            return obj is Int2 other && this == other;
        }

        public override int GetHashCode()
        {
            return X ^ (Y * 397);
        }

        public static implicit operator Point(Int2 value)
        {
            return new Point(value.X, value.Y);
        }

        public static implicit operator Size(Int2 value)
        {
            return new Size(value.X, value.Y);
        }

        public static explicit operator Int2(Point point)
        {
            return new Int2(point.X, point.Y);
        }

        public static explicit operator Int2(Size size)
        {
            return new Int2(size.Width, size.Height);
        }

        public override string ToString()
        {
            return $"({X}, {Y})";
        }
    }
}
