/*
 * Places every item in the same rectangle: each item gets the layout's bounds shrunk by its
 * margin, so the items overlap. The layout's minimum, maximum and preferred sizes are the
 * component-wise maxima of the items' cell sizes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.Layouts
{
    public class StackLayout : Layout
    {
        #region ILayoutItem Interface Members

        public override Size MinimumSize
        {
            // Folds from Vertex.ZERO, so with no items the size is zero. Minimum sizes of (100,20)
            // and (40,60) give (100,60).
            get => (Size)((IEnumerable<ILayoutItem>)ItemsToProcess).Aggregate(Vertex.ZERO, (size, item) => Vertex.Max(size, GetMinCellSize(item)));
            set
            {
            }
        }

        public override Size MaximumSize
        {
            get => (Size)((IEnumerable<ILayoutItem>)ItemsToProcess).Aggregate(Vertex.ZERO, (size, item) => Vertex.Max(size, GetMaxCellSize(item)));
            // The setter body is empty, so the size is always computed from the items.
            set {}
        }

        public override Size PreferredSize => (Size)((IEnumerable<ILayoutItem>)ItemsToProcess).Aggregate(Vertex.ZERO, (size, item) => Vertex.Max(size, GetPreferredCellSize(item)));

	    public override void ValidateLayout()
        {
            if (!IsLayoutDirty)
                return;

            foreach (var item in ItemsToProcess)
            {
                // Each item gets the margin-reduced bounds and then validates its own layout.
                item.BoundsF = LayoutUtils.LayoutItemRect(BoundsF, item.Margin);
                item.ValidateLayout();
            }

            // The dirty flag is cleared only after every item has been placed.
            IsLayoutDirty = false;
        }

        #endregion
    }
}
