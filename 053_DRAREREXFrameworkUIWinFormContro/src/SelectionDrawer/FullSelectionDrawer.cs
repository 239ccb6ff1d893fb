/*
 * Fills the whole control area with the gradient. The rectangle starts at (0, 0) with the bounds'
 * size, so bounds of (5, 5, 100, 20) fill (0, 0, 100, 20) in the control's own coordinates.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;

namespace DRAREREX.Framework.UI.WinFormControls.SelectionDrawer
{
    public class FullSelectionDrawer : BaseSelectionDrawer
    {
        public FullSelectionDrawer(Rectangle controlBounds) : base(controlBounds)
        {
        }

        public override void DrawSelection(Graphics graphics, DrawerColors gradientColors)
        {
            DrawSelection(graphics, new Rectangle(0, 0, ControlBounds.Width, ControlBounds.Height), gradientColors);
        }
    }
}
