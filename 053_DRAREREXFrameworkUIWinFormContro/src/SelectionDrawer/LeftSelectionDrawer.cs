/*
 * A side selection drawer that draws only the strip at the start edge, sized by widthFactor of the
 * control's length.
 */
using System.Drawing;

using DRAREREX.Framework.UI.WinFormControls.SelectionDrawer;


namespace DRAREREX.Framework.UI.WinFormControls.SelectionDrawer
{
    public class LeftSelectionDrawer : SideSelectionDrawer
    {
        public LeftSelectionDrawer(Rectangle controlBounds, float widthFactor)
            : base(controlBounds, widthFactor, 0)
        {
        }
    }
}
