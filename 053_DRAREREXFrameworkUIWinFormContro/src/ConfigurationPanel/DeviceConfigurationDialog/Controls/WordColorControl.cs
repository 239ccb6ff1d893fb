/*
 * Lets the user edit a list of word-coloring rules in a grid bound to a DataTable, and publishes
 * the whole list through OnUpdateColorWords after each add, remove or cell edit. The Items setter
 * builds a fresh table from WordColorItem values, and the getter turns the bound rows back into
 * items. The Delete column only marks rows: the remove button rebuilds the table from the unmarked
 * rows, and the mark is never copied into a WordColorItem.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DRAREREX.Framework.UI.Utility;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    public partial class WordColorControl : UserControl
    {
        /// <summary>
        /// These are the DataTable column names; the designer binds each grid column to one of them
        /// through DataPropertyName, so renaming one breaks the binding.
        /// </summary>
        const string TEXT_FIELD = "Text";
        const string COLOR_FIELD = "Color";
        const string COLOR_BACKCOLOR_FIELD = "ColorBackcolor";
        const string COLOR_BACKCOLOR_ENABLED_FIELD = "ColorBackgroundEnabled";
        const string IGNORE_CASE_FIELD = "IsCaseSensitive";
        const string ALL_STRING_FIELD = "IsForFullString";
        const string DELETE_FIELD = "Delete";
        
        /// <summary>
        /// Raised with the full current Items array, not just the changed row.
        /// </summary>
        public DataEventHandler<WordColorItem[]> OnUpdateColorWords;

        public WordColorControl()
        {

            InitializeComponent();
            // Enable DoubleBuffering for this control.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // Indexes follow the designer's AddRange order (Delete, Text, Color, background
            // enabled, background color, case, full string), which differs from the DataTable
            // column order; reordering columns in the designer means updating these lines.
            _dataGridView.Columns[0].HeaderText = StringResources.Global_Delete;
            _dataGridView.Columns[1].HeaderText = StringResources.WordColorControl_GridViewColumnText;
            _dataGridView.Columns[2].HeaderText = StringResources.WordColorControl_GridViewColumnColor;
            _dataGridView.Columns[3].HeaderText = StringResources.WordColorControl_GridViewColumnColorBackgroundEnabled;
            _dataGridView.Columns[4].HeaderText = StringResources.WordColorControl_GridViewColumnColorBackground;
            _dataGridView.Columns[5].HeaderText = StringResources.WordColorControl_GridViewColumnIsCaseSensitive;
            _dataGridView.Columns[6].HeaderText = StringResources.WordColorControl_GridViewColumnIsForFullString;

            this.NewWordDefault = StringResources.WordColorControl_NewWordDefault;

            DoubleBuffered = true;
            _dataGridView.SetDoubleBuffer();
        }

        private DataTable createEmptyTable()
        {
            // Rows are filled by index elsewhere, so this order is a contract: index 2 is the
            // background-enabled flag, 3 the background color and 6 the delete mark.
            return new DataTable
            {
                Columns = {
                    {TEXT_FIELD, typeof(string)},
                    {COLOR_FIELD, typeof(Color)},
                    {COLOR_BACKCOLOR_ENABLED_FIELD, typeof(bool)},
                    {COLOR_BACKCOLOR_FIELD, typeof(Color)},
                    {IGNORE_CASE_FIELD, typeof(bool)},
                    {ALL_STRING_FIELD, typeof(bool)},
                    {DELETE_FIELD, typeof(bool)}
                }
            };
        }

        public string NewWordDefault { get; set; }

        public WordColorItem[] Items
        {
            get
            {
                // Before any table is bound, the getter returns an empty array.
                var rez = _dataGridView.DataSource as DataTable;
                if (rez != null)
                {
                    return rez.AsEnumerable().Select((myRow => myRow))
                                .Select(o => new WordColorItem
                                    {
                                        Text = o.Field<string>(TEXT_FIELD),
                                        Color = o.Field<Color>(COLOR_FIELD),
                                        BackgroundColorEnabled = o.Field<bool>(COLOR_BACKCOLOR_ENABLED_FIELD),
                                        ColorBackColor = o.Field<Color>(COLOR_BACKCOLOR_FIELD),
                                        IsCaseSensitive = o.Field<bool>(IGNORE_CASE_FIELD),
                                        IsForFullString = o.Field<bool>(ALL_STRING_FIELD)
                                    })
                                .ToArray();
                }
                return new WordColorItem[0];
            }
            set
            {
                // The handler is detached while the table is rebuilt and reattached at the end, so
                // loading values is not reported back as user edits.
                _dataGridView.CellValueChanged -= dataGridView_CellValueChanged;
                
                // A null value leaves the currently bound table unchanged.
                if (value != null)
                {
                    var table = createEmptyTable();
                    foreach (var item in value)
                    {
                        var row = table.NewRow();
                        row[0] = item.Text;
                        row[1] = item.Color;
                        row[2] = item.BackgroundColorEnabled;
                        row[3] = item.ColorBackColor;
                        row[4] = item.IsCaseSensitive;
                        row[5] = item.IsForFullString;
                        // Loaded rows always start unmarked for deletion.
                        row[6] = false;
                        table.Rows.Add(row);
                    }
                    _dataGridView.DataSource = table;                
                }
                
                _dataGridView.CellValueChanged += dataGridView_CellValueChanged;
            }
        }

        private void _btnAdd_Click(object sender, EventArgs e)
        {
            // Without this, the first add before Items is ever set would have no table to append
            // to.
            if (_dataGridView.DataSource == null)
            {
                _dataGridView.DataSource = createEmptyTable();
            }

            var table = _dataGridView.DataSource as DataTable;

            var newValue = NewWordDefault;
            // This loop makes the new row's text unique by appending a counter. For example, if
            // NewWordDefault is "W" and the rows "W" and "W (1)" already exist, i=1 gives the
            // taken "W (1)", and i=2 gives "W (2)", which is used.
            for (var i = 1; table.AsEnumerable().Where(myRow => (myRow.Field<string>(TEXT_FIELD) == newValue)).Any(); i++)
            {
                newValue = string.Format("{0} ({1})", NewWordDefault, i);
            }

            var row = table.NewRow();
            row[0] = newValue;
            // New rules default to red text, with a black background color that is off.
            row[1] = Color.Red;
            row[2] = false;
            row[3] = Color.Black;
            row[4] = false;
            row[5] = false;
            row[6] = false;
            table.Rows.Add(row);

            CallHelper.Call(OnUpdateColorWords, this, Items);
        }

        private void _btnRemove_Click(object sender, EventArgs e)
        {
            var table = _dataGridView.DataSource as DataTable;

            if (table != null)
            {
                // Keeps only the rows whose Delete box is unchecked.
                var query = table.AsEnumerable().Where((myRow) => (!myRow.Field<bool>(DELETE_FIELD)));

                // CopyToDataTable throws on an empty sequence, so when every row is marked an
                // empty table is bound instead.
                _dataGridView.DataSource = query.Any() ? query.CopyToDataTable() : createEmptyTable();

                CallHelper.Call(OnUpdateColorWords, this, Items);
            }
        }

        private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Any edit, including ticking a Delete box, republishes the whole list.
            CallHelper.Call(OnUpdateColorWords, this, Items);
        }
    }

    /// <summary>
    /// Holds one rule as the control reports it; it has no delete mark.
    /// </summary>
    public class WordColorItem
    {
        public string Text { get; set; }
        public Color Color { get; set; }
        public Color ColorBackColor { get; set; }
        public bool BackgroundColorEnabled { get; set; }
        public bool IsCaseSensitive { get; set; }
        public bool IsForFullString { get; set; }
    }
}
