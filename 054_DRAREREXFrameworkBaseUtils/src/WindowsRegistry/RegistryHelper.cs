using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace DRAREREX.Framework.BaseUtils.WindowsRegistry
{
    /// <summary>
    /// The registry keys and values of the installed product, its server (NGP), add-ons and the
    /// third-party software it relies on. Readers give an empty string (or zero/false) when a key
    /// or value is absent.
    /// </summary>
    public static class RegistryHelper
    {
        public static readonly RegKey NORVIVIO_REGKEY = new RegKey(RegistryView.Registry64, RegistryHive.LocalMachine, "SOFTWARE", "NorviVio");
        public static readonly RegKey HKCU_NORVIVIO_REGKEY = new RegKey(RegistryHive.CurrentUser, "SOFTWARE", "NorviVio");
        public static readonly RegKey LANRINIX_REGKEY = NORVIVIO_REGKEY.ChildRegKey("LanriNix");
        public static readonly RegKey INSTALL_PROPERTY_INFO_REGKEY = LANRINIX_REGKEY.ChildRegKey("InstallPropertyInfo");
        public static readonly RegKey NGP_REGKEY = NORVIVIO_REGKEY.ChildRegKey("NGP");
        public static readonly RegKey RAFT_REGKEY = NORVIVIO_REGKEY.ChildRegKey("RaFT");
        public static readonly RegKey DETECTORPACK_REGKEY = NORVIVIO_REGKEY.ChildRegKey("Addons", "DrarerexDetectorPack");
        public static readonly RegKey DRIVERPACK_REGKEY = NORVIVIO_REGKEY.ChildRegKey("Addons", "IPDriverPack");
        public static readonly RegKey PRODUCT_UNINSTALL_REGKEY = new RegKey(RegistryView.Registry64, RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\ObvetixNext");
        public static readonly RegKey WIN_CURRENT_VERSION_REGKEY = new RegKey(RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion");
        public static readonly RegKey GUARDANT_REGKEY = new RegKey(RegistryView.Registry32, RegistryHive.LocalMachine, "SOFTWARE", "Guardant", "Drivers");
        public static readonly RegKey POSTGRESQL_REGKEY = new RegKey(RegistryView.Registry32, RegistryHive.LocalMachine, "SOFTWARE", "PostgreSQL");
        public static readonly RegKey TAO_REGKEY = new RegKey(RegistryView.Registry32, RegistryHive.LocalMachine, @"SOFTWARE\ACE\TAO");
        public static readonly RegKey VC_REDIS_REGKEY = new RegKey(RegistryView.Registry32, RegistryHive.LocalMachine, @"SOFTWARE\Microsoft\DevDiv\VC\Servicing\8.0\RED\1033");
        public static readonly RegKey SERVICES_REGKEY = new RegKey(RegistryHive.LocalMachine, @"SYSTEM\CurrentControlSet\Services");

        /// <summary>
        /// The client's own key on the machine (under LanriNix, where its setup records it), opened for writing and
        /// created when missing. The caller owns the handle.
        /// </summary>
        public static RegistryKey LocalMachineAsipKey => LANRINIX_REGKEY.OpenKeyRW();

        /// <summary>The same key opened read-only; null when it is missing.</summary>
        public static RegistryKey LocalMachineAsipKeyReadOnly => LANRINIX_REGKEY.OpenKeyRO();

        private const string VERSION_VALUE = "InstallVersion";
        private const string BUILD_VALUE = "InstallBuild";

        /// <summary>
        /// The keys, in search order, where each add-on's setup records its version.
        /// </summary>
        public static readonly string[] DetpackVendorSpecidifcKeys = { DETECTORPACK_REGKEY.SubPath };
        public static readonly string[] DrvpackVendorSpecidifcKeys = { DRIVERPACK_REGKEY.SubPath };
        public static readonly string[] GuardantVendorSpecidifcKeys = { GUARDANT_REGKEY.SubPath };

        /// <summary>
        /// True on a 64-bit Windows, where 32-bit programs see a redirected registry view.
        /// </summary>
        public static bool Is64BitSystem => Environment.Is64BitOperatingSystem;

        /// <summary>
        /// The command-line options of the NGP host service, for example
        /// "--ngp-node-name=srv01 --ngp-port-base=20109".
        /// </summary>
        public static string GetNGPNTServiceOpts()
        {
            return NGP_REGKEY.GetStrValue("NTServiceOpts").GetDataOrStrEmpty();
        }

        public static void SetNGPNTServiceOpts(string serviceOpts)
        {
            NGP_REGKEY.GetStrValue("NTServiceOpts").SetData(serviceOpts);
        }

        /// <summary>
        /// Each "--key" or "--key=value" option of the service, keyed without the dashes; a bare
        /// key gets an empty value.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, string>> GetNTServiceOptsArguments()
        {
            return Regex.Matches(GetNGPNTServiceOpts(), @"--([\w-]+)(?:=(\S*))?")
                .Cast<Match>()
                .Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value))
                .ToList();
        }

        public static string GetNgpLogsPath()
        {
            return NGP_REGKEY.GetStrValue("LogsPath").GetDataOrStrEmpty();
        }

        public static string GetServerConfigPath()
        {
            return NGP_REGKEY.GetStrValue("ConfigPath").GetDataOrStrEmpty();
        }

        public static string GetRaftLogPath()
        {
            return RAFT_REGKEY.GetStrValue("LogsPath").GetDataOrStrEmpty();
        }

        public static string GetSupervisorBinaryPath()
        {
            return RAFT_REGKEY.GetStrValue("BinaryPath").GetDataOrStrEmpty();
        }

        public static string GetRaftVersion()
        {
            return RAFT_REGKEY.GetStrValue(VERSION_VALUE).GetDataOrStrEmpty();
        }

        /// <summary>
        /// The folder the client (and configurator) was installed to.
        /// </summary>
        public static string GetValvaRioInstallDir()
        {
            return INSTALL_PROPERTY_INFO_REGKEY.GetStrValue("InstallDir").GetDataOrStrEmpty();
        }

        /// <summary>
        /// The install type the setup recorded, by number or name; Client when none was recorded.
        /// </summary>
        public static InstallType GetInstallType()
        {
            InstallType installType;
            return Enum.TryParse(INSTALL_PROPERTY_INFO_REGKEY.GetStrValue("InstallType").GetDataOrStrEmpty(), out installType) ? installType : InstallType.Client;
        }

        public static bool IsServerClientInstallType()
        {
            return GetInstallType().IsServer();
        }

        /// <summary>
        /// True when the server was installed as a RAFT cluster node ("1").
        /// </summary>
        public static bool GetRaftFeature()
        {
            return INSTALL_PROPERTY_INFO_REGKEY.GetStrValue("RaftFeature").GetDataOrStrEmpty() == "1";
        }

        public static string GetProductVersion()
        {
            return PRODUCT_UNINSTALL_REGKEY.GetStrValue("DisplayVersion").GetDataOrStrEmpty();
        }

        public static string GetInstallPathOfProduct()
        {
            return PRODUCT_UNINSTALL_REGKEY.GetStrValue("InstallLocation").GetDataOrStrEmpty();
        }

        public static string GetPathOfCommonFiles()
        {
            return WIN_CURRENT_VERSION_REGKEY.GetStrValue("CommonFilesDir").GetDataOrStrEmpty();
        }

        public static string GetDetectorsVersion()
        {
            return DETECTORPACK_REGKEY.GetStrValue(VERSION_VALUE).GetDataOrStrEmpty();
        }

        public static string GetDriversVersion()
        {
            return DRIVERPACK_REGKEY.GetStrValue(VERSION_VALUE).GetDataOrStrEmpty();
        }

        public static string GetInstallPathOfDriverPack()
        {
            return DRIVERPACK_REGKEY.GetStrValue("InstallPath").GetDataOrStrEmpty();
        }

        public static string GetGuardantsVersion()
        {
            return GUARDANT_REGKEY.GetStrValue(VERSION_VALUE).GetDataOrStrEmpty();
        }

        public static string GetGuardantsBuild()
        {
            return GUARDANT_REGKEY.GetStrValue(BUILD_VALUE).GetDataOrStrEmpty();
        }

        /// <summary>
        /// The "Base Directory" of the first PostgreSQL installation recorded.
        /// </summary>
        public static string GetPostgreInstallationPath()
        {
            var installations = POSTGRESQL_REGKEY.ChildRegKey("Installations");
            using (RegistryKey key = installations.OpenKeyRO())
            {
                var first = key?.GetSubKeyNames().FirstOrDefault();
                return first == null ? string.Empty : installations.ChildRegKey(first).GetStrValue("Base Directory").GetDataOrStrEmpty();
            }
        }

        /// <summary>
        /// Client switches, each a DWORD under the product key that is on when not zero.
        /// </summary>
        public static bool IsEnableCustomUIA()
        {
            return LANRINIX_REGKEY.GetDwordValue("EnableCustomUIA").GetDataOrZero() != 0;
        }

        public static bool IsKeyFramePositioning()
        {
            return LANRINIX_REGKEY.GetDwordValue("KeyFramePositioning").GetDataOrZero() != 0;
        }

        public static bool ResetArchivePosition()
        {
            return LANRINIX_REGKEY.GetDwordValue("ResetArchivePosition").GetDataOrZero() != 0;
        }
    }
}
