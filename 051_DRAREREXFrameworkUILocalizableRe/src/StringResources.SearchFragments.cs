#pragma warning disable 1591
namespace DRAREREX.Framework.UI.LocalizableResources {

    // Keys the older fragment-search views (133 ObjectTypeParameterView, 119 ArchiveSearchModeMomentQuestSwitcher)
    // read that no other part of this class declared.
    public partial class StringResources {

        public static string ArchiveFragmentsSearch_MqModeTooltip {
            get {
                return ResourceManager.GetString("ArchiveFragmentsSearch_MqModeTooltip", _resourceCulture);
            }
        }

        public static string ObjectTypeParameterController_AbandonedObjectTitle {
            get {
                return ResourceManager.GetString("ObjectTypeParameterController_AbandonedObjectTitle", _resourceCulture);
            }
        }
    }
}
