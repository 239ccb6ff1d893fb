using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace DRAREREX.Framework.UI.Utility
{
    public static class BitmapDataExtensions
    {
        /// <summary>
        /// The picture's pixels in the given format, row after row, each row as long as the locked stride.
        /// </summary>
        public static byte[] GetBitmapData(this Bitmap bitmap, PixelFormat pixelFormat)
        {
            var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, pixelFormat);
            try
            {
                var bytes = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                return bytes;
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>
        /// The same pixels, with the length of one row (111's CameraController calibrates a fisheye lens from them).
        /// </summary>
        public static byte[] GetBitmapData(this Bitmap bitmap, out int stride, PixelFormat pixelFormat)
        {
            var bytes = bitmap.GetBitmapData(pixelFormat);
            stride = bytes.Length / bitmap.Height;
            return bytes;
        }
    }
}
