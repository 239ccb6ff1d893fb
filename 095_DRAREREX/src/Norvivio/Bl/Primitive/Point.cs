namespace Norvivio.Bl.Primitive
{
    /// <summary>
    /// The point message built from a desktop point.
    /// </summary>
    public sealed partial class Point
    {
        public Point(System.Drawing.PointF point) : this()
        {
            X = point.X;
            Y = point.Y;
        }

        public static explicit operator System.Drawing.PointF(Point point)
        {
            return new System.Drawing.PointF((float)point.X, (float)point.Y);
        }
    }
}
