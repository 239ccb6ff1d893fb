/*
 * Represents the 64-bit Notepad++ prerequisite. It compares the DisplayVersion from the Notepad++
 * uninstall key with the bundled version constant, and falls back to the shared check when no
 * version is recorded. When the installed copy is the same or newer, and after a successful silent
 * install, it makes Notepad++ the handler for .log files.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Setup.Helpers;

namespace Setup.Prerequisites
{
    public class NotepadX64 : IPrerequisite
    {
        /// <summary>
        /// Kept in step with the installer file named in DistrPath; IsInstalled compares against
        /// this constant, not against the file.
        /// </summary>
        private const string Version = "8.4.5";
        private const string NotepadInstallRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\Notepad++";
        private const string AssociateFileUserChoiceRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.log\UserChoice";
        private const string AssociateFileProgidsRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\FileExts\.log\OpenWithProgids";
        
        public string Id => "Notepad_x64";
        public string StartExecutablePath { get { return DistrPath; } }
        public string DistrPath => Path.Combine(Constants.RedistExePath, @"Redist\Notepadpp\x64\npp.8.4.5.Installer.x64.exe");
        public SetupOSInfo.Platform Platform => SetupOSInfo.Platform.amd64;
        public string InstallCommandLine => @"/S";
        public string RepairCommandLine => InstallCommandLine;
        public string UninstallCommandLine => "";

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            string nppVersion = 
                RegistryHelper.GetRegStringValue(NotepadInstallRegKey, "DisplayVersion", Platform);
            if (String.IsNullOrEmpty(nppVersion))
                return IsInstalledFunctions.IsInstalledFunc(pathToExe);

            var vInstalled = new System.Version(nppVersion);
            var vDistrib = new System.Version(Version);
                    
            if (vInstalled > vDistrib)
            {
                AssociateFileWithNpp();
                return Constants.InstallStatus.Newerversion;
            }
                    
            if (vInstalled == vDistrib)
            {
                AssociateFileWithNpp();
                return Constants.InstallStatus.Installed;
            }
            
            // An older copy gets no file association; the status is left for the caller to act on.
            return Constants.InstallStatus.Oldversion;
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            var result = InstallFunctions.InstallSingleProcess(path, cmdLine);
            // The .log association is applied only after the installer reports success.
            if (result == Constants.InstallResult.Succsess)
                AssociateFileWithNpp();
            
            return result;
        }

        private void AssociateFileWithNpp()
        {
            // Defines the Notepad++_file type, opening the file passed as %1 with notepad++.exe
            // under %programfiles%, which cmd expands.
            RunCmdLine(@"/C ftype Notepad++_file=""%programfiles%\Notepad++\notepad++.exe"" ""%1""");
            // Points the default value of HKCR\.log at that type and writes a Notepad++_backup
            // value holding the fixed name txtfile.
            RegistryHelper.SetRegValue(".log", "",
                                       "Notepad++_file",
                                       Platform,
                                       RegistryHive.ClassesRoot,
                                       RegistryValueKind.String);
            RegistryHelper.SetRegValue(".log", "Notepad++_backup",
                                       "txtfile",
                                       Platform,
                                       RegistryHive.ClassesRoot,
                                       RegistryValueKind.String);
            // Removes the per-user UserChoice and OpenWithProgids keys for .log so the HKCR
            // default set above takes effect for the current user.
            RegistryHelper.DeleteRegSubkey(
                AssociateFileUserChoiceRegKey, Platform, RegistryHive.CurrentUser);
            RegistryHelper.DeleteRegSubkey(
                AssociateFileProgidsRegKey, Platform, RegistryHive.CurrentUser);
        }

        /// <summary>
        /// Runs cmd.exe in a hidden window and blocks until it exits; the exit code is not
        /// examined.
        /// </summary>
        private void RunCmdLine(string cmdLine)
        {
            var installProcess = new Process();
            var processStartInfo = new ProcessStartInfo
                                   {
                                       WindowStyle = ProcessWindowStyle.Hidden,
                                       FileName = "cmd.exe",
                                       Arguments = cmdLine
                                   };

            installProcess.StartInfo = processStartInfo;
            installProcess.Start();
            installProcess.WaitForExit();
        }

        public Constants.InstallResult Uninstall()
        {
            return Constants.InstallResult.Succsess;
        }
    }
}
