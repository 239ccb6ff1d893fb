/*
 * Lets the user build a list of event filter queries for a monitor board: a filter tree inside an
 * add button offers device groups and their filters, and the chosen entries become items in a list
 * that `Filters` turns back into `EventFilterQuery` objects. `SetFilterOptions` waits out rapid
 * repeat calls, then fills the tree in portions from a background task. `_treeItems` records each
 * group's filters so that collapsed groups can fill their children when first expanded. Typing,
 * selecting or showing the editor raises `FilterChanged`. Every change to the list's item count
 * recomputes a spring that moves the add button and grows the minimal height.
 */
#region Usings
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
using ComboBox = DRAREREX.Framework.UI.GraphicControls.UniversalControls.ComboBox;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
#endregion

namespace DRAREREX.System.Video.Controls.Monitor.Board
{

    #region class BaseEventFilterEditor

    public class BaseEventFilterEditor: BaseBoardEditor, IBaseFilterBoardEditor
    {

        #region private static readonly fields

        /// <summary>
        /// Height of one list row and of the add button; `updateBottomConstantSpring` multiplies it
        /// by the item count.
        /// </summary>
        private const int EVENT_FILTER_ITEM_HEIGHT = 26;
        /// <summary>
        /// Used both as the minimal custom-params height and as the label's left margin.
        /// </summary>
        private const int MINIMAL_EVENT_FILTER_HEIGHT = 10;

        /// <summary>
        /// Portion size when the tree is built collapsed, and the group count above which later
        /// groups stop being built expanded.
        /// </summary>
        private const int MAX_EXPANDED_FILTER_ITEMS_COUNT = 50;

        
        #endregion  // private static readonly fields


        #region Interface IBaseFilterBoardEditor implementation

        /// <summary>
        /// When the list is empty this returns one query with an empty string rather than an empty
        /// list; `InitFilters` treats such a query as "no filter" and clears the list, so the value
        /// round-trips.
        /// </summary>
        public IList<EventFilterQuery> Filters
        {
            get
            {
                if (!_filterElementsList.Items.IsNullOrEmpty())
                {
                    // Only items whose data is an `EventFilterQuery` are kept; any other item data
                    // is dropped silently.
                    var filters = _filterElementsList.Items.Select(item => item.Data)
                        .OfType<EventFilterQuery>()
                        .ToList();
                    return filters;
                }
                
                return new List<EventFilterQuery>
                {
                    new EventFilterQuery(string.Empty)
                };
            }
        }

        #endregion

        protected BaseEventFilterEditor(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory) :
            base(renderer, controlsFactory)
        {
            // Starts at 0 and is set from the content size in `updateBottomConstantSpring`;
            // `setConstraints` uses it to place the add button's bottom edge relative to the
            // container top.
            _bottomEventFiltersSpring = new ConstantSpring(0);
            _topCustomControl = null;
            _filterLabel = ControlsFactory.CreateLabel(NAME_DESCRIPTION_SKIN_ID);
            _filterLabel.Text = StringResources.EventBoard_FilterDescription;
            // The label's bottom is the base of the spring value, so moving the label must move
            // the add button too.
            _filterLabel.LocationChanged += filterLabel_LocationChanged;
            CustomParamsContainer.Controls.Add(_filterLabel);

            _filterElementsList = new BaseBoardList(controlsFactory.CreateGraphicControlRenderer(), controlsFactory);
            // Removing an item shrinks the list, so the spring and minimal height have to be
            // recomputed.
            _filterElementsList.ItemRemoved += filterElementsList_ItemRemoved;

            CustomParamsContainer.Controls.Add(_filterElementsList);


            _addFilterElementButton = new BaseBoardListAddButton(true, controlsFactory.CreateGraphicControlRenderer(), controlsFactory);
            _addFilterElementButton.Size = new Size(0, EVENT_FILTER_ITEM_HEIGHT);
            _addFilterElementButton.AddItemRequested += addFilterElementButton_AddItemRequested;
            _addFilterElementButton.FilterTextChanged += addFilterButton_FilterTextChanged;
            _addFilterElementButton.FilterItemSelected += addFilterElementButton_FilterItemSelected;
            _addFilterElementButton.FilterItemExpanded += addFilterElementButton_FilterItemExpanded;
            // The tree popup starts hidden; it is filled later by `SetFilterOptions`.
            _addFilterElementButton.FilterTree.HidePopup();

            CustomParamsContainer.Controls.Add(_addFilterElementButton);
            // Must run after all three controls are added, because the constraints refer to them.
            setConstraints();

            CustomParamsMinimalHeight = MINIMAL_EVENT_FILTER_HEIGHT;
        }

        /// <summary>
        /// Collapsed groups hold one placeholder child whose data is the empty string (see
        /// `createFilterItems`). On the first expansion the placeholder is swapped for the real
        /// filters recorded in `_treeItems`. Any other single child is left as it is.
        /// </summary>
        private void addFilterElementButton_FilterItemExpanded(object sender, DataEventArgs<IItem> e)
        {
            IItem expandedItem = e.Data;
            if (expandedItem.Items.Count == 1)
            {
                if (!(expandedItem.Items[0].Data as string == ""))
                {
                    return;
                }

                DeviceFiltersGroup deviceFiltersGroup = expandedItem.Data as DeviceFiltersGroup;
                // The lookup fails if the group is not in the current `_treeItems`, for example
                // after a newer `SetFilterOptions` call has replaced the dictionary; the
                // placeholder then stays.
                if (deviceFiltersGroup != null && _treeItems.TryGetValue(deviceFiltersGroup, out IList<IEventFilter> filters))
                {
                    expandedItem.Items.Clear();
                    createChildrenFilterOptions(expandedItem.Text, filters).ForEach(
                        filter => { expandedItem.Items.Add(filter); });
                }
            }
        }

        private void setConstraints()
        {
            // The label hangs 7 px below `TopCustomControl` when one is set, otherwise below the
            // hide-panel checkbox. The setter of `TopCustomControl` calls this method again so the
            // anchor follows changes.
            CustomParamsLayout.SetConstraint(Edge.Top, _filterLabel, 7,
                Edge.Bottom, (ILayoutableControl)TopCustomControl ?? HidePanelCheckBox);
            CustomParamsLayout.SetConstraint(Edge.Left, _filterLabel, MINIMAL_EVENT_FILTER_HEIGHT,
                Edge.Left, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.Top, _filterElementsList, 2,
                Edge.Bottom, _filterLabel);
            CustomParamsLayout.SetConstraint(Edge.Right, _filterElementsList, -25,
                Edge.Right, this);
            CustomParamsLayout.SetConstraint(Edge.Left, _filterElementsList, 11,
                Edge.Left, this);
            CustomParamsLayout.SetConstraint(Edge.Bottom, _filterElementsList, 0,
                Edge.Top, _addFilterElementButton);
            // The add button's bottom is tied to the container top through the spring, so its
            // vertical position comes from the content height rather than from the list.
            CustomParamsLayout.SetConstraint(Edge.Bottom, _addFilterElementButton, _bottomEventFiltersSpring,
                Edge.Top, CustomParamsContainer);
            CustomParamsLayout.SetConstraint(Edge.Left, _addFilterElementButton, -2,
                Edge.Left, _filterElementsList);
            CustomParamsLayout.SetConstraint(Edge.Right, _addFilterElementButton, -25,
                Edge.Right, CustomParamsContainer);
        }

        /// <summary>
        /// A null or empty sequence leaves the list as it is. If any query is empty, the list is
        /// cleared, even when other queries are present. The spring is recomputed in every case.
        /// </summary>
        public void InitFilters(IEnumerable<EventFilterQuery> filters)
        {
            if (filters != null && filters.Any())
            {
                if ( filters.Any( f => f.QueryString == string.Empty ))
                {
                    _filterElementsList.UpdateItemsList(Enumerable.Empty<IItem>());
                }
                else
                {
                    var items = filters.Select(q => new ItemDescription(getFilterDisplayText(q), q));
                    _filterElementsList.UpdateItemsList(items);
                }

            }
            updateBottomConstantSpring();
        }

        /// <summary>
        /// Becoming visible raises `FilterChanged` with an empty query, so listeners start from an
        /// unfiltered state.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();

            if (IsVisible)
            {
                onFilterTextChanged(string.Empty);
            }
        }

        #region IDisposable implementation

        public override void Dispose()
        {   
            // Guards against a second dispose call reaching the base class.
            if (IsDisposed)
                return;

            base.Dispose();
        }

        #endregion

        #region private fields

        private DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControl _topCustomControl;

        protected readonly IBaseBoardList _filterElementsList;
        protected readonly BaseBoardListAddButton _addFilterElementButton;
        private readonly ILabel _filterLabel;
        /// <summary>
        /// Belongs to the latest `SetFilterOptions` call; cancelling it stops the delay or the
        /// portion loop of the previous call.
        /// </summary>
        private CancellationTokenSource _setFilterOptionsToken;
        /// <summary>
        /// Replaced with a new `SortedDictionary` on each surviving `SetFilterOptions` call. It is
        /// written by `fillFilterTree` and read by the expansion handler and the portion loop.
        /// </summary>
        private IDictionary<DeviceFiltersGroup, IList<IEventFilter>> _treeItems;
        private readonly ConstantSpring _bottomEventFiltersSpring;

        #endregion  // private fields

        /// <summary>
        /// Не использовать для синхронного обновления дерева.
        /// </summary>
        /// <param name="filterOptions">Перечисление, ключом которого является группа фильтров, а значением - список фильтров этой группы.</param>
        public async void SetFilterOptions(IEnumerable<KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>> filterOptions)
        {
            try
            {
                // Calls within 500 ms of each other cancel the earlier one during its delay, so
                // only the last call in a burst rebuilds the tree.
                _setFilterOptionsToken?.Cancel();
                _setFilterOptionsToken = new CancellationTokenSource();
                CancellationToken token = _setFilterOptionsToken.Token;
                await Task.Delay(500, token);
                _treeItems = new SortedDictionary<DeviceFiltersGroup, IList<IEventFilter>>();
                var filterOptionsEnumerator = filterOptions.GetEnumerator();
                // Non-empty search text means matches should be visible at once, so groups start
                // expanded.
                var expanded = !String.IsNullOrEmpty(_addFilterElementButton.FilterText);
                await takeFilterOptionsAsync(filterOptionsEnumerator, token, expanded);
                // The control may be disposed while the fill is awaited.
                if (!IsDisposed)
                {
                    _addFilterElementButton.InvalidateLayout();
                }
            }
            catch (OperationCanceledException) { } // обновление дерева отменено
            catch (ObjectDisposedException) { }
        }

        /// <summary>
        /// Не использовать для синхронного обновления дерева.
        /// </summary>
        /// <param name="filterOptionsEnumerator">IEnumerator - Используется для обновления дерева порциями.</param>
        /// <param name="token">Токен для отмены асинхронного запроса.</param>
        /// <param name="expanded">Флаг раскрытия узлов дерева.</param>
        /// <returns>Задачу которая заполняет дерево фильтров.</returns>
        private Task takeFilterOptionsAsync(IEnumerator<KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>> filterOptionsEnumerator,
            CancellationToken token, bool expanded)
        {
            // The enumerator is advanced and items are built on a thread-pool thread. Each
            // finished portion is passed to `fillFilterTree` through `CallHelper.Delay` with the
            // token.
            return Task.Run(async () =>
            {
                Boolean firstItemsPortion = true;
                Boolean moreItems = true;
                List<Pair<IItem,KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>>> items = new List<Pair<IItem, KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>>>();
                // Expanded groups carry all their children, so they are sent in portions of 12.
                // Collapsed groups are sent in portions of 50.
                int itemsPortion = expanded ? 12 : BaseEventFilterEditor.MAX_EXPANDED_FILTER_ITEMS_COUNT;
                while (moreItems && !token.IsCancellationRequested)
                {
                    // `_treeItems` only counts groups that have already been flushed. For example,
                    // with portions of 12 it exceeds 50 after the fifth flush records 60 groups,
                    // and every later group is then built collapsed.
                    if (_treeItems.Count > BaseEventFilterEditor.MAX_EXPANDED_FILTER_ITEMS_COUNT)
                    {
                        expanded = false; // Если элементов слишком много, то не раскрываем все дерево сразу, а только при явном запросе.
                    }
                    moreItems = filterOptionsEnumerator.MoveNext();

                    if (moreItems)
                    {
                        items.Add(new Pair<IItem, KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>>(createFilterItems(filterOptionsEnumerator.Current, expanded), filterOptionsEnumerator.Current));
                    }

                    // When the enumeration ends on an exact multiple of the portion size, the
                    // final flush gets an empty list. An empty enumeration still flushes once as
                    // the first portion, which clears the tree.
                    if (!moreItems || items.Count == itemsPortion)
                    {
                        // A new list is started so that the deferred callback owns `displayItems`
                        // and is not changed by later iterations.
                        List<Pair<IItem, KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>>> displayItems = items;
                        items = new List<Pair<IItem, KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>>>();

                        // Copied because `firstItemsPortion` is reset before the deferred callback
                        // runs.
                        bool firstItemsPortionTemp = firstItemsPortion;
                        var portionDelay = firstItemsPortion ? 0 : 300; // Поначалу загрузка страницы занимает все процессорное время.
                                                                        // Чтобы отрисовка дерева была видна пользователю нужна небольшая задержка.
                        firstItemsPortion = false;
                        try
                        {
                            await CallHelper.Delay(portionDelay, () => fillFilterTree(displayItems, firstItemsPortionTemp),
                                token).ConfigureAwait(false);
                        }
                        catch (OperationCanceledException) {} // обновление дерева отменено
                        catch (ObjectDisposedException) { }
                    }
                }
            }, token);
        }

        private void fillFilterTree(List<Pair<IItem,KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>>>> items, Boolean firstItemsPortion)
        {
            // Only the first portion clears the old tree; later portions append to it.
            if (firstItemsPortion)
            {
                _addFilterElementButton.FilterTree.Items.Clear();
            }
            _addFilterElementButton.FilterTree.Items.BeginUpdate();
            try
            {
                items.ForEach(item =>
                {
                    // A repeated group key keeps the filter list recorded first, but the tree
                    // still gets another node for it.
                    if (!_treeItems.ContainsKey(item.Second.Key))
                    {
                        _treeItems.Add(item.Second.Key, item.Second.Value);
                    }
                    _addFilterElementButton.FilterTree.Items.Add(item.First);
                });
            }
            finally
            {
                _addFilterElementButton.FilterTree.Items.EndUpdate();
            }
            if (firstItemsPortion)
                _addFilterElementButton.InvalidateLayout();
        }

        /// <summary>
        /// The group's `ToString` gives the node text. A collapsed group with at least one filter
        /// gets a `"..."` child whose data is the empty string; that is the marker the expansion
        /// handler looks for. A group with no filters gets no child.
        /// </summary>
        private IItem createFilterItems(KeyValuePair<DeviceFiltersGroup, IList<IEventFilter>> deviceFilters, Boolean expanded)
        {
            string deviceName = deviceFilters.Key.ToString();
            TreeItemDescription parent =
                new TreeItemDescription(deviceName, deviceFilters.Key, expanded);

            if (expanded)
            {
                createChildrenFilterOptions(parent.Text, deviceFilters.Value).ForEach(item =>
                {
                    parent.Items.Add(item);
                });
            }
            else
            if (deviceFilters.Value.Count > 0)
                parent.Items.Add(new TreeItemDescription("...", "", false));
            return parent;
        }

        /// <summary>
        /// Формирование списка фильтров
        /// </summary>
        /// <param name="deviceFilters">Параметры, которые нужно запаковать в список.</param>
        private IEnumerable<IItem> createChildrenFilterOptions(string parentText, IEnumerable<IEventFilter> deviceFilters)
        {
            // Evaluated lazily; callers enumerate it with `ForEach`.
            foreach (var filter in deviceFilters)
            {
                var deviceName = "\"" + parentText + "\"";
                // Removes the quoted parent name from the filter name. For example, parent `Cam1`
                // and filter `Motion "Cam1"` split into `["Motion"]`, which gives `Motion`.
                var filterName = String.Join("", filter.Name.Split(new[] { " " + deviceName, deviceName },
                    StringSplitOptions.RemoveEmptyEntries));
                yield return new TreeItemDescription(filterName, filter, false, false, null, true, parentText);
            }
        }

        protected DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControl TopCustomControl
        {
            get { return _topCustomControl; }
            set
            {
                // Rebuilds the layout constraints only when the reference actually changes.
                if (_topCustomControl != value)
                {
                    _topCustomControl = value;
                    setConstraints();
                }
            }
        }

        private void addNewElement(IItem item)
        {
            // Duplicates are skipped according to the list's `Contains` equality. The spring is
            // recomputed either way.
            if (!_filterElementsList.Items.Contains(item))
            {
                _filterElementsList.Add(item);
            }
            updateBottomConstantSpring();
        }

        private void addFilterButton_FilterTextChanged(object sender, DataEventArgs<string> e)
        {
            onFilterTextChanged(e.Data);
        }

        /// <summary>
        /// Selecting a tree entry only raises `FilterChanged` as a preview; only `AddItemRequested`
        /// puts the entry in the list.
        /// </summary>
        private void addFilterElementButton_FilterItemSelected(object sender, DataEventArgs<IItem> e)
        {
            var query = createEventFilterQuery(e.Data);
            if (query != null)
            {
                CallHelper.Call(this, FilterChanged, query);
            }
        }

        private void filterElementsList_ItemRemoved(object sender, DataEventArgs<IItem> e)
        {
            // Re-enables the add button after any removal, whatever set it disabled.
            _addFilterElementButton.IsEnabled = true;
            updateBottomConstantSpring();
        }

        private void filterLabel_LocationChanged(object sender, EventArgs e)
        {
            updateBottomConstantSpring();
        }

        /// <summary>
        /// The spring becomes label bottom + 26 × item count + button height, and the minimal
        /// height changes by the difference. For example, label bottom 30, three items and button
        /// height 26 give 134; from a previous value of 108, the minimal height grows by 26.
        /// </summary>
        protected void updateBottomConstantSpring()
        {
            int bottomEventFiltersOffset = _bottomEventFiltersSpring.GetPreferredValue();

            _bottomEventFiltersSpring.SetPreferredValue(_filterLabel.Bounds.Bottom +
                                                        BaseEventFilterEditor.EVENT_FILTER_ITEM_HEIGHT *
                                                        _filterElementsList.Items.Count +
                                                        _addFilterElementButton.Height);

            CustomParamsMinimalHeight += _bottomEventFiltersSpring.GetPreferredValue() - bottomEventFiltersOffset;
        }

        private void addFilterElementButton_AddItemRequested(object sender, DataEventArgs<IItem> e)
        {
            var query = createEventFilterQuery(e.Data);
            if (query != null)
            {
                addNewElement(new ItemDescription(getFilterDisplayText(query), query));
                // Keeps the newly added item, which is placed at the end, in view.
                ScrollToBottom();
            }
        }

        private static string getFilterDisplayText(EventFilterQuery query)
        {
            // Keywords-only queries are shown in quotes to tell them apart from free-text queries.
            return query.IsKeywordsOnlyQuery
                ? "\"" + query.QueryString + "\""
                : query.QueryString;
        }

        /// <summary>
        /// The query type depends on the item's data. A filter builds its own query from the item
        /// text, a device group becomes its device with the group name as a keyword, and anything
        /// else becomes a free-text query from the item text.
        /// </summary>
        private static EventFilterQuery createEventFilterQuery(IItem item)
        {
            switch (item.Data)
            {
                case IEventFilter filter:
                    return filter.CreateEventFilterQuery(item.Text);

                case DeviceFiltersGroup groupFilter:
                    return new EventFilterQuery(groupFilter.Device, keywords:new []{groupFilter.Name});

                default:
                    return new EventFilterQuery(item.Text);
            }
        }

        private void onFilterTextChanged(string queryString)
        {
            // Raw search text is passed on as a free-text query; an empty string means no
            // filtering.
            CallHelper.Call(this, FilterChanged, new EventFilterQuery(queryString));
        }

        #region IFilterBoardEditor implementation

        /// <summary>
        /// Raised by search text changes, tree selections and the editor becoming visible; not
        /// raised by adding or removing list items.
        /// </summary>
        public event DataEventHandler<EventFilterQuery> FilterChanged;
        #endregion
    }

    #endregion
}
