/*
 * Builds a 32-bit ARGB heat-map bitmap from a row-major array of ints by writing packed pixels
 * straight into locked bitmap memory. Each value goes through toRGBA, which scales it to 0..1, and
 * toColor gives the blue, green and red bytes at shifted positions, so low values come out blue,
 * middle ones green and high ones red, while zero stays fully transparent.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.Utility
{
    public static class BitmapHelper
    {
        public static Bitmap CreateHeatMapBitmap(Size size, int[] values, int maxValue, double transparency = 1)
        {
            Guard.Verify(values.Length >= size.Width * size.Height, "Invalid data size");
            Guard.Verify(maxValue > 1, "Invalid max value");

            var bTransparency = (byte)(transparency * 255);
            // Values are shifted down by one because zero is kept for transparent, so the divisor
            // shrinks to match: with maxValue 5, value 5 gives (5-1)/4 = 1.
            maxValue--;

            var image = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            var data = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);

            unsafe
            {
                var pixel = (int*)data.Scan0;
                for (var line = 0; line < data.Height; line++)
                {
                    for (var col = 0; col < data.Width; col++)
                    {
                        pixel[col] = toRGBA(values[line * data.Width + col], maxValue, bTransparency);
                    }

                    // Stride is in bytes and rows may be padded, so the int pointer advances by
                    // Stride/4 rather than by Width.
                    pixel += data.Stride / 4;
                }
            }

            image.UnlockBits(data);

            return image;
        }

        private static byte toColor(double v)
        {
            if (v >= 0.5)
            {
                return 0;
            }
            if (v <= 0.25)
            {
                return 255;
            }

            // Ramps linearly from 255 at v=0.25 to 0 at v=0.5, for example v=0.375 gives 127.
            return (byte)((2 - (v * 4)) * 255);
        }

        private static int toRGBA(int value, int maxValue, byte transparency)
        {
            if (value == 0)
            {
                return 0;
            }

            var v = (double)(value - 1) / maxValue;
            var B = toColor(v);
            var G = toColor(Math.Abs(v - 0.5));
            var R = toColor(1 - v);

            // Packs 0xAARRGGBB, which is the layout one Format32bppArgb pixel has when read as an
            // int.
            return transparency << 24 | R << 16 | G << 8 | B;
        }
    }
}
