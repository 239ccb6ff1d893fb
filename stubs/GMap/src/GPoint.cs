// Stand-in for GMap.NET's pixel types (the map library is not served by any registry): a point, a size and a
// rectangle in map pixels.
namespace GMap.NET
{
    public struct GPoint
    {
        public long X { get; set; }
        public long Y { get; set; }

        public GPoint(long x, long y)
        {
            X = x;
            Y = y;
        }

        public System.Drawing.Point ToPoint()
        {
            return new System.Drawing.Point((int)X, (int)Y);
        }
    }

    public struct GSize
    {
        public long Width { get; set; }
        public long Height { get; set; }

        public GSize(long width, long height)
        {
            Width = width;
            Height = height;
        }
    }

    public struct GRect
    {
        public long X { get; set; }
        public long Y { get; set; }
        public long Width { get; set; }
        public long Height { get; set; }

        public GPoint Location
        {
            get => new GPoint(X, Y);
            set
            {
                X = value.X;
                Y = value.Y;
            }
        }

        public void OffsetNegative(GPoint point)
        {
            X -= point.X;
            Y -= point.Y;
        }
    }

    public static class GPointExtensions
    {
        public static GPoint ToGPoint(this System.Drawing.Point point)
        {
            return new GPoint(point.X, point.Y);
        }
    }
}
