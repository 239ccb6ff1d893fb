/*
 * Fills the whole area from the origin with the gradient, and the orientation makes no difference
 * to the result.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;


namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.SelectionDrawer
{
    public class FullSelectionDrawer : BaseSelectionDrawer
    {
        public FullSelectionDrawer(Rectangle controlBounds)
            : base(controlBounds)
        {
        }

        #region BaseSelectionDrawer members

        public override void DrawSelection(Graphics graphics, DrawerColors gradientColors)
        {
            DrawSelection(graphics, new Rectangle(0, 0, ControlBounds.Width, ControlBounds.Height), gradientColors);
        }

        #endregion
    }
}
