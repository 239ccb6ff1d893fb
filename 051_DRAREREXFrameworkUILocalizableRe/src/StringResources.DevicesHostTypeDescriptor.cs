#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the older host descriptor of the devices tab (111's Devices/Descriptors/HostTypeDescriptor, WebServerProperties)
    // and its camera table (CameraTableBuilder) read that no other part of this class declared.
    public partial class StringResources {
        public static string FaceLists_Settings {
            get {
                return ResourceManager.GetString("FaceLists_Settings", _resourceCulture);
            }
        }

        public static string HostTypeDescriptor_SiteLinkValue {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_SiteLinkValue", _resourceCulture);
            }
        }

        public static string HostTypeDescriptor_WebServer_Group {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Group", _resourceCulture);
            }
        }

        public static string HostTypeDescriptor_WebServer_Description_Group {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Description_Group", _resourceCulture);
            }
        }

        public static string HostTypeDescriptor_WebServer_Password {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Password", _resourceCulture);
            }
        }

        public static string HostTypeDescriptor_WebServer_Description_Password {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Description_Password", _resourceCulture);
            }
        }

        public static string HostTypeDescriptor_WebServer_User {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_User", _resourceCulture);
            }
        }

        public static string HostTypeDescriptor_WebServer_Description_User {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_WebServer_Description_User", _resourceCulture);
            }
        }
    }
}
