using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Panel painted in one pass into an off-screen buffer, so it does not flicker. The number
    /// given is the padding on every side; -1 keeps the default padding.
    /// </summary>
    public class NonFlickerPanel : Panel
    {
        public NonFlickerPanel(int padding)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            if (padding >= 0)
            {
                Padding = new Padding(padding);
            }
        }

        /// <summary>
        /// Nesting level that picks the panel's style, as NonFlickerTableLayoutPanel's.
        /// </summary>
        public int Level { get; set; }
    }
}
