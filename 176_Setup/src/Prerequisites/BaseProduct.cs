/*
 * Handles the main MSI product: it builds msiexec command lines and reads what an earlier install
 * wrote to the registry (install type, language, version, folder). IsInstalled compares the
 * registry DisplayVersion with the version in the package's summary Subject. It also stores which
 * version component is lower in _upgradeType, which IsRevisionUpgrade reads later. The
 * command-line properties read Program and Postgres values on every access, so they reflect the
 * state at the moment of the call.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Setup.Properties;
using Microsoft.Win32;
using Microsoft.Deployment.WindowsInstaller;
using DRAREREX.Framework.BaseUtils.Logging;
using PostgresCustomActions;

using DRAREREX.Framework.BaseUtils.WindowsRegistry;

namespace Setup.Prerequisites
{
	/// <summary>
	/// Файл msi продукта DRAREREX
	/// </summary>
	public class BaseProduct : IPrerequisite
	{
	    /// <summary>
	    /// Set only when IsInstalled finds an older version; otherwise it keeps its previous value.
	    /// </summary>
	    private Constants.UpgradeVersionType _upgradeType;
	    public string MsiexecCommandParams
		{
		    get
		    {
                // The transform path is <StartupPath>\<ResourceFolderName>\<lang>\<lang>.mst, e.g.
                // "...\ru\ru.mst" for "ru"; English installs pass no transform.
                string langFolder = Path.Combine(Path.Combine(Application.StartupPath, Constants.ResourceFolderName), Program.CurrentLanguage);
                langFolder = Path.Combine(langFolder, Program.CurrentLanguage + ".mst");

                string transforms = Program.CurrentLanguage == "en" ? string.Empty : " TRANSFORMS=\"" + langFolder + "\"";
                string isRaftServer = "0";
                string pgAdminBdPassword = Postgres.PgAdminBdPassword;

                var installType = Program.CurrentInstallType;

                // A RAFT server installs as ServerClient with RAFT_FEATURE=1 and passes an empty
                // admin database password.
                if (installType == Constants.InstallType.RaftServer)
                {
                    installType = Constants.InstallType.ServerClient;
                    isRaftServer = "1";
                    pgAdminBdPassword = string.Empty;
                }

		        // A null Postgres path leaves just "bin".
		        string postgresBinFolder = Path.Combine(PostgresInstallParams.GetDefaultPathToPostgres() ?? string.Empty, "bin");

		        // The result starts and ends with a space, so callers prepend "/i" and append
		        // "/quiet" without separators.
		        return " \"" + Path.Combine(Application.StartupPath, DistrPath) + "\"" + transforms 
                    + " " + Program.LogOptions + " \"" + Constants.InstallLogFilePath + "\" /norestart"
                    + " CMD_INSTALLTYPE=\"" + installType + "\""
                    + " RAFT_FEATURE=\"" + isRaftServer + "\""
                    + " OBVETIX_PG_BIN_PATH=\"" + postgresBinFolder + "\""
                    + " PG_BDPORT=\"" + Postgres.PgBdport + "\""
                    + " PG_ADMIN_BDUSER=\"" + EscapeMsiValue(Postgres.PgAdminBdUser) + "\""
                    + " PG_ADMIN_BDPASSWORD=\"" + EscapeMsiValue(pgAdminBdPassword) + "\""
                    + " LOGOPTIONS=\"" + Program.LogOptions + "\"" 
                    + " " + Program.CurrentInstallCommandLine + " ";
            }
        }

        private static string EscapeMsiValue(string value)
        {
            // Inside quoted MSI property values a quote is escaped by doubling it: a"b becomes
            // a""b.
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Проверка установленной версии
        /// </summary>
        /// <returns>Состояние установки продукта</returns>
        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            try
            {
                //Берем версию из реестра
                string installedVersion = GetInstalledVersion();
                if (!string.IsNullOrEmpty(installedVersion))
                {
                    Version currVer = new Version(installedVersion);
                    // In this mode only an installed 4.5.x counts; anything else is
                    // PrerequisitesInvalid, and the package is not read.
                    if (Constants.IsObvetixOneAndNextInstalled)
                        return currVer.Major == 4 && currVer.Minor == 5 ? Constants.InstallStatus.Installed : Constants.InstallStatus.PrerequisitesInvalid; 
                    
                    // This default is used when the package cannot be read.
                    string needVersionstr = "4.0.0";
                    try
                    {
                        //Берем требуемую версию из файла 
                        Database msi = new Database(pathToExe);
                        string subject = msi.SummaryInfo.Subject;
                        // Takes the text after "v." in the Subject, e.g. "Product v.4.2.1" gives
                        // "4.2.1".
                        subject = subject.Substring(subject.IndexOf("v.") + 2);
                        if (!string.IsNullOrEmpty(subject))
                            needVersionstr = subject;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Unable to get need base product version.");
                    }
                    
                    Version needVersion = new Version(needVersionstr);
                    int compare = currVer.CompareTo(needVersion);
                    if (compare < 0)
                    {
                        // Records the first component that is lower: installed 4.2.3 against 4.2.5
                        // gives Build, and 3.9 against 4.0 gives Major.
                        if (currVer.Major < needVersion.Major)
                            _upgradeType = Constants.UpgradeVersionType.Major;
                        else if (currVer.Minor < needVersion.Minor)
                            _upgradeType = Constants.UpgradeVersionType.Minor;
                        else if (currVer.Build < needVersion.Build)
                            _upgradeType = Constants.UpgradeVersionType.Build;
                        else if (currVer.Revision < needVersion.Revision)
                            _upgradeType = Constants.UpgradeVersionType.Revision;  
                        return Constants.InstallStatus.Oldversion;
                    }
                    else if (compare > 0) 
                    {
                        return Constants.InstallStatus.Newerversion;
                    }
                    if (compare == 0) 
                    {
                        return Constants.InstallStatus.Installed;
                    }
                }
            }
            catch (Exception ex)
            {
                // An unparsable version string from the registry or the package ends up here, and
                // the file-based check decides.
                Log.Warn("Unable to determine is base product installed. Exception: " + ex.Message);
            }

	        return IsInstalledFunctions.IsInstalledFunc(pathToExe);
		}

        public bool IsRevisionUpgrade()
        {
            // Meaningful only after IsInstalled has returned Oldversion.
            return _upgradeType == Constants.UpgradeVersionType.Revision;
        }

	    /// <summary>
		/// Узнает какая конфигурация установки была использована при установке продукта
		/// </summary>
		public static Constants.InstallType GetInstallType()
		{
			Constants.InstallType installType = Constants.InstallType.No;
			try
			{
				using (RegistryKey key2 = Registry.LocalMachine.OpenSubKey(Constants.ProductSetupPropertyRegKey))
				{
					if (key2 == null)
					{
                        Log.Info("Registry key " + Constants.ProductSetupPropertyRegKey + " is not exist.");
					}
					else
					{
					    string installTypeStr = key2.GetValue("InstallType").ToString();
                        // The value must be an InstallType name. A missing key leaves No; a
                        // missing or unknown value throws, is logged, and also leaves No.
                        installType = (Constants.InstallType)Enum.Parse(typeof (Constants.InstallType), installTypeStr);
					}
				}
			}
			catch
			{
				Log.Warn("Can't open registry key " + Constants.ProductRegKey + ".");
			}

		    Log.Info("Get product install type from " + Constants.ProductSetupPropertyRegKey + ". Return value: " + installType);
		    return installType;
		}

        public static string GetInstalledLanguage()
        {
            string language = null;
            try
            {
                using (RegistryKey key2 = Registry.LocalMachine.OpenSubKey(Constants.ProductSetupPropertyRegKey))
                {
                    if (key2 == null)
                    {
                        Log.Info("Registry key " + Constants.ProductSetupPropertyRegKey + " is not exist.");
                    }
                    else
                    {
                        // Stays null when the key or the value is missing.
                        language = key2.GetValue("Language").ToString();
                    }
                }
            }
            catch
            {
                Log.Warn("Can't open registry key " + Constants.ProductRegKey + ".");
            }

            Log.Info("Get product install language from " + Constants.ProductSetupPropertyRegKey + ". Return value: " + language);
            return language;
        }

		public static string GetInstalledVersion()
		{
		    // Stays empty when the key or value is missing. In the IsObvetixOneAndNextInstalled
		    // mode, the "next" uninstall key is read.
		    string version = "";
			try
			{
			    string reqPath = Constants.IsObvetixOneAndNextInstalled ? Constants.ProductUninstallNextRegKey : Constants.ProductUninstallRegKey;
				using (RegistryKey key2 = Registry.LocalMachine.OpenSubKey(reqPath))
				{
					if (key2 == null)
					{
                        Log.Info("Registry key " + Constants.ProductUninstallRegKey + " was not found.");
					}
					else
					{
						version = key2.GetValue("DisplayVersion").ToString();
					}
				}
			}
			catch
			{
				Log.Warn("Can't open registry key " + Constants.ProductUninstallRegKey + ".");
			}

			return version;
		}

        public static string GetInstallationDir()
        {
            string dir = "";
            try
            {
                // Always read from ProductUninstallRegKey; returns "" when the key or the
                // InstallLocation value is missing.
                using (RegistryKey key2 = Registry.LocalMachine.OpenSubKey(Constants.ProductUninstallRegKey))
                {
                    if (key2 == null)
                    {
                        Log.Info("Registry key " + Constants.ProductUninstallRegKey + " was not found.");
                    }
                    else
                    {
                        dir = key2.GetValue("InstallLocation").ToString();
                    }
                }
            }
            catch
            {
                Log.Warn("Can't open registry key " + Constants.ProductUninstallRegKey + ".");
            }

            return dir;
        }

        /// <summary>
        /// Устанавливает базовый продукт (msi)
        /// </summary>
        /// <param name="path">Путь к файлу</param>
        /// <param name="cmdLine">Параметры командной строки</param>       
        /// <returns>Результат установки</returns>        
        public Constants.InstallResult Install(string path, string cmdLine)
		{
            if (Program.IsSilentInstall)
            {
                return InstallFunctions.InstallSingleProcess(path, cmdLine);
            }
            
            // Interactive installs set the Windows Installer policy value TransformsSecure to 0
            // before running msiexec; silent installs skip this.
            RegistryParams.SetWinInstallerPolicy("TransformsSecure", 0);
            return InstallFunctions.InstallSingleProcess(path, cmdLine);
		}

        public string Id
        {
            get { return "BaseProduct"; }
        }

        public string DistrPath
        {
        	get { return Path.Combine(Constants.RedistExePath, "product.msi"); }
        }

        public string InstallCommandLine
        {
        	get {
                if (!Program.IsSilentInstall)
                {
                    return "/i" + Program.MsiBaseProduct.MsiexecCommandParams;
                }
                // Silent installs append /quiet right after the trailing space of the parameters.
                return "/i" + Program.MsiBaseProduct.MsiexecCommandParams + "/quiet";
            }
        }

        public string StartExecutablePath
        {
        	get { return  "msiexec.exe"; }
        }

        public string RepairCommandLine
        {
            // msiexec /f with a, m, u and s reinstalls all files and rewrites machine and user
            // registry entries and shortcuts; repair always runs quietly.
            get { return "/famus" + Program.MsiBaseProduct.MsiexecCommandParams + "/quiet"; }
        }

        public string UninstallCommandLine
        {
            get { return "/passive"; }
        }

        public SetupOSInfo.Platform Platform
        {
            get { return SetupOSInfo.Platform.all; }
        }

		/// <summary>
		/// Удаление мсси
		/// </summary>
		/// <returns>Результат удаления</returns>
		public Constants.InstallResult Uninstall()
		{
			// Nothing is removed; success is reported.
			return Constants.InstallResult.Succsess;
		}

		/// <summary>
		/// Запускает продукт
		/// </summary>
		public void Launch()
		{
			// With an empty installation folder the path becomes the relative "bin\Zoobla.exe".
			string fileName = Path.Combine(Path.Combine(GetInstallationDir(), "bin"), "Zoobla.exe");
			Log.Info("Try to launch the product from " + fileName);
			try
			{
				Process.Start(new ProcessStartInfo(fileName, ""));
			}
			catch (Exception ex)
			{
				// A launch failure is only logged.
				Log.Warn("Can't start client process " + fileName + ". Exception: " + ex.Message);
			}
		}
	}
}
