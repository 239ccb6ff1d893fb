/*
 * Stores setup parameters in a machine-wide registry key and manages the RunOnce entry that has
 * Windows run a command once after restart. SaveAll writes the current add, remove, command-line
 * and debug settings through Save. Get reads each one back and deletes it, so every saved value is
 * consumed once. SetRunOnce registers a command under the 32-bit RunOnce key and ClearRunOnce
 * removes it. Other methods delete command-line properties and set Windows Installer policies.
 * Registry failures are caught and logged rather than thrown.
 */
using System;
using DRAREREX.Framework.BaseUtils.Logging;

namespace Setup
{
    internal class RegistryParams
    {
        /// <summary>
        /// The four value names SaveAll writes under the setup key.
        /// </summary>
        public const string ADD = "ADD";
        public const string REMOVE = "REMOVE";
        public const string CMD = "CMD";
        public const string DEBUG = "DEBUG";

        public static string Get(string paramName)
        {
            string result = "";
            try
            {
                // Opened writable because the value is deleted right after it is read.
                using (Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Constants.ProductSetupRegKey, true))
                {
                    if (reg != null)
                    {
                        // If the key exists but the value does not, GetValue yields null and
                        // ToString throws. The catch below then logs a warning and the result
                        // stays empty.
                        result = reg.GetValue(paramName).ToString();
                        // Deleting after the read makes the value one-shot, so a second Get for
                        // the same name returns an empty string.
                        reg.DeleteValue(paramName);
                    }
                    else
                        Log.Info("Registry key " + Constants.ProductSetupRegKey + " was not found.");
                }
            }
            catch
            {
                Log.Warn("Can't open registry key " + Constants.ProductSetupRegKey + ".");
            }

            // Empty string when the key is missing or any step failed.
            return result;
        }

        public static void Save(string paramName, string paramValue)
        {
            try
            {
                // CreateSubKey opens the key or creates it if absent, so Save also works the first
                // time.
                using (Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(Constants.ProductSetupRegKey))
                {
                    Log.Info("Add registry value " + paramName + "=" + paramValue + " to " + Constants.ProductSetupRegKey);
                    reg.SetValue(paramName, paramValue);
                }
            }
            catch
            {
                Log.Warn("Can't open registry key " + Constants.ProductSetupRegKey + ".");
            }
        }

        public static void SaveAll()
        {
            Save(ADD, Program.CurrentAddComponents);
            Save(REMOVE, Program.CurrentRemoveComponents);
            Save(CMD, Program.CurrentInstallCommandLine);

            // The debug flag is stored as the string "1" or "0".
            Save(DEBUG, Program.IsDebug ? "1" : "0");
        }

        public static void CreateRunOnce()
        {
            try
            {
                // Registry32 selects the 32-bit view of HKLM, which on 64-bit Windows maps to the
                // WOW6432Node branch. SetRunOnce opens the same view and path, so both address the
                // same RunOnce key.
                using (Microsoft.Win32.RegistryKey reg = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32)
                    .OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion", true))
                {
                    // Only makes sure the RunOnce subkey exists; no value is written here.
                    using (Microsoft.Win32.RegistryKey sub = reg.CreateSubKey("RunOnce"))
                    {
                        Log.Info("Created runonce key.");
                    }
                }                
            }
            catch
            {
                Log.Error("Can't open registry key " + Constants.RunOnceRegKey);
            }
        }

        public static void SetRunOnce(string ExeName, string CommandLine)
        { 
            try
            {
                Log.Info("Set program to run after reboot. Command line: " + CommandLine);

                using (Microsoft.Win32.RegistryKey reg = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32)
                    .OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion", true))
                {
                    using (Microsoft.Win32.RegistryKey sub = reg.CreateSubKey("RunOnce"))
                    {
                        // The value name is ExeName and its data is the command to run once. An
                        // existing value with the same name is overwritten.
                        sub.SetValue(ExeName, CommandLine, Microsoft.Win32.RegistryValueKind.String);
                        Log.Info("RunOnce value was set.");
                    }
                }
            }
            catch
            {
                Log.Error("Can't open registry key " + Constants.RunOnceRegKey);
            }
        }

        public static void RemoveParamsFromRegistry()
        {
            try
            {
                using (Microsoft.Win32.RegistryKey reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Constants.ProductSetupPropertyRegKey, true))
                {
                    // Each space-separated token of the form NAME=value names a property whose
                    // registry value is removed. For "INSTALLDIR=C:\App QUIET=1", the names
                    // INSTALLDIR and QUIET are deleted.
                    foreach (string key in Setup.Program.CurrentInstallCommandLine.Split(' '))
                    {
                        // Tokens that are empty (from repeated spaces) or contain no '=' give an
                        // empty name and are skipped.
                        string keyName = string.IsNullOrEmpty(key) || key.IndexOf('=') < 0 ? "" : key.Substring(0, key.IndexOf('='));

                        if (!string.IsNullOrEmpty(keyName))
                        {
                            // A per-name try lets one missing value fail without stopping the
                            // deletion of the rest.
                            try
                            {
                                reg.DeleteValue(keyName);
                            }
                            catch
                            {
                                Log.Warn("Can't remove registry key " + Constants.ProductSetupPropertyRegKey + "\\" + keyName + ".");
                            }
                        }
                    }
                }
            }
            catch
            {
                Log.Warn("Can't remove registry key " + Constants.ProductSetupPropertyRegKey + ".");
            }
        }

        public static void SetWinInstallerPolicy(string PolicyName, Int32 Value)
        {
            try
            {
                Log.Info(String.Format("Set Windows Installer Policy: {0}. Value: {1}", PolicyName, Value));
                // Writes a DWORD under the Installer policy subkey in the 32-bit view, creating
                // that subkey if needed.
                using (Microsoft.Win32.RegistryKey reg = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32)
                    .OpenSubKey(@"SOFTWARE\Policies\Microsoft\Windows", true))
                {
                    using (Microsoft.Win32.RegistryKey sub = reg.CreateSubKey("Installer"))
                        sub.SetValue(PolicyName, Value, Microsoft.Win32.RegistryValueKind.DWord);
                }
            }
            catch
            {
                Log.Error("Can't open registry key SOFTWARE\\Policies\\Microsoft\\Windows");
            }
        }

        /// <summary>
        /// Remove runnonce value "Redist.exe" from registry after successfull install
        /// </summary>
        internal static void ClearRunOnce(string filename)
        {
            try
            {
                Log.Info("Install succeeded. Clear RunOnce key.");
                using (Microsoft.Win32.RegistryKey reg = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32)
                    .OpenSubKey(Constants.RunOnceRegKey, true))
                {
                    // DeleteValue throws if no value with that name exists; that lands in the
                    // catch and is logged as an error.
                    reg.DeleteValue(filename);
                }
            }
            catch
            {
                Log.Error("Can't open registry key " + Constants.RunOnceRegKey);
            }
        }
    }
}
