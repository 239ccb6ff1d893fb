using System.Collections.Generic;
using System.Data;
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

            foreach (DataGridViewColumn column in Columns)
            {
                if (!layout.TryGetValue(column.Name, out var old)) continue;
                column.Width = old.width;
                if (old.index < Columns.Count) column.DisplayIndex = old.index;
            }
            _loadingLabel.Visible = false;
        }
    }
}
