using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Message boxes of the suite's programs, each kind with its icon.
    /// </summary>
    public static class ExtendedMessageBox
    {
        public static DialogResult ShowInfo(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
