using System.Windows.Forms;

using DRAREREX.Framework.UI.LocalizableResources;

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

        public static DialogResult ShowInfo(IWin32Window owner, string text)
        {
            return ShowInfo(owner, text, StringResources.Global_InformationCaption);
        }

        public static DialogResult ShowWarning(IWin32Window owner, string text)
        {
            return ShowWarning(owner, text, MessageBoxButtons.OK);
        }

        public static DialogResult ShowWarning(IWin32Window owner, string text, MessageBoxButtons buttons)
        {
            return MessageBox.Show(owner, text, StringResources.Global_WarningCaption, buttons, MessageBoxIcon.Warning);
        }

        public static DialogResult Show(IWin32Window owner, string caption, string text,
            MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }

        /// <summary>
        /// A null caption shows the common error caption.
        /// </summary>
        public static DialogResult ShowError(IWin32Window owner, string text, string caption = null)
        {
            return MessageBox.Show(owner, text, caption ?? StringResources.Global_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// An error shown without an owner window and without the error icon's sound.
        /// </summary>
        public static DialogResult ShowSilentError(string text)
        {
            return MessageBox.Show(text, StringResources.Global_ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// A Yes/No warning; true only when the user answers Yes (053 ArchiveConfigurationDialog).
        /// </summary>
        public static bool IsWarningConfirmed(IWin32Window owner, string text)
        {
            return ShowWarning(owner, text, MessageBoxButtons.YesNo) == DialogResult.Yes;
        }
    }
}
