/*
 * A ListView whose constructor switches on double buffering to reduce repaint flicker.
 */
using System.Windows.Forms;

namespace DRAREREX.LanriNix.Support
{
    public sealed class DoubleBufferedListView : ListView
    {
        public DoubleBufferedListView()
        {
            DoubleBuffered = true;
        }
    }
}
