/*
 * Drives the unattended setup modes on top of the shared Program state. SilentInstall builds the
 * working table, marks the requested components for install or removal, runs them, then restarts
 * or launches the product according to the command-line flags. SilentRepair marks the base product
 * and driver packs for repair. UninstallProduct reads the product's uninstall command from the
 * registry and runs msiexec with it plus removal options.
 */
using System;
using DRAREREX.Framework.BaseUtils.Logging;
using Microsoft.Win32;
using Setup.Prerequisites;

namespace Setup
{
    class InsrensaZactions
    {
        public static void SilentInstall()
        {
            Program.InitWorkingTable();

            Program.MainWorkingTable.SetIsToInstall(Program.CurrentAddComponents, true);
            Program.MainWorkingTable.SetIsToInstall(Program.CurrentRemoveComponents, false);

            Program.MainWorkingTable.InstallComponents(null);

            // With a reboot pending and a prompt requested, the dialog is shown and the method
            // returns, so the product is not launched; without a prompt the system reboots unless
            // restarts are suppressed.
            if (Program.CmdParams.PromptRestart && Program.BNeedReboot)
            {
                SetupHelpClass.ShowRestartDialog(string.Empty);
                return;
            }
            else if (Program.BNeedReboot && !Program.CmdParams.NoRestart)
            {
                SetupHelpClass.RebootSystem();
            }

            if (Program.CmdParams.LaunchProduct)
            {
                BaseProduct baseProduct = new BaseProduct();
                baseProduct.Launch();
            }
        }

        public static void SilentRepair()
        {
            Program.InitWorkingTable();

            Program.MainWorkingTable.SetIsToInstallById(Program.MsiBaseProduct.Id, true, true);
            Program.MainWorkingTable.SetIsToInstallById(Program.IpDriverPackX86.Id, true, true);
            // The 64-bit driver pack is repaired only on amd64, while the x86 pack is repaired on
            // every platform.
            if (Program.CurrentPlatform == SetupOSInfo.Platform.amd64)
                Program.MainWorkingTable.SetIsToInstallById(Program.IpDriverPackX64.Id, true, true);

            Program.MainWorkingTable.RepairComponents(null);
        }

        internal static void UninstallProduct(bool isSilentInstall)
        {
            // Example with IsToRemoveAll false and a silent call: the install command line
            // followed by REMOVEALL="no" REMOVE="ALL" /norestart /quiet.
            string cmdLineUninstall = Program.CurrentInstallCommandLine + " REMOVEALL=\"" +
                                      (Program.IsToRemoveAll ? "yes" : "no") + "\" REMOVE=\"ALL\" /norestart " +
                                      (isSilentInstall ? "/quiet" : "/passive");
            try
            {
                string uninstallString = Registry.LocalMachine.OpenSubKey(Constants.IsObvetixOneAndNextInstalled 
                    ? Constants.ProductUninstallNextRegKey : Constants.ProductUninstallRegKey).GetValue("UninstallString").ToString();
                if (!string.IsNullOrEmpty(uninstallString))
                {
                    // The program name is removed from the start, in any letter case, so only
                    // the remaining arguments are passed on.
                    string uninstallArgs = uninstallString.StartsWith("msiexec.exe", StringComparison.OrdinalIgnoreCase)
                        ? uninstallString.Substring("msiexec.exe".Length).TrimStart()
                        : uninstallString;
                    InstallFunctions.InstallSingleProcess("msiexec.exe", uninstallArgs + " " + cmdLineUninstall);
                }
            }
            catch (Exception ex)
            {
                // A missing registry key or value, which surfaces as an exception here, is only
                // logged as a warning and nothing is rethrown.
                Log.Warn(ex.Message);
            }
        }    
    }
}
