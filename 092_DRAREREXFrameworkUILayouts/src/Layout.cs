/*
 * Serves as the base for container layouts that hold an ordered list of child items. Invalidation
 * spreads down to nested Layout children before the layout marks itself dirty, and validation
 * validates each item before clearing the flag. Helpers turn item sizes plus margins into cell
 * sizes, filter out hidden controls, and split a length evenly among cells while respecting
 * per-cell limits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using CollectionExtensions = DRAREREX.Framework.Utility.CollectionExtensions;

namespace DRAREREX.Framework.UI.Layouts
{

    /// <summary>
    /// Base class for container layouts. Manages child items - managed container cells 
    /// </summary>
    public abstract class Layout : Separator
    {
        /// <summary>
        /// Holds the allowed range of one cell. Min only raises the minimum and pushes the maximum
        /// up to meet it. Max only lowers the maximum, never below the minimum. MinNoForce raises
        /// the minimum without passing the maximum. MaxForce sets the maximum unchecked.
        /// </summary>
        protected class RowData
        {
            private double _value;
            private double _min;
            private double _max;

            public RowData(double min = 0, double max = 1000000)
            {
                _min = min;
                _max = max;
            }

            public double Min
            {
                get { return _min; }
                set
                {
                    _min = Math.Max(_min, value);
                    _max = Math.Max(_min, _max);
                }
            }

            public double Max
            {
                get { return _max; }
                set { _max = Math.Max(_min, Math.Min(_max, value)); }
            }

            public double Value
            {
                get { return _value; }
                set { _value = MathHelper.FitToInterval(value, _min, _max); }
            }

            public double MinNoForce
            {
                set { _min = Math.Max(_min, Math.Min(value, _max)); }
            }

            public double MaxForce
            {
                set { _max = value; }
            }
        }

        public bool ProcessInvisibleItems { get; set; }

        /// <summary>
        /// A layout that is already dirty returns at once, which stops repeated walks down the
        /// tree. Only nested Layout items are invalidated here.
        /// </summary>
        public override void InvalidateLayout()
        {
            if (!IsLayoutDirty)
            {
                CollectionExtensions.ForEach(Items.OfType<Layout>(), layout => layout.InvalidateLayout());
                base.InvalidateLayout();
            }
        }

        public override void ValidateLayout()
        {
            if (IsLayoutDirty)
            {
                // All items are validated here, including hidden ones that ItemsToProcess would
                // skip.
                Items.ForEach(item => item.ValidateLayout());
                IsLayoutDirty = false;
            }
        }

        /// <summary>
        /// Splits sumSize evenly, pinning cells whose limit the share breaks and resharing what is
        /// left among the others. Example: 100 over maxima 10, 1000 and 1000 gives a share of 33.3,
        /// which exceeds 10. That cell is pinned at 10, and 90 over 2 gives 45. The list passed in
        /// is emptied of pinned cells. An empty list returns 0, and a list emptied by pinning keeps
        /// the share from the last round.
        /// </summary>
        protected double FindMeanItemSize(double  sumSize, List<RowData> itemsData, bool useMin = true, bool useMax = true)
        {
            double result = 0;
            if (useMax)
            {
                while (itemsData.Count > 0)
                {
                    result = sumSize / itemsData.Count;
                    double minItemMaxSize = itemsData.Min(data => data.Max);
                    if (minItemMaxSize > result)
                    {
                        break;
                    }
                    // RemoveAll returns how many cells tie at that maximum, so all of them are
                    // pinned and subtracted together.
                    sumSize -= minItemMaxSize * itemsData.RemoveAll(data => data.Max <= minItemMaxSize);
                } 
            }
            if (useMin)
            {
                while (itemsData.Count > 0)
                {
                    result = sumSize / itemsData.Count;
                    double maxItemMinSize = itemsData.Max(data => data.Min);
                    if (maxItemMinSize < result)
                    {
                        break;
                    }
                    sumSize -= maxItemMinSize * itemsData.RemoveAll(data => data.Min >= maxItemMinSize);
                } 
            }
            return result;
        }

        private Vertex ToVertex(Padding p)
        {
            // Padding.Horizontal is left plus right and Vertical is top plus bottom, so this gives
            // total margin per axis.
            return new Vertex(p.Horizontal, p.Vertical);
        }
        protected Vertex GetMinCellSize(ILayoutItem item)
        {
            // A null item counts as a zero-size cell.
            return item == null ? new Vertex() : (Vertex) item.MinimumSize + ToVertex(item.Margin);
        }
        protected Vertex GetMaxCellSize(ILayoutItem item)
        {
            return item == null ? new Vertex() : (Vertex) item.MaximumSize + ToVertex(item.Margin);
        }

        protected Vertex GetPreferredCellSize(ILayoutItem item)
        {
            return (Vertex) item.PreferredSize + ToVertex(item.Margin);
        }

        protected Vertex GetCellSize(ILayoutItem item)
        {
            return (Vertex)item.BoundsF.Size + ToVertex(item.Margin);
        }

        protected Vertex VertexPadding
        {
            get{ return ToVertex(Padding); }
        }

        protected bool ItemIsVisible(ILayoutItem item)
        {
            // An item counts when hidden items are processed, when it is not a control, or when
            // its Visible state is set.
            return ProcessInvisibleItems || !(item is ILayoutableControl) || ((ILayoutableControl)item).GetStateValue(ControlState.Visible);
        }

        protected double GetPaddingSum(int itemCount, int dimension)
        {
            // Example: 4 items with padding 5 give 15. Zero or one item gives 0.
            return itemCount <= 1 ? 0 : (itemCount - 1) * VertexPadding[dimension];
        }

        protected IEnumerable<ILayoutItem> ItemsToProcess
        {
            // The filter is lazy and runs again on each enumeration, which is why callers copy it
            // to a list once.
            get { return Items.Where(ItemIsVisible); }
        }

        public List<ILayoutItem> Items { get; } = new List<ILayoutItem>();
    }
}
