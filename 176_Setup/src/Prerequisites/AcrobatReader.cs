/*
 * Decides whether Acrobat Reader is present by reading the reader's folder from the 32-bit HKLM
 * App Paths key and comparing the major file version of AcroRd32.exe there with 15. When the
 * registry gives no answer, IsInstalledFunctions.IsInstalledFunc decides. Installing runs the
 * bundled Setup.exe with silent switches, and uninstalling does nothing.
 */
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Setup.Prerequisites
{
	/// <summary>
	/// Информация о установленном приложении Acrobat Reader
	/// </summary>
	public class AcrobatReader : IPrerequisite
	{
        private const string AcrobatInstallRegKey ="SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\ACRORD32.EXE";
        private const int AcrobatCurrentVersion = 15;

        public string Id
        {
            get { return "Acrobat"; }

        }

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            //Проверяем по реестру
            try
            {
                // The 32-bit view is opened explicitly. A missing key makes OpenSubKey return
                // null, so the next line throws and the catch block takes over; a missing "Path"
                // value does the same.
                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(AcrobatInstallRegKey, false))
                {
                    string acrobatPath = key.GetValue("Path").ToString();
                    if (!string.IsNullOrEmpty(acrobatPath) && Directory.Exists(acrobatPath))
                    {
                        // The file name is appended without a separator, so the registry value
                        // must end with one.
                        var ver = FileVersionInfo.GetVersionInfo(acrobatPath + "AcroRd32.exe").FileVersion.Split('.');
                        if (ver.Length > 0)
                        {
                            int versNum = int.Parse(ver[0]);
                            // Only the major number counts. For example, "11.0.23" gives 11 and
                            // Oldversion, 15 gives Installed, and 17 gives Newerversion. Majors
                            // below 6 fall through to the file-based check.
                            if (versNum >= 6 && versNum < AcrobatCurrentVersion)
                            {
                                return Constants.InstallStatus.Oldversion;
                            }
                            else if (versNum == AcrobatCurrentVersion)
                            {
                                return Constants.InstallStatus.Installed;
                            }
                            else if (versNum > AcrobatCurrentVersion)
                            {
                                return Constants.InstallStatus.Newerversion;
                            }
                        }
                    }
                }
            }
            catch
            {
                DRAREREX.Framework.BaseUtils.Logging.Log.Warn("Can't open registry key SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\ACRORD32.EXE.");
            }
            return IsInstalledFunctions.IsInstalledFunc(pathToExe);
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            return InstallFunctions.InstallPathProcess(path, cmdLine);
        }

        public Constants.InstallResult Uninstall()
        {
            // Nothing is removed; success is reported.
            return Constants.InstallResult.Succsess;
        }

        public string DistrPath
        {
        	get { return Path.Combine(Constants.RedistExePath, "Redist", "Acrobat Reader", "Setup.exe"); }
        }

        public string InstallCommandLine
        {
        	// RepairCommandLine reuses these switches.
        	get { return "/sAll /rs /l";}
        }

        public string StartExecutablePath
        {
        	get { return DistrPath; }
        }

        public string RepairCommandLine
        {
        	get { return InstallCommandLine; }
        }

        public string UninstallCommandLine
        {
        	get { return ""; }
        }

        public SetupOSInfo.Platform Platform
        {
            get { return SetupOSInfo.Platform.all; }
        }
	}
}
