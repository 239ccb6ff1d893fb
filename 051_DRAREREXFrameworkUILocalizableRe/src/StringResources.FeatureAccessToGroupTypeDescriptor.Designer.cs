namespace DRAREREX.Framework.UI.LocalizableResources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class StringResources {
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameEditPtzPresetsAccess {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameEditPtzPresetsAccess", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameExport {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameExport", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameGroupPanel {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameGroupPanel", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameIsGuardRole {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameIsGuardRole", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameLayoutsTab {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameLayoutsTab", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameMinimizeMaximizeAllowed {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameMinimizeMaximizeAllowed", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNamePendingAlertsTab {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNamePendingAlertsTab", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameProgrammingSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameProgrammingSetup", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameResolvingAlertsTab {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameResolvingAlertsTab", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameSearchAccess {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameSearchAccess", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameSettingsSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameSettingsSetup", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameShowErrorMessages {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameShowErrorMessages", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameShowFacesInLive {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameShowFacesInLive", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameShowPrivacyVideoInArchive {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameShowPrivacyVideoInArchive", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameSpecialFeaturesSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameSpecialFeaturesSetup", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameSystemJournal {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameSystemJournal", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameUserRightsSetup {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameUserRightsSetup", _resourceCulture);
            }
        }
        
        public static string FeatureAccessPropertyDescriptor_DisplayNameWebUILogin {
            get {
                return ResourceManager.GetString("FeatureAccessPropertyDescriptor_DisplayNameWebUILogin", _resourceCulture);
            }
        }
        
        public static string FileBrowser_ErrorMessageHeader {
            get {
                return ResourceManager.GetString("FileBrowser_ErrorMessageHeader", _resourceCulture);
            }
        }
        
        public static string FileBrowser_FileCreationError {
            get {
                return ResourceManager.GetString("FileBrowser_FileCreationError", _resourceCulture);
            }
        }
        
        public static string FileBrowser_FileNameColumnHeader_Text {
            get {
                return ResourceManager.GetString("FileBrowser_FileNameColumnHeader_Text", _resourceCulture);
            }
        }
        
        public static string FileBrowser_FileSelectionError {
            get {
                return ResourceManager.GetString("FileBrowser_FileSelectionError", _resourceCulture);
            }
        }
        
        public static string FileBrowser_FileSizePrefix {
            get {
                return ResourceManager.GetString("FileBrowser_FileSizePrefix", _resourceCulture);
            }
        }
        
        public static string FileBrowser_InvalidFileName {
            get {
                return ResourceManager.GetString("FileBrowser_InvalidFileName", _resourceCulture);
            }
        }
        
        public static string FileBrowser_SizeColumnHeader_Text {
            get {
                return ResourceManager.GetString("FileBrowser_SizeColumnHeader_Text", _resourceCulture);
            }
        }
        
        public static string FileBrowser_WaitText {
            get {
                return ResourceManager.GetString("FileBrowser_WaitText", _resourceCulture);
            }
        }
        
        public static string FileBrowserEditor_File {
            get {
                return ResourceManager.GetString("FileBrowserEditor_File", _resourceCulture);
            }
        }
        
        public static string FileNotFoundErrorText {
            get {
                return ResourceManager.GetString("FileNotFoundErrorText", _resourceCulture);
            }
        }
        
        public static string FilterName_AllFiles {
            get {
                return ResourceManager.GetString("FilterName_AllFiles", _resourceCulture);
            }
        }
        
        public static string FilterName_ArchiveFile {
            get {
                return ResourceManager.GetString("FilterName_ArchiveFile", _resourceCulture);
            }
        }
        
        public static string FilterName_AudioFile {
            get {
                return ResourceManager.GetString("FilterName_AudioFile", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraConnected {
            get {
                return ResourceManager.GetString("FilterName_CameraConnected", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraDisconnected {
            get {
                return ResourceManager.GetString("FilterName_CameraDisconnected", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraPtzCantMoved {
            get {
                return ResourceManager.GetString("FilterName_CameraPtzCantMoved", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraPtzMoved {
            get {
                return ResourceManager.GetString("FilterName_CameraPtzMoved", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraRecordActivated {
            get {
                return ResourceManager.GetString("FilterName_CameraRecordActivated", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraRecordDeactivated {
            get {
                return ResourceManager.GetString("FilterName_CameraRecordDeactivated", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraRelayActivated {
            get {
                return ResourceManager.GetString("FilterName_CameraRelayActivated", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraRelayDeactivated {
            get {
                return ResourceManager.GetString("FilterName_CameraRelayDeactivated", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraReviewAlertStateDetected {
            get {
                return ResourceManager.GetString("FilterName_CameraReviewAlertStateDetected", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraRuleActivated {
            get {
                return ResourceManager.GetString("FilterName_CameraRuleActivated", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraRuleAlertDetected {
            get {
                return ResourceManager.GetString("FilterName_CameraRuleAlertDetected", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraRuleDeactivated {
            get {
                return ResourceManager.GetString("FilterName_CameraRuleDeactivated", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraRuleEmailSent {
            get {
                return ResourceManager.GetString("FilterName_CameraRuleEmailSent", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraRuleSmsSent {
            get {
                return ResourceManager.GetString("FilterName_CameraRuleSmsSent", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraSensorActivated {
            get {
                return ResourceManager.GetString("FilterName_CameraSensorActivated", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraSensorDeactivated {
            get {
                return ResourceManager.GetString("FilterName_CameraSensorDeactivated", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraSensorRuleActivated {
            get {
                return ResourceManager.GetString("FilterName_CameraSensorRuleActivated", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraSensorRuleDeactivated {
            get {
                return ResourceManager.GetString("FilterName_CameraSensorRuleDeactivated", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraSensorRuleEmailSent {
            get {
                return ResourceManager.GetString("FilterName_CameraSensorRuleEmailSent", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraSensorRuleSmsSent {
            get {
                return ResourceManager.GetString("FilterName_CameraSensorRuleSmsSent", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraSignalLost {
            get {
                return ResourceManager.GetString("FilterName_CameraSignalLost", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraSignalRestored {
            get {
                return ResourceManager.GetString("FilterName_CameraSignalRestored", _resourceCulture);
            }
        }
        
        public static string FilterName_CameraUserAlertDetected {
            get {
                return ResourceManager.GetString("FilterName_CameraUserAlertDetected", _resourceCulture);
            }
        }
        
        public static string FilterName_ClosedAlertStateDetected {
            get {
                return ResourceManager.GetString("FilterName_ClosedAlertStateDetected", _resourceCulture);
            }
        }
        
        public static string FilterName_DetectorActivated {
            get {
                return ResourceManager.GetString("FilterName_DetectorActivated", _resourceCulture);
            }
        }
        
        public static string FilterName_DetectorDeactivated {
            get {
                return ResourceManager.GetString("FilterName_DetectorDeactivated", _resourceCulture);
            }
        }
        
        public static string FilterName_DetectorWorked {
            get {
                return ResourceManager.GetString("FilterName_DetectorWorked", _resourceCulture);
            }
        }
        
        public static string FilterName_FilesWithDelimiters {
            get {
                return ResourceManager.GetString("FilterName_FilesWithDelimiters", _resourceCulture);
            }
        }
        
        public static string FilterName_ImageFile {
            get {
                return ResourceManager.GetString("FilterName_ImageFile", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceClosedAlertStateDetected {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceClosedAlertStateDetected", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceConnected {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceConnected", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceDisconnected {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceDisconnected", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceRelayActivated {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceRelayActivated", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceRelayDeactivated {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceRelayDeactivated", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceReviewAlertStateDetected {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceReviewAlertStateDetected", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceRuleAlertDetected {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceRuleAlertDetected", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceSensorActivated {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceSensorActivated", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceSensorDeactivated {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceSensorDeactivated", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceSensorRuleActivated {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceSensorRuleActivated", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceSensorRuleDeactivated {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceSensorRuleDeactivated", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceSensorRuleEmailSent {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceSensorRuleEmailSent", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceSensorRuleSmsSent {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceSensorRuleSmsSent", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceSignalLost {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceSignalLost", _resourceCulture);
            }
        }
        
        public static string FilterName_IpDeviceSignalRestored {
            get {
                return ResourceManager.GetString("FilterName_IpDeviceSignalRestored", _resourceCulture);
            }
        }
        
        public static string FilterName_JsonFiles {
            get {
                return ResourceManager.GetString("FilterName_JsonFiles", _resourceCulture);
            }
        }
        
        public static string FilterName_LicenseFile {
            get {
                return ResourceManager.GetString("FilterName_LicenseFile", _resourceCulture);
            }
        }
        
        public static string FilterName_PosFilesParser {
            get {
                return ResourceManager.GetString("FilterName_PosFilesParser", _resourceCulture);
            }
        }
        
        public static string FilterName_SupportedFiles {
            get {
                return ResourceManager.GetString("FilterName_SupportedFiles", _resourceCulture);
            }
        }
        
        public static string FilterName_TextFiles {
            get {
                return ResourceManager.GetString("FilterName_TextFiles", _resourceCulture);
            }
        }
        
        public static string FilterName_XmlFiles {
            get {
                return ResourceManager.GetString("FilterName_XmlFiles", _resourceCulture);
            }
        }
        
        public static string FilterName_XmlFilesParser {
            get {
                return ResourceManager.GetString("FilterName_XmlFilesParser", _resourceCulture);
            }
        }
        
        public static string FinishPage_Description {
            get {
                return ResourceManager.GetString("FinishPage_Description", _resourceCulture);
            }
        }
        
        public static string FinishPage_DescriptionWithError {
            get {
                return ResourceManager.GetString("FinishPage_DescriptionWithError", _resourceCulture);
            }
        }
        
        public static string FinishPage_Header {
            get {
                return ResourceManager.GetString("FinishPage_Header", _resourceCulture);
            }
        }
        
        public static string FinishPage_OpenArchiveButton {
            get {
                return ResourceManager.GetString("FinishPage_OpenArchiveButton", _resourceCulture);
            }
        }
        
        public static string FinishPage_OpenLogButton {
            get {
                return ResourceManager.GetString("FinishPage_OpenLogButton", _resourceCulture);
            }
        }
        
        public static string Fisheye_DoubleLensName {
            get {
                return ResourceManager.GetString("Fisheye_DoubleLensName", _resourceCulture);
            }
        }
        
        public static string Fisheye_LensName {
            get {
                return ResourceManager.GetString("Fisheye_LensName", _resourceCulture);
            }
        }
        
        public static string FloatGigabytePostfix {
            get {
                return ResourceManager.GetString("FloatGigabytePostfix", _resourceCulture);
            }
        }
        
        public static string FolderBrowserAttributeCreator_FilterDescription {
            get {
                return ResourceManager.GetString("FolderBrowserAttributeCreator_FilterDescription", _resourceCulture);
            }
        }
        
        public static string FolderBrowserEditor_Folder {
            get {
                return ResourceManager.GetString("FolderBrowserEditor_Folder", _resourceCulture);
            }
        }
        
        public static string GenderType_Female {
            get {
                return ResourceManager.GetString("GenderType_Female", _resourceCulture);
            }
        }
        
        public static string GenderType_Male {
            get {
                return ResourceManager.GetString("GenderType_Male", _resourceCulture);
            }
        }
        
        public static string GenderType_Unknown {
            get {
                return ResourceManager.GetString("GenderType_Unknown", _resourceCulture);
            }
        }
        
        public static string GeoLocation {
            get {
                return ResourceManager.GetString("GeoLocation", _resourceCulture);
            }
        }
        
        public static string GeoLocation_Azimuth {
            get {
                return ResourceManager.GetString("GeoLocation_Azimuth", _resourceCulture);
            }
        }
        
        public static string GeoLocation_Latitude {
            get {
                return ResourceManager.GetString("GeoLocation_Latitude", _resourceCulture);
            }
        }
        
        public static string GeoLocation_Longitude {
            get {
                return ResourceManager.GetString("GeoLocation_Longitude", _resourceCulture);
            }
        }
        
        public static string GetGuardantInfoOperation_AllDonglesFound {
            get {
                return ResourceManager.GetString("GetGuardantInfoOperation_AllDonglesFound", _resourceCulture);
            }
        }
        
        public static string GetGuardantInfoOperation_Desc {
            get {
                return ResourceManager.GetString("GetGuardantInfoOperation_Desc", _resourceCulture);
            }
        }
        
        public static string GetGuardantInfoOperation_DongleInfo {
            get {
                return ResourceManager.GetString("GetGuardantInfoOperation_DongleInfo", _resourceCulture);
            }
        }
        
        public static string GetGuardantInfoOperation_DonglesNotFound {
            get {
                return ResourceManager.GetString("GetGuardantInfoOperation_DonglesNotFound", _resourceCulture);
            }
        }
        
        public static string GetInstalledProgramsInfoOperation_Desc {
            get {
                return ResourceManager.GetString("GetInstalledProgramsInfoOperation_Desc", _resourceCulture);
            }
        }
        
        public static string GetModulesInfoOperation_Desc {
            get {
                return ResourceManager.GetString("GetModulesInfoOperation_Desc", _resourceCulture);
            }
        }
        
        public static string Global_Absence {
            get {
                return ResourceManager.GetString("Global_Absence", _resourceCulture);
            }
        }
        
        public static string Global_Add {
            get {
                return ResourceManager.GetString("Global_Add", _resourceCulture);
            }
        }
        
        public static string Global_All {
            get {
                return ResourceManager.GetString("Global_All", _resourceCulture);
            }
        }
        
        public static string Global_AndMore {
            get {
                return ResourceManager.GetString("Global_AndMore", _resourceCulture);
            }
        }
        
        public static string Global_Apply {
            get {
                return ResourceManager.GetString("Global_Apply", _resourceCulture);
            }
        }
        
        public static string Global_ArchiveSearch_Text {
            get {
                return ResourceManager.GetString("Global_ArchiveSearch_Text", _resourceCulture);
            }
        }
        
        public static string Global_ArchiveSearch_Title {
            get {
                return ResourceManager.GetString("Global_ArchiveSearch_Title", _resourceCulture);
            }
        }
        
        public static string Global_BackButton {
            get {
                return ResourceManager.GetString("Global_BackButton", _resourceCulture);
            }
        }
        
        public static string Global_BookmarkList_Text {
            get {
                return ResourceManager.GetString("Global_BookmarkList_Text", _resourceCulture);
            }
        }
        
        public static string Global_BookmarkList_Title {
            get {
                return ResourceManager.GetString("Global_BookmarkList_Title", _resourceCulture);
            }
        }
        
        public static string Global_Cancel {
            get {
                return ResourceManager.GetString("Global_Cancel", _resourceCulture);
            }
        }
        
        public static string Global_CancelButton {
            get {
                return ResourceManager.GetString("Global_CancelButton", _resourceCulture);
            }
        }
        
        public static string Global_Close {
            get {
                return ResourceManager.GetString("Global_Close", _resourceCulture);
            }
        }
        
        public static string Global_Comment {
            get {
                return ResourceManager.GetString("Global_Comment", _resourceCulture);
            }
        }
        
        public static string Global_ConfirmationCaption {
            get {
                return ResourceManager.GetString("Global_ConfirmationCaption", _resourceCulture);
            }
        }
        
        public static string Global_Continue {
            get {
                return ResourceManager.GetString("Global_Continue", _resourceCulture);
            }
        }
        
        public static string Global_Copy {
            get {
                return ResourceManager.GetString("Global_Copy", _resourceCulture);
            }
        }
        
        public static string Global_Create {
            get {
                return ResourceManager.GetString("Global_Create", _resourceCulture);
            }
        }
        
        public static string Global_Delete {
            get {
                return ResourceManager.GetString("Global_Delete", _resourceCulture);
            }
        }
        
        public static string Global_Details {
            get {
                return ResourceManager.GetString("Global_Details", _resourceCulture);
            }
        }
        
        public static string Global_Enable {
            get {
                return ResourceManager.GetString("Global_Enable", _resourceCulture);
            }
        }
        
        public static string Global_Encrypt {
            get {
                return ResourceManager.GetString("Global_Encrypt", _resourceCulture);
            }
        }
        
        public static string Global_ErrorCaption {
            get {
                return ResourceManager.GetString("Global_ErrorCaption", _resourceCulture);
            }
        }
        
        public static string Global_ErrorWhileCreatingObject {
            get {
                return ResourceManager.GetString("Global_ErrorWhileCreatingObject", _resourceCulture);
            }
        }
        
        public static string Global_ErrorWhileLoadingDataFromFile {
            get {
                return ResourceManager.GetString("Global_ErrorWhileLoadingDataFromFile", _resourceCulture);
            }
        }
        
        public static string Global_ErrorWhileRemovingObject {
            get {
                return ResourceManager.GetString("Global_ErrorWhileRemovingObject", _resourceCulture);
            }
        }
        
        public static string Global_ErrorWhileSavingDataToFile {
            get {
                return ResourceManager.GetString("Global_ErrorWhileSavingDataToFile", _resourceCulture);
            }
        }
        
        public static string Global_FinishButton {
            get {
                return ResourceManager.GetString("Global_FinishButton", _resourceCulture);
            }
        }
        
        public static string Global_From {
            get {
                return ResourceManager.GetString("Global_From", _resourceCulture);
            }
        }
        
        public static string Global_Generate {
            get {
                return ResourceManager.GetString("Global_Generate", _resourceCulture);
            }
        }
        
        public static string Global_Group {
            get {
                return ResourceManager.GetString("Global_Group", _resourceCulture);
            }
        }
        
        public static string Global_IncorrectFilePath {
            get {
                return ResourceManager.GetString("Global_IncorrectFilePath", _resourceCulture);
            }
        }
        
        public static string Global_InformationCaption {
            get {
                return ResourceManager.GetString("Global_InformationCaption", _resourceCulture);
            }
        }
        
        public static string Global_Insert {
            get {
                return ResourceManager.GetString("Global_Insert", _resourceCulture);
            }
        }
        
        public static string Global_InvalidCurrentPassword {
            get {
                return ResourceManager.GetString("Global_InvalidCurrentPassword", _resourceCulture);
            }
        }
        
        public static string Global_LaunchActivationTool {
            get {
                return ResourceManager.GetString("Global_LaunchActivationTool", _resourceCulture);
            }
        }
        
        public static string Global_Load {
            get {
                return ResourceManager.GetString("Global_Load", _resourceCulture);
            }
        }
        
        public static string Global_DateFormat {
            get {
                return ResourceManager.GetString("Global_DateFormat", _resourceCulture);
            }
        }
        
        public static string Global_Loading {
            get {
                return ResourceManager.GetString("Global_Loading", _resourceCulture);
            }
        }
        
        public static string Global_TimeFormat {
            get {
                return ResourceManager.GetString("Global_TimeFormat", _resourceCulture);
            }
        }
        
        public static string Global_Name {
            get {
                return ResourceManager.GetString("Global_Name", _resourceCulture);
            }
        }
        
        public static string Global_NegativeMax {
            get {
                return ResourceManager.GetString("Global_NegativeMax", _resourceCulture);
            }
        }
        
        public static string Global_NextButton {
            get {
                return ResourceManager.GetString("Global_NextButton", _resourceCulture);
            }
        }
        
        public static string Global_Ok {
            get {
                return ResourceManager.GetString("Global_Ok", _resourceCulture);
            }
        }
        
        public static string Global_Open {
            get {
                return ResourceManager.GetString("Global_Open", _resourceCulture);
            }
        }
        
        public static string Global_PasswordAndItsConfirmationDoNotMatch {
            get {
                return ResourceManager.GetString("Global_PasswordAndItsConfirmationDoNotMatch", _resourceCulture);
            }
        }
        
        public static string Global_PasswordDoesNotMeetRequirements {
            get {
                return ResourceManager.GetString("Global_PasswordDoesNotMeetRequirements", _resourceCulture);
            }
        }
        
        public static string Global_PositiveMax {
            get {
                return ResourceManager.GetString("Global_PositiveMax", _resourceCulture);
            }
        }
        
        public static string Global_Presence {
            get {
                return ResourceManager.GetString("Global_Presence", _resourceCulture);
            }
        }
        
        public static string Global_Properties {
            get {
                return ResourceManager.GetString("Global_Properties", _resourceCulture);
            }
        }
        
        public static string Global_RemoveButtonCaption {
            get {
                return ResourceManager.GetString("Global_RemoveButtonCaption", _resourceCulture);
            }
        }
        
        public static string Global_ResetButtonCaption {
            get {
                return ResourceManager.GetString("Global_ResetButtonCaption", _resourceCulture);
            }
        }
        
        public static string Global_Run {
            get {
                return ResourceManager.GetString("Global_Run", _resourceCulture);
            }
        }
        
        public static string Global_Save {
            get {
                return ResourceManager.GetString("Global_Save", _resourceCulture);
            }
        }
        
        public static string Global_Search {
            get {
                return ResourceManager.GetString("Global_Search", _resourceCulture);
            }
        }
        
        public static string Global_SelectAll {
            get {
                return ResourceManager.GetString("Global_SelectAll", _resourceCulture);
            }
        }
        
        public static string Global_SelectedCameras {
            get {
                return ResourceManager.GetString("Global_SelectedCameras", _resourceCulture);
            }
        }
        
        public static string Global_To {
            get {
                return ResourceManager.GetString("Global_To", _resourceCulture);
            }
        }
        
        public static string Global_Undefined {
            get {
                return ResourceManager.GetString("Global_Undefined", _resourceCulture);
            }
        }
        
        public static string Global_Unknown {
            get {
                return ResourceManager.GetString("Global_Unknown", _resourceCulture);
            }
        }
        
        public static string Global_UsernameDoesNotMeetRequirements {
            get {
                return ResourceManager.GetString("Global_UsernameDoesNotMeetRequirements", _resourceCulture);
            }
        }
        
        public static string Global_ValueCantBeEmpty {
            get {
                return ResourceManager.GetString("Global_ValueCantBeEmpty", _resourceCulture);
            }
        }
        
        public static string Global_WarningCaption {
            get {
                return ResourceManager.GetString("Global_WarningCaption", _resourceCulture);
            }
        }
        
        public static string GlobalRestrictions_ForceUsernameWatermarking_PropertyDescriptor_Descriprion {
            get {
                return ResourceManager.GetString("GlobalRestrictions_ForceUsernameWatermarking_PropertyDescriptor_Descriprion", _resourceCulture);
            }
        }
        
        public static string GlobalRestrictions_ForceUsernameWatermarking_PropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("GlobalRestrictions_ForceUsernameWatermarking_PropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string GlobalRestrictions_ProhibitPasswordChange_PropertyDescriptor_Descriprion {
            get {
                return ResourceManager.GetString("GlobalRestrictions_ProhibitPasswordChange_PropertyDescriptor_Descriprion", _resourceCulture);
            }
        }
        
        public static string GlobalRestrictions_ProhibitPasswordChange_PropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("GlobalRestrictions_ProhibitPasswordChange_PropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string GlobalRestrictions_Watermark_None {
            get {
                return ResourceManager.GetString("GlobalRestrictions_Watermark_None", _resourceCulture);
            }
        }
        
        public static string GlobalRestrictions_Watermark_Username {
            get {
                return ResourceManager.GetString("GlobalRestrictions_Watermark_Username", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerConfiguration_MapsGroupNodeValue {
            get {
                return ResourceManager.GetString("GlobalTrackerConfiguration_MapsGroupNodeValue", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerControl_CameraColumnHeader {
            get {
                return ResourceManager.GetString("GlobalTrackerControl_CameraColumnHeader", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerControl_DetectorColumnHeader {
            get {
                return ResourceManager.GetString("GlobalTrackerControl_DetectorColumnHeader", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerControl_GlobalTrackerDetectorsHeader {
            get {
                return ResourceManager.GetString("GlobalTrackerControl_GlobalTrackerDetectorsHeader", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerControl_MapColumnHeader {
            get {
                return ResourceManager.GetString("GlobalTrackerControl_MapColumnHeader", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerControl_StatusColumnHeader {
            get {
                return ResourceManager.GetString("GlobalTrackerControl_StatusColumnHeader", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerSourceStatus_DetectorNotSelected {
            get {
                return ResourceManager.GetString("GlobalTrackerSourceStatus_DetectorNotSelected", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerSourceStatus_NoCalibration {
            get {
                return ResourceManager.GetString("GlobalTrackerSourceStatus_NoCalibration", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerSourceStatus_NoCamera {
            get {
                return ResourceManager.GetString("GlobalTrackerSourceStatus_NoCamera", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerSourceStatus_NoDetector {
            get {
                return ResourceManager.GetString("GlobalTrackerSourceStatus_NoDetector", _resourceCulture);
            }
        }
        
        public static string GlobalTrackerSourceStatus_Ok {
            get {
                return ResourceManager.GetString("GlobalTrackerSourceStatus_Ok", _resourceCulture);
            }
        }
        
        public static string GlobalType_Unknown {
            get {
                return ResourceManager.GetString("GlobalType_Unknown", _resourceCulture);
            }
        }
        
        public static string GroupLdapSyncSettingsGridEditor_Title {
            get {
                return ResourceManager.GetString("GroupLdapSyncSettingsGridEditor_Title", _resourceCulture);
            }
        }
        
        public static string GroupManager_NoSelectedGroupName {
            get {
                return ResourceManager.GetString("GroupManager_NoSelectedGroupName", _resourceCulture);
            }
        }
        
        public static string GroupManager_RootGroupName {
            get {
                return ResourceManager.GetString("GroupManager_RootGroupName", _resourceCulture);
            }
        }
        
        public static string GroupTypeDescriptor_GroupPropertyDescription {
            get {
                return ResourceManager.GetString("GroupTypeDescriptor_GroupPropertyDescription", _resourceCulture);
            }
        }
    }
}
