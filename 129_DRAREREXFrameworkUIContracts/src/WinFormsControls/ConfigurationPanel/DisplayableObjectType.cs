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
        /// Last value in the enum. A new type must take the next free number.
        /// </summary>
        DomainBookmarkSettings = 81

        #endregion
    }
}
