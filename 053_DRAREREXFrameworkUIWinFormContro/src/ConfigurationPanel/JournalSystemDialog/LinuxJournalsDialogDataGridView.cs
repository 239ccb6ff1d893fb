/*
 * Unix variant of the journals grid that rebinds itself each time its binding source's data source
 * changes. The handler clears and reassigns the same binding source through the hiding DataSource
 * property, whose protected setter then auto-resizes columns.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.JournalSystemDialog
{
    internal class LinuxJournalsDialogDataGridView : JournalsDialogDataGridView
    {

        public LinuxJournalsDialogDataGridView() : base() {
            DataSource.DataSourceChanged += (sender, args) => {
                var dataSource = DataSource;
                // Going through null first makes the second assignment a real change, so the grid
                // rebuilds its binding.
                DataSource = null;
                DataSource = dataSource;
            };
        }

        public new JournalsDialogBindingSource DataSource
        {
            get => base.DataSource;
            // Hides the base property so every assignment also resizes auto-sized non-fill columns; fill
            // columns are skipped because their width comes from remaining space.
            protected set
            {
                base.DataSource = value;
                for (int i = Columns.Count - 1; i >= 0; i--)
                {
                    var column = Columns[i];
                    var mode = column.InheritedAutoSizeMode;
                    if (mode == DataGridViewAutoSizeColumnMode.Fill || mode == DataGridViewAutoSizeColumnMode.None)
                        continue;
                    AutoResizeColumn(i, mode);
                }
            }
        }

    }
}
