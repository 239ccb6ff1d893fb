/*
 * Builds a clipping region that covers everything except the near-transparent pixels found in the
 * four 10x10 corner squares of a bitmap. Each corner is scanned pixel by pixel into its own
 * region, and that region is XORed out of an unbounded region. Each side of the bitmap needs to be
 * at least CONER_PATTERN_SIZE, or GetPixel gets out-of-range coordinates. If a side is under twice
 * that size, the squares overlap, and overlapping pixels are XORed twice, so they stay in the
 * result.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.Utility
{
    public static class BitmapOnConersVisiblePatternCreator
    {
        const int CONER_PATTERN_SIZE = 10;
        private const int MAX_DIFF_WITH_TRANSPARENT = 10;

        public static Region GetNotTransparentBitmapPartAsRegion(Bitmap bitmap, Color transparentColor)
        {
            var width = bitmap.Width;
            var height = bitmap.Height;

            Region notTransparentPart = new Region();
            notTransparentPart.Xor(getBitmapTransparentPartAsRegion(bitmap, new Rectangle(0, 0, CONER_PATTERN_SIZE, CONER_PATTERN_SIZE), transparentColor));
            notTransparentPart.Xor(getBitmapTransparentPartAsRegion(bitmap, new Rectangle(width - CONER_PATTERN_SIZE, 0, CONER_PATTERN_SIZE, CONER_PATTERN_SIZE), transparentColor));
            notTransparentPart.Xor(getBitmapTransparentPartAsRegion(bitmap, new Rectangle(0, height - CONER_PATTERN_SIZE, CONER_PATTERN_SIZE, CONER_PATTERN_SIZE), transparentColor));
            notTransparentPart.Xor(getBitmapTransparentPartAsRegion(bitmap, new Rectangle(width - CONER_PATTERN_SIZE, height - CONER_PATTERN_SIZE, CONER_PATTERN_SIZE, CONER_PATTERN_SIZE), transparentColor));

            return notTransparentPart;
        }

        private static Region getBitmapTransparentPartAsRegion(Bitmap bitmap, Rectangle pattern, Color transparentColor)
        {
            var transparentPart = new Region();
            // A new Region starts unbounded, so it is emptied before single-pixel rectangles are
            // unioned into it.
            transparentPart.MakeEmpty();

            for(var y = pattern.Y; y < pattern.Y + pattern.Height; y++)
            {
               for (var x = pattern.X; x < pattern.X + pattern.Width; x++)
               {
                    var pixelColor = bitmap.GetPixel(x, y);
                    // Only alpha is compared, so any colour whose alpha is within 9 of the given
                    // alpha counts as transparent.
                    if (Math.Abs(pixelColor.A - transparentColor.A) < MAX_DIFF_WITH_TRANSPARENT)
                        transparentPart.Union(new Rectangle(x, y, 1, 1));
               }
            }

            return transparentPart;
        }
    }
}
