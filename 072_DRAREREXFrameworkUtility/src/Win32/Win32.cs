using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DRAREREX.Framework.Utility.Win32
{
    /// <summary>
    /// Windows API calls used by the user interface. Callers skip them under Unix, where user32
    /// and imm32 do not exist.
    /// </summary>
    public static class Win32
    {
        public const int WM_SETREDRAW = 0x000B;

        private const int SW_RESTORE = 9;

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FlashWindowEx(ref FlashWinfo pwfi);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("imm32.dll")]
        public static extern IntPtr ImmGetContext(IntPtr hWnd);

        [DllImport("imm32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr hIMC);

        [DllImport("imm32.dll")]
        public static extern IntPtr ImmAssociateContext(IntPtr hWnd, IntPtr hIMC);

        /// <summary>
        /// Returns the size in bytes of the composition string of the given type; with a null
        /// buffer nothing is copied.
        /// </summary>
        [DllImport("imm32.dll", CharSet = CharSet.Unicode)]
        public static extern int ImmGetCompositionStringW(IntPtr hIMC, int dwIndex, byte[] lpBuf, int dwBufLen);

        /// <summary>
        /// Brings a minimized or maximized form back to its normal size and position.
        /// </summary>
        public static void Restore(Form form)
        {
            if (Portability.PortabilityUtils.IsRunUnderUnix)
            {
                form.WindowState = FormWindowState.Normal;
                return;
            }
            ShowWindow(form.Handle, SW_RESTORE);
        }

        /// <summary>
        /// Bits 16-31 of a message parameter, unsigned.
        /// </summary>
        public static int HiWord(IntPtr value)
        {
            return (int)((value.ToInt64() >> 16) & 0xFFFF);
        }

        /// <summary>
        /// Bits 0-15 of a message parameter as a signed value, as mouse coordinates are packed.
        /// </summary>
        public static int SignedLoWord(IntPtr value)
        {
            return (short)(value.ToInt64() & 0xFFFF);
        }

        /// <summary>
        /// Bits 16-31 of a message parameter as a signed value, e.g. the mouse wheel delta.
        /// </summary>
        public static int SignedHiWord(IntPtr value)
        {
            return (short)((value.ToInt64() >> 16) & 0xFFFF);
        }

        // Window messages and composition-string flags the input router reads.
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_CHAR = 0x0102;
        public const int WM_SYSKEYDOWN = 0x0104;
        public const int WM_SYSKEYUP = 0x0105;
        public const int WM_IME_COMPOSITION = 0x010F;
        public const int WM_MOUSEMOVE = 0x0200;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_LBUTTONDBLCLK = 0x0203;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;
        public const int WM_RBUTTONDBLCLK = 0x0206;
        public const int WM_MBUTTONDOWN = 0x0207;
        public const int WM_MBUTTONUP = 0x0208;
        public const int WM_MBUTTONDBLCLK = 0x0209;
        public const int WM_MOUSEWHEEL = 0x020A;
        public const int WM_XBUTTONDOWN = 0x020B;
        public const int WM_XBUTTONUP = 0x020C;
        public const int WM_XBUTTONDBLCLK = 0x020D;
        public const int WM_MOUSEHWHEEL = 0x020E;
        public const int WM_MOUSELEAVE = 0x02A3;
        public const int GCS_COMPSTR = 0x0008;
        public const int GCS_RESULTSTR = 0x0800;
    }
}
