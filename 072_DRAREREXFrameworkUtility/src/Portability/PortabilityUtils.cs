/*
 * Picks, once in the static constructor, the platform implementations of the common helpers, file
 * manager, pipes and window messages, and exposes them together with the detected OS. Every
 * platform counted as Unix, macOS included, gets the Linux implementations.
 */
using System.Reflection;
using System.Runtime.InteropServices;

namespace DRAREREX.Framework.Utility.Portability
{
    public static class PortabilityUtils
    {
        public static bool IsRunUnderUnix { get; private set; }
        public static OsEnum CurrentOs { get; private set; }
        
        public static ICommon Common { get; private set; }
        public static IFileManager FileManager { get; private set; }
        public static IPipes Pipes { get; private set; }
        public static IOSMessagesWrapper OSMsgWrapper { get; private set; }

        /// <summary>
        /// Empty when there is no entry assembly or it carries no GuidAttribute.
        /// </summary>
        public static string EntryAssemblyGuid
        {
            get
            {
                return Assembly.GetEntryAssembly()?.GetCustomAttribute<GuidAttribute>()?.Value
                    ?? string.Empty;
            }
        }

        /// <summary>
        /// Empty when no entry assembly is available.
        /// </summary>
        public static string EntryAssemblyName
        {
            get
            {
                return Assembly.GetEntryAssembly()?.GetName().Name
                    ?? string.Empty;
            }
        }

        static PortabilityUtils()
        {
            // Unix, MacOSX or the raw platform value 128 count as Unix.
            IsRunUnderUnix = Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX || (int)Environment.OSVersion.Platform == 128;
            // Only two outcomes: anything counted as Unix maps to Linux.
            CurrentOs = IsRunUnderUnix ? OsEnum.Linux : OsEnum.Windows;
            if (CurrentOs == OsEnum.Windows)
            {
                Common = new CommonWindows();
                FileManager = new FileManagerWindows();
                Pipes = new PipesWindows();
                OSMsgWrapper = new OSMessagesWindowsWrapper();
            }
            else
            {
                Common = new CommonLinux();
                FileManager = new FileManagerLinux();
                Pipes = new PipesLinux();
                OSMsgWrapper = new OSMessagesLinuxWrapper();
            }
        }
    }
}
