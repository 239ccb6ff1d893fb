namespace DRAREREX.Framework.UI.LocalizableResources {
    public partial class StringResources {

        public static string MenuItem_DetectorDataShow {
            get {
                return ResourceManager.GetString("MenuItem_DetectorDataShow", _resourceCulture);
            }
        }

        public static string MenuItem_DetectorMaskHide {
            get {
                return ResourceManager.GetString("MenuItem_DetectorMaskHide", _resourceCulture);
            }
        }

        public static string MenuItem_DetectorMaskShow {
            get {
                return ResourceManager.GetString("MenuItem_DetectorMaskShow", _resourceCulture);
            }
        }

        public static string MenuItem_DetectorTrackingSwitchOff {
            get {
                return ResourceManager.GetString("MenuItem_DetectorTrackingSwitchOff", _resourceCulture);
            }
        }

        public static string MenuItem_DetectorTrackingSwitchOn {
            get {
                return ResourceManager.GetString("MenuItem_DetectorTrackingSwitchOn", _resourceCulture);
            }
        }

        public static string MenuItem_DigitalZoom {
            get {
                return ResourceManager.GetString("MenuItem_DigitalZoom", _resourceCulture);
            }
        }

        public static string MenuItem_DigitalZoomHide {
            get {
                return ResourceManager.GetString("MenuItem_DigitalZoomHide", _resourceCulture);
            }
        }

        public static string MenuItem_DigitalZoomShow {
            get {
                return ResourceManager.GetString("MenuItem_DigitalZoomShow", _resourceCulture);
            }
        }

        public static string MenuItem_DuplicateLayout {
            get {
                return ResourceManager.GetString("MenuItem_DuplicateLayout", _resourceCulture);
            }
        }

        public static string MenuItem_EditLayout {
            get {
                return ResourceManager.GetString("MenuItem_EditLayout", _resourceCulture);
            }
        }

        public static string MenuItem_EditLayoutAndMap {
            get {
                return ResourceManager.GetString("MenuItem_EditLayoutAndMap", _resourceCulture);
            }
        }

        public static string MenuItem_EditMap {
            get {
                return ResourceManager.GetString("MenuItem_EditMap", _resourceCulture);
            }
        }

        public static string MenuItem_Export {
            get {
                return ResourceManager.GetString("MenuItem_Export", _resourceCulture);
            }
        }

        public static string MenuItem_ExportToAvi {
            get {
                return ResourceManager.GetString("MenuItem_ExportToAvi", _resourceCulture);
            }
        }

        public static string MenuItem_FilterOn {
            get {
                return ResourceManager.GetString("MenuItem_FilterOn", _resourceCulture);
            }
        }

        public static string MenuItem_FreeAllCells {
            get {
                return ResourceManager.GetString("MenuItem_FreeAllCells", _resourceCulture);
            }
        }

        public static string MenuItem_FreeCell {
            get {
                return ResourceManager.GetString("MenuItem_FreeCell", _resourceCulture);
            }
        }

        public static string MenuItem_FreezeCommandText {
            get {
                return ResourceManager.GetString("MenuItem_FreezeCommandText", _resourceCulture);
            }
        }

        public static string MenuItem_Import {
            get {
                return ResourceManager.GetString("MenuItem_Import", _resourceCulture);
            }
        }

        public static string MenuItem_Listing {
            get {
                return ResourceManager.GetString("MenuItem_Listing", _resourceCulture);
            }
        }

        public static string MenuItem_Macros {
            get {
                return ResourceManager.GetString("MenuItem_Macros", _resourceCulture);
            }
        }

        public static string MenuItem_MapImagePropertiesText {
            get {
                return ResourceManager.GetString("MenuItem_MapImagePropertiesText", _resourceCulture);
            }
        }

        public static string MenuItem_MicrophoneOn {
            get {
                return ResourceManager.GetString("MenuItem_MicrophoneOn", _resourceCulture);
            }
        }

        public static string MenuItem_NoRotate {
            get {
                return ResourceManager.GetString("MenuItem_NoRotate", _resourceCulture);
            }
        }

        public static string MenuItem_OverlayTextOff {
            get {
                return ResourceManager.GetString("MenuItem_OverlayTextOff", _resourceCulture);
            }
        }

        public static string MenuItem_OverlayTextOn {
            get {
                return ResourceManager.GetString("MenuItem_OverlayTextOn", _resourceCulture);
            }
        }

        public static string MenuItem_PanomorphViewType {
            get {
                return ResourceManager.GetString("MenuItem_PanomorphViewType", _resourceCulture);
            }
        }

        public static string MenuItem_ProtectionOff {
            get {
                return ResourceManager.GetString("MenuItem_ProtectionOff", _resourceCulture);
            }
        }

        public static string MenuItem_ProtectionOffForTime {
            get {
                return ResourceManager.GetString("MenuItem_ProtectionOffForTime", _resourceCulture);
            }
        }

        public static string MenuItem_ProtectionOffForTime_1Hour {
            get {
                return ResourceManager.GetString("MenuItem_ProtectionOffForTime_1Hour", _resourceCulture);
            }
        }

        public static string MenuItem_ProtectionOffForTime_30Min {
            get {
                return ResourceManager.GetString("MenuItem_ProtectionOffForTime_30Min", _resourceCulture);
            }
        }

        public static string MenuItem_ProtectionOffForTime_3Hours {
            get {
                return ResourceManager.GetString("MenuItem_ProtectionOffForTime_3Hours", _resourceCulture);
            }
        }

        public static string MenuItem_ProtectionOffForTime_Custom {
            get {
                return ResourceManager.GetString("MenuItem_ProtectionOffForTime_Custom", _resourceCulture);
            }
        }

        public static string MenuItem_ProtectionOn {
            get {
                return ResourceManager.GetString("MenuItem_ProtectionOn", _resourceCulture);
            }
        }

        public static string MenuItem_ProtectionOnPrivate {
            get {
                return ResourceManager.GetString("MenuItem_ProtectionOnPrivate", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelection {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelection", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelectionAdaptive {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelectionAdaptive", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelectionAuto {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelectionAuto", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelectionAuto_ToolTip {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelectionAuto_ToolTip", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelectionDefault {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelectionDefault", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelectionHigh {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelectionHigh", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelectionHigh_ToolTip {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelectionHigh_ToolTip", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelectionLow {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelectionLow", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelectionLow_ToolTip {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelectionLow_ToolTip", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelectionOther {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelectionOther", _resourceCulture);
            }
        }

        public static string MenuItem_QualitySelectionOther_ToolTip {
            get {
                return ResourceManager.GetString("MenuItem_QualitySelectionOther_ToolTip", _resourceCulture);
            }
        }

        public static string MenuItem_RemoveDefault {
            get {
                return ResourceManager.GetString("MenuItem_RemoveDefault", _resourceCulture);
            }
        }

        public static string MenuItem_RemoveMarkerFromMap {
            get {
                return ResourceManager.GetString("MenuItem_RemoveMarkerFromMap", _resourceCulture);
            }
        }

        public static string MenuItem_RevertChanges {
            get {
                return ResourceManager.GetString("MenuItem_RevertChanges", _resourceCulture);
            }
        }

        public static string MenuItem_RoleShare {
            get {
                return ResourceManager.GetString("MenuItem_RoleShare", _resourceCulture);
            }
        }

        public static string MenuItem_Rotate {
            get {
                return ResourceManager.GetString("MenuItem_Rotate", _resourceCulture);
            }
        }

        public static string MenuItem_SaveChanges {
            get {
                return ResourceManager.GetString("MenuItem_SaveChanges", _resourceCulture);
            }
        }

        public static string MenuItem_SaveLayoutInProgress {
            get {
                return ResourceManager.GetString("MenuItem_SaveLayoutInProgress", _resourceCulture);
            }
        }

        public static string MenuItem_SearchPatterns {
            get {
                return ResourceManager.GetString("MenuItem_SearchPatterns", _resourceCulture);
            }
        }

        public static string MenuItem_SelectChannelMode {
            get {
                return ResourceManager.GetString("MenuItem_SelectChannelMode", _resourceCulture);
            }
        }

        public static string MenuItem_SelectChannelMode_Archive {
            get {
                return ResourceManager.GetString("MenuItem_SelectChannelMode_Archive", _resourceCulture);
            }
        }

        public static string MenuItem_SelectChannelMode_Live {
            get {
                return ResourceManager.GetString("MenuItem_SelectChannelMode_Live", _resourceCulture);
            }
        }

        public static string MenuItem_SetArchiveRangeBegin {
            get {
                return ResourceManager.GetString("MenuItem_SetArchiveRangeBegin", _resourceCulture);
            }
        }

        public static string MenuItem_SetArchiveRangeEnd {
            get {
                return ResourceManager.GetString("MenuItem_SetArchiveRangeEnd", _resourceCulture);
            }
        }

        public static string MenuItem_SetAsDefault {
            get {
                return ResourceManager.GetString("MenuItem_SetAsDefault", _resourceCulture);
            }
        }

        public static string MenuItem_SetLayoutTemplate {
            get {
                return ResourceManager.GetString("MenuItem_SetLayoutTemplate", _resourceCulture);
            }
        }

        public static string MenuItem_ShowAll {
            get {
                return ResourceManager.GetString("MenuItem_ShowAll", _resourceCulture);
            }
        }

        public static string MenuItem_Snapshot {
            get {
                return ResourceManager.GetString("MenuItem_Snapshot", _resourceCulture);
            }
        }

        public static string MenuItem_Sounds {
            get {
                return ResourceManager.GetString("MenuItem_Sounds", _resourceCulture);
            }
        }

        public static string MenuItem_StartForAlarm {
            get {
                return ResourceManager.GetString("MenuItem_StartForAlarm", _resourceCulture);
            }
        }

        public static string MenuItem_StartListing {
            get {
                return ResourceManager.GetString("MenuItem_StartListing", _resourceCulture);
            }
        }

        public static string MenuItem_StopForAlarm {
            get {
                return ResourceManager.GetString("MenuItem_StopForAlarm", _resourceCulture);
            }
        }

        public static string MenuItem_StopListing {
            get {
                return ResourceManager.GetString("MenuItem_StopListing", _resourceCulture);
            }
        }

        public static string MenuItem_SwitchOffAutoZoom {
            get {
                return ResourceManager.GetString("MenuItem_SwitchOffAutoZoom", _resourceCulture);
            }
        }

        public static string MenuItem_SwitchOnAutoZoom {
            get {
                return ResourceManager.GetString("MenuItem_SwitchOnAutoZoom", _resourceCulture);
            }
        }

        public static string MenuItem_SwitchToArchiveSearchMode {
            get {
                return ResourceManager.GetString("MenuItem_SwitchToArchiveSearchMode", _resourceCulture);
            }
        }

        public static string MenuItem_TurnOffRelay {
            get {
                return ResourceManager.GetString("MenuItem_TurnOffRelay", _resourceCulture);
            }
        }

        public static string MenuItem_TurnOnEditMode {
            get {
                return ResourceManager.GetString("MenuItem_TurnOnEditMode", _resourceCulture);
            }
        }

        public static string MenuItem_TurnOnRelay {
            get {
                return ResourceManager.GetString("MenuItem_TurnOnRelay", _resourceCulture);
            }
        }

        public static string MenuItem_UnfreezeCommandText {
            get {
                return ResourceManager.GetString("MenuItem_UnfreezeCommandText", _resourceCulture);
            }
        }

        public static string MenuItem_Visualization {
            get {
                return ResourceManager.GetString("MenuItem_Visualization", _resourceCulture);
            }
        }

        public static string MessageBoard_VideoNotSelected {
            get {
                return ResourceManager.GetString("MessageBoard_VideoNotSelected", _resourceCulture);
            }
        }

        public static string MessageBoardAlertPlaybackPropertyView_IsActiveMode {
            get {
                return ResourceManager.GetString("MessageBoardAlertPlaybackPropertyView_IsActiveMode", _resourceCulture);
            }
        }

        public static string MessageBoardBookmarkPropertyView_Checkbox {
            get {
                return ResourceManager.GetString("MessageBoardBookmarkPropertyView_Checkbox", _resourceCulture);
            }
        }

        public static string MessageBoardButton_Caption {
            get {
                return ResourceManager.GetString("MessageBoardButton_Caption", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_Alignment {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_Alignment", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_Center {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_Center", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_Close {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_Close", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_Color {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_Color", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_ColorBlue {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_ColorBlue", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_ColorGray {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_ColorGray", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_ColorGreen {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_ColorGreen", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_ColorRed {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_ColorRed", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_ColorYellow {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_ColorYellow", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_Left {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_Left", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_Name {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_Name", _resourceCulture);
            }
        }

        public static string MessageBoardButtonPropertyView_Right {
            get {
                return ResourceManager.GetString("MessageBoardButtonPropertyView_Right", _resourceCulture);
            }
        }

        public static string MessageBoardEditor_Rules_AlertPlayback {
            get {
                return ResourceManager.GetString("MessageBoardEditor_Rules_AlertPlayback", _resourceCulture);
            }
        }

        public static string MessageBoardEditor_Rules_Bookmark {
            get {
                return ResourceManager.GetString("MessageBoardEditor_Rules_Bookmark", _resourceCulture);
            }
        }

        public static string MessageBoardEditor_Rules_Button {
            get {
                return ResourceManager.GetString("MessageBoardEditor_Rules_Button", _resourceCulture);
            }
        }

        public static string MessageBoardEditor_Rules_Comment {
            get {
                return ResourceManager.GetString("MessageBoardEditor_Rules_Comment", _resourceCulture);
            }
        }

        public static string MessageBoardEditor_Rules_Image {
            get {
                return ResourceManager.GetString("MessageBoardEditor_Rules_Image", _resourceCulture);
            }
        }

        public static string MessageBoardEditor_Rules_Message {
            get {
                return ResourceManager.GetString("MessageBoardEditor_Rules_Message", _resourceCulture);
            }
        }

        public static string MessageBoardEditor_Rules_RelatedVideo {
            get {
                return ResourceManager.GetString("MessageBoardEditor_Rules_RelatedVideo", _resourceCulture);
            }
        }

        public static string MessageBoardEditor_Rules_RelatedVideoToLinked {
            get {
                return ResourceManager.GetString("MessageBoardEditor_Rules_RelatedVideoToLinked", _resourceCulture);
            }
        }

        public static string MessageBoardEditor_Rules_Video {
            get {
                return ResourceManager.GetString("MessageBoardEditor_Rules_Video", _resourceCulture);
            }
        }

        public static string MessageBoardEditor_Title {
            get {
                return ResourceManager.GetString("MessageBoardEditor_Title", _resourceCulture);
            }
        }

        public static string MessageBoardMessagePropertyView_ShowEventsHistory {
            get {
                return ResourceManager.GetString("MessageBoardMessagePropertyView_ShowEventsHistory", _resourceCulture);
            }
        }

        public static string MessageBoardMessagePropertyView_ShowLastEvent {
            get {
                return ResourceManager.GetString("MessageBoardMessagePropertyView_ShowLastEvent", _resourceCulture);
            }
        }

        public static string MessageBoardRelatedVideoPropertyView_IsActiveMode {
            get {
                return ResourceManager.GetString("MessageBoardRelatedVideoPropertyView_IsActiveMode", _resourceCulture);
            }
        }

        public static string MessageBoardRelatedVideoToLinkedPropertyView_IsActiveMode {
            get {
                return ResourceManager.GetString("MessageBoardRelatedVideoToLinkedPropertyView_IsActiveMode", _resourceCulture);
            }
        }

        public static string MessageBoardVideoPropertyView_IsActiveMode {
            get {
                return ResourceManager.GetString("MessageBoardVideoPropertyView_IsActiveMode", _resourceCulture);
            }
        }

        public static string MessageBox_Abort {
            get {
                return ResourceManager.GetString("MessageBox_Abort", _resourceCulture);
            }
        }

        public static string MessageBox_Cancel {
            get {
                return ResourceManager.GetString("MessageBox_Cancel", _resourceCulture);
            }
        }

        public static string MessageBox_Continue {
            get {
                return ResourceManager.GetString("MessageBox_Continue", _resourceCulture);
            }
        }

        public static string MessageBox_Details {
            get {
                return ResourceManager.GetString("MessageBox_Details", _resourceCulture);
            }
        }

        public static string MessageBox_Help {
            get {
                return ResourceManager.GetString("MessageBox_Help", _resourceCulture);
            }
        }

        public static string MessageBox_Ignore {
            get {
                return ResourceManager.GetString("MessageBox_Ignore", _resourceCulture);
            }
        }

        public static string MessageBox_No {
            get {
                return ResourceManager.GetString("MessageBox_No", _resourceCulture);
            }
        }

        public static string MessageBox_OK {
            get {
                return ResourceManager.GetString("MessageBox_OK", _resourceCulture);
            }
        }

        public static string MessageBox_Retry {
            get {
                return ResourceManager.GetString("MessageBox_Retry", _resourceCulture);
            }
        }

        public static string MessageBox_Yes {
            get {
                return ResourceManager.GetString("MessageBox_Yes", _resourceCulture);
            }
        }

        public static string MicrophoneLevel_MuteButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("MicrophoneLevel_MuteButton_ToolTipTitle", _resourceCulture);
            }
        }

        public static string Minutes1 {
            get {
                return ResourceManager.GetString("Minutes1", _resourceCulture);
            }
        }

        public static string Minutes2 {
            get {
                return ResourceManager.GetString("Minutes2", _resourceCulture);
            }
        }

        public static string Minutes5 {
            get {
                return ResourceManager.GetString("Minutes5", _resourceCulture);
            }
        }

        public static string MomentQuestEvent_ToolTip_Text {
            get {
                return ResourceManager.GetString("MomentQuestEvent_ToolTip_Text", _resourceCulture);
            }
        }

        public static string MoreEventsButton_Text {
            get {
                return ResourceManager.GetString("MoreEventsButton_Text", _resourceCulture);
            }
        }

        public static string MqControlPanel_MenuButton_ToolTip {
            get {
                return ResourceManager.GetString("MqControlPanel_MenuButton_ToolTip", _resourceCulture);
            }
        }

        public static string MqControlPanel_NotificationField_RecordObjectsTracking {
            get {
                return ResourceManager.GetString("MqControlPanel_NotificationField_RecordObjectsTracking", _resourceCulture);
            }
        }

        public static string MqControlPanel_NotificationMessageGeneric {
            get {
                return ResourceManager.GetString("MqControlPanel_NotificationMessageGeneric", _resourceCulture);
            }
        }

        public static string MqControlPanel_NotificationMessageNoArchive {
            get {
                return ResourceManager.GetString("MqControlPanel_NotificationMessageNoArchive", _resourceCulture);
            }
        }

        public static string MqControlPanel_NotificationMessageNoLicense {
            get {
                return ResourceManager.GetString("MqControlPanel_NotificationMessageNoLicense", _resourceCulture);
            }
        }

        public static string MqControlPanel_NotificationMessageNotRecognized {
            get {
                return ResourceManager.GetString("MqControlPanel_NotificationMessageNotRecognized", _resourceCulture);
            }
        }

        public static string MqControlPanel_NotificationMessageSpecific {
            get {
                return ResourceManager.GetString("MqControlPanel_NotificationMessageSpecific", _resourceCulture);
            }
        }

        public static string MqControlPanel_NotificationMessageSpecificMultipleFields {
            get {
                return ResourceManager.GetString("MqControlPanel_NotificationMessageSpecificMultipleFields", _resourceCulture);
            }
        }

        public static string MqControlPanel_SearchButton_ToolTip {
            get {
                return ResourceManager.GetString("MqControlPanel_SearchButton_ToolTip", _resourceCulture);
            }
        }

        public static string NewLayout_DisplayName {
            get {
                return ResourceManager.GetString("NewLayout_DisplayName", _resourceCulture);
            }
        }

        public static string NewMapDialog_Caption {
            get {
                return ResourceManager.GetString("NewMapDialog_Caption", _resourceCulture);
            }
        }

        public static string NewMapDialog_MapAddressLabel {
            get {
                return ResourceManager.GetString("NewMapDialog_MapAddressLabel", _resourceCulture);
            }
        }

        public static string NewMapDialog_MapImageLabel {
            get {
                return ResourceManager.GetString("NewMapDialog_MapImageLabel", _resourceCulture);
            }
        }

        public static string NewMapDialog_MapNameLabel {
            get {
                return ResourceManager.GetString("NewMapDialog_MapNameLabel", _resourceCulture);
            }
        }

        public static string NewMapDialog_MapProviderLabel {
            get {
                return ResourceManager.GetString("NewMapDialog_MapProviderLabel", _resourceCulture);
            }
        }

        public static string NewSmbSettingsPanel_AddStorage {
            get {
                return ResourceManager.GetString("NewSmbSettingsPanel_AddStorage", _resourceCulture);
            }
        }

        public static string NewSmbSettingsPanel_Login {
            get {
                return ResourceManager.GetString("NewSmbSettingsPanel_Login", _resourceCulture);
            }
        }

        public static string NewSmbSettingsPanel_NetworkPath {
            get {
                return ResourceManager.GetString("NewSmbSettingsPanel_NetworkPath", _resourceCulture);
            }
        }

        public static string NewSmbSettingsPanel_Password {
            get {
                return ResourceManager.GetString("NewSmbSettingsPanel_Password", _resourceCulture);
            }
        }

        public static string NewSmbSettingsPanel_WaitText {
            get {
                return ResourceManager.GetString("NewSmbSettingsPanel_WaitText", _resourceCulture);
            }
        }

        public static string Ngp_alt_addr {
            get {
                return ResourceManager.GetString("Ngp_alt_addr", _resourceCulture);
            }
        }

        public static string Ngp_iface_whitelist {
            get {
                return ResourceManager.GetString("Ngp_iface_whitelist", _resourceCulture);
            }
        }

        public static string Ngp_port_base {
            get {
                return ResourceManager.GetString("Ngp_port_base", _resourceCulture);
            }
        }

        public static string Ngp_port_span {
            get {
                return ResourceManager.GetString("Ngp_port_span", _resourceCulture);
            }
        }

        public static string NGPObject_ACFA_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_ACFA_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_Camera_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_Camera_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_Detector_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_Detector_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_DeviceNode_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_DeviceNode_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_Domain_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_Domain_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_EmailNotifier_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_EmailNotifier_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_EmbeddedStorage_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_EmbeddedStorage_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_IoDeviceChannel_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_IoDeviceChannel_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_IpServer_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_IpServer_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_Microphone_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_Microphone_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_Plugin_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_Plugin_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_Relay_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_Relay_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_Sensor_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_Sensor_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_Sensor_DefaultDisplayType {
            get {
                return ResourceManager.GetString("NGPObject_Sensor_DefaultDisplayType", _resourceCulture);
            }
        }

        public static string NGPObject_Speaker_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_Speaker_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_Telemetry_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_Telemetry_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NGPObject_TextEventSource_DefaultDisplayName {
            get {
                return ResourceManager.GetString("NGPObject_TextEventSource_DefaultDisplayName", _resourceCulture);
            }
        }

        public static string NodeLicenseStatus_Detail {
            get {
                return ResourceManager.GetString("NodeLicenseStatus_Detail", _resourceCulture);
            }
        }

        public static string NodeLicenseStatus_Node {
            get {
                return ResourceManager.GetString("NodeLicenseStatus_Node", _resourceCulture);
            }
        }

        public static string NodeLicenseStatus_Status {
            get {
                return ResourceManager.GetString("NodeLicenseStatus_Status", _resourceCulture);
            }
        }

        public static string NonListed {
            get {
                return ResourceManager.GetString("NonListed", _resourceCulture);
            }
        }

        public static string NotificationMessage_DomainDisconnected {
            get {
                return ResourceManager.GetString("NotificationMessage_DomainDisconnected", _resourceCulture);
            }
        }

        public static string NotificationPanel_AcceptedButton_ToolTip {
            get {
                return ResourceManager.GetString("NotificationPanel_AcceptedButton_ToolTip", _resourceCulture);
            }
        }

        public static string NotificationPanel_CloseAllMessageButton_ToolTip {
            get {
                return ResourceManager.GetString("NotificationPanel_CloseAllMessageButton_ToolTip", _resourceCulture);
            }
        }

        public static string NotificationPanel_GoJournalButton_ToolTip {
            get {
                return ResourceManager.GetString("NotificationPanel_GoJournalButton_ToolTip", _resourceCulture);
            }
        }

        public static string NotificationPanel_NextMessageButton_ToolTip {
            get {
                return ResourceManager.GetString("NotificationPanel_NextMessageButton_ToolTip", _resourceCulture);
            }
        }

        public static string NotificationPanel_PreviuosMessageButton_ToolTip {
            get {
                return ResourceManager.GetString("NotificationPanel_PreviuosMessageButton_ToolTip", _resourceCulture);
            }
        }

        public static string NotificationPanel_TotalMessages {
            get {
                return ResourceManager.GetString("NotificationPanel_TotalMessages", _resourceCulture);
            }
        }

        public static string NotificationService_LicenseServiceEvent_LsUnavailable {
            get {
                return ResourceManager.GetString("NotificationService_LicenseServiceEvent_LsUnavailable", _resourceCulture);
            }
        }

        public static string NTPSynchronizerEditor_Caption {
            get {
                return ResourceManager.GetString("NTPSynchronizerEditor_Caption", _resourceCulture);
            }
        }

        public static string NTPSynchronizerEditor_RefreshRate {
            get {
                return ResourceManager.GetString("NTPSynchronizerEditor_RefreshRate", _resourceCulture);
            }
        }

        public static string NTPSynchronizerEditor_SyncIpDevices {
            get {
                return ResourceManager.GetString("NTPSynchronizerEditor_SyncIpDevices", _resourceCulture);
            }
        }

        public static string NTPSynchronizerEditor_Url {
            get {
                return ResourceManager.GetString("NTPSynchronizerEditor_Url", _resourceCulture);
            }
        }

        public static string NTServiceOpts {
            get {
                return ResourceManager.GetString("NTServiceOpts", _resourceCulture);
            }
        }

        public static string NTServiceOpts_emtpyFields {
            get {
                return ResourceManager.GetString("NTServiceOpts_emtpyFields", _resourceCulture);
            }
        }

        public static string NTServiceOpts_forbiddenSymbols {
            get {
                return ResourceManager.GetString("NTServiceOpts_forbiddenSymbols", _resourceCulture);
            }
        }

        public static string ObjectiveTreeViewWithSearch_DefaultSearchString {
            get {
                return ResourceManager.GetString("ObjectiveTreeViewWithSearch_DefaultSearchString", _resourceCulture);
            }
        }
    }
}
