/*
 * Shows a hierarchical context menu: a flat list of items is rendered by one replaceable menu
 * body, laid out in a spring layout between optional scroll buttons and a slider presenter. Show
 * checks CanShow, listens for global mouse-downs so a click outside the menu hides it, and builds
 * a body for the main items. Clicking an item with children swaps the body for one listing those
 * children and saves the menu's location; a back request from the slider rebuilds the parent level
 * and restores that location. Hide stops listening and disposes the current body, and every body
 * rebuild raises ItemsChanged.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.ContextMenu
{
    public partial class ContextMenu : Widget.Widget, IContextMenu
    {
        #region Fields and Constants

        public const string MENU_ITEM_SKIN_ID = "54806B93-32FA-4873-9C7C-A63FFF475D30";

        /// <summary>
        /// Assigned as the control's Layout, so every constraint set below on the body, scroll
        /// buttons and slider positions children of this menu.
        /// </summary>
        private readonly SpringLayout _springLayout;

        /// <summary>
        /// The menu owns these items: Dispose disposes each one, whereas Clear and Remove only drop
        /// them from the list.
        /// </summary>
        private readonly List<IMenuItem> _menuItems;

        private readonly IGraphicControlsFactory _factory;

        private readonly IGlobalEvents _globalEvents;

        private SliderPresenter _sliderPresenter;

        private ScrollPresenter _scrollPresenter;

        private IMenuBody _menuBody;

        /// <summary>
        /// Location captured when a submenu opens, put back when the slider asks to go back.
        /// </summary>
        private Point _mainMenuLocation;

        public ContentAlignment Alignment = ContentAlignment.TopLeft;

        #endregion Fields and Constants

        #region Constructors

        /// <summary>
        /// The layout is assigned before the presenters are created because their initializers add
        /// constraints to _springLayout; the global events service may be null, which the subscribe
        /// helpers tolerate.
        /// </summary>
        public ContextMenu(string skinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer) : base(skinId, renderer, factory.LayerFactory)
        {
            _factory = factory.ArgumentNotNull(nameof(factory));
            _menuItems = new List<IMenuItem>();
            _springLayout = new SpringLayout();
            Layout = _springLayout;
            IsFocusable = true;
            // Starts hidden; only Show makes it visible.
            IsVisible = false;
            ClippingState = true;
            
            initializeScrolling();
            initializeSlider();

            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            Layer = factory.LayerFactory.GetTopLayer();
        }

        #endregion Constructors

        public event EventHandler<HideEventArgs> MenuHide;

        #region Properties

        public ContextMenuStyle Style { get; set; }


        public IGraphicControl Owner { get; set; }

        public IReadOnlyList<IMenuItem> Items => _menuItems;

        /// <summary>
        /// Needs a parent and at least one item whose Visible state is set; otherwise Show does
        /// nothing.
        /// </summary>
        public bool CanShow => Parent != null && Items.Count(item => item.GetStateValue(ControlState.Visible)) > 0;

        #endregion Properties

        #region Methods

        public void Hide()
        {
            // Unsubscribing first keeps later global clicks from calling Hide again on a menu that
            // is already closed.
            unsubscribeGlobalEvents();
            IsVisible = false;
            removeCurrentMenuBody();
        }

        private void subscribeGlobalEvents()
        {
            if (_globalEvents != null)
            {
                _globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
            }
        }

        private void unsubscribeGlobalEvents()
        {
            if (_globalEvents != null)
            {
                _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
            }
        }

        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            // A mouse-down on no control, or on one outside this menu, closes it.
            if (e.ControlWithMouse == null || !e.ControlWithMouse.IsAncestor(this))
            {
                Hide();
            }
        }

        public void Show()
        {
            Show(null);
        }

        public void Show(IMenuItem selectingItem)
        {
            if (!CanShow)
            {
                return;
            }

            // Removing the handler before adding it keeps repeated Show calls on an open menu from
            // attaching it twice.
            unsubscribeGlobalEvents();
            subscribeGlobalEvents();

            IsVisible = true;
            // The body is rebuilt on every Show, so a menu shown while open discards its current
            // body.
            initializeMainMenu(selectingItem);
        }

        public void Add(IMenuItem item)
        {
            item.ArgumentNotNull(nameof(item));
            _menuItems.Add(item);
        }

        public void Insert(int index, IMenuItem item)
        {
            item.ArgumentNotNull(nameof(item));
            // Follows List.Insert rules, so index must lie between 0 and Count inclusive.
            _menuItems.Insert(index, item);
        }

        public void Clear()
        {
            _menuItems.Clear();
        }

        public void Remove(IMenuItem item)
        {
            _menuItems.Remove(item);
        }

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            // Hide disposes the current body before the items it displays are disposed.
            Hide();
            foreach (var item in _menuItems)
            {
                item.Dispose();
            }
            _menuItems.Clear();


            _scrollPresenter.Dispose();
            // The handler is detached before disposal so the slider keeps no reference back to
            // this menu.
            _sliderPresenter.BackRequest -= sliderPresenter_BackRequest;
            _sliderPresenter.Dispose();

            base.Dispose();
        }

        protected override void ProcessPrepareScene()
        {
            // Scrolling is prepared before the base scene so the base pass sees its state.
            _scrollPresenter?.PrepareScene();
            base.ProcessPrepareScene();
        }

        #endregion Methods


        #region Override of Basic Graphic Controls

        /// <summary>
        /// Width adds the body margin on both sides; e.g. MaxWidth 120, margin 4, MaximumSize
        /// 500x300, body MaxHeight 400 gives 128x300 before ApplySizeConstraints.
        /// </summary>
        protected override Size GetPreferredSize(Size proposedSize)
        {
            if (_menuBody == null || Style == null)
            {
                return ApplySizeConstraints(Size.Empty);
            }
            var height = _menuBody.MaxHeight;
            if (height > MaximumSize.Height)
            {
                height = MaximumSize.Height;
            }
            var width = _menuBody.MaxWidth + 2 * Style.MenuBodyMargin;
            if (width > MaximumSize.Width)
            {
                width = MaximumSize.Width;
            }
            return ApplySizeConstraints(new Size(width, height));
        }
        #endregion Override of Basic Graphic Controls

        #region private methods

        private void resetMenuBody(IMenuBody newMenuBody, IMenuItem selectingItem)
        {
            removeCurrentMenuBody();
            _menuBody = newMenuBody;
            _menuBody.ItemClicked += menuBody_ItemClicked;
            Controls.Add(_menuBody);
            // Scrolling is on only when the body is taller than the allowed height; scroll
            // constraints are reset before body constraints because the scrolling layout anchors
            // the body to the buttons.
            _scrollPresenter.IsScrollingEnabled = _menuBody.MaxHeight > MaximumSize.Height;
            resetConstraintsOfScrolling();
            resetConstraintsOfMenuBody();
            _scrollPresenter.SetMenuBody(_menuBody);
            _sliderPresenter.SetMenuBody(_menuBody);
            ValidateLayout();
            // Selection is applied last, after the new body is attached, constrained and laid out.
            _menuBody.SelectedItem = selectingItem;
        }

        /// <summary>
        /// Reads the current body directly, so it is meaningful only while a body exists between
        /// Show and Hide.
        /// </summary>
        public int MaxHeight
        {
            get
            {
                return _menuBody.MaxHeight;
            }
        }

        /// <summary>
        /// Undoes resetMenuBody: detaches layout, presenters, selection and click handler, then
        /// disposes the body; does nothing when no body exists.
        /// </summary>
        private void removeCurrentMenuBody()
        {
            if (_menuBody == null)
            {
                return;
            }
            _springLayout.RemoveLayoutControl(_menuBody);
            _scrollPresenter.SetMenuBody(null);
            _sliderPresenter.SetMenuBody(null);
            _menuBody.SelectedItem = null;
            _menuBody.ItemClicked -= menuBody_ItemClicked;
            _menuBody.Clear();
            Controls.Remove(_menuBody);
            _menuBody.Dispose();
            _menuBody = null;
        }

        private void resetConstraintsOfMenuBody()
        {
            _menuBody.ArgumentNotNull(nameof(_menuBody));
            _springLayout.RemoveLayoutControl(_menuBody);
            // With scrolling the body fills the gap between the up and down buttons; without it
            // the body spans the full height. Both keep the horizontal margin on each side.
            if (_scrollPresenter.IsScrollingEnabled)
            {
                _springLayout.SetConstraint(Edge.Top, _menuBody, 0, Edge.Bottom, _scrollPresenter.ButtonUp);
                _springLayout.SetConstraint(Edge.Left, _menuBody, Style.MenuBodyMargin, Edge.Left, this);
                _springLayout.SetConstraint(Edge.Right, _menuBody, -Style.MenuBodyMargin, Edge.Right, this);
                _springLayout.SetConstraint(Edge.Bottom, _menuBody, 0, Edge.Top, _scrollPresenter.ButtonDown);
            }
            else
            {
                _springLayout.SetConstraint(Edge.Top, _menuBody, 0, Edge.Top, this);
                _springLayout.SetConstraint(Edge.Left, _menuBody, Style.MenuBodyMargin, Edge.Left, this);
                _springLayout.SetConstraint(Edge.Right, _menuBody, -Style.MenuBodyMargin, Edge.Right, this);
                _springLayout.SetConstraint(Edge.Bottom, _menuBody, 0, Edge.Bottom, this);
            }
        }

        private void resetConstraintsOfScrolling()
        {
            // The buttons are always removed first so their old constraints do not remain when
            // scrolling has turned off.
            _springLayout.RemoveLayoutControl(_scrollPresenter.ButtonDown);
            _springLayout.RemoveLayoutControl(_scrollPresenter.ButtonUp);
            if (!_scrollPresenter.IsScrollingEnabled)
            {
                return;
            }
            setConstraintsOfScrollingButtonUp();
            setConstraintsOfScrollingButtonDown();
        }

        private void setConstraintsOfScrollingButtonDown()
        {
            // Only the height is fixed here; width comes from the left and right constraints
            // below.
            _scrollPresenter.ButtonDown.Size = new Size(0, Style.ScrollButtonHeight);
            _springLayout.SetConstraint(Edge.Bottom, _scrollPresenter.ButtonDown, 0, Edge.Bottom, this);
            _springLayout.SetConstraint(Edge.Right, _scrollPresenter.ButtonDown, -Style.MenuBodyMargin, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Left, _scrollPresenter.ButtonDown, Style.MenuBodyMargin, Edge.Left, this);
        }

        private void setConstraintsOfScrollingButtonUp()
        {
            _scrollPresenter.ButtonUp.Size = new Size(0, Style.ScrollButtonHeight);
            _springLayout.SetConstraint(Edge.Top, _scrollPresenter.ButtonUp, 0, Edge.Top, this);
            _springLayout.SetConstraint(Edge.Right, _scrollPresenter.ButtonUp, -Style.MenuBodyMargin, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Left, _scrollPresenter.ButtonUp, Style.MenuBodyMargin, Edge.Left, this);
        }

        private void setConstraintsOfSlider()
        {
            // The slider is pinned to full width only; no vertical constraint is set.
            _springLayout.SetConstraint(Edge.Right, _sliderPresenter.Slider, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Left, _sliderPresenter.Slider, 0, Edge.Left, this);
        }

        private void initializeSlider()
        {
            // Detaches from any previous presenter before replacing it.
            if (_sliderPresenter != null)
            {
                _sliderPresenter.BackRequest -= sliderPresenter_BackRequest;
            }
            _sliderPresenter = new SliderPresenter(this, _factory);
            _sliderPresenter.BackRequest += sliderPresenter_BackRequest;
            setConstraintsOfSlider();
        }

        private void initializeScrolling()
        {
            _scrollPresenter = new ScrollPresenter(this, _factory);
            resetConstraintsOfScrolling();
        }

        private void sliderPresenter_BackRequest(object sender, DataEventArgs<IMenuItem> e)
        {
            // Rebuilds the parent level with the item from the event selected, then moves the menu
            // back to where the main menu sat.
            initializeMainMenu(e.Data);
            Location = _mainMenuLocation;
        }

        private void initializeMainMenu(IMenuItem selectingItem)
        {
            var menuItems = _menuItems;
            // If the selected item has a grandparent, the body shows a nested submenu, so going
            // back lists the grandparent's children. E.g. with PDF selected under File > Export,
            // the list becomes File's children, which include Export; otherwise the top-level
            // items are used.
            if (_menuBody?.SelectedItem?.ParentItem?.ParentItem != null)
            {
                menuItems = _menuBody.SelectedItem.ParentItem.ParentItem.Children.ToList();
            }
            var newMenuBody = _factory.CreateMenuBody(menuItems, Style);
            // Without an explicit choice, the first visible and enabled item is selected; this is
            // null if none qualifies.
            var item = selectingItem ?? menuItems.FirstOrDefault(mi => mi.GetStateValue(ControlState.Visible) && mi.IsEnabled);
            resetMenuBody(newMenuBody, item);
            onItemsChanged();
        }

        /// <summary>
        /// Height fits both scroll buttons, the normal rows and one taller selected row; e.g.
        /// buttons 10, 5 items, normal 20, selected 30 gives 20 + 80 + 30 = 130, capped by the root
        /// pane height.
        /// </summary>
        public Size MeasureMaximumSize(int maxDisplayItemCount, Size rootPaneSize)
        {
            var realHeight = Style.ScrollButtonHeight * 2
                + (maxDisplayItemCount - 1) * Style.NormalMenuItemHeight + Style.SelectedMenuItemHeight;
            return new Size(rootPaneSize.Width, Math.Min(realHeight, rootPaneSize.Height));
        }

        private void initializeSubMenu(IMenuItem rootMenuItem)
        {
            // Leaf items or a null item open nothing.
            if (rootMenuItem == null || rootMenuItem.ChildrenCount <= 0)
            {
                return;
            }
            _mainMenuLocation = Location;
            // The first child is selected whatever its visible or enabled state, unlike the
            // main-menu default.
            resetMenuBody(_factory.CreateMenuBody(rootMenuItem.Children, Style), rootMenuItem.Children.FirstOrDefault());
            correctMenuBodyWidthForSlider(rootMenuItem.Children);
            onItemsChanged();
        }

        private void correctMenuBodyWidthForSlider(IEnumerable<IMenuItem> menuItems)
        {
            // Width becomes the widest child's MaxWidth; the caller's ChildrenCount check ensures
            // Max never runs on an empty sequence.
            _menuBody.MaxWidth = menuItems.Max(item => item.MaxWidth);
        }

        #endregion

        #region Mothods for Events

        private void menuBody_ItemClicked(object sender, DataEventArgs<IMenuItem> e)
        {
            var item = e.Data;
            // An item with children opens its submenu in place; a leaf closes the whole menu.
            if (item.ChildrenCount > 0)
            {
                initializeSubMenu(item);
            }
            else
            {
                Hide();
            }
        }

        #endregion

        #region Events

        public event EventHandler ItemsChanged;

        #endregion
        private void onItemsChanged()
        {
            // Raised after each main-menu or submenu body is built.
            CallHelper.Call(this, ItemsChanged);
        }
    }
}
