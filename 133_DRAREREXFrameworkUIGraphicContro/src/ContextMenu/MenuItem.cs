/*
 * Implements a context-menu entry as a button that can hold a tree of inline child items, a popup
 * submenu, or both. For top-level items with a submenu, a right-edge indicator appears: a button
 * when there are inline children, an arrow image when there is a popup. Both are placed with
 * SpringLayout constraints. Any change to text, back-button width or indicator width is reported
 * through MaxWidthChanged so the owner can resize. A global mouse-move subscription keeps the
 * hover state in step across the item and its popup, and changes to hover or check state open or
 * hide the popup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using CallHelper = DRAREREX.Framework.Utility.CallHelper;
using CollectionExtensions = DRAREREX.Framework.Utility.CollectionExtensions;
using ButtonState = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ButtonState;

namespace DRAREREX.Framework.UI.GraphicControls.ContextMenu
{
    public class MenuItem : SimpleButton, IMenuItem, IUIAProviderSupport
    {
        public const string SUBMENU_INDICATOR_BUTTON_SKIN_ID = "7C4E2A91-5B3D-4F8E-A6C1-9D0E8F7B2A45";
        public const string SUBMENU_ARROW_IMAGE_NAME = "ContextMenu_Slider_Arrow_Normal";

        /// <summary>
        /// Fallback indicator size, also used as its width whenever the skinned button still
        /// reports a width of 0 or less.
        /// </summary>
        private static readonly Size SUBMENU_INDICATOR_SIZE = new Size(26, 34);

        /// <summary>
        /// Subtracted from the item's right padding to get how far the indicator sits in from the
        /// east edge.
        /// </summary>
        private const int SUBMENU_INDICATOR_RIGHT_OFFSET = 2;

        private readonly IList<IMenuItem> _children;
        private IPopupMenu _popupMenu;
        private IGlobalEvents _globalEvents;
        private readonly ISimpleButton _subMenuIndicatorButton;
        private readonly IImageBox _subMenuIndicatorArrow;

        private bool _isTextVisible;
        /// <summary>
        /// Counted in MaxWidth only for nested items, which are those with a ParentItem.
        /// </summary>
        private int _backButtonWidth;
        /// <summary>
        /// Counted in MaxWidth only for top-level items that have a submenu; kept in sync by the
        /// indicator update methods.
        /// </summary>
        private int _subMenuIndicatorWidth;

        /// <summary>
        /// Both the base skin and the style id use skinId; parentItem may be null, which makes the
        /// item top-level.
        /// </summary>
        public MenuItem(string skinId, string key, IMenuItem parentItem, IGraphicControlsFactory factory, string text,
                        IGraphicControlRenderer renderer)
            : base(skinId, factory, renderer, skinId)
        {
            Key = key;

            Guard.ArgumentNotNull(factory, "factory");

            ParentItem = parentItem;

            _children = new List<IMenuItem>();

            Text = text;

            _isTextVisible = true;
            SortIndex = 0;

            IsFocusable = true;
            IsVisible = true;
            IsEnabled = true;

            // Starts hidden; updateSubMenuIndicatorVisibility shows it once a top-level item gains
            // inline children. Clicking it opens the submenu the same way ActivateSubMenu does.
            _subMenuIndicatorButton = factory.CreateSimpleButton(SUBMENU_INDICATOR_BUTTON_SKIN_ID);
            _subMenuIndicatorButton.Size = SUBMENU_INDICATOR_SIZE;
            _subMenuIndicatorButton.IsVisible = false;
            _subMenuIndicatorButton.IsFocusable = false;
            _subMenuIndicatorButton.Click += subMenuIndicatorButton_Click;
            _subMenuIndicatorButton.SkinApplied += subMenuIndicatorButton_SkinApplied;
            Controls.Add(_subMenuIndicatorButton);

            // Decoration only: it is disabled and not focusable, so it can never take focus.
            _subMenuIndicatorArrow = factory.CreateImageBox(string.Empty);
            _subMenuIndicatorArrow.Image = SUBMENU_ARROW_IMAGE_NAME;
            _subMenuIndicatorArrow.IsVisible = false;
            _subMenuIndicatorArrow.IsFocusable = false;
            _subMenuIndicatorArrow.IsEnabled = false;
            _subMenuIndicatorArrow.ZOrder = 1;
            Controls.Add(_subMenuIndicatorArrow);

            // Subscribes to global mouse moves; Dispose removes this handler.
            init();
        }

        private void init()
        {
            _globalEvents = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
        }

        public event EventHandler MaxWidthChanged;

        public string Key { get; private set; }
        public IMenuItem ParentItem { get; private set; }
        public int SortIndex { get; set; }

        public bool IsUpperLevel
        {
            get { return ParentItem == null; }
        }

        /// <summary>
        /// Width needed to show the whole item. Example: text 80, TextMargin.Horizontal 10,
        /// Padding.Horizontal 12; as a top-level item with a 26-wide indicator that gives 128, and
        /// as a nested item with back width 30 it gives 132.
        /// </summary>
        public int MaxWidth
        {
            get
            {
                int backButtonWidth = IsUpperLevel ? 0 : _backButtonWidth;
                int subMenuIndicatorWidth = IsUpperLevel && HasSubMenu ? _subMenuIndicatorWidth : 0;
                return getMaxTextWidth() + SimpleButtonStyle.TextMargin.Horizontal + Padding.Horizontal + backButtonWidth +
                        subMenuIndicatorWidth;
            }
        }

        public bool HasChildren
        {
            get { return _children.Count > 0; }
        }

        public bool HasPopupSubMenu
        {
            get { return _popupMenu != null; }
        }

        public bool HasInlineSubMenu
        {
            // Inline children count as a submenu, so a popup is not the only kind.
            get { return HasChildren; }
        }

        public bool HasSubMenu
        {
            get { return HasInlineSubMenu || HasPopupSubMenu; }
        }

        public ICollection<IMenuItem> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Also recomputes the indicator, because the indicator and arrow are hidden whenever the
        /// text is.
        /// </summary>
        public bool IsTextVisible
        {
            get { return _isTextVisible; }
            set
            {
                _isTextVisible = value;
                if (TextLabel != null)
                {
                    TextLabel.IsVisible = value;
                }
                updateSubMenuIndicatorVisibility();
            }
        }

        public int ChildrenCount
        {
            get { return _children.Count; }
        }

        public void AddChild(IMenuItem item)
        {
            Guard.ArgumentNotNull(item, "item");

            _children.Add(item);
            updateSubMenuIndicatorVisibility();
        }

        /// <summary>
        /// Returns null when index is at or past the end; a negative index reaches the List
        /// indexer, which throws ArgumentOutOfRangeException.
        /// </summary>
        public IMenuItem GetChildBy(int index)
        {
            IMenuItem result = null;

            if (_children.Count > index)
            {
                result = _children[index];
            }

            return result;
        }

        /// <summary>
        /// Depth-first, with matches from descendants listed before this item; every item with the
        /// key is returned, duplicates included.
        /// </summary>
        public IEnumerable<IMenuItem> GetItemsBy(string key)
        {
            List<IMenuItem> result = new List<IMenuItem>();

            foreach (IMenuItem item in _children)
            {
                result.AddRange(item.GetItemsBy(key));
            }

            if (Key == key)
            {
                result.Add(this);
            }
            return result;
        }

        /// <summary>
        /// Raises MaxWidthChanged only when the computed width really changes, so on a top-level
        /// item it never fires.
        /// </summary>
        public void SetBackButtonWidth(int backButtonWidth)
        {
            int oldMaxWidth = MaxWidth;

            _backButtonWidth = backButtonWidth;

            if (oldMaxWidth != MaxWidth)
            {
                onMaxWidthChanged();
            }
        }

        /// <summary>
        /// Disposes and removes only inline children; a popup submenu set by AddSubMenu is left in
        /// place.
        /// </summary>
        public void Clear()
        {
            foreach (IMenuItem child in _children)
            {
                child.Dispose();
            }
            _children.Clear();
            updateSubMenuIndicatorVisibility();
        }

        /// <summary>
        /// Raises MaxWidthChanged on every set, even when the value is unchanged.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                onMaxWidthChanged();
            }
        }

        /// <summary>
        /// Unsubscribes from global and indicator events before disposing children and the popup,
        /// so no handler runs on a disposed item.
        /// </summary>
        public override void Dispose()
        {
            if (_globalEvents != null)
            {
                _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            }

            _subMenuIndicatorButton.SkinApplied -= subMenuIndicatorButton_SkinApplied;
            _subMenuIndicatorButton.Click -= subMenuIndicatorButton_Click;

            _children.ForEach((child) => child.Dispose());
            _children.Clear();

            _popupMenu?.Hide();
            _popupMenu?.Dispose();
            _popupMenu = null;

            base.Dispose();
        }

        /// <summary>
        /// Hidden items ask for no space at all, so layouts collapse them.
        /// </summary>
        protected override Size GetPreferredSize(Size proposedSize)
        {
            if (IsVisible)
            {
                return base.GetPreferredSize(proposedSize);
            }
            return Size.Empty;
        }

        /// <summary>
        /// Orders by SortIndex first, then by ordinal Text. Example: SortIndex 1 against 2 gives
        /// -1, and with equal indexes "Copy" sorts before "Paste". A null other sorts before this
        /// item.
        /// </summary>
        public int CompareTo(IMenuItem other)
        {
            if (other == null)
                return 1;

            if (SortIndex > other.SortIndex)
            {
                return 1;
            }
            if (SortIndex < other.SortIndex)
            {
                return -1;
            }

            return string.Compare(Text, other.Text, StringComparison.Ordinal);
        }

        /// <summary>
        /// Applies the stored text visibility to the label after skinning, then reruns indicator
        /// constraints and arrow sizing before the base handling.
        /// </summary>
        protected override void OnSkinApplied()
        {
            if (TextLabel != null)
            {
                TextLabel.IsVisible = _isTextVisible;
            }

            updateSubMenuIndicatorLayout();
            updateSubMenuArrowSize();

            base.OnSkinApplied();
        }

        /// <summary>
        /// Returns 0 until a style with a normal label style exists, so any MaxWidth taken before
        /// skinning leaves out the text.
        /// </summary>
        private int getMaxTextWidth()
        {
            if (SimpleButtonStyle?.NormalLabelStyle == null)
            {
                return 0;
            }
            return TextureManager.MeasureText(Text, SimpleButtonStyle.NormalLabelStyle.FontParams.Font, TextFormatFlags.Default).Width;
        }

        private void onMaxWidthChanged()
        {
            CallHelper.Call(MaxWidthChanged, this);
        }

        /// <summary>
        /// Only top-level items with inline children take their width from the indicator button.
        /// </summary>
        private void subMenuIndicatorButton_SkinApplied(object sender, EventArgs e)
        {
            if (!IsUpperLevel || !HasInlineSubMenu)
            {
                return;
            }

            updateSubMenuIndicatorWidthFromButton();
            updateSubMenuIndicatorLayout();
        }

        /// <summary>
        /// The button marks inline children and the arrow marks a popup; both need a top-level item
        /// with visible text. If both apply, the width comes from the button. The event fires only
        /// when the width really changes.
        /// </summary>
        private void updateSubMenuIndicatorVisibility()
        {
            bool isIndicatorButtonVisible = IsUpperLevel && HasInlineSubMenu && _isTextVisible;
            bool isSubMenuArrowVisible = IsUpperLevel && HasPopupSubMenu && _isTextVisible;

            if (_subMenuIndicatorButton.IsVisible != isIndicatorButtonVisible)
            {
                _subMenuIndicatorButton.IsVisible = isIndicatorButtonVisible;
            }

            if (_subMenuIndicatorArrow.IsVisible != isSubMenuArrowVisible)
            {
                _subMenuIndicatorArrow.IsVisible = isSubMenuArrowVisible;
                if (isSubMenuArrowVisible)
                {
                    updateSubMenuArrowSize();
                }
            }

            int width = 0;
            if (isIndicatorButtonVisible)
            {
                width = _subMenuIndicatorButton.Width > 0 ? _subMenuIndicatorButton.Width : SUBMENU_INDICATOR_SIZE.Width;
            }
            else if (isSubMenuArrowVisible)
            {
                width = getSubMenuIndicatorButtonWidth();
            }

            if (_subMenuIndicatorWidth != width)
            {
                _subMenuIndicatorWidth = width;
                onMaxWidthChanged();
            }
        }

        private void updateSubMenuIndicatorWidthFromButton()
        {
            int oldWidth = _subMenuIndicatorWidth;
            _subMenuIndicatorWidth = _subMenuIndicatorButton.Width > 0 ? _subMenuIndicatorButton.Width : SUBMENU_INDICATOR_SIZE.Width;
            if (oldWidth != _subMenuIndicatorWidth)
            {
                onMaxWidthChanged();
            }
        }

        /// <summary>
        /// Does nothing until the image reports a positive size. The layout is still updated when
        /// the arrow is hidden, but the tracked width is only updated when it is shown.
        /// </summary>
        private void updateSubMenuArrowSize()
        {
            Size size = _subMenuIndicatorArrow.ImageSize;
            if (size.Width <= 0 || size.Height <= 0)
            {
                return;
            }

            _subMenuIndicatorArrow.Size = size;
            updateSubMenuIndicatorLayout();

            if (!_subMenuIndicatorArrow.IsVisible)
            {
                return;
            }

            int width = getSubMenuIndicatorButtonWidth();
            if (_subMenuIndicatorWidth != width)
            {
                _subMenuIndicatorWidth = width;
                onMaxWidthChanged();
            }
        }

        private int getSubMenuIndicatorButtonWidth()
        {
            return _subMenuIndicatorButton.Width > 0 ? _subMenuIndicatorButton.Width : SUBMENU_INDICATOR_SIZE.Width;
        }

        /// <summary>
        /// Uses the control width when the image size is not yet known.
        /// </summary>
        private int getSubMenuArrowEastOffset(int eastInset)
        {
            int arrowWidth = _subMenuIndicatorArrow.ImageSize.Width;
            if (arrowWidth <= 0)
            {
                arrowWidth = _subMenuIndicatorArrow.Width;
            }
            return CalcSubMenuArrowEastOffset(eastInset, getSubMenuIndicatorButtonWidth(), arrowWidth);
        }

        /// <summary>
        /// Example: Padding.Right 6 gives 4; any right padding of 2 or less clamps to 0.
        /// </summary>
        public static int GetSubMenuIndicatorEastInset(Padding menuItemPadding)
        {
            return Math.Max(0, menuItemPadding.Right - SUBMENU_INDICATOR_RIGHT_OFFSET);
        }

        public static int SubMenuIndicatorRightOffset
        {
            get { return SUBMENU_INDICATOR_RIGHT_OFFSET; }
        }

        /// <summary>
        /// Centres the arrow within the indicator button's width. Example: inset 4, button 26,
        /// arrow 10 gives 4 - 8 = -4; an 11-wide arrow gives 4 - 7 = -3 because integer division
        /// truncates.
        /// </summary>
        public static int CalcSubMenuArrowEastOffset(int eastInset, int buttonWidth, int arrowWidth)
        {
            return eastInset - (buttonWidth - arrowWidth) / 2;
        }

        private void updateSubMenuIndicatorLayout()
        {
            // Requires Layout to be a SpringLayout; any other layout throws InvalidCastException.
            // Both indicator parts are pinned to the item's top edge and offset from its east
            // edge.
            SpringLayout layout = (SpringLayout)Layout;
            int indicatorEastInset = GetSubMenuIndicatorEastInset(Padding);

            layout.SetConstraint(Edge.Top, _subMenuIndicatorButton, 0, Edge.Top, this);
            layout.SetConstraint(Edge.East, _subMenuIndicatorButton, indicatorEastInset, Edge.East, this);

            layout.SetConstraint(Edge.Top, _subMenuIndicatorArrow, 0, Edge.Top, this);
            layout.SetConstraint(
                Edge.East,
                _subMenuIndicatorArrow,
                getSubMenuArrowEastOffset(indicatorEastInset),
                Edge.East,
                this);
        }

        private void subMenuIndicatorButton_Click(object sender, EventArgs e)
        {
            ActivateSubMenu();
        }

        /// <summary>
        /// Both minimum sizes are fixed at Size.Empty; assigned values are ignored.
        /// </summary>
        public Size HoverStateMinimumSize
        {
            get { return Size.Empty; }
            set
            {
                // Do Nothing
            }
        }
        public Size NormalStateMinimumSize
        {
            get { return Size.Empty; }
            set
            {
                // Do Nothing
            }
        }

        /// <summary>
        /// With a popup, toggles it at the item's top-right and marks the item checked; without
        /// one, behaves as an ordinary click.
        /// </summary>
        public void ActivateSubMenu()
        {
            if (_popupMenu != null)
            {
                _popupMenu.ToggleShow(this, ContentAlignment.TopRight);
                SetCheck(true);
            }
            else
            {
                PerformClick();
            }
        }

        public void AddSubMenu(IPopupMenu submenu)
        {
            _popupMenu = submenu;
            updateSubMenuIndicatorVisibility();
        }

        /// <summary>
        /// Hover or check opens a hidden popup; losing both, or the item becoming hidden, closes
        /// it.
        /// </summary>
        protected override void OnButtonStateChanged()
        {
            base.OnButtonStateChanged();

            if (IsVisible && (IsHovered || IsChecked))
            {
                if (_popupMenu != null && !_popupMenu.IsVisible)
                {
                    _popupMenu.ToggleShow(this, ContentAlignment.TopRight);
                    SetCheck(true);
                }
            }
            else
            {
                _popupMenu?.Hide();
            }
        }

        /// <summary>
        /// Pointer outside this item and its popup clears hover. The check is cleared only when the
        /// pointer rests on another control under the parent menu, so leaving the menu altogether
        /// keeps the item checked and its popup open.
        /// </summary>
        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            if (!IsVisible)
            {
                return;
            }

            if (e.ControlWithMouse == null || !OwnsControl(e.ControlWithMouse))
            {
                if (IsHovered)
                {
                    State &= ~ButtonState.Hovered;
                }

                // Parent must implement IMouseSupport, or this cast throws.
                if (IsChecked && MouseSupportExtensions.IsAncestor(e.ControlWithMouse, (IMouseSupport)Parent, false))
                {
                    SetCheck(false);
                }
            }
            else if (!IsHovered)
            {
                State |= ButtonState.Hovered;
            }
        }

        /// <summary>
        /// True when control is this item, lies inside it, or is owned by its popup.
        /// </summary>
        public bool OwnsControl(IMouseSupport control)
        {
            return (MouseSupportExtensions.IsAncestor(control, this, true) || (_popupMenu != null && _popupMenu.OwnsControl(control)));
        }
    }
}
