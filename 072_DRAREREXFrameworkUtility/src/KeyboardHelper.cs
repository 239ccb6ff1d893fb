using System.Windows.Forms;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// The modifier keys held down right now, as mouse and key handlers ask for them.
    /// </summary>
    public static class KeyboardHelper
    {
        public static bool IsControlKeyPressed => (Control.ModifierKeys & Keys.Control) == Keys.Control;

        public static bool IsShiftKeyPressed => (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
    }
}
