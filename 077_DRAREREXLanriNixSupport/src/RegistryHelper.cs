/*
 * Reads product, add-on and runtime install details from HKEY_LOCAL_MACHINE and composes full
 * registry key paths for other parts of the program. On a system detected as 64-bit, software
 * paths go under the Wow6432Node branch; otherwise they go directly under software. A value lookup
 * returns an empty string when the key is missing and null when the key exists but lacks the
 * value. The path builders only compose strings and do not open the registry.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace DRAREREX.LanriNix.Support
{
    public class RegistryHelper
    {
        private const string SOFTWARE_SUB_KEY_WIN64 = @"software\Wow6432Node\";
        private const string SOFTWARE_SUB_KEY = @"software\";

        private const string DETECTORPACK_SUBPATH = @"NorviVio\Addons\DrarerexDetectorPack";
        private const string DRIVERPACK_SUBPATH = @"NorviVio\Addons\IPDriverPack";
        private const string INSTALLER_SUBPATH = @"Microsoft\Windows\CurrentVersion\Uninstall\ObvetixNext";
        private const string WIN_CURRENT_VERSION_SUBPATH = @"Microsoft\Windows\CurrentVersion";

        /// <summary>
        /// The ProgramFiles(x86) variable exists only on 64-bit Windows; if it is unset,
        /// Directory.Exists receives null and returns false. The check runs once, when the class is
        /// first used.
        /// </summary>
        public static readonly bool Is64BitSystem = Directory.Exists(Environment.GetEnvironmentVariable("ProgramFiles(x86)"));

        public static string GetProductVersion()
        {
            return tryToGetValueFromLocalMachineRegestry(INSTALLER_SUBPATH, "DisplayVersion");
        }

        public static string GetDetectorsVersion()
        {
            return tryToGetValueFromLocalMachineRegestry(DETECTORPACK_SUBPATH, "InstallVersion");
        }

        public static string GetDriversVersion()
        {
            return tryToGetValueFromLocalMachineRegestry(DRIVERPACK_SUBPATH, "InstallVersion");
        }

        public static string GetInstallPathOfDriverPack()
        {
            return tryToGetValueFromLocalMachineRegestry(DRIVERPACK_SUBPATH, "InstallPath");
        }

        public static string GetInstallPathOfProduct()
        {
            return tryToGetValueFromLocalMachineRegestry(INSTALLER_SUBPATH, "InstallLocation");
        }

        public static string GetPathOfCommonFiles()
        {
            return tryToGetValueFromLocalMachineRegestry(WIN_CURRENT_VERSION_SUBPATH, "CommonFilesDir");
        }

        /// <summary>
        /// Unlike the local-machine builders, this current-user path never inserts Wow6432Node.
        /// </summary>
        public static string GetNorviVioKeyFromCurrentUser()
        {
            return @"HKEY_CURRENT_USER\" + SOFTWARE_SUB_KEY + "NorviVio";
        }

        public static string GetNorviVioKeyFromLocalMachine()
        {
            return getPathOfLocalMachineSoftware() + "NorviVio";
        }

        public static string GetPostgreKeyFromLocalMachine()
        {
            return getPathOfLocalMachineSoftware() + "PostgreSQL";
        }

        public static string GetPostgreInstallationPath()
        {
            // Opens the first subkey under PostgreSQL\Installations; GetSubKeyNames()[0] throws
            // IndexOutOfRangeException if that key has no subkeys.
            RegistryKey installationKey =
                Registry.LocalMachine.OpenSubKey(String.Format("{0}PostgreSQL\\Installations",
                    Is64BitSystem ? SOFTWARE_SUB_KEY_WIN64 : SOFTWARE_SUB_KEY));
            if (installationKey != null)
            {
                RegistryKey serviceKey = installationKey.OpenSubKey(installationKey.GetSubKeyNames()[0]);
                if (serviceKey != null)
                {
                    // Falls back to an empty string when the Base Directory value is absent.
                    return (string)serviceKey.GetValue("Base Directory", string.Empty);
                }
            }
            return string.Empty;
        }

        public static string GetTaoKeyFromLocalMachine()
        {
            return getPathOfLocalMachineSoftware() + @"ACE\TAO";
        }

        public static string GetVc8RedistKeyFromLocalMachine()
        {
            return getPathOfLocalMachineSoftware() + @"Microsoft\DevDiv\VC\Servicing\8.0\RED\1033";
        }

        public static string GetServicesKeyFromLocalMachine()
        {
            // This path is fixed and does not depend on Is64BitSystem.
            return @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services";
        }

        private static string getPathOfLocalMachineSoftware()
        {
            return @"HKEY_LOCAL_MACHINE\" + (Is64BitSystem ? SOFTWARE_SUB_KEY_WIN64 : SOFTWARE_SUB_KEY);
        }

        /// <summary>
        /// subPath is relative to the software key, for example INSTALLER_SUBPATH resolves to
        /// software\Wow6432Node\Microsoft\...\ObvetixNext on 64-bit.
        /// </summary>
        private static string tryToGetValueFromLocalMachineRegestry(string subPath, string key)
        {
            // For example, DRIVERPACK_SUBPATH with key InstallPath on a 32-bit system reads
            // software\NorviVio\Addons\IPDriverPack.
            string pathPrefix = Is64BitSystem ? SOFTWARE_SUB_KEY_WIN64 : SOFTWARE_SUB_KEY;
            return getValueFromLocalMachineRegestry(pathPrefix + subPath, key);
        }

        private static string getValueFromLocalMachineRegestry(string path, string key)
        {
            string value = string.Empty;
            // OpenSubKey opens the key read-only and returns null if it does not exist, which
            // leaves value as the empty string.
            RegistryKey regKey = Registry.LocalMachine.OpenSubKey(path);
            if (regKey != null)
            {
                // GetValue yields null when the value name is absent, so callers can receive null
                // as well as an empty string.
                value = (string)regKey.GetValue(key);
                regKey.Close();
            }
            return value;
        }
    }
}
