using System.Drawing;

namespace DRAREREX.Framework.UI.Controllers
{
    /// <summary>
    /// Short text form of monitor bounds, for log lines.
    /// </summary>
    internal static class RectangleFExtensions
    {
        public static string ToShortString(this RectangleF rectangle)
        {
            return $"({rectangle.X}, {rectangle.Y}, {rectangle.Width}, {rectangle.Height})";
        }
    }
}
