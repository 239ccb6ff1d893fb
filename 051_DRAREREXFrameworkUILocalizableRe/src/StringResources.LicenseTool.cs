#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {
    using System;

    // Keys the licence tool's (094) older wizard pages and states read that no other part of this class declared.
    public partial class StringResources {
        public static string LicenseTool_Activation_Description {
            get {
                return ResourceManager.GetString("LicenseTool_Activation_Description", _resourceCulture);
            }
        }

        public static string LicenseTool_ChooseConfigurationCollection_DescriptionStartUpgrade {
            get {
                return ResourceManager.GetString("LicenseTool_ChooseConfigurationCollection_DescriptionStartUpgrade", _resourceCulture);
            }
        }

        public static string LicenseTool_DistributeActivationKey_Description {
            get {
                return ResourceManager.GetString("LicenseTool_DistributeActivationKey_Description", _resourceCulture);
            }
        }

        public static string LicenseTool_LanriNixStartActivation_Description {
            get {
                return ResourceManager.GetString("LicenseTool_LanriNixStartActivation_Description", _resourceCulture);
            }
        }

        public static string LicenseTool_LanriNixStartCountOfCameras {
            get {
                return ResourceManager.GetString("LicenseTool_LanriNixStartCountOfCameras", _resourceCulture);
            }
        }

        public static string LicenseTool_LanriNixStartCountOfTerabytes {
            get {
                return ResourceManager.GetString("LicenseTool_LanriNixStartCountOfTerabytes", _resourceCulture);
            }
        }

        public static string LicenseTool_LanriNixStartLicenseRestrictionsPageDescription {
            get {
                return ResourceManager.GetString("LicenseTool_LanriNixStartLicenseRestrictionsPageDescription", _resourceCulture);
            }
        }

        public static string LicenseTool_LanriNixStartLicenseRestrictionsPageHeader {
            get {
                return ResourceManager.GetString("LicenseTool_LanriNixStartLicenseRestrictionsPageHeader", _resourceCulture);
            }
        }

        public static string LicenseTool_LicenseRestrictionsPageDescription {
            get {
                return ResourceManager.GetString("LicenseTool_LicenseRestrictionsPageDescription", _resourceCulture);
            }
        }

        public static string LicenseTool_LicenseRestrictionsPageHeader {
            get {
                return ResourceManager.GetString("LicenseTool_LicenseRestrictionsPageHeader", _resourceCulture);
            }
        }

        public static string LicenseTool_LicenseRestrictions_Description {
            get {
                return ResourceManager.GetString("LicenseTool_LicenseRestrictions_Description", _resourceCulture);
            }
        }

        public static string LicenseTool_OfflineActivationOption {
            get {
                return ResourceManager.GetString("LicenseTool_OfflineActivationOption", _resourceCulture);
            }
        }

        public static string LicenseTool_OnlineActivationOption {
            get {
                return ResourceManager.GetString("LicenseTool_OnlineActivationOption", _resourceCulture);
            }
        }

        public static string LicenseTool_OpenFile {
            get {
                return ResourceManager.GetString("LicenseTool_OpenFile", _resourceCulture);
            }
        }

        public static string LicenseTool_RestrictionsConfiguration_MaxAllowedCamerasColumnHeaderText {
            get {
                return ResourceManager.GetString("LicenseTool_RestrictionsConfiguration_MaxAllowedCamerasColumnHeaderText", _resourceCulture);
            }
        }

        public static string LicenseTool_RestrictionsConfiguration_MaxAllowedFaceRealtimeColumnHeaderText {
            get {
                return ResourceManager.GetString("LicenseTool_RestrictionsConfiguration_MaxAllowedFaceRealtimeColumnHeaderText", _resourceCulture);
            }
        }

        public static string LicenseTool_RestrictionsConfiguration_MaxAllowedLPRRealtimeColumnHeaderText {
            get {
                return ResourceManager.GetString("LicenseTool_RestrictionsConfiguration_MaxAllowedLPRRealtimeColumnHeaderText", _resourceCulture);
            }
        }

        public static string LicenseTool_RestrictionsConfiguration_MaxAllowedNVRColumnHeaderText {
            get {
                return ResourceManager.GetString("LicenseTool_RestrictionsConfiguration_MaxAllowedNVRColumnHeaderText", _resourceCulture);
            }
        }

        public static string LicenseTool_RestrictionsConfiguration_MaxAllowedOfflineAnaliticsColumnHeaderText {
            get {
                return ResourceManager.GetString("LicenseTool_RestrictionsConfiguration_MaxAllowedOfflineAnaliticsColumnHeaderText", _resourceCulture);
            }
        }

        public static string LicenseTool_RestrictionsConfiguration_MaxAllowedTextColumnHeaderText {
            get {
                return ResourceManager.GetString("LicenseTool_RestrictionsConfiguration_MaxAllowedTextColumnHeaderText", _resourceCulture);
            }
        }

        public static string LicenseTool_RestrictionsConfiguration_MomentQuestAvailabilityColumnHeaderText {
            get {
                return ResourceManager.GetString("LicenseTool_RestrictionsConfiguration_MomentQuestAvailabilityColumnHeaderText", _resourceCulture);
            }
        }

        public static string LicenseTool_RestrictionsConfiguration_NeuroCounter {
            get {
                return ResourceManager.GetString("LicenseTool_RestrictionsConfiguration_NeuroCounter", _resourceCulture);
            }
        }

        public static string LicenseTool_RestrictionsConfiguration_NeuroTracker {
            get {
                return ResourceManager.GetString("LicenseTool_RestrictionsConfiguration_NeuroTracker", _resourceCulture);
            }
        }

        public static string LicenseTool_RestrictionsConfiguration_ServerNameColumnHeaderText {
            get {
                return ResourceManager.GetString("LicenseTool_RestrictionsConfiguration_ServerNameColumnHeaderText", _resourceCulture);
            }
        }

        public static string LicenseTool_Activation_DescriptionFormat(object arg0) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_Activation_Description, arg0);
        }

        public static string LicenseTool_LanriNixStartActivation_DescriptionFormat(object arg0, object arg1) {
            return string.Format((IFormatProvider)_resourceCulture, LicenseTool_LanriNixStartActivation_Description, arg0, arg1);
        }
    }
}
