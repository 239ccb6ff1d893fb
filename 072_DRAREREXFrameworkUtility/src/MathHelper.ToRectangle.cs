using System.Drawing;

namespace DRAREREX.Framework.Utility
{
    public static partial class MathHelper
    {
        /// <summary>
        /// The rectangle rounded to whole pixels (133 VideoWallContentPanel's working area and monitor bounds).
        /// </summary>
        public static Rectangle ToRectangle(this RectangleF rectangle)
        {
            return Rectangle.Round(rectangle);
        }
    }
}
