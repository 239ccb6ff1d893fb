/*
 * Renders a fixed 40×160 ARGB swatch holding a vertical black-and-white gradient, painting only
 * pixels whose value falls within [minValue, maxValue]; the rest keep the bitmap's initial
 * content. The constructor draws it once and exposes it through Bitmap.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Norvivio.Bl.Primitive;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public class BWRectangleBitmap
    {
        public const int WIDTH = 40;
        public const int HEIGHT = 160;

        public Bitmap Bitmap { get; private set; }

        public BWRectangleBitmap(float minValue, float maxValue)
        {
            Bitmap = createBWBitmap(minValue, maxValue);
        }

        private static Bitmap createBWBitmap(float minValue, float maxValue)
        {
            var bitmap = new Bitmap(WIDTH, HEIGHT, PixelFormat.Format32bppArgb);
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    // Colour depends only on y, so every column of the swatch is identical.
                    var color = HsvColor.GetBWFromCoords(y, bitmap.Height);
                    if (color.Value >= minValue && color.Value <= maxValue)
                        bitmap.SetPixel(x, y, color.ToColor());
                }
            }
            return bitmap;
        }
    }
}
