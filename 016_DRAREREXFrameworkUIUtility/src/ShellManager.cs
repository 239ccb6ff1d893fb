/*
 * Switches the machine's Winlogon Shell registry value between the running entry assembly and the
 * previous shell, and reports the resulting state. Enabling first saves the current Shell and
 * Explorer SeparateProcess values under RegistryHelper.LocalMachineAsipKey, unless Shell already
 * names the application exe. It then writes the entry assembly path as Shell and 0 as
 * SeparateProcess; disabling writes the saved values back. Reads and writes of the Windows keys go
 * through Registry64Helper so that they reach the view matching the OS bitness, and
 * IsStartedAsShell is fixed once, when the class is first used.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Principal;

using Microsoft.Win32;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Shell manager
    /// </summary>
    public static class ShellManager
    {
        private const string SHELL_PATH = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Winlogon";

        private const string SHELL_VALUE_NAME = "Shell";

        private const string EXPLORER_ADVANCED_PATH = @"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced";

        private const string EXPLORER_ADVANCED_VALUE_NAME = "SeparateProcess";

        private const string UAC_PATH = ((@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\" + @"Policies\System"));

        private const string UAC_VALUE_NAME = "EnableLUA";

        private const string NATIVE_APP_VALUE_NAME = "ShellNative";

        private const string NATIVE_EXPLORER_SEPARATE_PROCESS_VALUE_NAME = "SeparateProcessNative";

        private const string APP_EXE_NAME = "ObvetixNext.exe";

        private const string LICENSE_TOOL_EXE_NAME = "LicenseTool.exe";

        /// <summary>  this flag automatically sets 1 time when ASIP launches </summary>
        public static bool IsStartedAsShell { get; private set; }

        static ShellManager()
        {
            // Evaluated only once per process; later registry changes do not update it.
            IsStartedAsShell = !IsUsingNativeShell;
            
        }

        /// <summary> if true, then Shell reg key has ASIP path  /// </summary>
        public static bool UseAsShell
        {
            get
            {
                var entryAssembly = Assembly.GetEntryAssembly();
                
                // True only when this process is the application exe or the license tool and the
                // Shell value names the application exe; other programs never read the Shell value.
                return (entryAssembly != null) &&
                            ((Path.GetFileName(entryAssembly.Location) == APP_EXE_NAME) || (Path.GetFileName(entryAssembly.Location) == LICENSE_TOOL_EXE_NAME)) &&
                            (Path.GetFileName(getOSNativeShellValue()) == APP_EXE_NAME);
                
            }
            set
            {
                if (value)
                {
                    // Saved only when Shell does not already name the application exe, so enabling
                    // twice does not overwrite the saved original with the application path.
                    var nativeShellValue = getOSNativeShellValue();
                    if (Path.GetFileName(nativeShellValue) != APP_EXE_NAME)
                    {
                        RegistryHelper.LocalMachineAsipKey.SetValue(NATIVE_APP_VALUE_NAME, nativeShellValue, RegistryValueKind.String);
                        RegistryHelper.LocalMachineAsipKey.SetValue(NATIVE_EXPLORER_SEPARATE_PROCESS_VALUE_NAME, getOSNativeExplorerAdvancedValue(), RegistryValueKind.DWord);
                    }
                }

                try
                {
                    // Restoring uses the saved value; if none was saved the current Shell value
                    // is kept.
                    var oldShellValue = value ? string.Empty : getOldNativeShellValue(true);
                    var newShellValue = value ? Assembly.GetEntryAssembly().Location : (oldShellValue != string.Empty ? oldShellValue : getOSNativeShellValue());
                    // Disabling restores the saved SeparateProcess value, or 0 when none was
                    // saved, because 0 is the default passed to GetValue.
                    var newSeparateProcessValue = value ? 0 : getOldExplorerSeparateProcessValue();

                    // SetActualKey throws SecurityException when the value write returns a
                    // non-zero code, which shows a message box; other exceptions, such as a
                    // missing key, are logged and the setter returns normally. The two writes are
                    // separate, so if the second fails the first stays in place.
                    Registry64Helper.SetActualKey(getShellRegistryKey(),
                                                  SHELL_VALUE_NAME, newShellValue);
                    Registry64Helper.SetActualKey(getExplorerAdvancedRegistryKey(),
                                                  EXPLORER_ADVANCED_VALUE_NAME, newSeparateProcessValue);
                }
                catch (SecurityException)
                {
                    LocalizedMessageBox.Show(StringResources.UIOptionsEditor_SaveShellOptionsError);
                }
                catch (Exception e)
                {
                    Log.Error(e, "[ShellManager]: Error in saving use ASIP as shell.");
                }
            }
        }

        /// <summary> true, if 
        /// - "Shell" reg key value  is not ASIP 
        /// OR
        /// - exe, native for shell is launched </summary>
        public static bool IsUsingNativeShell
        {
            get
            {
                // An empty string means the setter never saved a native shell, or the key is
                // absent, so the native shell is assumed.
                var oldNativeShellValue = getOldNativeShellValue(false);
                if (oldNativeShellValue == string.Empty)
                {
                    return true;
                }

                var fileInfo = new FileInfo(oldNativeShellValue);

                // Example: a saved value of C:\Windows\explorer.exe gives the process name
                // explorer. If any such process is running, or Shell no longer names the
                // application, the native shell counts as in use.
                return (Process.GetProcessesByName(fileInfo.Name.Replace(".exe", string.Empty)).Length > 0) ||
                       (!UseAsShell);
            }
        }

        public static bool IsCurrentUserAdmin
        {
            get
            {
                var windowsIdentity = WindowsIdentity.GetCurrent();
                // Membership follows the current token, so under UAC a non-elevated process of an
                // administrator reports false.
                return (windowsIdentity != null) && new WindowsPrincipal(windowsIdentity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary> Проверка активности UAC /// </summary>
        public static bool IsUACActive
        {
            get
            {
                try
                {
                    // A missing Policies\System key is treated as UAC off.
                    RegistryKey registryKey = Registry64Helper.GetRegistryKeyFromPath(UAC_PATH);
                    if (registryKey == null)
                    {
                        return false;
                    }

                    var value = Registry64Helper.GetActualKey(registryKey, UAC_VALUE_NAME, RegistryValueKind.DWord);
                    // A stored 0 means off and any other DWORD means on; a failed read returns
                    // null and also counts as off.
                    return value != null && Convert.ToInt32(value) != 0;
                }
                catch (Exception e)
                {
                    // Any exception is recorded and reported as UAC inactive, so callers never see
                    // it.
                    Guard.RegisterException(e, "[ShellManager]:IsUACActive. Exception when trying to get registry value");
                    return false;
                }
            }
        }

        private static RegistryKey getShellRegistryKey()
        {
            // The key is opened read-only; Registry64Helper uses only its path and reopens it with
            // the access and view it needs.
            return Registry64Helper.GetRegistryKeyFromPath(SHELL_PATH);
        }

        private static RegistryKey getExplorerAdvancedRegistryKey()
        {
            return Registry64Helper.GetRegistryKeyFromPath(EXPLORER_ADVANCED_PATH);
        }

        private static string getOSNativeShellValue()
        {
            return Registry64Helper.GetActualKey(getShellRegistryKey(),
                                        SHELL_VALUE_NAME, RegistryValueKind.String) as string;
        }

        private static int getOSNativeExplorerAdvancedValue()
        {
            // Convert.ToInt32(null) yields 0, so a missing SeparateProcess value reads as 0.
            return Convert.ToInt32(Registry64Helper.GetActualKey(getExplorerAdvancedRegistryKey(),
                                        EXPLORER_ADVANCED_VALUE_NAME, RegistryValueKind.DWord));
        }

        private static string getOldNativeShellValue(bool isWritable)
        {
            // The writable path uses LocalMachineAsipKey directly, while the read-only path
            // tolerates an absent key and returns empty.
            if (isWritable)
            {
                return RegistryHelper.LocalMachineAsipKey.GetValue(NATIVE_APP_VALUE_NAME, string.Empty).ToString();
            }

            var registryKey = RegistryHelper.LocalMachineAsipKeyReadOnly;
            if (registryKey == null)
            {
                return string.Empty;
            }

            return registryKey.GetValue(NATIVE_APP_VALUE_NAME, string.Empty).ToString();
        }

        private static int getOldExplorerSeparateProcessValue()
        {
            // Returns 0 when nothing was saved.
            return Convert.ToInt32(RegistryHelper.LocalMachineAsipKey.GetValue(NATIVE_EXPLORER_SEPARATE_PROCESS_VALUE_NAME, 0));
        }
    }
}
