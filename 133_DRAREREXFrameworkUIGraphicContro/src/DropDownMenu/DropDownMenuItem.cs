/*
 * Provides a drop-down menu entry button, built either as a text item with a hidden delete button
 * pinned to its right edge, or as a wrapper that stretches a disabled child control over its whole
 * area. The item tracks hover itself from global mouse-move events, and OnButtonStateChanged
 * switches the background image and padding between the normal and hover styles. While the item is
 * hovered or checked, OnButtonStateChanged also opens any attached popup submenu to the right. Its
 * size starts from the skin background minimum and the per-state minimum that the parent menu
 * assigns, then widens for text. The IMenuItem hierarchy members return empty or fixed values;
 * only popup submenus hold children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Padding = System.Windows.Forms.Padding;

namespace DRAREREX.Framework.UI.GraphicControls.DropDownMenu
{
    public class DropDownMenuItem : SimpleButton, IMenuItem
    {
        private CompositeBackgroundImage _compositeBackgroundNormal;
        private CompositeBackgroundImage _compositeBackgroundHover;
        /// <summary>
        /// Hidden until AddSubMenu is called with delete set to true.
        /// </summary>
        private readonly ISimpleButton _deleteButton;
        private Padding _paddingNormal;
        private Padding _paddingHover;
        private IGlobalEvents _globalEvents;
        private IPopupMenu _popupMenu;
        /// <summary>
        /// Null means no explicit choice, so IsNotCloseOnClick falls back to whether a submenu is
        /// attached.
        /// </summary>
        private bool? _isNotCloseOnClick;

        public event EventHandler DeleteItemClicked;

        public DropDownMenuItem(string skinId, string textSkinId, string text, IGraphicControlsFactory factory, IGraphicControlRenderer renderer) : 
            base(skinId, factory, renderer, textSkinId)
        {
            Text = text;
            // Created from a fixed skin id; it starts hidden and is pinned to the item's right
            // edge and vertical center.
            _deleteButton = factory.CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}");
            _deleteButton.IsVisible = false;
            _deleteButton.Click += deleteButton_Click;
            Controls.Add(_deleteButton);
            // The base button's Layout is treated as a SpringLayout; the cast throws if it is
            // another type.
            var layout = (SpringLayout) Layout;
            layout.SetConstraint(Edge.VerticalCenter, _deleteButton, 0, Edge.VerticalCenter, this);
            layout.SetConstraint(Edge.Right, _deleteButton, 0, Edge.Right, this);
            init();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            // Only notifies subscribers, with this item as sender; the item does not remove
            // itself.
            DeleteItemClicked.Call(this);
        }

        public DropDownMenuItem(string skinId, 
                                IGraphicControl control, 
                                IGraphicControlsFactory factory, 
                                IGraphicControlRenderer renderer) : base(skinId, factory, renderer, string.Empty)
        {
            Guard.ArgumentNotNull(control, nameof(control));
            var graphicControl = control;
            // The wrapped control is disabled and pinned on all four edges, so it always fills the
            // item.
            graphicControl.IsEnabled = false;
            Controls.Add(graphicControl);
            var layout = (SpringLayout) Layout;
            layout.SetConstraint(Edge.Left, graphicControl, 0, Edge.Left, this);
            layout.SetConstraint(Edge.Right, graphicControl, 0, Edge.Right, this);
            layout.SetConstraint(Edge.Top, graphicControl, 0, Edge.Top, this);
            layout.SetConstraint(Edge.Bottom, graphicControl, 0, Edge.Bottom, this);
            init();
        }

        /// <summary>
        /// Shared by both constructors; the mouse-move subscription made here must be undone in
        /// Dispose.
        /// </summary>
        private void init()
        {
            setInitialValues();
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
        }

        /// <summary>
        /// Disposing the item, as DropDownMenu.Remove and Clear do, also hides and disposes its
        /// submenu.
        /// </summary>
        public override void Dispose()
        {
            if (_globalEvents != null)
            {
                _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            }
            _popupMenu?.Hide();
            _popupMenu?.Dispose();
            _popupMenu = null;
            base.Dispose();
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            // A hidden item reports no size, so it takes no room in the stacked menu.
            if (IsVisible == false)
            {
                return Size.Empty;
            }

            Size backgroundMinimumSzie, userSpecificMinimumSize;
            if ((State & ButtonState.Hovered) == ButtonState.Hovered)
            {
                backgroundMinimumSzie = _compositeBackgroundHover?.MinimumSize ?? Size.Empty;
                userSpecificMinimumSize = HoverStateMinimumSize;
            }
            else
            {
                backgroundMinimumSzie = _compositeBackgroundNormal?.MinimumSize ?? Size.Empty;
                userSpecificMinimumSize = NormalStateMinimumSize;
            }

            // Example: if result is 100 wide and the text is 90 wide with 16 of horizontal
            // padding, the width becomes 106; a nonzero background height such as 20 then replaces
            // the height outright, even when the per-state minimum is taller.
            Size result = LayoutUtils.UnionSizes(backgroundMinimumSzie, userSpecificMinimumSize);

            Size textRegionSize = TextLabel.TextSize;
            if (textRegionSize.Width > 0)
            {
                var horizontalPaddinngSize = textRegionSize.Width + Padding.Horizontal;
                if (horizontalPaddinngSize > result.Width)
                {
                    result.Width = horizontalPaddinngSize;
                }
            }
            if (backgroundMinimumSzie.Height != 0)
            {
                result.Height = backgroundMinimumSzie.Height;
            }
            return result;
        }

        protected override void OnButtonStateChanged()
        {
            base.OnButtonStateChanged();
            // A checked item keeps the hover look, so the parent item stays highlighted while the
            // pointer is inside its open submenu.
            if (this.IsVisible && (IsHovered || IsChecked))
            {
                CompositeBackgroundImage = _compositeBackgroundHover;
                Padding = _paddingHover;
                if (_popupMenu != null && _popupMenu.IsVisible == false)
                {
                    // Opens the hidden submenu aligned to the item's top-right, then checks the
                    // item so that it keeps this state.
                    _popupMenu.ToggleShow(this, ContentAlignment.TopRight);
                    SetCheck(true);
                }
            }
            else
            {
                CompositeBackgroundImage = _compositeBackgroundNormal;
                Padding = _paddingNormal;
                // Any other state restores the normal look and closes the submenu.
                _popupMenu?.Hide();
            }
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            _compositeBackgroundHover = Style.HoverBackgroundImage;
            _compositeBackgroundNormal = Style.NormalBackgroundImage;
            CompositeBackgroundImage = _compositeBackgroundNormal;
            _paddingHover = Style.Padding;
            // Example: hover minimum width 120, normal 100 and style left padding 8 give a hover
            // left padding of 18; integer division drops odd remainders, so a difference of 1 adds
            // nothing.
            _paddingHover.Left += (HoverStateMinimumSize.Width - NormalStateMinimumSize.Width) / 2;
            _paddingNormal = Style.Padding;
            Padding = _paddingNormal;
        }

        public bool OwnsControl(IMouseSupport control)
        {
            // The pointer counts as inside when it is over this item or over anything its submenu
            // reports as owned, including nested submenus.
            return control.IsAncestor(this, true) ||
                   (_popupMenu != null && _popupMenu.OwnsControl(control));
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            // A visibility change clears the check and reruns the state logic, so hiding the item
            // restores the normal look and closes its submenu.
            SetCheck(false);
            OnButtonStateChanged();
        }

        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            if (IsVisible == false)
            {
                return;
            }

            // The pointer has left the item: hover is cleared, and the check is cleared only when
            // the control under the pointer passes IsAncestor against the parent menu, so moving
            // elsewhere keeps a checked item with its open submenu.
            if (e.ControlWithMouse == null || OwnsControl(e.ControlWithMouse) == false)
            {
                if (IsHovered)
                {
                    State &= ~ButtonState.Hovered;
                }
                if (IsChecked && e.ControlWithMouse.IsAncestor(Parent, false))
                {
                    SetCheck(false);
                }
            }
            else
            {
                if (IsHovered == false)
                {
                    State |= ButtonState.Hovered;
                }
            }
        }

        private void setInitialValues()
        {
            // Per-state sizes start empty and a default style is used until a skin or the parent
            // menu sets them; the item sits on the top layer.
            HoverStateMinimumSize = Size.Empty;
            NormalStateMinimumSize = Size.Empty;
            Style = new DropDownMenuItemStyle();
            Layer = ControlsFactory.LayerFactory.GetTopLayer();
        }

        #region IMenuItem Members

        public DropDownMenuItemStyle Style { get; set; }

        public Size HoverStateMinimumSize { get; set; }

        public Size NormalStateMinimumSize { get; set; }

        public string Key => string.Empty;

        public event EventHandler MaxWidthChanged;

        public void Clear()
        {
        }

        public void AddChild(IMenuItem item)
        {
        }

        public void AddSubMenu(IPopupMenu submenu)
        {
            AddSubMenu(submenu, false);
        }

        public void AddSubMenu(IPopupMenu submenu, bool delete)
        {
            // A later call replaces the stored submenu; delete only toggles the delete button.
            _popupMenu = submenu;
            _deleteButton.IsVisible = delete;
        }

        public IPopupMenu PopupMenu => _popupMenu;

        /// <summary>
        /// Inline children are not supported, so hierarchy members return empty collections, zero,
        /// null or fixed values.
        /// </summary>
        public ICollection<IMenuItem> Children => new IMenuItem[0];

        public IMenuItem ParentItem => null;

        public bool IsNotCloseOnClick
        {
            get
            {
                return _isNotCloseOnClick ?? _popupMenu != null;
            }
            set
            {
                _isNotCloseOnClick = value;
            }
        }

        public bool IsUpperLevel => true;

        public bool IsTextVisible
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public int MaxWidth => int.MaxValue;

        public int SortIndex
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        public int ChildrenCount => 0;

        public IMenuItem GetChildBy(int index)
        {
            return null;
        }

        public global::System.Collections.Generic.IEnumerable<IMenuItem> GetItemsBy(string key)
        {
            return new IMenuItem[0];
        }

        public void SetBackButtonWidth(int backButtonWidth)
        {
        }

        #endregion

        public bool HasPopupSubMenu => _popupMenu != null;

        public bool HasInlineSubMenu => false;

        public bool HasSubMenu => HasPopupSubMenu;

        #region Implementation of IComparable<in IMenuItem>

        public int CompareTo(IMenuItem other)
        {
            // All items compare as equal.
            return 0;
        }

        #endregion
    }
}
