/*
 * Event data for a context menu that is about to close: a cancel flag that handlers may set, plus
 * the mouse-supporting control given by whoever raises it.
 */
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu
{
    /// <summary>
    /// Close parameters.
    /// </summary>
    public class HideEventArgs : CancelEventArgs
    {
        public readonly IMouseSupport ControlWithMouse;

        /// <summary>
        /// Maker.
        /// </summary>
        public HideEventArgs(bool cancel, IMouseSupport controlWithMouse) : base(cancel)
        {
            ControlWithMouse = controlWithMouse;
        }
    }
}
