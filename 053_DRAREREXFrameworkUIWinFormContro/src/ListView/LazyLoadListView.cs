/*
 * Shows a filterable list of components that loads page by page, for use as a drop-down picker. A
 * text box on top feeds a throttled filter stream, and a thin strip below it holds a marquee
 * progress bar. Under that, a virtual-mode ListView draws its rows from the _data collection. Bind
 * connects a data source and applies its sorted change sets to _data, after an optional leading
 * "not selected" entry, and it requests another page whenever the list's cache reaches the last
 * row. Hovering highlights a row beside the committed selection, and a click or Enter stores that
 * row's value in SelectedValue and raises Closed with OK. The list's height follows the item count
 * up to a cap, and the control's height follows the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.BusinessLayer.Contracts;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ListView
{

    public class LazyLoadListView : UserControl, ILazyLoadListView
    {
        // data
        private IObservableCollection<DisplayNameValue<string>> _data;
        /// <summary>
        /// Holds the leading entry with an empty value when AddNotSelectedItem was true at Bind
        /// time; while present it shifts every data-source index by one in doUpdate.
        /// </summary>
        private Optional<DisplayNameValue<string>> _notSelectedItem;
        /// <summary>
        /// Disposes the data and progress subscriptions and unhooks every event handler attached in
        /// Bind; each Bind replaces it.
        /// </summary>
        private IDisposable _cleanup;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView _itemsListView;
        private System.Windows.Forms.TextBox _filterTextBox;
        private System.Windows.Forms.ProgressBar _progressBar;

        /// <summary>
        /// Raw filter text pushed on every keystroke; Bind throttles it before it reaches the data
        /// source.
        /// </summary>
        private readonly Subject<string> _onFilterChanged = new Subject<string>();
        /// <summary>
        /// Asks the data source for another page; fired from itemsListView_CacheVirtualItems.
        /// </summary>
        private readonly Subject<Unit> _nextPageRequired = new Subject<Unit>();
        /// <summary>
        /// Row cap for the list height; Bind adds one when the "not selected" entry is present.
        /// </summary>
        private const int MAX_DISPLAY_ITEMS = 10;
        private const int DEFAULT_ITEM_HEIGHT = 20;
        private int _maximumDisplayableItemCount;
        /// <summary>
        /// Index in _data of the entry matching SelectedValue, or -1; recomputed by
        /// updateSelection.
        /// </summary>
        private int _currentSelectedItemIndex = -1;
        /// <summary>
        /// Index last passed to setSelectedItemIndex, normally the row under the cursor, or -1;
        /// onSelectedValueChanged commits it.
        /// </summary>
        private int _lastSelectedItemIndex = -1;
        /// <summary>
        /// Reentrancy guard while a selection change is applied, since
        /// itemsListView_RetrieveVirtualItem also calls updateSelectedItemIndex.
        /// </summary>
        private bool _isUpdatingSelection;

        /// <summary>
        /// Read only in Bind, so it must be set before Bind to take effect.
        /// </summary>
        public bool AddNotSelectedItem { get; set; } = true;
        private Control _separator = new Control();

        public LazyLoadListView()
        {
            InitializeComponent();
            DependencyInjector.ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(this);
      
            // Resizes the control so the list, separator and text box fill it exactly; the Resize
            // hook keeps this true afterwards.
            adjustSizeToFitListView();
            _itemsListView.Resize += itemsListView_Resize;
           
        }

       
        public Control Control => this;
        public string SelectedValue { get; set; }

        public IObservable<Unit> ReapplyFilter { get; set; }

        public void Bind(IComponentDataSource dataSource, Func<IBaseComponent, bool> predicate = null)
        {
            // Drops the subscriptions and handlers of an earlier Bind so rebinding does not attach
            // every handler twice.
            _cleanup?.Dispose();

            _notSelectedItem = AddNotSelectedItem ? new DisplayNameValue<string>(StringResources.HostableTypeDescriptor_AlternativeCameraView_NotSelected, string.Empty) : Optional<DisplayNameValue<string>>.None;
            _data = new ObservableCollectionExtended<DisplayNameValue<string>>();

            // With the leading entry the cap becomes 11, so ten real items still fit beside it.
            _maximumDisplayableItemCount = MAX_DISPLAY_ITEMS;
            if (AddNotSelectedItem)
            {
                _maximumDisplayableItemCount++;
            }

            _filterTextBox.TextChanged += filterTextBox_TextChanged;
            _itemsListView.RetrieveVirtualItem += itemsListView_RetrieveVirtualItem;
            _itemsListView.CacheVirtualItems += itemsListView_CacheVirtualItems;
            _itemsListView.MouseMove += itemsListView_MouseMove;
            _itemsListView.MouseLeave += itemsListView_MouseLeave;
            _itemsListView.MouseClick += itemsListView_MouseClick;
            _itemsListView.VisibleChanged += itemsListView_VisibleChanged;

            // Enter is taken from a global key hook; the handler itself checks that the list has
            // focus.
            var globalEvents = DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
            globalEvents.GlobalKeyDown += globalEvents_GlobalKeyDown;

            // The "not selected" row is shown before the first data page arrives.
            addNotSelectedItem();
            updateSelection();
            adjustListViewSize();

            var progressBarShowHide = dataSource.InProgress.ObserveOnMain().Subscribe(showHideProgress);

            // StartWith sends an empty filter so the first page loads without typing;
            // DistinctUntilChanged drops a settled value equal to the last one, e.g. typing "a"
            // and deleting it within 350 ms yields "" again and is ignored.
            var filters = _onFilterChanged.Throttle(TimeSpan.FromMilliseconds(350)) // delay timeout after which the filter will be actually applied
                .StartWith(string.Empty)
                .DistinctUntilChanged()
                .ObserveOnMain();

            // Components are mapped to their identities and kept sorted; when one batch exceeds
            // 100 changes the sort emits a reset, which doUpdates handles as a full reload.
            var dataLoader = dataSource.Connect(filters, _nextPageRequired, predicate: predicate, reapplyFilter: ReapplyFilter)
                .Transform(component => component.Identity)
                .Sort(new ComponentIdentityComparer(), SortOptimisations.IgnoreEvaluates, 100)
                .ObserveOnMain().Subscribe(doUpdates);

            CallHelper.AsyncInvoke(() => _filterTextBox.Focus());

            // Mirrors each += above; keep both lists in step when adding handlers.
            var unsubscribe = Disposable.Create(() =>
            {
                _filterTextBox.TextChanged -= filterTextBox_TextChanged;
                _itemsListView.RetrieveVirtualItem -= itemsListView_RetrieveVirtualItem;
                _itemsListView.CacheVirtualItems -= itemsListView_CacheVirtualItems;
                _itemsListView.MouseMove -= itemsListView_MouseMove;
                _itemsListView.MouseLeave -= itemsListView_MouseLeave;
                _itemsListView.MouseClick -= itemsListView_MouseClick;
                _itemsListView.VisibleChanged -= itemsListView_VisibleChanged;
                globalEvents.GlobalKeyDown -= globalEvents_GlobalKeyDown;
            });

            // Disposing this stops loading, progress updates and event handling together; Dispose
            // and the next Bind both do so.
            _cleanup = new CompositeDisposable(dataLoader, progressBarShowHide, unsubscribe);
        }

        private void itemsListView_Resize(object sender, EventArgs e)
        {
            adjustSizeToFitListView();
        }

        /// <summary>
        /// Column width depends on DisplayRectangle, so it is refreshed when the list becomes
        /// visible with data.
        /// </summary>
        private void itemsListView_VisibleChanged(object sender, EventArgs e)
        {
            if (_data.Count > 0 && _itemsListView.Visible)
            {
                adjustListViewColumnWidth();
            }
        }

        private void itemsListView_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            // EndIndex is the last row the list wants cached; when it is the final row, e.g. 11
            // with 12 entries, one more page is requested.
            if (e.EndIndex == _data.Count - 1)
            {
                _nextPageRequired.OnNext(Unit.Default); // request next portion of data when reaching bottom
            }
        }

        private void itemsListView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Rows are built on demand from _data; afterwards the hover highlight is re-read from
            // the current cursor position.
            e.Item = new ListViewItem(_data[e.ItemIndex].DisplayName);
            updateSelectedItemIndex();
        }

        // applies when cursor is over a ListView
        private void itemsListView_MouseClick(object sender, MouseEventArgs e)
        {
            Point? mousePosition = e.Location;
            updateSelectedItemIndex(mouseLocation: mousePosition);
            onSelectedValueChanged();
        }

        private void itemsListView_MouseLeave(object sender, EventArgs e)
        {
            // -1 clears the hover highlight, leaving only the committed selection highlighted.
            updateSelectedItemIndex(-1);
        }

        private void itemsListView_MouseMove(object sender, MouseEventArgs e)
        {
            Point? mousePosition = e.Location;
            updateSelectedItemIndex(mouseLocation: mousePosition);
        }

        /// <summary>
        /// A given index is used directly; otherwise the row under mouseLocation, or under the
        /// current cursor, is used, and no row there gives -1.
        /// </summary>
        private void updateSelectedItemIndex(
            int? itemIndex = null,
            Point? mouseLocation = null)
        {
            if (_isUpdatingSelection)
            {
                return;
            }

            _isUpdatingSelection = true;
            try
            {
                if (itemIndex == null)
                {
                    Point clientMousePosition = mouseLocation ?? _itemsListView.PointToClient(Cursor.Position);
                    itemIndex = _itemsListView.GetItemAt(clientMousePosition.X, clientMousePosition.Y)?.Index;
                }

                setSelectedItemIndex(itemIndex ?? -1);
            }
            finally
            {
                _isUpdatingSelection = false;
            }
        }

        /// <summary>
        /// Keeps at most two rows selected, the committed one and the hovered one. Example:
        /// committed 3, hover 7, list had {3,5}: 5 is removed, 7 added, 3 untouched.
        /// </summary>
        private void setSelectedItemIndex(int itemIndex)
        {

            _lastSelectedItemIndex = itemIndex;
            var newSelected = new List<int>(2);
            if (_currentSelectedItemIndex != -1)
            {
                newSelected.Add(_currentSelectedItemIndex);
            }

            if (_lastSelectedItemIndex != -1)
            {
                if (_lastSelectedItemIndex != _currentSelectedItemIndex)
                {
                    newSelected.Add(_lastSelectedItemIndex);
                }
            }

            // Only the difference is applied, so rows that stay selected are not deselected and
            // reselected.
            var previousSelected = _itemsListView.SelectedIndices.Cast<int>().ToList();

            previousSelected.Except(newSelected).ForEach(item => _itemsListView.SelectedIndices.Remove(item));
            newSelected.Except(previousSelected).ForEach(item => _itemsListView.SelectedIndices.Add(item));
        }

        private void globalEvents_GlobalKeyDown(object sender, GlobalKeyEventArgs e)
        {
            // Ignores other keys, and Enter pressed while focus is elsewhere.
            if (e.Key.KeyCode != Keys.Return || !_itemsListView.Focused)
                return;

            // Uses the focused row, so keyboard navigation can choose a value without mouse hover.
            int currentListViewSelectedItemIndex = _itemsListView.FocusedItem?.Index ?? -1;
            if (currentListViewSelectedItemIndex == -1)
                return;

            updateSelectedItemIndex(currentListViewSelectedItemIndex);
            onSelectedValueChanged();
        }

        private void showHideProgress(bool inProgress)
        {
            if (inProgress)
            {
                _progressBar.Style = ProgressBarStyle.Marquee;
                _progressBar.MarqueeAnimationSpeed = 5;
              

                _progressBar.Visible = true;
            }
            else
            {
                // Hiding also stops the marquee animation.
                _progressBar.Visible = false;
                _progressBar.Style = ProgressBarStyle.Continuous;
                _progressBar.MarqueeAnimationSpeed = 0;
            }
        }

        private void adjustSizeToFitListView()
        {
            // Difference between the list height and the room the control leaves for it. Example:
            // Height 200, text box 20, separator 5 gives room 175; a 110 px list gives -65, so
            // Height becomes 135.
            int difference = _itemsListView.Size.Height - (Height -(_filterTextBox.Height + _separator.Height)) ;
            this.Height += difference;
        }

        private void filterTextBox_TextChanged(object sender, EventArgs e)
        {
            _onFilterChanged.OnNext(_filterTextBox.Text);
        }

        private void doUpdates(ISortedChangeSet<IComponentIdentity, string> changes)
        {
            _itemsListView.BeginUpdate();
            // Captures the top visible entry itself, not its index, so scrolling can be restored
            // after rows shift.
            int? topItemIndex = _itemsListView.TopItem?.Index;

            var topItem = topItemIndex >= 0 && topItemIndex < _data.Count
                ? _data[topItemIndex.Value]
                : default;

            try
            {
                // Initial load, comparer change and reset rebuild _data; data changes and reorders
                // are applied one change at a time.
                switch (changes.SortedItems.SortReason)
                {
                    case SortReason.InitialLoad:
                    case SortReason.ComparerChanged:
                    case SortReason.Reset:
                        loadItems(changes);
                        break;
                    case SortReason.DataChanged:
                    case SortReason.Reorder:
                        using (_data.SuspendCount())
                        {
                            doUpdate(changes);
                        }
                        break;
                    default:
                        // Unknown reasons end in the catch below and are only logged; the finally
                        // block still resizes and restores scrolling.
                        throw new ArgumentOutOfRangeException();
                }
                
                // Must follow the edits, because the virtual list asks for rows by index up to
                // this size.
                _itemsListView.VirtualListSize = _data.Count;

                // Looks up SelectedValue again because its index may have moved.
                updateSelection();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            finally
            {
                _itemsListView.EndUpdate();
                adjustListViewSize();
                // Searches for the same entry after the edit; if it was removed or never captured,
                // the scroll position is left as is.
                topItemIndex = _data.IndexOf(topItem);
                if (topItemIndex != -1)
                {
                    try
                    {
                        _itemsListView.TopItem = _itemsListView.Items[topItemIndex.Value];
                    }
                    catch (Exception e)
                    {
                        // A failure to restore scrolling is logged without affecting the update.
                        Log.Error(e);
                    }
                }
            }
        }

        private void adjustListViewSize()
        {
            // Example: 25 entries with the leading entry and a 17 px row height gives 11 rows, so
            // 187 px; no entries still gives one row.
            int numberDisplayedItems = _data.Count.FitToInterval(1, _maximumDisplayableItemCount);
            // GetItemRect needs a row to measure, so an empty list uses 20 px.
            int itemHeight = _data.Count == 0 ? DEFAULT_ITEM_HEIGHT : _itemsListView.GetItemRect(0).Height;
            _itemsListView.Height = itemHeight * numberDisplayedItems;
            adjustListViewColumnWidth();
        }

        private void adjustListViewColumnWidth()
        {
            // The single column spans the list's display width less one pixel.
            _itemsListView.Columns[0].Width = _itemsListView.DisplayRectangle.Width - 1;
        }

        private void loadItems(ISortedChangeSet<IComponentIdentity, string> changes)
        {
            // Full reload: clear, re-add the leading entry, then append all sorted items in order,
            // with notifications suspended.
            using (_data.SuspendNotifications())
            {
                _data.Clear();

                addNotSelectedItem();

                foreach (KeyValuePair<string, IComponentIdentity> item in changes.SortedItems)
                {
                    _data.Add(toDisplayNameValue(item));
                }
            }
        }

        private static DisplayNameValue<string> toDisplayNameValue(KeyValuePair<string, IComponentIdentity> item)
        {
            // Display text comes from the identity; the value is the component key.
            return new DisplayNameValue<string>(item.Value.DisplayIdWithName, item.Key);
        }

        private void addNotSelectedItem()
        {
            _notSelectedItem.IfHasValue(item =>
            {
                _data.Insert(0, item);
                // VirtualListSize covers only this row here; doUpdates later sets the full count.
                _itemsListView.VirtualListSize = 1;
            });
        }

        private void doUpdate(ISortedChangeSet<IComponentIdentity, string> updates)
        {
            foreach (Change<IComponentIdentity, string> update in updates)
            {
                bool addNotSelected = _notSelectedItem.HasValue;
                // Example: with the leading entry present, a change at source index 0 edits _data
                // index 1.
                int currentUpdateIndex = addNotSelected ? update.CurrentIndex + 1 : update.CurrentIndex;
                int previousUpdateIndex = addNotSelected ? update.PreviousIndex + 1 : update.PreviousIndex;

                switch (update.Reason)
                {
                    case ChangeReason.Add:
                        _data.Insert(currentUpdateIndex, new DisplayNameValue<string>(update.Current.DisplayIdWithName, update.Key));
                        break;
                    case ChangeReason.Remove:
                        _data.RemoveAt(currentUpdateIndex);
                        break;
                    case ChangeReason.Moved:
                        _data.Move(previousUpdateIndex, currentUpdateIndex);
                        break;
                    case ChangeReason.Update:
                        var newValue = new DisplayNameValue<string>(update.Current.DisplayIdWithName, update.Key);
                        // An update whose sort position changed is applied as a removal followed
                        // by an insertion.
                        if (previousUpdateIndex != currentUpdateIndex)
                        {
                            _data.RemoveAt(previousUpdateIndex);
                            _data.Insert(currentUpdateIndex, newValue);
                        }
                        else
                        {
                            _data[currentUpdateIndex] = newValue;
                        }
                        break;
                }
            }
        }

        private void updateSelection()
        {
            // Probe with an empty display name; whether IndexOf finds an entry depends on how
            // DisplayNameValue equality treats the two fields.
            var selectedDisplayValue = new DisplayNameValue<string>("", SelectedValue);
            _currentSelectedItemIndex = _data.IndexOf(selectedDisplayValue);
            updateSelectedItemIndex();
        }

        private void onSelectedValueChanged()
        {
            // With no hovered row, e.g. a click off the rows, the committed selection is used
            // instead.
            if (_lastSelectedItemIndex == -1)
            {
                _lastSelectedItemIndex = _currentSelectedItemIndex;
            }
           
            // An out-of-range index leaves SelectedValue unchanged, yet Closed is still raised
            // with OK.
            if (_lastSelectedItemIndex >= 0 && _lastSelectedItemIndex < _data.Count)
            {
                SelectedValue = _data[_lastSelectedItemIndex].Value;
            }
            CallHelper.Call(this, Closed, new CloseEventArgs(DialogResult.OK));
        }

        public event EventHandler<CloseEventArgs> Closed;
        public event CancelEventHandler Validating;
        object IDropDownUI.GetSelectedValue() => SelectedValue;
        /// <summary>
        /// The cast throws InvalidCastException for a non-string value; null passes through.
        /// </summary>
        void IDropDownUI.SetSelectedValue(object value) => SelectedValue = (string)value;
        void IDropDownUI.SetError(string error) { }
        object IDropDownUI.SaveState() => null;
        void IDropDownUI.RestoreState(object state) { }
        protected override void Dispose(bool disposing)
        {
            // _cleanup also removes the global key handler, which would otherwise keep a reference
            // to this control.
            if (disposing)
            {
                components?.Dispose();
                _cleanup?.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this._itemsListView = new System.Windows.Forms.ListView();
            this._filterTextBox = new System.Windows.Forms.TextBox();
            this._progressBar = new ProgressBar();
            this._separator = new Control();
            this.SuspendLayout();
            //
            // itemsListView
            //
            this._itemsListView.Dock = System.Windows.Forms.DockStyle.Top;
            this._itemsListView.AllowColumnReorder = false;
            this._itemsListView.GridLines = false;
            this._itemsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._itemsListView.View = System.Windows.Forms.View.Details;
            this._itemsListView.Columns.Add("",275);
            this._itemsListView.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.None);
            this._itemsListView.FullRowSelect = true;
            this._itemsListView.HideSelection = false;
            this._itemsListView.VirtualMode = true;
            this._itemsListView.Size = new System.Drawing.Size(250, 200);
            this._itemsListView.BackColor = System.Drawing.Color.LightGray ;
            this._itemsListView.BorderStyle = BorderStyle.None;
            //
            // _filterTextBox
            //
            this._filterTextBox.Dock = System.Windows.Forms.DockStyle.Top;
          
            this._filterTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._filterTextBox.Location = new System.Drawing.Point(0, 0);
            this._filterTextBox.Name = "_filterTextBox";
            this._filterTextBox.TabIndex = 0;
            //
            // progressBar
            //
            this._progressBar.Dock = DockStyle.Fill;
            this._progressBar.Size = new System.Drawing.Size(280, 5);
            this._progressBar.Padding = new System.Windows.Forms.Padding(0);
            this._progressBar.Margin = new System.Windows.Forms.Padding(0);
            this._progressBar.Visible = false;
            this._progressBar.MarqueeAnimationSpeed = 10;
            this._progressBar.Style = ProgressBarStyle.Marquee;
            //
            // separator
            //
             this._separator.Dock = DockStyle.Top;
            this._separator.Size = new System.Drawing.Size(300, 5);
            this._separator.Padding = new System.Windows.Forms.Padding(0);
            this._separator.Controls.Add(_progressBar);
            //
            // LazyLoadListView
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(_itemsListView);
            this.Controls.Add(_separator);
            this.Controls.Add(_filterTextBox);
            this.BackColor = System.Drawing.Color.LightGray;
            this.Name = "LazyLoadListView";
            this.Size = new System.Drawing.Size(250, 200);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

}
