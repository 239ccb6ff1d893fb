namespace DRAREREX.Framework.UI.LocalizableResources {
    
    
    public partial class StringResources {
        
        public static string Rules_AfterRecordStart {
            get { return ResourceManager.GetString("Rules_AfterRecordStart", _resourceCulture); }
        }
        
        public static string Rules_AfterSwitch {
            get { return ResourceManager.GetString("Rules_AfterSwitch", _resourceCulture); }
        }
        
        public static string Rules_AlertClosed {
            get { return ResourceManager.GetString("Rules_AlertClosed", _resourceCulture); }
        }
        
        public static string Rules_AlertDetected {
            get { return ResourceManager.GetString("Rules_AlertDetected", _resourceCulture); }
        }
        
        public static string Rules_AlertMissed {
            get { return ResourceManager.GetString("Rules_AlertMissed", _resourceCulture); }
        }
        
        public static string Rules_AlertOnReview {
            get { return ResourceManager.GetString("Rules_AlertOnReview", _resourceCulture); }
        }
        
        public static string Rules_AlertPriority {
            get { return ResourceManager.GetString("Rules_AlertPriority", _resourceCulture); }
        }
        
        public static string Rules_AlertPriority_EAlertPriority_ApHigh {
            get { return ResourceManager.GetString("Rules_AlertPriority_EAlertPriority_ApHigh", _resourceCulture); }
        }
        
        public static string Rules_AlertPriority_EAlertPriority_ApLow {
            get { return ResourceManager.GetString("Rules_AlertPriority_EAlertPriority_ApLow", _resourceCulture); }
        }
        
        public static string Rules_AlertPriority_EAlertPriority_ApMaximum {
            get { return ResourceManager.GetString("Rules_AlertPriority_EAlertPriority_ApMaximum", _resourceCulture); }
        }
        
        public static string Rules_AlertPriority_EAlertPriority_ApMedium {
            get { return ResourceManager.GetString("Rules_AlertPriority_EAlertPriority_ApMedium", _resourceCulture); }
        }
        
        public static string Rules_AlertPriority_EAlertPriority_ApMinimum {
            get { return ResourceManager.GetString("Rules_AlertPriority_EAlertPriority_ApMinimum", _resourceCulture); }
        }
        
        public static string Rules_AlertUserRoles {
            get { return ResourceManager.GetString("Rules_AlertUserRoles", _resourceCulture); }
        }
        
        public static string Rules_Archive {
            get { return ResourceManager.GetString("Rules_Archive", _resourceCulture); }
        }
        
        public static string Rules_ArchiveChannelStarving {
            get { return ResourceManager.GetString("Rules_ArchiveChannelStarving", _resourceCulture); }
        }
        
        public static string Rules_ArchiveReplication {
            get { return ResourceManager.GetString("Rules_ArchiveReplication", _resourceCulture); }
        }
        
        public static string Rules_ArchiveUsage {
            get { return ResourceManager.GetString("Rules_ArchiveUsage", _resourceCulture); }
        }
        
        public static string Rules_Arm {
            get { return ResourceManager.GetString("Rules_Arm", _resourceCulture); }
        }
        
        public static string Rules_Armed {
            get { return ResourceManager.GetString("Rules_Armed", _resourceCulture); }
        }
        
        public static string Rules_Armed_Private {
            get { return ResourceManager.GetString("Rules_Armed_Private", _resourceCulture); }
        }
        
        public static string Rules_Auth {
            get { return ResourceManager.GetString("Rules_Auth", _resourceCulture); }
        }
        
        public static string Rules_AuthorizationFailed {
            get { return ResourceManager.GetString("Rules_AuthorizationFailed", _resourceCulture); }
        }
        
        public static string Rules_Burn_Titles {
            get { return ResourceManager.GetString("Rules_Burn_Titles", _resourceCulture); }
        }
        
        public static string Rules_Camera {
            get { return ResourceManager.GetString("Rules_Camera", _resourceCulture); }
        }
        
        public static string Rules_CameraFromCondition {
            get { return ResourceManager.GetString("Rules_CameraFromCondition", _resourceCulture); }
        }
        
        public static string Rules_CheckArchiveProtectedRecord {
            get { return ResourceManager.GetString("Rules_CheckArchiveProtectedRecord", _resourceCulture); }
        }
        
        public static string Rules_CheckArchiveRecord {
            get { return ResourceManager.GetString("Rules_CheckArchiveRecord", _resourceCulture); }
        }
        
        public static string Rules_CheckArmState {
            get { return ResourceManager.GetString("Rules_CheckArmState", _resourceCulture); }
        }
        
        public static string Rules_Command {
            get { return ResourceManager.GetString("Rules_Command", _resourceCulture); }
        }
        
        public static string Rules_ConditionFromCondition {
            get { return ResourceManager.GetString("Rules_ConditionFromCondition", _resourceCulture); }
        }
        
        public static string Rules_Conditions {
            get { return ResourceManager.GetString("Rules_Conditions", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_Acfa {
            get { return ResourceManager.GetString("Rules_ConditionTree_Acfa", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_Alarms {
            get { return ResourceManager.GetString("Rules_ConditionTree_Alarms", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_Archives {
            get { return ResourceManager.GetString("Rules_ConditionTree_Archives", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_Cameras {
            get { return ResourceManager.GetString("Rules_ConditionTree_Cameras", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_Detectors {
            get { return ResourceManager.GetString("Rules_ConditionTree_Detectors", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_Equipment {
            get { return ResourceManager.GetString("Rules_ConditionTree_Equipment", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_EventSources {
            get { return ResourceManager.GetString("Rules_ConditionTree_EventSources", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_Inputs {
            get { return ResourceManager.GetString("Rules_ConditionTree_Inputs", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_Outputs {
            get { return ResourceManager.GetString("Rules_ConditionTree_Outputs", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_PTZ {
            get { return ResourceManager.GetString("Rules_ConditionTree_PTZ", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_ServerConnections {
            get { return ResourceManager.GetString("Rules_ConditionTree_ServerConnections", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_Servers {
            get { return ResourceManager.GetString("Rules_ConditionTree_Servers", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_Statuses {
            get { return ResourceManager.GetString("Rules_ConditionTree_Statuses", _resourceCulture); }
        }
        
        public static string Rules_ConditionTree_TechnicalState {
            get { return ResourceManager.GetString("Rules_ConditionTree_TechnicalState", _resourceCulture); }
        }

        public static string Rules_ConditionTree_TimeSchedules {
            get { return ResourceManager.GetString("Rules_ConditionTree_TimeSchedules", _resourceCulture); }
        }

        public static string Rules_Connected {
            get { return ResourceManager.GetString("Rules_Connected", _resourceCulture); }
        }
        
        public static string Rules_CpuUsage {
            get { return ResourceManager.GetString("Rules_CpuUsage", _resourceCulture); }
        }
        
        public static string Rules_Detector {
            get { return ResourceManager.GetString("Rules_Detector", _resourceCulture); }
        }
        
        public static string Rules_DeviceFromCondition {
            get { return ResourceManager.GetString("Rules_DeviceFromCondition", _resourceCulture); }
        }
        
        public static string Rules_Disarm {
            get { return ResourceManager.GetString("Rules_Disarm", _resourceCulture); }
        }
        
        public static string Rules_Disarmed {
            get { return ResourceManager.GetString("Rules_Disarmed", _resourceCulture); }
        }
        
        public static string Rules_Disconnected {
            get { return ResourceManager.GetString("Rules_Disconnected", _resourceCulture); }
        }
        
        public static string Rules_DoAfterPrevious {
            get { return ResourceManager.GetString("Rules_DoAfterPrevious", _resourceCulture); }
        }
        
        public static string Rules_DoAfterPreviousTimeout {
            get { return ResourceManager.GetString("Rules_DoAfterPreviousTimeout", _resourceCulture); }
        }
        
        public static string Rules_DoElse {
            get { return ResourceManager.GetString("Rules_DoElse", _resourceCulture); }
        }
        
        public static string Rules_DoIf {
            get { return ResourceManager.GetString("Rules_DoIf", _resourceCulture); }
        }
        
        public static string Rules_DoIfArchiveVideoExists {
            get { return ResourceManager.GetString("Rules_DoIfArchiveVideoExists", _resourceCulture); }
        }
        
        public static string Rules_DoIfCameraArmed {
            get { return ResourceManager.GetString("Rules_DoIfCameraArmed", _resourceCulture); }
        }
        
        public static string Rules_DoIfCameraDisarmed {
            get { return ResourceManager.GetString("Rules_DoIfCameraDisarmed", _resourceCulture); }
        }
        
        public static string Rules_DoIfNoArchiveVideo {
            get { return ResourceManager.GetString("Rules_DoIfNoArchiveVideo", _resourceCulture); }
        }
        
        public static string Rules_DriveUsage {
            get { return ResourceManager.GetString("Rules_DriveUsage", _resourceCulture); }
        }
        
        public static string Rules_DuringEvent {
            get { return ResourceManager.GetString("Rules_DuringEvent", _resourceCulture); }
        }
        
        public static string Rules_ExecuteOnInitiator {
            get { return ResourceManager.GetString("Rules_ExecuteOnInitiator", _resourceCulture); }
        }
        
        public static string Rules_ExportAgent {
            get { return ResourceManager.GetString("Rules_ExportAgent", _resourceCulture); }
        }
        
        public static string Rules_Filters {
            get { return ResourceManager.GetString("Rules_Filters", _resourceCulture); }
        }
        
        public static string Rules_Group {
            get { return ResourceManager.GetString("Rules_Group", _resourceCulture); }
        }
        
        public static string Rules_Headers {
            get { return ResourceManager.GetString("Rules_Headers", _resourceCulture); }
        }
        
        public static string Rules_Layout {
            get { return ResourceManager.GetString("Rules_Layout", _resourceCulture); }
        }
        
        public static string Rules_MacroN {
            get { return ResourceManager.GetString("Rules_MacroN", _resourceCulture); }
        }
        
        public static string Rules_ManualStart {
            get { return ResourceManager.GetString("Rules_ManualStart", _resourceCulture); }
        }
        
        public static string Rules_MemoryUsage {
            get { return ResourceManager.GetString("Rules_MemoryUsage", _resourceCulture); }
        }
        
        public static string Rules_MetadataSearch {
            get { return ResourceManager.GetString("Rules_MetadataSearch", _resourceCulture); }
        }
        
        public static string Rules_NetUsage {
            get { return ResourceManager.GetString("Rules_NetUsage", _resourceCulture); }
        }
        
        public static string Rules_OfflineFragments {
            get { return ResourceManager.GetString("Rules_OfflineFragments", _resourceCulture); }
        }
        
        public static string Rules_Offset {
            get { return ResourceManager.GetString("Rules_Offset", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayout {
            get { return ResourceManager.GetString("Rules_OpenCameraLayout", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayout_ViewMode {
            get { return ResourceManager.GetString("Rules_OpenCameraLayout_ViewMode", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayout_ViewMode_ARCHIVE {
            get { return ResourceManager.GetString("Rules_OpenCameraLayout_ViewMode_ARCHIVE", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayout_ViewMode_IMMERSION {
            get { return ResourceManager.GetString("Rules_OpenCameraLayout_ViewMode_IMMERSION", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayout_ViewMode_MAP {
            get { return ResourceManager.GetString("Rules_OpenCameraLayout_ViewMode_MAP", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayout_ViewMode_MARK {
            get { return ResourceManager.GetString("Rules_OpenCameraLayout_ViewMode_MARK", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayout_ViewMode_SELECT {
            get { return ResourceManager.GetString("Rules_OpenCameraLayout_ViewMode_SELECT", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayout_ViewMode_UNMARK {
            get { return ResourceManager.GetString("Rules_OpenCameraLayout_ViewMode_UNMARK", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayout_ViewMode_ZOOM_IN {
            get { return ResourceManager.GetString("Rules_OpenCameraLayout_ViewMode_ZOOM_IN", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayout_ViewMode_ZOOM_OUT {
            get { return ResourceManager.GetString("Rules_OpenCameraLayout_ViewMode_ZOOM_OUT", _resourceCulture); }
        }
        
        public static string Rules_OpenCameraLayoutStatus {
            get { return ResourceManager.GetString("Rules_OpenCameraLayoutStatus", _resourceCulture); }
        }
        
        public static string Rules_OpenLayout {
            get { return ResourceManager.GetString("Rules_OpenLayout", _resourceCulture); }
        }
        
        public static string Rules_OpenMapLayoutStatus {
            get { return ResourceManager.GetString("Rules_OpenMapLayoutStatus", _resourceCulture); }
        }
        
        public static string Rules_PerCannotEnterPreset {
            get { return ResourceManager.GetString("Rules_PerCannotEnterPreset", _resourceCulture); }
        }
        
        public static string Rules_PerEnteredPreset {
            get { return ResourceManager.GetString("Rules_PerEnteredPreset", _resourceCulture); }
        }
        
        public static string Rules_PerManualControl {
            get { return ResourceManager.GetString("Rules_PerManualControl", _resourceCulture); }
        }
        
        public static string Rules_Query {
            get { return ResourceManager.GetString("Rules_Query", _resourceCulture); }
        }
        
        public static string Rules_RecOff {
            get { return ResourceManager.GetString("Rules_RecOff", _resourceCulture); }
        }
        
        public static string Rules_RecOn {
            get { return ResourceManager.GetString("Rules_RecOn", _resourceCulture); }
        }
        
        public static string Rules_Relay {
            get { return ResourceManager.GetString("Rules_Relay", _resourceCulture); }
        }
        
        public static string Rules_RelayFromCondition {
            get { return ResourceManager.GetString("Rules_RelayFromCondition", _resourceCulture); }
        }
        
        public static string Rules_RelayOff {
            get { return ResourceManager.GetString("Rules_RelayOff", _resourceCulture); }
        }
        
        public static string Rules_RelayOn {
            get { return ResourceManager.GetString("Rules_RelayOn", _resourceCulture); }
        }
        
        public static string Rules_RestoreLayout {
            get { return ResourceManager.GetString("Rules_RestoreLayout", _resourceCulture); }
        }
        
        public static string Rules_ScreenShot {
            get { return ResourceManager.GetString("Rules_ScreenShot", _resourceCulture); }
        }
        
        public static string Rules_SearchArchive {
            get { return ResourceManager.GetString("Rules_SearchArchive", _resourceCulture); }
        }
        
        public static string Rules_ShowMap {
            get { return ResourceManager.GetString("Rules_ShowMap", _resourceCulture); }
        }
        
        public static string Rules_SignalLost {
            get { return ResourceManager.GetString("Rules_SignalLost", _resourceCulture); }
        }
        
        public static string Rules_SignalRestored {
            get { return ResourceManager.GetString("Rules_SignalRestored", _resourceCulture); }
        }
        
        public static string Rules_StartConditions {
            get { return ResourceManager.GetString("Rules_StartConditions", _resourceCulture); }
        }
        
        public static string Rules_StopAfter {
            get { return ResourceManager.GetString("Rules_StopAfter", _resourceCulture); }
        }
        
        public static string Rules_SwitchBackAfter {
            get { return ResourceManager.GetString("Rules_SwitchBackAfter", _resourceCulture); }
        }
        
        public static string Rules_TextEvent {
            get { return ResourceManager.GetString("Rules_TextEvent", _resourceCulture); }
        }
        
        public static string Rules_TimeAndDate {
            get { return ResourceManager.GetString("Rules_TimeAndDate", _resourceCulture); }
        }
        
        public static string Rules_Timeout {
            get { return ResourceManager.GetString("Rules_Timeout", _resourceCulture); }
        }
        
        public static string Rules_TimeoutOrCondition {
            get { return ResourceManager.GetString("Rules_TimeoutOrCondition", _resourceCulture); }
        }
        
        public static string Rules_TimeZone {
            get { return ResourceManager.GetString("Rules_TimeZone", _resourceCulture); }
        }
        
        public static string Rules_Timezones {
            get { return ResourceManager.GetString("Rules_Timezones", _resourceCulture); }
        }
        
        public static string Rules_Token {
            get { return ResourceManager.GetString("Rules_Token", _resourceCulture); }
        }
        
        public static string Rules_Trend_Falling {
            get { return ResourceManager.GetString("Rules_Trend_Falling", _resourceCulture); }
        }
        
        public static string Rules_Trend_Leaving {
            get { return ResourceManager.GetString("Rules_Trend_Leaving", _resourceCulture); }
        }
        
        public static string Rules_Trend_None {
            get { return ResourceManager.GetString("Rules_Trend_None", _resourceCulture); }
        }
        
        public static string Rules_Trend_Rising {
            get { return ResourceManager.GetString("Rules_Trend_Rising", _resourceCulture); }
        }
        
        public static string Rules_Triggering {
            get { return ResourceManager.GetString("Rules_Triggering", _resourceCulture); }
        }
        
        public static string Rules_TriggeringEnd {
            get { return ResourceManager.GetString("Rules_TriggeringEnd", _resourceCulture); }
        }
        
        public static string Rules_TriggeringSpecified {
            get { return ResourceManager.GetString("Rules_TriggeringSpecified", _resourceCulture); }
        }
        
        public static string Rules_TriggeringStart {
            get { return ResourceManager.GetString("Rules_TriggeringStart", _resourceCulture); }
        }

        public static string Rules_VideoExport {
            get { return ResourceManager.GetString("Rules_VideoExport", _resourceCulture); }
        }

        public static string Rules_Wait {
            get { return ResourceManager.GetString("Rules_Wait", _resourceCulture); }
        }
        
        public static string Rules_WaitFinalizePrevious {
            get { return ResourceManager.GetString("Rules_WaitFinalizePrevious", _resourceCulture); }
        }
        
        public static string Rules_WholePeriod {
            get { return ResourceManager.GetString("Rules_WholePeriod", _resourceCulture); }
        }
        
        public static string Rules_ZoneEnd {
            get { return ResourceManager.GetString("Rules_ZoneEnd", _resourceCulture); }
        }
        
        public static string Rules_ZoneStart {
            get { return ResourceManager.GetString("Rules_ZoneStart", _resourceCulture); }
        }
        
        public static string RulesCategory_ACFA {
            get { return ResourceManager.GetString("RulesCategory_ACFA", _resourceCulture); }
        }
        
        public static string RulesCategory_Camera {
            get { return ResourceManager.GetString("RulesCategory_Camera", _resourceCulture); }
        }
        
        public static string RulesCategory_General {
            get { return ResourceManager.GetString("RulesCategory_General", _resourceCulture); }
        }
        
        public static string RulesCategory_Monitor {
            get { return ResourceManager.GetString("RulesCategory_Monitor", _resourceCulture); }
        }
        
        public static string RulesCategory_Notification {
            get { return ResourceManager.GetString("RulesCategory_Notification", _resourceCulture); }
        }
        
        public static string RulesCategory_Programming {
            get { return ResourceManager.GetString("RulesCategory_Programming", _resourceCulture); }
        }
        
        public static string SameCameraController_ApplayToAll {
            get { return ResourceManager.GetString("SameCameraController_ApplayToAll", _resourceCulture); }
        }
        
        public static string SaveObvetixSystemEventLogOperation_Desc {
            get { return ResourceManager.GetString("SaveObvetixSystemEventLogOperation_Desc", _resourceCulture); }
        }
        
        public static string SaveInfoPanel_CloseButton_ToolTip {
            get { return ResourceManager.GetString("SaveInfoPanel_CloseButton_ToolTip", _resourceCulture); }
        }
        
        public static string SaveInfoPanel_ErrorInLoadProcess {
            get { return ResourceManager.GetString("SaveInfoPanel_ErrorInLoadProcess", _resourceCulture); }
        }
        
        public static string SaveInfoPanel_ErrorInSaveProcess {
            get { return ResourceManager.GetString("SaveInfoPanel_ErrorInSaveProcess", _resourceCulture); }
        }
        
        public static string SaveInfoPanel_LoadProcessCompleted {
            get { return ResourceManager.GetString("SaveInfoPanel_LoadProcessCompleted", _resourceCulture); }
        }
        
        public static string SaveInfoPanel_SaveInfoProgress {
            get { return ResourceManager.GetString("SaveInfoPanel_SaveInfoProgress", _resourceCulture); }
        }
        
        public static string SaveInfoPanel_SaveProcessCompleted {
            get { return ResourceManager.GetString("SaveInfoPanel_SaveProcessCompleted", _resourceCulture); }
        }
        
        public static string SaveSelfAnalyzeOperation_Desc {
            get { return ResourceManager.GetString("SaveSelfAnalyzeOperation_Desc", _resourceCulture); }
        }
        
        public static string SaveSysInfoOperation_Desc {
            get { return ResourceManager.GetString("SaveSysInfoOperation_Desc", _resourceCulture); }
        }
        
        public static string SaveWindowsEventLogOperation_Desc {
            get { return ResourceManager.GetString("SaveWindowsEventLogOperation_Desc", _resourceCulture); }
        }
        
        public static string ScalingCameraRecordByKeyFrame {
            get { return ResourceManager.GetString("ScalingCameraRecordByKeyFrame", _resourceCulture); }
        }
        
        public static string ScheduledRecordingEditor_All {
            get { return ResourceManager.GetString("ScheduledRecordingEditor_All", _resourceCulture); }
        }
        
        public static string ScheduledRecordingEditor_Caption {
            get { return ResourceManager.GetString("ScheduledRecordingEditor_Caption", _resourceCulture); }
        }
        
        public static string ScheduledRecordingZone_CreateZone {
            get { return ResourceManager.GetString("ScheduledRecordingZone_CreateZone", _resourceCulture); }
        }
        
        public static string ScheduledRecordingZone_Name {
            get { return ResourceManager.GetString("ScheduledRecordingZone_Name", _resourceCulture); }
        }
        
        public static string ScheduledRecordingZone_NewZoneName {
            get { return ResourceManager.GetString("ScheduledRecordingZone_NewZoneName", _resourceCulture); }
        }
        
        public static string ScheduledRecordingZone_TimeIntervals {
            get { return ResourceManager.GetString("ScheduledRecordingZone_TimeIntervals", _resourceCulture); }
        }
        
        public static string ScheduledRecordingZone_UnableDelete {
            get { return ResourceManager.GetString("ScheduledRecordingZone_UnableDelete", _resourceCulture); }
        }
        
        public static string ScheduledRecordingZone_ZoneList {
            get { return ResourceManager.GetString("ScheduledRecordingZone_ZoneList", _resourceCulture); }
        }
        
        public static string Scripts_Content {
            get { return ResourceManager.GetString("Scripts_Content", _resourceCulture); }
        }
        
        public static string Scripts_DefaultName {
            get { return ResourceManager.GetString("Scripts_DefaultName", _resourceCulture); }
        }
        
        public static string Scripts_FailedToAdd {
            get { return ResourceManager.GetString("Scripts_FailedToAdd", _resourceCulture); }
        }
        
        public static string Scripts_Group {
            get { return ResourceManager.GetString("Scripts_Group", _resourceCulture); }
        }
        
        public static string Scripts_LoadFromFile {
            get { return ResourceManager.GetString("Scripts_LoadFromFile", _resourceCulture); }
        }
        
        public static string Scripts_ScriptFiles {
            get { return ResourceManager.GetString("Scripts_ScriptFiles", _resourceCulture); }
        }
        
        public static string SearchExtendedPanel_Color_Tooltip {
            get { return ResourceManager.GetString("SearchExtendedPanel_Color_Tooltip", _resourceCulture); }
        }
        
        public static string SearchExtendedPanel_Size_Tooltip {
            get { return ResourceManager.GetString("SearchExtendedPanel_Size_Tooltip", _resourceCulture); }
        }
        
        public static string SearchExtendedPanel_TabTitle {
            get { return ResourceManager.GetString("SearchExtendedPanel_TabTitle", _resourceCulture); }
        }
        
        public static string SearchFragments_EmptyResult {
            get { return ResourceManager.GetString("SearchFragments_EmptyResult", _resourceCulture); }
        }
        
        public static string SearchFragmentThumbnail_LoadMore {
            get { return ResourceManager.GetString("SearchFragmentThumbnail_LoadMore", _resourceCulture); }
        }
        
        public static string SearchMode_GroupsOnly {
            get { return ResourceManager.GetString("SearchMode_GroupsOnly", _resourceCulture); }
        }
        
        public static string SearchMode_UsersAndUsersInGroups {
            get { return ResourceManager.GetString("SearchMode_UsersAndUsersInGroups", _resourceCulture); }
        }
        
        public static string SearchMode_UsersInGroups {
            get { return ResourceManager.GetString("SearchMode_UsersInGroups", _resourceCulture); }
        }
        
        public static string SearchMode_UsersOnly {
            get { return ResourceManager.GetString("SearchMode_UsersOnly", _resourceCulture); }
        }
        
        public static string SearchPanel_SearchParameters {
            get { return ResourceManager.GetString("SearchPanel_SearchParameters", _resourceCulture); }
        }
        
        public static string SearchPanel_Speed {
            get { return ResourceManager.GetString("SearchPanel_Speed", _resourceCulture); }
        }
        
        public static string SearchToolbar_Behaviour_Caption {
            get { return ResourceManager.GetString("SearchToolbar_Behaviour_Caption", _resourceCulture); }
        }
        
        public static string SearchToolbar_Behaviour_ToolTipTitle {
            get { return ResourceManager.GetString("SearchToolbar_Behaviour_ToolTipTitle", _resourceCulture); }
        }
        
        public static string SearchToolbar_Faces_Caption {
            get { return ResourceManager.GetString("SearchToolbar_Faces_Caption", _resourceCulture); }
        }
        
        public static string SearchToolbar_Faces_ToolTipTitle {
            get { return ResourceManager.GetString("SearchToolbar_Faces_ToolTipTitle", _resourceCulture); }
        }
        
        public static string SearchToolbar_LPR_Caption {
            get { return ResourceManager.GetString("SearchToolbar_LPR_Caption", _resourceCulture); }
        }
        
        public static string SearchToolbar_LPR_ToolTipTitle {
            get { return ResourceManager.GetString("SearchToolbar_LPR_ToolTipTitle", _resourceCulture); }
        }
        
        public static string SearchToolbar_Moving_Caption {
            get { return ResourceManager.GetString("SearchToolbar_Moving_Caption", _resourceCulture); }
        }
        
        public static string SearchToolbar_Moving_ToolTipTitle {
            get { return ResourceManager.GetString("SearchToolbar_Moving_ToolTipTitle", _resourceCulture); }
        }
        
        public static string SearchToolbar_Objects_Caption {
            get { return ResourceManager.GetString("SearchToolbar_Objects_Caption", _resourceCulture); }
        }
        
        public static string SearchToolbar_Objects_ToolTipTitle {
            get { return ResourceManager.GetString("SearchToolbar_Objects_ToolTipTitle", _resourceCulture); }
        }
        
        public static string Seconds1 {
            get { return ResourceManager.GetString("Seconds1", _resourceCulture); }
        }
        
        public static string Seconds2 {
            get { return ResourceManager.GetString("Seconds2", _resourceCulture); }
        }
        
        public static string Seconds5 {
            get { return ResourceManager.GetString("Seconds5", _resourceCulture); }
        }
        
        public static string SelectCameraByNumberForm_ButtonCancelLabel {
            get { return ResourceManager.GetString("SelectCameraByNumberForm_ButtonCancelLabel", _resourceCulture); }
        }
        
        public static string SelectCameraByNumberForm_ButtonOkLabel {
            get { return ResourceManager.GetString("SelectCameraByNumberForm_ButtonOkLabel", _resourceCulture); }
        }
        
        public static string SelectCameraByNumberForm_CamNumberLabel {
            get { return ResourceManager.GetString("SelectCameraByNumberForm_CamNumberLabel", _resourceCulture); }
        }
        
        public static string SelectCameraByNumberForm_LayoutNumberLabel {
            get { return ResourceManager.GetString("SelectCameraByNumberForm_LayoutNumberLabel", _resourceCulture); }
        }
        
        public static string SelectMonitorByNumberForm_MonitorNumberLabel {
            get { return ResourceManager.GetString("SelectMonitorByNumberForm_MonitorNumberLabel", _resourceCulture); }
        }
        
        public static string ServerFeature_NotSupportedByConnectedServerVersion {
            get { return ResourceManager.GetString("ServerFeature_NotSupportedByConnectedServerVersion", _resourceCulture); }
        }
        
        public static string ServerLogging_LogLevel_ToolTip {
            get { return ResourceManager.GetString("ServerLogging_LogLevel_ToolTip", _resourceCulture); }
        }
        
        public static string SettingsPropertyDescriptor_ValueShouldBeInRangeWithParameters {
            get { return ResourceManager.GetString("SettingsPropertyDescriptor_ValueShouldBeInRangeWithParameters", _resourceCulture); }
        }
        
        public static string SharedDbTool_HostNamesReplacementInProgress {
            get { return ResourceManager.GetString("SharedDbTool_HostNamesReplacementInProgress", _resourceCulture); }
        }
        
        public static string SharedDbTool_OperationCompletedSuccessfully {
            get { return ResourceManager.GetString("SharedDbTool_OperationCompletedSuccessfully", _resourceCulture); }
        }
        
        public static string SharedDbTool_OperationError {
            get { return ResourceManager.GetString("SharedDbTool_OperationError", _resourceCulture); }
        }
        
        public static string SharedLayout_DefaultMenuItem {
            get { return ResourceManager.GetString("SharedLayout_DefaultMenuItem", _resourceCulture); }
        }
    }
}
