using System.Drawing;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Recolours a mask picture: every pixel of one colour takes another, in the bitmap itself, which is returned.
    /// </summary>
    public static class BitmapColorExtensions
    {
        public static Bitmap ReplaceColor(this Bitmap bitmap, Color oldColor, Color newColor)
        {
            var old = oldColor.ToArgb();
            for (var y = 0; y < bitmap.Height; y++)
            {
                for (var x = 0; x < bitmap.Width; x++)
                {
                    if (bitmap.GetPixel(x, y).ToArgb() == old)
                        bitmap.SetPixel(x, y, newColor);
                }
            }
            return bitmap;
        }
    }
}
