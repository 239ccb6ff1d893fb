/*
 * Arranges child items in rows from left to right and starts a new row when the next item's
 * preferred cell width would pass the inner right edge. It measures the height this takes. Setting
 * AvailableWidth fixes the width and runs ValidateLayout at once. After layout it pins the
 * MinimumSize and MaximumSize heights to the measured content plus vertical padding.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.Layouts
{
    public class WrapLayout : Layout
    {
        private float? _availableWidth;

        /// <summary>
        /// Setting a value resizes BoundsF to that width with the current MinimumSize height and
        /// forces an immediate relayout. Setting null only clears the stored width and leaves
        /// bounds and layout as they are.
        /// </summary>
        public float? AvailableWidth
        {
            get => _availableWidth;
            set
            {
                _availableWidth = value;

                if (value.HasValue)
                {
                    BoundsF = new RectangleF(BoundsF.X, BoundsF.Y, value.Value, MinimumSize.Height);
                    IsLayoutDirty = true;
                    ValidateLayout();
                }
            }
        }

        /// <summary>
        /// Every child in Items is invalidated too, not only those in ItemsToProcess, so each
        /// nested layout recomputes on its next validation.
        /// </summary>
        public override void InvalidateLayout()
        {
            base.InvalidateLayout();

            foreach (var item in Items)
                item.InvalidateLayout();
        }

        public override void ValidateLayout()
        {
            if (!IsLayoutDirty)
                return;

            var items = ItemsToProcess.ToList();
            if (items.Count == 0)
            {
                base.ValidateLayout();
                return;
            }

            // Inner width used for wrapping. AvailableWidth, when set, wins over the current
            // bounds width.
            var networkWidth = (AvailableWidth ?? BoundsF.Width) - Padding.Horizontal;
            var startX = BoundsF.X + Padding.Left;
            var x = startX;
            var y = BoundsF.Y + Padding.Top;
            var maxH = 0f;
            float height = 0;

            foreach (var item in items)
            {
                Vertex pref = GetPreferredCellSize(item);
                float width = (float)pref.X;
                float itemHeight = (float)pref.Y;

                // Wrap test. With inner width 100, cells 40 wide and VertexPadding.X 10, cells
                // start at offsets 0 and 50. The third would end at 140 > 100, so it moves to a
                // new row placed maxH plus VertexPadding.Y lower.
                if (x + width > startX + networkWidth)
                {
                    x = BoundsF.X + Padding.Left;
                    y += maxH + (float)VertexPadding.Y;
                    height += maxH + (float)VertexPadding.Y;
                    maxH = 0;
                }
                // The cell has the preferred size, and the item's bounds are that cell inset by
                // the item's margins.
                item.BoundsF = new RectangleF(x + item.Margin.Left, y + item.Margin.Top, width - item.Margin.Horizontal, itemHeight - item.Margin.Vertical);

                x += width + (float)VertexPadding.X;
                maxH = Math.Max(maxH, itemHeight);
            }

            // The last row is never closed inside the loop, so its height is added here.
            height += maxH;

            if (AvailableWidth.HasValue)
            {
                var w = (int)AvailableWidth.Value;
                var h = (int)(height + Padding.Vertical);
                MaximumSize = new Size(w, h);
                MinimumSize = new Size(0, h);
            }

            base.ValidateLayout();
        }
    }
}
