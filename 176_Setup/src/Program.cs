/*
 * Runs the setup program, allowing only one instance at a time. Main detects the OS, parses the
 * command line, picks the interface language, and then works out the install type, the
 * installation action and the add/remove component lists. For each of these it prefers the command
 * line, then saved registry values, then the state of the installed product. Depending on whether
 * the base product is installed and which action was requested, it starts a silent install, an
 * uninstall or a silent repair, or else opens the language selection window. WorkingTable adds
 * status and result columns to the installation table, records which prerequisites are already
 * present, and then installs or repairs the rows marked IsToInstall.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Security.Principal;
using System.Data;
using DRAREREX.Framework.BaseUtils.Logging;
using Microsoft.Win32;
using Setup.Dialogs;
using Setup.LocalizationForm;
using Setup.Prerequisites;
using Setup.Prerequisites.IpDriverPack;
using Setup.Prerequisites.RaftLauncher;


namespace Setup
{

    public static class Program
    {
        /// <summary>
        /// Created when the type is initialized, before Main runs; GetString reads every localized
        /// string through it, including the error text shown by SetLanguage.
        /// </summary>
        public static LocalizableForm FormLocalizer = new LocalizableForm("Redist", PackageStructFolders.ResourcePath);
        /// <summary>
        /// парамерты для запуска Setup.exe
        /// </summary>
        public static CommandParams CmdParams = null;
        /// <summary>
        /// для проверки запущен с запущен
        /// </summary>
        private static Mutex _mutex = null;

        /// <summary>
        /// Starts empty and is extended by Main, with each piece prefixed by a space: NOOSCHECK
        /// when the OS check is overridden, then CMD, then INSTALLTYPE if given. For example, CMD
        /// "A=1" with type Server gives " A=1 INSTALLTYPE=\"Server\"".
        /// </summary>
        public static string CurrentInstallCommandLine = "";
        /// <summary>
        /// тип установки: Server, Client, ServerClient(All)
        /// </summary>
        public static Constants.InstallType CurrentInstallType = Constants.InstallType.ServerClient;
        /// <summary>
        /// строковое представление языка интерфейса (как я понимаю, вместо экспликационного: en/ru)
        /// </summary>
        public static string CurrentLanguage;
        /// <summary>
        /// Set by SetLanguage together with CurrentLanguage; it stays null if SetLanguage returns
        /// false.
        /// </summary>
        public static CultureInfo CurrentCulture;
        /// <summary>
        /// список программ, которые надо добавить
        /// </summary>
        public static string CurrentAddComponents = "";
        /// <summary>
        /// список программ, которые надо удалить
        /// </summary>
        public static string CurrentRemoveComponents = "";
        /// <summary>
        /// операция установки:
        ///     Install - OS=New, Product=New
        ///     Upgrade
        ///     Repair  - OS=Equal, Product=Equal
        ///     UpgradeOldVersion
        /// </summary>
        public static Constants.InstallationAction InstallationAction = Constants.InstallationAction.Install;

        /// <summary>
        /// информация о версии выбранной комплектации
        /// </summary>
        public static SetupOSInfo CurrentOsInfo;
        /// <summary>
        /// операционная система, на которой запущен Setup
        /// </summary>
        public static SetupOSInfo.Platform CurrentPlatform;
        /// <summary>
        /// '/s' или '/q' в парамерах командной строки - реализуется не указанием типа и языка, а их брать будем из реестра (если они там записаны) или по умолчанию
        /// </summary>
        public static bool IsSilentInstall;
        /// <summary>
        /// '/r" - удалить полностью все компоненты стойки
        /// </summary>
        public static bool IsToRemoveAll;
        /// <summary>
        /// установлен параметр Debug в реестре или в параметрах командной строки - '/D'
        /// </summary>
        public static bool IsDebug;

        /// <summary>
        /// Prerequisite objects are created once, at type initialization, one instance per package
        /// and bitness, and are shared through these static fields.
        /// </summary>
        public static IpDriverPackX86 IpDriverPackX86 = new IpDriverPackX86();
        public static IpDriverPackX64 IpDriverPackX64 = new IpDriverPackX64();

        public static DetectorPack DetectorPackX86 = new DetectorPackX86();
        public static DetectorPack DetectorPackX64 = new DetectorPackX64();

        /// <summary>
        /// The status returned by its IsInstalled drives both the default install type and the
        /// installation action chosen in Main.
        /// </summary>
        public static BaseProduct MsiBaseProduct = new BaseProduct();

        public static AcrobatReader AcrobatReader = new AcrobatReader();
        public static VcRedist2008X86 VcRedist2008X86 = new VcRedist2008X86();
        public static VcRedist2008X64 VcRedist2008X64 = new VcRedist2008X64();
        public static VcRedist2013X86 VcRedist2013X86 = new VcRedist2013X86();
        public static VcRedist2013X64 VcRedist2013X64 = new VcRedist2013X64();
        public static VcRedist2017X86 VcRedist2017X86 = new VcRedist2017X86();
        public static VcRedist2017X64 VcRedist2017X64 = new VcRedist2017X64();
        public static GuardantX86 GuardantX86 = new GuardantX86();
        public static GuardantX64 GuardantX64 = new GuardantX64();
        public static Postgres Postgres = new Postgres();
        public static VcRedist2010 VcRedist2010 = new VcRedist2010();
        public static VcRedist2010X64 VcRedist2010X64 = new VcRedist2010X64();
        public static RaftLauncherX86 RaftLauncherX86 = new RaftLauncherX86();
        public static RaftLauncherX64 RaftLauncherX64 = new RaftLauncherX64();

        /// <summary>
        /// индикатор, что после возможного аварийного останова деинсталяции или установки
        /// необходимо перегрузить машину
        /// </summary>
        public static bool BNeedReboot = false;

        /// <summary>
        /// Stays null until InitWorkingTable is called.
        /// </summary>
        public static WorkingTable MainWorkingTable;

        /// <summary>
        /// инициализация таблицы рабочих компонентов
        /// </summary>
        public static void InitWorkingTable()
        {
            // The table is built for CurrentInstallType, so the type must already be decided; the
            // status check then fills InstallStatus and adjusts IsToInstall on each row.
            MainWorkingTable = new WorkingTable(CurrentInstallType);
            MainWorkingTable.CheckIfComponentsInstalled();
        }


        public static string LogOptions
        {
            get
            {
                // Debug mode selects the longer option string; otherwise only "/Li" is used.
                return IsDebug ? "/Liwrmo!vepacux+" : "/Li";
            }
        }

        /// <summary>
        /// True only for the RaftServer install type.
        /// </summary>
        public static bool IsRaftEnabled { get { return CurrentInstallType == Constants.InstallType.RaftServer; } }

        [STAThread]
        static void Main(string[] args)
        {
            // Logging is configured first so that every later step can write to the log.
            Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));

            // If another instance already holds the mutex, this one brings the first instance to
            // the front and exits without setting any state.
            if (!CheckSingleRun())
            {
                SetupHelpClass.ActivateFirstInstance();
                return;
            }

            // The OS information is gathered before the command line is parsed, and its printed
            // form goes to the log.
            CurrentOsInfo = new SetupOSInfo();

            CurrentPlatform = CurrentOsInfo.CurrentPlatform;

            Log.Info(CurrentOsInfo.Print());

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CmdParams = new CommandParams(args);

            IsSilentInstall = (CmdParams.Action == Constants.InstallationAction.Install);

            // The thread culture is set here, before any of the dialogs below are shown; on
            // failure setup stops.
            if (!SetLanguage())
            {
                Log.Shutdown();
                return;
            }

            // When the OS check fails, setup stops unless the noOSCheck flag was given, in which
            // case NOOSCHECK="1" is added to the command line that is passed on.
            if (!CurrentOsInfo.CheckOSInfo())
            {
                if (!CmdParams.noOSCheck)
                {
                    Log.Shutdown();
                    return;
                }
                else
                    CurrentInstallCommandLine += " NOOSCHECK=\"1\"";
            }

            // The help action only shows its dialog and exits, before any registry values are read
            // or written.
            if (CmdParams.Action == Constants.InstallationAction.Help)
            {
                Application.Run(new HelpDialog());
                Log.Shutdown();
                return;
            }

            RegistryParams.CreateRunOnce();

            IsToRemoveAll = CmdParams.IsToRemoveAll;

            // Debug is on if either the command-line flag is set or the registry value DEBUG
            // equals "1"; it switches LogOptions to the longer string.
            IsDebug = CmdParams.Debug || RegistryParams.Get("DEBUG") == "1";

            // A CMD value on the command line takes precedence; otherwise the value saved in the
            // registry is appended instead.
            if (!String.IsNullOrEmpty(CmdParams.CMD))
            {
                CurrentInstallCommandLine = CurrentInstallCommandLine + " " + CmdParams.CMD;
                Log.Info("Add to CurrentInstallCommandLine CMD value from command line. CurrentInstallCommandLine = " + CurrentInstallCommandLine);
            }
            else
            {
                CurrentInstallCommandLine = CurrentInstallCommandLine + " " + RegistryParams.Get("CMD");
                Log.Info("Add to CurrentInstallCommandLine CMD value from registry. CurrentInstallCommandLine = " + CurrentInstallCommandLine);
            }
            // The base product status is read once here and feeds both the install type fallback
            // and the action mapping below.
            Constants.InstallStatus status = MsiBaseProduct.IsInstalled(MsiBaseProduct.DistrPath);
            bool bProductInstalled = status == Constants.InstallStatus.Installed;

            // Install type priority: an explicit command-line INSTALLTYPE, which is also appended
            // to the command line, then the installed product's type, then ServerClient. The value
            // No means the type was not given.
            if (CmdParams.INSTALLTYPE != Constants.InstallType.No)
            {
                CurrentInstallType = CmdParams.INSTALLTYPE;
                CurrentInstallCommandLine = CurrentInstallCommandLine + " INSTALLTYPE=\"" + CurrentInstallType.ToString() + "\"";
                Log.Info("Add to CurrentInstallCommandLine INSTALLTYPE value from command line. CurrentInstallCommandLine = " + CurrentInstallCommandLine);
            }
            else if (bProductInstalled)
                CurrentInstallType = BaseProduct.GetInstallType();
            else
                CurrentInstallType = Constants.InstallType.ServerClient;

            // Status maps to action as follows: Oldversion gives UpgradeOldVersion, Incompatible
            // gives No, Installed or Newerversion gives Repair, and any other status, such as
            // Absent, gives Install.
            if (status == Constants.InstallStatus.Oldversion)
                InstallationAction = Constants.InstallationAction.UpgradeOldVersion;
            else if (status == Constants.InstallStatus.Incompatible)
                InstallationAction = Constants.InstallationAction.No;
            else
                if ((status == Constants.InstallStatus.Installed) || (status == Constants.InstallStatus.Newerversion))
                InstallationAction = Constants.InstallationAction.Repair;
            else
                InstallationAction = Constants.InstallationAction.Install;

            // A non-empty command-line list wins; a null or empty one falls back to the registry
            // ADD and REMOVE values.
            CurrentAddComponents = String.IsNullOrEmpty(CmdParams.AddList) ? RegistryParams.Get("ADD") : CmdParams.AddList;
            CurrentRemoveComponents = String.IsNullOrEmpty(CmdParams.RemoveList) ? RegistryParams.Get("REMOVE") : CmdParams.RemoveList;

            // If the product is absent and the install is silent, saved parameters are cleared and
            // a silent install runs. If it is installed, Delete uninstalls and Repair runs a
            // silent repair. Any other combination, such as Delete with no installed product,
            // opens the interactive language dialog.
            if (!bProductInstalled && IsSilentInstall)
            {
                RegistryParams.RemoveParamsFromRegistry();
                InsrensaZactions.SilentInstall();
            }
            else if (bProductInstalled && CmdParams.Action == Constants.InstallationAction.Delete)
            {
                InstallationAction = Constants.InstallationAction.Delete;
                InsrensaZactions.UninstallProduct(IsSilentInstall);
            }
            else if (bProductInstalled && CmdParams.Action == Constants.InstallationAction.Repair)
            {
                InsrensaZactions.SilentRepair();
            }
            else
            {
                System.Windows.Forms.Application.Run(new ChooseLanguage());
            }
            // Reached after whichever flow ran above has returned.
            Log.Shutdown();
        }


        public static string GetString(string stringName)
        {
            return FormLocalizer.getStrResource(stringName);
        }


        /// <summary>
        /// Show is modeless, so Exit returns as soon as the dialog appears.
        /// </summary>
        public static void Exit()
        {
            ExitDialog ed = new ExitDialog(false);

            ed.Show();
        }

        /// <summary>
        /// A culture is usable if its folder under ResourcePath holds Redist.resources.dll and a
        /// &lt;culture&gt;.mst file, while "en" needs only the dll. For example, "ru" needs
        /// ru\ru.mst and ru\Redist.resources.dll; a null or empty name returns false.
        /// </summary>
        public static bool IsCultureFilesExist(string cultureName)
        {
            if (String.IsNullOrEmpty(cultureName))
                return false;

            string cultureResourcePath = Path.Combine(PackageStructFolders.ResourcePath, cultureName);

            string mstPath = Path.Combine(cultureResourcePath, cultureName + ".mst");
            string resDllPath = Path.Combine(cultureResourcePath, "Redist.resources.dll");

            return ((File.Exists(mstPath) || cultureName == "en") && File.Exists(resDllPath));
        }

        /// <summary>
        /// The language is chosen in this order: the command-line LANG, then the installed
        /// product's language, then the current UI language, then "en". If none has its files, an
        /// error is shown and false is returned, which makes Main exit.
        /// </summary>
        private static bool SetLanguage()
        {
            string desiredLanguage = null;

            if (CmdParams.LANG != null)
                desiredLanguage = CmdParams.LANG;
            else
            {
                string installedLang = BaseProduct.GetInstalledLanguage();
                if (installedLang != null)
                {
                    if (IsCultureFilesExist(installedLang))
                        desiredLanguage = installedLang;
                    else  //по DRAREREX-1653. сделано, чтобы установился русский язык, если ранее был "ruRU"
                        desiredLanguage = System.Globalization.CultureInfo.CreateSpecificCulture(installedLang).TwoLetterISOLanguageName;
                }
            }

            // A language whose files are missing is dropped here, so a LANG value with no
            // resources falls through to the defaults below instead of being used.
            if (!IsCultureFilesExist(desiredLanguage))
                desiredLanguage = null;

            if (desiredLanguage != null)
            {
                try
                {
                    // CreateSpecificCulture throws for an unrecognised name; the catch below
                    // reports it as an invalid language parameter and returns false.
                    CurrentCulture = CultureInfo.CreateSpecificCulture(desiredLanguage);
                    CurrentLanguage = desiredLanguage;

                    if (IsCultureFilesExist(desiredLanguage))
                    {
                        // Setting both the culture and the UI culture makes resource lookups and
                        // formatting follow the chosen language.
                        Thread.CurrentThread.CurrentCulture = CurrentCulture;
                        Thread.CurrentThread.CurrentUICulture = CurrentCulture;
                    }
                    else
                    {
                        MessageBox.Show(GetString("ErrorFindMstFiles") + PackageStructFolders.ResourcePath, "Redist", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                catch
                {
                    MessageBox.Show(Properties.Resources.Program_SetLanguage_Invalid_language_parameter, "Redist", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            else
            {
                // The two-letter name of the current UI culture, for example "de" for de-DE.
                string userLang = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

                string quickSetupLang = "";
                if (!String.IsNullOrEmpty(quickSetupLang) && IsCultureFilesExist(quickSetupLang))
                {
                    CurrentCulture = CultureInfo.CreateSpecificCulture(quickSetupLang);
                    CurrentLanguage = quickSetupLang;
                }
                else if (IsCultureFilesExist(userLang))
                {
                    // In this branch the thread culture is left unchanged; only CurrentCulture and
                    // CurrentLanguage are recorded.
                    CurrentCulture = Thread.CurrentThread.CurrentUICulture;
                    CurrentLanguage = CurrentCulture.TwoLetterISOLanguageName;
                }
                else if (IsCultureFilesExist("en"))
                {
                    CurrentCulture = CultureInfo.CreateSpecificCulture("en");
                    CurrentLanguage = "en";
                }
                else
                {
                    // Reached only when even the "en" resources are missing; Main then shuts down
                    // the log and exits.
                    MessageBox.Show(GetString("ErrorFindMstFiles") + PackageStructFolders.ResourcePath, "Redist", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Creates the named mutex without taking ownership, then tries to acquire it with a zero
        /// timeout. The result is true only if this process now owns it. Keeping it in the static
        /// field holds the reference for the rest of the run.
        /// </summary>
        private static bool CheckSingleRun()
        {
            _mutex = new Mutex(false, Constants.MutexName);

            return (_mutex.WaitOne(0, false));
        }

        /// <summary>
        /// A restart counts as pending if the PendingFileRenameOperations value exists or the RunOnce
        /// key holds any value. Both are read
        /// in the 32-bit view. A key that cannot be opened, or is absent, ends in the catch and
        /// counts as no pending restart.
        /// </summary>
        internal static bool IsRestartPending()
        {
            try
            {
                using (RegistryKey cuk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (RegistryKey key = cuk.OpenSubKey(@"System\CurrentControlSet\Control\Session Manager", false))
                    {
                        if (key.GetValue("PendingFileRenameOperations") != null)
                            return true;
                    }
                }
            }
            catch
            {
                Log.Warn(@"Can't open registry key System\CurrentControlSet\Control\Session Manager\PendingFileRenameOperations");
            }
            try
            {
                using (RegistryKey cuk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    using (RegistryKey key = cuk.OpenSubKey(Constants.RunOnceRegKey, false))
                    {
                        if (key.GetValueNames().Length != 0)
                            return true;
                    }
                }
            }
            catch
            {
                Log.Warn(@"Can't open registry key " + Constants.RunOnceRegKey);
            }


            return false;
        }

        public static void ShowDlg()
        {
            // ShowDialog is modal, so the call blocks until the wait dialog closes.
            new WaitDialog().ShowDialog();
        }

        /// <summary>
        /// Saves all parameters to the registry and registers setup.exe in RunOnce with the current
        /// command parameters, so setup runs again after a restart. BNeedReboot records that a
        /// reboot is required.
        /// </summary>
        internal static void SetRunAfterRestart()
        {
            RegistryParams.SaveAll();
            RegistryParams.SetRunOnce("setup.exe", CommandParams.Get());
            BNeedReboot = true;
        }
    }

    /// <summary>
    /// Extends the installation table with an InstallStatus and an InstallResult column for each
    /// component row.
    /// </summary>
    public class WorkingTable : InstallationTable
    {
        /// <summary>
        /// Maps a row ID to its prerequisite; the status, install and repair loops skip any row
        /// whose ID has no match.
        /// </summary>
        private readonly ComponentsInfo _componentsInfoTbl;

        public WorkingTable(Constants.InstallType bServer)
            : base(bServer)
        {
            _componentsInfoTbl = new ComponentsInfo();
            // Only CheckIfComponentsInstalled fills InstallStatus, so it must run before
            // InstallComponents or RepairComponents, which read that value for each row they
            // process.
            InstallationTbl.Columns.Add("InstallStatus", typeof(Constants.InstallStatus));
            InstallationTbl.Columns.Add("InstallResult", typeof(Constants.InstallResult));
        }
        // проставляем статусы по уже установленным продуктам путем вызова процедур IsInstalled
        // если продукт уже устанавливался и на текущий момент требуется или перестановка, или обновление
        // то проставляем признак установки
        public void CheckIfComponentsInstalled()
        {
            Log.Info("");
            Log.Info("START COMPONENTS SEARCH");
            foreach (DataRow dataRow in InstallationTbl.Rows)
            {
                if ((bool)dataRow["IsDistributive"])
                {
                    IPrerequisite data = _componentsInfoTbl.GetDataById(dataRow["ID"].ToString());
                    if (data != null)
                    {
                        Log.Info("Start checking " + dataRow["ID"]);
                        Constants.InstallStatus status = data.IsInstalled(data.DistrPath);
                        dataRow["InstallStatus"] = status;
                        // Absent and Noinfo keep the IsToInstall value already on the row, and
                        // every other status clears it. Oldversion with IsToInstallIfOldVersion,
                        // and Reinstall, then set it again. For example, Installed ends as false,
                        // and Oldversion without the flag ends as false.
                        if (status == Constants.InstallStatus.Absent || status == Constants.InstallStatus.Noinfo)
                        {
                            // оставляем признак загрузки..
                        }
                        else
                            // иначе: product = устанавливается, default, incompatible, newerversion
                            dataRow["IsToInstall"] = false;

                        if (status == Constants.InstallStatus.Oldversion && (bool)dataRow["IsToInstallIfOldVersion"])
                            dataRow["IsToInstall"] = true;

                        if (status == Constants.InstallStatus.Reinstall)
                            dataRow["IsToInstall"] = true;
                        Log.Info(dataRow["ID"] + ": Status " + status.ToString() + " IsToInstall: " + dataRow["IsToInstall"]);

                    }
                }
            }
            Log.Info("STOP COMPONENTS SEARCH");
        }

        /// <summary>
        /// Sets the dialog text if a dialog is given, runs a silent uninstall, and always returns
        /// an empty string.
        /// </summary>
        public string DeleteProductInfo(WaitDialog dlg)
        {
            if (dlg != null)
                dlg.SetText("Please wait, deletion in progress");

            InsrensaZactions.UninstallProduct(true);

            return String.Empty;
        }

        /// <summary>
        /// Installs every row marked IsToInstall that has a matching prerequisite, in table order.
        /// Returns an empty string on success, or the ID of the required component that stopped the
        /// run.
        /// </summary>
        public string InstallComponents(WaitDialog dlg)
        {
            Log.Info("");
            Log.Info("START COMPONENTS INSTALL");
            string cmdParams = "";
            foreach (DataRow dataRow in this.InstallationTbl.Rows)
            {
                IPrerequisite dataById = this._componentsInfoTbl.GetDataById(dataRow["ID"].ToString());
                if (dataById != null && (bool)dataRow["IsToInstall"])
                {
                    Log.Info("Start installing " + dataRow["ID"]);
                    // The label comes from the localized string for the ID, else the DisplayName,
                    // else the ID itself.
                    string str = Program.GetString(dataRow["ID"].ToString());
                    if (string.IsNullOrEmpty(str))
                        str = dataRow["DisplayName"].ToString();
                    if (string.IsNullOrEmpty(str))
                        str = dataRow["ID"].ToString();
                    if (dlg != null)
                        dlg.SetText(Program.GetString("Installing") + " " + string.Format(str, (object)"Zoobla"));
                    Constants.InstallStatus installStatus = (Constants.InstallStatus)dataRow["InstallStatus"];
                    // A component marked Reinstall is uninstalled before it is installed again.
                    if (installStatus == Constants.InstallStatus.Reinstall)
                        dataById.Uninstall();
                    Constants.InstallResult installResult = dataById.Install(dataById.StartExecutablePath, dataById.InstallCommandLine);
                    dataRow["InstallResult"] = (object)installResult;
                    // The run stops only when a required row that was Absent or Oldversion fails;
                    // later rows are then neither installed nor given an InstallResult. Any other
                    // failure is logged and the loop continues.
                    if (installResult == Constants.InstallResult.Failure && (bool)dataRow["Need"] && (installStatus == Constants.InstallStatus.Absent || installStatus == Constants.InstallStatus.Oldversion))
                    {
                        cmdParams = dataRow["ID"].ToString();
                        Log.Error("Error installing " + dataRow["ID"]);
                        break;
                    }
                    if (installResult == Constants.InstallResult.Failure)
                        Log.Error(string.Format("Error installing {0}, but will continue because this element is not marked as necessary", dataRow["ID"]));
                }
            }
            Log.Info("STOP COMPONENTS INSTALL");
            return cmdParams;
        }

        /// <summary>
        /// Absent and Oldversion use the install command line and Installed uses the repair one.
        /// Any other status runs with an empty command line. Returns the ID of the first required
        /// component whose repair failed, else an empty string; the rest are repaired all the same.
        /// </summary>
        public string RepairComponents(WaitDialog dlg)
        {
            Log.Info("");
            Log.Info("START COMPONENTS REPAIR");
            string failedId = "";
            foreach (DataRow dataRow in InstallationTbl.Rows)
            {
                IPrerequisite data = _componentsInfoTbl.GetDataById(dataRow["ID"].ToString());
                if (data != null && (bool)dataRow["IsToInstall"])
                {
                    string cmdLine = "";
                    Constants.InstallStatus status = (Constants.InstallStatus)dataRow["InstallStatus"];
                    if (status == Constants.InstallStatus.Absent || status == Constants.InstallStatus.Oldversion)
                        cmdLine = data.InstallCommandLine;
                    else if (status == Constants.InstallStatus.Installed)
                        cmdLine = data.RepairCommandLine;
                    // Repair uses the same Install call as installing; only the command line
                    // differs.
                    Constants.InstallResult result = data.Install(data.StartExecutablePath, cmdLine);
                    dataRow["InstallResult"] = result;
                    // The failedId == "" check keeps only the first failing ID while the loop
                    // repairs the remaining rows.
                    if (result == Constants.InstallResult.Failure && (bool)dataRow["Need"] && failedId == "")
                        failedId = dataRow["ID"].ToString();
                }
            }
            Log.Info("STOP COMPONENTS REPAIR");
            return failedId;
        }
        /// <summary>
        /// Changes only the first row whose ID matches in a case-sensitive comparison. With
        /// setIfInstalled the flag is set unconditionally; otherwise only distributive rows whose
        /// status is not Installed change, so installed components keep their flag.
        /// </summary>
        public void SetIsToInstallById(string idStr, bool isToInstall, bool setIfInstalled)
        {
            foreach (DataRow dataRow in InstallationTbl.Rows)
                if (String.Compare((string)dataRow["ID"], idStr) == 0)
                {
                    if (setIfInstalled)
                        dataRow["IsToInstall"] = isToInstall;
                    else
                    {
                        if ((bool)dataRow["IsDistributive"] && (Constants.InstallStatus)dataRow["InstallStatus"] != Constants.InstallStatus.Installed)
                            dataRow["IsToInstall"] = isToInstall;
                    }
                    break;
                }
        }
        public void SetIsToInstall(string addComponentsStr, bool isToInstall)
        {
            // Splits on single spaces, so "A B " gives "A", "B" and an empty entry; each entry
            // goes through SetIsToInstallById with setIfInstalled false.
            string[] addComponents = addComponentsStr.Split(' ');
            foreach (string idStr in addComponents)
                SetIsToInstallById(idStr, isToInstall, false);
        }
        /// <summary>
        /// Every row goes into exactly one list, with each ID followed by a space. For example,
        /// rows A (true), B (false) and C (true) give Add "A C " and Remove "B ", which is the same
        /// space-separated form that SetIsToInstall reads.
        /// </summary>
        public void GetAddRemoveList(ref string AddComponents, ref string RemoveComponents)
        {
            AddComponents = "";
            RemoveComponents = "";
            foreach (DataRow dataRow in InstallationTbl.Rows)
                if ((bool)dataRow["IsToInstall"])
                    AddComponents = AddComponents + dataRow["ID"] + " ";
                else
                    RemoveComponents = RemoveComponents + dataRow["ID"] + " ";
        }

    }
}
