using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DRAREREX.Framework.BaseUtils.Logging;

namespace Setup
{
    public class SetupOSInfo
    {
        #region DLL Imports

        [DllImport("kernel32.dll")]
        private static extern void GetNativeSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        [DllImport("kernel32.dll")]
        private static extern void GetSystemInfo(ref SYSTEM_INFO lpSystemInfo);

        [DllImport("kernel32.dll")]
        private static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        private const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
        private const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
        private const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
        private const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 65535;

        /// <summary>
        /// IA64 is reported as amd64; any architecture not listed in the switch gives all.
        /// </summary>
        public enum Platform
        {
            amd64,
            x86,
            all
        }

        #endregion

        /// <summary>
        /// Field order and sizes must match the native OSVERSIONINFOEX, since GetVersionEx fills it
        /// in place.
        /// </summary>
        private struct OSVERSIONINFOEX
        {
            public int dwOSVersionInfoSize; // The size, in bytes, of the structure. 
            public int dwMajorVersion; // The major version number of the operating system. 
            public int dwMinorVersion; // The minor version number of the operating system. 
            public int dwBuildNumber; // The build number of the operating system. 
            public int dwPlatformId; // The operating system platform. This member can be the following value. 
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szCSDVersion; // A null-terminated string, such as "Service Pack 3".
            public short wServicePackMajor; // The major version number of the latest Service Pack installed on the system.
            public short wServicePackMinor; // The minor version number of the latest Service Pack installed on the system
            public short wSuiteMask; // A bit mask that identifies the product suites available on the system
            public byte wProductType; // Any additional information about the system. 
            public byte wReserved; // Reserved for future use. 
        }        

        /// <summary>
        /// Must match the native SYSTEM_INFO layout; only wProcessorArchitecture is read.
        /// </summary>
        private struct SYSTEM_INFO
        {
            public ushort wProcessorArchitecture;
            public ushort wReserved;
            public uint dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public uint dwNumberOfProcessors;
            public uint dwProcessorType;
            public uint dwAllocationGranularity;
            public ushort wProcessorLevel;
            public ushort wProcessorRevision;
        }

        public bool bWinVista = false;
        public bool bWin7_Server2008R2 = false;
        public bool bWinServer2008R2 = false;
        public bool bWinXP = false;
        public bool bWin2008 = false;
        public bool bVistaPlatform = false;
        public bool bWin8_WinServer2012 = false;
        public bool bWin81_WinServer2012R2 = false;
        public bool bWin10_WinServer2016 = false;

        private OperatingSystem osInfo = null;
        private byte productType = 0;

        public Platform CurrentPlatform = Platform.x86;

        /// <summary>
        /// Get machine`s operating system version and platform
        /// </summary>
        public SetupOSInfo()
        {
            CurrentPlatform = GetOperationSystemPlatform();
            GetOSVersion();
        }

        /// <summary>
        /// Check operating system version
        /// Return True - OS is supported by Vision Client
        /// Return False - OS is NOT supported by Vision Client
        /// </summary>
        /// <returns></returns>
        public bool CheckOSInfo()
        {
            int nServicePack = 0;
            try
            {
                // ServicePack reads like "Service Pack 2": skipping 12 characters leaves " 2", and
                // Int32.Parse allows the leading space, giving 2. With no service pack the string
                // is empty, Substring throws and nServicePack stays 0.
                nServicePack = Int32.Parse(this.osInfo.ServicePack.Substring(12));
            }
            catch (Exception e)
            {
                Log.Warn(e, "Unable to parse service pack number.");
                Log.Warn("Service pack string: " + osInfo.ServicePack);
            }

            // Vista and Server 2008 need SP2, and 7 and 2008 R2 need SP1. Versions 6.2, 6.3 and
            // 10.0 pass with any service pack.
            if ((bWinVista && nServicePack >= 2) ||
                (bWin7_Server2008R2 && nServicePack >= 1) ||
                (bWin2008 && nServicePack >= 2) ||
                (bWin8_WinServer2012 || bWin81_WinServer2012R2 || bWin10_WinServer2016))
            {
                return true;
            }            

            Log.Error("This OS is not supported.");
            // Silent installs get false. Interactively the result is true only when the user
            // answers No.
            return !Program.IsSilentInstall && MessageBox.Show(Program.GetString("ErrorBadWinVer"), "Redist", MessageBoxButtons.YesNo, MessageBoxIcon.Stop) == DialogResult.No;
        }

        /// <summary>
        /// Get operating system version
        /// </summary>
        private void GetOSVersion()
        {
            osInfo = Environment.OSVersion;
            OSVERSIONINFOEX osVersionInfoEx = new OSVERSIONINFOEX();
            // GetVersionEx reads dwOSVersionInfoSize to tell which structure it was given, so it
            // must be set before the call.
            osVersionInfoEx.dwOSVersionInfoSize = Marshal.SizeOf(typeof(OSVERSIONINFOEX));
            GetVersionEx(ref osVersionInfoEx);
            // wProductType 1 is a workstation and 3 a server; it separates Vista from Server 2008
            // at version 6.0.
            productType = osVersionInfoEx.wProductType;

            // Without a compatibility manifest, Windows 8.1 and later report 6.2 here, so the 8.1
            // and 10 flags rely on the application manifest.
            bWinVista = ((osInfo.Version.Major == 6) && (osInfo.Version.Minor == 0) && (productType == 1));
            bWin2008 = ((osInfo.Version.Major == 6) && (osInfo.Version.Minor == 0) && (productType == 3));
            bWin7_Server2008R2 = ((osInfo.Version.Major == 6) && (osInfo.Version.Minor == 1));
            bWin8_WinServer2012 = ((osInfo.Version.Major == 6) && (osInfo.Version.Minor == 2));
            bWin81_WinServer2012R2 = ((osInfo.Version.Major == 6) && (osInfo.Version.Minor == 3));
            bWin10_WinServer2016 = ((osInfo.Version.Major == 10) && (osInfo.Version.Minor == 0));
            bWinServer2008R2 = bWin7_Server2008R2 && (productType != 1);
            bVistaPlatform = (osInfo.Version.Major == 6);
        }

        private Platform GetOperationSystemPlatform()
        {
            SYSTEM_INFO sysInfo = new SYSTEM_INFO();

            // GetNativeSystemInfo exists from version 5.1 on and gives the real architecture even
            // in a 32-bit process on 64-bit Windows; GetSystemInfo would report x86 there.
            if (Environment.OSVersion.Version.Major > 5 ||
            ((Environment.OSVersion.Version.Major == 5) && (Environment.OSVersion.Version.Minor >= 1)))
            {
                GetNativeSystemInfo(ref sysInfo);
            }
            else
            {
                GetSystemInfo(ref sysInfo);
            }

            switch (sysInfo.wProcessorArchitecture)
            {
                case PROCESSOR_ARCHITECTURE_IA64: // fallthrough
                case PROCESSOR_ARCHITECTURE_AMD64:
                    return Platform.amd64;
                case PROCESSOR_ARCHITECTURE_INTEL:
                    return Platform.x86;
                default:
                    return Platform.all;
            }

        }

        /// <summary>
        /// Return operating system nfo as string
        /// </summary>
        /// <returns></returns>
        public string Print()
        {
            return string.Format("Operating system info. Platform: {0} bWinVista = {1} bWin7_Server2008R2 = {2} bWin2008 = {3} bVistaPlatform = {4} bWin8_WinServer2012 = {5}" +
                "bWin81_WinServer2012R2 = {6}" +
                "bWin10_WinServer2016 = {7}",
                CurrentPlatform.ToString(), bWinVista, bWin7_Server2008R2, bWin2008, bVistaPlatform, bWin8_WinServer2012,
                bWin81_WinServer2012R2,
                bWin10_WinServer2016);
        }
    }
}
