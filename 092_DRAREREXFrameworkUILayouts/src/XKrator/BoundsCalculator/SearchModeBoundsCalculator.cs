/*
 * Converts the relative layout to pixels and, when a cell is selected, insets it by the substrate
 * offset whether or not the mouse is idle. The selected cell's height is limited to the container
 * height minus 65.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Layouts.XKrator.BoundsCalculator
{
    public class SearchModeBoundsCalculator : AbstractBoundCalculator
    {
        public override IList<RectangleF> CalculateCellBounds(
            RectangleF[] relativeLayout, 
            Rectangle containerBounds, 
            int selectedIndex, 
            IEnumerable<int> indexes = null)
        {
            ContainerBounds = containerBounds;

            var boundsFList = CalculateBounds(relativeLayout, Padding.Empty);

            if (selectedIndex != -1)
            {
                // Only -1 counts as no selection; any other selectedIndex must index into
                // relativeLayout.
                var x = boundsFList[selectedIndex].X + SubstrateOffset.Left;
                var y = boundsFList[selectedIndex].Y + SubstrateOffset.Top;
                var w = boundsFList[selectedIndex].Width - SubstrateOffset.Horizontal;
                var h = boundsFList[selectedIndex].Height - SubstrateOffset.Vertical;

                // Example: container height 600, a full-height cell and a vertical offset of 20
                // give h 580, which is capped to 535.
                boundsFList[selectedIndex] = new RectangleF(x, y, w, global::System.Math.Min(h, containerBounds.Height - 65));
            }

            return boundsFList;
        }
    }
}
