/*
 * Modal picker that lets the user tick a subset of values from a list of value/caption pairs, with
 * a text filter, a synthetic "select all" row, shift-click range checking and values that can be
 * locked. `_items` holds every row and its checked state, and `populateCheckedListBox` rebuilds
 * the visible list from it whenever the filter or disabled set changes. `checkedListBox_ItemCheck`
 * copies each tick back into `_items` and keeps the select-all row in step. OK is enabled only
 * while the ticked set differs from the starting values, and callers read `SelectedValues` after
 * the dialog closes with OK.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class ListValueEditorDialog<T> : Form, IListValueEditorDialog<T>
    {
        /// <summary>
        /// Baseline for `updateOkButton`; a null `values` argument becomes an empty list.
        /// </summary>
        private readonly IReadOnlyCollection<T> _originalValues;
        /// <summary>
        /// Master rows sorted by caption; checked state lives here, so ticks survive the filter
        /// hiding a row.
        /// </summary>
        private readonly IList<CheckedListBoxItem> _items;
        /// <summary>
        /// Shown as row 0 whenever any row is visible; its value is null and it is never in
        /// `_items`, so it never reaches `SelectedValues`.
        /// </summary>
        private readonly CheckedListBoxItem _selectAllItem;
        /// <summary>
        /// Anchor for shift-click ranges; -1 means no anchor.
        /// </summary>
        private int _lastSelectedIndex = -1;
        /// <summary>
        /// Makes `checkedListBox_ItemCheck` return early while rows are being re-added.
        /// </summary>
        private bool _isItemsPopulating;
        /// <summary>
        /// Re-entrancy guard, because `SetItemChecked` inside the ItemCheck handler raises
        /// ItemCheck again.
        /// </summary>
        private bool _suppressUpdateSelectAllItem;
        private Font _btnFont = null;

        public ListValueEditorDialog(IReadOnlyCollection<Pair<T, string>> lookup, IReadOnlyCollection<T> values)
        {
            InitializeComponent();
            localizeControls();
            ApplyProjectStandardFont();

            if (PortabilityUtils.IsRunUnderUnix)
            {
                // force GDI+ font InstalledFontCollection to initialize before CefSharp initialize.
                // if InstalledFontCollection initialized after CefSharp initialize one of browsers can falls in external signal.
                using (CreateGraphics())
                {
                }
            }

            _originalValues = values ?? new List<T>();
            _items = new List<CheckedListBoxItem>();
            _selectAllItem = new CheckedListBoxItem(null, "(" + StringResources.Global_SelectAll + ")", false, true);
            // A row starts checked when its value `Equals` any original value; null pairs are
            // dropped.
            if (lookup != null)
                lookup.Where(x => x != null).OrderBy(x => x.Second).ForEach(pair =>
                    _items.Add(new CheckedListBoxItem(pair.First, pair.Second, _originalValues.Any(x => x.Equals(pair.First)), true)));

            // Must run after `_items` is filled, since it builds the list from it.
            populateCheckedListBox();
            updateOkButton();
        }

        private void ApplyProjectStandardFont()
        {
            // On Unix the buttons keep the designer font and `_btnFont` stays null.
            if (PortabilityUtils.IsRunUnderUnix) return;

            string fontName = GlobalizationUtils.IsKorean() ? "Malgun Gothic" : "Verdana";
            _btnFont = new System.Drawing.Font(fontName, 8.0F, FontStyle.Regular);

            _okButton.Font = _btnFont;
            _cancelButton.Font = _btnFont;
        }

        private void localizeControls()
        {
            _okButton.Text = StringResources.Global_Ok;
            _cancelButton.Text = StringResources.Global_Cancel;
            _filterTextBox.HintText = StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString;
        }

        #region IListValueEditorDialog<T> Members

        public System.Windows.Forms.Control Control
        {
            get { return this; }
        }

        public IReadOnlyCollection<T> SelectedValues
        {
            // Includes checked rows that are disabled or hidden by the filter.
            get { return _items.Where(x => x.Checked).Select(x => (T)x.Value).ToList(); }
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public IReadOnlyCollection<T> DisabledValues
        {
            get { return _items.Where(x => !x.IsEnable).Select(x => (T)x.Value).ToList(); }
            set
            {
                // A null value clears every lock; setting {B} locks only B and unlocks all others.
                var hashSet = value != null ? new HashSet<T>(value) : new HashSet<T>();
                foreach (var item in _items)
                    item.IsEnable = !(item.Value is T && hashSet.Contains((T)item.Value));
                populateCheckedListBox();
            }
        }

        #endregion

        #region Event Handlers

        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            // Visible indices change with the filter, so the old shift anchor is dropped.
            _lastSelectedIndex = -1;
            populateCheckedListBox();
        }

        private void checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_isItemsPopulating) return;
            var item = (CheckedListBoxItem)_checkedListBox.Items[e.Index];

            if (!item.IsEnable)
            {
                // Reverting the new value keeps locked rows unchanged, including during select-all
                // and shift ranges.
                e.NewValue = e.CurrentValue;
                return;
            }

            item.Checked = e.NewValue == CheckState.Checked;

            if (!_suppressUpdateSelectAllItem)
            {
                _suppressUpdateSelectAllItem = true;
                try
                {
                    // Ticking row 0 pushes its state to every enabled visible row; those nested
                    // events only update their items because the guard is set.
                    if (e.Index == 0)
                    {
                        for (int i = 1; i < _checkedListBox.Items.Count; i++)
                            if (((CheckedListBoxItem) _checkedListBox.Items[i]).IsEnable)
                                _checkedListBox.SetItemChecked(i, item.Checked);
                    }
                    else
                    {
                        updateSelectAllItemCheckedState();
                    }
                }
                finally
                {
                    _suppressUpdateSelectAllItem = false;
                }
            }

            updateOkButton();
        }

        private void updateSelectAllItemCheckedState()
        {
            // `Skip(1)` leaves out the select-all row; one unchecked locked row keeps select-all
            // unchecked.
            var selectAllChecked = _checkedListBox.Items.OfType<CheckedListBoxItem>().Skip(1).All(i => i.Checked);
            _checkedListBox.SetItemChecked(0, selectAllChecked);
        }

        #endregion

        #region Private Members
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                // The font is created by `ApplyProjectStandardFont` and disposed with the dialog.
                _btnFont?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Cancel needs no handler because the designer sets its `DialogResult`.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void updateOkButton()
        {
            // Order is ignored: original {A,B} with {B,A} ticked disables OK.
            _okButton.Enabled = !CollectionHelper.CollectionEqualsWithoutOrder(SelectedValues, _originalValues);
        }

        private void populateCheckedListBox()
        {
            // The hint text counts as no filter; otherwise a trimmed, case-insensitive substring
            // match is used.
            string filter = _filterTextBox.Text == StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString ? string.Empty : _filterTextBox.Text.Trim();
            var collection = string.IsNullOrWhiteSpace(filter) ? _items : _items.Where(x => (x.Text.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0));
            _isItemsPopulating = true;
            _checkedListBox.Items.Clear();
            if (collection.Any())
                _checkedListBox.Items.Add(_selectAllItem, collection.All(x => x.Checked));
            collection.ForEach(x => _checkedListBox.Items.Add(x, x.Checked));
            _isItemsPopulating = false;
        }

        private void checkedListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With anchor 2 and a shift-click on 5, rows 2 through 5 are checked through
            // ItemCheck, so locked rows revert.
            if (_lastSelectedIndex > -1 && ModifierKeys == Keys.Shift)
            {
                var currentIndex = _checkedListBox.SelectedIndex;
                var maxIndex = Math.Max(_lastSelectedIndex, currentIndex);
                var minIndex = Math.Min(_lastSelectedIndex, currentIndex);

                // Starting at 1 keeps the range from ticking select-all, which would check every
                // enabled row.
                if (_checkedListBox.Items[minIndex] == _selectAllItem)
                    minIndex++;

                for (int i = minIndex; i <= maxIndex; i++)
                    _checkedListBox.SetItemCheckState(i, CheckState.Checked);
            }

            _lastSelectedIndex = _checkedListBox.SelectedIndex;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel _mainTable;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private OwnerDrawCheckedListBox _checkedListBox;
        private TextBoxWithHintText _filterTextBox;

        /// <summary>
        /// Row 0 holds the filter, row 1 the list spanning all columns, and row 2 the OK and Cancel
        /// buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this._mainTable = new System.Windows.Forms.TableLayoutPanel();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._checkedListBox = new OwnerDrawCheckedListBox();
            this._filterTextBox = new TextBoxWithHintText();
            this._mainTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainTable
            // 
            this._mainTable.ColumnCount = 3;
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 133F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 133F));
            this._mainTable.Controls.Add(this._okButton, 1, 2);
            this._mainTable.Controls.Add(this._cancelButton, 2, 2);
            this._mainTable.Controls.Add(this._checkedListBox, 0, 1);
            this._mainTable.Controls.Add(this._filterTextBox, 0, 0);
            this._mainTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTable.Location = new Point(0, 0);
            this._mainTable.Margin = new System.Windows.Forms.Padding(0);
            this._mainTable.Name = "_mainTable";
            this._mainTable.RowCount = 3;
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTable.Size = new Size(382, 453);
            this._mainTable.TabIndex = 0;
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new Point(127, 414);
            this._okButton.Margin = new System.Windows.Forms.Padding(11, 4, 4, 4);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new Size(118, 28);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += okButton_Click;
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new Point(253, 414);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(4, 4, 11, 4);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(118, 28);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _checkedListBox
            // 
            this._checkedListBox.CheckOnClick = true;
            this._mainTable.SetColumnSpan(this._checkedListBox, 3);
            this._checkedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkedListBox.Location = new Point(11, 37);
            this._checkedListBox.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            this._checkedListBox.Name = "_checkedListBox";
            this._checkedListBox.Size = new Size(360, 367);
            this._checkedListBox.TabIndex = 1;
            this._checkedListBox.ItemCheck += checkedListBox_ItemCheck;
            this._checkedListBox.SelectedIndexChanged += checkedListBox_SelectedIndexChanged;
            //
            // _filterTextBox
            //
            this._mainTable.SetColumnSpan(this._filterTextBox, 3);
            this._filterTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._filterTextBox.Location = new Point(11, 15);
            this._filterTextBox.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            this._filterTextBox.Name = "_filterTextBox";
            this._filterTextBox.Size = new Size(360, 22);
            this._filterTextBox.TabIndex = 4;
            this._filterTextBox.TextChanged += filterTextBox_TextChanged;
            //
            // BaseListEditorDialog
            //
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new Size(382, 453);
            this.Controls.Add(this._mainTable);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(300, 400);
            this.Name = "BaseListEditorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List of possible values";
            this._mainTable.ResumeLayout(false);
            this._mainTable.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
