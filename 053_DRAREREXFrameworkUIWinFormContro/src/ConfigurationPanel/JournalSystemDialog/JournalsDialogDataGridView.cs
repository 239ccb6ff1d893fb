/*
 * Base grid for the journals dialog: each instance starts bound to a fresh journals binding
 * source, and a factory picks the subclass for the running OS.
 */
using System.Windows.Forms;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.JournalSystemDialog
{
    internal class JournalsDialogDataGridView : DataGridView
    {
        public JournalsDialogDataGridView() : base() { DataSource = new JournalsDialogBindingSource(); }

        public new JournalsDialogBindingSource DataSource
        {
            get => (JournalsDialogBindingSource) base.DataSource;
            set => base.DataSource = value;
        }

        public static JournalsDialogDataGridView MakeInstanceForCurrentOs()
        {
            // Unix gets the subclass that rebinds and resizes columns after data source changes.
            return PortabilityUtils.IsRunUnderUnix
                ? new LinuxJournalsDialogDataGridView()
                : new WindowsJournalsDialogDataGridView();
        }
    }
}
