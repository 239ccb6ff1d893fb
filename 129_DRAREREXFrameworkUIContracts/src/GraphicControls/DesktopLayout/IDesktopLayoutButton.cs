/*
 * Selectable button contract with a composite background that holds one desktop layout, set
 * through SetDesktopLayout, and reports the bounds of the layout image.
 */
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout
{
    public interface IDesktopLayoutButton : ICompositeBackgroundButton, ISelectableButton
    {
        Rectangle DesktopLayoutImageBounds { get; }
        IDesktopLayout DesktopLayout { get; }

        void SetDesktopLayout(IDesktopLayout desktopLayout);
    }
}
