#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the older devices tab's unattached IP-device group (111 UnattachedIpDevicesGroupController) and 053's older
    // FileBrowserController read that no other part of this class declared.
    public partial class StringResources {
        public static string DeviceConfiguration_UnattachedIpDevicesGroup_Title {
            get {
                return ResourceManager.GetString("DeviceConfiguration_UnattachedIpDevicesGroup_Title", _resourceCulture);
            }
        }

        public static string DeviceConfiguration_UnattachedIpDevicesGroup_FullSupport_Title {
            get {
                return ResourceManager.GetString("DeviceConfiguration_UnattachedIpDevicesGroup_FullSupport_Title", _resourceCulture);
            }
        }

        public static string DeviceConfiguration_UnattachedIpDevicesGroup_ManualAdjustment_Title {
            get {
                return ResourceManager.GetString("DeviceConfiguration_UnattachedIpDevicesGroup_ManualAdjustment_Title", _resourceCulture);
            }
        }

        public static string FileBrowser_DefaultFIleFilterDescription {
            get {
                return ResourceManager.GetString("FileBrowser_DefaultFIleFilterDescription", _resourceCulture);
            }
        }
    }
}
