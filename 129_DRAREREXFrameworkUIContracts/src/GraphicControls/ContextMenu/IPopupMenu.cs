/*
 * Popup menu widget contract that can be toggled against an optional master control with a default
 * bottom-left alignment, hidden, or asked whether it owns a control.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu
{
    public interface IPopupMenu : IWidget
    {
        bool OwnsControl(IMouseSupport control);
        void ToggleShow(IMouseSupport master = null, ContentAlignment alignment = ContentAlignment.BottomLeft);
        void Hide();
    }
}
