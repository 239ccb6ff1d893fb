using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Application.Common
{
    /// <summary>
    /// Reads the scale and the size in pixels of the screen a window is on.
    /// </summary>
    public static class DpiUtility
    {
        private const double DefaultDpi = 96.0;

        /// <summary>
        /// The window's screen scale against 96 DPI (1.0, 1.25, 1.5 ...); false when the window can't be read.
        /// </summary>
        public static bool TryGetScreenScaling(IntPtr handle, out double scale)
        {
            scale = 1.0;
            try
            {
                using (var graphics = Graphics.FromHwnd(handle))
                    scale = graphics.DpiX / DefaultDpi;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The size in pixels of the screen that holds the window; false (size unchanged) when it can't be read.
        /// </summary>
        public static bool TryGetRealScreenSize(IntPtr handle, ref Size size)
        {
            try
            {
                size = Screen.FromHandle(handle).Bounds.Size;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
