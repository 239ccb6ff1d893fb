/*
 * Holds setup-wide settings: Windows Installer exit codes and log options, folder and log-file
 * paths under TEMP, registry key paths, product names, and the enums for install results,
 * statuses, types and actions. Static readonly fields are evaluated once, in declaration order,
 * when the class is first used, and several are built from earlier ones.
 * IsObvetixOneAndNextInstalled is the only mutable state. It is a lazily computed flag that reads
 * the registry on first access and can be overridden by assignment.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using Microsoft.Win32;

namespace Setup
{
    public static class Constants
    {
        /// <summary>
        /// These are Windows Installer exit codes: 3010 means success with a restart required, and
        /// 1638 means another version of the product is already installed.
        /// </summary>
        public const int MsiReturnOk = 0;
        public const int MsiReturnRebootNeed = 3010;
        public const int MsiAlreadyInstalled = 1638;

        /// <summary>
        /// The debug variant adds more logging flags after /L than the default /Li.
        /// </summary>
        public const string DebugLogOptions = "/Liwrmo!vepacux+";
        public const string DefaultLogOptions = "/Li";
        public const string DefaultCultureName = "en";
        public const string LanguagesFolderName = "Languages";
        public const string ResourceName = "Redist";
        public const string TransformFileExtension = ".mst";
        public const string ExeName = "setup.exe";

        /// <summary>
        /// This is the folder containing the running executable, without the file name; ExeName
        /// supplies the name separately.
        /// </summary>
        public static readonly string RedistExePath = Application.StartupPath;
        /// <summary>
        /// Read once at type initialization. Path.Combine throws on a null argument, so the log
        /// paths below need TEMP to be set when Constants is first used.
        /// </summary>
        public static readonly string TEMP_DIR = Environment.GetEnvironmentVariable("TEMP");
        public static readonly string ResourceFolderName = Path.Combine(LanguagesFolderName, "Setup");

        /// <summary>
        /// Null means the value has not been computed yet. The getter fills it on first read and
        /// returns the cached value after that.
        /// </summary>
        private static bool? _isObvetixOneAndNextInstalled;

        public static bool IsObvetixOneAndNextInstalled
        {
            get
            {
                if (_isObvetixOneAndNextInstalled != null) return (bool) _isObvetixOneAndNextInstalled;
                // OpenSubKey returns null when the key is missing, and ?. carries that null
                // through, so an absent key gives false rather than an exception.
                _isObvetixOneAndNextInstalled = (OneProductName == "Zoobla") &&
                                              (Registry.LocalMachine
                                                   .OpenSubKey(ProductUninstallNextRegKey)?.GetValue("InstallLocation") != null);
                return (bool)_isObvetixOneAndNextInstalled;
            }
            // Assignment replaces the cached value, so the registry is not consulted on later
            // reads.
            set => _isObvetixOneAndNextInstalled = value;
        }

        public static readonly string ObsoleteProductName = "LanriNix";
        public static readonly string OneProductName = "ObvetixOne";
        public static readonly string XProductName = "IntellectX";
        /// <summary>
        /// The product this setup installs, and the other one it may find installed beside it (under
        /// ProductUninstallNextRegKey); both fill the {0} of display names and messages.
        /// </summary>
        public static readonly string obvetix = "Zoobla";
        public static readonly string obvetixNext = "ObvetixNext";

        public static readonly string InstallLogFilePath = Path.Combine(TEMP_DIR, "Zoobla install.log");
        public static readonly string UnInstallLogFilePath = Path.Combine(TEMP_DIR, "Zoobla uninstall.log");
        public static readonly string InstallRaftLauncherLogFilePath = Path.Combine(TEMP_DIR, "Zoobla RaftLauncher install.log");
        public static readonly string MasterInstallerLog = Path.Combine(TEMP_DIR, "Zoobla setup.log");

        /// <summary>
        /// Path.Combine adds no extra separator after the trailing backslash, so the result is a
        /// plain key path under Uninstall.
        /// </summary>
        public static readonly string ProductUninstallRegKey = Path.Combine(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\", "Zoobla");
        public static readonly string ProductUninstallNextRegKey = Path.Combine(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\", "ObvetixNext");

        public static readonly string ProductRegKey = RegistryHelper.LANRINIX_REGKEY.SubPath;
        public static readonly string ProductSetupPropertyRegKey = RegistryHelper.INSTALL_PROPERTY_INFO_REGKEY.SubPath;
        public static readonly string ProductSetupRegKey = RegistryHelper.LANRINIX_REGKEY.ChildRegKey(new[]{"Setup"}).SubPath;
        /// <summary>
        /// This is the same path as RunOnceParentRegKey joined with RunOnceKeyName, which are also
        /// declared below.
        /// </summary>
        public static readonly string RunOnceRegKey = Path.Combine(@"Software\Microsoft\Windows\CurrentVersion", "RunOnce");
        /// <summary>
        /// This is evaluated once during static initialization, so later assignments to
        /// IsObvetixOneAndNextInstalled do not change it. It must stay below OneProductName and
        /// ProductUninstallNextRegKey, because static fields initialize in textual order and the
        /// getter reads both.
        /// </summary>
        public static readonly string propRegKey =
            Path.Combine(@"SOFTWARE", "Zoobla", IsObvetixOneAndNextInstalled?ObsoleteProductName: "Zoobla", "InstallPropertyInfo");

        public const string PendingFileRenameOperationsRegKey = "System\\CurrentControlSet\\Control\\Session Manager\\PendingFileRenameOperations";
        public const string RunOnceParentRegKey = "Software\\Microsoft\\Windows\\CurrentVersion";
        public const string RunOnceKeyName = "RunOnce";
        public const string WindowsPoliciesRegKey = @"SOFTWARE\Policies\Microsoft\Windows";
        public static readonly string propRegKeyCompany = Path.Combine(@"SOFTWARE", "Zoobla");
        public const string WindowsUninstallRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";

        public static readonly string MutexName = "ZooblaDRAREREXSetupExeRunOnce_{CD0DC218-A26C-4BD9-9313-0B8C39CD1147}";

        /// <summary>
        /// Explicit numbers keep each member's value fixed if the members are reordered.
        /// </summary>
        public enum InstallResult { Succsess = 0, Failure = 1 };
        public enum InstallStatus { Installed = 0, Absent = 1, Oldversion = 2, Newerversion = 3, Nodistr = 4, Reinstall = 5, Noinfo = 6, Incompatible = 7, PrerequisitesInvalid = 8 };
        public enum UpgradeVersionType { None = 0, Major = 1, Minor = 2, Build = 3, Revision = 4 };
        
        public const string ProductCurrentVer = "4.0.0";
        /// <summary>
        /// No is what CommandParams.INSTALLTYPE reports when no install type is given.
        /// InstallationTable treats No like Client, as not a server.
        /// </summary>
        public enum InstallType { Client, ServerClient, RaftServer, No };
        /// <summary>
        /// No is what CommandParams.Action returns when no action switch is present.
        /// </summary>
        public enum InstallationAction { Install, Repair, Delete, UpgradeOldVersion, Help, No };
    }
}
