using System.Drawing;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.Layouts
{
    /// <summary>
    /// The table's older calls (042's CounterInfoWidget): its size as a point of columns and rows, and a cell's index
    /// as a vertex.
    /// </summary>
    public partial class TableLayout
    {
        /// <summary>
        /// Sets the number of columns (X) and rows (Y); unlike RemoveLastRow, cells outside the new size are dropped
        /// from the grid without removing their items from the child list.
        /// </summary>
        public void SetSize(Point size)
        {
            _items.SetSize(size.X, size.Y);
            InvalidateLayout();
        }

        /// <summary>
        /// Adds/replaces a child item in the cell of the index's column (X) and row (Y).
        /// </summary>
        public void Add(ILayoutItem item, Vertex index, Alignment alignment = null)
        {
            Add(item, DRAREREX.Framework.Utility.MathHelper.Round(index.X), DRAREREX.Framework.Utility.MathHelper.Round(index.Y), alignment);
        }
    }
}
