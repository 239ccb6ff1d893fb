namespace DRAREREX.Framework.UI.LocalizableResources {
    public partial class StringResources {
        
        public static string LicenseFeatureType_AreaOccupancy_vms {
            get {
                return ResourceManager.GetString("LicenseFeatureType_AreaOccupancy_vms", _resourceCulture);
            }
        }

        
        public static string LicenseFeatureType_ATMMonitoring {
            get {
                return ResourceManager.GetString("LicenseFeatureType_ATMMonitoring", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_AtypicalchangesDetector_vi {
            get {
                return ResourceManager.GetString("LicenseFeatureType_AtypicalchangesDetector_vi", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_AudioDetector_iv {
            get {
                return ResourceManager.GetString("LicenseFeatureType_AudioDetector_iv", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_BarcodeDetector_vms {
            get {
                return ResourceManager.GetString("LicenseFeatureType_BarcodeDetector_vms", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_CrowdDetector_tv {
            get {
                return ResourceManager.GetString("LicenseFeatureType_CrowdDetector_tv", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_CrowdDetector_va {
            get {
                return ResourceManager.GetString("LicenseFeatureType_CrowdDetector_va", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_CustomAlgorithm_vms {
            get {
                return ResourceManager.GetString("LicenseFeatureType_CustomAlgorithm_vms", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_DeviceIpint {
            get {
                return ResourceManager.GetString("LicenseFeatureType_DeviceIpint", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_DeviceNVR {
            get {
                return ResourceManager.GetString("LicenseFeatureType_DeviceNVR", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_DeviceNVR16 {
            get {
                return ResourceManager.GetString("LicenseFeatureType_DeviceNVR16", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceRealtime {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceRealtime", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceRealtimeExternal {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceRealtimeExternal", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceRealtimeExternal_facecubeplus {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceRealtimeExternal_facecubeplus", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceRecognizerChannelBinding {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceRecognizerChannelBinding", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceTemperatureDetector_tevian {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceTemperatureDetector_tevian", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceTemperatureDetector_va {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceTemperatureDetector_va", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceTracker_tevian {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceTracker_tevian", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceTracker_thinkforce {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceTracker_thinkforce", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceTracker_va {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceTracker_va", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceTracker_vi {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceTracker_vi", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FaceTracker_visionlabs {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FaceTracker_visionlabs", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FightDetector_roadar {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FightDetector_roadar", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FightDetector_vl {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FightDetector_vl", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FireDetector {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FireDetector", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_FloatingObjectsDetector {
            get {
                return ResourceManager.GetString("LicenseFeatureType_FloatingObjectsDetector", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_GlobalTracking_vms {
            get {
                return ResourceManager.GetString("LicenseFeatureType_GlobalTracking_vms", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_Glowdetector_vms {
            get {
                return ResourceManager.GetString("LicenseFeatureType_Glowdetector_vms", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_LineCrossing_norvivio {
            get {
                return ResourceManager.GetString("LicenseFeatureType_LineCrossing_norvivio", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_Linecrossing_vi {
            get {
                return ResourceManager.GetString("LicenseFeatureType_Linecrossing_vi", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_LPRDetector_bioiris {
            get {
                return ResourceManager.GetString("LicenseFeatureType_LPRDetector_bioiris", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_LPRDetector_intellivision {
            get {
                return ResourceManager.GetString("LicenseFeatureType_LPRDetector_intellivision", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_LPRDetector_roadar {
            get {
                return ResourceManager.GetString("LicenseFeatureType_LPRDetector_roadar", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_LPRDetector_roadararchive {
            get {
                return ResourceManager.GetString("LicenseFeatureType_LPRDetector_roadararchive", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_LPRDetector_roadarparking {
            get {
                return ResourceManager.GetString("LicenseFeatureType_LPRDetector_roadarparking", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_LPRDetector_vit {
            get {
                return ResourceManager.GetString("LicenseFeatureType_LPRDetector_vit", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_LPRDetector_xr {
            get {
                return ResourceManager.GetString("LicenseFeatureType_LPRDetector_xr", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_LPRRealtime {
            get {
                return ResourceManager.GetString("LicenseFeatureType_LPRRealtime", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_MedicalMaskDetector_tevian {
            get {
                return ResourceManager.GetString("LicenseFeatureType_MedicalMaskDetector_tevian", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_MedicalMaskDetector_va {
            get {
                return ResourceManager.GetString("LicenseFeatureType_MedicalMaskDetector_va", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_MedicalMaskDetector_vi {
            get {
                return ResourceManager.GetString("LicenseFeatureType_MedicalMaskDetector_vi", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_MedicalMaskDetector_visionlabs {
            get {
                return ResourceManager.GetString("LicenseFeatureType_MedicalMaskDetector_visionlabs", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_MetaDetector {
            get {
                return ResourceManager.GetString("LicenseFeatureType_MetaDetector", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_MotionDetector_vi {
            get {
                return ResourceManager.GetString("LicenseFeatureType_MotionDetector_vi", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_MultimediaStorage_Space {
            get {
                return ResourceManager.GetString("LicenseFeatureType_MultimediaStorage_Space", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_NeuralCounter {
            get {
                return ResourceManager.GetString("LicenseFeatureType_NeuralCounter", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_NeuralFilter {
            get {
                return ResourceManager.GetString("LicenseFeatureType_NeuralFilter", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_NeuralTracker {
            get {
                return ResourceManager.GetString("LicenseFeatureType_NeuralTracker", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_ObjectFeaturesExtractor {
            get {
                return ResourceManager.GetString("LicenseFeatureType_ObjectFeaturesExtractor", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_ObjectPresenceDetector {
            get {
                return ResourceManager.GetString("LicenseFeatureType_ObjectPresenceDetector", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_ObjectStorageVolumeEncryption {
            get {
                return ResourceManager.GetString("LicenseFeatureType_ObjectStorageVolumeEncryption", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_ObjectStorageVolumeProtection {
            get {
                return ResourceManager.GetString("LicenseFeatureType_ObjectStorageVolumeProtection", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_ObjectTracker {
            get {
                return ResourceManager.GetString("LicenseFeatureType_ObjectTracker", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_ObjectTracker_vl {
            get {
                return ResourceManager.GetString("LicenseFeatureType_ObjectTracker_vl", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_PeopleCounter {
            get {
                return ResourceManager.GetString("LicenseFeatureType_PeopleCounter", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_Plugin {
            get {
                return ResourceManager.GetString("LicenseFeatureType_Plugin", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_PoseDetector {
            get {
                return ResourceManager.GetString("LicenseFeatureType_PoseDetector", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_PPEDetector_norvivio {
            get {
                return ResourceManager.GetString("LicenseFeatureType_PPEDetector_norvivio", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_PPEDetector_visionlabs {
            get {
                return ResourceManager.GetString("LicenseFeatureType_PPEDetector_visionlabs", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_PrivacyShield_norvivio {
            get {
                return ResourceManager.GetString("LicenseFeatureType_PrivacyShield_norvivio", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_QueueDetector {
            get {
                return ResourceManager.GetString("LicenseFeatureType_QueueDetector", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_Scripts {
            get {
                return ResourceManager.GetString("LicenseFeatureType_Scripts", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_SmokeDetector {
            get {
                return ResourceManager.GetString("LicenseFeatureType_SmokeDetector", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_StoppedObject_vms {
            get {
                return ResourceManager.GetString("LicenseFeatureType_StoppedObject_vms", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_TagAndTrackPro {
            get {
                return ResourceManager.GetString("LicenseFeatureType_TagAndTrackPro", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_TextChannel {
            get {
                return ResourceManager.GetString("LicenseFeatureType_TextChannel", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_TrafficAnalysis_roadar {
            get {
                return ResourceManager.GetString("LicenseFeatureType_TrafficAnalysis_roadar", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_VehicleRecognition_iv {
            get {
                return ResourceManager.GetString("LicenseFeatureType_VehicleRecognition_iv", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_VehicleRecognition_roadar {
            get {
                return ResourceManager.GetString("LicenseFeatureType_VehicleRecognition_roadar", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_VehicleRecognition_xr {
            get {
                return ResourceManager.GetString("LicenseFeatureType_VehicleRecognition_xr", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_VehicleSpeedCalculation_roadar {
            get {
                return ResourceManager.GetString("LicenseFeatureType_VehicleSpeedCalculation_roadar", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_VMDA_DB {
            get {
                return ResourceManager.GetString("LicenseFeatureType_VMDA_DB", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_VmdaChannelBinding {
            get {
                return ResourceManager.GetString("LicenseFeatureType_VmdaChannelBinding", _resourceCulture);
            }
        }
        
        public static string LicenseFeatureType_WaterLevelDetector {
            get {
                return ResourceManager.GetString("LicenseFeatureType_WaterLevelDetector", _resourceCulture);
            }
        }
        
        public static string LicenseTool_Activation_DistributeActivationKeyError {
            get {
                return ResourceManager.GetString("LicenseTool_Activation_DistributeActivationKeyError", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationGuide {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationGuide", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationGuideTooltip {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationGuideTooltip", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationKeyNotChosenWarning {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationKeyNotChosenWarning", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationKeyNotFound {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationKeyNotFound", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationMode {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationMode", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationModePageHeader {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationModePageHeader", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationOfflineStatusOk {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationOfflineStatusOk", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationRequestSavePage_BottomDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationRequestSavePage_BottomDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationRequestSavePage_BottomDescriptionFreeVersion {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationRequestSavePage_BottomDescriptionFreeVersion", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationRequestSavePage_BottomDescriptionNoKey {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationRequestSavePage_BottomDescriptionNoKey", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationRequestSavePage_HeaderDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationRequestSavePage_HeaderDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationRequestSavePage_pressButtonToSaveLicenseLabel {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationRequestSavePage_pressButtonToSaveLicenseLabel", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationResultHeader {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationResultHeader", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationStatusError {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationStatusError", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationStatusOk {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationStatusOk", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ActivationStatusWarningWithDetail {
            get {
                return ResourceManager.GetString("LicenseTool_ActivationStatusWarningWithDetail", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode_deleteActivationKeyButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode_deleteActivationKeyButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode_deleteActivationKeyButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode_deleteActivationKeyButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode_Description {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode_Description", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode_excludeFromDomainButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode_excludeFromDomainButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode_loadActivationKeyButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode_loadActivationKeyButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode_loadActivationKeyButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode_loadActivationKeyButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode_renameDomainButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode_renameDomainButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode_renameDomainButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode_renameDomainButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode_saveActivationKeyButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode_saveActivationKeyButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedMode_saveActivationKeyButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedMode_saveActivationKeyButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedModeDeleteLicenseKeyQuestion {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedModeDeleteLicenseKeyQuestion", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedModeDeleteLicenseKeyQuestionCaption {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedModeDeleteLicenseKeyQuestionCaption", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedModeOption {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedModeOption", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedModeOptionToolTip {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedModeOptionToolTip", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedModePageDescription {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedModePageDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AdvancedModePageHeader {
            get {
                return ResourceManager.GetString("LicenseTool_AdvancedModePageHeader", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AsyncOperations_ActivationInProgress {
            get {
                return ResourceManager.GetString("LicenseTool_AsyncOperations_ActivationInProgress", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AsyncOperations_ActivationRequestGenerating {
            get {
                return ResourceManager.GetString("LicenseTool_AsyncOperations_ActivationRequestGenerating", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AsyncOperations_ConnectingToServer {
            get {
                return ResourceManager.GetString("LicenseTool_AsyncOperations_ConnectingToServer", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AsyncOperations_EnteringInProgress {
            get {
                return ResourceManager.GetString("LicenseTool_AsyncOperations_EnteringInProgress", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AsyncOperations_ExcludingFromDomain {
            get {
                return ResourceManager.GetString("LicenseTool_AsyncOperations_ExcludingFromDomain", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AsyncOperations_LicenseKeyLoading {
            get {
                return ResourceManager.GetString("LicenseTool_AsyncOperations_LicenseKeyLoading", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AsyncOperations_LicenseKeyRemoving {
            get {
                return ResourceManager.GetString("LicenseTool_AsyncOperations_LicenseKeyRemoving", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AsyncOperations_LoadingServersList {
            get {
                return ResourceManager.GetString("LicenseTool_AsyncOperations_LoadingServersList", _resourceCulture);
            }
        }
        
        public static string LicenseTool_AutoActivationFailed {
            get {
                return ResourceManager.GetString("LicenseTool_AutoActivationFailed", _resourceCulture);
            }
        }
        
        public static string LicenseTool_BackButton {
            get {
                return ResourceManager.GetString("LicenseTool_BackButton", _resourceCulture);
            }
        }
        
        public static string LicenseTool_CancelButton {
            get {
                return ResourceManager.GetString("LicenseTool_CancelButton", _resourceCulture);
            }
        }
        
        public static string LicenseTool_CantIncreaseModuleQuantityMoreThanInSystem {
            get {
                return ResourceManager.GetString("LicenseTool_CantIncreaseModuleQuantityMoreThanInSystem", _resourceCulture);
            }
        }
        
        public static string LicenseTool_CaptionDrawerUpgrade {
            get {
                return ResourceManager.GetString("LicenseTool_CaptionDrawerUpgrade", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseActivatioKeyPageDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseActivatioKeyPageDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseActivationKey_Description {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseActivationKey_Description", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseActivationKeyPageHeader {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseActivationKeyPageHeader", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseConfigurationCollection_DescriptionDemo {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollection_DescriptionDemo", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseConfigurationCollection_DescriptionSmartUpgrade {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollection_DescriptionSmartUpgrade", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseConfigurationCollection_EnterpriseDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollection_EnterpriseDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseConfigurationCollection_ProfessionalDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollection_ProfessionalDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseConfigurationCollection_setRequiredConfigButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollection_setRequiredConfigButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseConfigurationCollection_setRequiredConfigButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollection_setRequiredConfigButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseConfigurationCollection_useCurrentConfigButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollection_useCurrentConfigButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseConfigurationCollection_useCurrentConfigButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollection_useCurrentConfigButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseConfigurationCollectionDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollectionDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseConfigurationCollectionHeader {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollectionHeader", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_ActivateButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_ActivateButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_activateProButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_activateProButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_advancedModeButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_advancedModeButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_advancedModeButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_advancedModeButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_ObvetixEnterpriseActivateButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_ObvetixEnterpriseActivateButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_LanriNixActivateButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_LanriNixActivateButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_LanriNixActivateButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_LanriNixActivateButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_DeactivateButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_DeactivateButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_DemoActivateButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_DemoActivateButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_DemoActivateButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_DemoActivateButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_Description {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_Description", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_DescriptionSmartUpgrade {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_DescriptionSmartUpgrade", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_DescriptionStartUpgrade {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_DescriptionStartUpgrade", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_enterSerialButtonDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_enterSerialButtonDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_enterSerialButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_enterSerialButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_MqStartLicenseNotification {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_MqStartLicenseNotification", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_NoFreeActivationDescription {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_NoFreeActivationDescription", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_UpdateButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_UpdateButtonTitle", _resourceCulture);
            }
        }
        
        public static string LicenseTool_ChooseLicenseUtilityMode_UpdateToButtonTitle {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseLicenseUtilityMode_UpdateToButtonTitle", _resourceCulture);
            }
        }
    }
}
