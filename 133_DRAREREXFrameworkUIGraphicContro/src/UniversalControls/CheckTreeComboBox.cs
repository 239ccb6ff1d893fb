/*
 * Combo box over a tree of checkable items, whose text summarises the checked items. A selector
 * supplies that summary, by default the checked items with no checked ancestor. The summary is
 * rebuilt whenever the popup's check item view raises its check-changed event. UpdateCheckedState
 * pushes a check change down to descendants, toggles item button controls, recomputes
 * indeterminate marks on ancestors, and keeps an optional empty item in step with the others.
 * Search text and panel visibility are forwarded to the popup menu made by CreatePopupMenu, and
 * its search event is raised again as SearchTextChanged.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class CheckTreeComboBox : TreeComboBox
    {
        public CheckTreeComboBox(ItemsComparerDelegate comparer = null,
            Func<IEnumerable<CheckTreeItem>> selector = null, string textBox = "ComboBox.Box",
            string button = "ComboBox.DropDownBtn", string popup = "ComboBox.Popup")
            : base(comparer, textBox, button, popup)
        {
            // The default selector calls GetCheckedItems with onlyTopLevel true, so checked
            // descendants of a checked item are not listed separately.
            _selector = selector ?? (() => GetCheckedItems());

            ((CheckItemTreeView)Items).ItemButtonCheckedChanged += items_OnItemButtonCheckedChanged;
        }

        public event EventHandler SearchTextChanged;

        /// <summary>
        /// Subscribers attach directly to the view's event, the same one the constructor uses to
        /// refresh the text.
        /// </summary>
        public event EventHandler ItemButtonCheckedChanged
        {
            add => ((CheckItemTreeView)Items).ItemButtonCheckedChanged += value;
            remove => ((CheckItemTreeView)Items).ItemButtonCheckedChanged -= value;
        }

        public bool UncheckOnDisable
        {
            // Reads as true, and ignores writes, when the popup is not a PopupMenu holding a
            // CheckItemTreeView.
            get =>
                (Popup as PopupMenu)?.Items is CheckItemTreeView checkView
                    ? checkView.UncheckOnDisable
                    : true;
            set
            {
                if ((Popup as PopupMenu)?.Items is CheckItemTreeView checkView)
                    checkView.UncheckOnDisable = value;
            }
        }

        /// <summary>
        /// With onlyTopLevel, an item is dropped if any ancestor is checked: with A and its child B
        /// both checked, only A is returned; without the flag, both are.
        /// </summary>
        public IEnumerable<CheckTreeItem> GetCheckedItems(bool onlyTopLevel = true) =>
            Items.AllItems().OfType<CheckTreeItem>().Where(x => x.IsChecked && (!onlyTopLevel || !ifAnyParentChecked(x)));

        /// <summary>
        /// Определяет, выбран ли любой родительский элемент для задананного.
        /// </summary>
        /// <param name="item">Заданный элемент.</param>
        /// <returns>True если хотя бы один родительский элемент выбран.</returns>
        private bool ifAnyParentChecked(CheckTreeItem item)
        {
            // Walks upward until a checked ancestor is found, or until the chain ends at null or
            // at a parent that is not a CheckTreeItem.
            while (true)
            {
                if (!(item?.ParentItem is CheckTreeItem parent))
                    return false;

                if (parent.IsChecked)
                    return true;

                item = parent;
            }
        }

        public IEnumerable<object> GetCheckedItemsData(bool onlyTopLevel = true) =>
            GetCheckedItems(onlyTopLevel).Select(x => x.Data);

        /// <summary>
        /// Обновляет текст элемента:
        /// если при множественном выборе не выбрано ни одного варианта, текст делается пустым,
        /// если выбран один вариант, отображается его название,
        /// если выбрано больше одного варианта, выбранные элементы группируются по родителю
        /// в формате "родитель: элемент1,элемент2", группы разделяются символом ";".
        /// </summary>
        public void UpdateCheckedItemsText() => UpdateSelectedItemsText(null);

        #region Search

        public string SearchText
        {
            // Gives an empty string when there is no popup.
            get => ((PopupMenu)Popup)?.SearchText ?? string.Empty;
            set
            {
                // Assigns only on a real change, so the popup is not updated with the same search
                // text.
                if (Popup is PopupMenu popup && popup.SearchText != value)
                    popup.SearchText = value;
            }
        }

        public bool ShowSearchPanel
        {
            get => ((PopupMenu)Popup)?.ShowSearchPanel ?? false;
            set
            {
                if (Popup is PopupMenu popup && popup.ShowSearchPanel != value)
                    popup.ShowSearchPanel = value;
            }
        }

        #endregion

        /// <summary>
        /// Элемент, который отмечается, когда не отмечен ни один другой вариант;
        /// при его выборе снимается отметка со всех остальных вариантов.
        /// </summary>
        public DisplayNameValue<string> EmptyItem { get; set; }

        /// <summary>
        /// Call after the given items have changed their check state; null counts as an empty set.
        /// With an empty set, only the final empty-item sync has any effect.
        /// </summary>
        public void UpdateCheckedState(IEnumerable<CheckTreeItem> items = null, bool checkIfAllChildrenChecked = false)
        {
            if (items == null)
                items = Array.Empty<CheckTreeItem>();

            Update(() =>
            {
                if (!EmptyItem.IsEmpty)
                {
                    // If the empty item is among the changed items, it takes over. Checking it
                    // clears every other item and enables their controls again, while unchecking
                    // it is reverted at once. In both cases the rest of the propagation is
                    // skipped.
                    var emptyItem = items.FirstOrDefault(x => x.Data as string == EmptyItem.Value);
                    if (emptyItem != null)
                    {
                        if (emptyItem.IsChecked)
                        {
                            foreach (var item in Items.AllItems().OfType<CheckTreeItem>().Except(new[] {emptyItem}))
                            {
                                item.IsCheckedIndeterminate = false;
                                setCheckedState(item, false);
                                enableItemControls(item, true);
                            }
                        }
                        else
                        {
                            emptyItem.IsChecked = true;
                        }

                        return;
                    }
                }

                // 1. Обрабатываем только те элементы, родитель которых checked:
                //    - выбран родитель, просмотр всех потомков самого верхнего выбранного родителя:
                //      их Enabled (контролы) устанавливается в true
                foreach (var item in items.Where(x => x.ParentItem?.IsChecked == true))
                {
                    // Climbs to the topmost checked ancestor, so controls are enabled again under
                    // that whole subtree and not just under the nearest checked parent.
                    var firstChecked = item;
                    while (firstChecked.ParentItem is CheckTreeItem parent && parent.IsChecked)
                        firstChecked = parent;

                    getChildren(firstChecked).ForEach(x => { enableItemControls(x, true); });
                }

                // 2. Обрабатываем все переданные элементы
                //    - снимаем IndeterminateState и сохраняем всех родителей
                //    - для всех детей снимается IndeterminateState, CheckedState устанавливается как у элемента,
                //      а Enabled (контролы) - противоположно ему
                var realParents = new Stack<CheckTreeItem>();
                foreach (var item in items)
                {
                    item.IsCheckedIndeterminate = false;

                    // Ancestors are pushed once per changed item, so a shared ancestor is
                    // recomputed several times, with the same result each time.
                    for (var parent = item.ParentItem; parent != null; parent = parent.ParentItem)
                        realParents.Push((CheckTreeItem)parent);

                    // Computed before the children are touched, so it reflects their earlier
                    // states. It is true only when requested, when the item is checked, and when
                    // some checkbox-allowed descendant was unchecked.
                    var allChildrenChecked = checkIfAllChildrenChecked &&
                                       item.IsChecked &&
                                       !getChildren(item).All(x => !x.IsCheckboxAllowed || x.IsChecked);
                    foreach (var child in getChildren(item))
                    {
                        child.IsCheckedIndeterminate = false;

                        setCheckedState(child, item.IsChecked);

                        // In that case the direct children keep their controls, while deeper
                        // descendants follow the usual rule of being disabled under a checked
                        // item.
                        if (!allChildrenChecked || !item.Items.Contains(child))
                            enableItemControls(child, !item.IsChecked);
                    }

                    //      при выполнении условия CheckedState = false, а CheckedIndeterminate = true
                    if (allChildrenChecked)
                    {
                        // Descendants are now all checked, and the item itself is shown as
                        // unchecked and indeterminate.
                        item.IsCheckedIndeterminate = true;
                        item.IsChecked = false;
                    }
                }

                // 3. Просмотр сохраненных родителей, установка их CheckedIndeterminateState и CheckedState
                while (realParents.Count > 0)
                {
                    var parent = realParents.Pop();
                    // Each ancestor ends up unchecked and marked indeterminate if any descendant
                    // is checked: one checked leaf out of three gives a partial mark.
                    parent.IsCheckedIndeterminate = getChildren(parent).Any(c => c.IsChecked);
                    setCheckedState(parent, false);
                }

                if (!EmptyItem.IsEmpty)
                {
                    // Last, the empty item, if present in the tree, is checked only when no other
                    // item remains checked.
                    var emptyItem = Find(EmptyItem.Value, false).As<CheckTreeItem>();
                    if (emptyItem != null)
                        emptyItem.IsChecked =
                            !Items.AllItems().OfType<CheckTreeItem>().Except(new[] {emptyItem})
                                .Any(x => x.IsChecked);
                }
            });
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // While the list is open, Space toggles the highlighted item. Marking the event
            // handled tells the base handler it was consumed.
            if (!e.Handled && IsDroppedDown && e.KeyCode == Keys.Space)
            {
                var item = Selected as CheckTreeItem;
                if (item != null && item.IsCheckboxAllowed && item.IsSelectable)
                {
                    item.IsChecked = !item.IsChecked;
                    e.Handled = true;
                }
            }

            base.OnKeyDown(e);
        }

        protected override PopupMenu CreatePopupMenu()
        {
            var popupMenu = new PopupMenu(
                new CheckItemTreeView(false, true, "Button.CheckBox", "Button.ItemsBackground", true)
                    {AutoSize = true, HandleNavigationButtons = false})
            {
                AutoSize = true,
                HideParents = false
            };
            // This subscription is what lets SearchTextChanged reach callers of this control.
            popupMenu.SearchTextChanged += popupMenu_SearchTextChanged;
            return popupMenu;
        }

        /// <summary>
        /// Decides which items the text summarises; it is fixed at construction.
        /// </summary>
        private readonly Func<IEnumerable<CheckTreeItem>> _selector;

        private void popupMenu_SearchTextChanged(object sender, EventArgs e)
        {
            CallHelper.Call(this, SearchTextChanged);
        }

        private void items_OnItemButtonCheckedChanged(object sender, EventArgs e)
        {
            UpdateCheckedItemsText();
        }

        /// <summary>
        /// The passed selection is ignored, and the text comes from the selector. In multi-select
        /// mode with nothing checked, the text is empty. With one item, or none in single-select
        /// mode, FormatSelectedItemText is used, falling back to Selected.
        /// </summary>
        protected override void UpdateSelectedItemsText(IEnumerable<IItem> selectedItems)
        {
            var items = _selector().ToArray();
            if (Items.MultiSelect && items.Length == 0)
            {
                Text = string.Empty;
                return;
            }

            Text = items.Length <= 1
                ? FormatSelectedItemText(items.FirstOrDefault() ?? Selected)
                : formatSelectedItemsText(items);
        }

        private string formatSelectedItemsText(IEnumerable<CheckTreeItem> items)
        {
            // Groups by parent in order of first appearance, and root items get no prefix: B and C
            // under A plus a root item D give "A: B,C;D".
            var groups = items.GroupBy(item => item.ParentItem)
                .Select(group =>
                    (group.Key == null ? "" : group.Key.Text + ": ") +
                    string.Join(",", @group.Select(item => item.Text)));

            return string.Join(";", groups);
        }

        private static void enableItemControls(CheckTreeItem item, bool enabled)
        {
            if (item?.Controls == null)
                return;

            foreach (var control in item.Controls)
            {
                // Only buttons with non-empty text are switched; buttons without text are left as
                // they are.
                if (control is Button button && !button.Text.IsNullOrEmpty())
                    button.IsEnabled = enabled;
            }
        }

        private IEnumerable<CheckTreeItem> getChildren(CheckTreeItem itemTree) =>
            itemTree.AllItems().OfType<CheckTreeItem>().Except(new[] { itemTree });

        private void setCheckedState(CheckTreeItem treeItem, bool isChecked)
        {
            // Skips the assignment when the state already matches.
            if (treeItem.IsChecked == isChecked)
                return;

            treeItem.IsChecked = isChecked;
        }
    }
}
