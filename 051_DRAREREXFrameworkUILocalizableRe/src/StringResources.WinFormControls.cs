#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the WinForms controls (053) read that no other part of this class declared.
    public partial class StringResources {
        public static string TextEventSourceLinkCamera_GridViewColumnDelete {
            get {
                return ResourceManager.GetString("TextEventSourceLinkCamera_GridViewColumnDelete", _resourceCulture);
            }
        }

        public static string DeviceConfiguration_SmsNotifierTemplateCreate_ToolTip {
            get {
                return ResourceManager.GetString("DeviceConfiguration_SmsNotifierTemplateCreate_ToolTip", _resourceCulture);
            }
        }

        public static string HostTypeDescriptor_CreateSms {
            get {
                return ResourceManager.GetString("HostTypeDescriptor_CreateSms", _resourceCulture);
            }
        }

        public static string DeviceConfiguration_AutoDetectStartButton_Text {
            get {
                return ResourceManager.GetString("DeviceConfiguration_AutoDetectStartButton_Text", _resourceCulture);
            }
        }

        public static string DeviceConfiguration_AutoDetectStopButton_Text {
            get {
                return ResourceManager.GetString("DeviceConfiguration_AutoDetectStopButton_Text", _resourceCulture);
            }
        }
    }
}
