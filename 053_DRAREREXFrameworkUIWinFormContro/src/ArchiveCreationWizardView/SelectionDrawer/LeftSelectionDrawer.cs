/*
 * A side drawer with only a leading band of widthFactor length and no trailing band.
 */
using System.Drawing;


namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.SelectionDrawer
{
    public class LeftSelectionDrawer : SideSelectionDrawer
    {
        public LeftSelectionDrawer(Rectangle controlBounds, float widthFactor)
            : base(controlBounds, widthFactor, 0.0f)
        {
        }
    }
}
