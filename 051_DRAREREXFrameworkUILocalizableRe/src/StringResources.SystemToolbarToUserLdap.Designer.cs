#pragma warning disable 1591

namespace DRAREREX.Framework.UI.LocalizableResources {
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    public partial class StringResources {
        
        public static string SystemToolbar_Programming_ToolTipTitle {
            get {
                return ResourceManager.GetString("SystemToolbar_Programming_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string TagAndTrackGroupText {
            get {
                return ResourceManager.GetString("TagAndTrackGroupText", _resourceCulture);
            }
        }
        
        public static string TagNTrackParamsValidationStatus {
            get {
                return ResourceManager.GetString("TagNTrackParamsValidationStatus", _resourceCulture);
            }
        }
        
        public static string TelemetryPanel_ContinuousButton_ToolTip {
            get {
                return ResourceManager.GetString("TelemetryPanel_ContinuousButton_ToolTip", _resourceCulture);
            }
        }
        
        public static string TelemetryPanel_DiscreteButton_ToolTip {
            get {
                return ResourceManager.GetString("TelemetryPanel_DiscreteButton_ToolTip", _resourceCulture);
            }
        }
        
        public static string TelemetryPriority_High {
            get {
                return ResourceManager.GetString("TelemetryPriority_High", _resourceCulture);
            }
        }
        
        public static string TelemetryPriority_Highest {
            get {
                return ResourceManager.GetString("TelemetryPriority_Highest", _resourceCulture);
            }
        }
        
        public static string TelemetryPriority_Low {
            get {
                return ResourceManager.GetString("TelemetryPriority_Low", _resourceCulture);
            }
        }
        
        public static string TelemetryPriority_Lowest {
            get {
                return ResourceManager.GetString("TelemetryPriority_Lowest", _resourceCulture);
            }
        }
        
        public static string TelemetryPriority_Normal {
            get {
                return ResourceManager.GetString("TelemetryPriority_Normal", _resourceCulture);
            }
        }
        
        public static string TelemetryPropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("TelemetryPropertyDescriptor_Category", _resourceCulture);
            }
        }
        
        public static string TelemetryPropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("TelemetryPropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string TelemetryPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("TelemetryPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string TelemetryToCameraLink_AddButton {
            get {
                return ResourceManager.GetString("TelemetryToCameraLink_AddButton", _resourceCulture);
            }
        }
        
        public static string TelemetryToCameraLink_ColumnName {
            get {
                return ResourceManager.GetString("TelemetryToCameraLink_ColumnName", _resourceCulture);
            }
        }
        
        public static string TelemetryToCameraLink_Info {
            get {
                return ResourceManager.GetString("TelemetryToCameraLink_Info", _resourceCulture);
            }
        }
        
        public static string TemperatureEvent_Temperature_Avg {
            get {
                return ResourceManager.GetString("TemperatureEvent_Temperature_Avg", _resourceCulture);
            }
        }
        
        public static string TemperatureEvent_Temperature_Max {
            get {
                return ResourceManager.GetString("TemperatureEvent_Temperature_Max", _resourceCulture);
            }
        }
        
        public static string TemperatureEvent_Temperature_Min {
            get {
                return ResourceManager.GetString("TemperatureEvent_Temperature_Min", _resourceCulture);
            }
        }
        
        public static string TemperatureEvent_ToolTip_Text {
            get {
                return ResourceManager.GetString("TemperatureEvent_ToolTip_Text", _resourceCulture);
            }
        }
        
        public static string TextEventDevice_value {
            get {
                return ResourceManager.GetString("TextEventDevice_value", _resourceCulture);
            }
        }
        
        public static string TextEventSourceControl_AreaOutput {
            get {
                return ResourceManager.GetString("TextEventSourceControl_AreaOutput", _resourceCulture);
            }
        }
        
        public static string TextEventSourceControl_BeginWords {
            get {
                return ResourceManager.GetString("TextEventSourceControl_BeginWords", _resourceCulture);
            }
        }
        
        public static string TextEventSourceControl_EndWords {
            get {
                return ResourceManager.GetString("TextEventSourceControl_EndWords", _resourceCulture);
            }
        }
        
        public static string TextEventSourceControl_VideoSources {
            get {
                return ResourceManager.GetString("TextEventSourceControl_VideoSources", _resourceCulture);
            }
        }
        
        public static string TextEventSourceControl_WordHighLightingGroupBox {
            get {
                return ResourceManager.GetString("TextEventSourceControl_WordHighLightingGroupBox", _resourceCulture);
            }
        }
        
        public static string TextEventSourceLinkCamera_GridViewColumnName {
            get {
                return ResourceManager.GetString("TextEventSourceLinkCamera_GridViewColumnName", _resourceCulture);
            }
        }
        
        public static string TextEventSources_GroupMenuItem {
            get {
                return ResourceManager.GetString("TextEventSources_GroupMenuItem", _resourceCulture);
            }
        }
        
        public static string ThumbnailToolbar_ScrollDownButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("ThumbnailToolbar_ScrollDownButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string ThumbnailToolbar_ScrollUpButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("ThumbnailToolbar_ScrollUpButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string Time {
            get {
                return ResourceManager.GetString("Time", _resourceCulture);
            }
        }
        
        public static string TimeCompressorControlPanel_NotificationMessageNoTrackRecord {
            get {
                return ResourceManager.GetString("TimeCompressorControlPanel_NotificationMessageNoTrackRecord", _resourceCulture);
            }
        }
        
        public static string TimeCompressorPlayControl_ObjectCountButton_ToolTip {
            get {
                return ResourceManager.GetString("TimeCompressorPlayControl_ObjectCountButton_ToolTip", _resourceCulture);
            }
        }
        
        public static string TimeCompressorPlayControl_PlayButton_ToolTip {
            get {
                return ResourceManager.GetString("TimeCompressorPlayControl_PlayButton_ToolTip", _resourceCulture);
            }
        }
        
        public static string TimeCompressorPlayControl_ResetButton_Text {
            get {
                return ResourceManager.GetString("TimeCompressorPlayControl_ResetButton_Text", _resourceCulture);
            }
        }
        
        public static string TimeCompressorPlayControl_ResetButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("TimeCompressorPlayControl_ResetButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string TimeCompressorPlayControl_StreamCountLabel_Text {
            get {
                return ResourceManager.GetString("TimeCompressorPlayControl_StreamCountLabel_Text", _resourceCulture);
            }
        }
        
        public static string TimeCompressorPlayControl_StreamCountLabel_ToolTip {
            get {
                return ResourceManager.GetString("TimeCompressorPlayControl_StreamCountLabel_ToolTip", _resourceCulture);
            }
        }
        
        public static string TimeIntervalPicker_HoursLabelText {
            get {
                return ResourceManager.GetString("TimeIntervalPicker_HoursLabelText", _resourceCulture);
            }
        }
        
        public static string TimeIntervalPicker_MinutesLabelText {
            get {
                return ResourceManager.GetString("TimeIntervalPicker_MinutesLabelText", _resourceCulture);
            }
        }
        
        public static string TimeIntervalPicker_SecondsLabelText {
            get {
                return ResourceManager.GetString("TimeIntervalPicker_SecondsLabelText", _resourceCulture);
            }
        }
        
        public static string Timeline_DeselectRangeButton_ToolTip {
            get {
                return ResourceManager.GetString("Timeline_DeselectRangeButton_ToolTip", _resourceCulture);
            }
        }
        
        public static string Timeline_Selection_ToolTipText_End {
            get {
                return ResourceManager.GetString("Timeline_Selection_ToolTipText_End", _resourceCulture);
            }
        }
        
        public static string Timeline_Selection_ToolTipText_Start {
            get {
                return ResourceManager.GetString("Timeline_Selection_ToolTipText_Start", _resourceCulture);
            }
        }
        
        public static string Timeline_Selection_ToolTipTitle {
            get {
                return ResourceManager.GetString("Timeline_Selection_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string Timeline_SetBeginSelectionRange_ToolTip {
            get {
                return ResourceManager.GetString("Timeline_SetBeginSelectionRange_ToolTip", _resourceCulture);
            }
        }
        
        public static string Timeline_SetEndSelectionRange_ToolTip {
            get {
                return ResourceManager.GetString("Timeline_SetEndSelectionRange_ToolTip", _resourceCulture);
            }
        }
        
        public static string TimelineFlag_Alert_ToolTip_Title {
            get {
                return ResourceManager.GetString("TimelineFlag_Alert_ToolTip_Title", _resourceCulture);
            }
        }
        
        public static string TimelineFlag_EventGroup_ToolTip {
            get {
                return ResourceManager.GetString("TimelineFlag_EventGroup_ToolTip", _resourceCulture);
            }
        }
        
        public static string TimelineFlag_EventGroup_ToolTip_Title {
            get {
                return ResourceManager.GetString("TimelineFlag_EventGroup_ToolTip_Title", _resourceCulture);
            }
        }
        
        public static string TimelineFlag_MissedAlert_ToolTip_Title {
            get {
                return ResourceManager.GetString("TimelineFlag_MissedAlert_ToolTip_Title", _resourceCulture);
            }
        }
        
        public static string TimelinePanel_BookmarkButton_Text {
            get {
                return ResourceManager.GetString("TimelinePanel_BookmarkButton_Text", _resourceCulture);
            }
        }
        
        public static string TimelinePanel_DeleteButton_Text {
            get {
                return ResourceManager.GetString("TimelinePanel_DeleteButton_Text", _resourceCulture);
            }
        }
        
        public static string TimelinePanel_ExportButton_Text {
            get {
                return ResourceManager.GetString("TimelinePanel_ExportButton_Text", _resourceCulture);
            }
        }
        
        public static string TimelinePanel_ReplicationButton_Text {
            get {
                return ResourceManager.GetString("TimelinePanel_ReplicationButton_Text", _resourceCulture);
            }
        }
        
        public static string TimelineSettingWidget_SetPositionCaption {
            get {
                return ResourceManager.GetString("TimelineSettingWidget_SetPositionCaption", _resourceCulture);
            }
        }
        
        public static string TimelineSettingWidget_SetRangeCaption {
            get {
                return ResourceManager.GetString("TimelineSettingWidget_SetRangeCaption", _resourceCulture);
            }
        }
        
        public static string TimeRangeParameters_InvalidRange {
            get {
                return ResourceManager.GetString("TimeRangeParameters_InvalidRange", _resourceCulture);
            }
        }
        
        public static string TimezonePropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("TimezonePropertyDescriptor_Category", _resourceCulture);
            }
        }
        
        public static string TimezonePropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("TimezonePropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string TimezonePropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("TimezonePropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string TitleEvent_ToolTip_Text {
            get {
                return ResourceManager.GetString("TitleEvent_ToolTip_Text", _resourceCulture);
            }
        }
        
        public static string TitlePropertyView_SearchType_FullReceiptByText {
            get {
                return ResourceManager.GetString("TitlePropertyView_SearchType_FullReceiptByText", _resourceCulture);
            }
        }
        
        public static string TitlePropertyView_SearchType_SingleTitlesByText {
            get {
                return ResourceManager.GetString("TitlePropertyView_SearchType_SingleTitlesByText", _resourceCulture);
            }
        }
        
        public static string TitlePropertyView_SearchTypeText {
            get {
                return ResourceManager.GetString("TitlePropertyView_SearchTypeText", _resourceCulture);
            }
        }
        
        public static string ToBeExpiredNoticeForm_AnyInactiveNoticeText {
            get {
                return ResourceManager.GetString("ToBeExpiredNoticeForm_AnyInactiveNoticeText", _resourceCulture);
            }
        }
        
        public static string TopPanel_ConfigurationLoading {
            get {
                return ResourceManager.GetString("TopPanel_ConfigurationLoading", _resourceCulture);
            }
        }
        
        public static string TopPanel_ConfigurationLoadingFinished {
            get {
                return ResourceManager.GetString("TopPanel_ConfigurationLoadingFinished", _resourceCulture);
            }
        }
        
        public static string TopPanel_CreateCompleteFormButtonToolTip {
            get {
                return ResourceManager.GetString("TopPanel_CreateCompleteFormButtonToolTip", _resourceCulture);
            }
        }
        
        public static string TopPanel_CreateSimpleFormButtonToolTip {
            get {
                return ResourceManager.GetString("TopPanel_CreateSimpleFormButtonToolTip", _resourceCulture);
            }
        }
        
        public static string TopPanel_MinimizeToTrayButtonToolTip {
            get {
                return ResourceManager.GetString("TopPanel_MinimizeToTrayButtonToolTip", _resourceCulture);
            }
        }
        
        public static string TopPanel_PinButtonToolTip {
            get {
                return ResourceManager.GetString("TopPanel_PinButtonToolTip", _resourceCulture);
            }
        }
        
        public static string TopPanel_UnPinButtonToolTip {
            get {
                return ResourceManager.GetString("TopPanel_UnPinButtonToolTip", _resourceCulture);
            }
        }
        
        public static string Tracker_DescriptionAttribute {
            get {
                return ResourceManager.GetString("Tracker_DescriptionAttribute", _resourceCulture);
            }
        }
        
        public static string Tracker_DisplayNameAttribute {
            get {
                return ResourceManager.GetString("Tracker_DisplayNameAttribute", _resourceCulture);
            }
        }
        
        public static string TrackFlagToolTip_ClassifiedAs {
            get {
                return ResourceManager.GetString("TrackFlagToolTip_ClassifiedAs", _resourceCulture);
            }
        }
        
        public static string TrackFlagToolTip_ClassifiedAt {
            get {
                return ResourceManager.GetString("TrackFlagToolTip_ClassifiedAt", _resourceCulture);
            }
        }
        
        public static string TrackFlagToolTip_ClassifiedBy {
            get {
                return ResourceManager.GetString("TrackFlagToolTip_ClassifiedBy", _resourceCulture);
            }
        }
        
        public static string TrackFlagToolTip_ClosedAt {
            get {
                return ResourceManager.GetString("TrackFlagToolTip_ClosedAt", _resourceCulture);
            }
        }
        
        public static string TrackFlagToolTip_ClosedBy {
            get {
                return ResourceManager.GetString("TrackFlagToolTip_ClosedBy", _resourceCulture);
            }
        }
        
        public static string TrackFlagToolTip_ReviewingBy {
            get {
                return ResourceManager.GetString("TrackFlagToolTip_ReviewingBy", _resourceCulture);
            }
        }
        
        public static string TransitionToOtherMap_ToolTip_Title {
            get {
                return ResourceManager.GetString("TransitionToOtherMap_ToolTip_Title", _resourceCulture);
            }
        }
        
        public static string TrayTool_Activate {
            get {
                return ResourceManager.GetString("TrayTool_Activate", _resourceCulture);
            }
        }
        
        public static string TrayTool_BackupRestore {
            get {
                return ResourceManager.GetString("TrayTool_BackupRestore", _resourceCulture);
            }
        }
        
        public static string TrayTool_GUI {
            get {
                return ResourceManager.GetString("TrayTool_GUI", _resourceCulture);
            }
        }
        
        public static string TrayTool_Logs {
            get {
                return ResourceManager.GetString("TrayTool_Logs", _resourceCulture);
            }
        }
        
        public static string TrayTool_Start {
            get {
                return ResourceManager.GetString("TrayTool_Start", _resourceCulture);
            }
        }
        
        public static string TrayTool_Started {
            get {
                return ResourceManager.GetString("TrayTool_Started", _resourceCulture);
            }
        }
        
        public static string TrayTool_Starting {
            get {
                return ResourceManager.GetString("TrayTool_Starting", _resourceCulture);
            }
        }
        
        public static string TrayTool_StartSelfDiagnostic {
            get {
                return ResourceManager.GetString("TrayTool_StartSelfDiagnostic", _resourceCulture);
            }
        }
        
        public static string TrayTool_Stop {
            get {
                return ResourceManager.GetString("TrayTool_Stop", _resourceCulture);
            }
        }
        
        public static string TrayTool_Stopped {
            get {
                return ResourceManager.GetString("TrayTool_Stopped", _resourceCulture);
            }
        }
        
        public static string TrayTool_StopPending {
            get {
                return ResourceManager.GetString("TrayTool_StopPending", _resourceCulture);
            }
        }
        
        public static string TrayTool_StopSelfDiagnostic {
            get {
                return ResourceManager.GetString("TrayTool_StopSelfDiagnostic", _resourceCulture);
            }
        }
        
        public static string TrayTool_SystemSettings {
            get {
                return ResourceManager.GetString("TrayTool_SystemSettings", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_ActivateImageDecimation {
            get {
                return ResourceManager.GetString("UIOptionsEditor_ActivateImageDecimation", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_AdjustVideoFrameBorder {
            get {
                return ResourceManager.GetString("UIOptionsEditor_AdjustVideoFrameBorder", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_AlertPreviewOff {
            get {
                return ResourceManager.GetString("UIOptionsEditor_AlertPreviewOff", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_AttentionLanguageLabel {
            get {
                return ResourceManager.GetString("UIOptionsEditor_AttentionLanguageLabel", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_Autologon {
            get {
                return ResourceManager.GetString("UIOptionsEditor_Autologon", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_calendarTypeLabel {
            get {
                return ResourceManager.GetString("UIOptionsEditor_calendarTypeLabel", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_Caption {
            get {
                return ResourceManager.GetString("UIOptionsEditor_Caption", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_cultureLabel {
            get {
                return ResourceManager.GetString("UIOptionsEditor_cultureLabel", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_DayNightModeRadioButton {
            get {
                return ResourceManager.GetString("UIOptionsEditor_DayNightModeRadioButton", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_EnableHWDecoding {
            get {
                return ResourceManager.GetString("UIOptionsEditor_EnableHWDecoding", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_HideSidePanelsWhileVideoDisplayTileMaximized {
            get {
                return ResourceManager.GetString("UIOptionsEditor_HideSidePanelsWhileVideoDisplayTileMaximized", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_HighlightTimelineGroupBox {
            get {
                return ResourceManager.GetString("UIOptionsEditor_HighlightTimelineGroupBox", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_IsSmoothMotionAllowed {
            get {
                return ResourceManager.GetString("UIOptionsEditor_IsSmoothMotionAllowed", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_KeepAspectRatio {
            get {
                return ResourceManager.GetString("UIOptionsEditor_KeepAspectRatio", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_LayoutsGroupBox {
            get {
                return ResourceManager.GetString("UIOptionsEditor_LayoutsGroupBox", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_LayoutSortMode {
            get {
                return ResourceManager.GetString("UIOptionsEditor_LayoutSortMode", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_LeftGroupTitle {
            get {
                return ResourceManager.GetString("UIOptionsEditor_LeftGroupTitle", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_LocalizationGroupBox {
            get {
                return ResourceManager.GetString("UIOptionsEditor_LocalizationGroupBox", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_LockAppTime {
            get {
                return ResourceManager.GetString("UIOptionsEditor_LockAppTime", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_LogonCaption {
            get {
                return ResourceManager.GetString("UIOptionsEditor_LogonCaption", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_LogoutTime {
            get {
                return ResourceManager.GetString("UIOptionsEditor_LogoutTime", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_MapAutoZoomOnAlert {
            get {
                return ResourceManager.GetString("UIOptionsEditor_MapAutoZoomOnAlert", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_MapThumbnailMode {
            get {
                return ResourceManager.GetString("UIOptionsEditor_MapThumbnailMode", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_MapThumbnailMode_All {
            get {
                return ResourceManager.GetString("UIOptionsEditor_MapThumbnailMode_All", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_MapThumbnailMode_None {
            get {
                return ResourceManager.GetString("UIOptionsEditor_MapThumbnailMode_None", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_MapThumbnailMode_NotInLayout {
            get {
                return ResourceManager.GetString("UIOptionsEditor_MapThumbnailMode_NotInLayout", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_MaximizeCellOnDoubleClick {
            get {
                return ResourceManager.GetString("UIOptionsEditor_MaximizeCellOnDoubleClick", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_NoDateOnScreenControls {
            get {
                return ResourceManager.GetString("UIOptionsEditor_NoDateOnScreenControls", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_PagingTimeLabel {
            get {
                return ResourceManager.GetString("UIOptionsEditor_PagingTimeLabel", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_SaveShellOptionsError {
            get {
                return ResourceManager.GetString("UIOptionsEditor_SaveShellOptionsError", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_SecondsLabel {
            get {
                return ResourceManager.GetString("UIOptionsEditor_SecondsLabel", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_ShiftworkModeRadioButton {
            get {
                return ResourceManager.GetString("UIOptionsEditor_ShiftworkModeRadioButton", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_ShowCameraId {
            get {
                return ResourceManager.GetString("UIOptionsEditor_ShowCameraId", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_ShowHintsCheckBox {
            get {
                return ResourceManager.GetString("UIOptionsEditor_ShowHintsCheckBox", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_ShowOnlyActiveDevices {
            get {
                return ResourceManager.GetString("UIOptionsEditor_ShowOnlyActiveDevices", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_ShowOnScreenControlsIfChannelSelected {
            get {
                return ResourceManager.GetString("UIOptionsEditor_ShowOnScreenControlsIfChannelSelected", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_ShowTimeInLiveMode {
            get {
                return ResourceManager.GetString("UIOptionsEditor_ShowTimeInLiveMode", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_ShowVideoRenderingStatistics {
            get {
                return ResourceManager.GetString("UIOptionsEditor_ShowVideoRenderingStatistics", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_SortDeviceTreeByName {
            get {
                return ResourceManager.GetString("UIOptionsEditor_SortDeviceTreeByName", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_StartShiftworkLabel {
            get {
                return ResourceManager.GetString("UIOptionsEditor_StartShiftworkLabel", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_TelemetryGroupBox {
            get {
                return ResourceManager.GetString("UIOptionsEditor_TelemetryGroupBox", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_TelemetryPanelTypeAuto {
            get {
                return ResourceManager.GetString("UIOptionsEditor_TelemetryPanelTypeAuto", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_TelemetryPanelTypeContinuous {
            get {
                return ResourceManager.GetString("UIOptionsEditor_TelemetryPanelTypeContinuous", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_TelemetryPanelTypeDiscrete {
            get {
                return ResourceManager.GetString("UIOptionsEditor_TelemetryPanelTypeDiscrete", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_TelemetryPanelTypeLabel {
            get {
                return ResourceManager.GetString("UIOptionsEditor_TelemetryPanelTypeLabel", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_ThemeGroupBox {
            get {
                return ResourceManager.GetString("UIOptionsEditor_ThemeGroupBox", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_ThemeValue1 {
            get {
                return ResourceManager.GetString("UIOptionsEditor_ThemeValue1", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_TimeFormat {
            get {
                return ResourceManager.GetString("UIOptionsEditor_TimeFormat", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_UseFullScreen {
            get {
                return ResourceManager.GetString("UIOptionsEditor_UseFullScreen", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_UseFullScreenOnAdditionalMonitor {
            get {
                return ResourceManager.GetString("UIOptionsEditor_UseFullScreenOnAdditionalMonitor", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_UseFullScreenOnMainMonitor {
            get {
                return ResourceManager.GetString("UIOptionsEditor_UseFullScreenOnMainMonitor", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_UseOsShell {
            get {
                return ResourceManager.GetString("UIOptionsEditor_UseOsShell", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_UseOsShellWarning {
            get {
                return ResourceManager.GetString("UIOptionsEditor_UseOsShellWarning", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_UseOsShellWarningAdmin {
            get {
                return ResourceManager.GetString("UIOptionsEditor_UseOsShellWarningAdmin", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_UseVideoWallModeOnAdditionalMonitor {
            get {
                return ResourceManager.GetString("UIOptionsEditor_UseVideoWallModeOnAdditionalMonitor", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_UseVideoWallModeOnMainMonitor {
            get {
                return ResourceManager.GetString("UIOptionsEditor_UseVideoWallModeOnMainMonitor", _resourceCulture);
            }
        }
        
        public static string UIOptionsEditor_VideoFrameButtonDockStyle {
            get {
                return ResourceManager.GetString("UIOptionsEditor_VideoFrameButtonDockStyle", _resourceCulture);
            }
        }
        
        public static string UnallocatedHostController_CantAddHostToDomain {
            get {
                return ResourceManager.GetString("UnallocatedHostController_CantAddHostToDomain", _resourceCulture);
            }
        }
        
        public static string UnallocatedHostGroupController_CantAddHostToDomain {
            get {
                return ResourceManager.GetString("UnallocatedHostGroupController_CantAddHostToDomain", _resourceCulture);
            }
        }
        
        public static string UnavailableHostViewTuner_InformationMessage {
            get {
                return ResourceManager.GetString("UnavailableHostViewTuner_InformationMessage", _resourceCulture);
            }
        }
        
        public static string Unit_Speed_kmh {
            get {
                return ResourceManager.GetString("Unit_Speed_kmh", _resourceCulture);
            }
        }
        
        public static string UrlPathValidator_InvalidCharacters {
            get {
                return ResourceManager.GetString("UrlPathValidator_InvalidCharacters", _resourceCulture);
            }
        }
        
        public static string UserCommentPropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("UserCommentPropertyDescriptor_Category", _resourceCulture);
            }
        }
        
        public static string UserCommentPropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("UserCommentPropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string UserCommentPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserCommentPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserCompanyIdPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserCompanyIdPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserCreationDatePropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("UserCreationDatePropertyDescriptor_Category", _resourceCulture);
            }
        }
        
        public static string UserCreationDatePropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("UserCreationDatePropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string UserCreationDatePropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserCreationDatePropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserEmailPropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("UserEmailPropertyDescriptor_Category", _resourceCulture);
            }
        }
        
        public static string UserEmailPropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("UserEmailPropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string UserEmailPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserEmailPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserIpAddressPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserIpAddressPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserLdapLoginPropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("UserLdapLoginPropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string UserLdapLoginPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserLdapLoginPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserLdapPropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("UserLdapPropertyDescriptor_Category", _resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
