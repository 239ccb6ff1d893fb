/*
 * Lets the user pick role Guids from a lookup list, with a text filter and a "select all" row at
 * the top. The constructor builds `_items`, sorted by display text, and checks each item whose
 * Guid is in the original values. Each filter change rebuilds the visible list from `_items`, and
 * the check handler writes state back into those items and keeps the select-all row consistent. OK
 * is enabled only while the checked set differs from the original. Three flags stop events raised
 * by the code's own changes from re-running the handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using LocalizableResources = DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public partial class UserRolesEditorDialog : Form, IUserRolesEditorDialog
    {
        private readonly IReadOnlyCollection<Guid> _originalValues;
        /// <summary>
        /// Master list holding check state; the list box is rebuilt on each filter change, so
        /// hidden items keep their state here.
        /// </summary>
        private readonly IList<CheckedListBoxItem> _items;
        /// <summary>
        /// Kept outside `_items`, so `SelectedValues` never reads its null value; it is shown at
        /// index 0 whenever any item is visible.
        /// </summary>
        private readonly CheckedListBoxItem _selectAllItem;

        /// <summary>
        /// Set while the list box is rebuilt, so `ItemCheck` events raised by adding checked items
        /// are ignored.
        /// </summary>
        private bool _isItemsPopulating;

        private readonly Font _defaultFont;
        private readonly Font _inputFont;

        public UserRolesEditorDialog(IReadOnlyCollection<Pair<Guid, string>> lookup, IReadOnlyCollection<Guid> values)
        {
            InitializeComponent();

            localizeControls();

            // Italic for the placeholder text, regular for typed text.
            _defaultFont = new Font(_filterTextBox.Font, FontStyle.Italic);
            _inputFont = new Font(_filterTextBox.Font, FontStyle.Regular);

            _originalValues = values ?? new List<Guid>();

            _items = new List<CheckedListBoxItem>();

            _selectAllItem = new CheckedListBoxItem(null, $"({LocalizableResources.StringResources.EventsFilterDialog_SelectAll})", false, true);

            if (lookup != null)
            {
                // Null pairs are skipped. Example: with values {B} and lookup
                // [(B,"Beta"),(A,"Alpha")], Alpha is added unchecked, then Beta checked.
                lookup.OrderBy(x => x == null ? null : x.Second)
                    .ForEach(pair =>
                        {
                            if (pair != null)
                            {
                                _items.Add(new CheckedListBoxItem(pair.First, pair.Second, _originalValues.Any(x => x.Equals(pair.First)), true));
                            }
                        });
            }

            // Must run before the first populate, which treats the placeholder text as an empty
            // filter.
            setDefaultFilterTextBoxValue();

            populateCheckedListBox();
            updateOkButton();
        }

        private void localizeControls()
        {
            Text = LocalizableResources.StringResources.PermissionConfigurationDialog_RoleGroupNodeValue + ":";
            _okButton.Text = LocalizableResources.StringResources.Global_Ok;
            _cancelButton.Text = LocalizableResources.StringResources.Global_Cancel;
        }

        public IReadOnlyCollection<Guid> SelectedValues
        {
            get
            {
                // Reads `_items`, not the list box, so items hidden by the filter still count.
                return _items
                    .Where(x => x.Checked)
                    .Select(x => (Guid) x.Value)
                    .ToList();
            }
        }

        private bool _ignoreFilterStringChangedEventRise;
        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            if (_ignoreFilterStringChangedEventRise)
                return;
            populateCheckedListBox();
        }

        private bool _suppressUpdateSelectAllItem;
        private void checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (_isItemsPopulating) return;

            var item = (CheckedListBoxItem) _checkedListBox.Items[e.Index];

            // `ItemCheck` fires before the box changes state, so the new value comes from
            // `e.NewValue`.
            item.Checked = e.NewValue == CheckState.Checked;

            // Checking select-all calls `SetItemChecked` on each row, and updating select-all
            // checks row 0; both re-enter this handler, and the flag stops those nested calls from
            // cascading again.
            if (!_suppressUpdateSelectAllItem)
            {
                _suppressUpdateSelectAllItem = true;
                try
                {
                    // Only the visible rows follow select-all; items hidden by the filter keep
                    // their state.
                    if (e.Index == 0)
                    {
                        for (var itemIndex = 1; itemIndex < _checkedListBox.Items.Count; itemIndex++)
                        {
                            _checkedListBox.SetItemChecked(itemIndex, item.Checked);
                        }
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
            // Uses item objects, already updated by the handler. Example: three rows, two checked,
            // and the user checks the third, so all are true and row 0 becomes checked.
            var allChecked = _checkedListBox.Items
                .OfType<CheckedListBoxItem>()
                .Skip(1)
                .All(i => i.Checked);
            _checkedListBox.SetItemChecked(0, allChecked);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void updateOkButton()
        {
            // OK is disabled while the selection matches the original, as judged by
            // `CollectionEqualsWithoutOrder`.
            _okButton.Enabled = !SelectedValues.CollectionEqualsWithoutOrder(_originalValues);
        }

        private void populateCheckedListBox()
        {
            // The placeholder text counts as no filter.
            var filter = _filterTextBox.Text == LocalizableResources.StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString
                ? string.Empty
                : _filterTextBox.Text.Trim();

            // Case-insensitive substring match, so "adm" matches "Administrators".
            IEnumerable<CheckedListBoxItem> items = !string.IsNullOrWhiteSpace(filter)
                ? _items.Where(x => x.Text.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                : _items;

            _isItemsPopulating = true;
            _checkedListBox.Items.Clear();
            // The select-all row appears only when something matches, checked only if every shown
            // item is.
            if (items.Count() > 0)
            {
                _checkedListBox.Items.Add(_selectAllItem, items.All(x => x.Checked));
            }
            items.ForEach(x => _checkedListBox.Items.Add(x, x.Checked));
            _isItemsPopulating = false;
        }

        private void filterTextBox_LostFocus(object sender, EventArgs e)
        {
            // Only fully empty text restores the placeholder; whitespace stays as typed.
            if (_filterTextBox.Text.Length == 0)
            {
                setDefaultFilterTextBoxValue();
            }
        }

        private void filterTextBox_GotFocus(object sender, EventArgs e)
        {
            if (_filterTextBox.Text == LocalizableResources.StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString)
            {
                // Stops clearing the placeholder from triggering a list rebuild.
                _ignoreFilterStringChangedEventRise = true;
                _filterTextBox.Text = string.Empty;
                _filterTextBox.Font = _inputFont;
                _filterTextBox.ForeColor = Color.Black;
                _ignoreFilterStringChangedEventRise = false;
            }
        }

        private void setDefaultFilterTextBoxValue()
        {
            // Stops the placeholder assignment from triggering a list rebuild.
            _ignoreFilterStringChangedEventRise = true;
            _filterTextBox.Text = LocalizableResources.StringResources.ObjectiveTreeViewWithSearch_DefaultSearchString;
            _filterTextBox.Font = _defaultFont;
            _filterTextBox.ForeColor = Color.Gray;
            _ignoreFilterStringChangedEventRise = false;
        }

        /// <summary>
        /// The dialog is its own control.
        /// </summary>
        public Control Control
        {
            get { return this; }
        }
    }
}
