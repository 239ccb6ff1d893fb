/*
 * Edits log rotation settings. On start it loads a config from the home directory and a map built
 * by the map creator. It fills the server storage and archiving controls and the client rolling
 * controls, and lists per-service log levels in a property grid. On OK it copies control values
 * both into two change trackers and into the config object, then saves everything on a background
 * task. It may then ask the user to restart a running client, reloads the data and closes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Application.LogRotate.UpdateConfig;
using DRAREREX.Application.LogRotateService;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.OEM.Properties;

namespace DRAREREX.Application.LogRotate
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The same directory is read by Utils.LoadCfg and written by ConfigUpdater.SaveNewCfg.
        /// </summary>
        private string _homeDir;
        private MapCreator _mapCreator;

        /// <summary>
        /// Shows _map.Services in _servicesGrid, then hands back the chosen levels through
        /// GetLogLevels when saving.
        /// </summary>
        private readonly ServicesLogLevelContainer _cont = new ServicesLogLevelContainer();
        // Структура конфигурационных файлов логов и адрес каждого конфиг.файла
        private Map _map = new Map();
        // Объект-хранилище сведений для модуля LogRotate2
        private LogRotateCfg _cfg = new LogRotateCfg();
        // Хранилище "информации об изменениях параметров", для серверной части
        private LogServerRollingSettingsChanges _serverSettingChanges;
        // Хранилище "информации об изменениях параметров", для клиентской части
        private LogClientRollingSettingsChanges _clientSettingChanges;

        /// <summary>
        /// InitializeComponent must come first: the localized texts below are assigned to controls
        /// that it creates.
        /// </summary>
        public MainForm(string homeDir, MapCreator mapCreator)
        {
            _homeDir = homeDir;
            _mapCreator = mapCreator;

            InitializeComponent();

            _serverTabPage.Text = StringResources.LogRotate_Tab_Server;
            _logLevelTabPage.Text = StringResources.LogRotate_Tab_LogLevel;
            _clientTabPage.Text = StringResources.LogRotate_Tab_Client;

            _storageOptionsIntervalLabel.Text = StringResources.LogRotate_Archive_Interval;
            _storageOptionsIntervalHoursLabel.Text = StringResources.LogRotate_Archive_Interval_Hours;
            _storageOptionsMaxFileSizeLabel.Text = StringResources.LogRotate_Archive_MaxFileSize;
            _storageOptionsMaxFileSizeMbLabel.Text = StringResources.LogRotate_Size_MB;
            this._storageOptionsGroupBox.Text = StringResources.LogRotate_GroupBox_LogStorageOptions;

            _storageOptionsLocationLabel.Text = StringResources.LogRotate_StoreOptions_Location;
            _archivingOptionsPeriodCheckBox.Text = StringResources.LogRotate_Time;
            _archivingOptionsDaysLimitLabel.Text = StringResources.LogRotate_Storage_Days;
            _archivingOptionsSpaceCheckBox.Text = StringResources.LogRotate_Size;
            _archivingOptionsRotateSizeMbLabel.Text = StringResources.LogRotate_Size_MB;
            _archivingOptionsGroupBox.Text = StringResources.LogRotate_GroupBox_LogArchivingOptions;
            _archivingOptionsLocationLabel.Text = StringResources.LogRotate_Archive_Location;

            _clientStorageOptionsGroupBox.Text = StringResources.LogRotate_GroupBox_LogStorageOptions;
            _clientOptionsLocationLabel.Text = StringResources.LogRotate_StoreOptions_Location;
            _clientOptionsMaxSizeLabel.Text = StringResources.LogRotate_Rolling_MaxSizeRollBackups;
            _clientOptionsMaxLogFileSizeLabel.Text = StringResources.LogRotate_Rolling_MaxFileSize;
            _clientOptionsMaxSizeUnitsLabel.Text = StringResources.LogRotate_Size_MB;

            _waitTextLabel.Text = StringResources.LogRotate_PleaseWaitLabel;

            _cancelButton.Text = StringResources.Global_Cancel;
            _okButton.Text = StringResources.Global_Ok;
            this.Text = LocalizationManager.GetOsSpecificString("LogRotate_Caption");
            Icon = OemResources.LogRotate;

            const string propertyName = "Enabled";
            const string dataSourcePropertyName = "Checked";

            // Each numeric is enabled only while its checkbox is checked. The bindings are added
            // before updateData, so the Checked values set in loadConfig already drive Enabled on
            // first display.
            _archivingOptionsPeriodNumeric.DataBindings.Add(propertyName, _archivingOptionsPeriodCheckBox, dataSourcePropertyName);
            _archivingOptionsSpaceLimitNumeric.DataBindings.Add(propertyName, _archivingOptionsSpaceCheckBox, dataSourcePropertyName);

            updateData();
        }

        private void updateData()
        {
            // loadConfig must run first, because updateLogLevels reads _map.Services, which
            // ResetMap fills.
            loadConfig();
            updateLogLevels();
        }

        // Вычитывает данные из конфиг.файлов
        private void loadConfig()
        {
            try
            {
                Utils.LoadCfg(_homeDir, ref _cfg);
            }
            catch (Exception e)
            {
                // If the config can't be read, the error is shown and defaults replace it, so the
                // form still opens.
                LogHelper.LogErrorAndShowMessageBox(e, "LogRotate_MessageBox_BadConfiguration");
                _cfg = new LogRotateCfg();
            }

            try
            {
                _mapCreator.ResetMap(_map);
            }
            catch (Exception e)
            {
                // A failed map reset is reported, and loading goes on with _map as it stands.
                LogHelper.LogErrorAndShowMessageBox(e, "LogRotate_MessageBox_BadConfiguration");
            }

            if (_map.IsNoOneLogMovement)
            {
                // The server tab is only ever removed here, never added back, so it stays hidden
                // for the life of the form.
                _tabControl.Controls.Remove(_serverTabPage);
            }

            // The checkboxes are set before the numerics, so the bindings enable or disable them
            // first. Each numeric value must lie in the designer range 1..999999, or the
            // NumericUpDown setter throws ArgumentOutOfRangeException.
            _archivingOptionsPeriodCheckBox.Checked = _cfg.RestrictRetentionPeriod;
            _archivingOptionsSpaceCheckBox.Checked = _cfg.RestrictDiskSpace;
            _archivingOptionsPeriodNumeric.Value = _cfg.RetentionPeriod;
            _archivingOptionsSpaceLimitNumeric.Value = _cfg.DiskSpace;
            _archivingOptionsLocationTextBox.Text = _cfg.ArchiveLocation;
            _storageOptionsFileSizeNumeric.Value = _cfg.MaxSrvFileSize;
            // The server log location is not read from the config. It is always built from
            // CommonApplicationData and "Logs", and the read-only box only displays it.
            _storageOptionsLocationTextBox.Text = LogRotateServiceUtils.CreateLogsPath(System.Environment.SpecialFolder.CommonApplicationData, "Logs");
            _storageOptionsPeriodNumeric.Value = _cfg.ArchivingPeriod;

            var allModulesRollingSettings = _map.AllModulesRollingSettings;
            var allRollingSettingsSame = allModulesRollingSettings.IsAllRollingSettingsSame;
            // The client tab shows the first module's settings. allRollingSettingsSame is only
            // written to the debug log.
            var firstModuleRollingSettings = allModulesRollingSettings.FirstOrDefault;
            
            Log.Debug("[loadConfig] allRollingSettingsSame = {0}, firstModuleRollingSettings = {1}",
                allRollingSettingsSame, firstModuleRollingSettings);

            _clientOptionsLocationTextBox.Text = LogRotateServiceUtils.CreateLogsPath(System.Environment.SpecialFolder.LocalApplicationData, "Logs");
            _clientOptionsMaxSizeNumeric.Value = firstModuleRollingSettings.BackupFilesCount;
            _clientOptionsMaxFileSizeNumeric.Value = firstModuleRollingSettings.MaxFileSize;

            // Both trackers are rebuilt on every load from the values just loaded. A later save
            // therefore measures changes against what is on disk now.
            _serverSettingChanges = new LogServerRollingSettingsChanges(_cfg);
            _clientSettingChanges = new LogClientRollingSettingsChanges(firstModuleRollingSettings);
        }

        private void updateLogLevels()
        {
            _cont.ShowServicesInGrid(_map.Services, _servicesGrid);
        }

        /// <summary>
        /// This is async void because it is an event handler. The wait screen stays up until the
        /// save task finishes, and the UI thread is not blocked meanwhile.
        /// </summary>
        private async void okButton_Click(object sender, EventArgs e)
        {
            showPleaseWaitMessage();

            try
            {
                await saveConfig();
            }
            catch (Exception ex)
            {
                LogHelper.LogErrorAndShowMessageBox(ex, "LogRotate_MessageBox_BadConfiguration");
                // On failure only the wait screen is hidden. Nothing is reloaded and the form
                // stays open with the user's edits, so the user can try again.
                changeWaitMessageVisibility(false);
                return;
            }
            // On success the restart notice comes first. Then closePleaseWaitMessage re-reads the
            // saved files before the form closes.
            showClientRebootMessageIfNeeded();

            closePleaseWaitMessage();
            this.Close();
        }

        private System.Threading.Tasks.Task saveConfig()
        {
            // Controls may only be read on the UI thread, so their values are copied here before
            // Task.Run. Only GetLogLevels and SaveNewCfg run on the pool thread.
            takeSettingsUpdates();
            return System.Threading.Tasks.Task.Run(() =>
            {
                var logLevels = _cont.GetLogLevels();

                ConfigUpdater.SaveNewCfg(_homeDir, _cfg,
                    _serverSettingChanges, _clientSettingChanges,
                    _map, logLevels);
            });
        }

        /// <summary>
        /// Each value goes both to the change trackers and to _cfg. The decimal-to-uint and
        /// decimal-to-Int32 casts fit because the numerics are limited to 1..999999; for example, a
        /// period of 24 becomes 24u.
        /// </summary>
        private void takeSettingsUpdates()
        {
            // Хранилище обновлений серверных параметров:
            _serverSettingChanges.StorageSavesPeriod.Value          = (uint)_storageOptionsPeriodNumeric.Value;
            _serverSettingChanges.StorageSaveFileSize.Value         = (uint)_storageOptionsFileSizeNumeric.Value;
            _serverSettingChanges.ArchiveLocation.Value             = _archivingOptionsLocationTextBox.Text;
            _serverSettingChanges.ArchiveSavesPeriodEnabled.Value   = _archivingOptionsPeriodCheckBox.Checked;
            _serverSettingChanges.ArchiveSavesPeriod.Value          = (uint)_archivingOptionsPeriodNumeric.Value;
            _serverSettingChanges.ArchiveSpaceLimitEnabled.Value    = _archivingOptionsSpaceCheckBox.Checked;
            _serverSettingChanges.ArchiveSpaceLimit.Value           = (uint)_archivingOptionsSpaceLimitNumeric.Value;

            // Хранилище обновлений клиентских параметров:
            _clientSettingChanges.ClientLogsMaxSize.Value = (Int32)_clientOptionsMaxFileSizeNumeric.Value;
            _clientSettingChanges.ClientLogBackupsMaxNum.Value = (Int32)_clientOptionsMaxSizeNumeric.Value;

            // Для варианта LogRotate2:
            _cfg.ArchivingPeriod           = (uint)_storageOptionsPeriodNumeric.Value;
            _cfg.MaxSrvFileSize            = (uint)_storageOptionsFileSizeNumeric.Value;
            _cfg.ArchiveLocation           = _archivingOptionsLocationTextBox.Text;
            _cfg.RestrictRetentionPeriod   = _archivingOptionsPeriodCheckBox.Checked;
            _cfg.RetentionPeriod           = (uint)_archivingOptionsPeriodNumeric.Value;
            _cfg.RestrictDiskSpace         = _archivingOptionsSpaceCheckBox.Checked;
            _cfg.DiskSpace                 = (uint)_archivingOptionsSpaceLimitNumeric.Value;
        }



        /// <summary>
        /// Closes without saving; nothing in _cfg or the trackers is written.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void locationButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog FBD = new FolderBrowserDialog())
            {
                // The dialog opens at the current path. Only an OK result replaces the text box
                // value.
                FBD.SelectedPath = _archivingOptionsLocationTextBox.Text;
                FBD.Description = StringResources.LogRotate_LocationDialog_Description;

                if (FBD.ShowDialog() == DialogResult.OK)
                {
                    _archivingOptionsLocationTextBox.Text = FBD.SelectedPath;
                }
            }
        }


        private void showPleaseWaitMessage()
        {
            changeWaitMessageVisibility(true);
        }

        private void showClientRebootMessageIfNeeded()
        {
            // The notice appears only when the client trackers report changes and at least one
            // process with that name is running.
            if (!_clientSettingChanges.HasChanges || !Process.GetProcessesByName("IntellectX").Any())
            {
                return;
            }

            ExtendedMessageBox.ShowInfo(
                this,
                StringResources.LogRotate_RestartClientMessageFormat("IntellectX"),
                null);
        }

        private void closePleaseWaitMessage()
        {
            // Reloading from disk makes the controls show what was actually saved rather than what
            // was typed.
            updateData();
            changeWaitMessageVisibility(false);
        }
        private void changeWaitMessageVisibility(bool show)
        {
            // Wait mode hides the tabs and disables both buttons, so no second save can start. The
            // docked label then fills the form.
            _tabControl.Visible = !show;
            _buttonsLayoutPanel.Enabled = !show;
            _waitTextLabel.Visible = show;
        }
    }
}
