/*
 * Base for filters that let the user tick several values of an enum in a read-only multi-select
 * combo box with a leading select-all item. Subclasses supply the label, read and write the
 * selected values as int arrays, and may name an unknown value, which is listed last instead of
 * among the sorted values. The constructor builds the layout and fills the items from
 * GetSelectedValues, and FillControls pushes the stored values into the combo. Every check change,
 * and FillData, writes the checked values back through SetSelectedValues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
    internal abstract class EnumMultiSelectPropertyView<TParameter, TEnum> : ArchiveSearchPropertyView<TParameter> 
        where TParameter : SerializableParameter
        where TEnum : struct, global::System.Enum
    {
        /// <summary>
        /// Marks the select-all item. It is compared by reference through object casts, so the
        /// item's Data must hold this same constant instance.
        /// </summary>
        private const string SelectAllItemId = "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]";

        protected abstract string LabelText { get; }
        protected abstract int[] GetSelectedValues();
        protected abstract void SetSelectedValues(int[] values);
        protected abstract void ClearFilterValue();
        protected abstract TEnum? UnknownValue { get; }

        private readonly SpecialItemComboBox _comboBox = new SpecialItemComboBox();

        protected EnumMultiSelectPropertyView()
        {
            initializeComponents();

            fillComboBox();
        }

        protected override void OnBeforeRemoved(bool byRemoveButton)
        {
            base.OnBeforeRemoved(byRemoveButton);

            // The filter value is cleared only when the view is removed through the remove button.
            if (byRemoveButton)
                ClearFilterValue();
        }

        protected override Task FillControls()
        {
            base.FillControls();

            // A null array from GetSelectedValues makes the whole chain null through ?.; otherwise
            // each int is turned back into a TEnum.
            _comboBox.Items.MultipleSelectedData = GetSelectedValues()
                ?.Select(item => (TEnum)Enum.ToObject(typeof(TEnum), item))
                .Cast<Object>()
                .Where(obj => obj != null);

            // Writes the same values back, and the subclasses' SetSelectedValues also copies them
            // into Source.Filter.
            SetSelectedValues(GetSelectedValues());

            return Task.CompletedTask;
        }

        protected override void FillData()
        {
            base.FillData();

            updateParameter();
        }

        private void initializeComponents()
        {
            var layout = new BoxLayout();

            var label = new Label { Text = this.LabelText };

            _comboBox.Items.MultiSelect = true;
            _comboBox.ReadOnly = true;
            _comboBox.Margin = new global::System.Windows.Forms.Padding(10, 2, 2, 2);
            _comboBox.Items.ItemCheckedChanged += comboBoxItem_ItemCheckedChanged;
            // Each combo entry becomes a CheckListItem whose first check state comes from the
            // ItemDescription's Checked flag.
            _comboBox.Items.SetItemConstructor(o =>
            {
                var item = o as ItemDescription;
                return new CheckListItem(false) { IsChecked = item.Checked };
            });
            
            layout.Items.Add(label);
            layout.Items.Add(_comboBox);

            Layout = layout;
        }

        private void fillComboBox()
        {
            // The selectable values leave out the unknown value and are sorted by their localized
            // text.
            var allSelectableValues = Enum.GetValues(typeof(TEnum))
                .Cast<TEnum>()
                .Where(item => !UnknownValue.HasValue || !item.Equals(UnknownValue.Value))
                .OrderBy(item => item.EnumToLocalizedString())
                .ToList();

            // This runs from the constructor, where GetSelectedValues may return null; that case
            // counts as nothing selected.
            var selectedValues = GetSelectedValues()?.ToList() ?? new List<int>();

            // Select-all starts checked only if every listed value is selected, and the unknown
            // value too when there is one. With values A and B, unknown U, and only A and B
            // selected, it starts unchecked.
            var selectAllItem = new ItemDescription(
                LocalizableResources.StringResources.Global_SelectAll,
                SelectAllItemId,
                string.Empty)
            {
                Checked = allSelectableValues.All(e => selectedValues.Contains(Convert.ToInt32(e)))
                && (!UnknownValue.HasValue || selectedValues.Contains(Convert.ToInt32(UnknownValue.Value)))
            };
            _comboBox.Items.Add(selectAllItem);
            _comboBox.RegisterSpecialItem(SelectAllItemId);


            foreach (var value in allSelectableValues)
            {
                _comboBox.Items.Add(
                    new ItemDescription(
                        value.EnumToLocalizedString(),
                        value,
                        string.Empty)
                    {
                        Checked = selectedValues.Contains(Convert.ToInt32(value))
                    });
            }

            // The unknown value goes last, after the sorted values.
            if (UnknownValue.HasValue)
            {
                _comboBox.Items.Add(
                    new ItemDescription(
                        UnknownValue.Value.EnumToLocalizedString(),
                        UnknownValue.Value,
                        string.Empty)
                    {
                        Checked = selectedValues.Contains(Convert.ToInt32(UnknownValue.Value))
                    });
            }
        }

        private void comboBoxItem_ItemCheckedChanged(object sender, EventArgs args)
        {
            if (sender is CheckListItem checkListItem)
            {
                updateSelectAllItemStatus(checkListItem);
                updateParameter();
            }
        }

        private void updateSelectAllItemStatus(CheckListItem checkListItem)
        {
            // Found by reference match on Data. If it is not found, neither branch below changes
            // anything.
            var selectAllItem = _comboBox.Items.FirstOrDefault(item => item.Data == (object)SelectAllItemId) as CheckListItem;

            bool IsValidTargetItem(CheckListItem item) => item != selectAllItem;
            // Toggling select-all sets IsSelected on every other item, the unknown one included.
            if (checkListItem == selectAllItem)
            {
                var selectAllItemChecked = checkListItem.IsSelected;

                var validItems = _comboBox.Items.OfType<CheckListItem>().ToList();
                foreach (var item in validItems)
                {
                    if (!IsValidTargetItem(item))
                        continue;

                    item.IsSelected = selectAllItemChecked;
                }
            }
            else if (selectAllItem != null)
            {
                var areAllOtherItemsSelected = _comboBox.Items
                    .OfType<CheckListItem>()
                    .Where(IsValidTargetItem)
                    .All(item => item.IsSelected);

                // The handler is detached while select-all follows the other items, so if the
                // assignment raises ItemCheckedChanged it is not taken as a select-all click that
                // resets every item.
                _comboBox.Items.ItemCheckedChanged -= comboBoxItem_ItemCheckedChanged;
                selectAllItem.IsSelected = areAllOtherItemsSelected;
                _comboBox.Items.ItemCheckedChanged += comboBoxItem_ItemCheckedChanged;
            }
        }

        private void updateParameter()
        {
            // Collects the selected items other than select-all, in combo order, and converts each
            // item's Data, a boxed TEnum, to int.
            var selectedValues = _comboBox.Items
                .OfType<CheckListItem>()
                .Where(item => item.IsSelected && item.Data != (object)SelectAllItemId)
                .Select(item => Convert.ToInt32((TEnum)item.Data))
                .ToArray();

            SetSelectedValues(selectedValues);
        }
    }
}
