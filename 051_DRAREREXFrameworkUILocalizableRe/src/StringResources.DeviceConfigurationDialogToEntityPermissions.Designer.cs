namespace DRAREREX.Framework.UI.LocalizableResources {
    /// <summary>
    ///   Класс ресурса со строковыми константами
    /// </summary>
    public partial class StringResources {
        
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_MACAddress {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_MACAddress", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_Model {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_Model", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_NotDefined {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_NotDefined", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_Port {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_Port", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_VendorTitle {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_VendorTitle", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_DiscoveredIpDeviceControlls_Password {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_DiscoveredIpDeviceControlls_Password", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_DiscoveryProgressNodeText {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_DiscoveryProgressNodeText", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_DragDropError {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_DragDropError", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FindCameras {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FindCameras", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FolderCheckBoxText {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FolderCheckBoxText", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_AddAll {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_AddAll", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_AddingParameters {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_AddingParameters", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_DefaultTitle {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_DefaultTitle", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_FullSupported {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_FullSupported", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_ManualSupported {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_ManualSupported", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_SeleDeviceConfigurationDialog_FoundDeviceFilter_SelectAll {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_SeleDeviceConfigurationDialog_FoundDeviceFilter_SelectAll", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_TemplateNotSelected {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_TemplateNotSelected", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_TemplateTitle {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_TemplateTitle", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_Title {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_Title", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_Unsupported {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_Unsupported", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_FoundDeviceFilter_WebTitle {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_FoundDeviceFilter_WebTitle", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_Group_Add {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_Group_Add", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_Group_Copy {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_Group_Copy", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_Group_Cut {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_Group_Cut", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_Group_Paste {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_Group_Paste", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_Group_ShowUnallocatedDevices {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_Group_ShowUnallocatedDevices", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_Group_Remove {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_Group_Remove", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_SaveToCsv {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_SaveToCsv", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_TextEventSources {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_TextEventSources", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationDialog_UnallocatedSuffix {
            get {
                return ResourceManager.GetString("DeviceConfigurationDialog_UnallocatedSuffix", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationStatus_NewObjectsInConfiguration {
            get {
                return ResourceManager.GetString("DeviceConfigurationStatus_NewObjectsInConfiguration", _resourceCulture);
            }
        }
        
        public static string DeviceConfigurationStatus_NewObjectsInRepository {
            get {
                return ResourceManager.GetString("DeviceConfigurationStatus_NewObjectsInRepository", _resourceCulture);
            }
        }
        
        public static string Dialer_CancelButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("Dialer_CancelButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string Dialer_EnterButton_ToolTipTitle {
            get {
                return ResourceManager.GetString("Dialer_EnterButton_ToolTipTitle", _resourceCulture);
            }
        }
        
        public static string Dialog_DisarmForTime_CameraInfo {
            get {
                return ResourceManager.GetString("Dialog_DisarmForTime_CameraInfo", _resourceCulture);
            }
        }
        
        public static string Dialog_DisarmForTime_Label {
            get {
                return ResourceManager.GetString("Dialog_DisarmForTime_Label", _resourceCulture);
            }
        }
        
        public static string Dialog_DisarmForTime_Title {
            get {
                return ResourceManager.GetString("Dialog_DisarmForTime_Title", _resourceCulture);
            }
        }
        
        public static string DigitalZoom_FitSize_ToolTip {
            get {
                return ResourceManager.GetString("DigitalZoom_FitSize_ToolTip", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceHostPropertyDescriptor_Description {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceHostPropertyDescriptor_Description", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceHostPropertyDescriptor_DescriptionForUnsupportedDevice {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceHostPropertyDescriptor_DescriptionForUnsupportedDevice", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceHostPropertyDescriptor_DeviceCanNotCreate_Description {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceHostPropertyDescriptor_DeviceCanNotCreate_Description", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceHostPropertyDescriptor_DisplayName {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceHostPropertyDescriptor_DisplayName", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceHostPropertyDescriptor_NeedAdjustmentReason {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceHostPropertyDescriptor_NeedAdjustmentReason", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceManager_ArchiveSelectorView_ArchiveNotSelected {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceManager_ArchiveSelectorView_ArchiveNotSelected", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceManager_Auto {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceManager_Auto", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceManager_GotoArchiveDialog {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceManager_GotoArchiveDialog", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceManager_NoArchive {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceManager_NoArchive", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceManager_Search {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceManager_Search", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceManager_SearchInProgress {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceManager_SearchInProgress", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceManager_SearchStop {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceManager_SearchStop", _resourceCulture);
            }
        }
        
        public static string DiscoveredIpDeviceTypeDescriptor_PropertyNeedManualAdjustmentReason {
            get {
                return ResourceManager.GetString("DiscoveredIpDeviceTypeDescriptor_PropertyNeedManualAdjustmentReason", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_AbsoluteArchiveSize {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_AbsoluteArchiveSize", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_DiskNameAndTotalSpaceTemplate {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_DiskNameAndTotalSpaceTemplate", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_FreeSpaceTemplate {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_FreeSpaceTemplate", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_FreeSpaceTitle {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_FreeSpaceTitle", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_PercentOfArchivePerFreeSpaceTemplate {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_PercentOfArchivePerFreeSpaceTemplate", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_PercentOfArchivePerTotalSpaceTemplate {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_PercentOfArchivePerTotalSpaceTemplate", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_PercentOfDiskSpaceLabel {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_PercentOfDiskSpaceLabel", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_PercentOfFreeSpaceLabel {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_PercentOfFreeSpaceLabel", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_TotalSpaceTitle {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_TotalSpaceTitle", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_UsedSpaceTemplate {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_UsedSpaceTemplate", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_UsedSpaceTitle {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_UsedSpaceTitle", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_UseExistingVolume {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_UseExistingVolume", _resourceCulture);
            }
        }
        
        public static string DiskSpaceSelector_UseForArchiveCheckBox {
            get {
                return ResourceManager.GetString("DiskSpaceSelector_UseForArchiveCheckBox", _resourceCulture);
            }
        }
        
        public static string DomainBookmarkSettingsEditor_AddCategory_HintText {
            get {
                return ResourceManager.GetString("DomainBookmarkSettingsEditor_AddCategory_HintText", _resourceCulture);
            }
        }
        
        public static string DomainBookmarkSettingsEditor_Caption {
            get {
                return ResourceManager.GetString("DomainBookmarkSettingsEditor_Caption", _resourceCulture);
            }
        }
        
        public static string DomainBookmarkSettingsEditor_CategoriesSettings {
            get {
                return ResourceManager.GetString("DomainBookmarkSettingsEditor_CategoriesSettings", _resourceCulture);
            }
        }
        
        public static string DomainBookmarkSettingsEditor_Category_Deletion_Warning {
            get {
                return ResourceManager.GetString("DomainBookmarkSettingsEditor_Category_Deletion_Warning", _resourceCulture);
            }
        }
        
        public static string DomainBookmarkSettingsEditor_Category_Validation_Exists {
            get {
                return ResourceManager.GetString("DomainBookmarkSettingsEditor_Category_Validation_Exists", _resourceCulture);
            }
        }
        
        public static string DomainBookmarkSettingsEditor_Category_Validation_NotEmpty {
            get {
                return ResourceManager.GetString("DomainBookmarkSettingsEditor_Category_Validation_NotEmpty", _resourceCulture);
            }
        }
        
        public static string DomainBookmarkSettingsEditor_CategoryGrid_Column_Name {
            get {
                return ResourceManager.GetString("DomainBookmarkSettingsEditor_CategoryGrid_Column_Name", _resourceCulture);
            }
        }
        
        public static string DomainBookmarkSettingsEditor_GeneralSettings {
            get {
                return ResourceManager.GetString("DomainBookmarkSettingsEditor_GeneralSettings", _resourceCulture);
            }
        }
        
        public static string DomainCandidatesHostViewTuner_InformationMessage {
            get {
                return ResourceManager.GetString("DomainCandidatesHostViewTuner_InformationMessage", _resourceCulture);
            }
        }
        
        public static string DomainControl_ActualInfo {
            get {
                return ResourceManager.GetString("DomainControl_ActualInfo", _resourceCulture);
            }
        }
        
        public static string DomainControl_ActualVsAllowed {
            get {
                return ResourceManager.GetString("DomainControl_ActualVsAllowed", _resourceCulture);
            }
        }
        
        public static string DomainControl_Exceeded {
            get {
                return ResourceManager.GetString("DomainControl_Exceeded", _resourceCulture);
            }
        }
        
        public static string DomainControl_KeyFileInfo {
            get {
                return ResourceManager.GetString("DomainControl_KeyFileInfo", _resourceCulture);
            }
        }
        
        public static string DomainControl_Restriction_Unlimited {
            get {
                return ResourceManager.GetString("DomainControl_Restriction_Unlimited", _resourceCulture);
            }
        }
        
        public static string DomainController_KeyExpired {
            get {
                return ResourceManager.GetString("DomainController_KeyExpired", _resourceCulture);
            }
        }
        
        public static string DomainController_TotalDevices_Demo {
            get {
                return ResourceManager.GetString("DomainController_TotalDevices_Demo", _resourceCulture);
            }
        }
        
        public static string DomainController_TotalDevices_Licensed {
            get {
                return ResourceManager.GetString("DomainController_TotalDevices_Licensed", _resourceCulture);
            }
        }
        
        public static string DurationParameterController_MinutesPickerTitle {
            get {
                return ResourceManager.GetString("DurationParameterController_MinutesPickerTitle", _resourceCulture);
            }
        }
        
        public static string DurationParameterController_SecondPickerTitle {
            get {
                return ResourceManager.GetString("DurationParameterController_SecondPickerTitle", _resourceCulture);
            }
        }
        
        public static string EAcfaComponentType_Acfa {
            get {
                return ResourceManager.GetString("EAcfaComponentType_Acfa", _resourceCulture);
            }
        }
        
        public static string EAcfaComponentType_Area {
            get {
                return ResourceManager.GetString("EAcfaComponentType_Area", _resourceCulture);
            }
        }
        
        public static string EAcfaComponentType_Controller {
            get {
                return ResourceManager.GetString("EAcfaComponentType_Controller", _resourceCulture);
            }
        }
        
        public static string EAcfaComponentType_Fence {
            get {
                return ResourceManager.GetString("EAcfaComponentType_Fence", _resourceCulture);
            }
        }
        
        public static string EAcfaComponentType_GroupArea {
            get {
                return ResourceManager.GetString("EAcfaComponentType_GroupArea", _resourceCulture);
            }
        }
        
        public static string EAcfaComponentType_Lock {
            get {
                return ResourceManager.GetString("EAcfaComponentType_Lock", _resourceCulture);
            }
        }
        
        public static string EAcfaComponentType_Loop {
            get {
                return ResourceManager.GetString("EAcfaComponentType_Loop", _resourceCulture);
            }
        }
        
        public static string EAcfaComponentType_Reader {
            get {
                return ResourceManager.GetString("EAcfaComponentType_Reader", _resourceCulture);
            }
        }
        
        public static string EAcfaComponentType_Relay {
            get {
                return ResourceManager.GetString("EAcfaComponentType_Relay", _resourceCulture);
            }
        }
        
        public static string EAcfaComponentType_Sensor {
            get {
                return ResourceManager.GetString("EAcfaComponentType_Sensor", _resourceCulture);
            }
        }
        
        public static string EAge_EAgeAdult {
            get {
                return ResourceManager.GetString("EAge_EAgeAdult", _resourceCulture);
            }
        }
        
        public static string EAge_EAgeChild {
            get {
                return ResourceManager.GetString("EAge_EAgeChild", _resourceCulture);
            }
        }
        
        public static string EAge_EAgeOld {
            get {
                return ResourceManager.GetString("EAge_EAgeOld", _resourceCulture);
            }
        }
        
        public static string EAge_EAgeTeen {
            get {
                return ResourceManager.GetString("EAge_EAgeTeen", _resourceCulture);
            }
        }
        
        public static string EAge_EAgeUnknown {
            get {
                return ResourceManager.GetString("EAge_EAgeUnknown", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesBackpack {
            get {
                return ResourceManager.GetString("EClothes_EClothesBackpack", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesBoots {
            get {
                return ResourceManager.GetString("EClothes_EClothesBoots", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesGlasses {
            get {
                return ResourceManager.GetString("EClothes_EClothesGlasses", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesHandBag {
            get {
                return ResourceManager.GetString("EClothes_EClothesHandBag", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesHat {
            get {
                return ResourceManager.GetString("EClothes_EClothesHat", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesLongCoat {
            get {
                return ResourceManager.GetString("EClothes_EClothesLongCoat", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesLongSleeve {
            get {
                return ResourceManager.GetString("EClothes_EClothesLongSleeve", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesLowerPattern {
            get {
                return ResourceManager.GetString("EClothes_EClothesLowerPattern", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesLowerStripe {
            get {
                return ResourceManager.GetString("EClothes_EClothesLowerStripe", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesShorts {
            get {
                return ResourceManager.GetString("EClothes_EClothesShorts", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesShortSleeve {
            get {
                return ResourceManager.GetString("EClothes_EClothesShortSleeve", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesShoulderBag {
            get {
                return ResourceManager.GetString("EClothes_EClothesShoulderBag", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesSkirtAndDress {
            get {
                return ResourceManager.GetString("EClothes_EClothesSkirtAndDress", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesTrousers {
            get {
                return ResourceManager.GetString("EClothes_EClothesTrousers", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesUnknown {
            get {
                return ResourceManager.GetString("EClothes_EClothesUnknown", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesUpperLogo {
            get {
                return ResourceManager.GetString("EClothes_EClothesUpperLogo", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesUpperPlaid {
            get {
                return ResourceManager.GetString("EClothes_EClothesUpperPlaid", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesUpperSplice {
            get {
                return ResourceManager.GetString("EClothes_EClothesUpperSplice", _resourceCulture);
            }
        }
        
        public static string EClothes_EClothesUpperStripe {
            get {
                return ResourceManager.GetString("EClothes_EClothesUpperStripe", _resourceCulture);
            }
        }
        
        public static string EditMapDialog_Caption {
            get {
                return ResourceManager.GetString("EditMapDialog_Caption", _resourceCulture);
            }
        }
        
        public static string EditObjectMapDialog_Caption {
            get {
                return ResourceManager.GetString("EditObjectMapDialog_Caption", _resourceCulture);
            }
        }
        
        public static string EditObjectMapDialog_Devices {
            get {
                return ResourceManager.GetString("EditObjectMapDialog_Devices", _resourceCulture);
            }
        }
        
        public static string EditObjectMapDialog_Filter {
            get {
                return ResourceManager.GetString("EditObjectMapDialog_Filter", _resourceCulture);
            }
        }
        
        public static string EFacialHair_EFacialHairBeard {
            get {
                return ResourceManager.GetString("EFacialHair_EFacialHairBeard", _resourceCulture);
            }
        }
        
        public static string EFacialHair_EFacialHairBristle {
            get {
                return ResourceManager.GetString("EFacialHair_EFacialHairBristle", _resourceCulture);
            }
        }
        
        public static string EFacialHair_EFacialHairGM {
            get {
                return ResourceManager.GetString("EFacialHair_EFacialHairGM", _resourceCulture);
            }
        }
        
        public static string EFacialHair_EFacialHairGoatee {
            get {
                return ResourceManager.GetString("EFacialHair_EFacialHairGoatee", _resourceCulture);
            }
        }
        
        public static string EFacialHair_EFacialHairMustache {
            get {
                return ResourceManager.GetString("EFacialHair_EFacialHairMustache", _resourceCulture);
            }
        }
        
        public static string EFacialHair_EFacialHairShaved {
            get {
                return ResourceManager.GetString("EFacialHair_EFacialHairShaved", _resourceCulture);
            }
        }
        
        public static string EFacialHair_EFacialHairUnknown {
            get {
                return ResourceManager.GetString("EFacialHair_EFacialHairUnknown", _resourceCulture);
            }
        }
        
        public static string EGlasses_EGlassesDark {
            get {
                return ResourceManager.GetString("EGlasses_EGlassesDark", _resourceCulture);
            }
        }
        
        public static string EGlasses_EGlassesNone {
            get {
                return ResourceManager.GetString("EGlasses_EGlassesNone", _resourceCulture);
            }
        }
        
        public static string EGlasses_EGlassesUnknown {
            get {
                return ResourceManager.GetString("EGlasses_EGlassesUnknown", _resourceCulture);
            }
        }
        
        public static string EGlasses_EGlassesUsual {
            get {
                return ResourceManager.GetString("EGlasses_EGlassesUsual", _resourceCulture);
            }
        }
        
        public static string EHairColor_EHairColorBlack {
            get {
                return ResourceManager.GetString("EHairColor_EHairColorBlack", _resourceCulture);
            }
        }
        
        public static string EHairColor_EHairColorBlond {
            get {
                return ResourceManager.GetString("EHairColor_EHairColorBlond", _resourceCulture);
            }
        }
        
        public static string EHairColor_EHairColorBrown {
            get {
                return ResourceManager.GetString("EHairColor_EHairColorBrown", _resourceCulture);
            }
        }
        
        public static string EHairColor_EHairColorUnknown {
            get {
                return ResourceManager.GetString("EHairColor_EHairColorUnknown", _resourceCulture);
            }
        }
        
        public static string EHairType_EHairTypeBald {
            get {
                return ResourceManager.GetString("EHairType_EHairTypeBald", _resourceCulture);
            }
        }
        
        public static string EHairType_EHairTypeLong {
            get {
                return ResourceManager.GetString("EHairType_EHairTypeLong", _resourceCulture);
            }
        }
        
        public static string EHairType_EHairTypeMedium {
            get {
                return ResourceManager.GetString("EHairType_EHairTypeMedium", _resourceCulture);
            }
        }
        
        public static string EHairType_EHairTypeShort {
            get {
                return ResourceManager.GetString("EHairType_EHairTypeShort", _resourceCulture);
            }
        }
        
        public static string EHairType_EHairTypeUnknown {
            get {
                return ResourceManager.GetString("EHairType_EHairTypeUnknown", _resourceCulture);
            }
        }
        
        public static string EHeadwear_EHeadwearBCap {
            get {
                return ResourceManager.GetString("EHeadwear_EHeadwearBCap", _resourceCulture);
            }
        }
        
        public static string EHeadwear_EHeadwearCap {
            get {
                return ResourceManager.GetString("EHeadwear_EHeadwearCap", _resourceCulture);
            }
        }
        
        public static string EHeadwear_EHeadwearHat {
            get {
                return ResourceManager.GetString("EHeadwear_EHeadwearHat", _resourceCulture);
            }
        }
        
        public static string EHeadwear_EHeadwearHelmet {
            get {
                return ResourceManager.GetString("EHeadwear_EHeadwearHelmet", _resourceCulture);
            }
        }
        
        public static string EHeadwear_EHeadwearHood {
            get {
                return ResourceManager.GetString("EHeadwear_EHeadwearHood", _resourceCulture);
            }
        }
        
        public static string EHeadwear_EHeadwearNo {
            get {
                return ResourceManager.GetString("EHeadwear_EHeadwearNo", _resourceCulture);
            }
        }
        
        public static string EHeadwear_EHeadwearUnknown {
            get {
                return ResourceManager.GetString("EHeadwear_EHeadwearUnknown", _resourceCulture);
            }
        }
        
        public static string EmailMessageEditor_MessageLabelText {
            get {
                return ResourceManager.GetString("EmailMessageEditor_MessageLabelText", _resourceCulture);
            }
        }
        
        public static string EmailMessageEditor_SubjectLabelText {
            get {
                return ResourceManager.GetString("EmailMessageEditor_SubjectLabelText", _resourceCulture);
            }
        }
        
        public static string EnterLoginPasswordDialog_Caption {
            get {
                return ResourceManager.GetString("EnterLoginPasswordDialog_Caption", _resourceCulture);
            }
        }
        
        public static string EnterNewDomainName_ButtonText {
            get {
                return ResourceManager.GetString("EnterNewDomainName_ButtonText", _resourceCulture);
            }
        }
        
        public static string EnterNewDomainName_LabelText {
            get {
                return ResourceManager.GetString("EnterNewDomainName_LabelText", _resourceCulture);
            }
        }
        
        public static string EnterNewDomainName_Text {
            get {
                return ResourceManager.GetString("EnterNewDomainName_Text", _resourceCulture);
            }
        }
        
        public static string EnterNewDomainNameDialog_ServerExistsInDomain {
            get {
                return ResourceManager.GetString("EnterNewDomainNameDialog_ServerExistsInDomain", _resourceCulture);
            }
        }
        
        public static string EnterNewHostName_Description {
            get {
                return ResourceManager.GetString("EnterNewHostName_Description", _resourceCulture);
            }
        }
        
        public static string EnterNewHostName_IPLabelText {
            get {
                return ResourceManager.GetString("EnterNewHostName_IPLabelText", _resourceCulture);
            }
        }
        
        public static string EnterNewHostName_LabelError {
            get {
                return ResourceManager.GetString("EnterNewHostName_LabelError", _resourceCulture);
            }
        }
        
        public static string EnterNewHostName_LabelText {
            get {
                return ResourceManager.GetString("EnterNewHostName_LabelText", _resourceCulture);
            }
        }
        
        public static string EnterOrAppearParameterController_Appear {
            get {
                return ResourceManager.GetString("EnterOrAppearParameterController_Appear", _resourceCulture);
            }
        }
        
        public static string EnterOrAppearParameterController_Enter {
            get {
                return ResourceManager.GetString("EnterOrAppearParameterController_Enter", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_CategoryArchivePermissions {
            get {
                return ResourceManager.GetString("EntityPermissions_CategoryArchivePermissions", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_CategoryDefaultObjectPermissions {
            get {
                return ResourceManager.GetString("EntityPermissions_CategoryDefaultObjectPermissions", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_CategoryDevicePermissions {
            get {
                return ResourceManager.GetString("EntityPermissions_CategoryDevicePermissions", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_CategoryGroupPermissions {
            get {
                return ResourceManager.GetString("EntityPermissions_CategoryGroupPermissions", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_CategoryMacroPermissions {
            get {
                return ResourceManager.GetString("EntityPermissions_CategoryMacroPermissions", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_DisplayNameDefaultArchiveAccess {
            get {
                return ResourceManager.GetString("EntityPermissions_DisplayNameDefaultArchiveAccess", _resourceCulture);
            }
        }
    }
}
