/*
 * Declares a widget with four settable simple-button properties named for archive, event and PTZ,
 * and a method reporting whether its buttons are visible.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar
{
    public interface IRightSideButtonsPanel : IWidget
    {
        ISimpleButton ToArchiveMaxButton { get; set; }
        ISimpleButton ToArchiveButton { get; set; }
        ISimpleButton ToEventButton { get; set; }
        ISimpleButton ToPTZButton { get; set; }

        bool IsButtonsVisible();
    }
}
