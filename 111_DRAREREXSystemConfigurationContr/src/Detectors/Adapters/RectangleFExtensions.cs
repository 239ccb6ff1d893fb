using System;
using System.Drawing;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    /// <summary>
    /// Rounding of a zone in relative (0..1) picture coordinates, as RectangleCreator fits a counting zone into the
    /// fisheye circle.
    /// </summary>
    internal static class RectangleFExtensions
    {
        private const int DIGITS = 3;

        public static RectangleF Round(this RectangleF rectangle)
        {
            return new RectangleF((float)Math.Round(rectangle.X, DIGITS), (float)Math.Round(rectangle.Y, DIGITS),
                                  (float)Math.Round(rectangle.Width, DIGITS), (float)Math.Round(rectangle.Height, DIGITS));
        }
    }
}
