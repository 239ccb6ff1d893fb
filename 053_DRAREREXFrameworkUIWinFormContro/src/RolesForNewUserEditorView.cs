/*
 * Shows a dialog that lists roles from a lookup of id/name pairs as check boxes, pre-checks those
 * whose ids appear in the given values, and returns the final selection through CheckedValues. The
 * full list lives in _items, and populateCheckedListBox rebuilds the visible CheckedListBox from
 * it whenever the filter text changes or the select-all entry toggles. Check state is therefore
 * kept on the items themselves, not in the control. A gray italic placeholder in the filter box
 * counts as an empty filter, and _ignoreFilterStringChangedEventRise stops placeholder swaps from
 * triggering a rebuild. OK is enabled only while the checked set differs from the original values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Roles assignments for new users dialog
    /// </summary>
    public class RolesForNewUserEditorView : Form
    {
        /// <summary>
        /// Ids that were checked when the dialog opened; updateControls compares the current
        /// selection against them. It is never null, because the constructor substitutes an empty
        /// list.
        /// </summary>
        private readonly IReadOnlyList<Guid> _originalValues;
        /// <summary>
        /// Every role from the lookup, sorted by name. The check boxes show a filtered subset, but
        /// this list holds the authoritative Checked state.
        /// </summary>
        private readonly IList<CheckedListBoxItem> _items;
        /// <summary>
        /// Extra first row of the visible list. It is not in _items, so CheckedValues never casts
        /// its null value.
        /// </summary>
        private readonly CheckedListBoxItem _selectAllItem;
        /// <summary>
        /// Set while populateCheckedListBox re-adds rows, so that ItemCheck events raised by that
        /// work are not taken as user clicks.
        /// </summary>
        private bool isItemsPopulating;

        private readonly System.Drawing.Font _defaultFont;
        private readonly System.Drawing.Font _inputFont;

        /// <summary>
        /// Prevents from calling <see cref="populateCheckedListBox"/> event when <see cref="_filterTextBox" /> <see cref="Control.Text"/> is changed by logic (not by user).
        /// </summary>
        private bool _ignoreFilterStringChangedEventRise;

        private IContainer components;
        private TableLayoutPanel _mainTable;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private CheckedListBox _checkedListBox;
        private System.Windows.Forms.TextBox _filterTextBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="RolesForNewUserEditorView" /> form.
        /// </summary>
        public RolesForNewUserEditorView(IReadOnlyList<Pair<Guid, string>> lookup, IReadOnlyList<Guid> values)
        {
            // Controls must exist first, because the fonts below are derived from the filter box
            // font.
            InitializeComponent();
            localizeControls();

            // The italic font marks the placeholder text; the regular font is used once the user
            // types.
            _defaultFont = new System.Drawing.Font(_filterTextBox.Font, System.Drawing.FontStyle.Italic);
            _inputFont = new System.Drawing.Font(_filterTextBox.Font, System.Drawing.FontStyle.Regular);

            _originalValues = values ?? new List<Guid>();
            _items = new List<CheckedListBoxItem>();
            _selectAllItem = new CheckedListBoxItem(null, "(" + StringResources.EventsFilterDialog_SelectAll + ")", false, true);
            _selectAllItem.CheckedChanged += selectAllItem_CheckedChanged;
            if (lookup != null)
            {
                // Sorting by name puts null pairs first because their key is null; they are then
                // skipped below.
                lookup.OrderBy(x => x == null ? null : x.Second).
                    ForEach(pair =>
                    {
                        if (pair != null)
                        {
                            // An item starts checked when its id appears in the original values.
                            _items.Add(new CheckedListBoxItem(pair.First, pair.Second, _originalValues.Any(x => x.Equals(pair.First)), true));
                        }
                    });
            }
            // The placeholder must be set before the first populate, since populateCheckedListBox
            // treats it as an empty filter and so lists every role.
            setDefaultFilterTextBoxValue();
            populateCheckedListBox();
            updateControls();
        }

        private void localizeControls()
        {
            Text = StringResources.PermissionConfigurationDialog_RoleGroupNodeValue + ":";
            _okButton.Text = StringResources.Global_Ok;
            _cancelButton.Text = StringResources.Global_Cancel;
        }

        /// <summary>
        /// Gets collection of checked values.
        /// </summary>
        public IReadOnlyCollection<Guid> CheckedValues
        {
            get
            {
                // Reads _items rather than the visible rows, so roles hidden by the current filter
                // keep their state in the result.
                return _items.Where(x => x.Checked).Select(x => (Guid)x.Value).ToList();
            }
        }

        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            if (_ignoreFilterStringChangedEventRise)
                return;

            populateCheckedListBox();
        }

        private void checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the control updates its check state, so the new state is
            // taken from e.NewValue and copied onto the item behind the row.
            if (isItemsPopulating)
                return;
            ((CheckedListBoxItem)_checkedListBox.Items[e.Index]).Checked = e.NewValue == CheckState.Checked;
            updateControls();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void updateControls()
        {
            IEnumerable<CheckedListBoxItem> checkedItems = _items.Where(x => x.Checked);

            // Example: original {A, B} and checked {A, C} have the same count, but C is new, so OK
            // is enabled; checking {A, B} again disables it.
            _okButton.Enabled = _originalValues.Count != checkedItems.Count() || checkedItems.Any(x => !_originalValues.Contains((Guid)x.Value));
        }

        private void populateCheckedListBox()
        {
            // The placeholder counts as no filter. Otherwise the trimmed text is matched as a
            // case-insensitive substring of the role name, so "adm" matches "Admins".
            string filter = _filterTextBox.Text == StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString ? string.Empty : _filterTextBox.Text.Trim();
            IEnumerable<CheckedListBoxItem> filteredItems = string.IsNullOrWhiteSpace(filter) ?
                                                                _items :
                                                                _items.Where(x => x.Text.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0);
            isItemsPopulating = true;
            _checkedListBox.Items.Clear();
            // The select-all row appears only when something matches, and it starts checked only
            // when every matching item is checked.
            if (filteredItems.Count() > 0)
            {
                _checkedListBox.Items.Add(_selectAllItem, filteredItems.All(x => x.Checked));
            }
            filteredItems.ForEach(x =>
            {
                _checkedListBox.Items.Add(x, x.Checked);
            });
            isItemsPopulating = false;
        }

        private void selectAllItem_CheckedChanged(object sender, EventArgs e)
        {
            // Applies to the rows currently shown, so items hidden by the filter keep their state;
            // the select-all row itself is included in the loop.
            _checkedListBox.Items.ForEach(x =>
            {
                ((CheckedListBoxItem)x).Checked = _selectAllItem.Checked;
            });
            // Rebuilding redraws the check marks from the updated items.
            populateCheckedListBox();
            updateControls();
        }

        private void filterTextBox_LostFocus(object sender, EventArgs e)
        {
            // Restores the placeholder only when the user left the box empty.
            if (_filterTextBox.Text.Length == 0)
                setDefaultFilterTextBoxValue();
        }

        private void filterTextBox_GotFocus(object sender, EventArgs e)
        {
            if (_filterTextBox.Text == StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString)
            {
                // The flag keeps TextChanged from rebuilding the list while the placeholder is
                // cleared.
                _ignoreFilterStringChangedEventRise = true;
                _filterTextBox.Text = string.Empty;
                _filterTextBox.Font = _inputFont;
                _filterTextBox.ForeColor = System.Drawing.Color.Black;
                _ignoreFilterStringChangedEventRise = false;
            }
        }

        private void setDefaultFilterTextBoxValue()
        {
            _ignoreFilterStringChangedEventRise = true;
            _filterTextBox.Text = StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString;
            _filterTextBox.Font = _defaultFont;
            _filterTextBox.ForeColor = System.Drawing.Color.Gray;
            _ignoreFilterStringChangedEventRise = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _mainTable = new System.Windows.Forms.TableLayoutPanel();
            _okButton = new System.Windows.Forms.Button();
            _cancelButton = new System.Windows.Forms.Button();
            _checkedListBox = new System.Windows.Forms.CheckedListBox();
            _filterTextBox = new System.Windows.Forms.TextBox();
            _mainTable.SuspendLayout();
            SuspendLayout();
            // 
            // _mainTable
            // 
            _mainTable.ColumnCount = 3;
            _mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 133F));
            _mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 133F));
            _mainTable.Controls.Add(_okButton, 1, 2);
            _mainTable.Controls.Add(_cancelButton, 2, 2);
            _mainTable.Controls.Add(_checkedListBox, 0, 1);
            _mainTable.Controls.Add(_filterTextBox, 0, 0);
            _mainTable.Dock = System.Windows.Forms.DockStyle.Fill;
            _mainTable.Location = new System.Drawing.Point(0, 0);
            _mainTable.Margin = new System.Windows.Forms.Padding(0);
            _mainTable.Name = "_mainTable";
            _mainTable.RowCount = 3;
            _mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            _mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            _mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            _mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            _mainTable.Size = new System.Drawing.Size(382, 453);
            _mainTable.TabIndex = 0;
            // 
            // _okButton
            // 
            _okButton.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            _okButton.Location = new System.Drawing.Point(127, 414);
            _okButton.Margin = new System.Windows.Forms.Padding(11, 4, 4, 4);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(118, 28);
            _okButton.TabIndex = 2;
            _okButton.Text = "OK";
            _okButton.UseVisualStyleBackColor = true;
            _okButton.Click += okButton_Click;
            // 
            // _cancelButton
            // 
            _cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            _cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(253, 414);
            _cancelButton.Margin = new System.Windows.Forms.Padding(4, 4, 11, 4);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(118, 28);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "Cancel";
            _cancelButton.UseVisualStyleBackColor = true;
            // 
            // _checkedListBox
            // 
            _checkedListBox.CheckOnClick = true;
            _mainTable.SetColumnSpan(_checkedListBox, 3);
            _checkedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _checkedListBox.Location = new System.Drawing.Point(11, 37);
            _checkedListBox.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            _checkedListBox.Name = "_checkedListBox";
            _checkedListBox.Size = new System.Drawing.Size(360, 367);
            _checkedListBox.TabIndex = 1;
            _checkedListBox.ItemCheck += checkedListBox_ItemCheck;
            // 
            // _filterTextBox
            // 
            _mainTable.SetColumnSpan(_filterTextBox, 3);
            _filterTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            _filterTextBox.Location = new System.Drawing.Point(11, 15);
            _filterTextBox.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            _filterTextBox.Name = "_filterTextBox";
            _filterTextBox.Size = new System.Drawing.Size(360, 22);
            _filterTextBox.TabIndex = 4;
            _filterTextBox.TextChanged += new System.EventHandler(filterTextBox_TextChanged);
            _filterTextBox.Enter += new System.EventHandler(filterTextBox_GotFocus);
            _filterTextBox.Leave += new System.EventHandler(filterTextBox_LostFocus);
            // 
            // RolesForNewUserEditorView
            // 
            AcceptButton = _okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(382, 453);
            Controls.Add(_mainTable);
            Margin = new System.Windows.Forms.Padding(4);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(300, 400);
            Name = "RolesForNewUserEditorView";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Roles assignments for new users";
            _mainTable.ResumeLayout(false);
            _mainTable.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
