/*
 * Converts the relative layout to pixels and insets the selected cell, or a group of cells, by the
 * substrate offset. This happens only while a cell is selected and the mouse is not idle.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Layouts.XKrator.BoundsCalculator
{
    public class NormalModeBoundsCalculator : AbstractBoundCalculator
    {
        public override IList<RectangleF> CalculateCellBounds(
            RectangleF[] relativeLayout, 
            Rectangle containerBounds,
            int selectedIndex, 
            IEnumerable<int> indexes = null)
        {
            ContainerBounds = containerBounds;

            // A selected index of -1 or an idle mouse leaves every cell unpadded.
            if (selectedIndex != -1 && !IsMouseIdle)
            {
                var boundsFList = CalculateBounds(relativeLayout, Padding.Empty);

                if (indexes != null && indexes.Any())
                {
                    var rightCell = indexes.Max();
                    // The cell with the highest index gets the full offset; the others get the
                    // same offset with a right of zero. Every index must be a valid position in
                    // relativeLayout.
                    var noRightSubstrateOffset = new Padding(SubstrateOffset.Left, SubstrateOffset.Top, 0, SubstrateOffset.Bottom);
                    boundsFList[rightCell] = GetBoundsF(relativeLayout[rightCell], SubstrateOffset);
                    foreach (var i in indexes.Where(i => i != rightCell))
                    {
                        boundsFList[i] = GetBoundsF(relativeLayout[i], noRightSubstrateOffset); 
                    }
                }
                else if (selectedIndex < boundsFList.Count && selectedIndex >= 0)
                {
                    // Without indexes, only an in-range selected index is padded; a negative index
                    // other than -1 leaves the list unchanged.
                    boundsFList[selectedIndex] = GetBoundsF(relativeLayout[selectedIndex], SubstrateOffset);
                }

                return boundsFList;
            }

            return CalculateBounds(relativeLayout, Padding.Empty);
        }
    }
}
