/*
 * Lists event type numbers as a protobuf-style enum. Most numbers have one ET_-prefixed member
 * that keeps the default PreferredAlias, plus further C# aliases marked PreferredAlias = false
 * that share the same number. Aliases add nothing on the wire and only give callers other names
 * for a value, so EEventType.Alert, AcfAlert and EtAlert all equal 15. Enum.ToString on an aliased
 * value may return any of its names, so comparisons should use the value rather than its text. A
 * switch may list only one name per value, because C# rejects duplicate case constants.
 */
namespace Norvivio.Bl.Events
{
    /// <summary>
    /// These numbers are the wire format shared by clients and services. A member may be renamed,
    /// but changing or reusing a number makes older peers read a different event type. Members are
    /// not kept in numeric order, so find the highest number before adding one; it is currently 84.
    /// </summary>
    public enum EEventType
    {
        /// <summary>
        /// Zero is default(EEventType) and the value of an unset protobuf enum field; Undefined and
        /// Unknown share it, so a check against any of the three also matches an event whose type
        /// was never set.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("EEventType_UNSPECIFIED")]
        Unspecified = 0,
        /// <summary>
        /// Value 1 has the most names in this enum: EtDetectorEvent, DetectorTriggered,
        /// Detectorevent, DetectorEvent and Detector all equal 1, and Enum.GetValues returns the
        /// value 1 once for each of them.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_DetectorEvent")]
        EtDetectorEvent = 1,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_StateControlStateChangeEvent")]
        EtStateControlStateChangeEvent = 2,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CameraChangedEvent")]
        EtCameraChangedEvent = 3,
        /// <summary>
        /// Each member has an explicit number, so 53 appearing among the low values changes
        /// nothing; declaration order never affects a value, it only affects where a reader looks.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CommonDeviceChangedEvent")]
        EtCommonDeviceChangedEvent = 53,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_IpDeviceStateChangedEvent")]
        EtIpDeviceStateChangedEvent = 4,
        /// <summary>
        /// No other member here shares value 5, so an incoming 5 reads as this member wherever the
        /// enum is used.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_DEPRECATED_FEEL_FREE_TO_USE")]
        EtDeprecatedFeelFreeToUse = 5,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ArchiveReplicationProgressEvent")]
        EtArchiveReplicationProgressEvent = 6,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_LayoutsChangedEvent")]
        EtLayoutsChangedEvent = 7,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_MapsChangedEvent")]
        EtMapsChangedEvent = 8,
        /// <summary>
        /// 41 is not declared, yet it can still arrive; C# stores an undeclared number in the enum
        /// as a plain integer that matches no member and falls to the default branch of a switch.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_MapProviderChangedEvent")]
        EtMapProviderChangedEvent = 43,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_MacroEvent")]
        EtMacroEvent = 9,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_StorageVolumeHealth")]
        EtStorageVolumeHealth = 10,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_StorageRecordState")]
        EtStorageRecordState = 11,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_NotificationExternal")]
        EtNotificationExternal = 12,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_PTZEvent")]
        EtPtzevent = 13,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_Bookmark")]
        EtBookmark = 14,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_Alert")]
        EtAlert = 15,
        /// <summary>
        /// The name the alert manager filters the alert history by.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_Alert", PreferredAlias = false)]
        AcfAlert = 15,
        /// <summary>
        /// AlertState is 16 and separate from the alert value 15, so a filter on Alert or AcfAlert
        /// does not match alert state changes.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_AlertState")]
        EtAlertState = 16,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CloudBindingChanged")]
        EtCloudBindingChanged = 17,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_HostStatusChangedEvent")]
        EtHostStatusChangedEvent = 18,
        /// <summary>
        /// 50 is declared here between 18 and 19 and has no alias anywhere in the enum, so
        /// EtInternalHostStatus is its only name.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_InternalHostStatus")]
        EtInternalHostStatus = 50,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_GroupMembershipChangedEvent")]
        EtGroupMembershipChangedEvent = 19,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ExternalMacroEvent")]
        EtExternalMacroEvent = 20,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CameraArmStateEvent")]
        EtCameraArmStateEvent = 21,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ObjectActivatedEvent")]
        EtObjectActivatedEvent = 22,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ControlPanelStateEvent")]
        EtControlPanelStateEvent = 23,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_SItemStatus")]
        EtSitemStatus = 24,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_LoosingVmdaData")]
        EtLoosingVmdaData = 25,
        /// <summary>
        /// EEventType.Acfa, declared further down as an alias of this member, is 26, while
        /// EAcfaComponentType.Acfa is 1; the names match but the enums and values differ, so
        /// neither can stand in for the other without a cast.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ACFAEvent")]
        EtAcfaevent = 26,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ServiceLifeEvent")]
        EtServiceLifeEvent = 27,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_TextEvent")]
        EtTextEvent = 28,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_HidEvent")]
        EtHidEvent = 29,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_IntegrityEvent")]
        EtIntegrityEvent = 30,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ReplicationStateEvent")]
        EtReplicationStateEvent = 31,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ReplicationProgressEvent")]
        EtReplicationProgressEvent = 32,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_Audit")]
        EtAudit = 33,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_SensorSignalLevelChanged")]
        EtSensorSignalLevelChanged = 34,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_TimeSyncEvent")]
        EtTimeSyncEvent = 35,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CounterEvent")]
        EtCounterEvent = 36,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_VideowallStatusEvent")]
        EtVideowallStatusEvent = 37,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_VideowallControlDataEvent")]
        EtVideowallControlDataEvent = 38,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_VideowallChangeEvent")]
        EtVideowallChangeEvent = 39,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_GlobalTrackProfileChangedEvent")]
        EtGlobalTrackProfileChangedEvent = 40,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_DiagnosticActionEvent")]
        EtDiagnosticActionEvent = 42,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ConfigChangedEvent")]
        EtConfigChangedEvent = 44,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ConfigLinkageChangedEvent")]
        EtConfigLinkageChangedEvent = 45,
        /// <summary>
        /// SystemError, 46, has no alias among the names below, unlike most neighbouring values.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_SystemError")]
        EtSystemError = 46,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_AcfaComponentChangedEvent")]
        EtAcfaComponentChangedEvent = 47,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_LicenseServiceEvent")]
        EtLicenseServiceEvent = 48,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ComponentChangedEvent")]
        EtComponentChangedEvent = 49,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_RRListChangedEvent")]
        EtRrlistChangedEvent = 51,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ArchiveChangedEvent")]
        EtArchiveChangedEvent = 52,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_UserLockedEvent")]
        EtUserLockedEvent = 54,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ExportEvent")]
        EtExportEvent = 55,
        /// <summary>
        /// Numbers jump from 55 to 60 and from 63 to 70; the skipped values have no names here, and
        /// a received one behaves like any other undeclared number.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_DataStorageSettingsChanged")]
        EtDataStorageSettingsChanged = 60,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ExportSettingsChanged")]
        EtExportSettingsChanged = 61,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_BookmarkSettingsChanged")]
        EtBookmarkSettingsChanged = 62,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_GDPRSettingsChanged")]
        EtGdprsettingsChanged = 63,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_TimeZoneEvent")]
        EtTimeZoneEvent = 70,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CpuOverloadedEvent")]
        EtCpuOverloadedEvent = 71,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_MacroConfigEvent")]
        EtMacroConfigEvent = 72,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CounterConfigEvent")]
        EtCounterConfigEvent = 73,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_BookmarkChangedEvent")]
        EtBookmarkChangedEvent = 74,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_LDAPSynchronizationStateChangedEvent")]
        EtLdapsynchronizationStateChangedEvent = 75,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ArpAgentStateChangedEvent")]
        EtArpAgentStateChangedEvent = 76,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_WatermarkActivePresetChangedEvent")]
        EtWatermarkActivePresetChangedEvent = 77,
        /// <summary>
        /// 80 is the highest of the ET_ names declared in this first run; 78 and 79 are unnamed,
        /// and 81 to 84 are declared further down as separate preferred members.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_SharedConfigChangedEvent")]
        EtSharedConfigChangedEvent = 80,
        /// <summary>
        /// The names the board event filters give the same types (Undefined and Unknown: a filter of any type).
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("EEventType_UNSPECIFIED", PreferredAlias = false)]
        Undefined = 0,
        /// <summary>
        /// Casting 0 gives a value equal to Unspecified, Undefined and Unknown at once, so code
        /// that receives the value cannot tell which of these names its caller used.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("EEventType_UNSPECIFIED", PreferredAlias = false)]
        Unknown = 0,
        /// <summary>
        /// DetectorTriggered is one of five names for 1; a filter built from any of them selects
        /// the same events as one built from EtDetectorEvent.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_DetectorEvent", PreferredAlias = false)]
        DetectorTriggered = 1,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_StateControlStateChangeEvent", PreferredAlias = false)]
        StateControlStateChanged = 2,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_IpDeviceStateChangedEvent", PreferredAlias = false)]
        IpDeviceStateChanged = 4,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_MacroEvent", PreferredAlias = false)]
        MacroEvent = 9,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_StorageVolumeHealth", PreferredAlias = false)]
        VolumeHealth = 10,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_NotificationExternal", PreferredAlias = false)]
        NotificationExternalEvent = 12,
        /// <summary>
        /// PTZMoved is 13, the same value as EtPtzevent, so the two names are interchangeable in
        /// comparisons and casts.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_PTZEvent", PreferredAlias = false)]
        PTZMoved = 13,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_Bookmark", PreferredAlias = false)]
        Bookmark = 14,
        /// <summary>
        /// Together with AcfAlert above, value 15 has three names here: EtAlert, AcfAlert and
        /// Alert.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_Alert", PreferredAlias = false)]
        Alert = 15,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_AlertState", PreferredAlias = false)]
        AlertState = 16,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CameraArmStateEvent", PreferredAlias = false)]
        CameraArmStateChanged = 21,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ObjectActivatedEvent", PreferredAlias = false)]
        ObjectActivatedEvent = 22,
        /// <summary>
        /// Acfa is 26; it does not share a value with any member of EAcfaComponentType that happens
        /// to have the same name.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ACFAEvent", PreferredAlias = false)]
        Acfa = 26,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_IntegrityEvent", PreferredAlias = false)]
        IntegrityEvent = 30,
        /// <summary>
        /// AuditEvent and EtAudit are both 33, so stored or transmitted audit events match either
        /// name.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_Audit", PreferredAlias = false)]
        AuditEvent = 33,
        /// <summary>
        /// The names 017's notification proxy gives the same types (CloudConfigurationChanged: the cloud binding
        /// change, the one cloud event type).
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_HostStatusChangedEvent", PreferredAlias = false)]
        HostStatus = 18,
        /// <summary>
        /// ItemStatus is 24 and shares its original name with EtSitemStatus, so protobuf naming
        /// comes from that member, not from this alias.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_SItemStatus", PreferredAlias = false)]
        ItemStatus = 24,
        /// <summary>
        /// Detectorevent differs from DetectorEvent further down only in letter case; C# keeps them
        /// as distinct identifiers, and each equals 1.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_DetectorEvent", PreferredAlias = false)]
        Detectorevent = 1,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_MapsChangedEvent", PreferredAlias = false)]
        MapsChanged = 8,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_MapProviderChangedEvent", PreferredAlias = false)]
        MapProviderChanged = 43,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CameraChangedEvent", PreferredAlias = false)]
        CameraChanged = 3,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ComponentChangedEvent", PreferredAlias = false)]
        ComponentChanged = 49,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CommonDeviceChangedEvent", PreferredAlias = false)]
        CommonDeviceChanged = 53,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_AcfaComponentChangedEvent", PreferredAlias = false)]
        AcfaComponentChanged = 47,
        /// <summary>
        /// CameraArmState repeats value 21, which CameraArmStateChanged already aliases above, so
        /// 21 has three names in all.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CameraArmStateEvent", PreferredAlias = false)]
        CameraArmState = 21,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ExternalMacroEvent", PreferredAlias = false)]
        ExternalMacro = 20,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_LayoutsChangedEvent", PreferredAlias = false)]
        LayoutsChanged = 7,
        /// <summary>
        /// ObjectActivated is the third name for 22, after EtObjectActivatedEvent and
        /// ObjectActivatedEvent.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ObjectActivatedEvent", PreferredAlias = false)]
        ObjectActivated = 22,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ControlPanelStateEvent", PreferredAlias = false)]
        ControlPanelState = 23,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_GroupMembershipChangedEvent", PreferredAlias = false)]
        GroupMembershipChanged = 19,
        /// <summary>
        /// StateControlState is the third name for 2, after EtStateControlStateChangeEvent and
        /// StateControlStateChanged.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_StateControlStateChangeEvent", PreferredAlias = false)]
        StateControlState = 2,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CloudBindingChanged", PreferredAlias = false)]
        CloudConfigurationChanged = 17,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CounterEvent", PreferredAlias = false)]
        Counter = 36,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_VideowallStatusEvent", PreferredAlias = false)]
        VideowallStatusEvent = 37,
        /// <summary>
        /// The three videowall aliases are listed as 37, 39, 38; the values are explicit, so
        /// reordering these lines would not change any number.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_VideowallChangeEvent", PreferredAlias = false)]
        VideowallChangeEvent = 39,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_VideowallControlDataEvent", PreferredAlias = false)]
        VideowallControlDataEvent = 38,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ConfigChangedEvent", PreferredAlias = false)]
        ConfigChanged = 44,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ConfigLinkageChangedEvent", PreferredAlias = false)]
        ConfigLinkageChanged = 45,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_LicenseServiceEvent", PreferredAlias = false)]
        LicenseServiceEvent = 48,
        /// <summary>
        /// RealtimeRecognizerListChanged is 51 and points at the same original name as
        /// EtRrlistChangedEvent.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_RRListChangedEvent", PreferredAlias = false)]
        RealtimeRecognizerListChanged = 51,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ArchiveChangedEvent", PreferredAlias = false)]
        ArchiveChanged = 52,
        /// <summary>
        /// Text is 28, the same value as EtTextEvent, whose original name is ET_TextEvent.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_TextEvent", PreferredAlias = false)]
        Text = 28,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ExportEvent", PreferredAlias = false)]
        ExportEvent = 55,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ExportSettingsChanged", PreferredAlias = false)]
        ExportSettingsChanged = 61,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_BookmarkSettingsChanged", PreferredAlias = false)]
        BookmarkSettingsChanged = 62,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_GDPRSettingsChanged", PreferredAlias = false)]
        GdprSettingsChanged = 63,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_WatermarkActivePresetChangedEvent", PreferredAlias = false)]
        WatermarkActivePresetChanged = 77,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_BookmarkChangedEvent", PreferredAlias = false)]
        BookmarkChangedEvent = 74,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ArchiveReplicationProgressEvent", PreferredAlias = false)]
        ArchiveReplicationProgressEvent = 6,
        /// <summary>
        /// LdapSynchronizationStateChangedEvent and EtLdapsynchronizationStateChangedEvent differ
        /// only in casing and both equal 75.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_LDAPSynchronizationStateChangedEvent", PreferredAlias = false)]
        LdapSynchronizationStateChangedEvent = 75,
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_ArpAgentStateChangedEvent", PreferredAlias = false)]
        ArpAgentStateChanged = 76,
        /// <summary>
        /// The run of PreferredAlias = false aliases for the ET_ members ends here; the members
        /// below add the new numbers 81 to 84 and two more names for 1.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_SharedConfigChangedEvent", PreferredAlias = false)]
        SharedConfigChanged = 80,
        // older contract's name, for its callers (038 DetectorSystemEventsHistory.cs, TemperatureSystemEventsHistory.cs)
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_Journal")]
        Journal = 81,
        /// <summary>
        /// The name the barcode history filters the journal by.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_DetectorEvent", PreferredAlias = false)]
        DetectorEvent = 1,
        // The name the archive timeline's detector-triggering query filters by (083 QueryDetectorTriggeringAsyncProcessor)
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_DetectorEvent", PreferredAlias = false)]
        Detector = 1,
        // older contract's names, for their callers (119 NotificationPanelManager)
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_Custom")]
        Custom = 82,
        /// <summary>
        /// Like Journal, Custom and Analytics, CameraInitialized keeps the default PreferredAlias,
        /// so each number from 81 to 84 has exactly one name in this enum, and its ET_ original
        /// name is the one protobuf naming uses.
        /// </summary>
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_CameraInitialized")]
        CameraInitialized = 83,
        // older contract's name, for its callers (119 EventBoardController, which keeps such events off the board)
        [global::Google.Protobuf.Reflection.OriginalNameAttribute("ET_Analytics")]
        Analytics = 84,
    }
}
