using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility
{
    public static class GridItemExtensions
    {
        /// <summary>
        /// The property grid item and all items under it, as <see cref="ControlExtensions.Traverse(Control)"/> walks controls.
        /// </summary>
        public static IEnumerable<GridItem> Traverse(this GridItem parent)
        {
            return parent.Traverse(item => item.GridItems.Cast<GridItem>());
        }
    }
}
