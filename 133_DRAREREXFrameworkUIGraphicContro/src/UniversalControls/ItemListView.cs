/*
 * Keeps a list of ListItem widgets built from IItem descriptions and exposes them as an
 * IItemCollection. Items are made by a replaceable constructor plus SetupItem, inserted into
 * Controls, and copied into the layout in OnControlAdded. Each insert or remove raises
 * ItemsChanged unless a BeginUpdate/EndUpdate batch is open. Selection lives in each item's
 * IsSelected flag and is read back by scanning AllItems. Keyboard navigation walks nested lists
 * (items that own child ItemListViews) depth-first, and scroll-into-view requests pass through a
 * throttled subject to onShowItem. ApplyFilter marks IsHiddenByFilter from the leaves upward.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using ControlEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.ControlEventArgs;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class ItemListView : UniversalWidget, IItemCollection
	{
		#region constructors

		/// <summary>
		/// IsChild is assigned before Image because the Image setter reads it: for a child list no
		/// background image is created.
		/// </summary>
		public ItemListView(bool isChild = false, string backgroundImage = "Button.ItemsBackground")
		{
			IsChild = isChild;
			Image = backgroundImage;
			Layout = new BoxLayout();
			ShouldScrollSelection = true;

			// The subject is only built on the first ShowItem call. Throttle passes on only the
			// last item of a burst: three ShowItem calls within 250 ms reach onShowItem once, with
			// the third item. Both the subscription and the subject go into _cleanup.
			_onShowItem = new Lazy<Subject<IItem>>(() =>
			{
				var subj = new Subject<IItem>();
				
				_cleanup.Add(subj.Throttle(TimeSpan.FromMilliseconds(250)).ObserveOnMain().Subscribe(onShowItem));
				_cleanup.Add(subj);

				return subj;
			});
		}

		#endregion

		#region Events

		[SuppressMessage("ReSharper", "EventNeverSubscribedTo.Global")]
		public event EventHandler ItemClick;

		[SuppressMessage("ReSharper", "EventNeverSubscribedTo.Global")]
		public event EventHandler ItemElementClick;

		[SuppressMessage("ReSharper", "EventNeverSubscribedTo.Global")]
		public event EventHandler SelectionChanged;

		[SuppressMessage("ReSharper", "EventNeverSubscribedTo.Global")]
		public event EventHandler ItemsChanged;

		[SuppressMessage("ReSharper", "EventNeverSubscribedTo.Global")]
		public event EventHandler ItemCheckedChanged;

		[SuppressMessage("ReSharper", "EventNeverSubscribedTo.Global")]
		public event EventHandler ItemHoveredChanged;

		#endregion

		#region Dispose

		public override void Dispose()
		{
			// Disposing _cleanup first ends the throttled subscription, so no pending scroll
			// request is delivered after the widget is torn down.
			_cleanup.Dispose();

			base.Dispose();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Nonzero while BeginUpdate calls outnumber EndUpdate calls. While it is set, ItemsChanged
		/// and the SelectionChanged raised by the Selected setter are both suppressed.
		/// </summary>
		public bool IsUpdating => _updateCount > 0;

		public string Image
		{
			get { return _image; }
			set
			{
				_image = value;
				
				// Null or empty values leave the current BackgroundImage unchanged rather than
				// clearing it.
				if (!IsChild && !_image.IsNullOrEmpty())
				{
					BackgroundImage = new Images.WidgetResourceImage(_image, true, true);
				}
			}
		}

		
		public void SetItemConstructor(Func<IItem, ListItem> value)
		{
			_itemConstructor = value;
		}

		public void BeginUpdate()
		{
			global::System.Threading.Interlocked.Increment(ref _updateCount);
		}

		/// <summary>
		/// An extra EndUpdate at zero is ignored. Example: Begin, Begin, three Adds, End (count 1,
		/// silent), End (count 0) raises one ItemsChanged.
		/// </summary>
		public void EndUpdate()
		{
			if (_updateCount <= 0)
				return;

			if (global::System.Threading.Interlocked.Decrement(ref _updateCount) == 0)
				onItemsChanged();
		}

		#region Item manipulations

		/// <summary>
		/// Only direct children are searched; items inside nested child lists are not found here.
		/// </summary>
		public int IndexOf(IItem item)
		{
			return Controls.IndexOf(item as IGraphicControl); //Converts to DRAREREX.Framework.UI.Contracts.GraphicControls.IGraphicControl;
		}

		public void Insert(int index, IItem item)
		{
			insertItem(index, item);
		}

		public ListItem Insert(int index, string text, object data = null)
		{
			return insertItem(index, new ItemDescription { Text = text, Data = data });
		}

		public void RemoveAt(int index)
		{
			// Goes through Remove so the control is also disposed and ItemsChanged is raised.
			Remove(Controls[index] as IItem);
		}

		public IItem this[int index]
		{
			get { return Controls[index] as IItem; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Data associated with currently selected item. NULL if not found.
		/// </summary>
		public object SelectedData
		{
			get { return Selected?.Data; }
			// Equal values match (a boxed number or enum too). No match clears the selection.
			set { Selected = this.AllItems().FirstOrDefault(item => Equals(item.Data, value)); }
		}

		public IEnumerable<object> MultipleSelectedData
		{
			// Every entry from AllItems is cast to ListItem, so all items are expected to be
			// ListItems.
			get { return this.AllItems().Where(item => (item as ListItem).IsSelected).Select(item => item.Data); }
			set
			{
				// Each item is selected exactly when its Data is in the new set (compared with
				// Equals). A null value deselects every item. SelectionChanged receives only the
				// items left selected, and is raised only when Exec returns true.
				var alreadySelctedItems = new List<ListItem>();
				if (_guard.Exec(() =>
				{
					var selectedData = value?.ToList();
					foreach (ListItem item in this.AllItems())
					{
						item.IsSelected = selectedData?.Contains(item.Data) ?? false;
						if (item.IsSelected)
							alreadySelctedItems.Add(item);
					}
				}))
				{
					SelectionChanged.Call(alreadySelctedItems);
				}
			}
		}

		public void SelectWithoutScrolling(IItem item)
		{
			// Turns off the ShowItem call inside the Selected setter. The finally block restores
			// it even if the setter throws.
			_scrollToSelectedItem = false;
			try
			{
				Selected = item;
			}
			finally
			{
				_scrollToSelectedItem = true;
			}
		}

		/// <summary>
		/// Currently selected item.
		/// </summary>
		public IItem Selected
		{
			// With several items selected, only the first in AllItems order is returned.
			get { return this.AllItems().FirstOrDefault(item => (item as ListItem).IsSelected); }
			set
			{
				// Setting null while nothing is selected returns here, because Equals(null, null)
				// is true.
				if (Equals(value, Selected))
					return;

				// The previous selection is captured before the loop changes any flags, so the
				// change check below compares old and new values.
				var prevSelected = Selected;
				ListItem newSelected = null;
				// Exactly the item equal to value is selected and every other item is cleared. If
				// value is not in the list, newSelected stays null and all items end up
				// deselected.
				var lockHeld = _guard.Exec(() =>
				{
					foreach (ListItem item in this.AllItems())
					{
						if (Equals(item, value))
						{
							item.IsSelected = true;
							newSelected = item;
						}
						else
						{
							item.IsSelected = false;
						}
					}
				});

				// When Exec returns false, the setter neither scrolls nor notifies.
				if (!lockHeld)
					return;

				if (_scrollToSelectedItem)
					ShowItem(newSelected);

				// The event argument may be null when the selection was cleared.
				if (!IsUpdating && !Equals(prevSelected, newSelected))
					SelectionChanged.Call(newSelected);
			}
		}

		/// <summary>
		/// Null is ignored. Any other item is queued for the throttled onShowItem rather than
		/// scrolled to right away.
		/// </summary>
		public void ShowItem(IItem item)
		{
			if (item == null)
				return;

			_onShowItem.Value.OnNext(item);
		}

		public IItem GetNextItem(IItem item = null)
		{
			return getNextItem(item, x => true);
		}
		
		public IItem GetNextSelectableItem(IItem item = null)
		{
			// Skips items that cannot be selected or are hidden by the current filter.
			return getNextItem(item, x => x.IsSelectable && !x.IsHiddenByFilter);
		}

		public IItem GetPrevItem(IItem item = null)
		{
			return getPrevItem(item, x => true);
		}

		public IItem GetPrevSelectableItem(IItem item = null)
		{
			return getPrevItem(item, x => x.IsSelectable && !x.IsHiddenByFilter);
		}

		public bool ShouldScrollSelection { get; set; }

		public bool MultiSelect { get; set; }

		/// <summary>
		/// An item that is not a ListItem makes both this helper and IsNotHiddenByFilter return
		/// false.
		/// </summary>
		public static bool IsHiddenByFilter(IItem item)
		{
			var listItem = item as ListItem;
			return listItem != null && listItem.IsHiddenByFilter;
		}

		public static bool IsNotHiddenByFilter(IItem item)
		{
			var listItem = item as ListItem;
			return listItem != null && !listItem.IsHiddenByFilter;
		}

		#endregion Item manipulations

		#region IItemCollection

		/// <summary>
		/// Runs as one batch: the clear and all additions produce a single ItemsChanged, and
		/// Clear's deselect raises no SelectionChanged. A null source just leaves the list empty.
		/// </summary>
		public void CreateItems(IEnumerable<IItem> source)
		{
			BeginUpdate();
			try
			{
				Clear();

				if (source == null)
					return;

				source.ForEach(item => Controls.Add(createItem(item)));
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// Adds a new item to the end of the List.
		/// </summary>
		/// <param name="item">Item description.</param>
		public void Add(IItem item)
		{
			insertItem(Controls.Count, item);
		}


		public ListItem Add(string text, object data = null, bool isChecked = false, bool checkable = false)
		{
			return insertItem(Controls.Count, new ItemDescription { Text = text, Data = data, Checkable = checkable, Checked = isChecked });
		}

		public void Clear()
		{
			// Deselects first, so SelectionChanged fires (unless updating) while the items still
			// exist.
			if (Selected != null)
				Selected = null;

			// Takes a snapshot before Controls.Clear so the widgets can be disposed afterwards.
			// Clear itself raises no ItemsChanged.
			var widgets = Controls.ToList();
			
			Controls.Clear();

			// Handle the widgets separately so as to not split the actual Layout clearing with Widget's dispose flow...
			widgets.ForEach(ctrl => ctrl.Dispose());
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

		public bool Remove(IItem item)
		{
			// Anything that is not an IGraphicControl returns false with no event. Otherwise the
			// control is removed, disposed, and ItemsChanged is raised.
			var ctrl = item as IGraphicControl;
			if (ctrl == null)
				return false;

			var result = Controls.Remove(ctrl);

			ctrl.Dispose();

			onItemsChanged();

			return result;
		}

		public IEnumerator<IItem> GetEnumerator()
		{
			// Enumerates only the direct children, cast to IItem.
			return Controls.Cast<IItem>().GetEnumerator();
		}

		global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
		{
			return Controls.GetEnumerator();
		}
		#endregion

		protected override FragmentProvider UIAProviderFabric()
		{
			return new CustomUIA.ItemList_UIAProvider(this);
		}

		#region Protected

		public override HelpText HelpText
		{
			get
			{
				var ht = base.HelpText;
				ht.AddValue("Selected.Text", Selected?.Text);
				ht.AddValue("ShouldScrollSelection", ShouldScrollSelection);
				ht.AddValue("Count", Count);
				ht.AddValue("IsReadOnly", IsReadOnly);
				ht.AddValue("IsMainList", isMainList);

				return ht;
			}
		}

		/// <summary>
		///     Возвращает следующий элемент списка. Если элемент не задан - возвращает первый элемент
		/// </summary>
		private IItem getNextItem(IItem item, Predicate<IItem> predicate)
		{
			ListItem listItem = item as ListItem;

			if (listItem != null)
			{
				if (listItem.Items != null && listItem.Items.Count > 0)
				{
					if (listItem.Items[0].Data != null && predicate(listItem.Items[0]))
						return listItem.Items[0];
					else
						return getNextItem(listItem.Items[0], predicate);
				}

				while (listItem != null)
				{
					ItemListView listView = listItem.Parent as ItemListView;
					if (listView == null)
						return listItem;

					int nextIndex = listView.IndexOf(listItem) + 1;
					if (nextIndex < listView.Count)
					{
						if (listView[nextIndex].Data != null && predicate(listView[nextIndex]))
							return listView[nextIndex];
						else
							return getNextItem(listView[nextIndex], predicate);
					}

					// With no next sibling, the walk moves up to the owning ListItem and tries
					// that item's siblings. Above the root the loop ends and null is returned.
					listItem = listView.Parent as ListItem;
				}

				return null;
			}

			if (Count > 0)
			{
				// For the first item, only the predicate is checked; the Data null check does not
				// apply.
				if (predicate(this[0]))
					return this[0];
				else
					return getNextItem(this[0], predicate);
			}

			return null;
		}

		/// <summary>
		///     Возвращает предыдущий элемент списка. Если элемент не задан - возвращает последний элемент
		/// </summary>
		private IItem getPrevItem(IItem item, Predicate<IItem> predicate)
		{
			ListItem listItem = item as ListItem;

			if (listItem != null)
			{
				ItemListView listView = listItem.Parent as ItemListView;
				if (listView == null)
					return null;

				int prevIndex = listView.IndexOf(listItem) - 1;
				if (prevIndex >= 0)
				{
					ListItem prevItem = (listView[prevIndex] as ListItem).LastSubitem as ListItem;
					if (prevItem == null || !predicate(prevItem))
						return getPrevItem(prevItem, predicate);
					else
						return prevItem;
				}

				listItem = listView.Parent as ListItem;
				if (listItem != null)
				{
					if (listItem.Data != null && predicate(listItem))
						return listItem;
					else
						return getPrevItem(listItem, predicate);
				}

				return null;
			}
			else
			{
				if (Count > 0)
				{
					ListItem prevItem = (this[Count - 1] as ListItem).LastSubitem as ListItem;
					if (prevItem == null || !predicate(prevItem))
						return getPrevItem(prevItem, predicate);
					else
						return prevItem;
				}

				return null;
			}
		}

		protected readonly bool IsChild;

		#endregion

		#region Private

		#region Fileds & Constants
		
		/// <summary>
		/// Checkable ItemDescriptions become CheckListItems; every other item becomes a plain
		/// ListItem. SetItemConstructor replaces this constructor, and a null constructor falls
		/// back to a plain ListItem in CreateNewInstance.
		/// </summary>
		private Func<IItem, ListItem> _itemConstructor = defaultItemConstructor;

		private int _updateCount;

		private NoRecursionGuard _guard;

		private readonly CompositeDisposable _cleanup = new CompositeDisposable();

		private readonly Lazy<Subject<IItem>> _onShowItem;
		#endregion

		private static ListItem defaultItemConstructor(IItem item)
		{
			if (item is ItemDescription casted && casted.Checkable)
			{
				// Only the checked state is set here; text, data and the rest are applied later in
				// SetupItem.
				return new CheckListItem(true) {IsChecked = casted.Checked };
			}
			else
				return new ListItem(false);
			
		}

		#region Events handlers

		private void onItemsChanged()
		{
			if (IsUpdating)
				return;

			ItemsChanged.Call(this);
		}
		
		protected override void OnParentChanged(IWidget w)
		{
			base.OnParentChanged(w);

			// Only a list that is not nested inside a ListItem takes focus, which matches
			// OnKeyDown ignoring keys in nested lists.
			IsFocusable = isMainList;
		}
		#endregion

		/// <summary>
		/// Used by both Add and Insert: it creates the item, inserts it at the index, then raises
		/// ItemsChanged unless updating.
		/// </summary>
		private ListItem insertItem(int index, IItem item)
		{
			var listItem = createItem(item);
			Controls.InsertAt(index, listItem);
			onItemsChanged();
			return listItem;
		}

		private ListItem createItem(IItem itemDescription)
		{
			var item = CreateNewInstance(itemDescription);
			SetupItem(item, itemDescription);

			return item; 
		}

		/// <summary>
		/// Override point; ItemTreeView replaces it to always produce TreeItems.
		/// </summary>
		protected virtual ListItem CreateNewInstance(IItem itemDescription)
		{
			if (_itemConstructor == null)
				return new ListItem(false);
			else
				return _itemConstructor(itemDescription);
		}

		/// <summary>
		/// Copies the description onto the item and subscribes the handlers that forward item
		/// events through this list's own events.
		/// </summary>
		protected virtual void SetupItem(ListItem listItem, IItem itemDescription)
		{
			listItem.InitLayout(itemDescription);
			listItem.AutoSize = AutoSize;
			listItem.Text = itemDescription.Text;
			listItem.Data = itemDescription.Data;
			listItem.TooltipTitle = itemDescription.TooltipTitle;

			if (itemDescription is ItemDescription description)
			{
				if (description.TextColor != null)
				{
					listItem.SetText(itemDescription.Text, (Color)description.TextColor);
				}

				if (!description.Icon.IsNullOrEmpty())
				{
					listItem.SetIcon(new Images.WidgetBitmap(description.Icon, false), Alignment.LEFT);
				}
				// IconColor is applied after Icon, so when both are set the color image is the
				// last one passed to SetIcon.
				if (description.IconColor != null)
				{
					listItem.SetIcon(new Images.WidgetColorImage(description.IconColor.Value), Alignment.LEFT);
				}

				listItem.IsSelectable = description.IsSelectable;
				listItem.IsVisible = description.IsVisible;
			}

			listItem.Click += onItemClick;
			listItem.ElementClick += onItemElementClick;

			listItem.CheckedChanged += onItemCheckedChanged;

			listItem.HoveredChanged += onItemHoveredChanged;

			listItem.ItemChanged += listItem_ItemChanged;
			listItem.IsFocusable = true;
		}

		protected override bool ShouldAutoSize { get { return true; } }
		#endregion Private
		
		#region public
		
		/// <summary>
		/// Runs on the main thread after the throttle, and does nothing while the parent is hidden.
		/// Any collapsed TreeItem ancestors are expanded, and then the item's header is scrolled
		/// into view in the enclosing ScrollPanel.
		/// </summary>
		private void onShowItem(IItem item)
		{
			if (Parent.IsVisible)
			{
				ListItem listItem = item as ListItem;
				if (listItem != null)
				{
					var current = (IItem)listItem;

					// Climbs while the current item is hidden. The climb stops at a visible item,
					// or at one whose ParentItem is not a TreeItem.
					while (current is ListItem casted && !casted.IsVisible)
					{
						if (!(casted.ParentItem is TreeItem parentItem))
							break;

						parentItem.Expand();

						current = parentItem;
					}


					ScrollPanel.ContentWidget contentWidget = Parent as ScrollPanel.ContentWidget;
					if (contentWidget != null)
					{
						ScrollPanel panel = contentWidget.Parent as ScrollPanel;
						if (panel != null)
						{
							// The layout has not settled yet, so the item is re-queued and tried
							// again after the next throttle interval.
							if (Parent.IsLayoutDirty)
							{
								ShowItem(item);
								return;
							}

							var rect = listItem.HeaderRect;
							panel.ShowControl(listItem, new RectangleF(new PointF(rect.Location.X, rect.Location.Y), rect.Size));
						}
					}
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Nested lists return without calling base, so the key event goes no further here.
			if (!isMainList)
				return;

			if (!e.Handled && HandleNavigationButtons)
			{
				switch (e.KeyCode)
				{
					// Left and Right are left unhandled for other handlers.
					case Keys.Left:
					case Keys.Right:
						break;

					case Keys.Up:
						e.Handled = scrollSelection(forward: false);
						break;

					case Keys.Down:
						e.Handled = scrollSelection(forward: true);
						break;

					// Home selects the first selectable item; End selects the last one.
					case Keys.Home:
						e.Handled = updateSelection(GetNextSelectableItem());
						break;

					case Keys.End:
						e.Handled = updateSelection(GetPrevSelectableItem());
						break;
					
					case Keys.Enter:
						// Enter acts as a click on the current selection, even when that selection
						// is null.
						onItemClick(Selected, EventArgs.Empty);
						e.Handled = true;
						break;
				}
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// Returns true only when the selection actually moved. While ShouldScrollSelection is off,
		/// it returns false and the key stays unhandled.
		/// </summary>
		private bool scrollSelection(bool forward)
		{
			if (ShouldScrollSelection)
			{
				var itemToSelect = forward ? GetNextSelectableItem(Selected) : GetPrevSelectableItem(Selected);
				return updateSelection(itemToSelect);
			}

			return false;
		}

		private bool updateSelection(IItem itemToSelect)
		{
			// Returns false when there is no target or the target is already selected.
			if (itemToSelect == null || itemToSelect.Equals(Selected))
				return false;

			Selected = itemToSelect;

			return true;
		}

		/// <summary>
		/// Copies the new control into the layout at the same position, but only when Layout is a
		/// Layouts.Layout.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);

			(Layout as Layouts.Layout)?.Items.Insert(e.Position, e.Control);
		}

		#endregion

		private string _image;
		private bool _scrollToSelectedItem = true;
		
		public bool HandleNavigationButtons { get; set; } = true;

		/// <summary>
		/// True when this list is not nested inside a ListItem.
		/// </summary>
		private bool isMainList => Parent is ListItem == false;

		private void onItemClick(object sender, EventArgs e)
		{
			// Clicks in nested lists raise ItemClick but do not change the selection.
			if (isMainList)
				Selected = sender as ListItem;

			ItemClick?.Invoke(sender, e);
		}
		
		private void onItemHoveredChanged(object sender, EventArgs e)
		{
			ItemHoveredChanged?.Invoke(sender, EventArgs.Empty);
		}
		
		private void onItemElementClick(object sender, EventArgs e)
		{
			ItemElementClick.Call(sender, e);
		}

		private void listItem_ItemChanged(object sender, EventArgs e)
		{
			onItemsChanged();
		}
		
		private void onItemCheckedChanged(object sender, EventArgs e)
		{
			// Rebuilds the multi-selection from the CheckListItems' IsSelected flags. The IsLocked
			// check skips this while the MultipleSelectedData setter is itself changing items
			// inside the guard.
			if (MultiSelect && sender is CheckListItem && !_guard.IsLocked)
			{
				// Will not notify that the "source" item has been changed - because it shouldn't...
				MultipleSelectedData = this.AllItems().Where(item => (item as CheckListItem)?.IsSelected == true).Select(item => item.Data);
			}
				
			
			ItemCheckedChanged.Call(sender, e);
		}

		protected override Size GetPreferredSize(Size proposedSize)
		{
			// The proposed size is ignored; the layout's preferred size is always returned.
			return Layout.PreferredSize;
		}
		#endregion

		public void ApplyFilter(Func<IItem, bool> predicate)
		{
			// A null predicate shows everything, because a null result is not equal to false.
			// Children are filtered before their parent, so a parent that fails the predicate
			// stays visible if any child is visible.
			filterChildItems(this, predicate);
		}

		private void filterChildItems(IItemCollection source, Func<IItem, bool> predicate)
		{
			if (source == null)
				return;

			foreach (var child in source)
			{
				var itemVisible = predicate?.Invoke(child) != false;

				filterChildItems(child.Items, predicate);

				child.IsHiddenByFilter = !itemVisible && !hasVisibleItems(child);
			}
		}

		private bool hasVisibleItems(IItem item)
		{
			// An item with null Items has no visible children.
			return item.Items?.Any(x => !x.IsHiddenByFilter) ?? false;
		}
	}
}
