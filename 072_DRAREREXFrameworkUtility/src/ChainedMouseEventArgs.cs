using System.Windows.Forms;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// A mouse event passed along a chain of controls, the topmost first. The control that handles
    /// it sets Trapped, and the controls after it in the chain leave the event alone.
    /// </summary>
    public class ChainedMouseEventArgs : MouseEventArgs
    {
        public ChainedMouseEventArgs(MouseButtons button, int clicks, int x, int y, int delta)
            : base(button, clicks, x, y, delta)
        {
        }

        public ChainedMouseEventArgs(MouseEventArgs e)
            : this(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
        }

        public bool Trapped { get; set; }
    }
}
