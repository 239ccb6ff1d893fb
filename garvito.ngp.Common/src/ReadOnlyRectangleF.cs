using System;

namespace garvito.ngp.Common
{
    /// <summary>
    /// A rectangle of floats that callers read but do not change; derived classes may set it.
    /// Two rectangles are equal when their position and size are.
    /// </summary>
    public class ReadOnlyRectangleF
    {
        public ReadOnlyRectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float X { get; protected set; }

        public float Y { get; protected set; }

        public float Width { get; protected set; }

        public float Height { get; protected set; }

        public override bool Equals(object obj)
        {
            var other = obj as ReadOnlyRectangleF;
            return other != null && X == other.X && Y == other.Y && Width == other.Width && Height == other.Height;
        }

        public override int GetHashCode()
        {
            return X.GetHashCode() ^ Y.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();
        }
    }
}
