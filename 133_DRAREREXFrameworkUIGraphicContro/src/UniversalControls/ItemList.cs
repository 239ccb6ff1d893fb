/*
 * Shows a list of ListItem child controls built from IItem descriptions, and exposes those
 * controls as an IItem collection. Items enter through Add or Insert, which call CreateItem to
 * build and wire each control, place it in Controls, and raise ItemsChanged unless an update batch
 * is open. Clicks, drags, checks and expansions on child items are re-raised as events of this
 * list. Selection is kept in each ListItem's IsSelected flag and read back through AllItems, while
 * Next and Prev walk nested lists depth-first for keyboard navigation. A list placed inside a
 * ListItem counts as nested: it is not focusable, does not change selection on click, and gets no
 * background image.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using Keys = System.Windows.Forms.Keys;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class ItemList : UniversalWidget, IItemCollection
    {
        #region Events
        public event EventHandler ItemClick;
        public event EventHandler ItemDragBegin;
        public event EventHandler ItemDoubleClick;
        public event EventHandler ItemElementClick;
        public event EventHandler SelectionChanged;
        public event EventHandler ItemsChanged;
        public event EventHandler ItemCheckedChanged;
        public event DataEventHandler<(bool bNewValue, CancelEventArgs cancelEventArgs)> ItemButtonCheckedChanging;
        public event EventHandler ItemButtonCheckedChanged;
        public event EventHandler ItemExpanded;
        public event EventHandler ItemShiftSelect;
        public event EventHandler ItemHoveredChanged;
        #endregion Events

        #region Internal Fields
        protected bool _isChild;
        /// <summary>
        /// Depth of nested BeginUpdate calls. ItemsChanged is held back while it is above zero.
        /// </summary>
        private int _updateCount = 0;
        /// <summary>
        /// Wraps the selection setters. OnItemCheckedChanged checks IsLocked on it, so a check
        /// change raised while a setter runs does not start another MultipleSelectedData
        /// assignment.
        /// </summary>
        private NoRecursionGuard _guard = new NoRecursionGuard();
        /// <summary>
        /// Factory used by CreateItem. SetItemConstructor can swap it for a custom one, and if it
        /// is set to null, CreateItem falls back to a plain ListItem.
        /// </summary>
        private Func<IItem, ListItem> _itemConstructor = defaultItemConstructor;
        private string _image;
        #endregion Internal Fields

        #region Constructors
        /// <summary>
        /// isChild is stored before Image is assigned, because the Image setter reads it to decide
        /// whether to set BackgroundImage.
        /// </summary>
        public ItemList(bool isChild = false )
        {
            _isChild = isChild;
            Image = "Button.ItemsBackground";
            Layout = new BoxLayout();
            ShouldScrollSelection = true;
        }
        #endregion Constructors

        #region Public Methods
        public void SetItemConstructor(Func<IItem, ListItem> value)
        {
            _itemConstructor = value;
        }

        public bool IsUpdating => _updateCount > 0;

        /// <summary>
        /// Calls may be nested. Only the EndUpdate that brings the count back to zero raises
        /// ItemsChanged, and it raises it once for the whole batch.
        /// </summary>
        public void BeginUpdate()
        {
            Interlocked.Increment(ref _updateCount);
        }

        public void EndUpdate()
        {
            if (Interlocked.Decrement(ref _updateCount) == 0)
            {
                onItemsChanged();
            }
        }

        #endregion Public Methods

        #region Inherited Methods
        protected override void OnParentChanged(IWidget w)
        {
            base.OnParentChanged(w);
            // Focus is decided again on every reparent: only a list whose parent is not a ListItem
            // can take focus.
            IsFocusable = IsMainList;
        }
        /// <summary>
        /// A checkable ItemDescription becomes a CheckListItem that starts with the description's
        /// Checked state. Any other IItem becomes a plain ListItem.
        /// </summary>
        private static ListItem defaultItemConstructor(IItem item)
        {
            ItemDescription itemDescription = item as ItemDescription;
            if (itemDescription != null && itemDescription.Checkable)
            {
                var ci = new CheckListItem(true)
                {
                    IsChecked = itemDescription.Checked
                };
                return ci;
            }
            else
            {
                return new ListItem();
            }
        }

        /// <summary>
        /// Builds the control through the item constructor, copies text, data, tooltip and the
        /// ItemDescription styling onto it, and subscribes this list's relay handlers to its
        /// events. The item's sub-items are then passed to the new control's own Items collection,
        /// so nested descriptions are built one level at a time.
        /// </summary>
        protected virtual ListItem CreateItem(IItem item)
        {
            var itemLine = _itemConstructor != null ? _itemConstructor.Invoke(item) : new ListItem();
            itemLine.InitLayout(item);

            itemLine.AutoSize = AutoSize;
            itemLine.Text = item.Text;
            itemLine.Data = item.Data;
            itemLine.TooltipTitle = item.TooltipTitle;
            ItemDescription itemDescription = item as ItemDescription;
            if (itemDescription != null)
            {
                if (itemDescription.TextColor != null)
                {
                    // When a TextColor is set, the text is applied again together with that color,
                    // replacing the plain Text assignment above.
                    itemLine.SetText(item.Text, itemDescription.TextColor.Value);
                }
                if (itemDescription.IconColor != null)
                {
                    itemLine.SetIcon(new Images.WidgetColorImage(itemDescription.IconColor.Value), Alignment.LEFT);
                }
                itemLine.IsSelectable = itemDescription.IsSelectable;
            }
            itemLine.Click += OnItemClick;
            if (itemLine is ObjectTree.ComponentTreeItem componentItem)
            {
                componentItem.DragBegin += OnItemDragBegin;
            }
            itemLine.MouseDoubleClick += OnItemDoubleClick;
            itemLine.ElementClick += OnItemElementClick;
            itemLine.CheckedChanged += OnItemCheckedChanged;
            // A click with Shift as the only modifier raises ItemShiftSelect in addition to the
            // ordinary ItemClick relay. Shift combined with another modifier does not compare
            // equal, so it does not count.
            itemLine.Click += (sender, e) =>
            {
                if (global::System.Windows.Forms.Control.ModifierKeys == Keys.Shift)
                {
                    OnItemShiftSelect(sender, e);
                }
            };
            itemLine.HoveredChanged += OnItemHoveredChanged;

            itemLine.AutoSize = AutoSize;
            itemLine.IsFocusable = true;
            {
                // Tree-specific events are wired only when the built control is of the matching
                // type, so plain items skip them.
                if (itemLine is TreeItem treeItem)
                {
                    treeItem.Expanded += treeItem_Expanded;
                }
                if (itemLine is Views.CheckTreeItem checkTreeItem)
                {
                    checkTreeItem.ButtonCheckedChanging += treeItem_ButtonCheckedChanging;
                    checkTreeItem.ButtonCheckedChanged += treeItem_ButtonCheckedChanged;
                }
            }
            {
                if (item.Items != null)
                {
                    // The null-conditional means sub-items are dropped without error if the
                    // created control has no Items collection.
                    itemLine.Items?.AddRange(item.Items);
                }
            }
            return itemLine;
        }

        private void treeItem_Expanded(object sender, EventArgs e)
        {
            ItemExpanded.Call(sender);
        }

        private void treeItem_ButtonCheckedChanging(object sender, DataEventArgs<(bool bNewValue, CancelEventArgs cancelEventArgs)> e)
        {
            ItemButtonCheckedChanging.Call(sender, e.Data);
        }

        private void treeItem_ButtonCheckedChanged(object sender, EventArgs e)
        {
            ItemButtonCheckedChanged.Call(sender);
        }

        protected override bool ShouldAutoSize => true;

        public int IndexOf(IItem item)
        {
            // Returns -1 for an IItem that is not a graphic control of this list.
            return Controls.IndexOf(item as IGraphicControl);
        }
        public void Insert(int index, IItem item)
        {
            insertItem(index, item);
        }
        public ListItem Insert(int index, string text, object data = null)
        {
            return insertItem(index, new ItemDescription
            {
                Text = text,
                Data = data
            });
        }

        /// <summary>
        /// The insert and add paths all end here, so each new item is created, placed at index, and
        /// reported through ItemsChanged in the same way.
        /// </summary>
        private ListItem insertItem(int index, IItem item)
        {
            var itemLine = CreateItem(item);

            Controls.InsertAt(index, itemLine);
            onItemsChanged();
            return itemLine;
        }

        private void onItemsChanged()
        {
            if (IsUpdating)
            {
                return;
            }
            ItemsChanged.Call(this);
        }

        public void RemoveAt(int index)
        {
            Remove(Controls[index] as IItem);
        }

        public IItem this[int index]
        {
            get => Controls[index] as IItem;
            // ReSharper disable once ValueParameterNotUsed
            set => throw new NotSupportedException();
        }

        public object SelectedData
        {
            get => Selected?.Data;
            // Data is compared with == on object, which is reference equality. The first match is
            // selected, and when nothing matches, the result is null and the selection is cleared.
            set => Selected = this.AllItems().FirstOrDefault(item => item.Data == value);
        }

        public IEnumerable<object> MultipleSelectedData
        {
            get
            {
                // The query is deferred, so it reflects the selection at the time it is
                // enumerated, not when the property was read.
                return this.AllItems().Where(item => (item as ListItem).IsSelected).Select(item => item.Data);
            }
            set
            {
                List<ListItem> newItems = new List<ListItem>();

                // SelectionChanged receives the list of newly selected items, and it is raised
                // only when Exec returns true.
                if (_guard.Exec(() =>
                {
                    var valueList = value?.ToList();
                    foreach (ListItem item in this.AllItems())
                    {
                        // A null value leaves every item deselected. Membership uses Contains, so
                        // Equals decides the match here, unlike SelectedData.
                        item.IsSelected = valueList?.Contains(item.Data) ?? false;
                        if (item.IsSelected)
                        {
                            newItems.Add(item);
                        }
                    }

                }))
                {
                    SelectionChanged.Call(newItems);
                }
            }
        }

        public IItem Selected
        {
            get => this.AllItems().FirstOrDefault(item => (item as ListItem).IsSelected);
            set
            {
                _guard.Exec(() =>
                {
                    // The previous selection is captured before the loop clears flags, so
                    // SelectionChanged fires only on a real change. Setting the same item again
                    // raises nothing.
                    var oldItem = Selected;
                    foreach (ListItem item in this.AllItems())
                    {
                        item.IsSelected = (item == value);
                    }

                    var newItem = Selected as ListItem;
                    // When the list sits in a ScrollPanel's content widget, the panel is asked to
                    // bring the new item's header into view.
                    if (newItem != null && Parent is ScrollPanel.ContentWidget)
                    {
                        ((Parent as IGraphicControl)?.Parent as ScrollPanel)?.ShowControl(newItem, newItem.HeaderRect);
                    }

                    if (oldItem != newItem)
                    {
                        SelectionChanged.Call(newItem);
                    }
                });
            }
        }

        /// <summary>
        /// Depth-first pre-order step. The result is the item's first child if it has one, else its
        /// next sibling, else the next sibling of the nearest ancestor that has one. Candidates
        /// whose Data is null are stepped over by recursing from them. For example, with A
        /// containing A1 and B following A, Next(A) gives A1 and Next(A1) gives B.
        /// </summary>
        public IItem Next(IItem item)
        {
            if (item is ListItem control)
            {
                if (control.Items != null && control.Items.Count > 0)
                {
                    if (control.Items[0].Data == null)
                    {
                        return Next(control.Items[0]);
                    }
                    else
                    {
                        return (control.Items[0]);
                    }
                }

                do
                {
                    var itemList = control.Parent as ItemList;
                    var index = itemList.IndexOf(control) + 1;
                    if (index < itemList.Count)
                    {
                        if (itemList[index].Data == null)
                        {
                            return Next(itemList[index]);
                        }
                        else
                        {
                            return (itemList[index]);
                        }
                    }
                    control = itemList.Parent as ListItem;
                } while (control != null);
                // Past the last item, the same item is returned, which lets ScrollSelection detect
                // that nothing moved.
                return item;
            }
            // With a null or non-ListItem argument, the first item of this list is returned even
            // if its Data is null. Home relies on this.
            return Count > 0 ? this[0] : null;
        }

        public IItem Prev(IItem item)
        {
            if (item is ListItem control)
            {
                var itemList = control.Parent as ItemList;
                var index = itemList.IndexOf(control) - 1;
                if (index >= 0)
                {
                    // Stepping back from an item lands on the previous sibling's LastSubitem
                    // rather than on the sibling itself.
                    return (itemList[index] as ListItem)?.LastSubitem;
                }

                control = itemList.Parent as ListItem;
                if (control != null)
                {
                    // The first item of a nested list steps up to its parent item, unless the
                    // parent has null Data. In that case the search continues from the parent, and
                    // if that leads nowhere new, the original item is kept.
                    if (control.Data != null)
                    {
                        return (control);
                    }
                    var lastItem = Prev(control);
                    if (control != lastItem)
                    {
                        return lastItem;
                    }
                    return item;
                }
                return item;
            }
            // With a null argument, the LastSubitem of this list's final item is returned. End
            // relies on this.
            return Count > 0 ? (this[Count - 1] as ListItem)?.LastSubitem : null;
        }
        public bool ShouldScrollSelection { get; set; }
        public bool MultiSelect { get; set; }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                    // Handled is true only when the selection actually moved, so at either end of
                    // the list the key is left for other handlers.
                    e.Handled = ScrollSelection(false);
                    break;

                case Keys.Down:
                    e.Handled = ScrollSelection(true);
                    break;

                case Keys.Home:
                    Selected = Next(null);
                    e.Handled = true;
                    break;

                case Keys.End:
                    Selected = Prev(null);
                    e.Handled = true;
                    break;

                case Keys.Return:
                    // Return replays a click on the current selection, which also re-raises
                    // ItemClick with it as sender.
                    OnItemClick(Selected, EventArgs.Empty);
                    e.Handled = true;
                    break;

                // Left and Right leave Handled unchanged. base.OnKeyDown still runs for every key.
                case Keys.Left:
                    break;

                case Keys.Right:
                    break;
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// Returns false when ShouldScrollSelection is off, or when Next or Prev returned the
        /// current item.
        /// </summary>
        public bool ScrollSelection(bool forward)
        {
            if (ShouldScrollSelection)
            {
                IItem lastSelected = Selected;
                Selected = forward ? Next(lastSelected) : Prev(lastSelected);
                return Selected != lastSelected;
            }
            return false;
        }

        public void Add(IItem item)
        {
            addItem(item);
        }
        public ListItem Add(string text, object data = null)
        {
            return addItem(new ItemDescription(text, data, ""));
        }
        public ListItem Add(string text, object data, Color color)
        {
            return addItem(new ItemDescription(text, data, "") { TextColor = color });
        }

        private ListItem addItem(IItem item)
        {
            return insertItem(Controls.Count, item);
        }

        public void Clear()
        {
            // The selection is cleared first, so listeners get SelectionChanged before the items
            // go away. The controls are copied so each one can be disposed after Controls is
            // emptied. Unlike Remove, this method does not raise ItemsChanged.
            if (Selected != null)
            {
                Selected = null;
            }
            var controls = Controls.ToList();
            Controls.Clear();
            controls.ForEach(ctrl => ctrl.Dispose());
        }

        public bool Contains(IItem item)
        {
            return Controls.Contains(item as IGraphicControl);
        }

        public void CopyTo(IItem[] array, int arrayIndex)
        {
            throw new NotSupportedException();
        }

        public int Count => Controls.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// The control is removed and disposed, and ItemsChanged is raised. The return value is
        /// whatever Controls.Remove reported. A non-control IItem returns false without any change.
        /// </summary>
        public bool Remove(IItem item)
        {
            if (item is IGraphicControl itemLine)
            {
                var options = Controls.Remove(itemLine);
                itemLine.Dispose();
                onItemsChanged();
                return options;
            }
            return false;
        }

        public IEnumerator<IItem> GetEnumerator()
        {
            return Controls.Cast<IItem>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Controls.GetEnumerator();
        }
        #endregion Inherited Methods

        /// <summary>
        /// Layout items are inserted at the control's position, so layout order follows Controls
        /// order even when InsertAt places an item in the middle.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            (Layout as Layout)?.Items.Insert(e.Position, (ILayoutItem)e.Control);
        }

        public bool IsMainList => !(Parent is ListItem);

        #region Internal Methods
        protected void OnItemDragBegin(object sender, EventArgs e)
        {
            ItemDragBegin.Call(sender);
        }
        protected void OnItemShiftSelect(object sender, EventArgs e)
        {
            ItemShiftSelect.Call(sender);
        }
        /// <summary>
        /// Only the main list moves the selection on click. Nested lists pass the click on without
        /// selecting.
        /// </summary>
        protected void OnItemClick(object sender, EventArgs e)
        {
            if (IsMainList)
            {
                Selected = sender as ListItem;
            }
            ItemClick?.Invoke(sender, e);
        }
        protected void OnItemHoveredChanged(object sender, EventArgs e)
        {
            ItemHoveredChanged?.Invoke(sender, EventArgs.Empty);
        }
        protected void OnItemDoubleClick(object sender, EventArgs e)
        {
            ItemDoubleClick.Call(sender);
        }
        protected void OnItemElementClick(object sender, EventArgs e)
        {
            ItemElementClick.Call(sender, e);
        }
        protected void OnItemCheckedChanged(object sender, EventArgs e)
        {
            // In multi-select mode, a check change on a CheckListItem rebuilds
            // MultipleSelectedData from the items that are check items and currently selected. The
            // rebuild is skipped while the guard is locked.
            if (MultiSelect && sender is CheckListItem && !_guard.IsLocked)
            {
                MultipleSelectedData = this.AllItems().Where(item => item is CheckListItem ci && ci.IsSelected).Select(item => item.Data);
            }
            ItemCheckedChanged.Call(sender, e);
        }
        #endregion Internal Methods

        protected override Size GetPreferredSize(Size proposedSize)
        {
            // proposedSize is ignored, and the size always comes from the layout.
            return Layout.PreferredSize;
        }

        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("Selected.Text", Selected == null ? null : Selected.Text);
                helpText.AddValue("ShouldScrollSelection", ShouldScrollSelection);
                helpText.AddValue("Count", Count);
                helpText.AddValue("IsReadOnly", IsReadOnly);
                helpText.AddValue("IsMainList", IsMainList);
                return helpText;
            }
        }

        public string Image
        {
            get => _image;
            set
            {
                _image = value;
                // Nested lists keep the image name but never set a background, so only the main
                // list draws it.
                if (!_isChild)
                {
                    BackgroundImage = new Images.WidgetResourceImage(_image, false, true);
                }
            }
        }
    }
}
