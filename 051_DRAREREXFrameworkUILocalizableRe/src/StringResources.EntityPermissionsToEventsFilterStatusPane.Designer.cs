namespace DRAREREX.Framework.UI.LocalizableResources
{
    public partial class StringResources {
        
        public static string EntityPermissions_DisplayNameDefaultCameraAccess {
            get {
                return ResourceManager.GetString("EntityPermissions_DisplayNameDefaultCameraAccess", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_DisplayNameDefaultMacroAccess {
            get {
                return ResourceManager.GetString("EntityPermissions_DisplayNameDefaultMacroAccess", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_DisplayNameDefaultMicrophoneAccess {
            get {
                return ResourceManager.GetString("EntityPermissions_DisplayNameDefaultMicrophoneAccess", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_DisplayNameDefaultPluginAccess {
            get {
                return ResourceManager.GetString("EntityPermissions_DisplayNameDefaultPluginAccess", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_DisplayNameDefaultTelemetryPriority {
            get {
                return ResourceManager.GetString("EntityPermissions_DisplayNameDefaultTelemetryPriority", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_DisplayNameDefaultVidiowallAccess {
            get {
                return ResourceManager.GetString("EntityPermissions_DisplayNameDefaultVidiowallAccess", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_HeaderArchivePermissions {
            get {
                return ResourceManager.GetString("EntityPermissions_HeaderArchivePermissions", _resourceCulture);
            }
        }
        
        public static string EntityPermissions_HeaderMacroPermissions {
            get {
                return ResourceManager.GetString("EntityPermissions_HeaderMacroPermissions", _resourceCulture);
            }
        }
        
        public static string EOrientation_EOrientationBack {
            get {
                return ResourceManager.GetString("EOrientation_EOrientationBack", _resourceCulture);
            }
        }
        
        public static string EOrientation_EOrientationFront {
            get {
                return ResourceManager.GetString("EOrientation_EOrientationFront", _resourceCulture);
            }
        }
        
        public static string EOrientation_EOrientationSide {
            get {
                return ResourceManager.GetString("EOrientation_EOrientationSide", _resourceCulture);
            }
        }
        
        public static string EOrientation_EOrientationUnknown {
            get {
                return ResourceManager.GetString("EOrientation_EOrientationUnknown", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eagricultural {
            get {
                return ResourceManager.GetString("EPlateType_Eagricultural", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eairport {
            get {
                return ResourceManager.GetString("EPlateType_Eairport", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eambulance {
            get {
                return ResourceManager.GetString("EPlateType_Eambulance", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eatv {
            get {
                return ResourceManager.GetString("EPlateType_Eatv", _resourceCulture);
            }
        }
        
        public static string EPlateType_Ebicycle {
            get {
                return ResourceManager.GetString("EPlateType_Ebicycle", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eborder {
            get {
                return ResourceManager.GetString("EPlateType_Eborder", _resourceCulture);
            }
        }
        
        public static string EPlateType_EbusPublicTransport {
            get {
                return ResourceManager.GetString("EPlateType_EbusPublicTransport", _resourceCulture);
            }
        }
        
        public static string EPlateType_EcivilDefenseForces {
            get {
                return ResourceManager.GetString("EPlateType_EcivilDefenseForces", _resourceCulture);
            }
        }
        
        public static string EPlateType_EcivilDefenseForcesMotorcycle {
            get {
                return ResourceManager.GetString("EPlateType_EcivilDefenseForcesMotorcycle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EclassicalHistorical {
            get {
                return ResourceManager.GetString("EPlateType_EclassicalHistorical", _resourceCulture);
            }
        }
        
        public static string EPlateType_EclassicalMotorcycle {
            get {
                return ResourceManager.GetString("EPlateType_EclassicalMotorcycle", _resourceCulture);
            }
        }
        
        public static string EPlateType_Ecommercial {
            get {
                return ResourceManager.GetString("EPlateType_Ecommercial", _resourceCulture);
            }
        }
        
        public static string EPlateType_Econsular {
            get {
                return ResourceManager.GetString("EPlateType_Econsular", _resourceCulture);
            }
        }
        
        public static string EPlateType_Edealer {
            get {
                return ResourceManager.GetString("EPlateType_Edealer", _resourceCulture);
            }
        }
        
        public static string EPlateType_Ediplomatic {
            get {
                return ResourceManager.GetString("EPlateType_Ediplomatic", _resourceCulture);
            }
        }
        
        public static string EPlateType_EdiplomaticHeadsCar {
            get {
                return ResourceManager.GetString("EPlateType_EdiplomaticHeadsCar", _resourceCulture);
            }
        }
        
        public static string EPlateType_EdiplomaticMotorcycle {
            get {
                return ResourceManager.GetString("EPlateType_EdiplomaticMotorcycle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EdrivingSchool {
            get {
                return ResourceManager.GetString("EPlateType_EdrivingSchool", _resourceCulture);
            }
        }
        
        public static string EPlateType_EelectricCar {
            get {
                return ResourceManager.GetString("EPlateType_EelectricCar", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eexperiment {
            get {
                return ResourceManager.GetString("EPlateType_Eexperiment", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eexporting {
            get {
                return ResourceManager.GetString("EPlateType_Eexporting", _resourceCulture);
            }
        }
        
        public static string EPlateType_EfireServices {
            get {
                return ResourceManager.GetString("EPlateType_EfireServices", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eforeigner {
            get {
                return ResourceManager.GetString("EPlateType_Eforeigner", _resourceCulture);
            }
        }
        
        public static string EPlateType_Efuneral {
            get {
                return ResourceManager.GetString("EPlateType_Efuneral", _resourceCulture);
            }
        }
        
        public static string EPlateType_Egovernmental {
            get {
                return ResourceManager.GetString("EPlateType_Egovernmental", _resourceCulture);
            }
        }
        
        public static string EPlateType_Ehandicapped {
            get {
                return ResourceManager.GetString("EPlateType_Ehandicapped", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eimported {
            get {
                return ResourceManager.GetString("EPlateType_Eimported", _resourceCulture);
            }
        }
        
        public static string EPlateType_EinternationalOrganisation {
            get {
                return ResourceManager.GetString("EPlateType_EinternationalOrganisation", _resourceCulture);
            }
        }
        
        public static string EPlateType_EjusticePolice {
            get {
                return ResourceManager.GetString("EPlateType_EjusticePolice", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eleased {
            get {
                return ResourceManager.GetString("EPlateType_Eleased", _resourceCulture);
            }
        }
        
        public static string EPlateType_ElegalEntity {
            get {
                return ResourceManager.GetString("EPlateType_ElegalEntity", _resourceCulture);
            }
        }
        
        public static string EPlateType_Elimousine {
            get {
                return ResourceManager.GetString("EPlateType_Elimousine", _resourceCulture);
            }
        }
        
        public static string EPlateType_ElocalAuthority {
            get {
                return ResourceManager.GetString("EPlateType_ElocalAuthority", _resourceCulture);
            }
        }
        
        public static string EPlateType_Emilitary {
            get {
                return ResourceManager.GetString("EPlateType_Emilitary", _resourceCulture);
            }
        }
        
        public static string EPlateType_EmilitaryMotorcycle {
            get {
                return ResourceManager.GetString("EPlateType_EmilitaryMotorcycle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EmilitaryTrailerSemitrailer {
            get {
                return ResourceManager.GetString("EPlateType_EmilitaryTrailerSemitrailer", _resourceCulture);
            }
        }
        
        public static string EPlateType_EmilitaryWorkVehicle {
            get {
                return ResourceManager.GetString("EPlateType_EmilitaryWorkVehicle", _resourceCulture);
            }
        }
        
        public static string EPlateType_Emoped {
            get {
                return ResourceManager.GetString("EPlateType_Emoped", _resourceCulture);
            }
        }
        
        public static string EPlateType_Epolice {
            get {
                return ResourceManager.GetString("EPlateType_Epolice", _resourceCulture);
            }
        }
        
        public static string EPlateType_EpoliceMotorcycle {
            get {
                return ResourceManager.GetString("EPlateType_EpoliceMotorcycle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EpoliceTrailerSemitrailer {
            get {
                return ResourceManager.GetString("EPlateType_EpoliceTrailerSemitrailer", _resourceCulture);
            }
        }
        
        public static string EPlateType_EprivateMotorcycle {
            get {
                return ResourceManager.GetString("EPlateType_EprivateMotorcycle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EprivateVehicle {
            get {
                return ResourceManager.GetString("EPlateType_EprivateVehicle", _resourceCulture);
            }
        }
        
        public static string EPlateType_ErailwayServices {
            get {
                return ResourceManager.GetString("EPlateType_ErailwayServices", _resourceCulture);
            }
        }
        
        public static string EPlateType_EredCross {
            get {
                return ResourceManager.GetString("EPlateType_EredCross", _resourceCulture);
            }
        }
        
        public static string EPlateType_ErentalVehicle {
            get {
                return ResourceManager.GetString("EPlateType_ErentalVehicle", _resourceCulture);
            }
        }
        
        public static string EPlateType_Eroyal {
            get {
                return ResourceManager.GetString("EPlateType_Eroyal", _resourceCulture);
            }
        }
        
        public static string EPlateType_Escooter {
            get {
                return ResourceManager.GetString("EPlateType_Escooter", _resourceCulture);
            }
        }
        
        public static string EPlateType_EslowVehicle {
            get {
                return ResourceManager.GetString("EPlateType_EslowVehicle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EsmallVehicle {
            get {
                return ResourceManager.GetString("EPlateType_EsmallVehicle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EsnowmobileAllTerrainVehicle {
            get {
                return ResourceManager.GetString("EPlateType_EsnowmobileAllTerrainVehicle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EsportsCarTruck {
            get {
                return ResourceManager.GetString("EPlateType_EsportsCarTruck", _resourceCulture);
            }
        }
        
        public static string EPlateType_EsportsMotocycle {
            get {
                return ResourceManager.GetString("EPlateType_EsportsMotocycle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EtaxFree {
            get {
                return ResourceManager.GetString("EPlateType_EtaxFree", _resourceCulture);
            }
        }
        
        public static string EPlateType_Etaxi {
            get {
                return ResourceManager.GetString("EPlateType_Etaxi", _resourceCulture);
            }
        }
        
        public static string EPlateType_Etechnological {
            get {
                return ResourceManager.GetString("EPlateType_Etechnological", _resourceCulture);
            }
        }
        
        public static string EPlateType_Etemporary {
            get {
                return ResourceManager.GetString("EPlateType_Etemporary", _resourceCulture);
            }
        }
        
        public static string EPlateType_EtemporaryMilitary {
            get {
                return ResourceManager.GetString("EPlateType_EtemporaryMilitary", _resourceCulture);
            }
        }
        
        public static string EPlateType_EtemporaryMotorcycle {
            get {
                return ResourceManager.GetString("EPlateType_EtemporaryMotorcycle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EtemporaryWorkVehicle {
            get {
                return ResourceManager.GetString("EPlateType_EtemporaryWorkVehicle", _resourceCulture);
            }
        }
        
        public static string EPlateType_EtestDrive {
            get {
                return ResourceManager.GetString("EPlateType_EtestDrive", _resourceCulture);
            }
        }
        
        public static string EPlateType_EtrailerSemitrailer {
            get {
                return ResourceManager.GetString("EPlateType_EtrailerSemitrailer", _resourceCulture);
            }
        }
        
        public static string EPlateType_EtransportingGoods {
            get {
                return ResourceManager.GetString("EPlateType_EtransportingGoods", _resourceCulture);
            }
        }
        
        public static string EPlateType_Etrucks {
            get {
                return ResourceManager.GetString("EPlateType_Etrucks", _resourceCulture);
            }
        }
        
        public static string EPlateType_EunitedNations {
            get {
                return ResourceManager.GetString("EPlateType_EunitedNations", _resourceCulture);
            }
        }
        
        public static string EPlateType_EunknownPlateType {
            get {
                return ResourceManager.GetString("EPlateType_EunknownPlateType", _resourceCulture);
            }
        }
        
        public static string EPlateType_Evan {
            get {
                return ResourceManager.GetString("EPlateType_Evan", _resourceCulture);
            }
        }
        
        public static string EPlateType_EworkVehicle {
            get {
                return ResourceManager.GetString("EPlateType_EworkVehicle", _resourceCulture);
            }
        }
        
        public static string EPrivacyMaskType_Black {
            get {
                return ResourceManager.GetString("EPrivacyMaskType_Black", _resourceCulture);
            }
        }
        
        public static string EPrivacyMaskType_Mosaic {
            get {
                return ResourceManager.GetString("EPrivacyMaskType_Mosaic", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_AnyMap {
            get {
                return ResourceManager.GetString("EquipmentPanel_AnyMap", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_AnyState {
            get {
                return ResourceManager.GetString("EquipmentPanel_AnyState", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_DeviceColumnTitle {
            get {
                return ResourceManager.GetString("EquipmentPanel_DeviceColumnTitle", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_Failure {
            get {
                return ResourceManager.GetString("EquipmentPanel_Failure", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_HideFilters {
            get {
                return ResourceManager.GetString("EquipmentPanel_HideFilters", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_IoState_Off {
            get {
                return ResourceManager.GetString("EquipmentPanel_IoState_Off", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_IoState_On {
            get {
                return ResourceManager.GetString("EquipmentPanel_IoState_On", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_Model {
            get {
                return ResourceManager.GetString("EquipmentPanel_Model", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_Node {
            get {
                return ResourceManager.GetString("EquipmentPanel_Node", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_NoFilter {
            get {
                return ResourceManager.GetString("EquipmentPanel_NoFilter", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_NotOnMap {
            get {
                return ResourceManager.GetString("EquipmentPanel_NotOnMap", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_NumberColumnTitle {
            get {
                return ResourceManager.GetString("EquipmentPanel_NumberColumnTitle", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_ShowOnMap {
            get {
                return ResourceManager.GetString("EquipmentPanel_ShowOnMap", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_State {
            get {
                return ResourceManager.GetString("EquipmentPanel_State", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_Title {
            get {
                return ResourceManager.GetString("EquipmentPanel_Title", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_Type {
            get {
                return ResourceManager.GetString("EquipmentPanel_Type", _resourceCulture);
            }
        }
        
        public static string EquipmentPanel_Vendor {
            get {
                return ResourceManager.GetString("EquipmentPanel_Vendor", _resourceCulture);
            }
        }
        
        public static string EResolution_R0X0 {
            get {
                return ResourceManager.GetString("EResolution_R0X0", _resourceCulture);
            }
        }
        
        public static string EResolution_R1024X768 {
            get {
                return ResourceManager.GetString("EResolution_R1024X768", _resourceCulture);
            }
        }
        
        public static string EResolution_R1280X720 {
            get {
                return ResourceManager.GetString("EResolution_R1280X720", _resourceCulture);
            }
        }
        
        public static string EResolution_R1920X1080 {
            get {
                return ResourceManager.GetString("EResolution_R1920X1080", _resourceCulture);
            }
        }
        
        public static string EResolution_R2560X1440 {
            get {
                return ResourceManager.GetString("EResolution_R2560X1440", _resourceCulture);
            }
        }
        
        public static string EResolution_R320X240 {
            get {
                return ResourceManager.GetString("EResolution_R320X240", _resourceCulture);
            }
        }
        
        public static string EResolution_R3840X2160 {
            get {
                return ResourceManager.GetString("EResolution_R3840X2160", _resourceCulture);
            }
        }
        
        public static string EResolution_R426X240 {
            get {
                return ResourceManager.GetString("EResolution_R426X240", _resourceCulture);
            }
        }
        
        public static string EResolution_R640X360 {
            get {
                return ResourceManager.GetString("EResolution_R640X360", _resourceCulture);
            }
        }
        
        public static string EResolution_R640X480 {
            get {
                return ResourceManager.GetString("EResolution_R640X480", _resourceCulture);
            }
        }
        
        public static string EResolution_R854X480 {
            get {
                return ResourceManager.GetString("EResolution_R854X480", _resourceCulture);
            }
        }
        
        public static string ESynchronizationState_InProgress {
            get {
                return ResourceManager.GetString("ESynchronizationState_InProgress", _resourceCulture);
            }
        }
        
        public static string ESynchronizationState_Stopped {
            get {
                return ResourceManager.GetString("ESynchronizationState_Stopped", _resourceCulture);
            }
        }
        
        public static string ESynchronizationState_SynchronizationStateUnspecified {
            get {
                return ResourceManager.GetString("ESynchronizationState_SynchronizationStateUnspecified", _resourceCulture);
            }
        }
        
        public static string ETamperType_BlurredDegradation {
            get {
                return ResourceManager.GetString("ETamperType_BlurredDegradation", _resourceCulture);
            }
        }
        
        public static string ETamperType_CompressedDegradation {
            get {
                return ResourceManager.GetString("ETamperType_CompressedDegradation", _resourceCulture);
            }
        }
        
        public static string ETamperType_QualityDegradation {
            get {
                return ResourceManager.GetString("ETamperType_QualityDegradation", _resourceCulture);
            }
        }
        
        public static string ETamperType_QualityDegradationV2 {
            get {
                return ResourceManager.GetString("ETamperType_QualityDegradationV2", _resourceCulture);
            }
        }
        
        public static string ETamperType_SceneChange {
            get {
                return ResourceManager.GetString("ETamperType_SceneChange", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_Average {
            get {
                return ResourceManager.GetString("EVehicleClass_Average", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_Bus {
            get {
                return ResourceManager.GetString("EVehicleClass_Bus", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_Car {
            get {
                return ResourceManager.GetString("EVehicleClass_Car", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_DumpTruck {
            get {
                return ResourceManager.GetString("EVehicleClass_DumpTruck", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_LargeVehicle {
            get {
                return ResourceManager.GetString("EVehicleClass_LargeVehicle", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_LightCommercialVehicle {
            get {
                return ResourceManager.GetString("EVehicleClass_LightCommercialVehicle", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_MegaLarge {
            get {
                return ResourceManager.GetString("EVehicleClass_MegaLarge", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_MiniVanVehicle {
            get {
                return ResourceManager.GetString("EVehicleClass_MiniVanVehicle", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_Motorcycle {
            get {
                return ResourceManager.GetString("EVehicleClass_Motorcycle", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_Pickup {
            get {
                return ResourceManager.GetString("EVehicleClass_Pickup", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_Sedan {
            get {
                return ResourceManager.GetString("EVehicleClass_Sedan", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_SpecialTransport {
            get {
                return ResourceManager.GetString("EVehicleClass_SpecialTransport", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_Suv {
            get {
                return ResourceManager.GetString("EVehicleClass_Suv", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_Tram {
            get {
                return ResourceManager.GetString("EVehicleClass_Tram", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_Trolleybus {
            get {
                return ResourceManager.GetString("EVehicleClass_Trolleybus", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_Truck {
            get {
                return ResourceManager.GetString("EVehicleClass_Truck", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_VanVehicle {
            get {
                return ResourceManager.GetString("EVehicleClass_VanVehicle", _resourceCulture);
            }
        }
        
        public static string EVehicleClass_VehicleClassUnknown {
            get {
                return ResourceManager.GetString("EVehicleClass_VehicleClassUnknown", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_BicycleSubclass {
            get {
                return ResourceManager.GetString("EVehicleSubclass_BicycleSubclass", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_CarSubclass {
            get {
                return ResourceManager.GetString("EVehicleSubclass_CarSubclass", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_CarWithTrailer {
            get {
                return ResourceManager.GetString("EVehicleSubclass_CarWithTrailer", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_FourAxleDumpTruck {
            get {
                return ResourceManager.GetString("EVehicleSubclass_FourAxleDumpTruck", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_LargeBiaxialBus {
            get {
                return ResourceManager.GetString("EVehicleSubclass_LargeBiaxialBus", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_LargeSpecialTechnique {
            get {
                return ResourceManager.GetString("EVehicleSubclass_LargeSpecialTechnique", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_MegaLargeBus {
            get {
                return ResourceManager.GetString("EVehicleSubclass_MegaLargeBus", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_MegaLargeTruck {
            get {
                return ResourceManager.GetString("EVehicleSubclass_MegaLargeTruck", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_MiniBus {
            get {
                return ResourceManager.GetString("EVehicleSubclass_MiniBus", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_MotorbikeMoped {
            get {
                return ResourceManager.GetString("EVehicleSubclass_MotorbikeMoped", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_SmallBiaxialBus {
            get {
                return ResourceManager.GetString("EVehicleSubclass_SmallBiaxialBus", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_SpecialCar {
            get {
                return ResourceManager.GetString("EVehicleSubclass_SpecialCar", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_SpecialMinibus {
            get {
                return ResourceManager.GetString("EVehicleSubclass_SpecialMinibus", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_SpecialTechnique {
            get {
                return ResourceManager.GetString("EVehicleSubclass_SpecialTechnique", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_ThreeAxleDumpTruck {
            get {
                return ResourceManager.GetString("EVehicleSubclass_ThreeAxleDumpTruck", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_ThreeAxleTruck {
            get {
                return ResourceManager.GetString("EVehicleSubclass_ThreeAxleTruck", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_TramSubclass {
            get {
                return ResourceManager.GetString("EVehicleSubclass_TramSubclass", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_TrolleybusSubclass {
            get {
                return ResourceManager.GetString("EVehicleSubclass_TrolleybusSubclass", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_TruckBusTrailer {
            get {
                return ResourceManager.GetString("EVehicleSubclass_TruckBusTrailer", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_TruckUp5Tons {
            get {
                return ResourceManager.GetString("EVehicleSubclass_TruckUp5Tons", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_TwoAxleDumpTruck {
            get {
                return ResourceManager.GetString("EVehicleSubclass_TwoAxleDumpTruck", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclass_VehicleSubclassUnknown {
            get {
                return ResourceManager.GetString("EVehicleSubclass_VehicleSubclassUnknown", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclassSpecialTruck {
            get {
                return ResourceManager.GetString("EVehicleSubclassSpecialTruck", _resourceCulture);
            }
        }
        
        public static string EVehicleSubclassTwoAxleTruck {
            get {
                return ResourceManager.GetString("EVehicleSubclassTwoAxleTruck", _resourceCulture);
            }
        }
        
        public static string EventBoard_FilterDescription {
            get {
                return ResourceManager.GetString("EventBoard_FilterDescription", _resourceCulture);
            }
        }
        
        public static string EventBoardEditor_StrictFiltering {
            get {
                return ResourceManager.GetString("EventBoardEditor_StrictFiltering", _resourceCulture);
            }
        }
        
        public static string EventBoardEditor_Title {
            get {
                return ResourceManager.GetString("EventBoardEditor_Title", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_Alarm {
            get {
                return ResourceManager.GetString("EventsFilterDialog_Alarm", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_Alerts {
            get {
                return ResourceManager.GetString("EventsFilterDialog_Alerts", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_AllInitiators {
            get {
                return ResourceManager.GetString("EventsFilterDialog_AllInitiators", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_DetectorEvents {
            get {
                return ResourceManager.GetString("EventsFilterDialog_DetectorEvents", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_EventsFilter {
            get {
                return ResourceManager.GetString("EventsFilterDialog_EventsFilter", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_False {
            get {
                return ResourceManager.GetString("EventsFilterDialog_False", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_InitiatedByAudioDetector {
            get {
                return ResourceManager.GetString("EventsFilterDialog_InitiatedByAudioDetector", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_InitiatedByOperator {
            get {
                return ResourceManager.GetString("EventsFilterDialog_InitiatedByOperator", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_InitiatedByVideoDetector {
            get {
                return ResourceManager.GetString("EventsFilterDialog_InitiatedByVideoDetector", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_Initiators {
            get {
                return ResourceManager.GetString("EventsFilterDialog_Initiators", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_SelectAll {
            get {
                return ResourceManager.GetString("EventsFilterDialog_SelectAll", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_More {
            get {
                return ResourceManager.GetString("EventsFilterDialog_More", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_NoInitiators {
            get {
                return ResourceManager.GetString("EventsFilterDialog_NoInitiators", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_Ray {
            get {
                return ResourceManager.GetString("EventsFilterDialog_Ray", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_StartRecords {
            get {
                return ResourceManager.GetString("EventsFilterDialog_StartRecords", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_Unclassified {
            get {
                return ResourceManager.GetString("EventsFilterDialog_Unclassified", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_UserBookmark {
            get {
                return ResourceManager.GetString("EventsFilterDialog_UserBookmark", _resourceCulture);
            }
        }
        
        public static string EventsFilterDialog_Warning {
            get {
                return ResourceManager.GetString("EventsFilterDialog_Warning", _resourceCulture);
            }
        }
        
        public static string EventsFilterStatusPane_AlarmFlag {
            get {
                return ResourceManager.GetString("EventsFilterStatusPane_AlarmFlag", _resourceCulture);
            }
        }
        
        public static string EventsFilterStatusPane_EventsFilterState {
            get {
                return ResourceManager.GetString("EventsFilterStatusPane_EventsFilterState", _resourceCulture);
            }
        }
        
        public static string EventsFilterStatusPane_FalseFlag {
            get {
                return ResourceManager.GetString("EventsFilterStatusPane_FalseFlag", _resourceCulture);
            }
        }
        
        public static string EventsFilterStatusPane_InitiatedByAudioDetector {
            get {
                return ResourceManager.GetString("EventsFilterStatusPane_InitiatedByAudioDetector", _resourceCulture);
            }
        }
        
        public static string EventsFilterStatusPane_InitiatedByOperator {
            get {
                return ResourceManager.GetString("EventsFilterStatusPane_InitiatedByOperator", _resourceCulture);
            }
        }
        
        public static string EventsFilterStatusPane_InitiatedBySensor {
            get {
                return ResourceManager.GetString("EventsFilterStatusPane_InitiatedBySensor", _resourceCulture);
            }
        }
        
        public static string EventsFilterStatusPane_InitiatedByVideoDetector {
            get {
                return ResourceManager.GetString("EventsFilterStatusPane_InitiatedByVideoDetector", _resourceCulture);
            }
        }
        
        public static string EventsFilterStatusPane_UnclassifiedFlag {
            get {
                return ResourceManager.GetString("EventsFilterStatusPane_UnclassifiedFlag", _resourceCulture);
            }
        }
        
        public static string EventsFilterStatusPane_UserBookmarkFlag {
            get {
                return ResourceManager.GetString("EventsFilterStatusPane_UserBookmarkFlag", _resourceCulture);
            }
        }
        
        public static string EventsFilterStatusPane_WarningFlag {
            get {
                return ResourceManager.GetString("EventsFilterStatusPane_WarningFlag", _resourceCulture);
            }
        }
    }
}
