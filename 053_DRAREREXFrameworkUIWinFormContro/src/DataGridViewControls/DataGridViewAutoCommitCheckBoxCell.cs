using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    /// <summary>
    /// A check box cell whose click is committed at once, so the grid's CellValueChanged follows each click instead of
    /// waiting until the cell is left.
    /// </summary>
    public class DataGridViewAutoCommitCheckBoxCell : DataGridViewCheckBoxCell
    {
        protected override void OnContentClick(DataGridViewCellEventArgs e)
        {
            base.OnContentClick(e);
            DataGridView?.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
    }
}
