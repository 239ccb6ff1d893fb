using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.DataGridViewControls
{
    /// <summary>
    /// A grid that shows a "loading" label while its data is requested, and keeps the user's column order and widths
    /// when new data replaces the old.
    /// </summary>
    public class DataGridViewWithLoadingLabel : DataGridViewWithCustomScrollBar
    {
        private readonly Label _loadingLabel = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter, Visible = false };

        public DataGridViewWithLoadingLabel()
        {
            Controls.Add(_loadingLabel);
        }

        public void SetWaitingForDataState()
        {
            _loadingLabel.Text = StringResources.Global_Loading;
            _loadingLabel.Visible = true;
        }

        public void SetDataAndRestoreColumns(DataTable table)
        {
            var layout = new Dictionary<string, (int index, int width)>();
            foreach (DataGridViewColumn column in Columns)
                layout[column.Name] = (column.DisplayIndex, column.Width);

            DataSource = table;

            // Display places are given back from the first to the last, so each lands where it was.
            foreach (var old in layout.OrderBy(item => item.Value.index))
            {
                var column = Columns[old.Key];
                if (column == null) continue;
                column.Width = old.Value.width;
                if (old.Value.index < Columns.Count) column.DisplayIndex = old.Value.index;
            }
            _loadingLabel.Visible = false;
        }
    }
}
