/*
 * Describes one display monitor as a value object and converts logical coordinates into physical
 * pixels for it. An instance is built either from a WinForms Screen or from raw values. Equality
 * and hashing both use device name, primary flag, bounds and working area, so two instances
 * describing the same monitor compare equal. Every Scale overload comes down to the int overload,
 * which queries the display driver again through GetScalingFactor on each call, so scaling a
 * Rectangle makes four native queries.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.Utility.SystemMonitor
{
    public class ScreenEx
    {
        private static ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ScreenEx>();

        public string DeviceName { get; }
        public bool Primary { get; }
        public Rectangle Bounds { get; }
        public Rectangle WorkingArea { get; }

        public ScreenEx(string deviceName, bool primary, Rectangle bounds, Rectangle workingArea)
        {
            DeviceName = deviceName;
            Primary = primary;
            Bounds = bounds;
            WorkingArea = workingArea;
        }

        public ScreenEx(Screen screen)
        {
            DeviceName = screen.DeviceName;
            Primary = screen.Primary;
            Bounds = screen.Bounds;
            WorkingArea = screen.WorkingArea;
        }

        public override bool Equals(object obj)
        {
            var screen = obj as ScreenEx;
            if (screen == null) return false;

            return Bounds == screen.Bounds
                   && WorkingArea == screen.WorkingArea
                   && DeviceName == screen.DeviceName
                   && Primary == screen.Primary;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects (Bounds,WorkingArea,DeviceName,Primary);
        }

        /// <summary>
        /// Computes the ratio of the current mode's physical pixel width to the logical Bounds
        /// width, rounded to two decimals; for example, 3840 / 2560 gives 1.5. Any exception,
        /// including division by zero when Bounds.Width is 0, is logged and yields 1.
        /// </summary>
        public decimal GetScalingFactor()
        {
            try
            {
                var dm = new DEVMODE();
                // dmSize must hold the struct's marshaled size before the call so the native side
                // knows which DEVMODE layout it is filling.
                dm.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
                // Mode number -1 asks for the current display settings rather than an enumerated
                // mode.
                EnumDisplaySettings(DeviceName, -1, ref dm);
                return Math.Round(Decimal.Divide(dm.dmPelsWidth, Bounds.Width), 2);
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// The cast truncates toward zero, so 101 at factor 1.5 gives 151, not 152.
        /// </summary>
        public int Scale (int dimension)
        {
            return (int) (dimension * GetScalingFactor ());
        }

        public Point Scale (Point point)
        {
            return new Point
            (
                Scale (point.X),
                Scale (point.Y)
            );
        }

        public Size Scale (Size size)
        {
            return new Size
            (
                Scale (size.Width),
                Scale (size.Height)
            );
        }

        public Rectangle Scale (Rectangle rect)
        {
            return new Rectangle
            (
                Scale (rect.Location),
                Scale (rect.Size)
            );
        }

        [DllImport ("user32.dll")]
        public static extern bool EnumDisplaySettings (string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

        /// <summary>
        /// Field order and the fixed 32-character strings mirror the native DEVMODE layout;
        /// reordering or resizing fields shifts dmPelsWidth and corrupts the result.
        /// </summary>
        public struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public ScreenOrientation dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }
    }
}
