/*
 * Reads, checks, writes, deletes and renames keys in the Windows registry, picking the 32-bit,
 * 64-bit or default view from a platform value through GetRegistryView. The check and read methods
 * always look under HKEY_LOCAL_MACHINE, while writing and deleting take the hive as a parameter.
 * Every method except RenameSubKey and its copy helper catches any exception, logs a warning, and
 * falls back to false, empty or doing nothing.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using Microsoft.Win32;

namespace Setup.Helpers
{
    class RegistryHelper
    {
        /// <summary>
        /// Returns true when the key exists and no value name is given, or when the named value
        /// holds a non-empty string form. A missing value makes GetValue return null, so ToString
        /// throws; the catch turns this into a warning and false.
        /// </summary>
        public static bool IsRegKeyExists(string regKeyName, string regKeyValueName, SetupOSInfo.Platform platform)
        {
            RegistryView registryType = GetRegistryView(platform);
            RegistryKey os64bit = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryType);
            try
            {
                using (RegistryKey regKey = os64bit.OpenSubKey(regKeyName, false))
                {
                    if (string.IsNullOrEmpty(regKeyValueName) && regKey != null) return true;
                    if (regKey != null && !string.IsNullOrEmpty(regKeyValueName) && !string.IsNullOrEmpty(regKey.GetValue(regKeyValueName).ToString())) return true;
                }
            }
            catch
            {
                Log.Warn(string.Format("Can't open registry key {0}. Registry type = {1}", regKeyName, os64bit));
            }

            return false;
        }

        /// <summary>
        /// Get registry string value
        /// </summary>
        /// <param name="regKeyName">registry key name</param>
        /// <param name="regKeyValueName">registry value name</param>
        /// <param name="platform">value platform</param>
        public static string GetRegStringValue(string regKeyName, string regKeyValueName, SetupOSInfo.Platform platform)
        {
            RegistryView registryType = GetRegistryView(platform);
            RegistryKey os64bit = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryType);

            try
            {
                using (RegistryKey regKey = os64bit.OpenSubKey(regKeyName, false))
                {
                    // A missing key or value throws here and ends up as string.Empty, which is
                    // also the result for an empty value name.
                    if (!string.IsNullOrEmpty(regKeyValueName)) return regKey.GetValue(regKeyValueName).ToString();
                }
            }
            catch
            {
                Log.Warn(string.Format("Can't open registry key {0}. Registry type = {1}", regKeyName, registryType));
            }

            return string.Empty;
        }

        /// <summary>
        /// Writes a value in the hive and view given, creating the key when it is missing. A failure is
        /// only logged.
        /// </summary>
        public static void SetRegValue(string regKeyName, string regKeyValueName, object value, SetupOSInfo.Platform platform, RegistryHive hive, RegistryValueKind valueKind)
        {
            try
            {
                using (RegistryKey regKey = RegistryKey.OpenBaseKey(hive, GetRegistryView(platform)).CreateSubKey(regKeyName))
                    regKey.SetValue(regKeyValueName, value, valueKind);
            }
            catch
            {
                Log.Warn(string.Format("Can't write registry value {0}\\{1}.", regKeyName, regKeyValueName));
            }
        }

        /// <summary>
        /// Deletes the key with all its subkeys; a missing key is no error. A failure is only logged.
        /// </summary>
        public static void DeleteRegSubkey(string regKeyName, SetupOSInfo.Platform platform, RegistryHive hive)
        {
            try
            {
                RegistryKey.OpenBaseKey(hive, GetRegistryView(platform)).DeleteSubKeyTree(regKeyName, false);
            }
            catch
            {
                Log.Warn(string.Format("Can't delete registry key {0}.", regKeyName));
            }
        }

        /// <summary>
        /// Default means the view that matches the running process, so "all" and any unknown
        /// platform follow the process bitness rather than forcing one view.
        /// </summary>
        public static RegistryView GetRegistryView(SetupOSInfo.Platform platform)
        {
            switch (platform)
            {
                case SetupOSInfo.Platform.all:
                    return RegistryView.Default;
                case SetupOSInfo.Platform.amd64:
                    return RegistryView.Registry64;
                case SetupOSInfo.Platform.x86:
                    return RegistryView.Registry32;
                default:
                    return RegistryView.Default;
            }
        } 

        /// <summary>
        /// Renames by copying the whole tree and then deleting the source, since the registry API
        /// has no rename. A null parent or missing source does nothing. The parent must be opened
        /// writable, or CreateSubKey and DeleteSubKeyTree throw. Exceptions are not caught here.
        /// </summary>
        public static void RenameSubKey(RegistryKey parentKey, string subKeyName, string newSubKeyName)
        {
            RegistryKey sourceKey = parentKey?.OpenSubKey(subKeyName);

            if (sourceKey == null)
            {
                return;
            }

            RegistryKey destinationKey = parentKey.CreateSubKey(newSubKeyName, true);

            recurseCopyKey(sourceKey, destinationKey);

            // The delete runs only after the copy has finished, so a failed copy leaves the source
            // in place.
            parentKey.DeleteSubKeyTree(subKeyName);
        }

        /// <summary>
        /// Copies every value with its original kind, then recurses depth-first into each subkey,
        /// creating it under the destination first.
        /// </summary>
        private static void recurseCopyKey(RegistryKey sourceKey, RegistryKey destinationKey)
        {
            foreach (string valueName in sourceKey.GetValueNames())
            {
                var objValue = sourceKey.GetValue(valueName);
                var valKind = sourceKey.GetValueKind(valueName);
                destinationKey.SetValue(valueName, objValue, valKind);
            }

            foreach (string subKeyName in sourceKey.GetSubKeyNames())
            {
                RegistryKey sourceSubKey = sourceKey.OpenSubKey(subKeyName);
                RegistryKey destSubKey = destinationKey.CreateSubKey(subKeyName);
                recurseCopyKey(sourceSubKey, destSubKey);
            }
        }
    }
}
