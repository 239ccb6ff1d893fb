#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys 172's LayoutingPanel (the older layouts tab's zoom buttons) reads that no other part of this class declared.
    public partial class StringResources {
        public static string TopToolbar_Zoom1Stage_ToolTipTitle {
            get {
                return ResourceManager.GetString("TopToolbar_Zoom1Stage_ToolTipTitle", _resourceCulture);
            }
        }

        public static string TopToolbar_Zoom2Stage_ToolTipTitle {
            get {
                return ResourceManager.GetString("TopToolbar_Zoom2Stage_ToolTipTitle", _resourceCulture);
            }
        }

        public static string TopToolbar_Zoom3Stage_ToolTipTitle {
            get {
                return ResourceManager.GetString("TopToolbar_Zoom3Stage_ToolTipTitle", _resourceCulture);
            }
        }

        public static string TopToolbar_Zoom4Stage_ToolTipTitle {
            get {
                return ResourceManager.GetString("TopToolbar_Zoom4Stage_ToolTipTitle", _resourceCulture);
            }
        }
    }
}
