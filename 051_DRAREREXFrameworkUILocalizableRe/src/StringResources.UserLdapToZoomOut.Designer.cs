namespace DRAREREX.Framework.UI.LocalizableResources {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    public partial class StringResources {
        
        public static string UserLdapPropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("UserLdapPropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string UserLdapPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserLdapPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserLockedProperty_Description {
            get {
                return ResourceManager.GetString("UserLockedProperty_Description", _resourceCulture);
            }
        }
        
        public static string UserLockedProperty_DisplayName {
            get {
                return ResourceManager.GetString("UserLockedProperty_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserNamePropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("UserNamePropertyDescriptor_Category", _resourceCulture);
            }
        }
        
        public static string UserNamePropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("UserNamePropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string UserNamePropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserNamePropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserNamePropertyDescriptor_IncorrectUserName {
            get {
                return ResourceManager.GetString("UserNamePropertyDescriptor_IncorrectUserName", _resourceCulture);
            }
        }
        
        public static string UserPasswordChangeOnLoginProperty_Description {
            get {
                return ResourceManager.GetString("UserPasswordChangeOnLoginProperty_Description", _resourceCulture);
            }
        }
        
        public static string UserPasswordChangeOnLoginProperty_DisplayName {
            get {
                return ResourceManager.GetString("UserPasswordChangeOnLoginProperty_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserPasswordPropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("UserPasswordPropertyDescriptor_Category", _resourceCulture);
            }
        }
        
        public static string UserPasswordPropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("UserPasswordPropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string UserPasswordPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserPasswordPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserProvider_DefaultUserNamePrefix {
            get {
                return ResourceManager.GetString("UserProvider_DefaultUserNamePrefix", _resourceCulture);
            }
        }
        
        public static string UserProvider_UserAlreadyExists {
            get {
                return ResourceManager.GetString("UserProvider_UserAlreadyExists", _resourceCulture);
            }
        }
        
        public static string UserProvider_UserNameIsEmpty {
            get {
                return ResourceManager.GetString("UserProvider_UserNameIsEmpty", _resourceCulture);
            }
        }
        
        public static string UserRightsSetupAccess_DevicesAccessOnly {
            get {
                return ResourceManager.GetString("UserRightsSetupAccess_DevicesAccessOnly", _resourceCulture);
            }
        }
        
        public static string UserRolePropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("UserRolePropertyDescriptor_Category", _resourceCulture);
            }
        }
        
        public static string UserRolePropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("UserRolePropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string UserRolePropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserRolePropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string UserSocialIdPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("UserSocialIdPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string Utility_Header {
            get {
                return ResourceManager.GetString("Utility_Header", _resourceCulture);
            }
        }
        
        public static string ValidationSummaryPanel_Error {
            get {
                return ResourceManager.GetString("ValidationSummaryPanel_Error", _resourceCulture);
            }
        }
        
        public static string ValidationSummaryPanel_Login {
            get {
                return ResourceManager.GetString("ValidationSummaryPanel_Login", _resourceCulture);
            }
        }
        
        public static string ValidationSummaryPanel_Path {
            get {
                return ResourceManager.GetString("ValidationSummaryPanel_Path", _resourceCulture);
            }
        }
        
        public static string Validator_IncorrectDomainName {
            get {
                return ResourceManager.GetString("Validator_IncorrectDomainName", _resourceCulture);
            }
        }
        
        public static string Validator_IncorrectServerName {
            get {
                return ResourceManager.GetString("Validator_IncorrectServerName", _resourceCulture);
            }
        }
        
        public static string VehicleColorPropertyView_BlackColor {
            get {
                return ResourceManager.GetString("VehicleColorPropertyView_BlackColor", _resourceCulture);
            }
        }
        
        public static string VehicleColorPropertyView_GrayColor {
            get {
                return ResourceManager.GetString("VehicleColorPropertyView_GrayColor", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Beige {
            get {
                return ResourceManager.GetString("VehicleColorType_Beige", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Black {
            get {
                return ResourceManager.GetString("VehicleColorType_Black", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Blue {
            get {
                return ResourceManager.GetString("VehicleColorType_Blue", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Brown {
            get {
                return ResourceManager.GetString("VehicleColorType_Brown", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Gray {
            get {
                return ResourceManager.GetString("VehicleColorType_Gray", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Green {
            get {
                return ResourceManager.GetString("VehicleColorType_Green", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Orange {
            get {
                return ResourceManager.GetString("VehicleColorType_Orange", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Pink {
            get {
                return ResourceManager.GetString("VehicleColorType_Pink", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Purple {
            get {
                return ResourceManager.GetString("VehicleColorType_Purple", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Red {
            get {
                return ResourceManager.GetString("VehicleColorType_Red", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Unknown {
            get {
                return ResourceManager.GetString("VehicleColorType_Unknown", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_White {
            get {
                return ResourceManager.GetString("VehicleColorType_White", _resourceCulture);
            }
        }
        
        public static string VehicleColorType_Yellow {
            get {
                return ResourceManager.GetString("VehicleColorType_Yellow", _resourceCulture);
            }
        }
        
        public static string VehicleEvent_ToolTip_Text {
            get {
                return ResourceManager.GetString("VehicleEvent_ToolTip_Text", _resourceCulture);
            }
        }
        
        public static string VideoChannel_RelayInformation_Hide {
            get {
                return ResourceManager.GetString("VideoChannel_RelayInformation_Hide", _resourceCulture);
            }
        }
        
        public static string VideoChannel_RelayInformation_Show {
            get {
                return ResourceManager.GetString("VideoChannel_RelayInformation_Show", _resourceCulture);
            }
        }
        
        public static string VideoChannel_SensorInformation_Hide {
            get {
                return ResourceManager.GetString("VideoChannel_SensorInformation_Hide", _resourceCulture);
            }
        }
        
        public static string VideoChannel_SensorInformation_Show {
            get {
                return ResourceManager.GetString("VideoChannel_SensorInformation_Show", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_AlertButton_ProcessedByAnotherUser_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelElements_AlertButton_ProcessedByAnotherUser_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_AlertButton_Record_Text {
            get {
                return ResourceManager.GetString("VideoChannelElements_AlertButton_Record_Text", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_AlertButton_Record_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelElements_AlertButton_Record_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_AlertButton_Text {
            get {
                return ResourceManager.GetString("VideoChannelElements_AlertButton_Text", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_AlertButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelElements_AlertButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_AutoTrackingButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelElements_AutoTrackingButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_CameraStateBox_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelElements_CameraStateBox_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_CameraStateBox_ToolTipTitleForSmallFrameSize {
            get {
                return ResourceManager.GetString("VideoChannelElements_CameraStateBox_ToolTipTitleForSmallFrameSize", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_LiveIndicatorText {
            get {
                return ResourceManager.GetString("VideoChannelElements_LiveIndicatorText", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_PerimeterNavigation_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelElements_PerimeterNavigation_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_StreamQualityHigh {
            get {
                return ResourceManager.GetString("VideoChannelElements_StreamQualityHigh", _resourceCulture);
            }
        }
        
        public static string VideoChannelElements_StreamQualityLow {
            get {
                return ResourceManager.GetString("VideoChannelElements_StreamQualityLow", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_AlarmEscalateButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_AlarmEscalateButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_AlarmSeverityButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_AlarmSeverityButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_AlertCloseButton_ToolTip {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_AlertCloseButton_ToolTip", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_ArchiveModeToolbar_TimeCompressorTab_Tooltip {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_ArchiveModeToolbar_TimeCompressorTab_Tooltip", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_ArchiveTab_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_ArchiveTab_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_ExpandButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_ExpandButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_FalseSeverityButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_FalseSeverityButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_FixBottomButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_FixBottomButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_FixBottomLeftButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_FixBottomLeftButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_FixBottomRightButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_FixBottomRightButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_FixLeftButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_FixLeftButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_FixRightButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_FixRightButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_FixTopButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_FixTopButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_FixTopLeftButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_FixTopLeftButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_FixTopRightButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_FixTopRightButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_GotoAlertButton_ToolTip {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_GotoAlertButton_ToolTip", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_ImmersionButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_ImmersionButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_LinkButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_LinkButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_LiveTab_Text {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_LiveTab_Text", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_LiveTab_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_LiveTab_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_RollbackTab_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_RollbackTab_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_UnFixButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_UnFixButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_UnlinkButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_UnlinkButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoChannelSubstrate_WarningSeverityButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoChannelSubstrate_WarningSeverityButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoDeviceInfoCategory_value {
            get {
                return ResourceManager.GetString("VideoDeviceInfoCategory_value", _resourceCulture);
            }
        }
        
        public static string VideoDeviceInfoCategoryWidthEmbedded_value {
            get {
                return ResourceManager.GetString("VideoDeviceInfoCategoryWidthEmbedded_value", _resourceCulture);
            }
        }
        
        public static string VideoFrame_AccessToArchiveRecordRestricted {
            get {
                return ResourceManager.GetString("VideoFrame_AccessToArchiveRecordRestricted", _resourceCulture);
            }
        }
        
        public static string VideoFrame_Bitrate {
            get {
                return ResourceManager.GetString("VideoFrame_Bitrate", _resourceCulture);
            }
        }
        
        public static string VideoFrame_ClientServerFPS {
            get {
                return ResourceManager.GetString("VideoFrame_ClientServerFPS", _resourceCulture);
            }
        }
        
        public static string VideoFrame_ClientServerFrameSize {
            get {
                return ResourceManager.GetString("VideoFrame_ClientServerFrameSize", _resourceCulture);
            }
        }
        
        public static string VideoFrame_ConnectionBroken {
            get {
                return ResourceManager.GetString("VideoFrame_ConnectionBroken", _resourceCulture);
            }
        }
        
        public static string VideoFrame_DetectorEventEnded {
            get {
                return ResourceManager.GetString("VideoFrame_DetectorEventEnded", _resourceCulture);
            }
        }
        
        public static string VideoFrame_FastSearch_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoFrame_FastSearch_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoFrame_Focus {
            get {
                return ResourceManager.GetString("VideoFrame_Focus", _resourceCulture);
            }
        }
        
        public static string VideoFrame_ImportProgress {
            get {
                return ResourceManager.GetString("VideoFrame_ImportProgress", _resourceCulture);
            }
        }
        
        public static string VideoFrame_Iris {
            get {
                return ResourceManager.GetString("VideoFrame_Iris", _resourceCulture);
            }
        }
        
        public static string VideoFrame_NoArchive {
            get {
                return ResourceManager.GetString("VideoFrame_NoArchive", _resourceCulture);
            }
        }
        
        public static string VideoFrame_NonPanomorphLens {
            get {
                return ResourceManager.GetString("VideoFrame_NonPanomorphLens", _resourceCulture);
            }
        }
        
        public static string VideoFrame_NoSourceLinked {
            get {
                return ResourceManager.GetString("VideoFrame_NoSourceLinked", _resourceCulture);
            }
        }
        
        public static string VideoFrame_Pan {
            get {
                return ResourceManager.GetString("VideoFrame_Pan", _resourceCulture);
            }
        }
        
        public static string VideoFrame_PTZControlsSwitcher_ToolTipTitle {
            get {
                return ResourceManager.GetString("VideoFrame_PTZControlsSwitcher_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string VideoFrame_Tilt {
            get {
                return ResourceManager.GetString("VideoFrame_Tilt", _resourceCulture);
            }
        }
        
        public static string VideoFrame_Zoom {
            get {
                return ResourceManager.GetString("VideoFrame_Zoom", _resourceCulture);
            }
        }
        
        public static string VideoFrameButtonDockStyle_Inside {
            get {
                return ResourceManager.GetString("VideoFrameButtonDockStyle_Inside", _resourceCulture);
            }
        }
        
        public static string VideoFrameButtonDockStyle_OnSide {
            get {
                return ResourceManager.GetString("VideoFrameButtonDockStyle_OnSide", _resourceCulture);
            }
        }
        
        public static string VideoFrameButtonDockStyle_Outside {
            get {
                return ResourceManager.GetString("VideoFrameButtonDockStyle_Outside", _resourceCulture);
            }
        }
        
        public static string VideoMonitorModel_FilterContrast {
            get {
                return ResourceManager.GetString("VideoMonitorModel_FilterContrast", _resourceCulture);
            }
        }
        
        public static string VideoMonitorModel_FilterDeinterlace {
            get {
                return ResourceManager.GetString("VideoMonitorModel_FilterDeinterlace", _resourceCulture);
            }
        }
        
        public static string VideoMonitorModel_FilterSharpness {
            get {
                return ResourceManager.GetString("VideoMonitorModel_FilterSharpness", _resourceCulture);
            }
        }
        
        public static string VideoStreamingUnitTypeDecsriptor_AddVideoStream {
            get {
                return ResourceManager.GetString("VideoStreamingUnitTypeDecsriptor_AddVideoStream", _resourceCulture);
            }
        }
        
        public static string VideoTransparencySlider_Tooltip {
            get {
                return ResourceManager.GetString("VideoTransparencySlider_Tooltip", _resourceCulture);
            }
        }
        
        public static string VideoWallDesktopPanel_Caption {
            get {
                return ResourceManager.GetString("VideoWallDesktopPanel_Caption", _resourceCulture);
            }
        }
        
        public static string Visual_Element_Ignore_Area_Display_Name {
            get {
                return ResourceManager.GetString("Visual_Element_Ignore_Area_Display_Name", _resourceCulture);
            }
        }
        
        public static string Visual_Element_Overlay_Text_Display_Name {
            get {
                return ResourceManager.GetString("Visual_Element_Overlay_Text_Display_Name", _resourceCulture);
            }
        }
        
        public static string Visual_Element_Privacy_Mask_Display_Name {
            get {
                return ResourceManager.GetString("Visual_Element_Privacy_Mask_Display_Name", _resourceCulture);
            }
        }
        
        public static string VisualElement_NoVisualization {
            get {
                return ResourceManager.GetString("VisualElement_NoVisualization", _resourceCulture);
            }
        }
        
        public static string VisualElement_Visualization_Settings {
            get {
                return ResourceManager.GetString("VisualElement_Visualization_Settings", _resourceCulture);
            }
        }
        
        public static string VisualElementComponent_CategoryAttribute {
            get {
                return ResourceManager.GetString("VisualElementComponent_CategoryAttribute", _resourceCulture);
            }
        }
        
        public static string VisualElementComponent_DescriptionAttribute {
            get {
                return ResourceManager.GetString("VisualElementComponent_DescriptionAttribute", _resourceCulture);
            }
        }
        
        public static string VisualElementComponent_DisplayNameAttribute {
            get {
                return ResourceManager.GetString("VisualElementComponent_DisplayNameAttribute", _resourceCulture);
            }
        }
        
        public static string VisualElementComponent_VisualElementAttribute {
            get {
                return ResourceManager.GetString("VisualElementComponent_VisualElementAttribute", _resourceCulture);
            }
        }
        
        public static string VisualElementConfigurableObject_ErrorText {
            get {
                return ResourceManager.GetString("VisualElementConfigurableObject_ErrorText", _resourceCulture);
            }
        }
        
        public static string VisualSelector_LineHeader {
            get {
                return ResourceManager.GetString("VisualSelector_LineHeader", _resourceCulture);
            }
        }
        
        public static string VisualSelector_MarkerHeader {
            get {
                return ResourceManager.GetString("VisualSelector_MarkerHeader", _resourceCulture);
            }
        }
        
        public static string WatermarkChecker_CheckResult_OK {
            get {
                return ResourceManager.GetString("WatermarkChecker_CheckResult_OK", _resourceCulture);
            }
        }
        
        public static string WatermarkChecker_CheckResult_Wrong {
            get {
                return ResourceManager.GetString("WatermarkChecker_CheckResult_Wrong", _resourceCulture);
            }
        }
        
        public static string WatermarkChecker_Name {
            get {
                return ResourceManager.GetString("WatermarkChecker_Name", _resourceCulture);
            }
        }
        
        public static string WatermarkChecker_PreviewError {
            get {
                return ResourceManager.GetString("WatermarkChecker_PreviewError", _resourceCulture);
            }
        }
        
        public static string WatermarkChecker_SelectFile_Description {
            get {
                return ResourceManager.GetString("WatermarkChecker_SelectFile_Description", _resourceCulture);
            }
        }
        
        public static string WatermarkChecker_SelectFileButton_Text {
            get {
                return ResourceManager.GetString("WatermarkChecker_SelectFileButton_Text", _resourceCulture);
            }
        }
        
        public static string WebBoardEditor_CEFEngine {
            get {
                return ResourceManager.GetString("WebBoardEditor_CEFEngine", _resourceCulture);
            }
        }
        
        public static string WebBoardEditor_GeckoEngine {
            get {
                return ResourceManager.GetString("WebBoardEditor_GeckoEngine", _resourceCulture);
            }
        }
        
        public static string WebBoardEditor_Script {
            get {
                return ResourceManager.GetString("WebBoardEditor_Script", _resourceCulture);
            }
        }
        
        public static string WebBoardEditor_Title {
            get {
                return ResourceManager.GetString("WebBoardEditor_Title", _resourceCulture);
            }
        }
        
        public static string WebBoardEditor_UrlLabel {
            get {
                return ResourceManager.GetString("WebBoardEditor_UrlLabel", _resourceCulture);
            }
        }
        
        public static string WebBrowser_CertificateError {
            get {
                return ResourceManager.GetString("WebBrowser_CertificateError", _resourceCulture);
            }
        }
        
        public static string WebBrowser_CertificateError_Description {
            get {
                return ResourceManager.GetString("WebBrowser_CertificateError_Description", _resourceCulture);
            }
        }
        
        public static string WordColorControl_GridViewColumnColor {
            get {
                return ResourceManager.GetString("WordColorControl_GridViewColumnColor", _resourceCulture);
            }
        }
        
        public static string WordColorControl_GridViewColumnColorBackground {
            get {
                return ResourceManager.GetString("WordColorControl_GridViewColumnColorBackground", _resourceCulture);
            }
        }
        
        public static string WordColorControl_GridViewColumnColorBackgroundEnabled {
            get {
                return ResourceManager.GetString("WordColorControl_GridViewColumnColorBackgroundEnabled", _resourceCulture);
            }
        }
        
        public static string WordColorControl_GridViewColumnIsCaseSensitive {
            get {
                return ResourceManager.GetString("WordColorControl_GridViewColumnIsCaseSensitive", _resourceCulture);
            }
        }
        
        public static string WordColorControl_GridViewColumnIsForFullString {
            get {
                return ResourceManager.GetString("WordColorControl_GridViewColumnIsForFullString", _resourceCulture);
            }
        }
        
        public static string WordColorControl_GridViewColumnText {
            get {
                return ResourceManager.GetString("WordColorControl_GridViewColumnText", _resourceCulture);
            }
        }
        
        public static string WordColorControl_NewWordDefault {
            get {
                return ResourceManager.GetString("WordColorControl_NewWordDefault", _resourceCulture);
            }
        }
        
        public static string ZoomInButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("ZoomInButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string ZoomOutButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("ZoomOutButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string AlertController_AlerIsProcessedFormat(object arg0) {
            return string.Format(_resourceCulture, AlertController_AlerIsProcessed, arg0);
        }
        
        public static string AlertController_AlertIsResolvedFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, AlertController_AlertIsResolved, arg0, arg1);
        }
        
        public static string AlertController_AlertProcessingIsCancelledFormat(object arg0) {
            return string.Format(_resourceCulture, AlertController_AlertProcessingIsCancelled, arg0);
        }
        
        public static string AlternativeCameraView_LoadingFormat(object arg0) {
            return string.Format(_resourceCulture, AlternativeCameraView_Loading, arg0);
        }
        
        public static string ArchiveConfigurableObject_ArchiveNameChangedFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveConfigurableObject_ArchiveNameChanged, arg0);
        }
        
        public static string ArchiveConfigurableObject_FileSizeChangeFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ArchiveConfigurableObject_FileSizeChange, arg0, arg1);
        }
        
        public static string ArchiveConfigurableObject_VolumeAddedToArchiveFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveConfigurableObject_VolumeAddedToArchive, arg0);
        }
        
        public static string ArchiveConfigurableObject_VolumeFormatRequestedFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveConfigurableObject_VolumeFormatRequested, arg0);
        }
        
        public static string ArchiveConfiguration_IncorrectNewArchiveColorErrorMessageFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveConfiguration_IncorrectNewArchiveColorErrorMessage, arg0);
        }
        
        public static string ArchiveConfigurationDialog_CameraBufferingTimeConstrainFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveConfigurationDialog_CameraBufferingTimeConstrain, arg0);
        }
        
        public static string ArchiveConfigurationDialog_CreateEmptyArchiveFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveConfigurationDialog_CreateEmptyArchive, arg0);
        }
        
        public static string ArchiveConfigurationDialog_FrameRateMustBeInRangeFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveConfigurationDialog_FrameRateMustBeInRange, arg0);
        }
        
        public static string ArchiveConfigurationDialog_HostTypeDescriptor_DisksSizeFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveConfigurationDialog_HostTypeDescriptor_DisksSize, arg0);
        }
        
        public static string ArchiveCreationWizardView_ConfirmFormattingDrivesFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveCreationWizardView_ConfirmFormattingDrives, arg0);
        }
        
        public static string ArchiveEncryptionKeyDialog_Key_TipTextFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveEncryptionKeyDialog_Key_TipText, arg0);
        }
        
        public static string ArchiveExport_AdvancedFormatSettings_InfoIcon_FrameSkipping_ToolTipFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ArchiveExport_AdvancedFormatSettings_InfoIcon_FrameSkipping_ToolTip, arg0, arg1);
        }
        
        public static string ArchiveExport_TextOverlaySettings_InfoIcon_OverlayMethodSoft_ToolTipFormat(object arg0, object arg1) {
            return string.Format(_resourceCulture, ArchiveExport_TextOverlaySettings_InfoIcon_OverlayMethodSoft_ToolTip, arg0, arg1);
        }
        
        public static string ArchiveFileValidator_ArchiveFileInUseErrorFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveFileValidator_ArchiveFileInUseError, arg0);
        }
        
        public static string ArchiveFileValidator_ArchiveFileNameContainsIncorrectCharactersFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveFileValidator_ArchiveFileNameContainsIncorrectCharacters, arg0);
        }
        
        public static string ArchiveTypeDescriptor_DefaultDisplayNameFormat(object arg0) {
            return string.Format(_resourceCulture, ArchiveTypeDescriptor_DefaultDisplayName, arg0);
        }
        
        public static string VideoFrame_NoContentUpdated {
            get {
                return ResourceManager.GetString("VideoFrame_NoContentUpdated", _resourceCulture);
            }
        }
    }
}
