/*
 * Retypes the inherited data source as IBindingList so callers set and read a bindable list
 * without casting.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.JournalSystemDialog
{
    public class JournalsDialogBindingSource : BindingSource
    {
        public new IBindingList DataSource
        {
            set => base.DataSource = value;
            get => (IBindingList)base.DataSource;
        }
    }
}
