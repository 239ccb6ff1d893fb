using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Setup.WindowsController
{
    /// <summary>
    /// How ExitWindows ends the session (the flags of ExitWindowsEx).
    /// </summary>
    public enum RestartOptions
    {
        Reboot = 2
    }

    /// <summary>
    /// Ends the Windows session; the setup restarts the computer with it when an installer asked for a reboot.
    /// </summary>
    public static class WindowsController
    {
        private const int EWX_FORCE = 4;
        private const int TOKEN_ADJUST_PRIVILEGES = 0x20;
        private const int TOKEN_QUERY = 0x8;
        private const int SE_PRIVILEGE_ENABLED = 2;

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        private struct TokenPrivileges
        {
            public int PrivilegeCount;
            public long Luid;
            public int Attributes;
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool OpenProcessToken(IntPtr processHandle, int desiredAccess, out IntPtr tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LookupPrivilegeValue(string systemName, string name, out long luid);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool AdjustTokenPrivileges(IntPtr tokenHandle, bool disableAllPrivileges, ref TokenPrivileges newState,
            int bufferLength, IntPtr previousState, IntPtr returnLength);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool ExitWindowsEx(int flags, int reason);

        /// <summary>
        /// The process first enables its shutdown privilege. With force, programs that don't close are ended.
        /// Throws Win32Exception when Windows refuses.
        /// </summary>
        public static void ExitWindows(RestartOptions how, bool force)
        {
            IntPtr token;
            var privileges = new TokenPrivileges { PrivilegeCount = 1, Attributes = SE_PRIVILEGE_ENABLED };
            if (!OpenProcessToken(Process.GetCurrentProcess().Handle, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, out token)
                || !LookupPrivilegeValue(null, "SeShutdownPrivilege", out privileges.Luid)
                || !AdjustTokenPrivileges(token, false, ref privileges, 0, IntPtr.Zero, IntPtr.Zero)
                || !ExitWindowsEx((int)how | (force ? EWX_FORCE : 0), 0))
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }
}
