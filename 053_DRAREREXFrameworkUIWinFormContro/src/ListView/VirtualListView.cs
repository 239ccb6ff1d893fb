/*
 * Shows a scrolling list of fixed-height rows for a collection data source, hosting panels only
 * for the rows in view and recycling them as the view scrolls or the collection changes.
 * updateView is the central pass: it snapshots the row count, drops stale or off-screen panels
 * onto a small parked stack, and fills each visible row from that stack, a spare queue or a new
 * panel. It then binds those panels through ItemBind, lays them out and resizes the scroll range.
 * Collection notifications first renumber or invalidate the displayed panels and then run that
 * pass; BeginUpdate/EndUpdate and BeginReset/EndReset bracket batches of changes. Selection and
 * hover are kept as row indices and painted through OnDrawItemBackground, fed by panel clicks and
 * by application-wide mouse events.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ListView
{
    public class VirtualListView : ContainerControl
    {
        /// <summary>
        /// Raised before a new panel is built; whatever Control the handler puts in Content becomes
        /// the panel's content. Panels reused from the spare queue or parked stack do not raise it
        /// again.
        /// </summary>
        public event EventHandler<VirtualListViewItemCreatingEventArgs> ItemCreating;
        /// <summary>
        /// Raised whenever a panel receives a row, either at once in allocateItem or later from the
        /// bind queue; the handler fills the panel for its ItemIndex.
        /// </summary>
        public event EventHandler<VirtualListViewItemBindEventArgs> ItemBind;
        /// <summary>
        /// Raised in freeItem when a panel leaves Controls for the spare queue, which includes
        /// every panel removed during a reset.
        /// </summary>
        public event EventHandler<VirtualListViewItemEventArgs> ItemRemoved;
        public event DataEventHandler<int> SelectedIndexChanged;
        public event DataEventHandler<int> HoveredIndexChanged;
        public event DataEventHandler<int> ItemClick;

        public int SelectedItemIndex
        {
            get { return _selectedItemIndex; }
            // Values at or past the current row count are ignored, but negative values pass, so -1
            // clears the selection. Every displayed panel's background is redrawn before
            // SelectedIndexChanged is raised.
            set
            {
                if (value >= _itemCount || _selectedItemIndex == value) return;
                _selectedItemIndex = value;
                updateDisplayItemsBackground();
                SelectedIndexChanged.Call(this, _selectedItemIndex);
            }
        }

        public int HoveredItemIndex
        {
            get { return _hoveredItemIndex; }
            // Same rules as SelectedItemIndex: ignored when at or past the row count or unchanged,
            // -1 clears hovering, and backgrounds are redrawn before the event.
            set
            {
                if (value >= _itemCount || _hoveredItemIndex == value) return;
                _hoveredItemIndex = value;
                updateDisplayItemsBackground();
                HoveredIndexChanged.Call(this, _hoveredItemIndex);
            }
        }

        private IGlobalEvents _globalEvents;

        public void BeginReset()
        {
            // With _resetting set, updateView takes the row count as zero, so every displayed
            // panel is moved to the parked stack; clearItems then frees and disposes every parked
            // and spare panel.
            _resetting = true;
            updateView(true);
            clearItems();
        }

        public void EndReset()
        {
            _resetting = false;
            // Clearing the flag before updateView lets it read the new ItemCount and build fresh
            // panels with full appearance updates.
            updateView(true);
        }

        public void BeginUpdate()
        {
            // Nesting counter; while it is above zero, collection change notifications are
            // ignored.
            _listUpdateCount++;
        }

        public void EndUpdate()
        {
            // Extra EndUpdate calls are held at zero and still trigger the refresh below.
            _listUpdateCount = Math.Max(_listUpdateCount - 1, 0);
            if (_listUpdateCount == 0)
            {
                // The invalid range covers every row of the previous count, so all displayed
                // panels are marked invalid and rebound by updateView, as the notifications during
                // the batch were dropped.
                int first = 0, last = _itemCount - 1, indexChange = 0;
                invalidateExistingItems(first, last, indexChange, first, last);
                updateView();
                Update();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(true)]
        public override bool AutoScroll
        {
            get { return base.AutoScroll; }
            set { base.AutoScroll = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Size AutoScrollMargin
        {
            get { return base.AutoScrollMargin; }
            set { base.AutoScrollMargin = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Size AutoScrollMinSize
        {
            get { return base.AutoScrollMinSize; }
            set { base.AutoScrollMinSize = value; }
        }

        public object DataSource
        {
            set
            {
                // Only a source implementing INotifyCollectionChanged is kept; any other value is
                // stored as null, and the row count also needs ICollection (see ItemCount). The
                // reset around the swap disposes the old panels and builds new ones from the new
                // source.
                if (_dataSource != value)
                {
                    BeginReset();
                    if (_dataSource != null)
                    {
                        // Unhooking before replacing stops notifications from the old collection
                        // reaching this view.
                        _dataSource.CollectionChanged -= dataSource_CollectionChanged;
                    }
                    _dataSource = value as INotifyCollectionChanged;
                    if (_dataSource != null)
                    {
                        _dataSource.CollectionChanged += dataSource_CollectionChanged;
                    }
                    EndReset();
                    OnDataSourceChanged(EventArgs.Empty);
                }
            }
        }

        public List<VirtualListViewItem> DisplayItems()
        {
            return _displayItems;
        }

        public VirtualListViewItem GetItemInDisplayItems(int index)
        {
            // Maps a row index to a list position by subtracting the first displayed row: with
            // rows 10..15 displayed, index 12 gives position 2. Rows outside return null.
            return isItemInDisplayItems(index) ? _displayItems[index - FirstIndexInDisplayItems] : null;
        }

        public int ItemHeight
        {
            get { return _itemHeight; }
            set
            {
                if (_itemHeight != value)
                {
                    _itemHeight = value;
                    updateView(true);
                }
            }
        }

        public Size ItemSize
        {
            // Width follows the display rectangle minus horizontal padding, never below zero;
            // height is the fixed row height.
            get { return new Size(Math.Max(DisplayRectangle.Width - Padding.Horizontal, 0), _itemHeight); }
        }

        [DefaultValue(0)]
        [Browsable(false)]
        public int ItemHeaderHeight { get; set; }

        private void updateDisplayItemsBackground()
        {
            foreach (var item in _displayItems)
            {
                OnDrawItemBackground(item);
            }
        }

        private VirtualListViewItem allocateItem(int index)
        {
            // Reuses a spare panel before creating one. The panel is parked one item size up and
            // left of the origin until layout places it, and is bound at once instead of through
            // the bind queue.
            VirtualListViewItem item = _spareItems.Count > 0 ? _spareItems.Dequeue() : createListItem();
            item.Location = new Point(0 - ItemSize.Width, 0 - ItemSize.Height);
            updateItem(item, index);
            bindItemToDataSource(item);
            // Controls accepts only VirtualListViewItem panels, through
            // VirtualListViewControlCollection.
            Controls.Add(item);
            return item;
        }

        private void clearDisplayItems()
        {
            // Walks backwards so RemoveAt does not shift rows still to be checked. A panel stays
            // only if it is still valid and its row is in the visible range; the rest go to the
            // parked stack with the Click handler that each bind attaches taken off.
            for (var i = _displayItems.Count - 1; i >= 0; i--)
            {
                var item = _displayItems[i];
                if (!item.IsInvalid && isItemVisible(GetIndexOfDisplayItem(i), false)) continue;
                putToTempItems(item);
                item.Click -= onItemClick;
                _displayItems.RemoveAt(i);
            }
        }

        private void clearItems()
        {
            // Parked panels go through freeItem into the spare queue first, so the loop below
            // disposes both groups.
            clearTempItems();
            while (_spareItems.Count > 0)
            {
                var item = _spareItems.Dequeue();
                item?.Dispose();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            HoveredItemIndex = getItemIndexUnderCursor(e);
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            HoveredItemIndex = -1;
            base.OnMouseLeave(e);
        }

        private int getItemIndexUnderCursor(MouseEventArgs e)
        {
            if (_itemCount == 0) return -1;
            // Hit testing looks only at displayed panels; -1 means no row under the pointer.
            var itemUnderCursor = _displayItems.FirstOrDefault(item => item.Bounds.Contains(e.Location));
            return itemUnderCursor?.ItemIndex ?? -1;
        }

        protected override ControlCollection CreateControlsInstance()
        {
            // Swaps in the collection that rejects controls other than item panels.
            return new VirtualListViewControlCollection(this);
        }

        private VirtualListViewItem createListItem()
        {
            var eventArgs = new VirtualListViewItemCreatingEventArgs();
            // The handler may set Content before the panel is built; anchoring left and right
            // keeps the panel width following the container.
            CallHelper.Call(this, ItemCreating, eventArgs);

            return new VirtualListViewItem
            {
                Size = ItemSize,
                Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top,
                AutoScroll = false,
                Content = eventArgs.Content
            };
        }

        private void dataSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Notifications are dropped during a reset or a batch, where EndReset and EndUpdate
            // rebuild instead. The defaults mean no shift and an empty invalid range, as
            // invalidFirst starts above invalidLast.
            if (_resetting || _listUpdateCount > 0) return;
            int first = 0, last = _itemCount - 1, indexChange = 0, invalidFirst = _itemCount, invalidLast = -1;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Reset:
                    // Every displayed panel is marked invalid with no shift, so all are recycled
                    // and rebound.
                    invalidFirst = 0;
                    invalidLast = _itemCount - 1;
                    break;
                case NotifyCollectionChangedAction.Add:
                    // _itemCount is still the old snapshot and ItemCount the new count, so this
                    // returns when the count did not grow. Otherwise rows from the insert point
                    // shift by +1: inserting at 2 into 5 rows renumbers displayed rows 2..4 to
                    // 3..5, and updateView then fills the gap at row 2.
                    if (_itemCount >= ItemCount) return;
                    first = e.NewStartingIndex;
                    indexChange = 1;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Removing row 3 of 10 marks the panel for row 3 invalid and renumbers rows
                    // 4..9 to 3..8.
                    first = e.OldStartingIndex + 1;
                    indexChange = -1;
                    invalidFirst = e.OldStartingIndex;
                    invalidLast = e.OldStartingIndex;
                    break;
                case NotifyCollectionChangedAction.Move:
                    // First the moved item's own panel is marked invalid, so it is recycled and
                    // bound again at its new index. The rows in between are then shifted by one
                    // towards the gap. For example, moving row 2 to row 5 shifts rows 3..5 by -1.
                    invalidFirst = e.OldStartingIndex;
                    invalidLast = e.OldStartingIndex;
                    // In the other direction, moving row 5 to row 2 gives first 2, last 4 and
                    // indexChange +1, so rows 2..4 become 3..5.
                    first = Math.Min(e.OldStartingIndex + 1, e.NewStartingIndex);
                    last = Math.Max(e.OldStartingIndex - 1, e.NewStartingIndex);
                    indexChange = Math.Sign(e.OldStartingIndex - e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    // Only the replaced row's panel is invalidated; no rows are renumbered because
                    // indexChange stays zero.
                    first = e.NewStartingIndex;
                    last = e.NewStartingIndex;
                    invalidFirst = e.NewStartingIndex;
                    invalidLast = e.NewStartingIndex;
                    break;
            }
            // Renumbering runs before updateView, so panels already showing the right data keep it
            // and only gaps and invalid panels are refilled.
            invalidateExistingItems(first, last, indexChange, invalidFirst, invalidLast);
            updateView();
            Update();
        }

        private void freeItem(VirtualListViewItem item)
        {
            // The panel leaves Controls but is kept for reuse by allocateItem; clearItems disposes
            // the queue.
            Controls.Remove(item);
            _spareItems.Enqueue(item);
            CallHelper.Call(this, ItemRemoved, new VirtualListViewItemEventArgs(item));
        }

        private VirtualListViewItem getFromTempItems(int index)
        {
            VirtualListViewItem item = null;
            // Pops the most recently parked panel and defers its binding to the bind queue, so
            // bindItemsToDataSource decides Editable for all of them together. Returns null when
            // none are parked.
            if (_tempItems.Count > 0)
            {
                item = _tempItems.Pop();
                updateItem(item, index);
                _needDataBindItems.Enqueue(item);
            }
            return item;
        }

        protected int GetIndexOfDisplayItem(int index)
        {
            // Turns a position in _displayItems into a row index, or -1 outside the list.
            return isIndexInRange(index, 0, _displayItems.Count) ? _displayItems[index].ItemIndex : -1;
        }

        private static void invalidateExistingItem(VirtualListViewItem item, int first, int last, int indexChange, int invalidFirst, int invalidLast)
        {
            if (item == null) return;
            // The invalid range is checked first so a panel in it is not also renumbered;
            // clearDisplayItems later drops it and the row is refilled.
            if (item.ItemIndex >= invalidFirst && item.ItemIndex <= invalidLast)
            {
                item.IsInvalid = true;
                return;
            }
            // Panels in first..last get indexChange added and are flagged for relayout at their
            // new row.
            if (item.ItemIndex < first || item.ItemIndex > last) return;
            item.SetItemIndex(item.ItemIndex + indexChange);
            item.UpdateAppearanceNeeded = true;
        }

        private void invalidateExistingItems(int first, int last, int indexChange, int invalidFirst, int invalidLast)
        {
            if (_displayItems.Count <= 0) return;
            // Row indices become list positions by subtracting the first displayed row, which
            // relies on _displayItems holding consecutive rows. Both ranges are merged and clipped
            // to the displayed rows: with rows 4..9 displayed and a removal at 6 in 20 rows,
            // positions 2..5 are visited.
            int maxIndex = Math.Min(Math.Max(last, invalidLast), LastIndexInDisplayItems) - FirstIndexInDisplayItems, minIndex = Math.Max(Math.Min(first, invalidFirst), FirstIndexInDisplayItems) - FirstIndexInDisplayItems;
            for (var i = minIndex; i <= maxIndex; i++)
            {
                invalidateExistingItem(_displayItems[i], first, last, indexChange, invalidFirst, invalidLast);
            }
        }

        private static bool isIndexInRange(int index, int start, int count)
        {
            // Half-open range: start 4 and count 3 accept 4, 5 and 6.
            return (index >= start) && (index < start + count);
        }

        private bool isItemInDisplayItems(int index)
        {
            return isIndexInRange(index, FirstIndexInDisplayItems, _displayItems.Count);
        }

        private bool isItemVisible(int index, bool fullyVisible)
        {
            // A row counts as visible when it is in the visible row range; with fullyVisible its
            // rectangle must also lie inside the client area.
            if (!isIndexInRange(index, FirstVisibleItemIndex, VisibleItemCount))
                return false;
            return !fullyVisible || ClientRectangle.Contains(GetItemRectangle(index));
        }

        private static bool isIndexValid(int index)
        {
            return index != -1;
        }

        private void makeExtraTempItems()
        {
            // The target count of parked panels comes from how many more rows the client height
            // could show than are visible now, passed through FitToInterval with 0 and
            // MAX_EXTRA_TEMP_ITEMS. For example, 6 rows fitting and 5 visible asks for one. New
            // ones are allocated with row -1 and parked.
            int tempItemCount = (_maxVisibleItems - VisibleItemCount).FitToInterval(0, MAX_EXTRA_TEMP_ITEMS);
            while (_tempItems.Count < tempItemCount)
            {
                var item = allocateItem(-1);
                putToTempItems(item);
            }
        }

        private void clearTempItems(int maxItemCount = 0)
        {
            // Parked panels above maxItemCount are freed into the spare queue; the remaining ones
            // are moved off-screen, so they stay hidden while still being child controls.
            while (_tempItems.Count > maxItemCount)
            {
                VirtualListViewItem item = _tempItems.Pop();
                freeItem(item);
            }
            _tempItems.ForEach(item => item.Location = new Point(0 - ItemSize.Width, 0 - ItemSize.Height));
        }

        private void makeupDisplayItems(bool updateExistingItemAppearance)
        {
            if (updateExistingItemAppearance)
            {
                // Forces relayout of the panels that stay, e.g. after a row height or padding
                // change.
                _displayItems.ForEach(item => { item.UpdateAppearanceNeeded = true; });
            }
            // Slot i minus FirstVisibleItemIndex must hold row i, and a slot holding another row
            // gets a panel inserted before it. With rows from 10 visible and the list holding 11
            // and 12, row 10 is inserted at slot 0 and the others then match.
            for (int last = FirstVisibleItemIndex + VisibleItemCount - 1, i = FirstVisibleItemIndex; i <= last; i++)
            {
                int displayItemIndex = i - FirstVisibleItemIndex;
                if (displayItemIndex < _displayItems.Count && GetIndexOfDisplayItem(displayItemIndex) == i)
                    continue;
                var item = getFromTempItems(i) ?? allocateItem(i);
                _displayItems.Insert(displayItemIndex, item);
                item.UpdateAppearanceNeeded = true;
            }
            // Queued panels are bound and laid out first; updateAppearance then handles the
            // remaining flagged panels.
            bindItemsToDataSource();
            updateAppearance();
        }

        private void bindItemsToDataSource()
        {
            // Editable is false only when the pass comes from scrolling and five or more panels
            // wait for binding, as in a page scroll that rebinds a whole screen of rows.
            bool editable = !_updateViewByScrolling || _needDataBindItems.Count < 5;
            while (_needDataBindItems.Count > 0)
            {
                VirtualListViewItem item = _needDataBindItems.Dequeue();
                bindItemToDataSource(item, editable);
                updateItemAppearance(item);
            }
        }

        private void moveItemIntoView(int index)
        {
            // Scrolls by how far the row sticks out past the right or bottom edge, then corrects
            // so its left and top stay in view. A row from 250 to 350 in a 300-high client gives a
            // vertical delta of 50, and its top at 200 needs no correction.
            Point delta = new Point(Math.Max(GetItemRectangle(index).Right - ClientRectangle.Right, 0),
                Math.Max(GetItemRectangle(index).Bottom - ClientRectangle.Bottom, 0));
            delta.Offset(Math.Min(GetItemRectangle(index).Left - delta.X, 0), Math.Min(GetItemRectangle(index).Top - delta.Y, 0));
            updateViewPosition(delta);
        }

        private void moveItemIntoView(int index, bool alignWithLeftTop, int alignOffset)
        {
            // Aligns the row's top left with the client's top left, or its bottom right with the
            // client's bottom right, shifted by alignOffset.
            var delta = GetItemLocation(index);
            if (alignWithLeftTop)
                delta.Offset(alignOffset, alignOffset);
            else
            {
                delta = delta - this.ClientSize + this.ItemSize;
                delta.Offset(0 - alignOffset, 0 - alignOffset);
            }
            updateViewPosition(delta);
        }

        private Size _clientSizeKeeper;

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // Only height changes rebuild the view; on width changes the anchored panels follow
            // the container.
            if (ClientSize != _clientSizeKeeper)
            {
                var oldSize = _clientSizeKeeper;
                _clientSizeKeeper = ClientSize;
                if (ClientSize.Height != oldSize.Height)
                {
                    // Counts rows that can be partly visible: a 450-high client with 100-high rows
                    // gives 450 / 100 + 2 = 6.
                    _maxVisibleItems = ItemHeight > 0 ? (ClientSize.Height / ItemSize.Height + 2) : 0;
                    updateView(true);
                }
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // First build once the control exists, as updateView does nothing before Created.
            updateView(true);

            if (!DesignMode)
            {
                // Pointer events over the child panels go to those panels, not to this container's
                // OnMouseMove, so outside the designer hover and selection also follow
                // application-wide mouse events.
                _globalEvents = DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
                _globalEvents.GlobalMouseUp += globalEvents_GlobalMouseUp;
                _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
            }
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Unsubscribing here keeps the global event source from holding on to this control
            // after its handle is gone.
            if (_globalEvents != null)
            {
                _globalEvents.GlobalMouseUp -= globalEvents_GlobalMouseUp;
                _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            }

            base.OnHandleDestroyed(e);
        }

        private void globalEvents_GlobalMouseUp(object sender, global::DRAREREX.Framework.UI.Contracts.GraphicControls.GlobalMouseEventArgs e)
        {
            // Screen coordinates are converted to client coordinates, and releases outside the
            // display rectangle are ignored.
            var mouseLocation = PointToClient(e.Location);
            if (!this.DisplayRectangle.Contains(mouseLocation))
                return;
            var clickedItemIndex = _displayItems.FirstOrDefault(item => item.Bounds.Contains(mouseLocation))?.ItemIndex ?? -1;
            if (clickedItemIndex != -1)
            {
                // The selection change is handed to CallHelper.AsyncInvoke rather than assigned
                // inside the global event.
                CallHelper.AsyncInvoke(() => SelectedItemIndex = clickedItemIndex);
            }

        }

        private void globalEvents_GlobalMouseMove(object sender, global::DRAREREX.Framework.UI.Contracts.GraphicControls.GlobalMouseEventArgs e)
        {
            var mouseLocation = PointToClient(e.Location);
            // Leaving the display rectangle clears hovering, but a point inside it that misses
            // every panel keeps the last hovered row.
            if (!this.DisplayRectangle.Contains(mouseLocation))
            {
                HoveredItemIndex = -1;
                return;
            }
            var index = _displayItems.FirstOrDefault(item => item.Bounds.Contains(mouseLocation))?.ItemIndex ?? -1;
            if (index != -1)
            {
                HoveredItemIndex = index;
            }
        }

        protected virtual void OnDataSourceChanged(EventArgs e)
        {
        }

        protected virtual void OnDrawItemBackground(VirtualListViewItem item)
        {
            // Selection wins over hover; other rows get a transparent background.
            if (item.ItemIndex == SelectedItemIndex)
            {
                item.BackColor = SystemColors.ControlLight;
            }
            else if (item.ItemIndex == HoveredItemIndex)
            {
                item.BackColor = Color.FromArgb(229, 243, 255);
            }
            else
            {
                item.BackColor = Color.Transparent;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Moves focus to the list when its background is pressed.
            Select();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            UpdateView();
        }

        public void UpdateView()
        {
            // The flag lets bindItemsToDataSource pass Editable false for large rebinds. The
            // finally block resets it even if a bind handler throws, and Update repaints at once.
            _updateViewByScrolling = true;
            try
            {
                updateView();
            }
            finally
            {
                _updateViewByScrolling = false;
            }
            Update();
        }

        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged(e);
            updateView(true);
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            updateView(true);
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            // Page steps are turned into whole rows using the distance just scrolled. With
            // 100-high rows, a 250 step gives -(250 % 100) = -50, pulling it back to 200, and an
            // 80 step gives 100 - 80 = 20 more to complete one row.
            if (se.Type == ScrollEventType.LargeIncrement || se.Type == ScrollEventType.LargeDecrement)
            {
                var itemHeight = ItemSize.Height;
                if (itemHeight > 0)
                {
                    var valueDelta = se.NewValue - se.OldValue;
                    if (Math.Abs(valueDelta) > itemHeight)
                    {
                        valueDelta = (0 - Math.Sign(valueDelta)) * (Math.Abs(valueDelta) % itemHeight);
                    }
                    else
                    {
                        valueDelta = Math.Sign(valueDelta) * (itemHeight - Math.Abs(valueDelta));
                    }
                    var delta = new Point(valueDelta, valueDelta);
                    updateViewPosition(delta);
                }
            }
            _updateViewByScrolling = true;
            try
            {
                updateView();
            }
            finally
            {
                _updateViewByScrolling = false;
            }
            Update();
        }

        private void putToTempItems(VirtualListViewItem item)
        {
            _tempItems.Push(item);
        }

        protected override Point ScrollToControl(Control activeControl)
        {
            // Returning the current position stops the base class from scrolling when a child
            // panel gets focus.
            return AutoScrollPosition;
        }

        private void checkHoveredItemIndex()
        {
            if (!isIndexValid(HoveredItemIndex))
            {
                HoveredItemIndex = -1;
            }
        }

        private void updateAppearance()
        {
            foreach (var item in _displayItems.Where(item => item.UpdateAppearanceNeeded))
            {
                updateItemAppearance(item);
            }
        }

        private static void updateItem(VirtualListViewItem item, int index)
        {
            // A panel that gets a new row is no longer invalid.
            item.SetItemIndex(index);
            item.IsInvalid = false;
        }

        private void bindItemToDataSource(VirtualListViewItem item, bool editable = true)
        {
            CallHelper.Call(this, ItemBind, new VirtualListViewItemBindEventArgs(item, editable));
            // The handler is attached at each bind and removed in clearDisplayItems.
            item.Click += onItemClick;
        }

        private void onItemClick(object sender, EventArgs e)
        {
            SelectedItemIndex = (sender as VirtualListViewItem).ItemIndex;
        }

        private void updateItemAppearance(VirtualListViewItem item)
        {
            if (item != null)
            {
                updateItemLayout(item);
                if (isItemInDisplayItems(item.ItemIndex))
                {
                    OnDrawItemBackground(item);
                }
                item.UpdateAppearanceNeeded = false;
            }
        }

        private void updateItemLayout(VirtualListViewItem item)
        {
            // Parked panels carry row -1, so their TabIndex is held at zero.
            item.TabIndex = Math.Max(item.ItemIndex, 0);
            item.AutoScroll = false;
            // Panels outside the displayed rows are moved off-screen, and a visible header adds
            // its height to the panel.
            var location = isItemInDisplayItems(item.ItemIndex) ? GetItemLocation(item.ItemIndex) : new Point(0 - ItemSize.Width, 0 - ItemSize.Height);
            var size = ItemSize;
            if (item.ItemHeaderVisible)
            {
                size.Height += item.ItemHeaderSize;
            }
            item.SetBounds(location.X, location.Y, size.Width, size.Height);
        }

        private void updateView(bool updateExistingItemAppearance = false)
        {
            // Does nothing before the handle exists. The row count is snapshotted here, as zero
            // while resetting, and the rest of the pass works from that snapshot. Stale panels are
            // dropped before visible rows are filled so they can be reused, and layout stays
            // suspended so all panel moves resolve in one layout pass.
            if (Created)
            {
                _itemCount = _resetting ? 0 : ItemCount;
                SuspendLayout();
                clearDisplayItems();
                makeupDisplayItems(updateExistingItemAppearance);
                makeExtraTempItems();
                clearTempItems(MAX_EXTRA_TEMP_ITEMS);
                checkHoveredItemIndex();
                updateViewSize();
                ResumeLayout(false);
                PerformLayout();
            }
        }

        private void updateViewPosition(Point delta)
        {
            // delta.X is replaced by the current horizontal position, so the new horizontal scroll
            // is zero, while the current vertical offset gets delta.Y added. Scrolled 200 down
            // with delta.Y 50, this sets the position to (0, 250).
            delta.X = this.AutoScrollPosition.X;
            if (!delta.IsEmpty)
            {
                var scrollPosition = new Point(0 - this.AutoScrollPosition.X + delta.X, 0 - this.AutoScrollPosition.Y + delta.Y);
                this.AutoScrollPosition = scrollPosition;
            }
        }

        private void updateViewSize()
        {
            Size scrollMinSize = Size.Empty;
            // Only height is set, so the width stays zero and no horizontal scroll range is made;
            // the height covers all rows, vertical padding and the header height.
            scrollMinSize.Height = FullViewRectangle.Height + Padding.Vertical + ItemHeaderHeight;
            if (AutoScrollMinSize != scrollMinSize)
            {
                // If the new height would leave empty space below the last row, the view first
                // scrolls back. Scrolled 500 down with a new height of 700 and a client bottom of
                // 300, this gives -500 + 700 - 300 = -100, to position 400.
                var delta = new Point(Math.Min(this.AutoScrollPosition.X + scrollMinSize.Width - this.ClientRectangle.Right, 0), Math.Min(this.AutoScrollPosition.Y + scrollMinSize.Height - this.ClientRectangle.Bottom, 0));
                this.updateViewPosition(delta);
                AutoScrollMinSize = scrollMinSize;
            }
        }

        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                CreateParams CP = base.CreateParams;
                if (RightToLeft == RightToLeft.Yes)
                {
                    CP.ExStyle = CP.ExStyle | 0x400000 | 0x100000;    // Turn on WS_EX_LAYOUTRTL | WS_EX_NOINHERITLAYOUT
                    CP.ExStyle &= ~0x7000;       // Turn off WS_EX_RIGHT | WS_EX_RTLREADING | WS_EX_LEFTSCROLLBAR
                }
                return CP;
            }
        }

        protected override Padding DefaultPadding
        {
            get { return new Padding(0); }
        }

        /// <summary>
        /// The part of the rows' area inside the client area; empty when there are no rows.
        /// </summary>
        private Rectangle DisplayViewRectangle
        {
            get { return Rectangle.Intersect(FullViewRectangle, ClientRectangle); }
        }

        protected int FirstIndexInDisplayItems => _displayItems.Count > 0 ? FirstItemInDisplayItems.ItemIndex : -1;

        private VirtualListViewItem FirstItemInDisplayItems => _displayItems.Count > 0 ? _displayItems[0] : null;

        // FirstVisibleItemIndex is calculated even if it is not visible.
        protected int FirstVisibleItemIndex
        {
            get
            {
                if (_itemCount <= 0)
                    return -1;
                // Row 0's location turns negative once the view is scrolled, and dividing by the
                // row height gives the top row: row 0 at -250 with 100-high rows gives 2. Header
                // heights are not part of this.
                Point firstItemLocation = GetItemLocation(0);
                int index = 0;
                if (firstItemLocation.Y < 0)
                {
                    if (ItemSize.Height > 0)
                        index = (0 - firstItemLocation.Y) / ItemSize.Height;
                    else
                        index = _itemCount - 1;
                }
                return Math.Min(index, _itemCount - 1);
            }
        }

        private Point FirstVisibleItemLocation
        {
            get
            {
                if (_itemCount <= 0)
                    return Point.Empty;
                return GetItemLocation(FirstVisibleItemIndex);
            }
        }

        private Point FullViewLocation
        {
            get
            {
                Point viewLocation = new Point(AutoScrollPosition.X + Padding.Left, AutoScrollPosition.Y + Padding.Top);
                // X is held between zero and the client's right edge; Y stays negative when
                // scrolled.
                viewLocation.X = Math.Max(Math.Min(viewLocation.X, ClientRectangle.Right - 1), 0);
                return viewLocation;
            }
        }

        protected Rectangle FullViewRectangle => new Rectangle(FullViewLocation, FullViewSize);

        protected Size FullViewSize
        {
            get
            {
                if (_itemCount <= 0)
                    return Size.Empty;
                // Per-panel header sizes are not included here.
                return new Size(ItemSize.Width, _itemCount * ItemSize.Height);
            }
        }

        /// <summary>
        /// Read live from the source when it is an ICollection, otherwise zero; _itemCount holds
        /// the snapshot taken by updateView.
        /// </summary>
        public int ItemCount => (_dataSource as System.Collections.ICollection)?.Count ?? 0;

        internal Point GetItemLocation(int index)
        {
            Size offset = Size.Empty;
            // Only headers of displayed panels above the row are counted.
            offset.Height = index * ItemSize.Height + getDisplayItemsTotalHeaderSize(index);
            return FullViewLocation + offset;
        }

        private int getDisplayItemsTotalHeaderSize(int endIndex)
        {
            return _displayItems.Where(item => item.ItemIndex < endIndex && item.ItemHeaderVisible).Sum(item => item.ItemHeaderSize);
        }

        internal Rectangle GetItemRectangle(int index)
        {
            return new Rectangle(GetItemLocation(index), ItemSize);
        }

        protected int LastIndexInDisplayItems => (_displayItems.Count > 0) ? _displayItems[_displayItems.Count - 1].ItemIndex : -1;

        private int VisibleItemCount
        {
            get
            {
                if (DisplayViewRectangle.Height <= 0)
                    return 0;
                // Ceiling division over the space from the first visible row's top to the display
                // bottom: bottom 300 and first row at -50 with 100-high rows gives (350 + 99) /
                // 100 = 4.
                return (DisplayViewRectangle.Bottom - FirstVisibleItemLocation.Y + ItemSize.Height - 1) / ItemSize.Height;
            }
        }

        public VirtualListView()
        {
            AutoScroll = true;
            _displayItems = new List<VirtualListViewItem>();
            _tempItems = new Stack<VirtualListViewItem>();
            _spareItems = new Queue<VirtualListViewItem>();
            _needDataBindItems = new Queue<VirtualListViewItem>();
            DoubleBuffered = true;
            _resetting = false;
            _clientSizeKeeper = Size.Empty;
            Size = new Size(240, 150);
            // -1 means no selected or hovered row.
            _selectedItemIndex = -1;
            _hoveredItemIndex = -1;
        }

        private INotifyCollectionChanged _dataSource;
        private List<VirtualListViewItem> _displayItems;
        /// <summary>
        /// Row count snapshot from the last updateView; SelectedItemIndex and HoveredItemIndex
        /// check against it.
        /// </summary>
        private int _itemCount;
        private bool _resetting;
        /// <summary>
        /// Panels removed from Controls, waiting for reuse by allocateItem or disposal by
        /// clearItems.
        /// </summary>
        private Queue<VirtualListViewItem> _spareItems;
        /// <summary>
        /// Panels still in Controls but parked off-screen, reused last in, first out by
        /// makeupDisplayItems.
        /// </summary>
        private Stack<VirtualListViewItem> _tempItems;
        /// <summary>
        /// Panels taken from the parked stack that still await the ItemBind event.
        /// </summary>
        private Queue<VirtualListViewItem> _needDataBindItems;
        private int _listUpdateCount;
        /// <summary>
        /// Most rows the client height can show, recomputed on height changes.
        /// </summary>
        private int _maxVisibleItems;
        private bool _updateViewByScrolling;
        private int _selectedItemIndex;
        private int _hoveredItemIndex;
        private int _itemHeight = 100;
        /// <summary>
        /// Upper bound on parked panels kept after each updateView.
        /// </summary>
        private const int MAX_EXTRA_TEMP_ITEMS = 2;
    }
}
