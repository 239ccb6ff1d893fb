#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the older devices tab (111's older nodes and commands, 053's CamerasPropertiesTable) reads that no other
    // part of this class declared.
    public partial class StringResources {
        public static string CameraTableBuilder_Camera {
            get {
                return ResourceManager.GetString("CameraTableBuilder_Camera", _resourceCulture);
            }
        }

        public static string DeviceConfiguration_SmsNotifierTemplate_Name {
            get {
                return ResourceManager.GetString("DeviceConfiguration_SmsNotifierTemplate_Name", _resourceCulture);
            }
        }

        public static string IpServerComponent_DisplayNameAttribute {
            get {
                return ResourceManager.GetString("IpServerComponent_DisplayNameAttribute", _resourceCulture);
            }
        }

        public static string IpServerComponent_CategoryAttribute {
            get {
                return ResourceManager.GetString("IpServerComponent_CategoryAttribute", _resourceCulture);
            }
        }

        public static string IpServerComponent_DescriptionAttribute {
            get {
                return ResourceManager.GetString("IpServerComponent_DescriptionAttribute", _resourceCulture);
            }
        }
    }
}
