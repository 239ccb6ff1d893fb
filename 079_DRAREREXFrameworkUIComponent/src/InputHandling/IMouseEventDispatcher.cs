/*
 * Contract for passing mouse input on together with the WinForms control it came from;
 * WindowMessageRouter gets one from its factory for each event source.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Component.InputHandling
{
    public interface IMouseEventDispatcher
    {
        void ProcessMouseDown(global::System.Windows.Forms.Control eventSource, MouseEventArgs mouseEventArgs);
        void ProcessMouseUp(global::System.Windows.Forms.Control eventSource, MouseEventArgs mouseEventArgs);
        void ProcessMouseMove(global::System.Windows.Forms.Control eventSource, MouseEventArgs mouseEventArgs);
        /// <summary>
        /// horizontal is true when the router decoded WM_MOUSEHWHEEL and false for the vertical
        /// wheel.
        /// </summary>
        void ProcessMouseWheel(global::System.Windows.Forms.Control eventSource, MouseEventArgs mouseEventArgs, bool horizontal);
        void ProcessMouseLeave(global::System.Windows.Forms.Control eventSource);
    }
}
