/*
 * A dropdown-style popup that lists items in a scrolling ItemListView, with an optional search box
 * above them. It opens a submenu when a hovered item carries a MenuDescription, and runs the
 * item's action on click. The constructor stacks the clear button and search box in one table cell
 * above the scroll panel, and routes the list's size, click and hover events back into the menu.
 * At most one submenu is held at a time: it is created on hover, then hidden and disposed when
 * another item is hovered, when this menu hides or when it is disposed. A custom rectangle, when
 * set, replaces the master's bounds for placement and narrows which clicks count as inside the
 * menu.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public class PopupMenu : Popup, IPopupMenu, ILayoutItem
    {
        /// <summary>
        /// Raised after every search text change, once the clear button has been shown, hidden or
        /// moved to match the new text.
        /// </summary>
        public event EventHandler SearchTextChanged;

        public const int DEFAULT_ITEM_HEIGHT = 40;

        public bool ShowSearchPanel
        {
            get { return _searchBox.IsVisible; }
            set { _searchBox.IsVisible = value; }
        }

        public string SearchText
        {
            get { return _searchBox.Text; }
            set { _searchBox.Text = value; }
        }

        public ItemListView Items { get; private set; }

        /// <summary>
        /// Row 0 holds the clear button and the search box in the same cell; row 1 holds the scroll
        /// panel that wraps Items.
        /// </summary>
        TableLayout _tableLayout = new TableLayout();

        ScrollPanel _scrollPanel = new ScrollPanel();

        TextBox _searchBox = new TextBox(true, false);

        UniversalControls.Button _clearButton;

        Popup _submenu;


        public PopupMenu(ItemListView itemList = null, Rectangle? customRectangle = null)
        {
            // Stays hidden until the search text is non-empty. Clicking it empties the search box
            // and then gives the box focus again.
            _clearButton = new UniversalControls.Button("TextBox.ClearFilter", false, false, false, true);
            _clearButton.IsVisible = false;
            _clearButton.ToolTipInfo.Title = StringResources.SystemJournal_Button_Clear;
            _clearButton.Click += clearButton_Click;

            _searchBox.SetImage("TextBox.TopBox");
            // The right padding adds the clear button's width, so typed text stops before the spot
            // where the button is drawn over the box.
            _searchBox.Padding = new Padding(23, 4, 3 + _clearButton.Size.Width, 3);
            _searchBox.IsVisible = false;
            _searchBox.TextChanged += searchBox_TextChanged;

            _tableLayout.Add(_clearButton, 0, 0);
            _tableLayout.Add(_searchBox, 0, 0);
            _tableLayout.Add(_scrollPanel, 0, 1);
            Layout = _tableLayout;

            // Handlers are attached to a passed-in list as well as to a new one, and Dispose
            // detaches them and disposes that list.
            Items = itemList ?? new ItemListView(false, "Button.ItemsBackground");
            Items.ItemClick         += onItemClick;
            Items.SizeChanged       += onItemsSizeChanged;
            Items.ItemHoveredChanged += onItemsHoveredChanged;

            _scrollPanel.Content = Items;
            // MaximumSize forwards to the scroll panel, so this caps the list area at 308 px high
            // while keeping its width; taller content scrolls.
            MaximumSize = new Size(MaximumSize.Width, 308);

            _customRectangle = customRectangle;
        }

        /// <summary>
        /// Construct a popup menu with a list of menu items.
        /// </summary>
        /// <param name="items">The list of menu items to add to the popup menu.</param>
        /// <param name="customRectangle">Optional rectangle to use in place of master control's rectangle</param>
        public PopupMenu(IEnumerable<IItem> items, Rectangle? customRectangle = null) : this(itemList: null, customRectangle: customRectangle)
        {
            Items.BackgroundImage = null;
            // Items with neither text nor data become 6 px dividers that cannot be hovered. Other
            // items become rows DEFAULT_ITEM_HEIGHT high. When an item has a submenu, it gets a
            // right-aligned arrow, and its right text padding drops from 20 to 8.
            Items.SetItemConstructor(item => 
            {
                var menuItem = new ListItem(false);
                menuItem.Panel.SetBackgroundImage("Menu.MenuItem3", true, false);

                if (item.Text == null && item.Data == null) // item is a divider, shrink it
                {
                    menuItem.Panel.FixedSize = new Size(0, 6);
                    menuItem.Panel.DisabledAlpha = 255;
                    menuItem.IsHoverEnabled = false;
                }
                else
                {
                    menuItem.Panel.FixedSize = new Size(0, DEFAULT_ITEM_HEIGHT);
                    var textPadding = new Padding(20,0,20,0);

                    var menuDescription = item.Data as MenuDescription;
                    if (menuDescription != null && menuDescription.HasSubmenu)
                    {
                        menuItem.SetIcon(new WidgetResourceImage("Menu.MenuItemArrow", false, false), Layouts.Alignment.RIGHT);
                        menuItem.Panel.Padding = new Padding(0, 0, 6, 0);
                        textPadding = new Padding(20, 0, 8, 0);
                    }

                    menuItem.Panel.SetTextStyle(new TextStyle(Styles.Fonts.MENU_TEXT, Layouts.Alignment.LEFT, textPadding));
                }
                return menuItem;
            } );
            Items.AddRange(items);
        }

        /// <summary>
        /// Returns null and shows nothing for null or empty items. Otherwise the point, given in
        /// the master's client coordinates, becomes a 1×1 custom rectangle in the master's parent
        /// coordinates. With the default BottomLeft alignment, the menu's top-left corner therefore
        /// lands on that point.
        /// </summary>
        public static PopupMenu Show(IMouseSupport master, Point location, IEnumerable<IItem> items)
        {
            if(items != null && items.Any())
            {
                var menu = new PopupMenu(items) { _customRectangle = new Rectangle(master.ClientPointToParent(location), new Size(1, 1)) };
                menu.ToggleShow(master);
                return menu;
            }
            return null;
        }

        /// <summary>
        /// Waits for the task through Continue and then shows its items; the menu that is built is
        /// not handed back to the caller.
        /// </summary>
        public static void Show(IMouseSupport master, Point location, Task<IEnumerable<IItem>> items)
        {
            items.Continue(task => Show(master, location, task.Result));
        }

        public void SetItemConstructor(Func<IItem, ListItem> value)
        {
            Items.SetItemConstructor(value);
        }

        /// <summary>
        /// Clearing the custom rectangle makes a later ToggleShow place the menu against the
        /// master's own bounds unless a rectangle is set again.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            hideSubmenu();
            _customRectangle = null;
        }

        Rectangle? _customRectangle;

        protected override Rectangle MasterBounds => _customRectangle ?? base.MasterBounds;

        /// <summary>
        /// With a custom rectangle, only this menu's own descendants count, not the master's.
        /// Controls owned by the open submenu always count, so a click inside the submenu does not
        /// close this menu through the global mouse-down check.
        /// </summary>
        public override bool OwnsControl(IMouseSupport control)
        {
            return (_customRectangle == null? base.OwnsControl(control) : control.IsAncestor(this)) || (_submenu != null && _submenu.OwnsControl(control));
        }

        /// <summary>
        /// These size limits apply to the scroll panel only; the search box height is added on top
        /// in GetPreferredSize.
        /// </summary>
        public override Size MaximumSize
        {
            get {return _scrollPanel.MaximumSize;} 
            set { _scrollPanel.MaximumSize = value; }
        }

        public override Size MinimumSize
        {
            get {return _scrollPanel.MinimumSize;}
            set { _scrollPanel.MinimumSize = value; }
        }

        /// <summary>
        /// The getter reads Items, but the setter writes both Items and the scroll panel so the two
        /// stay in step.
        /// </summary>
        public override bool AutoSize
        {
            get {return Items.AutoSize;}
            set { _scrollPanel.AutoSize = Items.AutoSize = value; }
        }

        public override void Dispose()
        {
            hideSubmenu();

            Items.ItemClick         -= onItemClick;
            Items.SizeChanged       -= onItemsSizeChanged;
            Items.ItemHoveredChanged -= onItemsHoveredChanged;
            Items.Dispose();
            _scrollPanel.Dispose();

            base.Dispose();
        }

        void hideSubmenu()
        {
            if(_submenu != null)
            {
                _submenu.Hide();
                _submenu.Dispose();
                _submenu = null;
            }
        }

        void onItemsSizeChanged(object sender, EventArgs e)
        {
            InvalidateLayout();
            updateClearButton();
        }

        protected override bool ShouldAutoSize => true;

        /// <summary>
        /// When an item becomes hovered, an open submenu that does not own it is closed first.
        /// Because the submenu's master is the item that opened it, hovering that same item again
        /// keeps the submenu open. If no submenu remains and the item holds a MenuDescription, a
        /// new submenu opens to the right of the item. Losing hover releases the list's focus.
        /// </summary>
        void onItemsHoveredChanged(object sender, EventArgs e)
        {
            var hoveredItem = sender as ListItem;
            if(hoveredItem != null && hoveredItem.IsHovered)
            {
                if(_submenu != null && !_submenu.OwnsControl(hoveredItem))
                {
                    hideSubmenu();
                }

                if(_submenu == null)
                {
                    var menuDescription = hoveredItem.Data as MenuDescription;
                    if(menuDescription != null)
                    {
                        _submenu = menuDescription.CreateSubmenu();
                        if(_submenu != null)
                        {
                            _submenu.ToggleShow(hoveredItem, ContentAlignment.TopRight);
                        }
                    }
                }
                Items.RequestFocus();
            }
            else
            {
                Items.ReleaseFocus();
            }
        }

        void searchBox_TextChanged(object sender, EventArgs e)
        {
            updateClearButton();
            this.Call(SearchTextChanged);
        }

        /// <summary>
        /// The button is placed 1 px inside the top-right corner of the search box: with a 200 px
        /// box and a 20 px button, X is 200 - 20 - 1 = 179.
        /// </summary>
        void updateClearButton()
        {
            _clearButton.IsVisible = SearchText.Length > 0;
            if (_clearButton.IsVisible) 
            {
                _clearButton.Bounds = new Rectangle(_searchBox.Width - _clearButton.Bounds.Width - 1, 1, _clearButton.Bounds.Width, _clearButton.Bounds.Height);

                Controls.BringToFront(_clearButton);
            }
        }

        /// <summary>
        /// The whole menu chain closes when no submenu is open or when the item has an Action. So
        /// clicking an item that only opens a submenu, while one is open, leaves the menus up. The
        /// MenuDescription's Action runs after hiding; if there is none, the item's data runs when
        /// it is itself an Action.
        /// </summary>
        void onItemClick(object sender, EventArgs e)
        {
            if(_submenu == null || ((sender as IItem)?.Data as MenuDescription)?.Action != null)
            {
                HideWithParents();
            }

            var itemClick = ((sender as IItem)?.Data as MenuDescription)?.Action ?? (sender as IItem)?.Data as Action;
            itemClick?.Invoke();
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();

            if(IsVisible)
            {
                Items.RequestFocus();

                // Makes the search box at least as wide as the area the menu opened from.
                _searchBox.MinimumSize = new Size(MasterBounds.Width, _searchBox.Height);
                _searchBox.Size = _searchBox.MinimumSize;
                updateClearButton();
            }
        }

        /// <summary>
        /// For BottomLeft, the width is at least the master's width minus the right margin, so the
        /// dropdown is never narrower than its master. For example, a 150×120 panel, a 200 px
        /// master, a right margin of 4 and a visible 30 px search box give 196×150.
        /// </summary>
        protected override Size GetPreferredSize(Size proposedSize)
        {
            var preferredWidth = _scrollPanel.PreferredSize.Width;
            if (Alignment == ContentAlignment.BottomLeft)
            {
                preferredWidth = Math.Max(preferredWidth, MasterBounds.Width - Margin.Right);
            }

            var preferredHeight = Math.Max(_scrollPanel.PreferredSize.Height, Items.MinimumSize.Height) + (_searchBox.IsVisible ? _searchBox.Height : 0);
            return new Size(preferredWidth, preferredHeight);
        }

        void clearButton_Click(object sender, EventArgs e) 
        {
            _searchBox.Text = string.Empty;
            // Focus is requested through an asynchronous call rather than directly inside the
            // click handler.
            CallHelper.AsyncInvoke(() => _searchBox.RequestFocus(), CancellationToken.None);
        }

        /// <summary>
        /// Forwards the explicit ILayoutItem padding to the widget's own Padding.
        /// </summary>
        Padding ILayoutItem.Padding
        {
            get {return Padding;}
            set {Padding=value;}
        }
    }
}
