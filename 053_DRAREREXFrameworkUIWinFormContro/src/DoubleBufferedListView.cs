/*
 * A ListView that turns on double buffering when constructed, to cut redraw flicker.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls {
    public sealed class DoubleBufferedListView : System.Windows.Forms.ListView {
        public DoubleBufferedListView() {
            DoubleBuffered = true;
        }
    }
}
