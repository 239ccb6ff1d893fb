namespace DRAREREX.Framework.UI.LocalizableResources {
    public partial class StringResources {
        
        public static string MacroRulesView_AcfaRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_AcfaRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_AddParameter {
            get {
                return ResourceManager.GetString("MacroRulesView_AddParameter", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_AlertRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_AlertRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_ArmRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_ArmRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_BreakExecutionRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_BreakExecutionRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_CancelAlertRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_CancelAlertRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_ChangeDetectorState {
            get {
                return ResourceManager.GetString("MacroRulesView_ChangeDetectorState", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_ChangeDetectorState_Disable {
            get {
                return ResourceManager.GetString("MacroRulesView_ChangeDetectorState_Disable", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_ChangeDetectorState_Enable {
            get {
                return ResourceManager.GetString("MacroRulesView_ChangeDetectorState_Enable", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_CheckRecordInArchiveRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_CheckRecordInArchiveRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_DisarmRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_DisarmRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_Endpoint {
            get {
                return ResourceManager.GetString("MacroRulesView_Endpoint", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_EventName {
            get {
                return ResourceManager.GetString("MacroRulesView_EventName", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_ExportRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_ExportRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_Interrupt {
            get {
                return ResourceManager.GetString("MacroRulesView_Interrupt", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_ItemRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_ItemRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_LeavingMaxValue {
            get {
                return ResourceManager.GetString("MacroRulesView_LeavingMaxValue", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_LeavingMinValue {
            get {
                return ResourceManager.GetString("MacroRulesView_LeavingMinValue", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_MailRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_MailRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_MaxValueRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_MaxValueRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_OpenCameraRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_OpenCameraRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_OpenLayoutRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_OpenLayoutRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_Preset {
            get {
                return ResourceManager.GetString("MacroRulesView_Preset", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_PresetRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_PresetRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_ProgramRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_ProgramRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_ProgramRuleViewServer {
            get {
                return ResourceManager.GetString("MacroRulesView_ProgramRuleViewServer", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_PushRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_PushRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_RecordRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_RecordRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_Recovery {
            get {
                return ResourceManager.GetString("MacroRulesView_Recovery", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_RelayRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_RelayRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_ReplicationRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_ReplicationRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_RestoreLayoutRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_RestoreLayoutRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_RunMacroRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_RunMacroRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_ScreenShotRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_ScreenShotRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_SearchArchiveRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_SearchArchiveRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_SlideshowNumber {
            get {
                return ResourceManager.GetString("MacroRulesView_SlideshowNumber", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_SmsRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_SmsRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_StartSlideshowRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_StartSlideshowRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_StartVoiceOnClientRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_StartVoiceOnClientRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_StopSlideshowRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_StopSlideshowRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_StopVoiceOnClientRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_StopVoiceOnClientRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_Text {
            get {
                return ResourceManager.GetString("MacroRulesView_Text", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_Threshold {
            get {
                return ResourceManager.GetString("MacroRulesView_Threshold", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_TourRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_TourRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_Trend {
            get {
                return ResourceManager.GetString("MacroRulesView_Trend", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_Value {
            get {
                return ResourceManager.GetString("MacroRulesView_Value", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_VoiceOnServerRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_VoiceOnServerRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_WaitFinalizePreviousRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_WaitFinalizePreviousRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_WaitRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_WaitRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_WaitTimeoutRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_WaitTimeoutRuleView", _resourceCulture);
            }
        }
        
        public static string MacroRulesView_WebActionRuleView {
            get {
                return ResourceManager.GetString("MacroRulesView_WebActionRuleView", _resourceCulture);
            }
        }
        
        public static string MainForm_ConfirmExitWithoutWaitingMessage {
            get {
                return ResourceManager.GetString("MainForm_ConfirmExitWithoutWaitingMessage", _resourceCulture);
            }
        }
        
        public static string MainForm_ConfirmLogoutMessage {
            get {
                return ResourceManager.GetString("MainForm_ConfirmLogoutMessage", _resourceCulture);
            }
        }
        
        public static string MainForm_HaveActiveExportMessage {
            get {
                return ResourceManager.GetString("MainForm_HaveActiveExportMessage", _resourceCulture);
            }
        }
        
        public static string MainForm_HaveActiveExportSystemJournal {
            get {
                return ResourceManager.GetString("MainForm_HaveActiveExportSystemJournal", _resourceCulture);
            }
        }
        
        public static string MainForm_HaveUnsavedConfigurationMessage {
            get {
                return ResourceManager.GetString("MainForm_HaveUnsavedConfigurationMessage", _resourceCulture);
            }
        }
        
        public static string MainForm_HaveUnsavedMapAndLayoutMessage {
            get {
                return ResourceManager.GetString("MainForm_HaveUnsavedMapAndLayoutMessage", _resourceCulture);
            }
        }
        
        public static string MainForm_IsBookmarkObserverBusyMessage {
            get {
                return ResourceManager.GetString("MainForm_IsBookmarkObserverBusyMessage", _resourceCulture);
            }
        }
        
        public static string MainFormController_HostConnectionBroken_Message {
            get {
                return ResourceManager.GetString("MainFormController_HostConnectionBroken_Message", _resourceCulture);
            }
        }
        
        public static string MainFormController_SponsorHostWasDeleted_Message {
            get {
                return ResourceManager.GetString("MainFormController_SponsorHostWasDeleted_Message", _resourceCulture);
            }
        }
        
        public static string MainFormController_UserTimezoneNotAllowed {
            get {
                return ResourceManager.GetString("MainFormController_UserTimezoneNotAllowed", _resourceCulture);
            }
        }
        
        public static string MainFormController_UserWasDeleted_Message {
            get {
                return ResourceManager.GetString("MainFormController_UserWasDeleted_Message", _resourceCulture);
            }
        }
        
        public static string MaintainanceTool_EnterUserName {
            get {
                return ResourceManager.GetString("MaintainanceTool_EnterUserName", _resourceCulture);
            }
        }
        
        public static string MaintainanceTool_FormCaption {
            get {
                return ResourceManager.GetString("MaintainanceTool_FormCaption", _resourceCulture);
            }
        }
        
        public static string MaintainanceTool_ResetPasswordButtonText {
            get {
                return ResourceManager.GetString("MaintainanceTool_ResetPasswordButtonText", _resourceCulture);
            }
        }
        
        public static string MaintainanceTool_ResetPasswordFailed {
            get {
                return ResourceManager.GetString("MaintainanceTool_ResetPasswordFailed", _resourceCulture);
            }
        }
        
        public static string MaintainanceTool_ResetPasswordSuccess {
            get {
                return ResourceManager.GetString("MaintainanceTool_ResetPasswordSuccess", _resourceCulture);
            }
        }
        
        public static string MaintainanceTool_UserNameNotFound {
            get {
                return ResourceManager.GetString("MaintainanceTool_UserNameNotFound", _resourceCulture);
            }
        }
        
        public static string MapAccess_Full {
            get {
                return ResourceManager.GetString("MapAccess_Full", _resourceCulture);
            }
        }
        
        public static string MapAccess_NoAccess {
            get {
                return ResourceManager.GetString("MapAccess_NoAccess", _resourceCulture);
            }
        }
        
        public static string MapAccess_ViewAndScale {
            get {
                return ResourceManager.GetString("MapAccess_ViewAndScale", _resourceCulture);
            }
        }
        
        public static string MapAccess_ViewNoScale {
            get {
                return ResourceManager.GetString("MapAccess_ViewNoScale", _resourceCulture);
            }
        }
        
        public static string MapAccessPropertyDescriptor_Category {
            get {
                return ResourceManager.GetString("MapAccessPropertyDescriptor_Category", _resourceCulture);
            }
        }
        
        public static string MapAccessPropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("MapAccessPropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string MapAccessPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("MapAccessPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string MapDialog_MapShare_Label {
            get {
                return ResourceManager.GetString("MapDialog_MapShare_Label", _resourceCulture);
            }
        }
        
        public static string MapDialog_MapSharingKindAny {
            get {
                return ResourceManager.GetString("MapDialog_MapSharingKindAny", _resourceCulture);
            }
        }
        
        public static string MapDialog_MapSharingKindNotShare {
            get {
                return ResourceManager.GetString("MapDialog_MapSharingKindNotShare", _resourceCulture);
            }
        }
        
        public static string MapDialog_MapSharingKindSpecificRoles {
            get {
                return ResourceManager.GetString("MapDialog_MapSharingKindSpecificRoles", _resourceCulture);
            }
        }
        
        public static string MapDialog_Roles_Label {
            get {
                return ResourceManager.GetString("MapDialog_Roles_Label", _resourceCulture);
            }
        }
        
        public static string MapImage_FileImageLoadError {
            get {
                return ResourceManager.GetString("MapImage_FileImageLoadError", _resourceCulture);
            }
        }
        
        public static string MapImage_FileIsNotImage {
            get {
                return ResourceManager.GetString("MapImage_FileIsNotImage", _resourceCulture);
            }
        }
        
        public static string MapImage_FileNotFound {
            get {
                return ResourceManager.GetString("MapImage_FileNotFound", _resourceCulture);
            }
        }
        
        public static string MapImage_ImageTypeIsNotSupported {
            get {
                return ResourceManager.GetString("MapImage_ImageTypeIsNotSupported", _resourceCulture);
            }
        }
        
        public static string MapImage_LoadImageError {
            get {
                return ResourceManager.GetString("MapImage_LoadImageError", _resourceCulture);
            }
        }
        
        public static string MapImage_NewImageBigSizeWarning {
            get {
                return ResourceManager.GetString("MapImage_NewImageBigSizeWarning", _resourceCulture);
            }
        }
        
        public static string MapImage_NewImageZeroSizeWarningFormat {
            get {
                return ResourceManager.GetString("MapImage_NewImageZeroSizeWarningFormat", _resourceCulture);
            }
        }
        
        public static string MapLoadFailed {
            get {
                return ResourceManager.GetString("MapLoadFailed", _resourceCulture);
            }
        }
        
        public static string MapNameUsedErrorText {
            get {
                return ResourceManager.GetString("MapNameUsedErrorText", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_2Gis {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_2Gis", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_BingMap {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_BingMap", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_BingMapHybrid {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_BingMapHybrid", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_BingMapHybridShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_BingMapHybridShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_BingMapSatellite {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_BingMapSatellite", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_BingMapSatelliteShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_BingMapSatelliteShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_GoogleMap {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_GoogleMap", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_GoogleMapHybrid {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_GoogleMapHybrid", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_GoogleMapHybridShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_GoogleMapHybridShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_GoogleMapSatellite {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_GoogleMapSatellite", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_GoogleMapSatelliteShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_GoogleMapSatelliteShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_HybridMapShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_HybridMapShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_OpenStreetMap {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_OpenStreetMap", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_OpenStreetMapBox {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_OpenStreetMapBox", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_OpenStreetMapQuest {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_OpenStreetMapQuest", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_OpenStreetMapQuestHybrid {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_OpenStreetMapQuestHybrid", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_OpenStreetMapQuestHybridShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_OpenStreetMapQuestHybridShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_OpenStreetMapQuestSatellite {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_OpenStreetMapQuestSatellite", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_RasterImage {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_RasterImage", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_SatelliteMapShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_SatelliteMapShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_YahooMap {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_YahooMap", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_YahooMapHybrid {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_YahooMapHybrid", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_YahooMapHybridShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_YahooMapHybridShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_YahooMapSatellite {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_YahooMapSatellite", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_YahooMapSatelliteShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_YahooMapSatelliteShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_YandexMap {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_YandexMap", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_YandexMapHybrid {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_YandexMapHybrid", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_YandexMapHybridShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_YandexMapHybridShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_YandexMapSatellite {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_YandexMapSatellite", _resourceCulture);
            }
        }
        
        public static string MapProviderDescriptor_YandexMapSatelliteShortName {
            get {
                return ResourceManager.GetString("MapProviderDescriptor_YandexMapSatelliteShortName", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_ApiKey {
            get {
                return ResourceManager.GetString("MapProviderSettings_ApiKey", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_ApiKey_Description {
            get {
                return ResourceManager.GetString("MapProviderSettings_ApiKey_Description", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_DefaultCenter {
            get {
                return ResourceManager.GetString("MapProviderSettings_DefaultCenter", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_DefaultZoom {
            get {
                return ResourceManager.GetString("MapProviderSettings_DefaultZoom", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_GategoryCommon {
            get {
                return ResourceManager.GetString("MapProviderSettings_GategoryCommon", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_GeocodingBaseUrl {
            get {
                return ResourceManager.GetString("MapProviderSettings_GeocodingBaseUrl", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_GeocodingKey {
            get {
                return ResourceManager.GetString("MapProviderSettings_GeocodingKey", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_MaxZoom {
            get {
                return ResourceManager.GetString("MapProviderSettings_MaxZoom", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_MinZoom {
            get {
                return ResourceManager.GetString("MapProviderSettings_MinZoom", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_ObjectName {
            get {
                return ResourceManager.GetString("MapProviderSettings_ObjectName", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_ProviderName {
            get {
                return ResourceManager.GetString("MapProviderSettings_ProviderName", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_Secret {
            get {
                return ResourceManager.GetString("MapProviderSettings_Secret", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_SuggestBaseUrl {
            get {
                return ResourceManager.GetString("MapProviderSettings_SuggestBaseUrl", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_SuggestKey {
            get {
                return ResourceManager.GetString("MapProviderSettings_SuggestKey", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_TileUrl {
            get {
                return ResourceManager.GetString("MapProviderSettings_TileUrl", _resourceCulture);
            }
        }
        
        public static string MapProviderSettings_Token {
            get {
                return ResourceManager.GetString("MapProviderSettings_Token", _resourceCulture);
            }
        }
        
        public static string MapProviderSettingsEditor_MapProviderListViewTitle {
            get {
                return ResourceManager.GetString("MapProviderSettingsEditor_MapProviderListViewTitle", _resourceCulture);
            }
        }
        
        public static string MapScene_LineChangeButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("MapScene_LineChangeButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string MapSearchDialog_Caption {
            get {
                return ResourceManager.GetString("MapSearchDialog_Caption", _resourceCulture);
            }
        }
        
        public static string MapSearchDialog_Keywords {
            get {
                return ResourceManager.GetString("MapSearchDialog_Keywords", _resourceCulture);
            }
        }
        
        public static string MapSelectorView_DropDownMenuButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("MapSelectorView_DropDownMenuButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string MapSelectorView_MapAddButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("MapSelectorView_MapAddButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string MapSelectorView_Tab_DeleteButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("MapSelectorView_Tab_DeleteButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string MapSelectorView_Tab_EditStatus_ToolTipTitle {
            get {
                return ResourceManager.GetString("MapSelectorView_Tab_EditStatus_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string MapSelectorView_Tab_ToolTipTitle {
            get {
                return ResourceManager.GetString("MapSelectorView_Tab_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string MapToolbar_BlinkButton_Tooltip {
            get {
                return ResourceManager.GetString("MapToolbar_BlinkButton_Tooltip", _resourceCulture);
            }
        }
        
        public static string MapToolbar_EditMode {
            get {
                return ResourceManager.GetString("MapToolbar_EditMode", _resourceCulture);
            }
        }
        
        public static string MapToolbar_LabelButton_Tooltip {
            get {
                return ResourceManager.GetString("MapToolbar_LabelButton_Tooltip", _resourceCulture);
            }
        }
        
        public static string MapToolbar_ShowOnlyOnlineCameras_Tooltip {
            get {
                return ResourceManager.GetString("MapToolbar_ShowOnlyOnlineCameras_Tooltip", _resourceCulture);
            }
        }
        
        public static string MapToolbar_SwitchLayoutsButton_Tooltip {
            get {
                return ResourceManager.GetString("MapToolbar_SwitchLayoutsButton_Tooltip", _resourceCulture);
            }
        }
        
        public static string MapToolbar_Thumbnail3DButton_Tooltip {
            get {
                return ResourceManager.GetString("MapToolbar_Thumbnail3DButton_Tooltip", _resourceCulture);
            }
        }
        
        public static string MapToolbar_TopViewButton_Tooltip {
            get {
                return ResourceManager.GetString("MapToolbar_TopViewButton_Tooltip", _resourceCulture);
            }
        }
        
        public static string MarkerDeleteButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("MarkerDeleteButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string MenuItem {
            get {
                return ResourceManager.GetString("MenuItem", _resourceCulture);
            }
        }
        
        public static string MenuItem_AddCamera {
            get {
                return ResourceManager.GetString("MenuItem_AddCamera", _resourceCulture);
            }
        }
        
        public static string MenuItem_AddMap {
            get {
                return ResourceManager.GetString("MenuItem_AddMap", _resourceCulture);
            }
        }
        
        public static string MenuItem_AddRelay {
            get {
                return ResourceManager.GetString("MenuItem_AddRelay", _resourceCulture);
            }
        }
        
        public static string MenuItem_AddSensor {
            get {
                return ResourceManager.GetString("MenuItem_AddSensor", _resourceCulture);
            }
        }
        
        public static string MenuItem_AddToMap {
            get {
                return ResourceManager.GetString("MenuItem_AddToMap", _resourceCulture);
            }
        }
        
        public static string MenuItem_AddTransitionToMap {
            get {
                return ResourceManager.GetString("MenuItem_AddTransitionToMap", _resourceCulture);
            }
        }
        
        public static string MenuItem_AlarmedModeOff {
            get {
                return ResourceManager.GetString("MenuItem_AlarmedModeOff", _resourceCulture);
            }
        }
        
        public static string MenuItem_AlarmedModeOn {
            get {
                return ResourceManager.GetString("MenuItem_AlarmedModeOn", _resourceCulture);
            }
        }
        
        public static string MenuItem_AllowEdit {
            get {
                return ResourceManager.GetString("MenuItem_AllowEdit", _resourceCulture);
            }
        }
        
        public static string MenuItem_ArchiveSelection {
            get {
                return ResourceManager.GetString("MenuItem_ArchiveSelection", _resourceCulture);
            }
        }
        
        public static string MenuItem_AspectRatio {
            get {
                return ResourceManager.GetString("MenuItem_AspectRatio", _resourceCulture);
            }
        }
        
        public static string MenuItem_AspectRatio_Default {
            get {
                return ResourceManager.GetString("MenuItem_AspectRatio_Default", _resourceCulture);
            }
        }
        
        public static string MenuItem_AspectRatio_Fill {
            get {
                return ResourceManager.GetString("MenuItem_AspectRatio_Fill", _resourceCulture);
            }
        }
        
        public static string MenuItem_AspectRatio_KeepRatio {
            get {
                return ResourceManager.GetString("MenuItem_AspectRatio_KeepRatio", _resourceCulture);
            }
        }
        
        public static string MenuItem_AutoTrackingDisable {
            get {
                return ResourceManager.GetString("MenuItem_AutoTrackingDisable", _resourceCulture);
            }
        }
        
        public static string MenuItem_AutoTrackingEnable {
            get {
                return ResourceManager.GetString("MenuItem_AutoTrackingEnable", _resourceCulture);
            }
        }
        
        public static string MenuItem_CameraSelection {
            get {
                return ResourceManager.GetString("MenuItem_CameraSelection", _resourceCulture);
            }
        }
        
        public static string MenuItem_ClearLayoutCell {
            get {
                return ResourceManager.GetString("MenuItem_ClearLayoutCell", _resourceCulture);
            }
        }
        
        public static string MenuItem_CreateNewLayout {
            get {
                return ResourceManager.GetString("MenuItem_CreateNewLayout", _resourceCulture);
            }
        }
        
        public static string MenuItem_DeleteLayout {
            get {
                return ResourceManager.GetString("MenuItem_DeleteLayout", _resourceCulture);
            }
        }
        
        public static string MenuItem_DeleteLayoutCancel {
            get {
                return ResourceManager.GetString("MenuItem_DeleteLayoutCancel", _resourceCulture);
            }
        }
        
        public static string MenuItem_DeleteLayoutsOnly {
            get {
                return ResourceManager.GetString("MenuItem_DeleteLayoutsOnly", _resourceCulture);
            }
        }
        
        public static string MenuItem_DeleteLayoutSubmit {
            get {
                return ResourceManager.GetString("MenuItem_DeleteLayoutSubmit", _resourceCulture);
            }
        }
        
        public static string MenuItem_DeleteMap {
            get {
                return ResourceManager.GetString("MenuItem_DeleteMap", _resourceCulture);
            }
        }
        
        public static string MenuItem_DeselectArchiveRange {
            get {
                return ResourceManager.GetString("MenuItem_DeselectArchiveRange", _resourceCulture);
            }
        }
        
        public static string MenuItem_DetectorData {
            get {
                return ResourceManager.GetString("MenuItem_DetectorData", _resourceCulture);
            }
        }
        
        public static string MenuItem_DetectorDataHide {
            get {
                return ResourceManager.GetString("MenuItem_DetectorDataHide", _resourceCulture);
            }
        }
    }
}
