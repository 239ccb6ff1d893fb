using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DirectoryInfo = System.IO.DirectoryInfo;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// UserConifgurationStorage.
    /// </summary>
    public sealed partial class ConfigurationStorage : IConfigurationStorage, IDisposable
    {
        #region Constants

        /// <summary>
        /// The name of default configuration section properties.
        /// </summary>
        private const string PRODUCT_NAME_PROPERTY = "ProductName";

        //We use same name of section on NGP and Xenta so that make posibble switch on connect
        /// <summary>
        /// The name of configuration section which contains user parameters.
        /// </summary>
        private const string USER_SECTION_NAME = "UserSettings";
        /// <summary>
        /// Имя текущего пользователя.
        /// </summary>
        private const string USER_NAME = "UserName";

        private const string DEFAULT_USER_NAME = "root";

        /// <summary>
        /// Ключ для записи/чтения имени компьютера, к которому последний раз подключался пользователь.
        /// </summary>
        private const string HOST_NAME = "Host";

        private const string DEFAULT_HOST_NAME = "LOCALHOST";

        /// <summary>
        /// A key for recording/reading the parameters of the main form.
        /// </summary>
        private const string FORM_ARRANGEMENTS = "FormAragements";

        /// <summary>
        ///  A key for recording/reading the name of computer to which the user connects when the application starts.
        /// </summary>
        private const string HOST_VALUE_NAME = "ShellHostName";

        /// <summary>
        ///  A key for recording/reading the username, which is used to connect when the application starts.
        /// </summary>
        private const string LOGIN_VALUE_NAME = "ShellUserName";

        /// <summary>
        /// A key to record/read the password which is used to autoconnect when running.
        /// </summary>
        private const string PASSWORD_VALUE_NAME = "ShellPassword";

        /// <summary>
        /// A key to record/read the value of the autoconnect on application. 
        /// </summary>
        private const string AUTOLOGON_VALUE_NAME = "Autologon";

        private const string DEFAULT_AUTOLOGON_VALUE = "false";
        /// <summary>
        ///  A key for recording/reading the parameters of the main window on the main monitor.
        /// </summary>
        private const string FULL_SCREEN_ON_MAIN = "FullScreenOnMain";
        /// <summary>
        ///  A key for recording/reading the parameters of the main window on additional monitors.
        /// </summary>
        private const string FULL_SCREEN_ON_ADDITION = "FullScreenOnAddition";

        private const string DEFAULT_FULL_SCREEN_VALUE = "true";

        /// <summary>
        /// A key for recording/reading the entry path to current path for export.
        /// </summary>
        private const string ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_VIDEO = "PathToDirectoryOfExportingVideo";
        /// <summary>
        /// A key for recording/reading the entry path to current path for export.
        /// </summary>
        private const string ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_SNAPSHOT = "PathToDirectoryOfExportingSnapshot";

        /// <summary>
        /// Ключ, определяющий, выполнять ли экспорт текущего кадра изображения при переходе в режим 
        /// просмотра архива.
        /// </summary>
        private const string EXPORT_SNAPSHOT_ON_FREEZE = "ExportSnapshotOnFreeze";

        private const string DEFAULT_LOCAL_PATH_EXPORT_DIRECTORY = @"NorviVio\Export";
        private const string DEFAULT_EXPORT_SNAPSHOT_ON_FREEZE = "false";

        /// <summary>
        /// Период ожидания после уствновки связи с сервером и попыткой синхронизироваться с сервером.
        /// </summary>
        private const string AUTOLOGON_TIMEOUT_BETWEEN_RECONNECTS = "AutologonTimeoutBetweenReconnects";
        
        /// <summary>
        /// Default autologon timeout between reconnects.
        /// </summary>
        private const int DEFAULT_AUTOLOGON_TIMEOUT_BETWEEN_RECONNECTS = 5000;

        /// <summary>
        /// Количество повторных подключений при autologon.
        /// </summary>
        private const string AUTOLOGON_NUMBER_OF_TRIES = "AutologonNumberOfTries";
        /// <summary>
        /// Default atlogon tries number.
        /// </summary>
        private const int DEFAULT_AUTOLOGON_NUMBER_OF_TRIES = 2;

        /// <summary>
        /// Количество миллисекунд проверки в прошлое наличия записи в видеоархиве.
        /// </summary>
        private const string DELTA_TO_DETECT_ABSENCE_OF_ARCHIVE_RECORD = "DeltaToDetectAbsenceOfArchiveRecord";
        /// <summary>
        /// Default delta to check archive record absence.
        /// </summary>
        private const int DEFAULT_DELTA_TO_DETECT_ABSENCE_OF_ARCHIVE_RECORD = 1000;

        #region Default Configuration Properties

        /// <summary>
        /// A key to determine whether to use the main screen to display the window.
        /// </summary>
        private const string USE_PRIMARY_SCREEN = "UsePrimaryScreen";

        /// <summary>
        /// A key to determine whether to show data on the entry of Assert message to the protocol
        /// application.
        /// </summary>
        private const string SHOW_ASSERT_WINDOWS = "ShowAssertWindows";

        /// <summary>
        /// The key to determine the frequency(in milliseconds) with which timers that control the animation are triggered.
        /// </summary>
        private const string ANIMATION_TIMER_INTERVAL = "AnimationTimerInterval";

        private const int DEFAULT_ANIMATION_TIMER_INTERVAL = 40;

        /// <summary>
        /// ANTI-ALIASING.
        /// </summary>
        private const string FSAA_SAMPLES = "FullscreenAntiAliasingSamplesCount";

        private const int DEFAULT_FSAA_SAMPLES = 4;

        private const string LOCALIZATION = "Localization";

        /// <summary>
        /// The default localization
        /// </summary>
        private const string DEFAULT_LOCALIZATION = "EN-us";

        private const string THEME_NAME = "DefaultThemeName";

        private const string DEFAULT_THEME_NAME = "Default";

        /// <summary>
        /// Filename in user folder, that can be witten by oem customer.
        /// </summary>
        private const string OEM_FILENAME = "OEM";

        /// <summary>
        /// Default picture to override gray background in devices form.
        /// </summary>
        private const string DEFAULT_OEM_FILENAME = "ConnectForm_Background.png";

        /// <summary>
        /// Show mouse cursor on WPF form.
        /// </summary>
        private const string SHOW_CURSOR = "ShowCursor";

        /// <summary>
        /// Задержка при скрытии màin window toolbar.
        /// </summary>
        private const string TOP_TOOLBAR_HIDE_DELAY = "TopToolbarHideDelay";

        /// <summary>
        /// Default PTT toolbar hide delay.
        /// </summary>
        private const int DEFAULT_TOP_TOOLBAR_HIDE_DELAY = 5000;

        /// <summary>
        ///Key to cancel waiting for License Manager message
        /// </summary>
        private const string LICENSE_TOOL_WAITING_TIMEOUT_IN_MILLISECONDS = "LicenseToolWaitingTimeoutInMilliseconds";

        /// <summary>
        /// Default license manager waiting timeout
        /// </summary>
        private const int DEFAULT_LICENSE_TOOL_WAITING_TIMEOUT_IN_MILLISECONDS = 300000; //5 minutes

        /// <summary>
        /// Максимальное количество хранимых тревог
        /// </summary>
        private const string MAX_ALERT_COUNT = "MaxAlertCount";
        /// <summary>
        /// дефолтное значение для количества тревог
        /// </summary>
        private const int DEFAULT_MAX_ALERT_COUNT = 20;

        /// <summary>
        /// Задержка(в секундах) между появлением тревожного окна и началом предпросмотра
        /// </summary>
        private const string ALERT_PREVIEW_DURATION = "AlertPreviewDuration";

        private const int DEFAULT_ALERT_PREVIEW_DURATION = 15;
        
        /// <summary>
        /// Максимальный зум друг относительно друга двух окон предпросмотра(основного и дополнительного, т.н виндовов 1 и 2)
        /// </summary>
        private const string MAX_ALERT_PREVIEW_WINDOW_ZOOM = "MaxAlertPreviewWindowZoom";

        private const int DEFAULT_MAX_ALERT_PREVIEW_WINDOW_ZOOM = 5;

        /// <summary>
        /// Размер окна предпросмотра(в %) относительно основного окна
        /// </summary>
        private const string ALERT_PREVIEW_SIZE = "AlertPreviewSize";

        private const int DEFAULT_ALERT_PREVIEW_SIZE = 30;

        /// <summary>
        /// Коэффициент, на который нужно домножить размер основного окна предпросмотра тревог для получения размера
        /// окна, к котором поя вляется полная картинка 
        /// Разумные значения: 3-5
        /// </summary>
        private const string MULTIPLIER_ALERT_PREVIEW_WINDOW_ZOOM = "MultiplierAlertPreviewWindowZoom";

        private const int DEFAULT_MULTIPLIER_ALERT_PREVIEW_WINDOW_ZOOM = 3;

        /// <summary>
        /// HardwareAcceleration
        /// </summary>
        private const string HARDWARE_ACCELERATION = "HardwareAcceleration";

        private const bool DEFAULT_HARDWARE_ACCELERATION = true;

        /// <summary>
        /// Show rendering statistics
        /// </summary>
        private const string SHOW_RENDERING_STATISTICS = "ShowRenderingStatistics";

        /// <summary>
        /// CheckNGPServices
        /// </summary>
        private const string CHECK_NGP_SERVICES = "CheckNGPServices";

        private const bool DEFAULT_SHOW_RENDERING_STATISTICS = false;
        /// <summary>
        /// Дефолтное значение для флага запуска проверки запущенных сервисов.
        /// </summary>
        private const bool DEFAULT_CHECK_NGP_SERVICES = true;

        #endregion Default Configuration Properties

        /// <summary>
        /// Номер сборки клиента.
        /// </summary>
        private const string GOODS_ID = "GoodsId";
        
        private const string DEFAULT_GOODS_ID = "";

        private const string MAP_SLIDE_ANIMATION_TIME = "MapSlideAnimationTime";

        private const int DEFAULT_MAP_SLIDE_ANIMATION_TIME = 300;
        
        private const string CAMERA_SELECT_ANIMATION_TIME = "CameraSelectAnimationTime";

        private const int DEFAULT_CAMERA_SELECT_ANIMATION_TIME = 300;

        private const string LINK_LINE_ANIMATION_TIME = "LinkLineAnimationTime";

        private const int DEFAULT_LINK_LINE_ANIMATION_TIME = 1000;

        private const string MAP_TOP_VIEWPORT_POSITION_ANIMATION_SPEED = "MapTopViewportPositionAnimationSpeed";

        private const int DEFAULT_MAP_TOP_VIEWPORT_POSITION_ANIMATION_SPEED = 40;

        private const string MAP_IMAGE_ZOOM_ANIMATION_SPEED = "MapImageZoomAnimationSpeed";

        private const int DEFAULT_MAP_IMAGE_ZOOM_ANIMATION_SPEED = 80;

        private const string MAP_ONLY_VIEW_MODE_TRANSFORMATION_TIME = "MapOnlyViewModeTransformationTime";

        private const int DEFAULT_MAP_ONLY_VIEW_MODE_TRANSFORMATION_TIME = 300;

        private const string SLIDE_BUTTON_ANIMATION_TIME = "SlideButtonAnimationTime";

        private const int DEFAULT_SLIDE_BUTTON_ANIMATION_TIME = 300;

        private const string IMMERSION_MODE_TRANSFORMATION_TIME = "ImmersionModeTransformationTime";

        private const int DEFAULT_IMMERSION_MODE_TRANSFORMATION_TIME = 300;

        private const string MAP_IMAGE_MAX_SIZE_IN_PIXELS = "MapImageMaxSizeInPixels";

        private const int DEFAULT_MAP_IMAGE_MAX_SIZE_IN_PIXELS = 4000000;

        private const int TRIES_TO_RELOAD_CONFIG_FILE = 3;

        #endregion Constants

        #region Fields

        private AppSettingsSection _userSection;
        private Configuration _configuration;
        private readonly string _currentUserSectionName;
        private int _lastsTriesToReloadConfig;

        #endregion Fields
        
        #region Public methods

        /// <summary>
        /// Reads the per-user configuration merged over the exe configuration. If the user file is
        /// corrupt, it is deleted and opened once more; a second failure propagates out of the
        /// constructor.
        /// </summary>
        /// <param name="monitorChanges">true rereads the settings whenever another process saves them, and raises ConfigurationChanged.</param>
        public ConfigurationStorage(bool monitorChanges = false) 
        {
            // read configuration
            try
            {
                _configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            }
            catch (ConfigurationErrorsException e)
            {
                Guard.RegisterException(e, "[ConfigurationStorage] : ConfigurationStorage - an error occurred in attempt to read user configuration. Trying to use default settings.");
                string filename = string.Empty;
                if (!string.IsNullOrEmpty(e.Filename))                
                {
                    filename = e.Filename;
                }
                else 
                {
                    // When the top-level exception carries no file name, the one from the inner
                    // exception is used. If neither has a name, nothing is deleted and the retry
                    // will most likely fail the same way.
                    var configurationException = e.InnerException as ConfigurationErrorsException;
                    if (configurationException != null && !string.IsNullOrEmpty(configurationException.Filename)) 
                    {
                        filename = configurationException.Filename;
                    }
                }

                // Deleting the unreadable user file discards all of that user's saved values. The
                // reopen below then starts from application defaults and reports IsFirstExecution as true.
                if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
                {
                    File.Delete(filename);
                }

                // Try to read configuration once more.
                _configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            }

            //используем именованную секцию для записи настроек конкретного приложения. 
            //При этом добавляем или убираем значения из хранилища в зависимости от их применимости к текущему продукту.
            //Это позволит сохранить идентичность интерфейсов в разных приложениях, в том числе их реалзациям
            //IApplicationStorage и ISettingsStorage.
            // HasFile is not used: Mono answers true for the user level before the user file exists.
            IsFirstExecution = !File.Exists(_configuration.FilePath);
            // The section name must be resolved before the section is read. Upgrade and Save both
            // rely on this exact name to find and store the user values.
            _currentUserSectionName = getUserSectionName();
            _userSection = getUserSection(_configuration, _currentUserSectionName);

            // Upgrade runs only when no user file exists yet. It runs before defaults are filled
            // in, so that imported values win over the defaults added below.
            if (IsFirstExecution)
            {
                tryUpgradeFromPreviousVersion();
            }

            // Every key read by RefreshUserSettings must exist. Otherwise the Settings indexer
            // returns null and .Value throws, so this call has to stay before RefreshUserSettings.
            checkUserSectionAndSetFirstlyCreatedFlags(_userSection);
            RefreshUserSettings();

            // The values below come from the application's appSettings, not from the user section.
            // They are read only once, so changing the file needs a restart.
            GoodsId = getStringValue(GOODS_ID, DEFAULT_GOODS_ID);
            ApplicationScreen = getApplicationScreen();
            IsAssertWindowAllowed = getBoolValue(SHOW_ASSERT_WINDOWS, false);
            IsCursorAllowed = getBoolValue(SHOW_CURSOR, true);
            AlertPreviewDuration = getIntValue(ALERT_PREVIEW_DURATION, DEFAULT_ALERT_PREVIEW_DURATION);
            MaxAlertCount = getIntValue(MAX_ALERT_COUNT, DEFAULT_MAX_ALERT_COUNT);
            MaxAlertPreviewWindowZoom = getIntValue(MAX_ALERT_PREVIEW_WINDOW_ZOOM, DEFAULT_MAX_ALERT_PREVIEW_WINDOW_ZOOM);
            AlertPreviewSize = getIntValue(ALERT_PREVIEW_SIZE, DEFAULT_ALERT_PREVIEW_SIZE);
            MultiplierAlertPreviewWindowZoom = getIntValue(MULTIPLIER_ALERT_PREVIEW_WINDOW_ZOOM, DEFAULT_MULTIPLIER_ALERT_PREVIEW_WINDOW_ZOOM);
            AnimationTimerInterval = getIntValue(ANIMATION_TIMER_INTERVAL, DEFAULT_ANIMATION_TIMER_INTERVAL);
            FSAASamples = getIntValue(FSAA_SAMPLES, DEFAULT_FSAA_SAMPLES);
            HideDelayOfTopToolbar = getIntValue(TOP_TOOLBAR_HIDE_DELAY, DEFAULT_TOP_TOOLBAR_HIDE_DELAY);
            LicenseToolWaitingTimeoutInMilliseconds = getIntValue(LICENSE_TOOL_WAITING_TIMEOUT_IN_MILLISECONDS, DEFAULT_LICENSE_TOOL_WAITING_TIMEOUT_IN_MILLISECONDS);
            DefaultThemeName = getStringValue(THEME_NAME, DEFAULT_THEME_NAME);
            OEMFilename = getStringValue(OEM_FILENAME, DEFAULT_OEM_FILENAME);
            Localization = getStringValue(LOCALIZATION, DEFAULT_LOCALIZATION);
            IsHardwareAcceleration = getBoolValue(HARDWARE_ACCELERATION, DEFAULT_HARDWARE_ACCELERATION);
            ShowRenderingStatistics = getBoolValue(SHOW_RENDERING_STATISTICS, DEFAULT_SHOW_RENDERING_STATISTICS);
            CheckNGPServices = getBoolValue(CHECK_NGP_SERVICES, DEFAULT_CHECK_NGP_SERVICES);
            DeltaToDetectAbsenceOfArchiveRecord = getIntValue(DELTA_TO_DETECT_ABSENCE_OF_ARCHIVE_RECORD,
                                                   DEFAULT_DELTA_TO_DETECT_ABSENCE_OF_ARCHIVE_RECORD);
            MapSlideAnimationTime = getIntValue(MAP_SLIDE_ANIMATION_TIME, DEFAULT_MAP_SLIDE_ANIMATION_TIME);
            CameraSelectAnimationTime = getIntValue(CAMERA_SELECT_ANIMATION_TIME, DEFAULT_CAMERA_SELECT_ANIMATION_TIME);
            LinkLineAnimationTime = getIntValue(LINK_LINE_ANIMATION_TIME, DEFAULT_LINK_LINE_ANIMATION_TIME);
            MapTopViewportPositionAnimationSpeed = getIntValue(MAP_TOP_VIEWPORT_POSITION_ANIMATION_SPEED,
                                                        DEFAULT_MAP_TOP_VIEWPORT_POSITION_ANIMATION_SPEED);
            MapImageZoomAnimationSpeed = getIntValue(MAP_IMAGE_ZOOM_ANIMATION_SPEED, DEFAULT_MAP_IMAGE_ZOOM_ANIMATION_SPEED);
            MapOnlyViewModeTransformationTime = getIntValue(MAP_ONLY_VIEW_MODE_TRANSFORMATION_TIME,
                                                        DEFAULT_MAP_ONLY_VIEW_MODE_TRANSFORMATION_TIME);
            SlideButtonAnimationTime = getIntValue(SLIDE_BUTTON_ANIMATION_TIME, DEFAULT_SLIDE_BUTTON_ANIMATION_TIME);
            ImmersionModeTransformationTime = getIntValue(IMMERSION_MODE_TRANSFORMATION_TIME,
                                                        DEFAULT_IMMERSION_MODE_TRANSFORMATION_TIME);
            MapImageMaxSizeInPixels = getIntValue(MAP_IMAGE_MAX_SIZE_IN_PIXELS,
                                                  DEFAULT_MAP_IMAGE_MAX_SIZE_IN_PIXELS);
            AutoLogonTimeoutBetweenReconnects = getIntValue(AUTOLOGON_TIMEOUT_BETWEEN_RECONNECTS,
                                                 DEFAULT_AUTOLOGON_TIMEOUT_BETWEEN_RECONNECTS);
            AutoLogonNumberOfTries = getIntValue(AUTOLOGON_NUMBER_OF_TRIES, DEFAULT_AUTOLOGON_NUMBER_OF_TRIES);
            readApplicationSettings();
            if (monitorChanges)
            {
                startMonitoringChanges();
            }
            // The retry budget is set last, so Save does not write before the constructor ends;
            // the upgrade above writes its imported values through trySave.
            _lastsTriesToReloadConfig = TRIES_TO_RELOAD_CONFIG_FILE;
        }

        /// <summary>
        /// Имя пользователя.
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// Хост.
        /// </summary>
        public HostName HostName { get; set; }
        /// <summary>
        /// Представление объекта элементов пользовательского интерфейса, параметры которых необходимо сохранить.
        /// </summary>
        public string FormArangements { get; set; }
        /// <summary>
        /// Хост для выполнения автологона.
        /// </summary>
        public string AutoLogonHost { get; set; }
        /// <summary>
        /// Логин для выполнения автологона.
        /// </summary>
        public string AutoLogonLogin { get; set; }
        /// <summary>
        /// Пароль для выполнения автологона.
        /// </summary>
        public string AutoLogonPassword { get; set; }
        /// <summary>
        /// Флаг выполнения атологона.
        /// </summary>
        public bool AutoLogonFlag { get; set; }
        /// <summary>
        /// Флаг использования полноэкранного режима окна на основном мониторе.
        /// </summary>
        public bool UseFullScreenOnMainMonitor { get; set; }
        /// <summary>
        /// Флаг использования полноэкранного режима окна на дополнительных мониторах.
        /// </summary>
        public bool UseFullScreenOnAdditionMonitors { get; set; }
        /// <summary>
        /// Путь к папке для экспорта видео.
        /// </summary>
        public string EntryPathToDirectoryOfExportingVideo { get; set; }
        /// <summary>
        /// Путь к папке экспорта кадра изображения.
        /// </summary>
        public string EntryPathToDirectoryOfExportingSnapshot { get; set; }
        /// <summary>
        /// Сохранять ли текущий кадр при переходе в режим архива.
        /// </summary>
        public bool ExportSnapshotOnFreeze { get; set; }

        #endregion Public methods

        #region Configuration

        ///<summary>
        /// Номер сборки клиента.
        ///</summary>
        public string GoodsId { get; private set; }

        /// <summary>
        /// Screen of main window.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance", Justification = "Requires refactoring")]
        public Screen ApplicationScreen { get; private set; }

        /// <summary>
        /// Gets value of "ShowAssertWindows" flag.
        /// </summary>
        public bool IsAssertWindowAllowed { get; private set; }

        /// <summary>
        /// Gets value of "ShowCursor" flag.
        /// </summary>
        public bool IsCursorAllowed { get; private set; }

        /// <summary>
        /// Задержка между началом оповещения о попадании тревоглы в очередь отображения и началом показом видео по ней.
        /// </summary>
        public int AlertPreviewDuration { get; private set; }

        /// <summary>
        /// Максимальное количество тревог, разрешенных приложением. 
        /// </summary>
        public int MaxAlertCount { get; private set; }

        /// <summary>
        /// Максимальное соотношение размеров окон предпросмотра при подключении ко второму монитору.
        /// </summary>
        public int MaxAlertPreviewWindowZoom { get; private set; }

        /// <summary>
        /// Размер предпросмотра тревожного окна: empирическое процентное отношение размера предпросмотра тревожного окна к размерам основного окна
        /// </summary>
        public int AlertPreviewSize { get; private set; }

        /// <summary>
        /// Домножитель тревожного окна
        /// </summary>
        public int MultiplierAlertPreviewWindowZoom { get; private set; }

        /// <summary>
        /// The frequency of running the animation timers.
        /// </summary>
        public int AnimationTimerInterval { get; private set; }

        /// <summary>
        /// Степень сглаживания.
        /// </summary>
        public int FSAASamples { get; private set; }

        /// <summary>
        /// Время, после которого, toolbar на главной форме скроется.
        /// </summary>
        public int HideDelayOfTopToolbar { get; private set; }

        /// <summary>
        /// Таймаут ампортирования лицензии, в течении которого, лицензию необходимо очистить в License Manager's GUI.
        /// </summary>
        public int LicenseToolWaitingTimeoutInMilliseconds { get; private set; }

        /// <summary>
        /// дефолтная тема
        /// </summary>
        public string DefaultThemeName { get; private set; }

        /// <summary>
        /// фон, который накладывается при подключении клиентов(например, для добавления лого)
        /// </summary>
        public string OEMFilename { get; private set; }

        /// <summary>
        /// Локализация: на данный момент поддерживается Rus или Eng
        /// </summary>
        public string Localization { get; private set; }

        /// <summary>
        /// Аппаратное ускорение.
        /// </summary>
        public bool IsHardwareAcceleration { get; private set; }

        /// <summary>
        /// Отображение статистики отрисовки.
        /// </summary>
        public bool ShowRenderingStatistics { get; private set; }
 
        /// <summary>
        /// Флаг проверки запущенных сервисов.
        /// </summary>
        public bool CheckNGPServices { get; private set; } 
        #endregion Configuration

        /// <summary>
        /// Gets a value indicating whether configuration file has been firstly created on current user login.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is first user execution; otherwise, <c>false</c>.
        /// </value>
        public bool IsFirstExecution { get; private set; }

        /// <summary>
        /// Gets a value indicating whether isExport settings have been firstly created on current user login.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is export settings were created; otherwise, <c>false</c>.
        /// </value>
        public bool IsExportSettingsCreatedAtThisRun { get; private set; }

        /// <summary>
        /// Gets a value indicating количество миллисекунд в прошлое, за которое проверяется наличие записи в архиве
        /// во время выполнения EALERT'а.
        /// </summary>
        /// <value>
        /// The delta to detect absence of archive record.
        /// </value>
        public int DeltaToDetectAbsenceOfArchiveRecord { get; private set; }

        public int MapSlideAnimationTime { get; private set; }

        public int CameraSelectAnimationTime { get; private set; }

        public int LinkLineAnimationTime { get; private set; }

        public int MapTopViewportPositionAnimationSpeed { get; private set; }

        public int MapImageZoomAnimationSpeed { get; private set; }

        public int MapOnlyViewModeTransformationTime { get; private set; }

        public int SlideButtonAnimationTime { get; private set; }

        public int ImmersionModeTransformationTime { get; private set; }

        public int MapImageMaxSizeInPixels { get; private set; }

        /// <summary>
        /// Задержка(в миллисекундах) перед следующим подключением на случай, если AutologonNumberOfTries != 0.
        /// </summary>
        public int AutoLogonTimeoutBetweenReconnects { get; private set; }

        /// <summary>
        /// Количество дополнительных  подключений при AutologonNumberOfTries != 0.
        /// Если AutologonNumberOfTries = 0, то после первой неудачной попытки подключения произойдет Connect Fail. 
        /// Если AutologonNumberOfTries = 2, то после первой неудачной попытки подключения будет произведена еще 2(если они не выйдут успешно) 
        /// и только потом Connect Fail.
        /// </summary>
        public int AutoLogonNumberOfTries { get; private set; }

		/// <summary>
		/// Обновить параметры пользователя из хранилища настроек.
		/// </summary>
		public void RefreshUserSettings()
		{
            // Assumes checkUserSectionAndSetFirstlyCreatedFlags has already added every key. A
            // missing key throws NullReferenceException here.
            UserName = _userSection.Settings[USER_NAME].Value;
            HostName = HostName.FromString(_userSection.Settings[HOST_NAME].Value);
            FormArangements = _userSection.Settings[FORM_ARRANGEMENTS].Value;
            AutoLogonHost = _userSection.Settings[HOST_VALUE_NAME].Value;
            AutoLogonLogin = CryptoHelper.DecodeFromBase64(_userSection.Settings[LOGIN_VALUE_NAME].Value);
            AutoLogonPassword = unprotectPassword(_userSection.Settings[PASSWORD_VALUE_NAME].Value);
			bool autologonFlag;
			// TryParse leaves false on unparsable text. For example, "yes" reads as false rather
			// than throwing.
			bool.TryParse(_userSection.Settings[AUTOLOGON_VALUE_NAME].Value, out autologonFlag);
			AutoLogonFlag = autologonFlag;
			bool useFullScreenOnMainMonitor;
			bool.TryParse(_userSection.Settings[FULL_SCREEN_ON_MAIN].Value, out useFullScreenOnMainMonitor);
			UseFullScreenOnMainMonitor = useFullScreenOnMainMonitor;
			bool useFullScreenOnAdditionMonitors;
			bool.TryParse(_userSection.Settings[FULL_SCREEN_ON_ADDITION].Value, out useFullScreenOnAdditionMonitors);
            UseFullScreenOnAdditionMonitors = useFullScreenOnAdditionMonitors;
            EntryPathToDirectoryOfExportingVideo = _userSection.Settings[ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_VIDEO].Value;
            EntryPathToDirectoryOfExportingSnapshot = _userSection.Settings[ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_SNAPSHOT].Value;
            bool exportSnapshotOnFreeze;
            bool.TryParse(_userSection.Settings[EXPORT_SNAPSHOT_ON_FREEZE].Value, out exportSnapshotOnFreeze);
            ExportSnapshotOnFreeze = exportSnapshotOnFreeze;
            refreshOtherUserSettings();
		}

        /// <summary>
        /// Сохранить поля в хранилище настроек из объекта-приложения.
        /// </summary>
        public void Save() 
        {
            // Each pass copies the properties into the section, then tries to save. On failure it
            // reopens the file and tries again. After TRIES_TO_RELOAD_CONFIG_FILE (3) consecutive
            // failures the budget stays at 0, and later calls write nothing and report no error.
            while (_lastsTriesToReloadConfig > 0)
            {
                // The section is refilled on every pass, because reloadConfigFile replaces
                // _userSection with a fresh instance that has no unsaved values.
                setUserSectionSettings();
                
                // trySave - OK, return;
                if (trySave())
                {
                    // After a successful save the file exists, so IsFirstExecution normally
                    // becomes false. The retry budget is then restored to 3.
                    IsFirstExecution = !File.Exists(_configuration.FilePath);
                    _lastsTriesToReloadConfig = TRIES_TO_RELOAD_CONFIG_FILE;
                    onConfigurationChanged();
                    return;
                }

                // repeat config reloading and saving.
                reloadConfigFile();

                _lastsTriesToReloadConfig--;
            }
        }

        /// <summary>
        /// Gets the application data folder path.
        /// </summary>
        /// <returns>The application data folder path.</returns>
        public static string GetAppDataFolderPath()
        {
       
            // Example: the local application data folder + "\NorviVio\" + product name. This
            // throws ApplicationException when no product name can be found.
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + Path.DirectorySeparatorChar +
                                         "NorviVio" + Path.DirectorySeparatorChar +
                                         getProductName();
        }

        /// <summary>
        /// Gets the application name (used for application data store).
        /// </summary>
        /// <returns>The application's name.</returns>
        private static string getProductName()
        {
            string productName;
            // The entry assembly's AssemblyProduct attribute takes precedence. appSettings
            // "ProductName" is used only when that attribute is absent or empty.
            if (!tryGetProductNameFromEntryAssembly(out productName))
            {
                // If "ProductName" has not been setted at Entry assembly use app.config AppSettings' product name.
                productName = ConfigurationManager.AppSettings[PRODUCT_NAME_PROPERTY];
            }

            if (string.IsNullOrEmpty(productName))
            {
                throw new ApplicationException("Cannot get product name. It must be defined in application assembly or configuration file.");
            }

            return productName;
        }

        /// <summary>
        /// Tries to get product name from entry assembly.
        /// </summary>
        /// <param name="product">Product assembly value.</param>
        /// <returns></returns>
        private static bool tryGetProductNameFromEntryAssembly(out string product)
        {
            product = null;
            var entryAssemply = Assembly.GetEntryAssembly();
            // GetEntryAssembly returns null when managed code is hosted from unmanaged code, for
            // example under some test runners.
            if (entryAssemply == null)
            {
                return false;
            }

            object[] appAttr = entryAssemply.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            if (appAttr.Length > 0)
            {
                product = ((AssemblyProductAttribute)appAttr[0]).Product;
            }

            return !string.IsNullOrEmpty(product);
        }

        /// <summary>
        /// A key that is present must hold "True"/"False" in any case. Other text makes bool.Parse
        /// throw, which fails the constructor.
        /// </summary>
        private bool getBoolValue(string configSectionName, bool defaultValue)
        {
            var setting = _configuration.AppSettings.Settings[configSectionName];
            if (setting != null)
            {
                return bool.Parse(setting.Value);
            }

            return defaultValue; 
        }

        /// <summary>
        /// A key that is present but not an integer throws a FormatException; an out-of-range value
        /// throws an OverflowException. Only an absent key falls back to the default.
        /// </summary>
        private int getIntValue(string configSectionName, int defaultValue)
        {
            var setting = _configuration.AppSettings.Settings[configSectionName];
            if (setting != null)
            {
                return int.Parse(setting.Value);
            }

            return defaultValue; 
        }

        private string getStringValue(string configSectionName, string defaultValue)
        { 
            var setting = _configuration.AppSettings.Settings[configSectionName];
            if (setting != null)
            {
                return setting.Value;
            }

            return defaultValue;
        }

        private Screen getApplicationScreen()
        {
            var applicationScreen = Screen.PrimaryScreen;
            
            chooseApplicationScreenIfDebug(ref applicationScreen);

            return applicationScreen;
        }

        /// <summary>
        /// In Release builds, calls to this method are removed, so the primary screen is always
        /// used.
        /// </summary>
        [Conditional("DEBUG")]
        private void chooseApplicationScreenIfDebug(ref Screen applicationScreen)
        {
            // Use primary screen.
            if (getBoolValue(USE_PRIMARY_SCREEN, false))
            {
                return;
            }

            // Picks the first non-primary screen. With a single monitor, the primary screen is
            // kept.
            foreach (var screen in Screen.AllScreens)
            {
                if (!screen.Primary)
                {
                    applicationScreen = screen;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Retrieves the name of user settings' configuration section basing on current application name and its suffix.
        /// </summary>
        /// <returns>Name of settings section.</returns>
        private static string getUserSectionName()
        {
            var userSectionName = USER_SECTION_NAME;

            try
            {
                var environment = ServiceLocator.GetInstance<IApplicationEnvironment>();
                // A resolver that returns null gives the plain "UserSettings". If the lookup
                // throws, the exception is logged and the same plain name is used.
                userSectionName = string.Format("{0}{1}", USER_SECTION_NAME, environment == null ? string.Empty : environment.ApplicationSuffix);
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[ConfigurationStorage].[getUserSectionName]. Exception on getting user section name.");
            }
            
            return userSectionName;
        } 

        private static AppSettingsSection getUserSection(Configuration configuration, string userSectionName)
        {
            var userSection = configuration.Sections[userSectionName] as AppSettingsSection;
            if (userSection == null)
            {
                userSection = new AppSettingsSection();

			    // MachineToLocalUser lets the new section be written into the per-user file, not
			    // only into the exe configuration.
			    userSection.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
                configuration.Sections.Add(userSectionName, userSection);
            }

            return userSection;
        }

        /// <summary>
        /// Adds any missing user key with its default, leaving existing values alone. The export
        /// flag becomes true if any of the three export keys had to be created during this run.
        /// </summary>
        private void checkUserSectionAndSetFirstlyCreatedFlags(AppSettingsSection existentSection)
        {
            IsExportSettingsCreatedAtThisRun = false;
            if (existentSection.Settings[USER_NAME] == null)
            {
				existentSection.Settings.Add(USER_NAME, DEFAULT_USER_NAME);
            }

            if (existentSection.Settings[HOST_NAME] == null)
            {
                existentSection.Settings.Add(HOST_NAME, DEFAULT_HOST_NAME);
            }

            if (existentSection.Settings[FORM_ARRANGEMENTS] == null)
            {
                existentSection.Settings.Add(FORM_ARRANGEMENTS, string.Empty);
            }

            if (existentSection.Settings[HOST_VALUE_NAME] == null)
            {
                existentSection.Settings.Add(HOST_VALUE_NAME, string.Empty);
            }

            if (existentSection.Settings[LOGIN_VALUE_NAME] == null)
            {
                existentSection.Settings.Add(LOGIN_VALUE_NAME, string.Empty);
            }

            if (existentSection.Settings[PASSWORD_VALUE_NAME] == null)
            {
                existentSection.Settings.Add(PASSWORD_VALUE_NAME, string.Empty);
            }

            if (existentSection.Settings[AUTOLOGON_VALUE_NAME] == null)
            {
                existentSection.Settings.Add(AUTOLOGON_VALUE_NAME, DEFAULT_AUTOLOGON_VALUE);
            }

            if (existentSection.Settings[FULL_SCREEN_ON_MAIN] == null)
            {
                existentSection.Settings.Add(FULL_SCREEN_ON_MAIN, DEFAULT_FULL_SCREEN_VALUE);
            }

            if (existentSection.Settings[FULL_SCREEN_ON_ADDITION] == null)
            {
				existentSection.Settings.Add(FULL_SCREEN_ON_ADDITION, DEFAULT_FULL_SCREEN_VALUE);
            }

            if (existentSection.Settings[ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_VIDEO] == null)
            {
                IsExportSettingsCreatedAtThisRun = true;

                // The default export folder is Documents\NorviVio\Export. It is empty when the
                // Documents path cannot be resolved.
                existentSection.Settings.Add(ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_VIDEO,
                                             tryAddMyDocumentsPath(DEFAULT_LOCAL_PATH_EXPORT_DIRECTORY));
            }

            if (existentSection.Settings[ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_SNAPSHOT] == null)
            {
                IsExportSettingsCreatedAtThisRun = true;

                existentSection.Settings.Add(ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_SNAPSHOT,
                                             tryAddMyDocumentsPath(DEFAULT_LOCAL_PATH_EXPORT_DIRECTORY));
            }

            if (existentSection.Settings[EXPORT_SNAPSHOT_ON_FREEZE] == null)
            {
                IsExportSettingsCreatedAtThisRun = true;

                existentSection.Settings.Add(EXPORT_SNAPSHOT_ON_FREEZE, DEFAULT_EXPORT_SNAPSHOT_ON_FREEZE);
            }

            addMissingOtherUserSettings(existentSection);
        }

        /// <summary>
        /// Copies the UserSettings sections from the most recently written user.config under the
        /// parent folder. It then deletes every sibling directory except the current one.
        /// </summary>
        private void tryUpgradeFromPreviousVersion()
        {
            try
            {
                var dirName = Path.GetDirectoryName(_configuration.FilePath);
                var appDataUserDir = new DirectoryInfo(dirName).Parent;
                FileInfo previousVersionConfigFile = null;
                foreach (var configFile in appDataUserDir.GetFiles("user.config", SearchOption.AllDirectories))
                {
                    // Picks the newest file by LastWriteTime. The search is recursive, so the
                    // current folder is included too.
                    if (previousVersionConfigFile == null || previousVersionConfigFile.LastWriteTime < configFile.LastWriteTime)
                    {
                        previousVersionConfigFile = configFile;
                    }
                }

                if (previousVersionConfigFile != null)
                {
                    var configDoc = new XmlDocument();
                    configDoc.Load(previousVersionConfigFile.FullName);
                    // Matches only the section named for the current application, including its
                    // suffix.
                    var configSections = configDoc.DocumentElement.GetElementsByTagName(_currentUserSectionName);
                    foreach (XmlNode configSection in configSections)
                    {
                        var section = getUserSection(_configuration, configSection.LocalName);
                        foreach (var childNode in configSection.ChildNodes)
                        {
                            var element = (XmlElement)childNode;
                            // Settings.Add onto a key that already exists joins the values with
                            // commas, so this is expected to run before defaults are added.
                            section.Settings.Add(element.GetAttribute("key"), element.GetAttribute("value"));
                        }
                    }

                    // The imported values are written directly here. If that write fails, the
                    // older version folders are kept.
                    if (!trySave())
                    {
                        return;
                    }
                    ConfigurationManager.RefreshSection(_currentUserSectionName);
                }

                foreach (var dir in appDataUserDir.GetDirectories())
                {
                    if (dir.FullName != dirName)
                    {
                        // Deletes the older version folders recursively. Any failure is logged
                        // through LogAndFail and the upgrade is abandoned.
                        dir.Delete(true);
                    }
                }
            }
            catch (Exception exc) 
            {
                Guard.LogAndFail("[ConfigurationStorage]: upgrade from previous configuration failed, {0}", exc);
            }
        }

        /// <summary>
        /// Ignores localPath and always uses DEFAULT_LOCAL_PATH_EXPORT_DIRECTORY.
        /// </summary>
        private static string tryAddMyDocumentsPath(string localPath)
        {
            string MyDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!string.IsNullOrEmpty(MyDocumentsPath))
            {
                return Path.Combine(MyDocumentsPath, DEFAULT_LOCAL_PATH_EXPORT_DIRECTORY);
            }

            return string.Empty;
        }

        /// <summary>
        /// Transfers field values to settings file.
        /// </summary>
		private void setUserSectionSettings()
		{
            // Each key must already exist in the section; otherwise the indexer returns null and
            // this assignment throws.
            _userSection.Settings[USER_NAME].Value = UserName;
            _userSection.Settings[HOST_NAME].Value = HostName.ToString();
            _userSection.Settings[FORM_ARRANGEMENTS].Value = FormArangements;
            _userSection.Settings[HOST_VALUE_NAME].Value = AutoLogonHost;
            _userSection.Settings[LOGIN_VALUE_NAME].Value = CryptoHelper.EncodeStrginToBase64(AutoLogonLogin);
            _userSection.Settings[PASSWORD_VALUE_NAME].Value = protectPassword(AutoLogonPassword);
			_userSection.Settings[AUTOLOGON_VALUE_NAME].Value = AutoLogonFlag ? bool.TrueString : bool.FalseString;
			_userSection.Settings[FULL_SCREEN_ON_MAIN].Value = UseFullScreenOnMainMonitor ? bool.TrueString : bool.FalseString;
			_userSection.Settings[FULL_SCREEN_ON_ADDITION].Value = UseFullScreenOnAdditionMonitors ? bool.TrueString : bool.FalseString;
            _userSection.Settings[ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_VIDEO].Value = EntryPathToDirectoryOfExportingVideo;
            _userSection.Settings[ENTRY_PATH_TO_DIRECTORY_OF_EXPORTING_SNAPSHOT].Value = EntryPathToDirectoryOfExportingSnapshot;
            _userSection.Settings[EXPORT_SNAPSHOT_ON_FREEZE].Value = ExportSnapshotOnFreeze ? bool.TrueString : bool.FalseString;
            setOtherUserSectionSettings();
		}

        /// <summary>
        /// Encrypts the autologon password for the current Windows user before it is written to the settings file.
        /// </summary>
        private static string protectPassword(string password)
        {
            // Empty or null passwords skip DPAPI and go through the Base64 helper instead.
            if (string.IsNullOrEmpty(password))
            {
                return CryptoHelper.EncodeStrginToBase64(password);
            }

            // DPAPI with CurrentUser scope means the stored value can be decrypted only by the
            // same Windows user.
            var protectedBytes = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(protectedBytes);
        }

        /// <summary>
        /// Decrypts the autologon password read from the settings file; values written by earlier versions are decoded as before.
        /// </summary>
        private static string unprotectPassword(string storedValue)
        {
            if (string.IsNullOrEmpty(storedValue))
            {
                return CryptoHelper.DecodeFromBase64(storedValue);
            }

            // Values that are not Base64, or that fail DPAPI decryption, are treated as the older
            // Base64-only format.
            try
            {
                var protectedBytes = Convert.FromBase64String(storedValue);
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(protectedBytes, null, DataProtectionScope.CurrentUser));
            }
            catch (FormatException)
            {
                return CryptoHelper.DecodeFromBase64(storedValue);
            }
            catch (CryptographicException)
            {
                return CryptoHelper.DecodeFromBase64(storedValue);
            }
        }

        private  bool trySave()
        {
            try
            {
                // Minimal mode writes only the changed settings to the user file.
                _configuration.Save(ConfigurationSaveMode.Minimal);

                return true;
            }
            catch (Exception exc)
            {
                Guard.LogAndFail("[ConfigurationStorage]: Exception occurred while saving config file. {0}", exc);
                return false;
            }
        }

        /// <summary>
        /// A failed reopen is logged and the old _configuration and _userSection are kept, so the
        /// next pass retries on them.
        /// </summary>
        private void reloadConfigFile()
        {
            try
            {
                _configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                _userSection = getUserSection(_configuration, _currentUserSectionName);
                var exportSettingsCreated = IsExportSettingsCreatedAtThisRun;
                checkUserSectionAndSetFirstlyCreatedFlags(_userSection);
                IsExportSettingsCreatedAtThisRun = exportSettingsCreated;
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[ConfigurationStorage] : reloadConfigFile - an error occurred in attempt to read user configuration.");
            }
        }
    }
}
