/*
 * Stacks the visible child items one after another along a single axis, vertical unless built
 * through Horizontal. ValidateLayout takes the container's length along that axis, removes the
 * padding between items, and splits the rest into one common cell length clamped by the items'
 * minimum and maximum cell sizes. It then walks a cursor box through the items, placing each one
 * and advancing by its actual cell length plus padding. Finally it shrinks its own main-axis
 * extent to what the items used. The minimum, maximum and preferred sizes add the item cell sizes
 * and padding along the axis and take the largest value across it.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;


namespace DRAREREX.Framework.UI.Layouts
{
    public class BoxLayout : Layout
    {

        private Orientation _orientation = Orientation.VERTICAL;


        public Orientation Orientation
        {
            get { return _orientation; }
            // Changing the orientation invalidates the layout, so the next validation re-stacks
            // the items.
            private set
            {
                if (value == _orientation)
                {
                    return;
                }
                _orientation = value;
                InvalidateLayout();
            }
        }


        public static BoxLayout Vertical { get { return new BoxLayout {Orientation = Orientation.VERTICAL}; } }



        public static BoxLayout Horizontal { get { return new BoxLayout { Orientation = Orientation.HORIZONTAL }; } }

        private bool isVertical{ get { return _orientation == Orientation.VERTICAL; } }

        /// <summary>
        /// The enum's integer value is used directly as the Vertex index, so the two must agree;
        /// otherDimension is the cross axis.
        /// </summary>
        private int mainDimension { get { return (int) _orientation;} }
        private int otherDimension { get { return Dimensions.Other(mainDimension); } }





        /// <summary>
        /// Each item is validated and given the cursor box shrunk by its margin, repeating while it
        /// still reports dirty after the assignment. The cursor then moves by the item's real cell
        /// length plus padding, so an item that ended up smaller or larger than the target still
        /// sits flush against the next one.
        /// </summary>
        private void validateItemChain(global::System.Collections.Generic.IEnumerable<ILayoutItem> items, Box itemRect, double padding, int dimension)
        {
            foreach (var item in items)
            {
                do
                {
                    item.ValidateLayout();
                    item.BoundsF = LayoutUtils.LayoutItemRect((RectangleF)itemRect, item.Margin);
                } while (item.IsLayoutDirty);
                itemRect.Translate(new Vertex(GetCellSize(item)[dimension] + padding, 0.0, isVertical));
            }
        }

        public override void ValidateLayout()
        {
            if (IsLayoutDirty)
            {
                var itemsToProcess = ItemsToProcess.ToList();
                Vertex size = (Vertex)BoundsF.Size;
                // Every cell gets the same target length on the main axis, and the cross size
                // stays the container's.
                size[mainDimension] = findTargetItemSize(BoundsF.Size, itemsToProcess);

                Box itemRect = Box.FromPointAndSize((Vertex)BoundsF.Location, size);
                // With no items the padding is zero, so the extent computed below comes out as 0.
                double padding = itemsToProcess.Count > 0 ? VertexPadding[mainDimension]: 0.0;
                validateItemChain(itemsToProcess, itemRect, padding, mainDimension);
                // The cursor ends one padding past the last item. Three vertical cells of 20 with
                // padding 5 from top 0 end at 75, giving height 70. The cross size is kept. The
                // extent is taken in double, so cells that fill a size given in float sum back to it.
                this.BoundsF = new RectangleF
                    {
                        X = BoundsF.Left,
                        Y = BoundsF.Top,
                        Width = isVertical ? BoundsF.Width : (float) (itemRect.First.X - BoundsF.Left - padding),
                        Height = isVertical ? (float) (itemRect.First.Y - BoundsF.Top - padding) : BoundsF.Height,
                    };
                // The flag is cleared only after the bounds are rewritten, so a reassignment that
                // dirties the layout during validation is overridden.
                IsLayoutDirty = false;
            }
        }


        /// <summary>
        /// Example: a vertical layout of height 100 with 3 items and padding 5 leaves 90, which
        /// FindMeanItemSize shares as 30 each unless an item's min or max interferes.
        /// </summary>
        private double findTargetItemSize(SizeF size, global::System.Collections.Generic.IEnumerable<ILayoutItem> items)
        {
            double sumSize = ((Vertex) size)[mainDimension] - getPaddingSum(items);
            var itemsData = items.Select(item => new RowData(GetMinCellSize(item)[mainDimension], GetMaxCellSize(item)[mainDimension])).ToList();
            return FindMeanItemSize(sumSize, itemsData);
        }

        /// <summary>
        /// Example: main-axis lengths 20 and 30 with cross sizes 10 and 15 and padding 5 give a
        /// main size of 55 and a cross size of 15. With no items to process the result is
        /// Size.Empty.
        /// </summary>
        private Size getSumSizes(Func<ILayoutItem, Vertex> f)
        {
            var itemsToProcess = ItemsToProcess.ToList();
            if (itemsToProcess.Any())
            {
                int iw = MathHelper.Round(itemsToProcess.Sum(item => f(item)[mainDimension]) + getPaddingSum(itemsToProcess));
                int ih = MathHelper.Round(itemsToProcess.Max(item => f(item)[otherDimension]));
                return (Size)new Vertex(iw, ih, isVertical);
            }
            return Size.Empty;
        }

        /// <summary>
        /// The setters discard the value because these sizes are always derived from the items.
        /// </summary>
        public override Size MinimumSize
        {
            get { return getSumSizes(GetMinCellSize); }
            set {}
        }

        public override Size MaximumSize
        {
            get { return getSumSizes(GetMaxCellSize); }
            set {}
        }

        public override Size PreferredSize
        {
            get { return getSumSizes(GetPreferredCellSize); }
        }

        /// <summary>
        /// n items have n minus 1 gaps, so the count is all that is needed.
        /// </summary>
        private double getPaddingSum(global::System.Collections.Generic.IEnumerable<ILayoutItem> items)
        {
            return GetPaddingSum(items.Count(), mainDimension);
        }

    }
}
