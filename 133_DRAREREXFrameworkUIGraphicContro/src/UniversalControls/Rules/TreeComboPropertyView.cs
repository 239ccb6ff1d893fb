/*
 * Base view that shows a label, a validation icon and a filterable tree combo box bound to a value
 * of type T. Items stores a snapshot of the tree and flags the combo for rebuilding. FillControls
 * rebuilds the combo when flagged, selects the node matching the value, and copies the selection
 * back into the value. Selection events copy the chosen node's data into the value and refresh
 * data and validation. Subclasses supply items and may reload them on drop-down.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class TreeComboPropertyView<T> : ValuePropertyView<T>
    {
        private readonly TreeComboBox _combo = new TreeComboBox { NeedSelection = true, NeedFilter = true, };
        private IEnumerable<TreeItemDescription> _itemsField;
        private readonly bool _isCheckEmpty;
        /// <summary>
        /// Set by Items and cleared by FillControls, so the combo is rebuilt only after new items
        /// arrive.
        /// </summary>
        private bool _populateComboBox;

        /// <summary>
        /// When false, the combo does not require a selection while the value is empty.
        /// </summary>
        protected bool NeedSelectionWhenNoValue { get; set; } = true;

        /// <summary>A null value, or an empty text, is no value.</summary>
        private static bool HasValue(T value) => value is string text ? !string.IsNullOrEmpty(text) : value != null;

        public TreeComboPropertyView()
        {
            var layout = new TableLayout { Padding = LAYOUT_PADDING };

            Label.AutoSize = false;
            layout.Add(Label, 0, 0);
            Label.MinimumSize = new global::System.Drawing.Size(100, 0);
            Label.Padding = new global::System.Windows.Forms.Padding(0, 3, 0, 0);

            layout.Add(ValidationIcon, 1, 0);

            _combo.ItemSelected += combo_ItemSelected;
            _combo.DropDown += combo_DropDown;
            layout.Add(_combo, 2, 0, 2, 1);

            layout.ProcessInvisibleItems = true;

            Layout = layout;
        }

        public override string GetStatus() => _combo.Text;

        public IEnumerable<TreeItemDescription> Items
        {
            set
            {
                if (value == null)
                    return;
                // An equal sequence is skipped so that reloading the same tree does not clear and
                // rebuild the combo.
                if (_itemsField != null && _itemsField.SequenceEqual(value))
                    return;

                _itemsField = value.ToArray();

                _populateComboBox = true;

                RefillControls();
            }
        }

        private void combo_ItemSelected(object o, EventArgs e)
        {
            // Ignores selection events raised while the combo itself is updating.
            if (_combo.IsUpdating)
                return;

            syncValueFromSelection();
            RefillData();
            UpdateValidationState();
        }
        /// <summary>
        /// The awaited work is wrapped in try/catch because no caller can observe an exception from
        /// an async void event handler; failures are logged instead.
        /// </summary>
        private async void combo_DropDown(object o, EventArgs e)
        {
            try
            {
                await OnDropDownAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(combo_DropDown));
            }
        }

        protected virtual Task OnDropDownAsync() => Task.CompletedTask;

        protected override Task FillControls()
        {
            // NeedSelection is switched off while items are rebuilt and selected, then restored
            // only when NeedSelectionWhenNoValue is set or a value exists.
            var needSelection = _combo.NeedSelection;
            if (needSelection)
                _combo.NeedSelection = false;

            if (_populateComboBox)
            {
                _populateComboBox = false;
                _combo.Items.Clear();
                _combo.Items.CreateItems(_itemsField);
            }

            if (HasValue(ValueField))
            {
                _combo.Selected = _combo.Find(ValueField, false);
            }
            else
            {
                _combo.Selected = null;
            }

            // Clears leftover text when there is neither a value nor a selected node.
            if (!HasValue(ValueField) && _combo.Selected == null)
                _combo.Text = string.Empty;

            if (needSelection)
            {
                if (NeedSelectionWhenNoValue || HasValue(ValueField))
                    _combo.NeedSelection = true;
            }

            syncValueFromSelection();
            UpdateValidationState();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only a selectable ListItem with non-null Data changes the value; any other selection
        /// leaves the value as it was.
        /// </summary>
        private void syncValueFromSelection()
        {
            if (_combo.Selected is ListItem listItem && listItem.IsSelectable)
            {
                if (listItem.Data != null)
                {
                    ValueField = (T)listItem.Data;
                }
            }
        }

        protected override bool IsThisValid => !_isCheckEmpty || _combo.SelectedData != null;

        protected override void FillData() => syncValueFromSelection();

        public override object DataSource
        {
            set
            {
                // Reference inequality: assigning a different source closes an open popup before
                // the base stores it.
                if (DataSource != value)
                    _combo.HidePopup();
                base.DataSource = value;
            }
        }
    }
}
