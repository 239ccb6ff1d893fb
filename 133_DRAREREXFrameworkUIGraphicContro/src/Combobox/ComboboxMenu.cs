/*
 * Shows a scrolling drop-down list of ComboboxItem rows, built from a tag-to-text dictionary and
 * positioned against a related control (or the drop-down control). When shown, the menu moves into
 * that control's root pane on the top layer, sizes itself by DropDirection and follows global
 * mouse moves to highlight the row under the pointer. When hidden, it goes back under the control
 * and clears the highlight. Hover and the related control's Up/Down/Return keys share one
 * _selectedItem. Row clicks raise ItemSelected, remove buttons raise RemoveRequested with the
 * row's tag, and drop-down clicks and related key presses are passed on as events.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Combobox
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Windows.Forms;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.UI.GraphicControls.ControlToolbar;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.DependencyInjector;

    using MouseEventArgs = global::System.Windows.Forms.MouseEventArgs;

    public class ComboboxMenu : ScrollPanelWithBar, IComboboxMenu
    {
        #region Public Constants

        public const int ITEM_HEIGHT = 20;

        #endregion

        #region Constructors and Destructors

        public ComboboxMenu(
            string skinId, 
            IGraphicControlsFactory controlsFactory, 
            IGraphicControlRenderer renderer, 
            IComboboxMenuVisibilityStrategy visibilityStrategy)
            : base(
                skinId, 
                controlsFactory, 
                renderer, 
                "{9E42D7C2-460A-48C2-B0FE-C1055E325E38}", 
                "{DE65570E-3A74-409D-BA78-C9B16DEA4077}")
        {
            // Configures the base panel and looks up the global event source; the visibility
            // strategy must be non-null and is bound to this menu.
            IsDropDownAllowed = true;
            ControlsFactory = controlsFactory;
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            IsMultipleColumnsSupported = false;
            _visibilityStrategy = Guard.ArgumentNotNull(visibilityStrategy, "visibilityStrategy");
            _visibilityStrategy.SetComboboxMenu(this);
        }

        #endregion

        #region Public Events

        public event DataEventHandler<IComboboxItem> ItemSelected;

        public event DataEventHandler<object> RemoveRequested;

        public event EventHandler<KeyEventArgs> RelatedControlKeyDown;

        public event EventHandler<ChainedMouseEventArgs> DropDownControlMouseClick;

        #endregion

        #region Public Properties

        public MenuDropDirection DropDirection { get; set; }

        public bool IsDropDownAllowed { get; set; }

        /// <summary>
        /// True only while ItemSelected handlers run from ProcessComboboxItemClick, so handlers and
        /// related code can tell a click-driven selection apart.
        /// </summary>
        public bool IsProcessingClick { get; private set; }

        public bool IsItemRemovable { get; set; }

        /// <summary>
        /// The width is the menu's fixed width and the height is the upper cap for the item-based
        /// height; setting it repositions the menu at once.
        /// </summary>
        public Size MaximumMenuSize
        {
            get
            {
                return _maximumMenuSize;
            }

            set
            {
                _maximumMenuSize = value;
                setAvailableTemplateListBounds();
            }
        }

        public IWidget DropDownControl
        {
            get
            {
                return _dropDownControl;
            }

            // Assigning the same widget again does nothing, so the click handler is never attached
            // twice; the old widget is unhooked before the new one is hooked.
            set
            {
                if (_dropDownControl != value)
                {
                    if (_dropDownControl != null)
                    {
                        _dropDownControl.MouseClick -= dropDownControl_MouseClick;
                    }

                    _dropDownControl = value;

                    if (value != null)
                    {
                        _dropDownControl.MouseClick += dropDownControl_MouseClick;
                    }
                }
            }
        }

        public IWidget RelatedControl
        {
            get
            {
                return _relatedControl;
            }

            // The related control's moves and resizes reposition the menu, and its key presses
            // drive navigation; handlers move with the property so only the current control is
            // observed.
            set
            {
                if (_relatedControl != value)
                {
                    if (_relatedControl != null)
                    {
                        _relatedControl.LocationChanged -= relatedControl_BoundsChanged;
                        _relatedControl.SizeChanged -= relatedControl_BoundsChanged;
                        _relatedControl.KeyDown -= relatedControl_KeyDown;
                    }

                    _relatedControl = value;

                    if (value != null)
                    {
                        _relatedControl.LocationChanged += relatedControl_BoundsChanged;
                        _relatedControl.SizeChanged += relatedControl_BoundsChanged;
                        _relatedControl.KeyDown += relatedControl_KeyDown;
                    }
                }
            }
        }

        public CompositeBackgroundImage ItemHoveredBackground
        {
            get; 

            set;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The menu's parent may be the root pane it joined in fillRootParent, so that subscription
        /// is removed too; setting both properties to null detaches their handlers through the
        /// setters.
        /// </summary>
        public override void Dispose()
        {
            if (Parent != null)
            {
                Parent.SizeChanged -= relatedControl_BoundsChanged;
            }

            _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;
            _visibilityStrategy.Dispose();

            DropDownControl = null;
            RelatedControl = null;

            base.Dispose();
        }

        /// <summary>
        /// Rows come in dictionary enumeration order. The control size is reset to one row height
        /// at the current width before bounds are recomputed from the new Count.
        /// </summary>
        public void UpdateItems(IDictionary<object, string> items)
        {
            ClearItems();
            SetItems(items);
            ControlSize = new Size(ClientSize.Width, ITEM_HEIGHT);
            setAvailableTemplateListBounds();
        }

        #endregion

        #region Methods

        protected void AddItem(object tag, string text)
        {
            // Each row gets its own renderer, and its remove button shows only if IsItemRemovable
            // is set when the row is built.
            IComboboxItem item = new ComboboxItem(text, ControlsFactory.CreateGraphicControlRenderer(), ControlsFactory, IsItemRemovable);
            item.Tag = tag;
            item.MouseClick += ComboboxItem_MouseClick;
            item.RemoveRequested += comboboxItem_RemoveRequested;
            Add(item);
            // Sized after Add, at the menu's client width and ITEM_HEIGHT, the same size
            // OnSizeChanged applies later.
            item.Size = new Size(ClientSize.Width, ITEM_HEIGHT);
        }

        protected void ComboboxItem_MouseClick(object sender, MouseEventArgs e)
        {
            var comboboxItem = sender as IComboboxItem;
            ProcessComboboxItemClick(comboboxItem);
        }

        protected void OnItemSelected(IComboboxItem item)
        {
            CallHelper.Call(ItemSelected, this, item);
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Skinning resets the control size to one row height at the client width, matching
            // UpdateItems.
            ControlSize = new Size(ClientSize.Width, ITEM_HEIGHT);
        }

        /// <summary>
        ///     Updates the layout when the size of the Widget changes
        /// </summary>
        protected override void OnSizeChanged()
        {
            // Every row is stretched to the new client width; the row height stays fixed at
            // ITEM_HEIGHT.
            for (int i = 0; i < Count; i++)
            {
                GetControlAt(i).Size = new Size(ClientSize.Width, ITEM_HEIGHT);
            }
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            // The event is marked trapped after base processing; mouse down and up below follow
            // the same order.
            base.OnMouseMove(e);
            e.Trapped = true;
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            base.OnMouseDown(e);
            e.Trapped = true;
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            base.OnMouseUp(e);
            e.Trapped = true;
        }

        protected override void OnParentChanged(IWidget e)
        {
            // The bounds handler is detached from the widget passed in before base processing.
            if (e != null)
            {
                e.SizeChanged -= relatedControl_BoundsChanged;
            }

            base.OnParentChanged(e);
        }

        protected override void OnVisibleChanged()
        {
            if (IsVisible)
            {
                // The menu is reparented first so it already sits in the root pane when bounds are
                // computed in root coordinates; hover tracking runs only while the menu is
                // visible.
                fillRootParent();
                setAvailableTemplateListBounds();
                _globalEvents.GlobalMouseMove += globalEvents_GlobalMouseMove;
            }
            else
            {
                // On hide the menu returns under its control, stops hover tracking and resets the
                // highlighted row's background, so the next show starts with no selection.
                restoreVirtualParent();
                _globalEvents.GlobalMouseMove -= globalEvents_GlobalMouseMove;

                if (_selectedItem != null)
                {
                    UpdateItemBackground(_selectedItem);
                    _selectedItem = null;
                }
            }

            base.OnVisibleChanged();
        }

        /// <summary>
        /// Handlers are detached from each row before the rows are disposed and removed, so no
        /// callbacks reach this menu from them.
        /// </summary>
        public virtual void ClearItems()
        {
            for (int i = 0; i < Count; i++)
            {
                var item = (IComboboxItem)GetControlAt(i);
                item.MouseClick -= ComboboxItem_MouseClick;
                item.RemoveRequested -= comboboxItem_RemoveRequested;
                item.Dispose();
            }

            RemoveAndDisposeAll();
        }

        /// <summary>
        /// A null item is ignored; IsProcessingClick brackets only the ItemSelected call.
        /// </summary>
        protected virtual void ProcessComboboxItemClick(IComboboxItem comboboxItem)
        {
            if (comboboxItem != null)
            {
                IsProcessingClick = true;
                OnItemSelected(comboboxItem);
                IsProcessingClick = false;
            }
        }

        protected virtual void SetItems(IDictionary<object, string> items)
        {
            foreach (var pair in items)
            {
                AddItem(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// The default resets the row to no background.
        /// </summary>
        protected virtual void UpdateItemBackground(IComboboxItem item)
        {
            item?.SetBackgroundImage(null);
        }

        protected void UpdateItemsBackground()
        {
            for (int i = 0; i < Count; i++)
            {
                var item = (IComboboxItem)GetControlAt(i);
                UpdateItemBackground(item);
            }
        }

        #endregion

        #region Private Fields

        private readonly IGlobalEvents _globalEvents;

        private readonly IComboboxMenuVisibilityStrategy _visibilityStrategy;

        private IWidget _dropDownControl;

        private Size _maximumMenuSize;

        private IWidget _relatedControl;

        private IComboboxItem _selectedItem;

        protected readonly IGraphicControlsFactory ControlsFactory;

        #endregion

        #region Methods

        private void comboboxItem_RemoveRequested(object sender, EventArgs e)
        {
            // Only concrete ComboboxItem senders are forwarded, and the event carries the row's
            // Tag instead of the row itself.
            var item = sender as ComboboxItem;
            if (item != null)
            {
                onRemoveRequested(item.Tag);
            }
        }

        private void dropDownControl_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            onDropDownControlMouseClick(e);
        }

        private void fillRootParent()
        {
            // RelatedControl takes priority and DropDownControl is the fallback; with neither set
            // the menu stays where it is.
            IGraphicControl relatedControl = RelatedControl ?? DropDownControl;

            if (relatedControl == null)
            {
                return;
            }

            // The menu is removed from its parent before the root pane lookup, so a null root pane
            // leaves the menu without a parent.
            if (Parent != null)
            {
                Parent.Controls.Remove(this);
            }

            Layer = LayerFactory.GetTopLayer();

            IBaseRootPane rootPane = relatedControl.GetRootPane();

            if (rootPane == null)
            {
                return;
            }

            // If adding did not give the menu a parent, it is not brought to front and no size
            // handler is attached.
            rootPane.Controls.Add(this);

            if (Parent == null)
            {
                return;
            }

            Parent.Controls.BringToFront(this);
            // The root pane's resizes reposition the menu; restoreVirtualParent and Dispose remove
            // this handler.
            Parent.SizeChanged += relatedControl_BoundsChanged;
        }

        private void globalEvents_GlobalMouseMove(object sender, GlobalMouseEventArgs e)
        {
            // A pointer over anything other than a ComboboxItem gives null, which clears the
            // highlight.
            var control = e.ControlWithMouse as ComboboxItem;
            selectItem(control);
        }

        /// <summary>
        /// Works from _selectedItem, which hover may also have set. Example with 5 rows and none
        /// selected: Up selects index 4 and Down selects index 0. At index 0 Up does nothing, and
        /// at index 4 Down does nothing, so there is no wrap-around.
        /// </summary>
        private void navigate(KeyEventArgs key)
        {
            if (Count == 0)
            {
                return;
            }

            int currentIndex = -1;

            if (_selectedItem != null)
            {
                currentIndex = IndexOf(_selectedItem);
            }

            switch (key.KeyData)
            {
                case Keys.Up:
                    if (currentIndex == -1)
                    {
                        selectItem(GetControlAt(Count - 1) as IComboboxItem);
                    }
                    else if (currentIndex > 0)
                    {
                        selectItem(GetControlAt(--currentIndex) as IComboboxItem);
                    }

                    break;

                case Keys.Return:
                    // Return with no selected row (index -1) does nothing; otherwise it behaves
                    // like a click on that row.
                    if (currentIndex >= 0 && currentIndex < Count)
                    {
                        ProcessComboboxItemClick(GetControlAt(currentIndex) as IComboboxItem);
                    }

                    break;

                case Keys.Down:

                    if (currentIndex == -1)
                    {
                        selectItem(GetControlAt(0) as IComboboxItem);
                    }
                    else if (currentIndex < Count - 1)
                    {
                        selectItem(GetControlAt(++currentIndex) as IComboboxItem);
                    }

                    break;
            }
        }

        private void onRemoveRequested(object item)
        {
            CallHelper.Call(RemoveRequested, this, item);
        }

        private void onRelatedControlKeyDown(KeyEventArgs e)
        {
            CallHelper.Call(RelatedControlKeyDown, this, e);
        }

        private void onDropDownControlMouseClick(ChainedMouseEventArgs e)
        {
            CallHelper.Call(DropDownControlMouseClick, this, e);
        }

        private void relatedControl_BoundsChanged(object sender, EventArgs e)
        {
            // Also used for the parent's SizeChanged, so any of these changes re-runs positioning.
            setAvailableTemplateListBounds();
        }

        private void relatedControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Navigation runs before the event is re-raised, so listeners already see the updated
            // selection.
            navigate(e);
            onRelatedControlKeyDown(e);
        }

        private void restoreVirtualParent()
        {
            // Mirrors fillRootParent: with no control to return to, the menu keeps its current
            // parent.
            IWidget relatedControl = RelatedControl ?? DropDownControl;

            if (relatedControl == null)
            {
                return;
            }

            if (Parent != null)
            {
                Parent.SizeChanged -= relatedControl_BoundsChanged;
                Parent.Controls.Remove(this);
            }

            // The related control becomes the parent while hidden.
            relatedControl.Controls.Add(this);
        }

        private void selectItem(IComboboxItem newSelectedItem)
        {
            // Re-selecting the same row, including null twice, changes nothing.
            if (_selectedItem == newSelectedItem)
            {
                return;
            }

            if (_selectedItem != null)
            {
                // The previous row's background is reset through the virtual hook, so subclasses
                // decide its look.
                UpdateItemBackground(_selectedItem);
            }

            _selectedItem = newSelectedItem;

            if (_selectedItem != null)
            {
                _selectedItem.SetBackgroundImage(ItemHoveredBackground);

                // The list scrolls only when the newly highlighted row is not visible, for example
                // after keyboard navigation past the visible rows.
                if (!IsControlVisible(_selectedItem, false))
                {
                    ScrollToElement(_selectedItem, true);
                }
            }
        }

        private void setAvailableTemplateListBounds()
        {
            // Positioning needs a RelatedControl that has a parent; DropDownControl alone does not
            // position the menu. A DropDirection that matches no case leaves the bounds unchanged.
            if (RelatedControl == null || RelatedControl.Parent == null)
            {
                return;
            }

            switch (DropDirection)
            {
                case MenuDropDirection.RightToLeftExpandingDown:
                    setDropDownRightCornerBounds();
                    break;

                case MenuDropDirection.LeftToRightExpandingDown:
                    setDropDownLeftCornerBounds();
                    break;

                case MenuDropDirection.LeftToRightExpandingUp:
                    setDropUpLeftCornerBounds();
                    break;

                case MenuDropDirection.RightToLeftExpandingUp:
                    setDropUpRightCornerBounds();
                    break;
            }
        }

        private void setDropDownLeftCornerBounds()
        {
            // The anchor is the related control's bottom-left corner, converted from its parent's
            // client coordinates to root coordinates.
            Point relatedControlLeftUpperScreenPoint = RelatedControl.Parent.ClientPointToRoot(
                new Point(RelatedControl.Location.X, RelatedControl.Bounds.Bottom));
            // Example: 3 rows give 3 * 20 + 8 = 68; with a MaximumMenuSize height of 50, the
            // fitted height is 50.
            int menuHeight = (Count * ITEM_HEIGHT) + 8;
            menuHeight = MathHelper.FitToInterval(menuHeight, 0, MaximumMenuSize.Height);
            var dropDownMenuBounds = new Rectangle(
                relatedControlLeftUpperScreenPoint, 
                new Size(MaximumMenuSize.Width, menuHeight));

            // check for container layer restrictions
            IBaseRootPane containerLayer = GetRootPane();
            if (containerLayer != null)
            {
                // Only the intersected width and height are used; the position stays at the anchor
                // point.
                dropDownMenuBounds.Intersect(containerLayer.Bounds);
            }

            SetBounds(
                relatedControlLeftUpperScreenPoint.X, 
                relatedControlLeftUpperScreenPoint.Y, 
                dropDownMenuBounds.Width, 
                dropDownMenuBounds.Height);
        }

        private void setDropDownRightCornerBounds()
        {
            // The left edge is the related control's right edge minus the menu width, so the right
            // edges line up; for example, Right 300 and width 200 give x = 100 before conversion.
            Point relatedControlLeftUpperScreenPoint = RelatedControl.Parent.ClientPointToRoot(
                new Point(
                    RelatedControl.Bounds.Right - MaximumMenuSize.Width, 
                    RelatedControl.Bounds.Bottom));
            int menuHeight = (Count * ITEM_HEIGHT) + 8;
            menuHeight = MathHelper.FitToInterval(menuHeight, 0, MaximumMenuSize.Height);
            var dropDownMenuBounds = new Rectangle(
                relatedControlLeftUpperScreenPoint, 
                new Size(MaximumMenuSize.Width, menuHeight));

            // check for container layer restrictions
            IBaseRootPane containerLayer = GetRootPane();
            if (containerLayer != null)
            {
                dropDownMenuBounds.Intersect(containerLayer.Bounds);
            }

            SetBounds(
                relatedControlLeftUpperScreenPoint.X, 
                relatedControlLeftUpperScreenPoint.Y, 
                dropDownMenuBounds.Width, 
                dropDownMenuBounds.Height);
        }

        private void setDropUpLeftCornerBounds()
        {
            // The anchor is the related control's top-left corner, and the menu is placed above
            // it.
            Point relatedControlLeftUpperScreenPoint = RelatedControl.Parent.ClientPointToRoot(
                new Point(RelatedControl.Location.X, RelatedControl.Location.Y));

            int menuHeight = (Count * ITEM_HEIGHT) + 8;
            menuHeight = MathHelper.FitToInterval(menuHeight, 0, MaximumMenuSize.Height);

            // If the menu would go above the root top, it is cut to fit. For example, anchor Y 40
            // and height 68 give upShift -28, so the height becomes 40 and the top 0.
            int upShift = relatedControlLeftUpperScreenPoint.Y - menuHeight;
            int menuTop = upShift;
            if (upShift < 0)
            {
                menuHeight += upShift;
                menuTop = 0;
            }

            // Unlike the drop-down cases, no root pane intersection is applied here.
            SetBounds(relatedControlLeftUpperScreenPoint.X, menuTop, MaximumMenuSize.Width, menuHeight);
        }

        private void setDropUpRightCornerBounds()
        {
            // Expanding up to the left or to the right produces the same bounds.
            setDropUpLeftCornerBounds();
        }

        #endregion
    }
}
