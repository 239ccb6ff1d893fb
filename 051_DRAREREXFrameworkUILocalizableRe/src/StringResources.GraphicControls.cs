#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the graphic controls (133) read that no other part of this class declared.
    public partial class StringResources {

        public static string SystemMenu_ClientSettings {
            get {
                return ResourceManager.GetString("SystemMenu_ClientSettings", _resourceCulture);
            }
        }

        public static string MonitorConfigurationButton_TooltipTitle {
            get {
                return ResourceManager.GetString("MonitorConfigurationButton_TooltipTitle", _resourceCulture);
            }
        }

        public static string MessageBoardCommentPropertyView_Checkbox {
            get {
                return ResourceManager.GetString("MessageBoardCommentPropertyView_Checkbox", _resourceCulture);
            }
        }
    }
}
