namespace Norvivio.Bl.Primitive
{
    /// <summary>
    /// The rectangle message (left, top, width and height) seen as a desktop rectangle.
    /// </summary>
    public sealed partial class Rectangle
    {
        /// <summary>
        /// A rectangle without area, such as a message whose sizes were never set.
        /// </summary>
        public bool IsEmpty => W <= 0 || H <= 0;

        public Rectangle(System.Drawing.RectangleF rectangle) : this()
        {
            X = rectangle.X;
            Y = rectangle.Y;
            W = rectangle.Width;
            H = rectangle.Height;
        }

        public static explicit operator System.Drawing.RectangleF(Rectangle rectangle)
        {
            return new System.Drawing.RectangleF((float)rectangle.X, (float)rectangle.Y, (float)rectangle.W, (float)rectangle.H);
        }
    }
}
