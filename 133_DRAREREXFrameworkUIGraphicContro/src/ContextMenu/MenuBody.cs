/*
 * Stacks menu items vertically inside a spring layout, chaining the first item to a movable top
 * offset and each later item to the bottom of the one before, with all items stretched to the
 * body's width. Hovering an item selects it; the selected item is given SelectedMenuItemHeight and
 * the rest NormalMenuItemHeight whenever sizes are reapplied in ValidateLayout. When the selected
 * item's location changes and it has slipped past the top or bottom edge, selection steps one item
 * inward and the top offset is recomputed, which scrolls the list. Item clicks are re-raised as
 * ItemClicked, and MaxWidth keeps the largest MaxWidth reported by any item.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.ContextMenu {

    public class MenuBody : global::DRAREREX.Framework.UI.GraphicControls.Widget.Widget, IMenuBody {

        public const string
            MENU_ITEM_SKIN_ID = "54806B93-32FA-4873-9C7C-A63FFF475D30",
            MENU_ITEM_SELECTED_SKIN_ID = "09AE8FC6-C3C8-432a-8316-19770264745B",
            MENU_ITEM_HIGHLIGHTED_SKIN_ID = "{C0039482-DDEF-4155-80F8-9208E83F785E}",
            MENU_ITEM_HIGHLIGHTED_SELECTED_SKIN_ID = "{7776AF83-81F2-4828-A578-5BA21C85927F}";

        private readonly List<IMenuItem> _menuItems;
        private readonly SpringLayout _layout;
        private readonly ContextMenuStyle _style;
        private IMenuItem _selectedItem;
        private readonly ConstantSpring _topItemSpring;

        public event EventHandler SelectedItemChanged;
        public event DataEventHandler<IMenuItem> ItemClicked;
        public event EventHandler SelectedItemLocationChanged;

        public int MaxWidth { get; set; }
        /// <summary>
        /// Height of the whole list with one item selected, e.g. 5 items, normal 20, selected 30
        /// gives 4*20+30 = 110; with no items it yields SelectedMenuItemHeight minus
        /// NormalMenuItemHeight.
        /// </summary>
        public int MaxHeight => ((_menuItems.Count - 1) * _style.NormalMenuItemHeight) + _style.SelectedMenuItemHeight;
        /// <summary>
        /// Preferred value of the spring pinning the first item's top to this body's top; negative
        /// values shift every chained item upward.
        /// </summary>
        public int TopItemLocation {
            get => _topItemSpring.GetPreferredValue();
            set => _topItemSpring.SetPreferredValue(value);
        }

        public IMenuItem SelectedItem {
            get => _selectedItem;
            set {
                // Null and the already selected item return early, so SelectedItemChanged is not
                // raised for them.
                if (value == null || _selectedItem == value) {
                    return;
                }
                // The old item must be unhooked before the new one is stored, because deselectItem
                // works on whatever _selectedItem currently holds.
                deselectItem();
                selectItem(value);
                onSelectedItemChanged();
            }
        }

        public MenuBody(ICollection<IMenuItem> items, IGraphicControlRenderer renderer, ContextMenuStyle style, IGraphicControlLayerFactory layerFactory)
            : base(renderer, layerFactory) {
            _style = Guard.ArgumentNotNull(style, nameof(style));
            _menuItems = new List<IMenuItem>();
            _layout = new SpringLayout();
            // The layout is assigned before addRange so the constraints built there land on the
            // layout this widget uses.
            Layout = _layout;
            _topItemSpring = new ConstantSpring(0);
            addRange(items);
            ClippingState = true;
            Layer = layerFactory.GetTopLayer();
        }

        public void Clear() {
            foreach (var menuItem in _menuItems) {
                unsubscribeMenuItem(menuItem);
            }
            SelectedItem = null;
            _menuItems.Clear();
            Controls.Clear();
            resetConstraintToItems();
            MaxWidth = 0;
        }

        /// <summary>
        /// Returns the first item cut by the bottom edge, or else the first starting at or below it
        /// within one normal height; e.g. Height 100, normal 20: an item spanning 90..110 is
        /// returned, and with items 80..100 and 100..120 the second is returned. Null when no item
        /// matches.
        /// </summary>
        public IMenuItem GetBottomInvisibleItem() {
            IMenuItem invisibleItem = null;
            foreach (var menuItem in _menuItems) {
                Rectangle bounds = menuItem.Bounds;
                if (bounds.Top < Height && bounds.Bottom > Height) {
                    invisibleItem = menuItem;
                    break;
                }
                if (bounds.Top >= Height
                    && bounds.Bottom > Height
                    && bounds.Top - Height <= _style.NormalMenuItemHeight) {
                    invisibleItem = menuItem;
                    break;
                }
            }
            return invisibleItem;
        }

        /// <summary>
        /// Mirror of GetBottomInvisibleItem for the top edge: an item spanning -10..10 is returned,
        /// and one spanning -20..0 also qualifies since |-20| &lt;= a normal height of 20.
        /// </summary>
        public IMenuItem GetTopInvisibleItem() {
            IMenuItem invisibleItem = null;
            foreach (var menuItem in _menuItems) {
                Rectangle bounds = menuItem.Bounds;
                if (bounds.Top < 0 && bounds.Bottom > 0) {
                    invisibleItem = menuItem;
                    break;
                }
                if (bounds.Top < 0
                    && !(bounds.Bottom > 0)
                    && Math.Abs(bounds.Top) <= _style.NormalMenuItemHeight) {
                    invisibleItem = menuItem;
                    break;
                }
            }
            return invisibleItem;
        }

        public override void ValidateLayout() {
            // Sizes are reapplied first so the base layout pass works with the current selected
            // and normal heights and current Width.
            resetSizeOfMenuItems();
            base.ValidateLayout();
        }

        /// <summary>
        /// Only the selected item carries the Click and LocationChanged handlers; invalidating it
        /// makes it repaint and re-lay out in its new role.
        /// </summary>
        private void selectItem(IMenuItem item) {
            _selectedItem = item;
            if (_selectedItem == null) {
                return;
            }
            _selectedItem.Invalidate();
            _selectedItem.InvalidateLayout();
            _selectedItem.Click += selectedItem_Click;
            _selectedItem.LocationChanged += selectedItem_LocationChanged;
        }

        private void deselectItem() {
            if (_selectedItem != null) {
                // Removes exactly the handlers added in selectItem so a previously selected item
                // stops driving selection and scrolling.
                _selectedItem.Click -= selectedItem_Click;
                _selectedItem.LocationChanged -= selectedItem_LocationChanged;
                setSizeOfMenuItem(_selectedItem);
            }
        }

        private bool isItemCompletelyVisible(IMenuItem item) {
            return item.Bounds.Top >= 0 && item.Bounds.Bottom <= Height;
        }

        private bool attemptToMoveItemInVisibleArea(IMenuItem item) {
            // Fails only when the item is taller than the body; otherwise shifts the top offset,
            // e.g. Top -15 adds 15, and Bottom 110 with Height 100 subtracts 10.
            if (item.Height > Height) {
                return false;
            }
            if (item.Bounds.Top < 0) {
                TopItemLocation -= item.Bounds.Top;
            }
            if (item.Bounds.Bottom > Height) {
                TopItemLocation -= item.Bounds.Bottom - Height;
            }
            return true;
        }

        private void addRange(ICollection<IMenuItem> items) {
            Guard.ArgumentNotNull(items, nameof(items));
            foreach (var item in items) {
                addItem(item);
                setSizeOfMenuItem(item);
            }
            // Constraints are rebuilt once after all items are added, since each item's top
            // depends on the previous item.
            resetConstraintToItems();
        }

        private void addItem(IMenuItem item) {
            _menuItems.Add(item);
            subscribeMenuItem(item);
            setMaxWidth(item);
            // The item is added to the list, wired and measured before it becomes a child control.
            Controls.Add(item);
        }

        private void subscribeMenuItem(IMenuItem item) {
            item.MouseEnter += item_MouseEnter;
            item.Click += item_Click;
            item.SkinApplied += item_SkinApplied;
            item.MaxWidthChanged += item_MaxWidthChanged;
        }

        private void unsubscribeMenuItem(IMenuItem item) {
            item.MouseEnter -= item_MouseEnter;
            item.Click -= item_Click;
            item.SkinApplied -= item_SkinApplied;
            item.MaxWidthChanged -= item_MaxWidthChanged;
        }

        private void setSizeOfMenuItem(IMenuItem menuItem) {
            // isItemCompletelyVisible short-circuits, so the offset is only shifted for a selected
            // item that is partly hidden; if it cannot be shifted it keeps normal height.
            menuItem.Size = menuItem == _selectedItem && (isItemCompletelyVisible(menuItem) || attemptToMoveItemInVisibleArea(menuItem))
                ? new Size(Width, _style.SelectedMenuItemHeight)
                : new Size(Width, _style.NormalMenuItemHeight);
        }

        private void resetSizeOfMenuItems() {
            foreach (var menuItem in _menuItems) {
                setSizeOfMenuItem(menuItem);
            }
        }

        private void resetConstraintToItems() {
            // Rebuilding also resets the scroll offset to 0, so the first item goes back to the
            // body's top.
            _layout.DiscardConstraints();
            IMenuItem prevItem = null;
            TopItemLocation = 0;
            for (var i = 0; i < _menuItems.Count; i++) {
                var item = _menuItems[i];
                if (i == 0) {
                    _layout.SetConstraint(Edge.Top, item, _topItemSpring, Edge.Top, this);
                }
                else {
                    // prevItem is set on every earlier pass, so it is non-null whenever i > 0.
                    _layout.SetConstraint(Edge.Top, item, 0, Edge.Bottom, prevItem!);
                }
                _layout.SetConstraint(Edge.Right, item, 0, Edge.Right, this);
                _layout.SetConstraint(Edge.Left, item, 0, Edge.Left, this);
                prevItem = item;
            }
        }

        private void setMaxWidth(IMenuItem modifiedMenuItem) {
            if (modifiedMenuItem == null) {
                return;
            }
            // MaxWidth only grows here; only Clear sets it back to 0. A null sender from a failed
            // cast is ignored.
            MaxWidth = Math.Max(MaxWidth, modifiedMenuItem.MaxWidth);
        }

        private void selectedItem_Click(object sender, EventArgs e) {
            // The selected item also has item_Click attached, so clicking it raises both
            // SelectedItemChanged and ItemClicked.
            onSelectedItemChanged();
        }

        private void item_MouseEnter(object sender, EventArgs e) {
            SelectedItem = (sender as IMenuItem)!;
        }

        private void item_Click(object sender, EventArgs e) {
            if (sender is IMenuItem menuItem) {
                onItemClick(menuItem);
            }
        }

        private void selectedItem_LocationChanged(object sender, EventArgs e) {
            // If the mouse is no longer over the selected item, selection first jumps to whichever
            // item the root pane reports under the mouse.
            if (!_selectedItem.IsHovered) {
                var rootPane = GetRootPane();
                var menuItem = _menuItems.FirstOrDefault(item => rootPane.ContainsMouse(item));
                if (menuItem != null) {
                    SelectedItem = menuItem;
                }
            }
            var newSelectedIndex = -1;
            var newTopItemsLocation = 0;
            // An item above the top hands selection to the next one down, an item below the bottom
            // to the one above, and each case computes a matching offset.
            if (_selectedItem.Bounds.Top < 0) {
                newSelectedIndex = _menuItems.IndexOf(_selectedItem) + 1;
                newTopItemsLocation = adjustmentTopItemsLocation(newSelectedIndex);
            }
            else if (_selectedItem.Bounds.Bottom > Height) {
                newSelectedIndex = _menuItems.IndexOf(_selectedItem) - 1;
                newTopItemsLocation = adjustmentBottomItemsLocation(newSelectedIndex);
            }
            var wasChanged = false;
            // Indexes stepping past either end of the list, such as the last item moving above the
            // top, leave selection and offset unchanged.
            if (_menuItems.Count > 0 && newSelectedIndex > -1 && newSelectedIndex < _menuItems.Count) {
                wasChanged = true;
                SelectedItem = _menuItems[newSelectedIndex];
                TopItemLocation = newTopItemsLocation;
            }
            if (wasChanged) {
                // Relayout applies the new selection's heights and the new offset in one pass.
                ValidateLayout();
            }
            onLocationOfSelectedItemChanged();
        }

        private int adjustmentBottomItemsLocation(int newSelectedIndex) {
            // Offset that makes items 0..newSelectedIndex, with the last at selected height, end
            // at the client bottom; e.g. height 100, selected 30, normal 20, index 5 gives 100 -
            // (30 + 100) = -30. A positive result means everything fits, so it is clamped to 0.
            var newItemLocation = ClientSize.Height - (_style.SelectedMenuItemHeight + (newSelectedIndex * _style.NormalMenuItemHeight));
            if (newItemLocation > 0) {
                newItemLocation = 0;
            }
            return newItemLocation;
        }

        private int adjustmentTopItemsLocation(int newSelectedIndex) {
            // Scrolls the new item to the top: index 3 with normal 20 gives -60; with Height 100
            // and MaxHeight 110, 60 + 100 > 110, so it is clamped to 100 - 110 = -10 to keep the
            // list end at the bottom.
            var newItemLocation = -newSelectedIndex * _style.NormalMenuItemHeight;
            if (Math.Abs(newItemLocation) + Height > MaxHeight) {
                newItemLocation = Height - MaxHeight;
            }
            return newItemLocation;
        }

        private void item_MaxWidthChanged(object sender, EventArgs e) {
            // Both width changes and skin application can alter an item's reported MaxWidth, so
            // both feed setMaxWidth.
            setMaxWidth(sender as IMenuItem);
        }

        private void item_SkinApplied(object sender, EventArgs e) {
            setMaxWidth(sender as IMenuItem);
        }

        private void onLocationOfSelectedItemChanged() {
            CallHelper.Call(SelectedItemLocationChanged, this);
        }

        private void onItemClick(IMenuItem item) {
            CallHelper.Call(ItemClicked, this, item);
        }

        private void onSelectedItemChanged() {
            CallHelper.Call(SelectedItemChanged, this);
        }
    }
}
