namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    /// <summary>
    /// Specifies a type of the displayable object.
    /// </summary>
    public enum DisplayableObjectType
    {
        #region Root

        /// <summary>
        /// General object of configuration interface.
        /// </summary>
        Root = 0,

        /// <summary>
        /// Domain object.
        /// </summary>
        Domain = 1,

        /// <summary>
        /// Host object.
        /// </summary>
        Host,

        /// <summary>
        /// Host object which is unavailable.
        /// </summary>
        UnavailableHost = 3,

        /// <summary>
        /// Device group.
        /// Groups of devices by abstract hierarchy but true in underlaying technology architecture.
        /// </summary>
        DeviceGroup = 4,

        /// <summary>
        /// Camera device type.
        /// </summary>
        Camera = 5,

        /// <summary>
        /// Archive device type.
        /// </summary>
        Archive = 6,

        /// <summary>
        /// New archive device type.
        /// </summary>
        NewArchive,

        /// <summary>
        /// Detector object.
        /// </summary>
        Detector = 8,

        /// <summary>
        /// Sensor group.
        /// </summary>
        SensorsGroup = 9,

        /// <summary>
        /// Sensor object.
        /// </summary>
        Sensor = 10,

        /// <summary>
        /// Group node that holds hosts not attached to a domain.
        /// </summary>
        UnattachedHostGroup = 11,

        /// <summary>
        /// IP server node.
        /// </summary>
        IpServer = 12,

        /// <summary>
        /// Joystick device type.
        /// </summary>
        Joystick  = 13,

        /// <summary>
        /// EmailNotifier device type.
        /// </summary>
        EmailNotifier = 14,

        /// <summary>
        /// Export agent device type.
        /// </summary>
        ExportAgent = 15,

        /// <summary>
        /// Host speaker - this is a group for all speakers of one host.
        /// </summary>
        HostSpeaker = 16,

        /// <summary>
        /// Speaker device type.
        /// </summary>
        Speaker = 17,

        /// <summary>
        /// Relay device type.
        /// </summary>
        Relay = 18,

        /// <summary>
        /// Channel devices type: Input, Light, Siren.
        /// </summary>
        IoDeviceChannel = 19,

        /// <summary>
        /// Generic device node.
        /// </summary>
        DeviceNode = 20,

        /// <summary>
        /// Telemetry device.
        /// </summary>
        Telemetry = 21,

        /// <summary>
        /// Micorophone device.
        /// </summary>
        Microphone = 22,

        /// <summary>
        /// Templates for email notifiers, export agents and speakers, plus hosts not attached to a
        /// domain.
        /// </summary>
        EmailNotifierTemplate = 23,
        ExportAgentTemplate = 24,
        SpeakerTemplate = 25,
        UnattachedHost = 26,

        /// <summary>
        /// Macro display object
        /// </summary>
        Macro = 27,

        /// <summary>
        /// Macro's event display group
        /// </summary>
        MacroEventGroup = 28,

        /// <summary>
        /// Macro's actions display group
        /// </summary>
        MacroAutoGroup = 29,

        /// <summary>
        /// Macro's continuous actions display group
        /// </summary>
        MacroContinuousGroup = 30,
        /// <summary>
        /// Script group, script, text event source and embedded storage nodes.
        /// </summary>
        ScriptsGroup = 31,
        Script = 32,
        TextEventSource = 33,
        EmbeddedStorage = 34,

        /// <summary>
        /// ACFA search object tree node implementation discriminator code
        /// </summary>
        SearchObject = 35,

        /// <summary>
        /// ACFA controller.
        /// </summary>
        Acfa = 36,
        
        /// <summary>
        /// ACFA controller collection.
        /// </summary>
        AcfaController = 37,

        /// <summary>
        /// ACFA child types: loop, reader, sensor, relay, lock and area.
        /// </summary>
        AcfaLoop = 38,
        AcfaReader = 39,
        AcfaSensor = 40,
        AcfaRelay = 41,
        AcfaLock = 42,
        AcfaArea = 43,

        /// <summary>
        /// ACFA group of areas.
        /// </summary>
        AcfaGroupArea = 44,
         
        /// <summary>
        /// ACFA fence.
        /// </summary>
        AcfaFence = 45,
        
        /// <summary>
        /// ACFA object whose kind is not known.
        /// </summary>
        AcfaUndefined = 46,

        /// <summary>
        /// External real-time recognizer.
        /// </summary>
        RealtimeRecognizerExternal = 47,

        /// <summary>
        /// Plugin.
        /// </summary>
        Plugin = 48,

        /// <summary>
        /// Object displayed as CameraGroup but which contains external cameras.
        /// </summary>
        CameraGrouping = 49,

        /// <summary>
        /// Object displayed as AcfaGroup but which contains different kind of Acfa.
        /// </summary>
        AcfaGrouping = 50,

        /// <summary>
        /// Text event sources object displayed as Group.
        /// </summary>
        TextEventSourceGrouping = 51,

        /// <summary>
        /// Global trackers.
        /// </summary>
        GlobalTracker = 52,

        /// <summary>
        /// Security entries: roles, users, LDAP and their groups.
        /// </summary>
        RoleGroup = 53,

        Role = 54,

        UserGroup = 55,

        User = 56,

        LdapGroup = 57,

        Ldap = 58,

        /// <summary>
        /// Client connection node. It is the last value in the Root region. Domain option pages
        /// start at 60.
        /// </summary>
        ClientConnection = 59,

        #endregion Root

        #region DomainOptions

        /// <summary>
        /// Domain option pages run from 60 to 81. The numeric values are explicit, so they must not
        /// be renumbered.
        /// </summary>
        UIOption = 60,

        RegionalSettings = 61,

        AudioParameters = 62,

        HotKeysSettings = 63,

        ExportSettings = 64,

        ImportSettings = 65,

        SpecialFeatures = 66,

        Logon = 67,

        AutomaticConnection = 68,

        LoggingParameters = 69,

        ExperimentalOptions = 70,

        /// <summary>
        /// Node that groups the domain option pages.
        /// </summary>
        DomainOptions = 71,

        JournalSettings = 72,

        AlertTimeoutSettings = 73,

        PTZTimeoutSettings = 74,

        ScheduledRecording = 75,

        ObvetixCloudSettings = 76,

        SecurityPolicy = 77,

        NTPSynchronizer = 78,

        MapProviders = 79,

        CommonExportSettings = 80,

        /// <summary>
        /// Last domain option page. A new type must take the next free number after the whole enum.
        /// </summary>
        DomainBookmarkSettings = 81,

        #endregion

        // The older generation's names, for their callers (111, 046, 053, 171, 133); own values, not aliases,
        // because the names are used as image keys through ToString.
        ACFA = 82,
        Accesses = 83,
        AcfaActions = 84,
        AcfaDevices = 85,
        AcfaExecutedActions = 86,
        AcfaImmediateCreationPipeline = 87,
        AcfaLprActions = 88,
        AcfaLprDevice = 89,
        AcfaManualControlActions = 90,
        AcfaManualPtzActions = 91,
        AcfaModules = 92,
        AcfaMultiplier = 93,
        AcfaPerimDevice = 94,
        AcfaRebuildPipeline = 95,
        AcfaServDevice = 96,
        ActiveApplicationsOption = 97,
        Antennas = 98,
        Ap800CompatibleOption = 99,
        AppearanceOption = 100,
        ApplicationOptions = 101,
        ArchiveBinding = 102,
        ArchiveCreator = 103,
        ArchiveTemplate = 104,
        ArchiveType = 105,
        ArchiveVolumeType = 106,
        ArchivesType = 107,
        ArchivingServer = 108,
        AutomaticConnectionConfigurationPanel = 109,
        AutomaticRules = 110,
        BackgroundPictureOption = 111,
        BookmarkSettings = 112,
        Branch = 113,
        CameraBlockRelatedObjectGroup = 114,
        CameraDevice = 115,
        CameraDigital = 116,
        CameraObject = 117,
        CciAcfa = 118,
        CciBatt = 119,
        CciDivar = 120,
        CciInput = 121,
        CciLinkHi = 122,
        CciLinkLow = 123,
        CciLinkPower = 124,
        CciMm = 125,
        CciPower = 126,
        CciPowerInput = 127,
        CciRrm = 128,
        Channel = 129,
        ClientConnectionConfiguration = 130,
        CloseWindowByShortcut = 131,
        CloudArchive = 132,
        ColorArchives = 133,
        CommandsManagmentRelatedObjectGroup = 134,
        Common = 135,
        CommonExportSettingsEditor = 136,
        CrossInputFolder = 137,
        CrossInputMatrix = 138,
        CrossLockoutGroup = 139,
        CrossOutputFolder = 140,
        CrossOutputMatrix = 141,
        CrossSwitchGate = 142,
        Crossswitch = 143,
        CrossswitchInput = 144,
        CrossswitchMatrix = 145,
        CrossswitchOutput = 146,
        CyclicRules = 147,
        DetectorCollection = 148,
        DetectorEngine = 149,
        Device = 150,
        DeviceIo = 151,
        DeviceIpint = 152,
        DeviceOutput = 153,
        DigitalRouter = 154,
        DiscoverComponentsFolder = 155,
        DiscoveredIPDeviceSet = 156,
        DiscoveredIpDevice = 157,
        Discovered_Ip_Device = 158,
        DiscoveryProgress = 159,
        DisplayableObjectType_AcfaRootFolder = 160,
        DisplayableObjectType_CamerasRootFolder = 161,
        DisplayableObjectType_TextEventSourceRootFolder = 162,
        DomainCandidateHostGroup = 163,
        DomainGroup = 164,
        DomainHost = 165,
        DurationLimit = 166,
        EmailModule = 167,
        EmbeddedArchive = 168,
        EmbeddedContainer = 169,
        EnableKioskModeOption = 170,
        EventRules = 171,
        EventSourceTextSettings = 172,
        EventsManagmentRelatedObjectGroup = 173,
        Export = 174,
        ExportAgentObject = 175,
        ExtensionModuleCategory = 176,
        FileOperationsOption = 177,
        ForceMediaPlayerLayoutOption = 178,
        FullsupportUnattachedGroup = 179,
        Gate = 180,
        GateDescriptor = 181,
        GeneralConfigurationExportSettings = 182,
        GlobalTracking = 183,
        Group = 184,
        GroupConfigurationForUsers = 185,
        GsmNotifier = 186,
        HideTaskBarOption = 187,
        HostItem = 188,
        HostSet = 189,
        HotKeysUi = 190,
        IdlePictureOption = 191,
        InactiveHost = 192,
        IoChannel = 193,
        IoDevice = 194,
        IoDeviceChannelObject = 195,
        IpDevice = 196,
        IpDeviceTemplate = 197,
        IpDeviceTemplateSet = 198,
        IpServerObject = 199,
        JournalSettingsConfigurableObject = 200,
        LdapSynchronization = 201,
        LineCrossingDetector = 202,
        LogicDeviceGroup = 203,
        LogicalDevice = 204,
        MacroObject = 205,
        MailNotifier = 206,
        ManualAdjustmentUnattachedGroup = 207,
        MetadataStream = 208,
        MicrophoneSetup = 209,
        Miscellaneous_Logon = 210,
        MultimediaArchiveExportAgent = 211,
        NavSizeOption = 212,
        Node = 213,
        NodeTemplate = 214,
        None = 215,
        NotificationPlugin = 216,
        Notifier = 217,
        NotifierControl1 = 218,
        NotifierControl2 = 219,
        NotifierControl3 = 220,
        NotifierTemplate = 221,
        ObvetixCloudConfiguration = 222,
        OnvifSettings = 223,
        OpenWindowByShortcut = 224,
        PX = 225,
        PersianLocalization = 226,
        PersianLocalization2 = 227,
        PersianLocalization3 = 228,
        Placeholder = 229,
        PortableModeOption = 230,
        QuickAccessItemsOption = 231,
        QuickExportSettingsConfigurableObject = 232,
        Raid = 233,
        RayCollection = 234,
        RaySetup = 235,
        Recognizer = 236,
        Recorder = 237,
        RelayOutput = 238,
        RelaySetup = 239,
        RemoteDevice = 240,
        RootGroup = 241,
        RootRoles = 242,
        RootUsers = 243,
        RuleGroup = 244,
        ScriptNode = 245,
        SearchConfigurableObject = 246,
        SecurityPolicyWatermarkPreviewPanel = 247,
        SensorGroup = 248,
        SensorInput = 249,
        Server = 250,
        ServerEndPointAddressOption = 251,
        ServerHost = 252,
        ServerObject = 253,
        SettingsListGroup = 254,
        ShowDesktopHotZoneOption = 255,
        ShowsDependenceOption = 256,
        SinglePropertyUpdateGroup = 257,
        SiteNode = 258,
        SmsNotifier = 259,
        SmsNotifierTemplate = 260,
        SpeakerBox = 261,
        SpeakerNotifierTemplate = 262,
        SpeakerOfHostSetup = 263,
        SpeakerSetup = 264,
        SplashScreenOption = 265,
        StandardCamera = 266,
        StorageArchive = 267,
        StreamSource = 268,
        StrippedDevice = 269,
        SwitcherImage = 270,
        TabletDevice = 271,
        TelemetrySetup = 272,
        TestButton = 273,
        Trigger = 274,
        UIOptionsConfigurableObject = 275,
        UnassignedUserGroup = 276,
        UnattachedIoDevice = 277,
        UnattachedIpDevicesGroup = 278,
        UnattachedUnit = 279,
        Undefined = 280,
        Unit = 281,
        UnsupportedIpDeviceSet = 282,
        UnsupportedUnattachedGroup = 283,
        VideoChannel = 284,
        VideoSmoothing_Experimental = 285,
        VideoSourceDigital = 286,
        VideoTracker = 287,
        VirtualHOst = 288,
        VisualElement = 289,
        VisualElementObject = 290,
        VoiceNotifier = 291,
        WebPageDockingOption = 292,
        WindowShortcutsSection = 293,
        WithLicense = 294
    }
}
