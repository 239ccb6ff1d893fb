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
    }
}
