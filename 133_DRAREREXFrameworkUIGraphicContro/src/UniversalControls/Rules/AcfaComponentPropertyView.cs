/*
 * Edits one string value, stored as a single-element array, through a searchable check-tree combo
 * box fed by the MacroDataSource's AcfaTreeBuilder. A value set from outside goes through
 * FillControls, which either reselects among the loaded items or, when the combo is closed, loads
 * the tree and shows only the matching item. Opening the drop-down loads the full tree under a
 * CancellationDisposable that closing, reopening or Dispose cancels. User selections flow back
 * through combo_ItemSelected, and validity depends on IsEmptyValueAllowed and EmptyItem.
 */
using DRAREREX.Framework.UI.Contracts;
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    [Caption(nameof(StringResources.Rules_Detector))]
    public class AcfaComponentPropertyView : ValuePropertyView<string[]>
    {
        private readonly CheckTreeComboBox _comboBox = new CheckTreeComboBox();
        private bool _emptyValueAllowed = true;

        /// <summary>
        /// Replaced on every open and close, so a load started earlier sees its token cancelled and
        /// discards its result.
        /// </summary>
        private CancellationDisposable _dropDownCancellation = new CancellationDisposable();

        public AcfaComponentPropertyView()
        {
            Caption = StringResources.Rules_Detector;
            EmptyItem = DisplayNameValue<string>.Empty;
            Label.AutoSize = false;
            Label.MinimumSize = new Size(100, 0);
            Label.Padding = new Padding(0, 3, 0, 0);
            _comboBox.ReadOnly = true;
            _comboBox.NeedFilter = true;
            _comboBox.AutoSize = true;
            _comboBox.UncheckOnDisable = false;
            _comboBox.ShowSearchPanel = true;
            _comboBox.ItemSelected += combo_ItemSelected;
            _comboBox.DropDown += combo_DropDown;
            _comboBox.DropDownClosed += combo_DropDownClosed;
            _comboBox.SearchTextChanged +=
                (o, e) => { _comboBox.ApplyFilter(_comboBox.SearchText); };
            var tableLayout = new TableLayout {Padding = LAYOUT_PADDING, ProcessInvisibleItems = true};
            tableLayout.Add(Label, 0, 0);
            tableLayout.Add(ValidationIcon, 1, 0);
            tableLayout.Add(_comboBox, 2, 0, 2, 1);
            Layout = tableLayout;
        }

        /// <summary>
        /// Kept by the combo; when it is not empty it is inserted as the first item and stands for
        /// no value.
        /// </summary>
        public DisplayNameValue<string> EmptyItem
        {
            get => _comboBox.EmptyItem;
            set => _comboBox.EmptyItem = value;
        }

        public bool IsEmptyValueAllowed
        {
            get => _emptyValueAllowed;
            set
            {
                _emptyValueAllowed = value;
                UpdateValidationState();
            }
        }

        public override string GetStatus() => _comboBox.Text;

        public override void Dispose()
        {
            _dropDownCancellation.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Null for any other data source type, and OnSetDataSource then loads nothing.
        /// </summary>
        protected MacroDataSource Source => DataSourceObject as MacroDataSource;

        protected override void OnSetDataSource()
        {
            if (Source == null) return;

            RefillControls(null);
        }

        protected override bool IsThisValid
        {
            get
            {
                // When an empty value is allowed and either no value is set or the combo shows
                // text, the view is valid. Otherwise a real selection
                // other than the empty item is required.
                if (IsEmptyValueAllowed && (Value.IsNullOrEmpty() || !_comboBox.Text.IsNullOrEmpty()))
                {
                    return true;
                }

                return _comboBox.SelectedData != null &&
                       (EmptyItem.IsEmpty || (string) _comboBox.SelectedData != EmptyItem.Value) &&
                       Value != null;
            }
        }

        /// <summary>
        /// A single-element array with the selected string, or null when nothing or the empty item
        /// is selected.
        /// </summary>
        protected override void FillData() => ValueField =
            _comboBox.SelectedData != null &&
            (EmptyItem.IsEmpty || (string) _comboBox.SelectedData != EmptyItem.Value)
                ? new[] {(string) _comboBox.SelectedData}
                : null;

        /// <summary>
        /// While the drop-down is open, or when there is no value, the current items are
        /// reselected; otherwise the tree is loaded and only the matching item is shown. Load
        /// errors are rethrown wrapped.
        /// </summary>
        protected override async Task FillControls()
        {
            if (_comboBox.IsDroppedDown || Value.IsNullOrEmpty())
            {
                updateComboBox(updateComboBoxSelectedItem, true);
            }
            else
            {
                try
                {
                    await setSelectedValueAsync();
                }
                catch (Exception ex)
                {
                    throw new Exception("Error occurred while setting selected value", ex);
                }
            }
        }

        async Task setSelectedValueAsync()
        {
            if (Source == null) return;

            var items = await Source.AcfaTreeBuilder.LoadAcfaItemsAsync();
            // Only Value[0] is looked up; when nothing matches, the combo and the validation state
            // are left as they were.
            var foundItem = items.AllItems().FirstOrDefault(x => (x as TreeItemDescription).Data as string == Value[0]);
            if (foundItem == null)
                return;

            // The closed combo then holds just the stored item, which is enough to show its text.
            updateComboBox(() =>
            {
                _comboBox.Items.Clear();
                _comboBox.Items.Add(foundItem);
                _comboBox.Items.Selected = _comboBox.Items.First();
                _comboBox.UpdateCheckedItemsText();
            }, true);
        }

        /// <summary>
        /// Adds the empty item at the top level if it is missing, selects the stored value or else
        /// the empty item, and expands the selected node's ancestors. Example: EmptyItem value ""
        /// with ValueField null selects "".
        /// </summary>
        void updateComboBoxSelectedItem()
        {
            if (!EmptyItem.IsEmpty && _comboBox.Items.All(x => !EmptyItem.Value.Equals(x.Data)))
            {
                createAndAddEmptyItem();
            }

            _comboBox.SelectedData = EmptyItem.IsEmpty || !ValueField.IsNullOrEmpty()
                ? ValueField?.FirstOrDefault()
                : EmptyItem.Value;
            _comboBox.UpdateCheckedItemsText();

            var selectedValue = ValueField?.FirstOrDefault();
            if (selectedValue != null)
            {
                var checkTreeItem = _comboBox.Items.OfType<IItem>()
                    .AllItems()
                    .OfType<CheckTreeItem>()
                    .FirstOrDefault(x => selectedValue.Equals(x.Data as string));
                expandParents(checkTreeItem);
            }
        }

        void expandParents(CheckTreeItem item)
        {
            if (item == null)
            {
                return;
            }

            // Walks up while the parent is a TreeItem; the first parent of another type ends the
            // walk.
            for (TreeItem treeItem = item.ParentItem as TreeItem; treeItem != null; treeItem = treeItem.ParentItem as TreeItem)
            {
                treeItem.IsExpanded = true;
            }
        }

        void createAndAddEmptyItem()
        {
            if (EmptyItem.IsEmpty) return;

            _comboBox.Items.Insert(0, new TreeItemDescription
            {
                Text = EmptyItem.DisplayName,
                Data = EmptyItem.Value
            });
        }

        private void combo_ItemSelected(object o, EventArgs e)
        {
            // Selections made while the combo is updating come from code and are not written back.
            if (_comboBox.IsUpdating)
            {
                return;
            }
            RefillData();
            UpdateValidationState();
        }

        private void combo_DropDown(object sender, EventArgs e)
        {
            // Cancels a load still running from an earlier open; the new load is not awaited, so
            // it handles its own errors.
            _dropDownCancellation.Dispose();
            _dropDownCancellation = new CancellationDisposable();
            loadAcfaItemsAsync(_dropDownCancellation.Token);
        }

        private void combo_DropDownClosed(object sender, EventArgs e)
        {
            // Keeps a load that finishes after close from refilling the combo, and clears the
            // search for the next open.
            _dropDownCancellation.Dispose();
            _dropDownCancellation = new CancellationDisposable();
            _comboBox.SearchText = string.Empty;
        }

        async Task loadAcfaItemsAsync(CancellationToken token)
        {
            // The combo stays disabled during the load and is re-enabled in finally unless the
            // view was disposed.
            _comboBox.IsEnabled = false;
            try
            {
                var items = await Source.AcfaTreeBuilder.LoadAcfaItemsAsync(token);

                if (token.IsCancellationRequested || IsDisposed) return;

                // Rebuilds the items, reselects the stored value and reapplies the current search
                // filter in one Update call.
                _comboBox.Update(() =>
                {
                    _comboBox.CreateItems(items);
                    updateComboBoxSelectedItem();
                    _comboBox.ApplyFilter(_comboBox.SearchText);
                });
            }
            catch (OperationCanceledException)
            {
                // ignored
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(loadAcfaItemsAsync));
            }
            finally
            {
                if (!IsDisposed)
                {
                    _comboBox.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Failures are logged, not thrown; with updateIcon the validation state is refreshed even
        /// if the action failed.
        /// </summary>
        private void updateComboBox(Action action, bool updateIcon = false)
        {
            try
            {
                _comboBox.Update(action);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error occurred while processing update");
            }
            finally
            {
                if (updateIcon)
                {
                    UpdateValidationState();
                }
            }
        }

        static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<AcfaComponentPropertyView>();
    }
}
