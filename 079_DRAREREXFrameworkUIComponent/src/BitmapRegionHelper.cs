using System.Drawing;
using System.Drawing.Drawing2D;

namespace DRAREREX.Framework.UI.Component
{
    /// <summary>
    /// Outlines the visible part of a bitmap, for hit-testing and control regions.
    /// </summary>
    public static class BitmapRegionHelper
    {
        /// <summary>
        /// Calculates the graphics path of the figure in the bitmap, excluding fully transparent
        /// pixels: each run of visible pixels in a row becomes one rectangle one pixel high.
        /// </summary>
        public static GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
        {
            var graphicsPath = new GraphicsPath();

            for (int y = 0; y < bitmap.Height; y++)
            {
                int x = 0;
                while (x < bitmap.Width)
                {
                    if (bitmap.GetPixel(x, y).A == 0)
                    {
                        x++;
                        continue;
                    }

                    int opaqueStartX = x;
                    while (x < bitmap.Width && bitmap.GetPixel(x, y).A != 0)
                    {
                        x++;
                    }

                    graphicsPath.AddRectangle(new Rectangle(opaqueStartX, y, x - opaqueStartX, 1));
                }
            }

            return graphicsPath;
        }
    }
}
