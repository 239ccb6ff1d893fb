/*
 * Pauses and resumes painting of a Windows control by sending WM_SETREDRAW, with 0 to stop and 1
 * to restart, and can force a repaint afterwards. Both calls do nothing for a null control or
 * under Unix.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.Utility.Win32;

namespace DRAREREX.Framework.UI.Utility
{
    public static class ControlHelper
    {
        public static void SuspendDrawing(Control control)
        {
            if (control == null || PortabilityUtils.IsRunUnderUnix) return;
            Win32.SendMessage(control.Handle, Win32.WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
        }

        public static void ResumeDrawing(Control control, bool redraw = true)
        {
            if (control == null || PortabilityUtils.IsRunUnderUnix) return;
            Win32.SendMessage(control.Handle, Win32.WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
            if (redraw) control.Refresh();
        }
    }
}
