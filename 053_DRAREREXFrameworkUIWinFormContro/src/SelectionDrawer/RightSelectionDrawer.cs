/*
 * A side selection drawer that draws only the strip at the end edge, sized by widthFactor of the
 * control's length.
 */
using System.Drawing;

using DRAREREX.Framework.UI.WinFormControls.SelectionDrawer;


namespace DRAREREX.Framework.UI.WinFormControls.SelectionDrawer
{
    public class RightSelectionDrawer : SideSelectionDrawer
    {
        public RightSelectionDrawer(Rectangle controlBounds, float widthFactor)
            : base(controlBounds, 0, widthFactor)
        {
        }
    }
}
