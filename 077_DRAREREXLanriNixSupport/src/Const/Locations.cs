using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Xml;

namespace DRAREREX.LanriNix.Support.Const
{
    /// <summary>
    /// Paths to application files and directories
    /// </summary>
    internal static class Locations
    {
        /// <summary>
        /// Name of the temporary folder with support information
        /// </summary>
        private const string TEMP_FOLDER_NAME = "SupportTemp";
        /// <summary>
        /// Files for service and tools
        /// </summary>
        private const string TAO_NT_SERVICE = "TAO_NT_Service.exe";
        /// <summary>
        /// File for service and tools
        /// </summary>
        private const string ACE_DLL = "ACE.dll";
        /// <summary>
        /// Server - Application configuration path
        /// </summary>
        private static string _serverConfigPath;
        /// <summary>
        /// Server - supervisor configuration path
        /// </summary>
        private static string _supervisorConfigPath;
        /// <summary>
        /// Directory, where main products are located
        /// </summary>
        private static string _installPathOfProduct;
        /// <summary>
        /// Directory, where log files of Server are located
        /// </summary>
        private static string _serverLogsPath;

        /// <summary>
        /// Temporary folder for the support
        /// </summary>
        public static string TempFolder
        {
            get
            {
                // The folder lives under the current user's local application data, so each
                // Windows user collects into a separate temporary tree.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), TEMP_FOLDER_NAME);
            }
        }
        /// <summary>
        /// Folder to save the results (where the zip files will be)
        /// </summary>
        public static string ResultFolder
        {
            get
            {
                // Personal resolves to the user's Documents folder, so finished archives land
                // outside the temporary tree and remain after it is removed.
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }
        /// <summary>
        /// Report folder
        /// </summary>
        public static string ReportFolder
        {
            get
            {
                return Path.Combine(TempFolder, "Report");
            }
        }
        /// <summary>
        /// Utility folder
        /// </summary>
        public static string UtilityFolder
        {
            get
            {
                return Path.Combine(TempFolder, "Utility");
            }
        }
        /// <summary>
        /// Configuration files folder
        /// </summary>
        public static string ConfigFolder
        {
            get
            {
                // The trailing backslash makes the result read as a directory path, so callers
                // joining a file name or copying a tree treat it as a folder.
                return Path.Combine(ReportFolder, @"Config.local\");
            }
        }
        /// <summary>
        /// Our local Supervisor, but not Service Supervisor
        /// </summary>
        public static string SupervisorConfigFolder
        {
            get
            {
                return Path.Combine(ReportFolder, @"RaFT\");
            }
        }
        /// <summary>
        /// Our local Supervisor, but not Service Supervisor
        /// </summary>
        public static string SupervisorLogsFolder
        {
            get
            {
                // Supervisor logs are nested inside the copied supervisor configuration folder, so
                // they end up under Report\RaFT\Log in the report.
                return Path.Combine(SupervisorConfigFolder, @"Log\");
            }
        }
        /// <summary>
        /// Dictionary files folder
        /// </summary>
        public static string DictionaryLocalFolder
        {
            get
            {
                return Path.Combine(ReportFolder, @"Dictionary.local\");
            }
        }
        /// <summary>
        /// Dictionary.shared files folder
        /// </summary>
        public static string DictionarySharedFolder
        {
            get
            {
                return Path.Combine(ReportFolder, @"Dictionary.shared\");
            }
        }
        /// <summary>
        /// Log files folder
        /// </summary>
        public static string SupportLogsFolder
        {
            get
            {
                return Path.Combine(ReportFolder, @"Logs\");
            }
        }
        /// <summary>
        /// Log files "Archive" folder
        /// </summary>
        public static string SupportLogsArchiveFolder
        {
            get
            {
                // No trailing separator here, unlike the sibling folders; callers that join a file
                // name with plain string concatenation would get no backslash.
                return Path.Combine(SupportLogsFolder, "Archive");
            }
        }
        /// <summary>
        /// Shared database folder
        /// </summary>
        public static string SupportSharedDatabaseFolder
        {
            get
            {
                return Path.Combine(ReportFolder, @"Config.shared\");
            }
        }
        /// <summary>
        /// Tickets info folder
        /// </summary>
        public static string SupportTicketsFolder
        {
            get
            {
                return Path.Combine(ReportFolder, @"Tickets\");
            }
        }
        /// <summary>
        /// Dumps folder
        /// </summary>
        public static string SupportDumpsFolder
        {
            get
            {
                return Path.Combine(ReportFolder, @"Dumps\");
            }
        }
        /// <summary>
        /// File version checking
        /// </summary>
        public static string SupportFileVersionsCheckingFolder
        {
            get
            {
                return Path.Combine(ReportFolder, @"FileVersionsChecking\");
            }
        }

        /// <summary>
        /// Obvetix Client application data folder
        /// </summary>
        public static string ObvetixLocalApplicationData => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DRAREREX");

		/// <summary>
		/// Client statistics logs
		/// </summary>
		public static string ClientStatisticsFolder => Path.Combine(ClientLogsFolder, @"statistics");

		/// <summary>
		/// Client application log files folder
		/// </summary>
		public static string ClientLogsFolder => Path.Combine(new string[]
        {
            Path.Combine(ObvetixLocalApplicationData, "IntellectX"),
            "Logs"
		});
        /// <summary>
        /// PIX project common files directory
        /// </summary>
		public static string CommonFilesDir
        {
			get
			{
                // Joining with a separator here lets callers append a file name directly, for
                // example "C:\Common" becomes "C:\Common\".
                string path = RegistryHelper.GetPathOfCommonFiles();
                // Both slash forms are accepted as already terminated, so a registry value ending
                // in "/" is left unchanged rather than getting a second separator.
                if(!path.EndsWith("\\") && !path.EndsWith("/"))
                    path += "\\";
                return path;
			}
		}

        /// <summary>
        /// LogRotate folder path
        /// </summary>
        public static string LogRotateArchivePath
        {
            get
            {
                // The configurator's config.xml is read again on every access, so a change to the
                // configured location is picked up without restarting.
                string path = getLogRotatePathFromConfig(Path.Combine(ConfiguratorBinInInstallPath, "config.xml"));
                // A configured path that does not exist on this machine is treated as missing, so
                // the fallback is used instead of a dead path.
                if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                {
                    // The fallback sits under CommonApplicationData, which is shared by all users,
                    // rather than under the per-user client logs folder.
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DRAREREX", "IntellectX", "Logs", "Archive");
                    Log.Info("The LogRotate\u200BPath in config file was not found or does not exist. Default path will be used - '{0}'", path);
                }
                return path;
            }
        }

        /// <summary>
        /// Directory with system libraries for Windows and OS 32-64 bit
        /// </summary>
        private static string SystemDirectoryOnWin64 => Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), "SysWOW64");

        /// <summary>
        /// Windows temporary log folder
        /// </summary>
        public static string SystemTempFolder
        {
            get
            {
                // This reads the machine-wide TEMP variable, not the current user's one, and it
                // may return null if the variable is not set for the machine.
                return Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine);
            }
        }
        /// <summary>
        /// Directory, where tools file are located
        /// </summary>
        public static string TaoPath
        {
            get
            {
                // System32 is checked first; on 64-bit Windows a 32-bit process is redirected
                // there to SysWOW64, so either hit may refer to the same files.
                if (File.Exists(Path.Combine(Environment.SystemDirectory, TAO_NT_SERVICE)))
                    return Environment.SystemDirectory;
                if (File.Exists(Path.Combine(SystemDirectoryOnWin64, TAO_NT_SERVICE)))
                    return SystemDirectoryOnWin64;
                // If the file is in neither folder, System32 is still returned, so callers must
                // check that the file exists before using it.
                return Environment.SystemDirectory; // default value
            }
        }
        /// <summary>
        /// Path to the directory, where ace.dll is located
        /// </summary>
        public static string AcePath
        {
            get
            {
                if (File.Exists(Path.Combine(Environment.SystemDirectory, ACE_DLL)))
                    return Environment.SystemDirectory;
                if (File.Exists(Path.Combine(SystemDirectoryOnWin64, ACE_DLL)))
                    return SystemDirectoryOnWin64;
                // As with TaoPath, the System32 fallback does not guarantee that ACE.dll is
                // present.
                return Environment.SystemDirectory; // default value
            }
        }

        /// <summary>
        /// Directory, where main products are located
        /// </summary>
        public static string InstallPath 
        { 
            // The registry is read once and cached; a null result is not cached, so the lookup is
            // retried on the next access.
            get => _installPathOfProduct ?? (_installPathOfProduct = RegistryHelper.GetInstallPathOfProduct());
        }
        /// <summary>
        /// Server - Application configuration path
        /// </summary>
        public static string ServerConfigPath
        {
            get => _serverConfigPath ?? (_serverConfigPath = RegistryHelper.GetServerConfigPath());
        }
        /// <summary>
        /// Server - supervisor configuration path
        /// </summary>
        public static string SupervisorConfigPath
        { 
            // Derived from ServerConfigPath and cached on first use, so a later change to the
            // server path is not reflected here.
            get => _supervisorConfigPath ?? (_supervisorConfigPath = (ServerConfigPath + "\\RaFT")); 
        }
        /// <summary>
        /// Directory, where log files of Server are located
        /// </summary>
        public static string ServerLogsPath
        { 
            get => _serverLogsPath ?? (_serverLogsPath = RegistryHelper.GetNgpLogsPath());
        }
        /// <summary>
        /// Directory, where log files of Supervisor are located *WITHOUT RELEVANT LOGS*
        /// </summary>
        public static string SupervisorLogsPath
        {
            get
            {
                // This is the local application data of the LocalSystem profile, where a service
                // running as SYSTEM keeps its per-user files.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "config\\systemprofile\\AppData\\Local", "DRAREREX", "IntellectX", "Logs");
            }
        }
        /// <summary>
        /// Main folder for binary (for example, to check uninstallation)
        /// </summary>
        public static string ConfiguratorBinInInstallPath
        {
            get
            {
                return ClientApplicationPaths.GetConfiguratorBinDir(Locations.InstallPath);
            }
        }
        /// <summary>
        /// Main folder for binary (for example, to check uninstallation)
        /// </summary>
        public static string VmsBinInInstallPath
        {
            get
            {
                return ClientApplicationPaths.GetVmsBinDir(Locations.InstallPath);
            }
        }
        /// <summary>
        /// Directories with product binaries
        /// </summary>
        public static IEnumerable<string> ProductBinaryPaths
        {
            get
            {
                // The install path is always yielded, even when null or missing, while the VMS bin
                // folder is yielded only if it exists.
                yield return InstallPath;
                string vmsPath = VmsBinInInstallPath;
                if (!string.IsNullOrEmpty(vmsPath) && Directory.Exists(vmsPath))
                    yield return vmsPath;
            }
        }
        /// <summary>
        /// Путь к папке с журналами установки
        /// </summary>
        public static string InstallationLogFolderPath
        {
            get
            {
                // Path.GetTempPath reflects the current user's TMP or TEMP, so installer logs
                // written under another account may not be here.
                return Path.GetTempPath();
            }
        }
        /// <summary>
        /// Agent with driver pack installation path
        /// </summary>
        public static string IPDriverPackPath
        {
            get
            {
                string ipDriversPackPath = RegistryHelper.GetInstallPathOfDriverPack();
                if (!string.IsNullOrEmpty(ipDriversPackPath))
                {
                    try
                    {
                        DirectoryInfo packageDirectory = new DirectoryInfo(ipDriversPackPath);
                        // The parent of the registered driver pack folder is returned; a root
                        // folder has no parent, and the resulting error is absorbed by the catch.
                        return packageDirectory.Parent.FullName;
                    }
                    catch { }
                }
                // An empty string, not null, signals that the driver pack is not installed or its
                // path could not be resolved.
                return string.Empty;
            }
        }
        /// <summary>
        /// Получить путь для хранения архивных логов из Конфигурационного Файла
        /// </summary>
        /// <param name="configPath">Путь к файлу конфигурации</param>
        /// <returns></returns>
        private static string getLogRotatePathFromConfig(string configPath)
        {
            // A missing file yields an empty string so the caller falls back to its default path.
            if (!File.Exists(configPath))
            {
                return string.Empty;
            }
            XmlDocument doc = new XmlDocument();
            // Malformed XML throws here and the exception is not handled, so it propagates out of
            // LogRotateArchivePath.
            doc.Load(configPath);
            // The first location element whose text is an existing directory wins; later entries
            // are ignored.
            foreach (XmlNode node in doc.GetElementsByTagName("location"))
            {
                if (Directory.Exists(node.InnerText))
                {
                    return node.InnerText;
                }
            }
            return string.Empty;
        }
    }
}
