using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Table layout panel painted in one pass into an off-screen buffer, so it does not flicker.
    /// The number given is the padding on every side; -1 keeps the default padding.
    /// </summary>
    public class NonFlickerTableLayoutPanel : TableLayoutPanel, INonFlickerTableLayoutPanel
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

        /// <summary>
        /// Nesting level that picks the panel's style; -1 where the designer leaves it unstyled.
        /// </summary>
        public int Level { get; set; }
    }
}
