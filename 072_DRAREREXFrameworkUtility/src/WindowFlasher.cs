/*
 * Flashes a form's caption and taskbar button through the native FlashWindowEx call, or does
 * nothing when running under Unix. The window handle is taken once in the constructor, so the form
 * must not be null. Each command builds a fresh FLASHWINFO with the required size and handle, then
 * sets only its flags and timeout.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.Win32;

namespace DRAREREX.Framework.Utility
{
    public class WindowFlasher
    {
        private const int FLASH_TIMEOUT = 1000;
        private readonly IntPtr _handle;

        public WindowFlasher(Form form)
        {
            Guard.ArgumentNotNull(form, "form");
            _handle = form.Handle;
        }

        public void StartFlashWhileNotForeground()
        {
            FlashWinfo fInfo = createFlashWinfo();
            // Flash both caption and taskbar, repeating until the window comes to the foreground,
            // with FLASH_TIMEOUT milliseconds between flashes.
            fInfo.dwFlags = FlashWinfo.FLASHW_ALL | FlashWinfo.FLASHW_TIMERNOFG;
            fInfo.dwTimeout = FLASH_TIMEOUT;
            sendCommand(fInfo);
        }

        public void StopFlashing()
        {
            FlashWinfo fInfo = createFlashWinfo();
            fInfo.dwFlags = FlashWinfo.FLASHW_STOP;
            sendCommand(fInfo);
        }

        private FlashWinfo createFlashWinfo()
        {
            var fInfo = new FlashWinfo();
            fInfo.cbSize = Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(typeof(FlashWinfo)));
            fInfo.hwnd = _handle;
            return fInfo;
        }

        private void sendCommand(FlashWinfo flashWinfo)
        {
            if (!PortabilityUtils.IsRunUnderUnix)
            {
                Win32.Win32.FlashWindowEx(ref flashWinfo);
            }
        }
    }
}
