/*
 * Casts the assigned data object to an ArchiveDataSource for the derived views; Source becomes
 * null when the object is of another type.
 */
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    public class ArchiveSearchPropertyView : BaseRulePropertyView
    {
        protected ArchiveDataSource Source;

        protected override void OnSetDataSource()
        {
            Source = DataSourceObject as ArchiveDataSource;
        }
    }
}
