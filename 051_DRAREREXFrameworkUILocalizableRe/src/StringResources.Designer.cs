namespace DRAREREX.Framework.UI.LocalizableResources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Reflection.ObfuscationAttribute(Exclude=true, ApplyToMembers=true)]
    public partial class StringResources {
        
        private static System.Resources.ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static global::System.Globalization.CultureInfo _resourceCulture;
        
        public StringResources() {
        }
        
        public static object InternalSyncObject {
            get {
                if ((_internalSyncObject == null)) {
                    System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    bool lockWasTaken = false;
                    try {
                        System.Threading.Monitor.Enter(InternalSyncObject, ref lockWasTaken);
                        if (object.ReferenceEquals(_resourceManager, null)) {
                            System.Threading.Interlocked.Exchange(ref _resourceManager, new System.Resources.ResourceManager("DRAREREX.Framework.UI.LocalizableResources.StringResources", typeof(StringResources).Assembly));
                        }
                    }
                    finally {
                        if (lockWasTaken) {
                            System.Threading.Monitor.Exit(InternalSyncObject);
                        }
                    }
                }
                return _resourceManager;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        public static string ACFADevice_value {
            get {
                return ResourceManager.GetString("ACFADevice_value", _resourceCulture);
            }
        }
        
        public static string AddChildMapButton {
            get {
                return ResourceManager.GetString("AddChildMapButton", _resourceCulture);
            }
        }
        
        public static string AddFirstMap_Hint_Text {
            get {
                return ResourceManager.GetString("AddFirstMap_Hint_Text", _resourceCulture);
            }
        }
        
        public static string AddParentMapButton {
            get {
                return ResourceManager.GetString("AddParentMapButton", _resourceCulture);
            }
        }
        
        public static string AddParentMapDialog_Caption {
            get {
                return ResourceManager.GetString("AddParentMapDialog_Caption", _resourceCulture);
            }
        }
        
        public static string AddParentMapDialog_existingMapLabel {
            get {
                return ResourceManager.GetString("AddParentMapDialog_existingMapLabel", _resourceCulture);
            }
        }
        
        public static string Alarm_Device {
            get {
                return ResourceManager.GetString("Alarm_Device", _resourceCulture);
            }
        }
        
        public static string AlarmBoardEditor_Title {
            get {
                return ResourceManager.GetString("AlarmBoardEditor_Title", _resourceCulture);
            }
        }
        
        public static string AlarmCommentDialog_AddComment {
            get {
                return ResourceManager.GetString("AlarmCommentDialog_AddComment", _resourceCulture);
            }
        }
        
        public static string AlarmFilterQuery_AitUser {
            get {
                return ResourceManager.GetString("AlarmFilterQuery_AitUser", _resourceCulture);
            }
        }
        
        public static string AlarmFilterQuery_SourceAp_Camera {
            get {
                return ResourceManager.GetString("AlarmFilterQuery_SourceAp_Camera", _resourceCulture);
            }
        }
        
        public static string AlarmFilterQuery_SourceAp_CommonDevice {
            get {
                return ResourceManager.GetString("AlarmFilterQuery_SourceAp_CommonDevice", _resourceCulture);
            }
        }
        
        public static string Alert_Initiator {
            get {
                return ResourceManager.GetString("Alert_Initiator", _resourceCulture);
            }
        }
        
        public static string Alert_Reviewer {
            get {
                return ResourceManager.GetString("Alert_Reviewer", _resourceCulture);
            }
        }
        
        public static string Alert_State_Closed {
            get {
                return ResourceManager.GetString("Alert_State_Closed", _resourceCulture);
            }
        }
        
        public static string Alert_State_NeedInspection {
            get {
                return ResourceManager.GetString("Alert_State_NeedInspection", _resourceCulture);
            }
        }
        
        public static string Alert_State_OnInspection {
            get {
                return ResourceManager.GetString("Alert_State_OnInspection", _resourceCulture);
            }
        }
        
        public static string Alert_State_OnReview {
            get {
                return ResourceManager.GetString("Alert_State_OnReview", _resourceCulture);
            }
        }
        
        public static string Alert_State_Pending {
            get {
                return ResourceManager.GetString("Alert_State_Pending", _resourceCulture);
            }
        }
        
        public static string AlertAccess_Full {
            get {
                return ResourceManager.GetString("AlertAccess_Full", _resourceCulture);
            }
        }
        
        public static string AlertAccess_NoAccess {
            get {
                return ResourceManager.GetString("AlertAccess_NoAccess", _resourceCulture);
            }
        }
        
        public static string AlertAccess_ViewOnly {
            get {
                return ResourceManager.GetString("AlertAccess_ViewOnly", _resourceCulture);
            }
        }
        
        public static string AlertController_AlerIsProcessed {
            get {
                return ResourceManager.GetString("AlertController_AlerIsProcessed", _resourceCulture);
            }
        }
        
        public static string AlertController_AlertIsResolved {
            get {
                return ResourceManager.GetString("AlertController_AlertIsResolved", _resourceCulture);
            }
        }
        
        public static string AlertController_AlertProcessingIsCancelled {
            get {
                return ResourceManager.GetString("AlertController_AlertProcessingIsCancelled", _resourceCulture);
            }
        }
        
        public static string AlertReasonMask_RuleAlert {
            get {
                return ResourceManager.GetString("AlertReasonMask_RuleAlert", _resourceCulture);
            }
        }
        
        public static string AlertReasonMask_RuleAlertAudioDetector {
            get {
                return ResourceManager.GetString("AlertReasonMask_RuleAlertAudioDetector", _resourceCulture);
            }
        }
        
        public static string AlertReasonMask_RuleAlertRay {
            get {
                return ResourceManager.GetString("AlertReasonMask_RuleAlertRay", _resourceCulture);
            }
        }
        
        public static string AlertReasonMask_RuleAlertVideoDetector {
            get {
                return ResourceManager.GetString("AlertReasonMask_RuleAlertVideoDetector", _resourceCulture);
            }
        }
        
        public static string AlertReasonMask_UserAlert {
            get {
                return ResourceManager.GetString("AlertReasonMask_UserAlert", _resourceCulture);
            }
        }
        
        public static string AlertReviewer {
            get {
                return ResourceManager.GetString("AlertReviewer", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_AlarmAlert {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_AlarmAlert", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSeconds_ToolTip {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSeconds_ToolTip", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSecondsGroupBox {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSecondsGroupBox", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSecondsLabel {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSecondsLabel", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSecondsUnitLabel {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_AlertPendingMaxTimeInSecondsUnitLabel", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_AlertProcessingMaxIdleTimeInSeconds_ToolTip {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_AlertProcessingMaxIdleTimeInSeconds_ToolTip", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_AlertProcessingMaxIdleTimeInSecondsGroupBox {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_AlertProcessingMaxIdleTimeInSecondsGroupBox", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_AlertProcessingMaxIdleTimeInSecondsLabel {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_AlertProcessingMaxIdleTimeInSecondsLabel", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_AlertProcessingMaxIdleTimeInSecondsUnitLabel {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_AlertProcessingMaxIdleTimeInSecondsUnitLabel", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_Caption {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_Caption", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_FalseAlert {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_FalseAlert", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_RequiredComment {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_RequiredComment", _resourceCulture);
            }
        }
        
        public static string AlertTimeoutSettingsEditor_WarningAlert {
            get {
                return ResourceManager.GetString("AlertTimeoutSettingsEditor_WarningAlert", _resourceCulture);
            }
        }
        
        public static string AlertViewContainer_AlertPanel {
            get {
                return ResourceManager.GetString("AlertViewContainer_AlertPanel", _resourceCulture);
            }
        }
        
        public static string All_Cameras_To_Archive {
            get {
                return ResourceManager.GetString("All_Cameras_To_Archive", _resourceCulture);
            }
        }
        
        public static string All_Cameras_To_Live {
            get {
                return ResourceManager.GetString("All_Cameras_To_Live", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_10min {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_10min", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_10sec {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_10sec", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_12hour {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_12hour", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_15min {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_15min", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_1day {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_1day", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_1hour {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_1hour", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_1min {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_1min", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_1month {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_1month", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_1sec {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_1sec", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_1week {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_1week", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_20sec {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_20sec", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_2day {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_2day", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_2hour {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_2hour", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_2min {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_2min", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_2week {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_2week", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_30min {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_30min", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_4hour {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_4hour", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_5min {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_5min", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_5sec {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_5sec", _resourceCulture);
            }
        }
        
        public static string AllowableTimeIntervals_8hour {
            get {
                return ResourceManager.GetString("AllowableTimeIntervals_8hour", _resourceCulture);
            }
        }
        
        public static string AlternativeCameraView_Loading {
            get {
                return ResourceManager.GetString("AlternativeCameraView_Loading", _resourceCulture);
            }
        }
        
        public static string ApplicationOptionsEditor_ConfiguratorCaption {
            get {
                return ResourceManager.GetString("ApplicationOptionsEditor_ConfiguratorCaption", _resourceCulture);
            }
        }
        
        public static string ApplicationThemeName {
            get {
                return ResourceManager.GetString("ApplicationThemeName", _resourceCulture);
            }
        }
        
        public static string AppLockForm_DescriptionLabel {
            get {
                return ResourceManager.GetString("AppLockForm_DescriptionLabel", _resourceCulture);
            }
        }
        
        public static string Archive_DeleteArchive_Checkbox {
            get {
                return ResourceManager.GetString("Archive_DeleteArchive_Checkbox", _resourceCulture);
            }
        }
        
        public static string Archive_DeleteArchive_Question {
            get {
                return ResourceManager.GetString("Archive_DeleteArchive_Question", _resourceCulture);
            }
        }
        
        public static string Archive_DeleteArchive_Recommendation {
            get {
                return ResourceManager.GetString("Archive_DeleteArchive_Recommendation", _resourceCulture);
            }
        }
        
        public static string Archive_DeleteArchive_Warning {
            get {
                return ResourceManager.GetString("Archive_DeleteArchive_Warning", _resourceCulture);
            }
        }
        
        public static string Archive_DeleteVolume_Checkbox {
            get {
                return ResourceManager.GetString("Archive_DeleteVolume_Checkbox", _resourceCulture);
            }
        }
        
        public static string Archive_DeleteVolume_Question {
            get {
                return ResourceManager.GetString("Archive_DeleteVolume_Question", _resourceCulture);
            }
        }
        
        public static string Archive_DeleteVolume_Warning {
            get {
                return ResourceManager.GetString("Archive_DeleteVolume_Warning", _resourceCulture);
            }
        }
        
        public static string Archive_Snapshots {
            get {
                return ResourceManager.GetString("Archive_Snapshots", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurableObject_ArchiveNameChanged {
            get {
                return ResourceManager.GetString("ArchiveConfigurableObject_ArchiveNameChanged", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurableObject_DepthChanged {
            get {
                return ResourceManager.GetString("ArchiveConfigurableObject_DepthChanged", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurableObject_FileSizeChange {
            get {
                return ResourceManager.GetString("ArchiveConfigurableObject_FileSizeChange", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurableObject_NameChanged {
            get {
                return ResourceManager.GetString("ArchiveConfigurableObject_NameChanged", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurableObject_VolumeAddedToArchive {
            get {
                return ResourceManager.GetString("ArchiveConfigurableObject_VolumeAddedToArchive", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurableObject_VolumeFormatRequested {
            get {
                return ResourceManager.GetString("ArchiveConfigurableObject_VolumeFormatRequested", _resourceCulture);
            }
        }
        
        public static string ArchiveConfiguration_CreteVolumeErrorMessage {
            get {
                return ResourceManager.GetString("ArchiveConfiguration_CreteVolumeErrorMessage", _resourceCulture);
            }
        }
        
        public static string ArchiveConfiguration_EmptyArchiveNameErrorMessage {
            get {
                return ResourceManager.GetString("ArchiveConfiguration_EmptyArchiveNameErrorMessage", _resourceCulture);
            }
        }
        
        public static string ArchiveConfiguration_IncorrectNewArchiveColorErrorMessage {
            get {
                return ResourceManager.GetString("ArchiveConfiguration_IncorrectNewArchiveColorErrorMessage", _resourceCulture);
            }
        }
        
        public static string ArchiveConfiguration_StorageProvider {
            get {
                return ResourceManager.GetString("ArchiveConfiguration_StorageProvider", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ArchiveInfoGroupBoxCaption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ArchiveInfoGroupBoxCaption", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ArchiveReplicaTypeDescriptor_CamerasForReplication {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ArchiveReplicaTypeDescriptor_CamerasForReplication", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ArchiveReplicaTypeDescriptor_ReplicationPeriod {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ArchiveReplicaTypeDescriptor_ReplicationPeriod", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ArchiveSpaceAllocationGroupBoxCaption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ArchiveSpaceAllocationGroupBoxCaption", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ArchiveTemplateCaption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ArchiveTemplateCaption", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ArchiveTemplateCreateMenuItem_Text {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ArchiveTemplateCreateMenuItem_Text", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_CameraBufferingTimeConstrain {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_CameraBufferingTimeConstrain", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ContinuousRecordEnum_ByMotion {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ContinuousRecordEnum_ByMotion", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ContinuousRecordEnum_No {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ContinuousRecordEnum_No", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ContinuousRecordEnum_Permanently {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ContinuousRecordEnum_Permanently", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_CreateEmptyArchive {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_CreateEmptyArchive", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_CreatingArchiveInfoGroupBoxCaption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_CreatingArchiveInfoGroupBoxCaption", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_DiskManagementButtonTitle {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_DiskManagementButtonTitle", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_DiskManagementButtonTooltip {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_DiskManagementButtonTooltip", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_FrameRateMustBeInRange {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_FrameRateMustBeInRange", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_HostInfoGroupBoxCaption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostInfoGroupBoxCaption", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_HostTypeDescriptor_ArchiveAllocationCaption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_ArchiveAllocationCaption", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_HostTypeDescriptor_ArchivesSize {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_ArchivesSize", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_HostTypeDescriptor_AvailableArchivesSize {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_AvailableArchivesSize", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_HostTypeDescriptor_Caption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_Caption", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_HostTypeDescriptor_DefaultsArchives {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_DefaultsArchives", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_HostTypeDescriptor_DisksSize {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_DisksSize", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_HostTypeDescriptor_SelectVolumesForArchives {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_SelectVolumesForArchives", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_HostTypeDescriptor_VolumesInformation {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_HostTypeDescriptor_VolumesInformation", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_InfoIcon_ToolTip {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_InfoIcon_ToolTip", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LeftGroupTitle {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LeftGroupTitle", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedArchivesGroupBoxCaption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedArchivesGroupBoxCaption", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraGroupBoxCaption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraGroupBoxCaption", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BindDetectorStoryboards {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BindDetectorStoryboards", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BufferingTimeProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BufferingTimeProperty", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BufferingTimePropertyDescriptor {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_BufferingTimePropertyDescriptor", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CameraStreamProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CameraStreamProperty", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CameraStreams_DisplayStreamProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CameraStreams_DisplayStreamProperty", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CameraStreams_RecordStreamProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CameraStreams_RecordStreamProperty", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CustomFrameRateProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CustomFrameRateProperty", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CustomFrameRatePropertyDescriptor {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_CustomFrameRatePropertyDescriptor", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_DefaultArchiveProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_DefaultArchiveProperty", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_DefaultArchivePropertyDescription {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_DefaultArchivePropertyDescription", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_FrameRateProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_FrameRateProperty", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_FrameRatePropertyDescriptor {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_FrameRatePropertyDescriptor", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_MaxRecordTimeProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_MaxRecordTimeProperty", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_PostRecordTimeProperty {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_PostRecordTimeProperty", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_RecordPeriod {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_RecordPeriod", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_RecordPeriodDescription {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_RecordPeriodDescription", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_Title {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_LinkedCameraTypeDescriptor_Title", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_PreviewGroupBoxCaption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_PreviewGroupBoxCaption", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_RemoveArchiveMenuItem_Text {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_RemoveArchiveMenuItem_Text", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ReplicationModeEnum_Always {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ReplicationModeEnum_Always", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_ReplicationModeEnum_OnDemand {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_ReplicationModeEnum_OnDemand", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_TimeZoneShouldBeChosen {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_TimeZoneShouldBeChosen", _resourceCulture);
            }
        }
        
        public static string ArchiveConfigurationDialog_VideoRegistrationGroupBoxCaption {
            get {
                return ResourceManager.GetString("ArchiveConfigurationDialog_VideoRegistrationGroupBoxCaption", _resourceCulture);
            }
        }
        
        public static string ArchiveCreationWizardView_ConfirmFormattingDrives {
            get {
                return ResourceManager.GetString("ArchiveCreationWizardView_ConfirmFormattingDrives", _resourceCulture);
            }
        }
        
        public static string ArchiveCreationWizardView_DiagramHeaderLabel_Text {
            get {
                return ResourceManager.GetString("ArchiveCreationWizardView_DiagramHeaderLabel_Text", _resourceCulture);
            }
        }
        
        public static string ArchiveCreationWizardView_DiskHeaderLabel_Text {
            get {
                return ResourceManager.GetString("ArchiveCreationWizardView_DiskHeaderLabel_Text", _resourceCulture);
            }
        }
        
        public static string ArchiveCreationWizardView_FreeHeaderLabel_Text {
            get {
                return ResourceManager.GetString("ArchiveCreationWizardView_FreeHeaderLabel_Text", _resourceCulture);
            }
        }
        
        public static string ArchiveCreationWizardView_RecommendateUseWholeDisk {
            get {
                return ResourceManager.GetString("ArchiveCreationWizardView_RecommendateUseWholeDisk", _resourceCulture);
            }
        }
    }
}
