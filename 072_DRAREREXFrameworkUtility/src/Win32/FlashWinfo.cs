using System.Runtime.InteropServices;

namespace DRAREREX.Framework.Utility.Win32
{
    /// <summary>
    /// FLASHWINFO of user32 FlashWindowEx.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct FlashWinfo
    {
        /// <summary>Stop flashing.</summary>
        public const uint FLASHW_STOP = 0;
        /// <summary>Flash both the caption and the taskbar button.</summary>
        public const uint FLASHW_ALL = 3;
        /// <summary>Flash until the window comes to the foreground.</summary>
        public const uint FLASHW_TIMERNOFG = 12;

        public uint cbSize;
        public IntPtr hwnd;
        public uint dwFlags;
        public uint uCount;
        public uint dwTimeout;
    }
}
