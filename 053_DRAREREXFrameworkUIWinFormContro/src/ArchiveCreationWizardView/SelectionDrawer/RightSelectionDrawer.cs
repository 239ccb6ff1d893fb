/*
 * A side drawer with only a trailing band of widthFactor length and no leading band.
 */
using System.Drawing;


namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.SelectionDrawer
{
    public class RightSelectionDrawer : SideSelectionDrawer
    {
        public RightSelectionDrawer(Rectangle controlBounds, float widthFactor)
            : base(controlBounds, 0.0f, widthFactor)
        {
        }
    }
}
