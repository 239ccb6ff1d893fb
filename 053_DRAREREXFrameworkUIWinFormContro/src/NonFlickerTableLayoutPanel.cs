using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Table layout panel painted in one pass into an off-screen buffer, so it does not flicker.
    /// The number given is the padding on every side; -1 keeps the default padding.
    /// </summary>
    public class NonFlickerTableLayoutPanel : TableLayoutPanel
    {
        public NonFlickerTableLayoutPanel()
            : this(-1)
        {
        }

        public NonFlickerTableLayoutPanel(int padding)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            if (padding >= 0)
            {
                Padding = new Padding(padding);
            }
        }
    }
}
