/*
 * A dialog shown modally over an owner window that returns the user's result.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
    public interface IAttentionDialog
    {
        DialogResult ShowDialog(IWin32Window owner);
    }
}
