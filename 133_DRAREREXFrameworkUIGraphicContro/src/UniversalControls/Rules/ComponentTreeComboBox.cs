/*
 * Shows components from a data source as a dropdown tree where one component can be picked or
 * several checked, and keeps the chosen keys in Value. While the popup is closed, throttled source
 * changes resolve Value by key and show only the found nodes. While it is open, source changes and
 * debounced search text rebuild the visible tree instead. The tree is built one level at a time:
 * _bindings ties each built item to its source node and its key path, and _expandedPaths stores
 * expansion by path so it survives rebuilds and closing the popup.
 */
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.BusinessLayer.Model.Folder;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DynamicData.Kernel;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Dropdown control with a tree structure retrieved from <see cref="GroupComponentPropertyView.ComponentDataSource"/>
    /// </summary>
    public class ComponentTreeComboBox : CheckTreeComboBox
    {
        /// <summary>
        /// Quiet period before a burst of source changes is handled, in both the closed-popup and
        /// open-popup subscriptions.
        /// </summary>
        private const int WAIT_MILLISECONDS = 250;
        private const int SEARCH_WAIT_MILLISECONDS = 300;
        /// <summary>
        /// Joins node keys into path strings. Every key is prefixed with it, so a top-level node's
        /// path starts with the separator.
        /// </summary>
        private const char PATH_SEPARATOR = '\u0001';

        private readonly IDisposable _searchSubscription;
        /// <summary>
        /// Holds one source subscription at a time. Assigning a new one disposes the previous one,
        /// which is how the closed-popup and open-popup pipelines replace each other.
        /// </summary>
        private readonly SerialDisposable _connectedSource = new SerialDisposable();
        private readonly Subject<string> _searchRequests = new Subject<string>();
        /// <summary>
        /// Covers only the items built so far. It is cleared whenever items are recreated or the
        /// popup closes.
        /// </summary>
        private readonly Dictionary<CheckTreeItem, ItemBinding> _bindings = new();
        /// <summary>
        /// Paths of expanded nodes from the last snapshot. Kept across rebuilds and popup closes so
        /// expansion can be restored.
        /// </summary>
        private readonly HashSet<string> _expandedPaths = new();
        /// <summary>
        /// Stays null until the first rebuildTree. onItemExpanded relies on this to ignore
        /// expansions before any tree has been built.
        /// </summary>
        private Func<TreeNodeItem, bool> _isVisible;
        private GroupComponentPropertyView.ComponentDataSource _source;
        private bool _showCheckBoxes;
        private string[] _value;
        private bool _disposed;

        private sealed class ItemBinding
        {
            public ItemBinding(TreeNodeItem node, string path)
            {
                Node = node;
                Path = path;
            }

            public TreeNodeItem Node { get; }
            public string Path { get; }
            /// <summary>
            /// True once child items exist for this node. Nodes expanded during a build are created
            /// with it set; the others get it set on first expansion.
            /// </summary>
            public bool ChildrenCreated { get; set; }
        }

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ComponentTreeComboBox>();
        private static readonly TreeNodeItemComparer ItemComparer = new TreeNodeItemComparer();
        /// <summary>
        /// Shared empty set for lazy expansion. buildChildren only reads it, so sharing it is
        /// harmless.
        /// </summary>
        private static readonly HashSet<string> NoPaths = new();

        public ComponentTreeComboBox() : base(null, null, "ComboBox.Box", "ComboBox.DropDownBtn", "ComboBox.Popup")
        {
            ReadOnly = true;
            NeedFilter = true;
            AutoSize = true;
            UncheckOnDisable = false;
            ShowSearchPanel = true;
            EmptyItem = DisplayNameValue<string>.Empty;
            ItemSelected += onItemSelected;
            DropDown += onDropDown;
            DropDownClosed += onDropDownClosed;
            ItemButtonCheckedChanged += onItemButtonCheckedChanged;
            ItemExpanded += onItemExpanded;
            SearchTextChanged += onSearchTextChanged;
            // Only the last search change within a 300 ms quiet period triggers a rebuild, run on
            // the UI thread. The pushed text is ignored because rebuildTree reads SearchText when
            // it runs.
            _searchSubscription = _searchRequests.Throttle(TimeSpan.FromMilliseconds(SEARCH_WAIT_MILLISECONDS)).ObserveOnMain().Subscribe(
                _ => rebuildTree(),
                ex => Log.Error(ex, "Search components"));
        }

        #region Public properties

        /// <summary>
        /// Selected or checked items changed
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Display name of the combobox was updated
        /// </summary>
        public event EventHandler SelectionDisplayUpdated;

        /// <summary>
        /// Indicated if checkboxes should be shown for nodes. Setting it enables multiple selection.
        /// </summary>
        public bool ShowCheckBoxes
        {
            get => _showCheckBoxes;
            set
            {
                // Returns early when the value is unchanged.
                if (_showCheckBoxes == value)
                {
                    return;
                }
                _showCheckBoxes = value;
                Items.MultiSelect = true;
            }
        }

        /// <summary>
        /// When set, folder (group) nodes cannot be picked, only the components under them.
        /// </summary>
        public bool DisableSelectGroups { get; set; }

        /// <summary>
        /// Component data source
        /// </summary>
        public GroupComponentPropertyView.ComponentDataSource Source
        {
            get => _source;
            set
            {
                // Replaces the source subscription on every assignment. Assigning null keeps the
                // previous subscription.
                _source = value;
                onSetSource();
            }
        }

        /// <summary>
        /// Initial value, which will be selected if it exist in source data.
        /// Only first one will be selected if multiple selection is disabled.
        /// Alternatively null can be set to select nothing
        /// </summary>
        public string[] Value
        {
            get => _value;
            // Only stores the keys. Nothing updates on screen until ShowSelectionAsync runs or the
            // tree is rebuilt.
            set => _value = value;
        }

        /// <summary>
        /// Indicated if it is possible to retrieve values from <see cref="Value"/>. True if something is selected or checked. 
        /// </summary>
        public bool HasSelection
        {
            get
            {
                if (!ShowCheckBoxes)
                {
                    // In single mode, any selection counts when no empty item is configured.
                    // Otherwise the selection must differ from the empty item's value.
                    if (SelectedData == null)
                    {
                        return false;
                    }
                    if (EmptyItem.IsEmpty)
                    {
                        return true;
                    }
                    return (string)SelectedData != EmptyItem.Value;
                }

                // In checkbox mode, at least one checked item must be something other than the
                // empty item.
                return GetCheckedItems(true).Any(item => EmptyItem.IsEmpty || (string)item.Data != EmptyItem.Value);
            }
        }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Sets selected value to control.
        /// If 'Value' isn't set or set invalid value - select is empty item.
        /// To select item 'Value' must be set.
        /// </summary>
        public async Task ShowSelectionAsync()
        {
            // With the popup closed and keys set, the item list is replaced by the nodes found for
            // those keys. Otherwise Value is applied to the items already built.
            if (!IsDroppedDown && !Value.IsNullOrEmpty())
            {
                try
                {
                    await setSelectedValueAsync().ConfigureAwait(true);
                }
                catch (Exception ex)
                {
                    // Wraps the lookup failure so the caller sees one exception type.
                    // SelectionDisplayUpdated is then not raised.
                    throw new Exception("Error occurred while setting selected value", ex);
                }
            }
            else
            {
                updateComboBox(updateComboBoxSelectedItem);
            }

            CallHelper.Call(this, SelectionDisplayUpdated);
        }

        public override void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            // The flag is set before anything is disposed so onSearchTextChanged stops pushing
            // into the subject.
            _disposed = true;
            // The throttled subscription is disposed before its subject so no pending rebuild
            // fires afterwards.
            _searchSubscription.Dispose();
            _searchRequests.Dispose();
            _connectedSource.Dispose();
            _bindings.Clear();
            base.Dispose();
        }

        #endregion Public methods

        #region Private methods

        private void onSetSource()
        {
            if (Source == null)
            {
                return;
            }

            // Runs ShowSelectionAsync on the UI scheduler once per throttled burst of changes.
            // Concat makes each run wait until the previous one finishes, so two runs never
            // replace the items at the same time.
            _connectedSource.Disposable = Source.Connect()
                .SubscribeOnBackground()
                .Throttle(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .ObserveOnMain()
                .Select(_ => Observable.FromAsync(
                    async _ =>
                    {
                        await ShowSelectionAsync()
                            .ConfigureAwait(false);
                    },
                    CallHelper.MainScheduler))
                .Concat()
                .Subscribe(
                    _ => { },
                    ex => Log.Error(ex, string.Empty));
        }

        /// <summary>
        /// Sets selected values.
        /// </summary>
        private async Task setSelectedValueAsync()
        {
            if (Source == null)
            {
                return;
            }

            // Looks up each key one after another. If none resolve, the current items and text are
            // left untouched.
            var foundItems = await findNodes();
            if (!foundItems.Any())
            {
                return;
            }

            if (ShowCheckBoxes)
            {
                updateComboBox(() =>
                {
                    // The list shows only the found nodes as top-level items, with no tree around
                    // them. The empty item comes back later through updateComboBoxSelectedItem.
                    clearItems();
                    foundItems.ForEach(x => Items.Add(x));
                });

                // Each found node is forced selectable and checked, whatever its position in the
                // full tree would allow.
                foreach (var item in Items.OfType<CheckTreeItem>().ToList())
                {
                    item.IsSelectable = true;
                    item.IsChecked = true;
                }

                // A single checked node shows its full ancestor path. Several nodes get the base
                // class's combined checked-items text.
                if (foundItems.Count == 1)
                {
                    Text = getSelectedItemText(foundItems.First());
                }
                else
                {
                    UpdateCheckedItemsText();
                }
            }
            else
            {
                updateComboBox(() =>
                {
                    clearItems();
                    // Single mode keeps only the first key that resolved, even if Value holds
                    // more.
                    Items.Add(foundItems.First());
                    Items.Selected = Items.First();
                    Text = getSelectedItemText(foundItems.First());
                });
            }
        }

        private async Task<List<TreeNodeItem>> findNodes()
        {
            List<TreeNodeItem> result = new List<TreeNodeItem>();
            if (Value != null && Value.Length > 0)
            {
                foreach (var item in Value)
                {
                    var optionalComponent = await Source.LookupAsync(item);
                    // A result counts only if its key equals the requested key exactly. Results
                    // follow Value's order, and a repeated key gives a repeated node.
                    if (optionalComponent.HasValue && optionalComponent.Value.Key == item)
                    {
                        result.Add(optionalComponent.Value);
                    }
                }
            }
            return result;
        }

        private string getSelectedItemText(TreeNodeItem item)
        {
            var result = item.Text;
            // Walks up to the topmost ancestor, prefixing each non-empty ancestor name. For
            // example, "Pump" under "Station" under a root with empty text becomes "Station:
            // Pump".
            while (item != null && item.Parent.HasValue)
            {
                var parentName = item.Parent.Value.Text;
                if (!parentName.IsNullOrEmpty())
                {
                    result = parentName + ": " + result;
                }
                item = item.Parent.Value;
            }

            return result;
        }

        #region UserInterface event handlers

        private void onItemSelected(object o, EventArgs e)
        {
            // Selection changes made inside Update are ignored, so only user picks rewrite Value
            // and raise SelectionChanged.
            if (IsUpdating)
            {
                return;
            }

            updateValueFromComboBox();
            CallHelper.Call(this, SelectionChanged);
        }

        private void onDropDown(object o, EventArgs e)
        {
            // Replaces the closed-popup subscription. While the popup is open, each throttled
            // burst of source changes rebuilds the tree instead of refreshing the selection text.
            _connectedSource.Disposable = Source.Connect()
                .SubscribeOnBackground()
                .Throttle(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                .ObserveOnMain()
                .Subscribe(
                    _ => rebuildTree(),
                    ex => Log.Error(ex, nameof(onDropDown)));
        }

        private void onSearchTextChanged(object sender, EventArgs e)
        {
            // Once disposed, the subject is not fed again.
            if (!_disposed)
            {
                _searchRequests.OnNext(SearchText);
            }
        }

        private void onDropDownClosed(object sender, EventArgs e)
        {
            // Swaps the live source subscription back to the one from onSetSource, so changes
            // arriving while the popup is closed refresh the selection rather than rebuild the tree.
            _connectedSource.Disposable = null;
            onSetSource();
            // Clearing the search can queue a search rebuild. That rebuild does nothing, because
            // rebuildTree returns while the popup is closed.
            SearchText = string.Empty;
            // Expansion is captured before the bindings are cleared, so reopening the popup
            // restores it.
            captureExpandedPaths();
            _bindings.Clear();
        }

        private void onItemButtonCheckedChanged(object sender, EventArgs e)
        {
            if (IsUpdating || sender is not CheckTreeItem checkedItem)
            {
                return;
            }
            // After the base class updates check states for the clicked item, Value is recomputed
            // from all checked items, not just this one.
            UpdateCheckedState(new[] { checkedItem }, true);
            _value = getCheckedValues();
            UpdateCheckedItemsText();
            CallHelper.Call(this, SelectionChanged);
        }

        private void onItemExpanded(object sender, EventArgs e)
        {
            // Stops when no tree has been built, when the item was not created by buildChildren,
            // or when its children already exist.
            if (_isVisible == null || sender is not CheckTreeItem checkedItem || !_bindings.TryGetValue(checkedItem, out var binding) || binding.ChildrenCreated)
            {
                return;
            }

            // Marked before building so a repeated expand event cannot create the children twice.
            binding.ChildrenCreated = true;
            // Builds only one level, with no paths to reveal. Deeper nodes open only if marked
            // expanded on the node or remembered in _expandedPaths.
            updateComboBox(() => buildChildren(checkedItem, binding.Node, binding.Path, NoPaths));
            checkedItem.HasUnrealizedChildren = false;
            // Reapplies the current search filter so the new children match the rest of the tree.
            ApplyFilter(SearchText);
            if (ShowCheckBoxes && checkedItem.IsChecked)
            {
                // If the parent is already checked, its check state is re-applied now that it has
                // children.
                UpdateCheckedState(new[] { checkedItem }, false);
            }
        }

        #endregion User Interface event handlers

        /// <summary>
        /// Updates '_value' with a new value from the combobox.
        /// </summary>
        private void updateValueFromComboBox()
        {
            // Single mode maps "nothing selected" and "empty item selected" to null. Any other
            // selection becomes a one-key array.
            _value = ShowCheckBoxes
                ? getCheckedValues()
                : (SelectedData == null || (!EmptyItem.IsEmpty && (string)SelectedData == EmptyItem.Value) ? null : new[] { (string)SelectedData });
        }

        /// <summary>
        /// Updates the combobox items to reflect the current value.
        /// </summary>
        private void updateComboBoxSelectedItem()
        {
            // Puts the empty item back at the top when it is configured but missing, for example
            // after setSelectedValueAsync replaced the item list.
            if (!EmptyItem.IsEmpty && !Items.Any(x => Equals(EmptyItem.Value, x.Data)))
            {
                createAndAddEmptyItem();
            }

            if (ShowCheckBoxes)
            {
                // Only items that allow a checkbox and whose key is in Value are checked. Items
                // not built yet are not searched.
                IEnumerable<CheckTreeItem> selectedItems = !Value.IsNullOrEmpty()
                    ? Items.AllItems().OfType<CheckTreeItem>().Where(x => x.IsCheckboxAllowed && (x.Data as string).In(Value))
                    : Array.Empty<CheckTreeItem>();
                // If Value has keys but none match a built item, the existing check state is kept.
                // An empty Value still goes through with an empty set.
                if (selectedItems.Any() || Value.IsNullOrEmpty())
                {
                    UpdateCheckedState(selectedItems, false);
                }
                foreach (var item in selectedItems)
                {
                    expandParents(item);
                }
            }
            else
            {
                // With Value empty and an empty item configured, the empty item is selected.
                // Otherwise the first key is used, which is null when Value is null.
                SelectedData = EmptyItem.IsEmpty || !Value.IsNullOrEmpty() ? Value?.FirstOrDefault() : EmptyItem.Value;

                UpdateCheckedItemsText();

                var selectedValue = Value?.FirstOrDefault();
                if (selectedValue != null)
                {
                    var item = Items.AllItems().OfType<CheckTreeItem>().FirstOrDefault(x => selectedValue.Equals(x.Data));
                    expandParents(item);
                }
            }
        }

        private void expandParents(CheckTreeItem item)
        {
            if (item == null)
            {
                return;
            }
            // Expands every ancestor up to the first one that is not a TreeItem.
            for (var parent = item.ParentItem as TreeItem; parent != null; parent = parent.ParentItem as TreeItem)
            {
                parent.IsExpanded = true;
            }
        }

        /// <summary>
        /// Retrieves the values of all checked items in the combobox.
        /// </summary>
        /// <returns>An array containing the values of all checked items, or null if nothing is checked.</returns>
        private string[] getCheckedValues()
        {
            var values = GetCheckedItems(true).Select(x => (string)x.Data).ToArray();
            // If the only checked item is the empty item, the result is null. When it is checked
            // along with components, its value stays in the array.
            return values.Length == 0 || (!EmptyItem.IsEmpty && values.Length == 1 && values[0] == EmptyItem.Value) ? null : values;
        }

        private void rebuildTree()
        {
            var root = Source?.RootItem;
            // Throttled events that arrive after the popup closed are ignored here.
            if (root == null || !IsDroppedDown)
            {
                return;
            }

            // The snapshot is taken before the bindings are cleared. The visibility filter is
            // fetched fresh from Source on every rebuild.
            captureExpandedPaths();
            _isVisible = Source.CreateVisibilityFilter();
            var pathsToReveal = getPathsToReveal(root);

            updateComboBox(() =>
            {
                _bindings.Clear();
                buildChildren(null, root, string.Empty, pathsToReveal);
            });
            // Filter and selection state are applied after the whole visible tree exists.
            ApplyFilter(SearchText);
            updateComboBoxSelectedItem();
        }

        private void buildChildren(CheckTreeItem parentItem, TreeNodeItem parentNode, string parentPath, HashSet<string> pathsToReveal)
        {
            bool isRoot = parentItem == null;
            ItemListView items = isRoot ? Items : (ItemListView)parentItem.Items;

            // Hidden children are dropped and the rest sorted with ItemComparer before any
            // descriptions are made.
            var children = parentNode.Items.Where(_isVisible).OrderBy(child => child, ItemComparer).ToList();
            var descriptions = new List<IItem>(children.Count + 1);
            var paths = new List<string>(children.Count);
            var expanded = new List<bool>(children.Count);

            // Only the top level gets the empty item, placed ahead of the components.
            if (isRoot)
            {
                if (!EmptyItem.IsEmpty)
                {
                    descriptions.Add(createEmptyItemDescription());
                }
            }

            foreach (var node in children)
            {
                var path = getPath(parentPath, node.Key);
                var hasChildren = node.Items.Any(_isVisible);
                // A node opens now only if it has visible children and is expanded on the source
                // node, remembered, or on the way to a selected or matching node.
                var isExpanded = hasChildren && (node.IsExpanded || _expandedPaths.Contains(path) || pathsToReveal.Contains(path));
                paths.Add(path);
                expanded.Add(isExpanded);
                // A collapsed node with visible children is marked as having unrealized children,
                // so onItemExpanded builds them later.
                descriptions.Add(createDescription(node, isExpanded, hasChildren && !isExpanded));
            }

            items.CreateItems(descriptions);

            // Skips leading non-component items. For example, the top level with an empty item and
            // 3 children has 4 descriptions and offset 1, so child i is at items[1 + i].
            int offset = descriptions.Count - children.Count;
            for (int i = 0; i < children.Count; ++i)
            {
                if (items[offset + i] is not CheckTreeItem checkedItem)
                {
                    continue;
                }

                // Children of an expanded node are built in the same pass, so the flag starts
                // true. Items that are not CheckTreeItem get no binding.
                _bindings[checkedItem] = new ItemBinding(children[i], paths[i]) { ChildrenCreated = expanded[i] };
                applyValueState(checkedItem);
                if (expanded[i])
                {
                    buildChildren(checkedItem, children[i], paths[i], pathsToReveal);
                }
            }
        }

        private TreeItemDescription createDescription(TreeNodeItem node, bool expanded, bool hasUnrealizedChildren)
        {
            var checkAllowed = ShowCheckBoxes && isCheckAllowed(node);
            var description = node.Description;
            description.Expanded = expanded;
            description.HasUnrealizedChildren = hasUnrealizedChildren;
            // In single mode the node's own selectability decides. With checkboxes, only checkable
            // nodes can be selected. DisableSelectGroups blocks folders in both modes.
            description.IsSelectable = ((!ShowCheckBoxes && node.IsSelectable) || checkAllowed) && !(DisableSelectGroups && node.Data is IFolder);
            description.Checkable = checkAllowed;
            return description;
        }

        /// <summary>
        /// Folders, nodes without a parent, and nodes at depth one or two are always checkable. For
        /// example, with root &gt; A(folder) &gt; B(folder) &gt; C, C is refused because its folder
        /// parent B is not directly under root.
        /// </summary>
        private static bool isCheckAllowed(TreeNodeItem node) => node.Data is IFolder
                                                                  || !node.Parent.HasValue
                                                                  || node.Parent.Value.IsRoot
                                                                  || (node.Parent.Value.Parent.HasValue && node.Parent.Value.Parent.Value.IsRoot)
                                                                  || !(node.Parent.Value.Data is IFolder);

        private void applyValueState(CheckTreeItem item)
        {
            if (ShowCheckBoxes)
            {
                // Sets a newly built item's check or selection from Value, so rebuilt and lazily
                // built items reflect the current keys.
                item.IsChecked = Value != null && item.Data.In(Value);
            }
            else
            {
                item.IsSelected = Equals(item.Data, Value == null ? null : Value.FirstOrDefault());
            }
        }

        private HashSet<string> getPathsToReveal(TreeNodeItem root)
        {
            HashSet<string> result = new HashSet<string>();
            if (!Value.IsNullOrEmpty())
            {
                foreach (var item in Value)
                {
                    // Keys not found under the root add nothing.
                    var node = root.Lookup(item);
                    node.IfHasValue(found => addParentPaths(found, result));
                }
            }

            if (!SearchText.IsNullOrEmpty())
            {
                // Adds the ancestor paths of every visible node whose text contains the search
                // text, ignoring case.
                collectSearchPaths(root, string.Empty, SearchText, result);
            }

            return result;
        }

        private static void addParentPaths(TreeNodeItem node, HashSet<string> result)
        {
            var keys = new List<string>();
            // Collects ancestor keys from the direct parent up to, but not including, the root.
            // The node's own path is not added.
            for (var parent = node.Parent; parent.HasValue && !parent.Value.IsRoot; parent = parent.Value.Parent)
            {
                keys.Add(parent.Value.Key);
            }
            var path = string.Empty;
            // Builds cumulative paths from the top down. For root > F1 > F2 > C this adds sep+F1
            // and sep+F1+sep+F2.
            for (int i = keys.Count - 1; i >= 0; --i)
            {
                path = getPath(path, keys[i]);
                result.Add(path);
            }
        }

        private void collectSearchPaths(TreeNodeItem node, string path, string text, HashSet<string> result)
        {
            foreach (var child in node.Items)
            {
                // A hidden child is skipped together with its whole subtree.
                if (!_isVisible(child))
                {
                    continue;
                }

                // A match reveals its ancestors but not itself. The search still descends into
                // every visible child, matched or not.
                if (child.Text.ContainsIgnoreCase(text))
                {
                    addPathPrefixes(path, result);
                }
                collectSearchPaths(child, getPath(path, child.Key), text,  result);
            }
        }

        private static void addPathPrefixes(string path, HashSet<string> result)
        {
            // Adds every prefix that ends just before a separator, plus the whole path. For
            // sep+A+sep+B it adds sep+A, then sep+A+sep+B. An empty path adds nothing.
            for (var i = path.IndexOf(PATH_SEPARATOR); i >= 0; i = path.IndexOf(PATH_SEPARATOR, i + 1))
            {
                var j = path.IndexOf(PATH_SEPARATOR, i + 1);
                result.Add(j < 0 ? path : path.Substring(0, j));
            }
        }

        private static string getPath(string parentPath, string key) => parentPath + PATH_SEPARATOR + key;

        private void captureExpandedPaths()
        {
            // With no bindings, for example after closing, the previous snapshot is kept rather
            // than wiped.
            if (_bindings.Count == 0)
            {
                return;
            }

            // The snapshot is rebuilt, so a built node that is now collapsed drops out of it.
            _expandedPaths.Clear();
            foreach (var pair in _bindings)
            {
                if (pair.Key.IsExpanded)
                {
                    _expandedPaths.Add(pair.Value.Path);
                }
            }
        }

        private void clearItems()
        {
            // Expansion is captured while the bindings still exist, before the items and bindings
            // are cleared.
            captureExpandedPaths();
            _bindings.Clear();
            Items.Clear();
        }

        /// <summary>
        /// Creates an empty item description.
        /// </summary>
        /// <returns>A `TreeItemDescription` representing an empty item.</returns>
        private TreeItemDescription createEmptyItemDescription() => new TreeItemDescription
        {
            Text = EmptyItem.DisplayName,
            Data = EmptyItem.Value,
            Checkable = ShowCheckBoxes
        };

        /// <summary>
        /// Creates an empty item and inserts it into the list of items.
        /// </summary>
        private void createAndAddEmptyItem()
        {
            if (EmptyItem.IsEmpty)
            {
                return;
            }

            // Inserted at index 0 so it stays ahead of the components.
            Items.Insert(0, createEmptyItemDescription());
        }

        /// <summary>
        /// Updates the component tree combo box with a new action.
        /// </summary>
        /// <param name="action">The action to be executed to update the combo box.</param>
        private void updateComboBox(Action action)
        {
            try
            {
                Update(action);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed. The caller continues as if the update had
                // succeeded.
                Log.Error(ex, "Error occurred while processing update");
            }
        }
        #endregion Private methods
    }
}
