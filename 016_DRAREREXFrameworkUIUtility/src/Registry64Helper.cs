using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Операции с ключами реестра, по умолчанию все 64-битные операции трансляруются в 32-битные, для отключения transpation требуется опция сборки: Any CPU, Not "Prefer 32 bit"
    /// </summary>
    public static class Registry64Helper
    {
        /// <summary>
        /// Predefined hive handles passed straight to RegOpenKeyEx.
        /// </summary>
        private static readonly UIntPtr HKEY_LOCAL_MACHINE = new UIntPtr(0x80000002u);
        private static readonly UIntPtr HKEY_CURRENT_USER = new UIntPtr(0x80000001u);
        private const string HKEY_LOCAL_MACHINE_PATH = "HKEY_LOCAL_MACHINE";
        private const string HKEY_CURRENT_USER_PATH = "HKEY_CURRENT_USER";
        private const int KEY_QUERY_VALUE = 0x0001;
        private const int KEY_SET_VALUE = 0x0002;
        /// <summary>
        /// KEY_WOW64_64_KEY and KEY_WOW64_32_KEY pick the registry view regardless of process
        /// bitness.
        /// </summary>
        private const int KEY_WOW64_64_KEY = 0x0100;
        private const int KEY_WOW64_32_KEY = 0x0200;

        //FUNCTION RegOpenKeyEx: LONG RegOpenKeyEx(
        // _In_     HKEY    hKey,
        // _In_opt_ LPCTSTR lpSubKey,
        // _In_opt_ DWORD   ulOptions,
        // _In_     REGSAM  samDesired,
        // _Out_    PHKEY   phkResult);
        [DllImport("Advapi32.dll")]
        static extern uint
        RegOpenKeyEx
        (
            UIntPtr hKey,
            string lpSubKey,
            uint ulOptions,
            int samDesired,
            out IntPtr phkResult
        );

        //FUNCTION RegCloseKey: LONG RegCloseKey(
        // _In_ HKEY hKey
        //);
        [DllImport("Advapi32.dll")]
        static extern uint
        RegCloseKey
        (
            IntPtr hKey
        );

        //FUNCTION RegQueryValueEx: LONG RegQueryValueEx(
        // _In_        HKEY    hKey,
        // _In_opt_    LPCTSTR lpValueName,
        // _Reserved_  LPDWORD lpReserved,
        // _Out_opt_   LPDWORD lpType,
        // _Out_opt_   LPBYTE  lpData,
        // _Inout_opt_ LPDWORD lpcbData);
        [DllImport("advapi32.dll")]
        static extern int
        RegQueryValueEx
        (
            IntPtr hKey,
            string lpValueName,
            int lpReserved,
            ref RegistryValueKind lpType,
            System.Text.StringBuilder lpData,
            ref uint lpcbData
        );

        /// <summary>
        /// Overload for DWORD reads: the value is written directly into an int.
        /// </summary>
        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueEx", CharSet = CharSet.Unicode)]
        static extern int
        RegQueryValueEx
        (
            IntPtr key,
            string valueName,
            int reserved,
            ref RegistryValueKind type,
            ref int data,
            ref int dataSize
        );

        //FUNCTION RegSetValueEx: LONG RegSetValueEx(
        // _In_       HKEY       hKey,
        // _In_opt_   LPCTSTR    lpValueName,
        // _Reserved_ DWORD      Reserved,
        // _In_       DWORD      dwType,
        // _In_       const BYTE *lpData,
        // _In_       DWORD      cbData);
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        static extern int
        RegSetValueEx
        (
            IntPtr hKey,
            string valueName,
            int reserved,
            RegistryValueKind type,
            string data,
            int rawDataLength
        );

        /// <summary>
        /// Overload for DWORD writes; the data is passed by reference as four bytes.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        static extern int
        RegSetValueEx
        (
            IntPtr hKey,
            string valueName,
            int reserved,
            RegistryValueKind type,
            ref int data,
            int rawDataLength
        );

        /// <summary>
        /// Get 32Bit value from Registry from an instanciated key
        /// </summary>
        /// <param name="key">Registry Key</param>
        /// <param name="propertyName">Property to get</param>
        /// <param name="valueKind">Value kind of the property</param>
        /// <returns>the property</returns>
        public static object GetRegKey32(this RegistryKey key, string propertyName, RegistryValueKind valueKind)
        {
            string hive, subKey;
            // RegistryKey.ToString returns the full path such as
            // "HKEY_LOCAL_MACHINE\SOFTWARE\..."; only the hive and subkey are taken from it and
            // the key's own handle is not used.
            getRegistryValuesFromPath(key.ToString(), out hive, out subKey);
            // Throws ArgumentOutOfRangeException for any hive other than HKLM or HKCU.
            return getRegKey64(getRegHiveFromString(hive), subKey, KEY_WOW64_32_KEY, propertyName, valueKind);
        }
        /// <summary>
        /// Get 64Bit value from Registry from an instanciated key
        /// </summary>
        /// <param name="key">Registry Key</param>
        /// <param name="propertyName">Property to get</param>
        /// <param name="valueKind">Value kind of the property</param>
        /// <returns>the property</returns>
        public static object GetRegKey64(this RegistryKey key, string propertyName, RegistryValueKind valueKind)
        {
            string hive, subKey;
            getRegistryValuesFromPath(key.ToString(), out hive, out subKey);
            return getRegKey64(getRegHiveFromString(hive), subKey, KEY_WOW64_64_KEY, propertyName, valueKind);
        }

        /// <summary>
        /// set 64 bit value from Registry from an instanciated writable key, and returns windows status code
        /// </summary>
        /// <param name="key">instanciated (writable) key, for example Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon", true);</param>
        /// <param name="propertyName">property name</param>
        /// <param name="value">new property value</param>
        /// <returns>status, 0 if ok</returns>
        public static int SetRegKey64(this RegistryKey key, string propertyName, object value)
        {
            string hive, subKey;
            getRegistryValuesFromPath(key.ToString(), out hive, out subKey);
            return setRegKey64(getRegHiveFromString(hive), subKey, KEY_WOW64_64_KEY, propertyName, value);
        }
        /// <summary>
        /// set 32Bit value from Registry from an instanciated writable key, and returns windows status code
        /// </summary>
        /// <param name="key">instanciated (writable) key, for example Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\Winlogon", true);</param>
        /// <param name="propertyName">property name</param>
        /// <param name="value">new property value</param>
        /// <returns>status, 0 if ok</returns>
        public static int SetRegKey32(this RegistryKey key, string propertyName, object value)
        {
            string hive, subKey;
            getRegistryValuesFromPath(key.ToString(), out hive, out subKey);
            return setRegKey64(getRegHiveFromString(hive), subKey, KEY_WOW64_32_KEY, propertyName, value);
        }

        /// <summary>
        /// Get Registry key from path.
        /// Path is spitted by '\' char into hive, and sub path. 
        /// Currently supported hives are: HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE
        /// </summary>
        /// <param name="registryPath">path to registry key</param>
        /// <param name="isWritable">opens the key in writable or readonly mode</param>
        /// <returns>Registry key, or null if this path does not exist</returns>
        public static RegistryKey GetRegistryKeyFromPath(string registryPath, bool isWritable)
        {
            string hive, subKey;
            getRegistryValuesFromPath(registryPath, out hive, out subKey);

            // A path with no backslash gives an empty subkey and returns null rather than opening
            // the hive root.
            if (string.IsNullOrEmpty(hive) || string.IsNullOrEmpty(subKey))
            {
                return null;
            }

            // Hive text is looked up through getRegHiveFromString, so an unsupported hive throws
            // here instead of returning null.
            return getHiveRegKeyFromString(hive).OpenSubKey(subKey, isWritable);
        }

        public static RegistryKey GetRegistryKeyFromPath(string registryPath)
        {
            return GetRegistryKeyFromPath(registryPath, false);
        }

        /// <summary>
        /// Get the property value. Uses 32Bit in a 32bit OS, else use 64bit
        /// </summary>
        /// <param name="key">Registry Key</param>
        /// <param name="propertyName">Property to get</param>
        /// <param name="valueKind">Value kind of the property</param>
        /// <returns>The property</returns>
        public static object GetActualKey(this RegistryKey key, string propertyName, RegistryValueKind valueKind)
        {
            // On a 32-bit system only the 32-bit view exists, so the 64-bit flag is not used
            // there.
            if (!RegistryHelper.Is64BitSystem)
            {
                return GetRegKey32(key, propertyName, valueKind);
            }
            else
            {
                return GetRegKey64(key, propertyName, valueKind);
            }
        }

        /// <summary>
        /// Set 32 bit or 64bit property (depending on X86 / X64) to the X64 location
        /// </summary>
        /// <param name="key">Registry key</param>
        /// <param name="propertyName">Property name</param>
        /// <param name="value">New value</param>
        /// <returns>Status. 0 if ok</returns>
        public static int SetActualKey(this RegistryKey key, string propertyName, object value)
        {
            if (!RegistryHelper.Is64BitSystem)
            {
                return SetRegKey32(key, propertyName, value);
            }
            else
            {
                return SetRegKey64(key, propertyName, value);
            }
        }

        private static object getRegKey64(UIntPtr hive, string keyName, int m32or64key, string propertyName, RegistryValueKind valueKind)
        {
            IntPtr hkResult = IntPtr.Zero;
            try
            {
                // Read-only access plus the chosen view flag; a missing key or denied access
                // returns null.
                uint lResult = RegOpenKeyEx(hive, keyName, 0, KEY_QUERY_VALUE | m32or64key, out hkResult);
                if (lResult != 0)
                {
                    return null;
                }

                if (valueKind == RegistryValueKind.String)
                {
                    // The buffer holds 1024 characters; the query result code is not checked, so a
                    // missing value yields an empty string.
                    uint length = 1024;
                    var s = new System.Text.StringBuilder(1024);
                    RegQueryValueEx(hkResult, propertyName, 0, ref valueKind, s, ref length);
                    return s.ToString();
                }
                else if (valueKind == RegistryValueKind.DWord)
                {
                    // DWORD values are 4 bytes; if the query fails the value stays 0.
                    int length = 4, value = 0;
                    RegQueryValueEx(hkResult, propertyName, 0, ref valueKind, ref value, ref length);
                    return value;
                }

                // Only String and DWord are read; other kinds return null.
                return null;
            }
            finally
            {
                // hkResult stays 0 when opening fails, so only an opened handle is closed.
                if (hkResult != IntPtr.Zero)
                {
                    RegCloseKey(hkResult);
                }
            }
        }

        /// <summary> the low-level RegSetValueEx returns non-zero with errors
        /// so throw the result if non-zero.
        /// Types supported: DWord, String
        /// </summary>
        private static int setRegKey64(UIntPtr hive, string keyName, int m32or64key, string propertyName, object value)
        {
            IntPtr hkResult = IntPtr.Zero;
            try
            {
                // Query and set rights together; open failure returns -1 without throwing.
                uint lResult = RegOpenKeyEx(hive, keyName, 0, KEY_QUERY_VALUE | KEY_SET_VALUE | m32or64key, out hkResult);

                if (lResult != 0)
                {
                    return -1;
                }

                RegistryValueKind valueKind;
                object preparedValue = null;
                int size;
                prepareUnknownValue(value, out preparedValue, out size, out valueKind);

                // -1 means neither branch ran, i.e. the value was not an int or string; the
                // Windows status codes are never negative.
                int resultCode = -1;
                if (valueKind == RegistryValueKind.DWord)
                {
                    var intValue = Convert.ToInt32(preparedValue);
                    resultCode = RegSetValueEx(hkResult, propertyName, 0, valueKind, ref intValue, size);
                }
                if (valueKind == RegistryValueKind.String)
                {
                    resultCode = RegSetValueEx(hkResult, propertyName, 0, valueKind, preparedValue as string, size);
                }

                if (resultCode == -1)
                {
                    // Reached for null values and any type other than Int32 or string.
                    throw new ArgumentException(string.Format("Unsupported value type passed to Registry64Helper setRegKey64() method. RegistryKey: {0}, value to set: {1}",
                        propertyName, value ?? "null"));
                }

                if (resultCode != 0)
                {
                    // Any non-zero Windows status is raised as SecurityException, which
                    // ShellManager catches to show a message.
                    throw new System.Security.SecurityException(string.Format("Unable to set registry value, registryKey: {0}, value to set: {1}, errorCode: {2}",
                        propertyName, value, resultCode));
                }

                return resultCode;
            }
            finally
            {
                if (hkResult != IntPtr.Zero)
                {
                    RegCloseKey(hkResult);
                }
            }
        }

        /// <summary>
        /// Maps an int to DWord with 4 bytes and a string to String; anything else leaves kind
        /// Unknown and size 0.
        /// </summary>
        private static void prepareUnknownValue(object value, out object preparedValue, out int size, out RegistryValueKind valueKind)
        {
            valueKind = RegistryValueKind.Unknown;
            preparedValue = null;
            size = 0;

            if (value is Int32)
            {
                preparedValue = Convert.ToInt32(value);
                size = 4;
                valueKind = RegistryValueKind.DWord;
                return;
            }

            if (value is string)
            {
                // The byte count includes a terminating null, so a terminator is appended.
                // Example: "abc" becomes 4 chars, 8 bytes with 2-byte chars.
                preparedValue = string.Format("{0}{1}", value, '\0');
                size = (preparedValue as string).Length * Marshal.SystemDefaultCharSize;
                valueKind = RegistryValueKind.String;
            }
        }

        private static void getRegistryValuesFromPath(string registryPath, out string regHive, out string keyPath)
        {
            regHive = string.Empty;
            keyPath = string.Empty;

            if (string.IsNullOrEmpty(registryPath))
            {
                return;
            }

            // Everything before the first backslash is the hive, e.g.
            // "HKEY_CURRENT_USER\Software\X" gives hive "HKEY_CURRENT_USER" and key "Software\X".
            regHive = registryPath.Split('\\')[0];
            // With no backslash IndexOf is -1, so keyPath becomes the whole string.
            keyPath = registryPath.Substring(registryPath.IndexOf('\\') + 1);
        }

        private static RegistryKey getHiveRegKeyFromString(string hiveText)
        {
            var hive = getRegHiveFromString(hiveText);

            if (hive == HKEY_LOCAL_MACHINE)
            {
                return Registry.LocalMachine;
            }
            else if (hive == HKEY_CURRENT_USER)
            {
                return Registry.CurrentUser;
            }

            // Unreachable for unsupported hives, since getRegHiveFromString throws first.
            return null;
        }

        private static UIntPtr getRegHiveFromString(string hiveText)
        {
            switch (hiveText)
            {
                case HKEY_LOCAL_MACHINE_PATH: return HKEY_LOCAL_MACHINE;
                case HKEY_CURRENT_USER_PATH: return HKEY_CURRENT_USER;
            }

            // Matching is exact and case-sensitive; short forms such as "HKLM" are rejected.
            throw new ArgumentOutOfRangeException("hiveText", "parameter hiveText is neither HKEY_LOCAL_MACHINE nor HKEY_CURRENT_USER");
        }
    }
}
