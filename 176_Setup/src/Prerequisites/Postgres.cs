/*
 * Installs or upgrades a PostgreSQL server through an MSI package, keeping state between the
 * installer's calls. IsInstalled must run first. It looks for the postgresql-10 service and then
 * the postgresql-9.5 service, classifies what it finds, and records the server's folder and port,
 * plus the service name when the server is older. Install then uses that state to dump the old ngp
 * database and move its Data folder aside. It picks and prepares a new folder when none was
 * adopted, and runs msiexec with properties built by MsiexecCommandParams. Several static fields,
 * including the folder name and the port, are shared by every instance and rewritten during these
 * calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows.Forms;
using Setup.Properties;
using Microsoft.Win32;
using DRAREREX.Framework.BaseUtils.Logging;

namespace Setup.Prerequisites
{
    public class Postgres : IPrerequisite
    {
        #region Const

        /// <summary>
        /// A found server's folder must contain this name to count as ours. IsInstalled and
        /// SetNewPostgresInstallFolderName overwrite it, and because it is static every instance
        /// sees the new value.
        /// </summary>
        private static string _ngpPostgreFolder = "PostgreSQL.NGP"; //Required for installing in certain folder. Naming as previous installer for old(3.0) servers.

        #endregion
        /// <summary>
        /// Written by IsInstalled and read by Install to decide whether a new folder is chosen. It
        /// stays Absent until IsInstalled runs.
        /// </summary>
        private Constants.InstallStatus _installStatus = Constants.InstallStatus.Absent;
        /// <summary>
        /// Set only when an older server is found in our folder. A non-empty value makes Install
        /// dump that server's database first.
        /// </summary>
        private string _installedPostgresServiceName = "";
        /// <summary>
        /// Port of the found server, used by the dump. Empty when no server was found.
        /// </summary>
        private string _installedPostgresPort = "";
        private string _postgrePath;
        private bool _noSpace;

        /// <summary>
        /// Passed to the MSI as PG_BDPORT. IsInstalled replaces it with the existing server's port
        /// when that server is kept.
        /// </summary>
        public static string PgBdport = "20110"; //3.1 server-service port
        public static string PgAdminBdUser = "postgres"; //3.1 Server-service
        public static string PgAdminBdPassword = "PG_ADMIN_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// The version the bundled MSI installs. CheckIfNgpPostgresInstalled compares each found
        /// server's ProductVersion against it.
        /// </summary>
        public static Version InstallingPostgresVersion = new Version("10.8.0");

        /// <summary>
        /// The server folder: the existing server's, as IsInstalled found it, or the one Install picked.
        /// </summary>
        public string PostgrePath { get { return _postgrePath; } }

        public string Id
        {
            get { return "Postgres"; }
        }

        public string StartExecutablePath { get { return "msiexec.exe"; } }

        public string InstallCommandLine
        {
            get { return "/i" + MsiexecCommandParams + "/quiet"; }
        }

        public string MsiexecCommandParams
        {
            get
            {
                string raft = "0";
                if (Program.IsRaftEnabled)
                {
                    raft = "1";
                }
                // Relies on _postgrePath having been set by IsInstalled or Install; otherwise both
                // directory properties are empty. The string begins and ends with a space, so a
                // switch can be glued on each side, as in "/i" + this + "/quiet".
                // Program.LogOptions appears twice: once as an msiexec switch followed by the log
                // file path, and once as the LOGOPTIONS property. The data folder is always the
                // install folder plus \Data.
                return " \"" + Path.Combine(Application.StartupPath, DistrPath) + "\" " + Program.LogOptions +
                       " \"" + _installLogFilePath + "\" /norestart" + //switches
                       " PG_BDPORT=\"" + PgBdport + "\"" +
                       " PG_ADMIN_BDUSER=\"" + PgAdminBdUser + "\"" +
                       " PG_ADMIN_BDPASSWORD=\"" + PgAdminBdPassword + "\"" +
                       " POSTGRES_INSTALLDIR=\"" + _postgrePath + "\"" +
                       " POSTGRES_DATA_DIR=\"" + _postgrePath + "\\Data" + "\"" +
                       " RAFT_FEATURE=\"" + raft + "\"" +
                       " LOGOPTIONS=\"" + Program.LogOptions + "\"" +
                       " " + Program.CurrentInstallCommandLine + " ";
            }
        }

        #region IPrerequisites Members.

        const string InstallingPostgresRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{D2875974-274A-4C34-AF3F-F4E4342E25FA}";
        /// <summary>
        /// A single log file in the TEMP folder is shared by install, repair and uninstall runs,
        /// because all of them build their command line from MsiexecCommandParams.
        /// </summary>
        private static string _installLogFilePath = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "PostgreSQL NGP install.log");
        public string DistrPath
        {
            get { return Path.Combine(Constants.RedistExePath, "Redist", "PostgreSQL", "PostgresInstaller.msi"); }
        }

        public string RepairCommandLine
        {
            // /famus reinstalls the package, forcing all files and rewriting machine and user
            // registry data and shortcuts, with the same properties as an install.
            get { return "/famus" + MsiexecCommandParams + "/quiet"; }
        }

        public string UninstallCommandLine { get { return ""; } }
        public SetupOSInfo.Platform Platform
        {
            get { return SetupOSInfo.Platform.all; }
        }

        public Constants.InstallResult Uninstall()
        {
            // Removes the package with msiexec /x, passing the same properties as an install, so
            // the current folder and port values apply.
            return InstallFunctions.InstallSingleProcess("msiexec.exe", "/x" + MsiexecCommandParams + "/quiet");
        }


        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            PostgresCustomActions.PostgreServicesParams oldPostgresParams;
            // The version 10 service is checked first. The 9.5 service is checked only when no
            // version 10 service is found, and the out parameters then come from that second
            // check.
            _installStatus = CheckIfNgpPostgresInstalled("postgresql-10", out oldPostgresParams);
            if (_installStatus == Constants.InstallStatus.Absent)
                _installStatus = CheckIfNgpPostgresInstalled("postgresql-9.5", out oldPostgresParams);

            // A found server whose folder holds the expected name is adopted: its folder becomes
            // the install path and its last folder name becomes the base name. For example, a
            // server in C:\X\PostgreSQL.NGP.1 sets the base name to PostgreSQL.NGP.1. An empty Dir
            // skips this step.
            if (!String.IsNullOrEmpty(oldPostgresParams.Dir) && oldPostgresParams.Dir.Contains(_ngpPostgreFolder))
            {
                _ngpPostgreFolder = new DirectoryInfo(oldPostgresParams.Dir).Name;
                _postgrePath = oldPostgresParams.Dir;
            }

            if (_installStatus == Constants.InstallStatus.Installed ||
               _installStatus == Constants.InstallStatus.Newerversion)
            {
                // Otherwise the default port stays for the new server.
                PgBdport = string.IsNullOrEmpty(oldPostgresParams.Port) ? PgBdport : oldPostgresParams.Port;
            }
            // Recorded for every status, so DumpPreviousDatabase still knows an older server's
            // port even though PgBdport keeps its default.
            _installedPostgresPort = oldPostgresParams.Port;

            return _installStatus;
        }

        private static long getDirectorySize(string path)
        {
            DirectoryInfo dInfo = new DirectoryInfo(path);
            return  dInfo.EnumerateFiles("*", System.IO.SearchOption.AllDirectories)
                        .Sum(fi => fi.Length);
        }

        /// <summary>
        /// Classifies one service. It returns Absent if the lookup says the service is not
        /// installed or throws, and Oldversion if the server lives outside our folder name. It
        /// returns Reinstall if the server was installed with the raft feature that this run has
        /// turned off; otherwise the result depends on the version. Example: ProductVersion 9.5.3
        /// is below 10.8.0, so the result is Oldversion and the service name is recorded for a
        /// dump. 10.8.0 gives Installed, and 11.2 gives Newerversion.
        /// </summary>
        private Constants.InstallStatus CheckIfNgpPostgresInstalled(string serviceName, out PostgresCustomActions.PostgreServicesParams postgresParams)
        {
            try
            {
                PostgresCustomActions.PostgresInstallStatus pstStatus = PostgresCustomActions.PostgresInstallParams.GetNgpPostgresServiceParams(serviceName, out postgresParams);
                if (pstStatus == PostgresCustomActions.PostgresInstallStatus.Installed)
                {
                    if (postgresParams.Dir.Contains(_ngpPostgreFolder))
                    {
                        if (postgresParams.RaftFeature != null && postgresParams.RaftFeature == "1" && !Program.IsRaftEnabled)
                        {
                            return Constants.InstallStatus.Reinstall;
                        }
                        else if (postgresParams.ProductVersion != null)
                        {
                            // A two-part value such as 10.8 compares below 10.8.0, because its
                            // missing build counts as -1. A malformed string throws and ends in
                            // Absent.
                            Version installedPostgresVersion = new Version(postgresParams.ProductVersion);

                            if (InstallingPostgresVersion > installedPostgresVersion)
                            {
                                _installedPostgresServiceName = serviceName;
                                return Constants.InstallStatus.Oldversion;
                            }
                            else
                            {
                                return InstallingPostgresVersion < installedPostgresVersion ? Constants.InstallStatus.Newerversion : Constants.InstallStatus.Installed;
                            }
                        }
                        else if (Helpers.RegistryHelper.IsRegKeyExists(InstallingPostgresRegKey, "DisplayVersion",
                                                                                             SetupOSInfo.Platform.all))
                        {
                            // Reached when ProductVersion is null and the bundled MSI's uninstall
                            // entry has a DisplayVersion value. Without that entry, the next
                            // branch treats the server as older and keeps its service name for a
                            // dump.
                            return Constants.InstallStatus.Installed;
                        }
                        else
                        {
                            _installedPostgresServiceName = serviceName;
                            return Constants.InstallStatus.Oldversion;
                        }
                    }
                    // A server found under another folder is reported as Oldversion without a
                    // service name, so Install dumps nothing and picks a fresh folder.
                    return Constants.InstallStatus.Oldversion;
                }
            }
            catch (Exception fail)
            {
                Log.Info(fail, "Failed to get Postgres install status for service: " + serviceName);
            }
            // Also reached when the lookup reports the service as not installed. Any params it
            // filled are replaced by empty ones, so IsInstalled sees no folder or port.
            postgresParams = new PostgresCustomActions.PostgreServicesParams();
            return Constants.InstallStatus.Absent;
        }



        private string NorviVioCommonDir
        {
            get
            {
                // Default parent folder for a new server when the command line gives no install
                // directory.
                return Path.Combine(Environment.GetEnvironmentVariable("COMMONPROGRAMFILES"), "Zoobla");
            }
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            bool isDasHaveOldPostgres = false;
            // Only an older server found by IsInstalled triggers the dump. The native registry
            // view is tried first and the 32-bit view second. Success means the backup file
            // exists.
            if (!string.IsNullOrEmpty(_installedPostgresServiceName))
            {
                //Old full postgres version upgrade
                isDasHaveOldPostgres = DumpPreviousDatabase(_installedPostgresServiceName, Helpers.RegistryHelper.GetRegistryView(Program.CurrentPlatform),
                                                         false);
                if (!isDasHaveOldPostgres)
                {
                    isDasHaveOldPostgres = DumpPreviousDatabase(_installedPostgresServiceName, RegistryView.Registry32, false);
                }
                if (isDasHaveOldPostgres)
                {
                    // After a successful dump, the current Data folder is renamed to Data.old. A
                    // Data.old left by an earlier run is deleted first, but only while Data also
                    // exists. Failures in either step are only logged.
                    string oldDatabasesPath = Path.Combine(_postgrePath, "Data.old");
                    string databaseFolderPath = Path.Combine(_postgrePath, "Data");
                    try
                    {
                        if (Directory.Exists(oldDatabasesPath) && Directory.Exists(databaseFolderPath))
                        {
                            Directory.Delete(oldDatabasesPath, true);
                        }
                    }
                    catch (Exception fail)
                    {
                        Log.Info(fail, "Failed to delete old database files from " + oldDatabasesPath + ".");
                    }
                    try
                    {
                        Directory.Move(databaseFolderPath, oldDatabasesPath);
                    }
                    catch (Exception fail)
                    {
                        Log.Info(fail, "Failed to rename dumped database from " + _postgrePath);
                    }
                }
            }

            // A fresh install, or one beside a server in another folder, picks a new folder.
            // Upgrades and repairs keep the one found by IsInstalled.
            if (_installStatus == Constants.InstallStatus.Absent || String.IsNullOrEmpty(_postgrePath))
            {
                // A folder given on the command line wins over the default common folder. Either
                // way, a numbered subfolder is chosen, then created with permissions before
                // msiexec runs.
                string postgreInstallLocation = Program.CmdParams.PostgresInstallDir;
                //set postgre install folder
                if (!String.IsNullOrEmpty(postgreInstallLocation))
                {
                    SetNewPostgresInstallFolderName(postgreInstallLocation);
                }
                else
                {
                    SetNewPostgresInstallFolderName(NorviVioCommonDir);
                }
                CreatePostgreFolder();
            }
            // The command line is rebuilt from InstallCommandLine after the folder is settled, so
            // the cmdLine argument is not used.
            return InstallFunctions.InstallSingleProcess(path, InstallCommandLine);
        }

        /// <summary>
        /// Dumps the ngp database of the named server, found under the given registry view, to
        /// DatabaseBackup_3.X.bak in the temp folder. It can also uninstall that server after a
        /// successful dump. The result only tells whether the backup file exists, not how the dump
        /// itself went, and every exception is logged.
        /// </summary>
        public bool DumpPreviousDatabase(string serviceName, Microsoft.Win32.RegistryView regView, bool isToRemovePostgress)
        {
            const string regInstallationsPath = @"SOFTWARE\PostgreSQL\Installations\";
            string eyeServicePostgreRegistryKey = regInstallationsPath + serviceName;
            string postgreInstallationPath = string.Empty;
            try
            {
                RegistryKey installationKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, regView).OpenSubKey(eyeServicePostgreRegistryKey);
                if (installationKey != null)
                {
                    // The server's Base Directory locates pg_dump.exe and the uninstaller. A
                    // missing key leaves the path empty, so the dump is skipped.
                    postgreInstallationPath = installationKey.GetValue("Base Directory").ToString();
                }
            }
            catch (Exception fail)
            {
                Log.Info(fail, "The old version Postgres not installed.");
            }
            try
            {
                if (postgreInstallationPath != string.Empty)
                {
                    //Start service.
                    Environment.SetEnvironmentVariable("PGPASSWORD", PgAdminBdPassword);
                    // PGPASSWORD is the variable pg_dump reads its password from. The service is
                    // started if needed and given 10 seconds; a timeout throws into the catch
                    // below.
                    ServiceController pgSql = new ServiceController(serviceName);
                    if (!pgSql.Status.Equals(ServiceControllerStatus.Running))
                    {
                        TimeSpan startTimeOut = TimeSpan.FromMilliseconds(10000);
                        pgSql.Start();
                        pgSql.WaitForStatus(ServiceControllerStatus.Running, startTimeOut);
                        Log.Info(serviceName + " started");
                    }

                    //Create backup
                    string pathToPgDump = "\"" + postgreInstallationPath + "\\bin\\pg_dump.exe\"";
                    // -Fc writes a custom-format archive, compressed at level 5 by -Z 5, for the
                    // database named ngp. The found server's port is preferred over PgBdport.
                    // Example: with no recorded port and the default PgBdport, the arguments read
                    // -U postgres -p 20110 -Fc -Z 5 -f "<temp>DatabaseBackup_3.X.bak" ngp.
                    string pgDumpArgumetns = "-U " +
                                             PgAdminBdUser +
                                             " -p " +
                                             (string.IsNullOrEmpty(_installedPostgresPort) ? PgBdport : _installedPostgresPort) +
                                             " -Fc -Z 5 -f \"" +
                                             Path.GetTempPath() + "DatabaseBackup_3.X.bak" +
                                             "\" ngp";
                    Constants.InstallResult dumpDatabaseResult = InstallFunctions.InstallSingleProcess(pathToPgDump,
                        pgDumpArgumetns);

                    //stop service
                    pgSql.Stop();
                    // The service is stopped whatever the dump result, again with a 10-second
                    // wait.
                    TimeSpan stopTimeOut = TimeSpan.FromMilliseconds(10000);
                    pgSql.WaitForStatus(ServiceControllerStatus.Stopped, stopTimeOut);
                    Log.Info("Dump ngp database result: " + dumpDatabaseResult.ToString() +
                             ". Service status: " + pgSql.Status.ToString());

                    // The old server's own uninstaller runs unattended only when this flag is set
                    // and the dump succeeded. Install always passes false.
                    if (isToRemovePostgress && dumpDatabaseResult == Constants.InstallResult.Succsess)
                    {
                        string uninstallPostgreExe = postgreInstallationPath + "\\uninstall-postgresql.exe";
                        Constants.InstallResult uninstallResult = InstallFunctions.InstallSingleProcess(uninstallPostgreExe,
                                                                                  "--mode unattended");
                        Log.Info("Uninstall the old version Postgres: " + uninstallResult.ToString());
                    }
                }
            }
            catch (Exception fail)
            {
                Log.Error(fail, "Backup of previous database failed.");
            }
            return File.Exists(Path.GetTempPath() + "DatabaseBackup_3.X.bak");
        }

        /// <summary>
        /// Picks the folder for a new server under the given root. It uses the base name if that
        /// folder is missing or empty; otherwise it takes the first of base.1, base.2 and so on
        /// that is missing or empty. Example: if PostgreSQL.NGP and PostgreSQL.NGP.1 both hold
        /// files and PostgreSQL.NGP.2 is absent, PostgreSQL.NGP.2 is chosen and becomes the base
        /// name for later calls.
        /// </summary>
        private void SetNewPostgresInstallFolderName(string rootPathToDbFolder)
        {
            //old and new folders has the same service name, we needs the names folders for uninstall(for remove old, keep new), and to add new and old databases to Postgres install dir.
            string postgreInstallationFolder = _ngpPostgreFolder;
            string installationPath = Path.Combine(rootPathToDbFolder, postgreInstallationFolder);

            //Try remove old folder with the same name from old installation.
            try
            {
                if (Directory.Exists(installationPath))
                {
                    // Directory.Delete without recursion removes the folder only when it is empty.
                    // A non-empty folder throws, and the error is ignored.
                    Directory.Delete(installationPath);
                }
            }
            catch
            {
            } //if folder is remained - we can install in it, 2 lines below - it is for it.

            try
            {
                int index = 0;
                while (true)
                {
                    if (!Directory.Exists(installationPath) || ((Directory.GetDirectories(installationPath).Length == 0) && (Directory.GetFiles(installationPath).Length == 0)))
                    {
                        break;
                    }
                    ++index;
                    postgreInstallationFolder = _ngpPostgreFolder + "." + index;
                    installationPath = Path.Combine(rootPathToDbFolder, postgreInstallationFolder);
                }
            }
            catch (Exception ex)
            {
                // On an error the last candidate is kept, even if it holds files.
                Log.Error(ex, "[SetNewPostgresInstallFolderName]: Error on getting new Postgres folder. Set Postgres folder as " + postgreInstallationFolder);
            }

            _ngpPostgreFolder = postgreInstallationFolder;
            _postgrePath = Path.Combine(rootPathToDbFolder, _ngpPostgreFolder);
        }

        void CreatePostgreFolder()
        {
            // Permissions are granted only to a folder created here. An existing folder keeps its
            // current access.
            if (!Directory.Exists(_postgrePath))
            {
                Directory.CreateDirectory(_postgrePath);
                AddFileSystemPermissions(_postgrePath);//Без явного указания разрешений NETWORK_SERVICE не может стартовать из сервера
            }
        }

        public static void AddFileSystemPermissions(string location)
        {
            try
            {
                //Win 7 with [NetworkService]
                Process aclProcess = new Process();

                aclProcess.StartInfo.FileName = "cacls";
                aclProcess.StartInfo.Arguments = " \"" + location + "\"  /E /G networkservice:F";
                aclProcess.StartInfo.CreateNoWindow = true;
                aclProcess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;

                aclProcess.Start();
                aclProcess.WaitForExit();

                //Win 7 [Current user]
                string userName = Environment.UserName;

                aclProcess = new Process();
                aclProcess.StartInfo.FileName = "cacls";
                aclProcess.StartInfo.Arguments = " \"" + location + "\"  /E /G \"" + userName + "\":F";
                aclProcess.StartInfo.CreateNoWindow = true;
                aclProcess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;

                aclProcess.Start();
                aclProcess.WaitForExit();

                //Win 7 [Installer User]
                userName = WindowsIdentity.GetCurrent().Name;

                aclProcess = new Process();
                aclProcess.StartInfo.FileName = "cacls";
                aclProcess.StartInfo.Arguments = " \"" + location + "\"  /E /G \"" + userName + "\":F";
                aclProcess.StartInfo.CreateNoWindow = true;
                aclProcess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;

                aclProcess.Start();
                aclProcess.WaitForExit();
            }
            catch (Exception ex)
            {
                DRAREREX.Framework.BaseUtils.Logging.Log.Error(ex, "Add file system permissions failed.");
            }
        }

        #endregion
    }
}
