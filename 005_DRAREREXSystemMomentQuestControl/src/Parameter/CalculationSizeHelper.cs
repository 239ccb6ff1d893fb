/*
 * Resizes a rectangle along one axis while keeping its center on that axis fixed.
 */
using System.Drawing;

namespace DRAREREX.System.MomentQuest.Controllers.Parameter
{
    public static class CalculationSizeHelper
    {
        public static RectangleF GetRectangleIfWidthChanged(RectangleF rectangle, float width)
        {
            return new RectangleF(rectangle.Location.X + rectangle.Size.Width / 2 - width / 2, rectangle.Location.Y, width, rectangle.Height);
        }

        public static RectangleF GetRectangleIfHeightChanged(RectangleF rectangle, float height)
        {
            var centerY = rectangle.Location.Y + rectangle.Size.Height / 2;
            // Example: Y 0.2 and height 0.4 give centerY 0.4, and a new height of 0.2 puts Y at
            // 0.3.
            return new RectangleF(rectangle.X, centerY - height / 2, rectangle.Width, height);
        }
    }
}
