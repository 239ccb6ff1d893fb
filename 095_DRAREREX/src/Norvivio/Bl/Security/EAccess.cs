using pbr = global::Google.Protobuf.Reflection;

namespace Norvivio.Bl.Security
{
    /// <summary>
    ///*
    ///Состояние запрета для общих функций клиентских Web приложений или настольного клиента и сервера
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum EFeatureAccess {
      /// <summary>
      ///Запретить все
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_FORBID_ALL")] FeatureAccessForbidAll = 0,
      /// <summary>
      ///Настройка устройств
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_DEVICES_SETUP")] FeatureAccessDevicesSetup = 1,
      /// <summary>
      ///Настройка архивов
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_ARCHIVES_SETUP")] FeatureAccessArchivesSetup = 2,
      /// <summary>
      ///Настройка детекторов
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_DETECTORS_SETUP")] FeatureAccessDetectorsSetup = 3,
      /// <summary>
      ///Настройка прав
      /// </summary>
      [global::System.Obsolete]
      [pbr::OriginalName("FEATURE_ACCESS_USERS_RIGHTS_SETUP")] FeatureAccessUsersRightsSetup = 4,
      /// <summary>
      ///Изменения раскладок
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_CHANGING_LAYOUTS")] FeatureAccessChangingLayouts = 5,
      /// <summary>
      ///The name the layout manager checks before editing layouts
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_CHANGING_LAYOUTS", PreferredAlias = false)] LAYOUT_EDIT = 5,
      /// <summary>
      ///The name a layout thumbnail checks before its caption can be edited
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_CHANGING_LAYOUTS", PreferredAlias = false)] ViewLayoutNames = 5,
      /// <summary>
      ///Экспорт
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_EXPORT")] FeatureAccessExport = 6,
      /// <summary>
      ///Вкладка раскладок
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_LAYOUTS_TAB")] FeatureAccessLayoutsTab = 7,
      /// <summary>
      ///The layout switcher's name (046 BaseLayoutSwitcher) for the layouts tab
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_LAYOUTS_TAB", PreferredAlias = false)] ELayoutsTab = 7,
      /// <summary>
      ///Настройки системы
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_SETTINGS_SETUP")] FeatureAccessSettingsSetup = 8,
      /// <summary>
      ///Разрешить кнопку Min/Max
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_MINMAX_BUTTON_ALLOWED")] FeatureAccessMinmaxButtonAllowed = 9,
      /// <summary>
      ///Разрешить системный журнал
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_SYSTEM_JOURNAL")] FeatureAccessSystemJournal = 10,
      /// <summary>
      ///The name the notification panel checks before showing its journal button
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_SYSTEM_JOURNAL", PreferredAlias = false)] JournalView = 10,
      /// <summary>
      ///Управление доменом
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_DOMAIN_MANAGING_OPS")] FeatureAccessDomainManagingOps = 11,
      /// <summary>
      ///Добавить камеру в раскладку в мониторинге
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_ADD_CAMERA_TO_LAYOUT_IN_MONITORING")] FeatureAccessAddCameraToLayoutInMonitoring = 12,
      /// <summary>
      ///Разрешительный поиск для роли "Проверяющие"
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_SEARCH")] FeatureAccessSearch = 13,
      /// <summary>
      ///Разрешить редактирование пресетов PTZ, добавление и изменение адаптера внешней геометрии
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_EDIT_PTZ_PRESETS")] FeatureAccessEditPtzPresets = 14,
      /// <summary>
      ///The name the telemetry controller gives it: the preset panel's add, edit and remove buttons
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_EDIT_PTZ_PRESETS", PreferredAlias = false)] PresetPanel = 14,
      /// <summary>
      ///Разрешить программирование
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_PROGRAMMING_SETUP")] FeatureAccessProgrammingSetup = 15,
      /// <summary>
      ///Веб-вход
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_WEB_UI_LOGIN")] FeatureAccessWebUiLogin = 16,
      /// <summary>
      ///Разрешить кнопку меню камеры
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_BUTTON_MENU_CAMERA")] FeatureAccessAllowButtonMenuCamera = 18,
      /// <summary>
      ///Разрешить показ надписей
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_TITLES")] FeatureAccessAllowShowTitles = 19,
      /// <summary>
      ///The name the video channel menu checks before showing custom text sources
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_TITLES", PreferredAlias = false)] ShowCustomText = 19,
      /// <summary>
      ///Показывать сообщения об ошибках
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_SHOW_ERROR_MESSAGES")] FeatureAccessShowErrorMessages = 20,
      /// <summary>
      ///Роль группы охраны
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_IS_GUARD_ROLE")] FeatureAccessIsGuardRole = 21,
      /// <summary>
      ///Право на удаление из архива
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_DELETE_RECORDS")] FeatureAccessAllowDeleteRecords = 22,
      /// <summary>
      ///Право на просмотр защищённого архива
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE")] FeatureAccessAllowShowPrivacyVideoInArchive = 23,
      /// <summary>
      ///Разрешение показа лиц в Live
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_FACES_IN_LIVE")] FeatureAccessAllowShowFacesInLive = 24,
      /// <summary>
      ///Разрешить несанкционированный экспорт
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_UNPROTECTED_EXPORT")] FeatureAccessAllowUnprotectedExport = 25,
      /// <summary>
      ///Распознавание фейсов в реальном времени
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_REALTIME_RECOGNITION_SETUP")] FeatureAccessRealtimeRecognitionSetup = 26,
      /// <summary>
      ///Доступ к конфиденциальным закладкам
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_CONFIDENTIAL_BOOKMARKS")] FeatureAccessConfidentialBookmarks = 27,
      /// <summary>
      ///Групповая панель
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_GROUP_PANEL")] FeatureAccessGroupPanel = 28,
      /// <summary>
      ///Панель объектов событий, Панель поиска камер по объекту
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_OBJECT_PANEL_AND_CAMERA_SEARCH_PANEL")] FeatureAccessObjectPanelAndCameraSearchPanel = 29,
      /// <summary>
      ///The names the archive selection manager checks before a range may be selected
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_EXPORT", PreferredAlias = false)] Export = 6,
      // The monitor's name (119 MonitorController) for the export right
      [pbr::OriginalName("FEATURE_ACCESS_EXPORT", PreferredAlias = false)] FaVideoArchiveFragmentsExport = 6,
      [pbr::OriginalName("FEATURE_ACCESS_PROGRAMMING_SETUP", PreferredAlias = false)] Macro = 15,
      /// <summary>
      ///The name the export checks before it lets unmasked (privacy) video out
      /// </summary>
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE", PreferredAlias = false)] AsvsDataManage = 23,
      // older contract's name, for its callers (119 ArchiveSelectionManager.cs)
      [pbr::OriginalName("FEATURE_ACCESS_DOWNLOAD")] Download = 30,
      // older contract's name, for its callers (133 CameraThumbnail)
      [pbr::OriginalName("FEATURE_ACCESS_POWER_USER")] Feature_PowerUser = 31,
      [pbr::OriginalName("FEATURE_ACCESS_GROUP_PANEL", PreferredAlias = false)] GroupsAssignToUsers = 28,
      [pbr::OriginalName("FEATURE_ACCESS_CHANGING_LAYOUTS", PreferredAlias = false)] AccessFeatureManageLayouts = 5,
      // The name 083's archive images receiver checks before it shows privacy video unmasked
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE", PreferredAlias = false)] PrivateMode = 23,
      // older contract's names, for their callers (046 Controllers/SystemToolbarController, 171 SystemToolbarController)
      [pbr::OriginalName("FEATURE_ACCESS_SYSTEM_JOURNAL", PreferredAlias = false)] Access = 10,
      [pbr::OriginalName("FEATURE_ACCESS_SYSTEM_JOURNAL", PreferredAlias = false)] ViewingSystemJournal = 10,
      [pbr::OriginalName("FEATURE_ACCESS_DEVICES_SETUP", PreferredAlias = false)] DevicesObjects = 1,
      [pbr::OriginalName("FEATURE_ACCESS_ARCHIVES_SETUP", PreferredAlias = false)] ArchiveManagement = 2,
      [pbr::OriginalName("FEATURE_ACCESS_DETECTORS_SETUP", PreferredAlias = false)] VideoAnalytics = 3,
      [pbr::OriginalName("FEATURE_ACCESS_PROGRAMMING_SETUP", PreferredAlias = false)] BatchManagement = 15,
      [pbr::OriginalName("FEATURE_ACCESS_SETTINGS_SETUP", PreferredAlias = false)] LoadBalancingSettings = 8,
      // older contract's name, for its callers (111 PreviewController)
      [pbr::OriginalName("FEATURE_ACCESS_PRIVACY_MASK_VIEW")] PrivacyMaskView = 32,
      // older contract's names, for their callers (046 ControlPanel/LayoutPanel, Controllers/SystemMenuController, FormExtenders/TopPanelExtender)
      [pbr::OriginalName("FEATURE_ACCESS_SEARCH", PreferredAlias = false)] Search = 13,
      [pbr::OriginalName("FEATURE_ACCESS_SYSTEM_JOURNAL", PreferredAlias = false)] FaAccessSystemJournal = 10,
      [pbr::OriginalName("FEATURE_ACCESS_LAYOUTS_TAB", PreferredAlias = false)] EFA_EditLayouts = 7,
      [pbr::OriginalName("FEATURE_ACCESS_MINMAX_BUTTON_ALLOWED", PreferredAlias = false)] EFA_MainMinimizeClientRight = 9,
      // older contract's name, for its callers (046 ControlPanel/LayoutPanel)
      [pbr::OriginalName("FEATURE_ACCESS_LOGIN_AS_SECURITY_CONTROL")] LoginAsSecurityControl = 33,
      // The name the notification bar checks before showing journal alarms (119 NotificationPanelManager)
      [pbr::OriginalName("FEATURE_ACCESS_SYSTEM_JOURNAL", PreferredAlias = false)] SystemJournal = 10,
      // older contract's name, for its callers (034 VideoMonitorView: the channel's send-alert button)
      [pbr::OriginalName("FEATURE_ACCESS_SEND_ALERT")] SEND_ALERT = 34,
      // The message board's name (034 MessageBoard) for the right to see privacy video
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE", PreferredAlias = false)] PrivacyVideoAccess = 23,
      // The form's names (046 Controllers/BaseFormController: creating a layout; FormExtenders/SideToolbarExtender:
      // exporting from the story board)
      [pbr::OriginalName("FEATURE_ACCESS_CHANGING_LAYOUTS", PreferredAlias = false)] Create = 5,
      [pbr::OriginalName("FEATURE_ACCESS_EXPORT", PreferredAlias = false)] FtExportBookmark = 6,
      // The video channel's names (133 VideoChannelView, AlertButtonVisibilityController) for the right to see
      // privacy video unmasked
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE", PreferredAlias = false)] MessageboardViewPrivacyProtectedCamera = 23,
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE", PreferredAlias = false)] Show_Blurred_Faces = 23,
      // The archive timeline's names (133 ArchiveTimeline) for its export, search and delete actions
      [pbr::OriginalName("FEATURE_ACCESS_EXPORT", PreferredAlias = false)] eFeatureAccess_exportVideo = 6,
      [pbr::OriginalName("FEATURE_ACCESS_SEARCH", PreferredAlias = false)] eFeatureAccess_ArchiveSearch = 13,
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_DELETE_RECORDS", PreferredAlias = false)] eFeatureAccess_updateArchive = 22,
      // The video frame and image box renderers' names (003 VideoFrameRenderer, VideoFrameDetectorTrackingDrawer,
      // DetectorMetadataImageBoxRenderer) for the right to see privacy video unmasked
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE", PreferredAlias = false)] VideowatchSetting = 23,
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE", PreferredAlias = false)] AllowShowPrimaryStream = 23,
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE", PreferredAlias = false)] ExportPrivacyMask = 23,
      // The devices tab's names (111 HostController, UnattachedHostController) for adding a server to the domain or
      // removing it, and (111 TextEventSourceController) for the right to see privacy video
      [pbr::OriginalName("FEATURE_ACCESS_DOMAIN_MANAGING_OPS", PreferredAlias = false)] AddHostToDomain = 11,
      [pbr::OriginalName("FEATURE_ACCESS_DOMAIN_MANAGING_OPS", PreferredAlias = false)] remove_server = 11,
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE", PreferredAlias = false)] PrivacyProtection = 23,
      // The telemetry tab's name (111 SelectedTelemetryController) for the right to see outside the privacy zones
      [pbr::OriginalName("FEATURE_ACCESS_ALLOW_SHOW_PRIVACY_VIDEO_IN_ARCHIVE", PreferredAlias = false)] EFA_OutPrivacyZone = 23,
    }

    /// <summary>
    ///*
    ///Состояние для объектов, задействованных в клиентских Web приложениях
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum ECameraAccess {
      /// <summary>
      ///Состояние неопределенности
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_UNSPECIFIED")] CameraAccessUnspecified = 0,
      /// <summary>
      ///Запрещено
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_FORBID")] CameraAccessForbid = 10,
      /// <summary>
      ///Только архив
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_ONLY_ARCHIVE")] CameraAccessOnlyArchive = 15,
      /// <summary>
      ///Мониторинг с защищёнными видео фрагментами
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_MONITORING_ON_PROTECTION")] CameraAccessMonitoringOnProtection = 20,
      /// <summary>
      ///Мониторинг
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_MONITORING")] CameraAccessMonitoring = 30,
      /// <summary>
      ///Архив
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_ARCHIVE")] CameraAccessArchive = 40,
      /// <summary>
      ///Мониторинг, архив, управление
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_MONITORING_ARCHIVE_MANAGE")] CameraAccessMonitoringArchiveManage = 50,
      /// <summary>
      ///The least access that may arm and disarm the camera (management)
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_MONITORING_ARCHIVE_MANAGE", PreferredAlias = false)] armdisarm = 50,
      /// <summary>
      ///Мониторинг, архив, управление, экспорт, запись звука, физическое удаление
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_FULL")] CameraAccessFull = 60,
      /// <summary>
      ///Names the permission factory's group presets use: forbidden, archive, full
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_FORBID", PreferredAlias = false)] Deny = 10,
      [pbr::OriginalName("CAMERA_ACCESS_ARCHIVE", PreferredAlias = false)] Archive = 40,
      [pbr::OriginalName("CAMERA_ACCESS_FULL", PreferredAlias = false)] FullAccess = 60,
      [pbr::OriginalName("CAMERA_ACCESS_FULL", PreferredAlias = false)] CamAccessFull = 60,
      /// <summary>
      ///The layout switcher's name (046 BaseLayoutSwitcher) for archive access
      /// </summary>
      [pbr::OriginalName("CAMERA_ACCESS_ARCHIVE", PreferredAlias = false)] EArchive = 40,
      // older contract's name, for its callers (046 BaseLayoutSwitcher)
      [pbr::OriginalName("CAMERA_ACCESS_CAN_DIRECT_REQUEST")] ECanDirectRequest = 61,
      // The configuration preview's name (111 PreviewController) for full access, which includes configuring the camera
      [pbr::OriginalName("CAMERA_ACCESS_FULL", PreferredAlias = false)] MgmtConfiguration = 60,
      // The permissions tab's name (111 DomainPermissionsTreeBuilder) for a new role's default: the full level
      [pbr::OriginalName("CAMERA_ACCESS_FULL", PreferredAlias = false)] Allow = 60,
      // The text event source's name (111 TextEventSourceController) for the camera its titles are set up on: full
      // access, which includes configuring the camera, as MgmtConfiguration
      [pbr::OriginalName("CAMERA_ACCESS_FULL", PreferredAlias = false)] PTZConfigure = 60,
      // The detectors tab's name (111 DetectorConfigurationController) for the right to edit a camera's detectors:
      // full access, which includes configuring the camera, as MgmtConfiguration
      [pbr::OriginalName("CAMERA_ACCESS_FULL", PreferredAlias = false)] Edit = 60,
    }

    /// <summary>
    ///*
    ///Состояние для доступа к детекторам объектов
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum EAcfaAccess {
      /// <summary>
      ///Состояние неопределенности
      /// </summary>
      [pbr::OriginalName("ACFA_ACCESS_UNSPECIFIED")] AcfaAccessUnspecified = 0,
      /// <summary>
      ///Запрещено
      /// </summary>
      [pbr::OriginalName("ACFA_ACCESS_FORBID")] AcfaAccessForbid = 10,
      /// <summary>
      ///Просмотр детектора в мониторинге и архиве
      /// </summary>
      [pbr::OriginalName("ACFA_ACCESS_VIEW")] AcfaAccessView = 20,
      /// <summary>
      ///Просмотр детектора, отключение и включение детектора на клиенте
      /// </summary>
      [pbr::OriginalName("ACFA_ACCESS_VIEW_MANAGE")] AcfaAccessViewManage = 30,
      /// <summary>
      ///Полный доступ к детектору
      /// </summary>
      [pbr::OriginalName("ACFA_ACCESS_VIEW_MANAGE_CONFIGURE")] AcfaAccessViewManageConfigure = 40,
      /// <summary>
      ///Names the permission factory's group presets use: forbidden, view, view and manage, full
      /// </summary>
      [pbr::OriginalName("ACFA_ACCESS_FORBID", PreferredAlias = false)] Deny = 10,
      [pbr::OriginalName("ACFA_ACCESS_VIEW", PreferredAlias = false)] View = 20,
      [pbr::OriginalName("ACFA_ACCESS_VIEW_MANAGE", PreferredAlias = false)] Control = 30,
      [pbr::OriginalName("ACFA_ACCESS_VIEW_MANAGE_CONFIGURE", PreferredAlias = false)] FullAccess = 40,
      // The devices tab's names (111 AcfaConfigurableObject, AcfaDeviceConfigurableObject, AcfaDeviceBuilder) for the
      // right to change an ACFA unit and to add devices under it: the full level
      [pbr::OriginalName("ACFA_ACCESS_VIEW_MANAGE_CONFIGURE", PreferredAlias = false)] Edit = 40,
      [pbr::OriginalName("ACFA_ACCESS_VIEW_MANAGE_CONFIGURE", PreferredAlias = false)] FullAcfa = 40,
      [pbr::OriginalName("ACFA_ACCESS_VIEW_MANAGE_CONFIGURE", PreferredAlias = false)] ViewConfiguration = 40,
    }

    /// <summary>
    ///*
    ///Состояние для доступа к макросам
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum EMacrosAccess {
      /// <summary>
      ///Состояние неопределенности
      /// </summary>
      [pbr::OriginalName("MACROS_ACCESS_UNSPECIFIED")] MacrosAccessUnspecified = 0,
      /// <summary>
      ///Запрещено
      /// </summary>
      [pbr::OriginalName("MACROS_ACCESS_FORBID")] MacrosAccessForbid = 10,
      /// <summary>
      ///Полный доступ
      /// </summary>
      [pbr::OriginalName("MACROS_ACCESS_FULL")] MacrosAccessFull = 1000,
      // The permissions tab's name (111 DomainPermissionsTreeBuilder) for a new role's default: the full level
      [pbr::OriginalName("MACROS_ACCESS_FULL", PreferredAlias = false)] Allow = 1000,
    }

    /// <summary>
    ///*
    ///Состояние для доступа к тревожным сообщениям
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum EAlertAccess {
      /// <summary>
      ///Состояние неопределенности
      /// </summary>
      [pbr::OriginalName("ALERT_ACCESS_UNSPECIFIED")] AlertAccessUnspecified = 0,
      /// <summary>
      ///Запрещено
      /// </summary>
      [pbr::OriginalName("ALERT_ACCESS_FORBID")] AlertAccessForbid = 10,
      /// <summary>
      ///Просмотр в списке тревог без обработки
      /// </summary>
      [pbr::OriginalName("ALERT_ACCESS_VIEW_ONLY")] AlertAccessViewOnly = 20,
      /// <summary>
      ///Полный доступ
      /// </summary>
      [pbr::OriginalName("ALERT_ACCESS_FULL")] AlertAccessFull = 30,
      [pbr::OriginalName("ALERT_ACCESS_VIEW_ONLY", PreferredAlias = false)] AccessToAlertDatabase = 20,
      [pbr::OriginalName("ALERT_ACCESS_VIEW_ONLY", PreferredAlias = false)] GotoAlertAccess = 20,
      [pbr::OriginalName("ALERT_ACCESS_FULL", PreferredAlias = false)] Alert_AcceptReject = 30,
      [pbr::OriginalName("ALERT_ACCESS_FULL", PreferredAlias = false)] ManageArchiveRollback = 30,
      // The right to process alerts, as 034 VideoChannelAppearanceTuner names it
      [pbr::OriginalName("ALERT_ACCESS_FULL", PreferredAlias = false)] eaProcessFiltered = 30,
      // The monitor's name (119 MonitorController) for the right to confirm (review) an alert
      [pbr::OriginalName("ALERT_ACCESS_FULL", PreferredAlias = false)] Confirm = 30,
      // The alarm board's name for reviewing alerts, which full access allows (034 AlarmView).
      [pbr::OriginalName("ALERT_ACCESS_FULL", PreferredAlias = false)] REVIEW = 30,
      // The main form's name (046 Controllers/MainFormController) for the right to have the window flash on
      // active alerts, which seeing alerts allows
      [pbr::OriginalName("ALERT_ACCESS_VIEW_ONLY", PreferredAlias = false)] Flash = 20,
      // The video channel's names (133 VideoChannelElementsPresenter: raising alerts; ArchiveSubstrate: the
      // alert's archive rollback toolbar), which full access allows
      [pbr::OriginalName("ALERT_ACCESS_FULL", PreferredAlias = false)] AlertManage = 30,
      [pbr::OriginalName("ALERT_ACCESS_FULL", PreferredAlias = false)] AlertArchiveQuickTask = 30,
    }

    /// <summary>
    ///*
    ///Состояние для доступа к картам
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum EMapAccess {
      /// <summary>
      ///Состояние неопределенности
      /// </summary>
      [pbr::OriginalName("MAP_ACCESS_UNSPECIFIED")] MapAccessUnspecified = 0,
      /// <summary>
      ///Запрещено
      /// </summary>
      [pbr::OriginalName("MAP_ACCESS_FORBID")] MapAccessForbid = 10,
      /// <summary>
      ///Только просмотр
      /// </summary>
      [pbr::OriginalName("MAP_ACCESS_VIEW_ONLY")] MapAccessViewOnly = 20,
      /// <summary>
      ///Просмотр и установка границ видимости в мониторинге
      /// </summary>
      [pbr::OriginalName("MAP_ACCESS_VIEW_SCALE")] MapAccessViewScale = 30,
      /// <summary>
      ///Полный доступ
      /// </summary>
      [pbr::OriginalName("MAP_ACCESS_FULL")] MapAccessFull = 40,
      /// <summary>
      ///Names the map manager compares against: view, view and scale, full
      /// </summary>
      [pbr::OriginalName("MAP_ACCESS_VIEW_ONLY", PreferredAlias = false)] R = 20,
      [pbr::OriginalName("MAP_ACCESS_VIEW_SCALE", PreferredAlias = false)] R_MV_SCALE = 30,
      [pbr::OriginalName("MAP_ACCESS_FULL", PreferredAlias = false)] RW = 40,
    }

    /// <summary>
    ///*
    ///Состояние для доступа к функционалу работы с закладками
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum EBookmarkAccess {
      /// <summary>
      ///Состояние неопределенности
      /// </summary>
      [pbr::OriginalName("BOOKMARK_ACCESS_UNSPECIFIED")] BookmarkAccessUnspecified = 0,
      /// <summary>
      ///Нет доступа
      /// </summary>
      [pbr::OriginalName("BOOKMARK_ACCESS_NO")] BookmarkAccessNo = 10,
      /// <summary>
      ///Создание
      /// </summary>
      [pbr::OriginalName("BOOKMARK_ACCESS_CREATE")] BookmarkAccessCreate = 20,
      /// <summary>
      ///Создание и защита
      /// </summary>
      [pbr::OriginalName("BOOKMARK_ACCESS_CREATE_PROTECT")] BookmarkAccessCreateProtect = 30,
      /// <summary>
      ///Создание, защита, редактирование и удаление
      /// </summary>
      [pbr::OriginalName("BOOKMARK_ACCESS_CREATE_PROTECT_EDIT_DELETE")] BookmarkAccessCreateProtectEditDelete = 40,
      // older contract's name, for its callers (119 ArchiveSelectionManager.cs)
      [pbr::OriginalName("BOOKMARK_ACCESS_CREATE_ON_MULTIPLE_CAMERAS")] CreateBookmarksOnMultipleCameras = 50,
      // The archive timeline's name (133 ArchiveTimeline) for the right its bookmark button needs
      [pbr::OriginalName("BOOKMARK_ACCESS_CREATE", PreferredAlias = false)] eBookmarkAccess_manage = 20,
      // The monitor's and controller manager's names (119): the lowest level that sees bookmarks, and the right to protect one
      [pbr::OriginalName("BOOKMARK_ACCESS_CREATE", PreferredAlias = false)] Read = 20,
      [pbr::OriginalName("BOOKMARK_ACCESS_CREATE_PROTECT", PreferredAlias = false)] Protect = 30,
      // The story board's name (046 FormExtenders/SideToolbarExtender) for the right to add a bookmark
      [pbr::OriginalName("BOOKMARK_ACCESS_CREATE", PreferredAlias = false)] BaAddBookmark = 20,
      [pbr::OriginalName("BOOKMARK_ACCESS_CREATE_PROTECT_EDIT_DELETE", PreferredAlias = false)] Edit = 40,
    }

    /// <summary>
    ///*
    ///Состояние для доступа к функционалу работы с архивом
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum EArchiveAccess {
      /// <summary>
      ///Состояние неопределенности
      /// </summary>
      [pbr::OriginalName("ARCHIVE_ACCESS_UNSPECIFIED")] ArchiveAccessUnspecified = 0,
      /// <summary>
      ///Запрещено
      /// </summary>
      [pbr::OriginalName("ARCHIVE_ACCESS_FORBID")] ArchiveAccessForbid = 10,
      /// <summary>
      ///Полный доступ
      /// </summary>
      [pbr::OriginalName("ARCHIVE_ACCESS_FULL")] ArchiveAccessFull = 20,
      // The permissions tab's name (111 DomainPermissionsTreeBuilder) for a new role's default: the full level
      [pbr::OriginalName("ARCHIVE_ACCESS_FULL", PreferredAlias = false)] Allow = 20,
    }

    /// <summary>
    ///*
    ///Состояние для доступа к микрофону PTZ устройств
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum EMicrophoneAccess {
      /// <summary>
      ///Состояние неопределенности
      /// </summary>
      [pbr::OriginalName("MICROPHONE_ACCESS_UNSPECIFIED")] MicrophoneAccessUnspecified = 0,
      /// <summary>
      ///Запрещено
      /// </summary>
      [pbr::OriginalName("MICROPHONE_ACCESS_FORBID")] MicrophoneAccessForbid = 10,
      /// <summary>
      ///Только монитоинг
      /// </summary>
      [pbr::OriginalName("MICROPHONE_ACCESS_MONITORING")] MicrophoneAccessMonitoring = 20,
      /// <summary>
      ///Мониторинг и запись
      /// </summary>
      [pbr::OriginalName("MICROPHONE_ACCESS_FULL")] MicrophoneAccessFull = 30,
      /// <summary>
      ///Names the permission factory's group presets use: forbidden, listen (monitoring), full
      /// </summary>
      [pbr::OriginalName("MICROPHONE_ACCESS_FORBID", PreferredAlias = false)] Deny = 10,
      [pbr::OriginalName("MICROPHONE_ACCESS_MONITORING", PreferredAlias = false)] Listen = 20,
      [pbr::OriginalName("MICROPHONE_ACCESS_FULL", PreferredAlias = false)] FullAccess = 30,
      [pbr::OriginalName("MICROPHONE_ACCESS_UNSPECIFIED", PreferredAlias = false)] None = 0,
      [pbr::OriginalName("MICROPHONE_ACCESS_MONITORING", PreferredAlias = false)] MicrophoneListening = 20,
      [pbr::OriginalName("MICROPHONE_ACCESS_MONITORING", PreferredAlias = false)] MicrophoneListeningToArchive = 20,
      // The permissions tab's name (111 DomainPermissionsTreeBuilder) for a new role's default: the full level
      [pbr::OriginalName("MICROPHONE_ACCESS_FULL", PreferredAlias = false)] Allow = 30,
    }

    /// <summary>
    ///*
    ///Результат отключения второго фактора
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum EDisableTFAResult {
      /// <summary>
      ///Результат получен
      /// </summary>
      [pbr::OriginalName("DTR_OK")] DtrOk = 0,
      /// <summary>
      ///Второй фактор для этого пользователя не активирован
      /// </summary>
      [pbr::OriginalName("DTR_TFA_NOT_ENABLED")] DtrTfaNotEnabled = 1,
      /// <summary>
      ///Несоответствие типов второго фактора с запрошенным на отключение
      /// </summary>
      [pbr::OriginalName("DTR_TFA_TYPE_MISMATCH")] DtrTfaTypeMismatch = 2,
      /// <summary>
      ///Код второго фактора задан неверно
      /// </summary>
      [pbr::OriginalName("DTR_WRONG_CODE")] DtrWrongCode = 3,
      /// <summary>
      ///Ошибка в исполнении
      /// </summary>
      [pbr::OriginalName("DTR_FAILURE")] DtrFailure = 4,
    }

    /// <summary>
    ///*
    ///Результат принудительного включения второго фактора
    /// namespace: Norvivio.Bl.Security
    /// </summary>
    public enum EEnableTFAResult {
      /// <summary>
      ///Результат получен
      /// </summary>
      [pbr::OriginalName("ETR_OK")] EtrOk = 0,
      /// <summary>
      ///Второй фактор уже активирован
      /// </summary>
      [pbr::OriginalName("ETR_ALREADY_ENABLED")] EtrAlreadyEnabled = 1,
      /// <summary>
      ///Пользователь не существует
      /// </summary>
      [pbr::OriginalName("ETR_USER_NOT_EXIST")] EtrUserNotExist = 2,
      /// <summary>
      ///Ошибка в исполнении
      /// </summary>
      [pbr::OriginalName("ETR_FAILURE")] EtrFailure = 3,
    }
}
