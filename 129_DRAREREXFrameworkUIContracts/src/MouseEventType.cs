/*
 * Kinds of mouse events: buttons, move, clicks, both wheels, enter and leave.
 */
namespace DRAREREX.Framework.UI.Contracts
{
    public enum MouseEventType
    {
        MouseUp,
        MouseDown,
        MouseMove,
        MouseClick,
        MouseDoubleClick,
        MouseWheel,
        MouseHorizontalWheel,
        MouseEnter,
        MouseLeave
    }
}
