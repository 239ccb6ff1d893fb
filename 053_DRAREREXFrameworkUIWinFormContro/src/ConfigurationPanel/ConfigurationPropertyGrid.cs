/*
 * A property grid for configuration objects that adds Tab and Shift+Tab navigation that skips
 * read-only rows, keeps selection and expansion across Refresh, and can size itself to its rows.
 * Keyboard events come from an IKeyboardDriver resolved through the service locator once the
 * handle exists. KeyDown moves the selection over the flat list built by findItems, and the _first
 * and _last flags, recomputed on every selection change, let Tab leave the grid at either end.
 * Refresh records expanded label paths and the selected item's path before the base refresh and
 * re-applies them afterwards by matching labels. Tree walks catch ObjectDisposedException and
 * treat a disposed item as not found.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Keyboard;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.Framework.UI.WinFormControls.CustomPropertyGrid;
    using DRAREREX.Framework.Utility;
    using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.Framework.Utility.Portability;

    public class ConfigurationPropertyGrid : PropertyGridWithCustomScrollBar
    {
        /// <summary>
        /// Row height in pixels used by AdjustFullHeight for each counted row.
        /// </summary>
        private const int DEFAULT_ROW_HEIGHT = 16;
        /// <summary>
        /// Last selection made by moving from one item to another; OnPropertyValueChanged reselects
        /// its counterpart after a value edit.
        /// </summary>
        private GridItem _oldSelectedGridItem;
        private IKeyboardDriver _keyboard;
        private Timer _timer;
        /// <summary>
        /// True when the selected item is the first entry of the navigation list, so Shift+Tab is
        /// left unhandled and moves focus out of the grid.
        /// </summary>
        private bool _first;
        /// <summary>
        /// True when the selected item is the last entry of the navigation list, so a plain Tab is
        /// left unhandled.
        /// </summary>
        private bool _last;
        /// <summary>
        /// Set when KeyDown handled a Tab while Shift was held; KeyUp then starts the polling
        /// timer.
        /// </summary>
        private bool _shiftKeyDownPressed;

        /// <summary>
        /// Задает порядок сортировки свойств: в категориях или по алфавиту
        /// </summary>
        /// <param name="propertySort">порядок сортировки свойств</param>
        public void SetPropertySort(PropertySort propertySort)
        {
            if (PropertySort == propertySort)
                return;

            // When the grid has focus or is already disabled, the sort is applied directly without
            // toggling Enabled.
            if (Focused || !Enabled)
            {
                PropertySort = propertySort;
                return;
            }

            // Otherwise the grid is disabled around the change, and the finally block leaves it
            // enabled even if the assignment throws.
            try
            {
                Enabled = false;

                PropertySort = propertySort;
            }
            finally
            {
                Enabled = true;
            }
        }

        /// <summary>
        /// Устанавливает высоту элемента управления в зависимости от количества свойств
        /// </summary>
        public void AdjustFullHeight()
        {
            var rootGridItem = getRootGridItem(SelectedGridItem);
            if (rootGridItem == null)
                return;

            // Starts from a fixed allowance that differs between Unix and other platforms.
            var rowCount = PortabilityUtils.IsRunUnderUnix ? 40 : 50;

            foreach (GridItem gridItem in rootGridItem.GridItems)
            {
                // Only direct children of the root that have a descriptor count. Each adds one row
                // plus one per direct child, whether or not it is expanded. Example on Windows:
                // three properties with no children give 50 + 3*16 = 98, and Height becomes 98 +
                // 16 = 114.
                if (gridItem.PropertyDescriptor == null) continue;
                rowCount += DEFAULT_ROW_HEIGHT * (1 + gridItem.GridItems.Count);
            }

            Height = rowCount + DEFAULT_ROW_HEIGHT;
        }

        #region overrides

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            // In design mode no keyboard driver or timer is created, so the navigation handlers
            // are never attached.
            if (this.IsDesignMode()) return;

            _keyboard = DependencyInjector.ServiceLocator.GetInstance<IKeyboardDriver>();
            _keyboard.KeyDown += keyboard_KeyDown;
            _keyboard.KeyUp += keyboard_KeyUp;

            // Polls every 100 ms once KeyUp starts it after a Shift+Tab, until Shift is released.
            _timer = new Timer()
            {
                Interval = 100,
            };
            _timer.Tick += timer_Tick;
        }

        protected override void Dispose(bool disposing)
        {
            // The timer exists only if the handle was created outside design mode.
            if (_timer != null)
            {
                _timer.Tick -= timer_Tick;
                _timer.Dispose();
            }
            _keyboard = DependencyInjector.ServiceLocator.GetInstance<IKeyboardDriver>();
            if (_keyboard != null)
            {
                _keyboard.KeyDown -= keyboard_KeyDown;
                _keyboard.KeyUp -= keyboard_KeyUp;
            }

            base.Dispose(disposing);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Each tick first pulls focus back into the grid; the Shift check waits for a later
            // tick.
            if (!ContainsFocus)
            {
                Focus();
                return;
            }

            // Once Shift is released, polling stops and a Tab is sent. The keyboard handlers are
            // detached during SendWait so keyboard_KeyDown does not intercept the synthetic Tab.
            if ((Control.ModifierKeys & Keys.Shift) == 0)
            {
                _timer.Stop();
                _shiftKeyDownPressed = false;
                _keyboard.KeyDown -= keyboard_KeyDown;
                _keyboard.KeyUp -= keyboard_KeyUp;
                SendKeys.SendWait("{TAB}");
                _keyboard.KeyDown += keyboard_KeyDown;
                _keyboard.KeyUp += keyboard_KeyUp;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            // Ctrl+C without Alt is swallowed: returning true marks it handled, so the base grid
            // never processes it. Ctrl+Alt+C still reaches the base.
            bool isCtlC = (keyData & Keys.KeyCode) == Keys.C && (keyData & Keys.Control) == Keys.Control;
            bool isAlt = (keyData & (Keys.Alt)) == (Keys.Alt);
            if (isCtlC && !isAlt)
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void keyboard_KeyUp(object sender, KeyEventArgs e)
        {
            // Acts only after KeyDown handled a Tab with Shift held.
            if (!_shiftKeyDownPressed) return;

            Focus();
            _timer.Start();
        }

        private void keyboard_KeyDown(object sender, KeyEventArgs e)
        {
            if (!ContainsFocus) return;
            // Ignored unless the key is Tab. A plain Tab on the last row and Shift+Tab on the
            // first row fall through to default focus movement.
            if (e.KeyCode != Keys.Tab || !e.Shift && _last || e.Shift && _first) return;
            _shiftKeyDownPressed = e.Shift;
            // Marking the key handled and suppressed keeps the grid's own Tab handling from also
            // moving the selection.
            e.Handled = true;
            e.SuppressKeyPress = true;
            var item = SelectedGridItem;
            if (item == null)
                return;

            var rootItem = getRootGridItem(item);
            if (rootItem == null)
                return;

            var gridItems = new List<GridItem>();
            findItems(rootItem, gridItems);
            int index = gridItems.IndexOf(item);
            // Steps forward or back past read-only rows. Example: the list is A, B (read-only), C
            // with A selected; Tab moves the index 0 to 1, B is read-only, 1 to 2, C is editable
            // and is selected. If every row in that direction is read-only, the loop stops on the
            // last or first row and selects it anyway.
            if (!e.Shift)
                while (index < gridItems.Count - 1
                  && gridItems[++index].PropertyDescriptor.IsReadOnly)
                {
                }
            else
                while (index > 0
                  && gridItems[--index].PropertyDescriptor.IsReadOnly)
                {
                }
            // IndexOf gives -1 when the selection is not in the list. With Shift the index stays
            // -1 and nothing changes; without Shift, -1 advances to the first editable row.
            if (index < 0)
                return;
            SelectedGridItem = gridItems[index];
        }

        /// <summary>
        /// Flattens the tree in display order. Root and category items contribute only their
        /// children. Property items are added themselves, and their children are added only when
        /// the item is expanded. Other item types are skipped.
        /// </summary>
        private void findItems(GridItem item, List<GridItem> gridItems)
        {
            switch (item.GridItemType)
            {
                case GridItemType.Category:
                case GridItemType.Root:
                    foreach (GridItem gridItem in item.GridItems)
                    {
                        findItems(gridItem, gridItems);
                    }
                    break;

                case GridItemType.Property:
                    gridItems.Add(item);
                    if (!item.Expanded)
                        return;
                    foreach (GridItem gridItem in item.GridItems)
                    {
                        findItems(gridItem, gridItems);
                    }
                    break;
            }
        }

        /// <summary>
        /// Пытается выделить свойство 'Отображаемое имя' (DisplayName)
        /// </summary>
        public void SelectDefaultItem()
        {
            var selectedItem = SelectedGridItem;
            if (selectedItem == null)
                return;

            var item = getRootGridItem(selectedItem);
            if (item == null)
                return;

            tryToSelectDisplayNameItem(item);
        }

        protected override void OnSelectedGridItemChanged(SelectedGridItemChangedEventArgs e)
        {
            // Saved only when the selection moves between two items, not when it is first set or
            // cleared.
            if (shouldSaveGridItem(e))
                _oldSelectedGridItem = e.NewSelection;

            base.OnSelectedGridItemChanged(e);

            if (e.NewSelection != null)
            {
                var item = e.NewSelection;

                var rootItem = getRootGridItem(item);
                if (rootItem == null) return;

                var gridItems = new List<GridItem>();
                findItems(rootItem, gridItems);
                int index = gridItems.IndexOf(item);
                // Recomputed for each new selection so KeyDown knows whether Tab should leave the
                // grid.
                _first = index == 0;
                _last = index == gridItems.Count - 1;
            }
        }

        protected override void OnSelectedObjectsChanged(EventArgs e)
        {
            // Recomputed whenever the selected object changes, before the base handler runs;
            // ExpandCategoriesExceptCollapsedByDefault reads the result.
            _categoriesToCollapse = getCategoriesToCollapse();

            base.OnSelectedObjectsChanged(e);
        }

        protected override void OnPropertyValueChanged(PropertyValueChangedEventArgs e)
        {
            if (_oldSelectedGridItem != null)
            {
                // Items may have been rebuilt by the value change, so the old item is located
                // again by its labels rather than reused.
                GridItem gridItem = findGridItem(_oldSelectedGridItem);
                if (gridItem != null)
                {
                    SelectedGridItem = gridItem;

                    // фокусируемся на новом выбранном элементе
                    Select();
                }
            }
            base.OnPropertyValueChanged(e);
        }
        #endregion overrides

        #region private

        private static bool shouldSaveGridItem(SelectedGridItemChangedEventArgs e)
        {
            return e.OldSelection != null && e.NewSelection != null;
        }

        /// <summary>
        /// Matches by labels: it takes each direct child of the root labelled like the old item's
        /// parent, then returns the first child of those labelled like the old item. Returns null
        /// when nothing is selected, nothing matches or an item is disposed.
        /// </summary>
        private GridItem findGridItem(GridItem itemToFind)
        {
            var selectedItem = SelectedGridItem;
            if (selectedItem != null)
            {
                var rootItem = getRootGridItem(selectedItem);
                if (rootItem == null)
                    return null;

                try
                {
                    foreach (var item in getItemsWithLabel(itemToFind.Parent.Label, rootItem))
                    {
                        var gridItems = getItemsWithLabel(itemToFind.Label, item);
                        if (gridItems.Count > 0)
                            return gridItems[0];
                    }
                }
                catch (ObjectDisposedException) { }
            }
            
            return null;
        }

        private IList<GridItem> getItemsWithLabel(string label, GridItem rootItem)
        {
            var items = new List<GridItem>();
            foreach (GridItem item in rootItem.GridItems)
            {
                try
                {
                    if (item.Label == label)
                        items.Add(item);
                }
                catch (ObjectDisposedException){ }
            }

            return items;
        }

        /// <summary>
        /// Climbs Parent links to the top; null input gives null, and a disposed item gives null.
        /// </summary>
        private GridItem getRootGridItem(GridItem item)
        {
            try
            {
                return item?.Parent == null
                    ? item
                    : getRootGridItem(item.Parent);
            }
            catch (ObjectDisposedException) 
            {
                return null;
            }
        }

        /// <summary>
        /// Depth-first search for the first item whose descriptor name converts to
        /// PropertyName.DisplayName; that item is selected and the search stops.
        /// </summary>
        private bool tryToSelectDisplayNameItem(GridItem rootItem)
        {
            foreach (GridItem gridItem in rootItem.GridItems)
            {
                if (gridItem.PropertyDescriptor != null && (PropertyName)gridItem.PropertyDescriptor.Name == PropertyName.DisplayName)
                {
                    gridItem.Select();
                    return true;
                }
                if (tryToSelectDisplayNameItem(gridItem)) return true;
            }
            return false;
        }

        /// <summary>
        /// Children of the topmost ancestor of the selection, or an empty sequence when nothing is
        /// selected.
        /// </summary>
        public IEnumerable<GridItem> GetRootChildItems()
        {
            var item = SelectedGridItem;

            if (item == null)
            {
                return Enumerable.Empty<GridItem>();
            }
            while (item.Parent != null)
            {
                item = item.Parent;
            }
            return item.GridItems.Cast<GridItem>();
        }

        public override void Refresh()
        {
            // Layout stays suspended across the whole save, refresh and restore sequence; the
            // finally block resumes it even if a step throws.
            SuspendLayout();
            try
            {
                string gridItemPath = null;
                if (SelectedGridItem != null)
                {
                    gridItemPath = getGridItemPath(SelectedGridItem);
                }

                var expandedPaths = new HashSet<string>();
                // Expanded items are keyed by their labels joined with "/", starting below the
                // root.
                collectItemsState(GetRootChildItems(), new List<string>(), expandedPaths);

                base.Refresh();

                // Restoring expansion is skipped when nothing was expanded before the refresh.
                if (expandedPaths.Any())
                {
                    restoreItemsState(GetRootChildItems(), new List<string>(), expandedPaths);
                }

                if (!gridItemPath.IsNullOrEmpty())
                {
                    restoreSelectedItem(GetRootChildItems(), gridItemPath);
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Builds the selection's label path from the top down, excluding the root, and stops
        /// climbing at the first ancestor with an empty label. Example: property "Width" under
        /// category "Layout" gives "Layout/Width". Returns null for an item with no label or when
        /// an item is disposed.
        /// </summary>
        protected string getGridItemPath(GridItem item)
        {
            if (item == null || item.Label.IsNullOrEmpty())
                return null;

            var path = new List<string>();
            var current = item;
            try
            {
                while (current != null && !current.Label.IsNullOrEmpty())
                {
                    if (current.GridItemType != GridItemType.Root)
                    {
                        path.Insert(0, current.Label);
                    }
                    current = current.Parent;
                }
                return path.Count > 0 ? string.Join("/", path) : null;
            }
            catch (ObjectDisposedException) 
            {
                return null;
            }
        }

        protected void restoreSelectedItem(IEnumerable<GridItem> items, string targetPath)
        {
            if (targetPath.IsNullOrEmpty())
                return;

            // The path is split on '/' and matched level by level from the top-level items.
            var pathParts = targetPath.Split('/');
            var targetItem = findItemByPath(items, pathParts, 0);
            if (targetItem != null)
            {
                try
                {
                    SelectedGridItem = targetItem;
                }
                catch (ObjectDisposedException){ }
            }
        }

        /// <summary>
        /// Returns the first item matching every label in turn. If one matching branch fails deeper
        /// down, later siblings with the same label are still tried. Returns null once depth passes
        /// the last part or when nothing matches.
        /// </summary>
        protected GridItem findItemByPath(IEnumerable<GridItem> items, string[] pathParts, int depth)
        {
            if (depth >= pathParts.Length) return null;

            var currentLabel = pathParts[depth];
            foreach (var item in items)
            {
                try
                {
                    if (item.Label != currentLabel)
                        continue;

                    if (depth == pathParts.Length - 1)
                    {
                        return item;
                    }

                    if (item.GridItems != null && item.GridItems.Count > 0)
                    {
                        var found = findItemByPath(item.GridItems.Cast<GridItem>(), pathParts, depth + 1);
                        if (found != null)
                            return found;
                    }
                }
                catch (ObjectDisposedException){ }
            }

            return null;
        }

        /// <summary>
        /// Records only expanded items with labels, and descends only into expanded items, so an
        /// expanded child under a collapsed parent is not recorded.
        /// </summary>
        protected virtual void collectItemsState(IEnumerable<GridItem> items, List<string> currentPath, HashSet<string> expandedPaths)
        {
            foreach (var item in items)
            {
                try
                {
                    if (!item.Expanded || item.Label.IsNullOrEmpty())
                        continue;

                    var newPath = new List<string>(currentPath) { item.Label };
                    var pathKey = string.Join("/", newPath);
                    expandedPaths.Add(pathKey);

                    if (item.GridItems?.Count > 0)
                    {
                        collectItemsState(item.GridItems.Cast<GridItem>(), newPath, expandedPaths);
                    }
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Expands each item whose label path was recorded, then recurses into it; children of
        /// items that were not recorded are not visited.
        /// </summary>
        protected virtual void restoreItemsState(IEnumerable<GridItem> items, List<string> currentPath, HashSet<string> expandedPaths)
        {
            foreach (var item in items)
            {
                try
                {
                    if (item.Label.IsNullOrEmpty())
                        continue;

                    var newPath = new List<string>(currentPath) { item.Label };
                    var pathKey = string.Join("/", newPath);
                    if (expandedPaths.Contains(pathKey))
                    {
                        item.Expanded = true;
                        if (item.GridItems != null && item.GridItems.Count > 0)
                        {
                            restoreItemsState(item.GridItems.Cast<GridItem>(), newPath, expandedPaths);
                        }
                    }
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Names of categories marked CollapsedByDefault. The set is empty when the selected object
        /// is not an IUnitTypeDescriptor or has no categories.
        /// </summary>
        private HashSet<string> getCategoriesToCollapse()
        {
            return SelectedObject is IUnitTypeDescriptor selectedObjectIDescriptor ?
                selectedObjectIDescriptor.Categories?.Where(c => c.CollapsedByDefault).Select(c => c.Name).ToHashSet() ?? new HashSet<string>()
                : new HashSet<string>();
        }

        /// <summary>
        /// Разворачивает все категории оставляя свернутыми категории со свойством CollapsedByDefault == true
        /// </summary>
        public void ExpandCategoriesExceptCollapsedByDefault()
        {
            var item = SelectedGridItem;
            if (item == null)
                return;

            var rootItem = getRootGridItem(item);
            if (rootItem == null)
                return;

            foreach (GridItem category in rootItem.GridItems)
            {
                if (category.GridItemType == GridItemType.Category)
                {
                    // Labels are trimmed before the lookup. Only collapsed categories are
                    // expanded, and none is collapsed here, so a listed category that is already
                    // open stays open.
                    if ((_categoriesToCollapse.Count == 0 || !_categoriesToCollapse.Contains(category.Label.Trim())) && category.Expanded == false)
                    {
                        category.Expanded = true;
                    }
                }
            }
        }
        public void CollapseAllGridItems()
        {
            // On Unix only the root's direct children are collapsed; elsewhere the base
            // implementation is used.
            if (PortabilityUtils.IsRunUnderUnix)
            {
                GetRootChildItems().ForEach(i => i.Expanded = false);
            } 
            else
            {
                base.CollapseAllGridItems();
            }
        }

        #endregion private


        /// <summary>
        /// Key = CategoryName or Item label
        /// </summary>
        private HashSet<string> _categoriesToCollapse = new HashSet<string>();

        /// <summary>
        /// Finds grid item (property descriptor) that should be equal to propertyAccessPoint\propertyAccessPoint.
        /// </summary>
        /// <param name="accessPoint">Property access point (base-string\based string)</param>
        /// <returns>Returns GridItem instance if item found. Otherwise - null.</returns>
        public GridItem FindGridItemByAccessPoint(string accessPoint)
        {
            // Returns null when no access point is given or nothing is selected, since the root is
            // reached through the selection.
            if (accessPoint.IsNullOrEmpty() || SelectedGridItem == null)
                return null;

            var rootItem = getRootGridItem(SelectedGridItem);
            if (rootItem == null)
                return null;

            // Returns the first item, in the order Traverse yields them, whose descriptor carries
            // the access point.
            return rootItem
                .Traverse()
                .FirstOrDefault(item => isItemWithAccessPoint(item, accessPoint));            
        }

        private bool isItemWithAccessPoint(GridItem item, string accessPoint)
        {
            try
            {
                // A match needs the full chain: a PropertyDescriptorWrapper wrapping an
                // IUnitPropertyDescriptor whose expandable type descriptor is an
                // IUnitTypeDescriptor with an equal AccessPoint.
                return (item?.PropertyDescriptor is PropertyDescriptorWrapper propDescriptor
                    && propDescriptor.WrappedProperty is IUnitPropertyDescriptor unitPropDescriptor
                    && unitPropDescriptor.ExpandableTypeDescriptor is IUnitTypeDescriptor typeFescriptor
                    && typeFescriptor.AccessPoint == accessPoint);
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }
    }
}
