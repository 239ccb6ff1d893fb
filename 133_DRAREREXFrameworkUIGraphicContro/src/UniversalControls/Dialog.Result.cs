using System.Windows.Forms;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// What the older universal dialogs (FileBrowser) ask of the dialog: its OK button, a table laid in the
    /// content area, and the closing with a result as a method to override.
    /// </summary>
    public partial class Dialog
    {
        private TableLayout _table;

        protected Button OkButton
        {
            get { return _okButton; }
        }

        /// <summary>
        /// A table layout made the content area's layout on first use.
        /// </summary>
        protected TableLayout Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new TableLayout();
                    ContentPanel.Layout = _table;
                }
                return _table;
            }
        }

        /// <summary>
        /// Closes the dialog with OK or Cancel.
        /// </summary>
        protected virtual void OnResult(bool ok)
        {
            DialogResult = ok ? DialogResult.OK : DialogResult.Cancel;
            Close();
        }
    }
}
