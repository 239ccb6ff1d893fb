using System.Runtime.InteropServices;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.Utility.Win32
{
    /// <summary>
    /// Keeps a native library loaded into the process until disposed, so that later lookups of a
    /// library of the same name (e.g. the software opengl32.dll of the safe mode) find this one.
    /// </summary>
    public sealed class UnmanagedLibrary : IDisposable
    {
        private const int RTLD_NOW = 2;
        private const int RTLD_GLOBAL = 0x100;

        private IntPtr _handle;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool FreeLibrary(IntPtr module);

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        [DllImport("libdl.so.2")]
        private static extern int dlclose(IntPtr handle);

        /// <summary>
        /// A library that cannot be loaded is logged and the instance stays empty, so the caller
        /// goes on with the system's library.
        /// </summary>
        public UnmanagedLibrary(string fileName)
        {
            _handle = PortabilityUtils.IsRunUnderUnix ? dlopen(fileName, RTLD_NOW | RTLD_GLOBAL) : LoadLibrary(fileName);
            if (_handle == IntPtr.Zero)
            {
                Log.Warn($"Native library '{fileName}' is not loaded.");
            }
        }

        public void Dispose()
        {
            if (_handle == IntPtr.Zero)
            {
                return;
            }
            if (PortabilityUtils.IsRunUnderUnix)
            {
                dlclose(_handle);
            }
            else
            {
                FreeLibrary(_handle);
            }
            _handle = IntPtr.Zero;
        }
    }
}
