/*
 * Abstract panel that hides which property grid host is in use. Create returns the Windows variant
 * unless PortabilityUtils reports a Unix run, and subclasses expose the grid, its selected object
 * and a refresh.
 */
using DRAREREX.Framework.Utility.Portability;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    public abstract class PropertyGridContainer : Panel
    {
        public static PropertyGridContainer Create()
        {
            if (!PortabilityUtils.IsRunUnderUnix)
            {
                return new WindowsPropertyGridContainer();
            }

            return new LinuxPropertyGridContainer();
        }

        public abstract object SelectedObject { get; set; }
        public abstract ConfigurationPropertyGrid Grid { get; }
        public abstract void RefreshGrid(bool resetExpandedState = false);

        /// <summary>
        /// The order matters: collapse everything first, then expand every category not collapsed
        /// by default, then select the default item.
        /// </summary>
        protected void ResetCategoriesAndExpandableProperties()
        {
            Grid.CollapseAllGridItems();
            Grid.ExpandCategoriesExceptCollapsedByDefault();
            Grid.SelectDefaultItem();
        }
    }
}
