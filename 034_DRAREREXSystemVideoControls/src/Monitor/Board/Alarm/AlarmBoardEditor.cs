/*
 * Builds and drives an alarm board editor that shows alarm filter queries as a checkable tree,
 * with a text box above it for narrowing the tree. When the board becomes visible it raises
 * BindRequested, and Bind fills the tree and checks the initial filters; when it is hidden, Unbind
 * cancels pending work and clears the tree. Typing raises FilterTextChanged, and ApplyFilterAsync
 * waits 500 ms before hiding and expanding items, so only the newest request runs. Checking an
 * item pushes its state down to its descendants and then recomputes ancestors from their children.
 * _matchQueries is shared by filtering and check propagation, and Filters reads the checked
 * queries back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Editor;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.Images;

namespace DRAREREX.System.Video.Controls.Monitor.Board.Alarm
{
    public class AlarmBoardEditor : BaseBoardEditor, IAlarmBoardEditor
    {
        #region Fields

        /// <summary>
        /// Debounce delay in milliseconds between an ApplyFilterAsync call and the tree update it
        /// triggers.
        /// </summary>
        private const int FILTER_QUERIES_DELAY = 500;
        private FilterTextBox _filterTextBox;
        private CheckItemTreeView _queriesTreeView;
        private ScrollPanel _queriesTreePanel;
        /// <summary>
        /// Source for the newest pending filter update; replacing it cancels the previous delay, so
        /// only the last call within the delay changes the tree.
        /// </summary>
        private CancellationTokenSource _setFilterQueriesToken;
        /// <summary>
        /// Queries matching the current text filter. Bind sets it to every query, applyFilter
        /// replaces it and Unbind empties it. During check propagation a descendant whose query is
        /// in this set always follows the toggled item.
        /// </summary>
        private IEnumerable<AlarmFilterQuery> _matchQueries = Enumerable.Empty<AlarmFilterQuery>();

        #endregion Fields

        #region Events

        public event DataEventHandler<string> FilterTextChanged;
        public event EventHandler BindRequested;

        #endregion Events

        #region Constructors

        public AlarmBoardEditor(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
            : base(renderer, controlsFactory)
        {
            BoardTitle = StringResources.AlarmBoardEditor_Title;
        }

        #endregion Constructors

        #region IAlarmBoardEditor Members

        public IEnumerable<AlarmFilterQuery> Filters
        {
            get
            {
                // Indeterminate parents have IsChecked false, so only fully checked items count,
                // and queries with an empty Initiator are dropped; ToList returns a snapshot
                // rather than a live view of the tree.
                return _queriesTreeView
                    .AllItems()
                    .OfType<ListItem>()
                    .Where(item => item.IsChecked && item.Data is AlarmFilterQuery)
                    .Select(item => (AlarmFilterQuery)item.Data)
                    .Where(query => !query.Initiator.IsNullOrEmpty())
                    .ToList();
            }
        }

        public void Bind(IEnumerable<AlarmFilterQuery> queries, IEnumerable<AlarmFilterQuery> initFilters)
        {
            bindQueries(queries, initFilters);
        }

        public void Unbind()
        {
            // Cancelling first keeps a delayed applyFilter from running against the tree after it
            // has been cleared.
            _setFilterQueriesToken?.Cancel();

            _matchQueries = Enumerable.Empty<AlarmFilterQuery>();

            _queriesTreeView.Clear();
        }

        public async Task ApplyFilterAsync(IEnumerable<AlarmFilterQuery> filterQueries, IEnumerable<AlarmFilterQuery> matchQueries)
        {
            try
            {
                // Cancelling the previous source cancels both its delay and its continuation,
                // which are bound to the same token.
                _setFilterQueriesToken?.Cancel();
                _setFilterQueriesToken = new CancellationTokenSource();

                // The continuation runs on the caller's synchronization context, so applyFilter
                // touches the controls on the thread that called this method. With no such
                // context, FromCurrentSynchronizationContext throws, and the catch below logs the
                // exception.
                var task = Task.Delay(FILTER_QUERIES_DELAY, _setFilterQueriesToken.Token)
                               .ContinueWith(t =>
                               {
                                   applyFilter(filterQueries, matchQueries);
                               },
                               _setFilterQueriesToken.Token,
                               TaskContinuationOptions.None,
                               TaskScheduler.FromCurrentSynchronizationContext());

                await CallHelper.AddTaskExceptionLogging(task);
            }
            catch (Exception e)
            {
                Log.Error(e, "Can't apply filter to alarm's queries tree");
            }
        }

        #endregion IAlarmBoardEditor Members

        #region Overrides

        public override BoardViewState ViewState
        {
            get { return BoardViewState.AlarmExplorer; }
        }

        protected override void ParametersCreate(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
        {
            // The inherited name label and combobox come first, so SetConstraints can anchor the
            // new controls below them.
            Controls.Add(NameDescription);
            Controls.Add(NameCombobox);

            _filterTextBox = new FilterTextBox(renderer, controlsFactory);
            _filterTextBox.FilterTextChanged += textBox_TextChanged;
            // Stays disabled until bindQueries has filled the tree, so no filter text is raised
            // against the loading placeholder.
            _filterTextBox.IsEnabled = false;
            Controls.Add(_filterTextBox);

            _queriesTreePanel = new ScrollPanel();
            _queriesTreeView = new CheckItemTreeView(false, false, "Button.CheckBox", "Button.ItemsBackground")
            {
                AutoSize = true
            };

            // Placeholder row shown until bindQueries clears the tree and adds the real items.
            _queriesTreeView.Add(StringResources.Global_Loading);
            _queriesTreeView.ItemButtonCheckedChanged += queriesTree_ItemButtonCheckedChanged;

            _queriesTreePanel.Content = _queriesTreeView;
            Controls.Add(_queriesTreePanel);

            _queriesTreePanel.BackgroundImage = new WidgetResourceImage(_queriesTreeView.Image, true, true);
        }

        public override IEnumerable<BoardViewState> GetAllowedBoardViewStates()
        {
            return new[] { BoardViewState.AlarmExplorer };
        }

        protected override void SetConstraints()
        {
            SpringLayout.SetConstraint(Edge.Top, NameDescription, 10, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Left, NameDescription, 10, Edge.Left, this);

            SpringLayout.SetConstraint(Edge.Top, NameCombobox, 6, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Left, NameCombobox, 2, Edge.Right, NameDescription);
            SpringLayout.SetConstraint(Edge.Right, NameCombobox, -20, Edge.Right, this);

            SpringLayout.SetConstraint(Edge.Top, _filterTextBox, 15, Edge.Bottom, NameDescription);
            SpringLayout.SetConstraint(Edge.Left, _filterTextBox, 10, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, _filterTextBox, -20, Edge.Right, this);

            SpringLayout.SetConstraint(Edge.Top, _queriesTreePanel, 0, Edge.Bottom, _filterTextBox);
            SpringLayout.SetConstraint(Edge.Right, _queriesTreePanel, -20, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Left, _queriesTreePanel, 10, Edge.Left, this);
            // Anchoring the panel's bottom to the Apply button makes the tree stretch with the
            // board's height between the filter box and the buttons.
            SpringLayout.SetConstraint(Edge.Bottom, _queriesTreePanel, -10, Edge.Top, ApplyButton);

            SpringLayout.SetConstraint(Edge.Bottom, CancelButton, -6, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.Right, CancelButton, -5, Edge.Right, this);

            SpringLayout.SetConstraint(Edge.Bottom, ApplyButton, -6, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.Right, ApplyButton, -3, Edge.Left, CancelButton);

            SpringLayout.SetConstraint(Edge.Bottom, ApplyButtonSpanImage, 0, Edge.Top, ApplyButton);
            SpringLayout.SetConstraint(Edge.Left, ApplyButtonSpanImage, 2, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, ApplyButtonSpanImage, -3, Edge.Right, this);
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            // The tree is rebuilt each time the board is shown and discarded each time it is
            // hidden.
            if (IsVisible)
            {
                onBindRequested();
            }
            else
            {
                Unbind();
            }
        }

        public override void Dispose()
        {
            // Makes repeated Dispose calls no-ops.
            if (IsDisposed)
            {
                return;
            }

            if (_setFilterQueriesToken != null)
            {
                _setFilterQueriesToken.Cancel();
                _setFilterQueriesToken.Dispose();
            }

            base.Dispose();
        }

        #endregion Overrides

        #region Private Methods

        private void queriesTree_ItemButtonCheckedChanged(object sender, EventArgs e)
        {
            // Check changes made by code inside BeginUpdate/EndUpdate are ignored here, so
            // updateCheckedState does not re-enter itself through its own IsChecked assignments.
            if (_queriesTreeView.IsUpdating || !(sender is CheckTreeItem treeItem))
            {
                return;
            }

            updateCheckedState(new[] { treeItem });
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            CallHelper.Call(FilterTextChanged, this, _filterTextBox.FilterText);
        }

        /// <summary>
        /// Works in two passes. First, each toggled item's ancestors are recorded and its subtree
        /// is walked breadth-first to copy the new state down. Second, every recorded or skipped
        /// item is recomputed from its children, deepest first, inside one update batch.
        /// </summary>
        private void updateCheckedState(IEnumerable<CheckTreeItem> items)
        {
            _queriesTreeView.BeginUpdate();
            try
            {
                HashSet<AlarmFilterQuery> matchQueriesSet = new HashSet<AlarmFilterQuery>(_matchQueries);
                HashSet<CheckTreeItem> affectedItems = new HashSet<CheckTreeItem>();

                foreach (CheckTreeItem item in items.ToList())
                {
                    List<CheckTreeItem> parents = new List<CheckTreeItem>();
                    ListItem parent = item;
                    while (parent != null && parent.ParentItem != null)
                    {
                        parent = parent.ParentItem;
                        parents.Add((CheckTreeItem)parent);
                    }

                    for (int i = parents.Count - 1; i >= 0; i--)
                    {
                        affectedItems.Add(parents[i]);
                    }

                    // The state is read before the next line clears it, because that clear changes
                    // item.IsChecked.
                    bool itemsAreChecked = item.IsChecked;

                    // The item is cleared first and only set again in the loop if it qualifies.
                    // For example, checking an unmatched root X sends X to the recompute set. Its
                    // children then see X unchecked, so only matched children become checked, and
                    // X finally takes its state from them.
                    setCheckedState(item, false);

                    Queue<CheckTreeItem> treeNodes = new Queue<CheckTreeItem>();
                    treeNodes.Enqueue(item);

                    while (treeNodes.Count > 0)
                    {
                        CheckTreeItem node = treeNodes.Dequeue();

                        // A node follows the toggled state when its query matches the current
                        // filter, or when its parent has already taken that state; otherwise it is
                        // left as is and recomputed afterwards. The match set is compared by
                        // equality against node.Data.
                        if (matchQueriesSet.Contains<object>(node.Data) || (node.ParentItem != null && node.ParentItem.IsChecked == itemsAreChecked))
                        {
                            node.IsCheckedIndeterminate = false;
                            setCheckedState(node, itemsAreChecked);
                        }
                        else
                        {
                            affectedItems.Add(node);
                        }

                        foreach (CheckTreeItem child in node.Items.OfType<CheckTreeItem>())
                        {
                            treeNodes.Enqueue(child);
                        }
                    }
                }

                List<CheckTreeItem> affectedList = affectedItems.ToList();
                Dictionary<CheckTreeItem, int> itemDepths = new Dictionary<CheckTreeItem, int>();

                foreach (CheckTreeItem item in affectedList)
                {
                    int depth = 0;
                    for (ListItem parent = item.ParentItem; parent != null; parent = parent.ParentItem)
                    {
                        depth++;
                    }
                    itemDepths[item] = depth;
                }

                // Deepest first, so a parent is recomputed only after all of its children have
                // their final state.
                foreach (CheckTreeItem item in affectedList.OrderByDescending(item => itemDepths[item]).ToList())
                {
                    // Leaves are skipped here and keep the state set during propagation.
                    if (item.Items.Count > 0)
                    {
                        int itemsCount = 0;
                        int checkedChildsCount = 0;

                        foreach (CheckTreeItem child in item.Items.OfType<CheckTreeItem>())
                        {
                            itemsCount++;
                            if (child.IsChecked)
                            {
                                checkedChildsCount++;
                            }
                        }

                        item.IsCheckedIndeterminate = false;
                        if (checkedChildsCount == 0)
                        {
                            setCheckedState(item, false);
                        }
                        else if (itemsCount == checkedChildsCount)
                        {
                            setCheckedState(item, true);
                        }
                        else
                        {
                            // Mixed children give an indeterminate parent with IsChecked false;
                            // for example, 1 of 3 children checked leaves the parent out of
                            // Filters.
                            item.IsCheckedIndeterminate = true;
                            setCheckedState(item, false);
                        }
                    }
                }
            }
            finally
            {
                _queriesTreeView.EndUpdate();
            }
        }

        private void setCheckedState(ListItem treeItem, bool isChecked)
        {
            // Assigns only when the state actually changes.
            if (treeItem.IsChecked == isChecked)
            {
                return;
            }

            treeItem.IsChecked = isChecked;
        }

        private void applyFilter(IEnumerable<AlarmFilterQuery> filterQueries, IEnumerable<AlarmFilterQuery> matchQueries)
        {
            _matchQueries = matchQueries;

            _queriesTreeView.BeginUpdate();

            try
            {
                List<AlarmFilterQuery> filterQueriesList = filterQueries.ToList();
                HashSet<AlarmFilterQuery> matchQueriesSet = new HashSet<AlarmFilterQuery>(matchQueries);

                // showAll holds when the distinct match count equals the filter list's length;
                // duplicates in matchQueries lower that count. If both are empty, showAll is true
                // and showChecked false, so every item is hidden.
                bool showAll = matchQueriesSet.Count == filterQueriesList.Count;
                bool showChecked = matchQueriesSet.Any();

                // The item list is snapshotted before visibility and expansion are changed.
                foreach (CheckTreeItem item in getAllTree().ToList())
                {
                    IEnumerable<CheckTreeItem> childItems = getChild(item);

                    if (showAll)
                    {
                        item.IsVisible = showChecked;
                        // In the show-all case, roots are always expanded and other items are
                        // expanded only when some descendant is checked.
                        item.IsExpanded = item.ParentItem == null || childItems.Any(c => c.IsChecked);
                    }
                    else
                    {
                        // Otherwise, visibility comes from the filter list and expansion from
                        // whether any descendant's query matched.
                        item.IsVisible = filterQueriesList.Contains<object>(item.Data);
                        item.IsExpanded = childItems.Any(c => matchQueriesSet.Contains<object>(c.Data));
                    }
                }
            }
            finally
            {
                _queriesTreeView.EndUpdate();
            }
        }

        private void bindQueries(IEnumerable<AlarmFilterQuery> queries, IEnumerable<AlarmFilterQuery> initFilters)
        {
            // Until a filter is applied, every bound query counts as matched, so checks propagate
            // to the whole subtree.
            _matchQueries = queries;

            // The list is materialized once, because the recursive description builder rescans it
            // for every node.
            IEnumerable<TreeItemDescription> treeNodes = queriesToDescriptions(true, queries.ToList(), null);

            _queriesTreeView.BeginUpdate();
            try
            {
                _queriesTreeView.Clear();
                _queriesTreeView.AddRange(treeNodes);

                // Initial checks are applied inside the same update batch as the rebuild.
                loadFilters(initFilters);
            }
            finally
            {
                _queriesTreeView.EndUpdate();
            }

            _filterTextBox.IsEnabled = true;
        }

        private void loadFilters(IEnumerable<AlarmFilterQuery> initFilters)
        {
            // With no initial filters the tree keeps the states built by the descriptions.
            if (!initFilters.Any())
            {
                return;
            }

            List<CheckTreeItem> checkedItems = new List<CheckTreeItem>();

            IEnumerable<CheckTreeItem> items = getAllTree();
            // DistinctBy keeps the first item for each query, so ToDictionary cannot fail on two
            // items that carry the same query.
            Dictionary<AlarmFilterQuery, CheckTreeItem> itemsDict = items
                                        .Where(item => item.Data is AlarmFilterQuery)
                                        .DistinctBy(item => item.Data)
                                        .ToDictionary(item => (AlarmFilterQuery)item.Data, item => item);

            initFilters.ForEach(initFilter =>
            {
                // Initial filters with no matching tree item are silently skipped.
                if (itemsDict.TryGetValue(initFilter, out CheckTreeItem treeItem))
                {
                    setCheckedState(treeItem, true);

                    checkedItems.Add(treeItem);

                    expandTo(treeItem);
                }
            });

            // Propagates the initial checks to descendants and recomputes the ancestors.
            updateCheckedState(checkedItems);
        }

        private void expandTo(TreeItem treeItem)
        {
            // Expands collapsed ancestors upward and stops at the first one that is already
            // expanded. For a collapsed root R, expanded B and leaf C, expandTo(C) leaves R
            // collapsed.
            for (TreeItem item = treeItem; item != null; item = item.ParentItem as TreeItem)
            {
                TreeItem parent = item.ParentItem as TreeItem;
                if (parent == null || parent.IsExpanded)
                {
                    break;
                }
                parent.IsExpanded = true;
            }
        }

        private IEnumerable<TreeItemDescription> queriesToDescriptions(bool isBind, IEnumerable<AlarmFilterQuery> queries, AlarmFilterQuery parentQuery)
        {
            // Only top-level items are created expanded, and only while binding; the recursive
            // calls pass false.
            var expanded = isBind && parentQuery == null;

            // Children are the queries whose Parent is == the given parent, so a query whose
            // parent is not in the list never appears in the tree.
            return queries.Where(item => item?.Parent == parentQuery).Select(item =>
            {
                var description = new TreeItemDescription(item.DisplayName, item, expanded)
                {
                    Checkable = true,
                    IsSelectable = false
                };
                description.Items.AddRange(queriesToDescriptions(false, queries, item));
                return description;
            });
        }

        private void onBindRequested()
        {
            CallHelper.Call(BindRequested, this);
        }

        /// <summary>
        /// Returns every item below itemTree, at any depth, not just its direct children, with the
        /// item itself excluded.
        /// </summary>
        private IEnumerable<CheckTreeItem> getChild(CheckTreeItem itemTree)
        {
            return itemTree.AllItems()
                           .OfType<CheckTreeItem>()
                           .Except(new[] { itemTree });
        }

        /// <summary>
        /// Lazy; each enumeration walks the tree's current items.
        /// </summary>
        private IEnumerable<CheckTreeItem> getAllTree()
        {
            return _queriesTreeView.AllItems().OfType<CheckTreeItem>();
        }

        #endregion Private Methods
    }
}
