/*
 * Shows a popup list of menu items, stacks the items vertically with each one stretched to the
 * menu's width, and closes on clicks outside the menu or on item clicks. Adding, inserting or
 * removing an item rebuilds the whole constraint chain in setConstraints, so each item's top
 * follows the previous item's bottom. Show first reads CanShow, which also caches the root pane
 * that Hide later uses, and then subscribes to global mouse-down events; Hide unsubscribes. When
 * Style is set before items are added, it pushes its per-state minimum sizes into each item.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.DropDownMenu
{
    public partial class DropDownMenu : Widget.Widget, IContextMenu
    {
        /// <summary>
        /// Same SpringLayout instance that is assigned to Layout, kept typed so constraints can be
        /// set and discarded directly.
        /// </summary>
        private readonly SpringLayout _layout;
        private readonly IGlobalEvents _globalEvents;
        /// <summary>
        /// Filled only by the CanShow getter, so it stays null until CanShow is read; Hide
        /// therefore uses a null-conditional call.
        /// </summary>
        private IRootPane _rootPane;

        public DropDownMenu(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : this(string.Empty, renderer, layerFactory)
        {
        }

        public DropDownMenu(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            _layout = new SpringLayout();
            Layout = _layout;
            IsVisible = false;
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            // The menu starts hidden and sits on the top layer.
            Layer = layerFactory.GetTopLayer();
        }

        public DropDownMenuStyle Style { get; set; }

        /// <summary>
        /// Mouse-downs on this control or its descendants leave the menu open, but only when the
        /// owner implements IMouseSupport.
        /// </summary>
        public IGraphicControl Owner { get; set; }

        #region IContextMenu Members

        public void Add(IMenuItem item)
        {
            Guard.ArgumentNotNull(item, "item");
            Controls.Add(item);
            addItem(item);
        }

        public void Insert(int index, IMenuItem item)
        {
            Guard.ArgumentNotNull(item, "item");
            // Constraints are rebuilt from scratch after the insert, so the vertical order always
            // follows the order in Controls.
            Controls.InsertAt(index, item);
            addItem(item);
        }

        /// <summary>
        /// Shared by Add and Insert: hooks the click that can close the menu, copies Style's
        /// per-state sizes when a Style exists, and re-chains the whole stack.
        /// </summary>
        private void addItem(IMenuItem item)
        {
            item.Click += item_Click;
            if (Style != null)
            {
                item.HoverStateMinimumSize = Style.HoverStateItemMinimumSize;
                item.NormalStateMinimumSize = Style.NormalStateItemMinimumSize;
            }
            setConstraints();
        }

        public void Remove(IMenuItem item)
        {
            // Only an item actually removed from Controls is disposed and unlinked, so removing an
            // item that is not in the menu does nothing.
            if (Controls.Remove(item))
            {
                removeItem(item);
            }
        }

        private void removeItem(IMenuItem item)
        {
            item.Dispose();
            _layout.RemoveLayoutControl(item);
            setConstraints();
        }

        public void Clear()
        {
            // Items returns a copied list, so it still holds every former item after
            // Controls.Clear and each of them can be disposed.
            var items = Items;
            Controls.Clear();
            foreach (IMenuItem item in items)
            {
                item.Dispose();
            }
            // With no controls left, dropping all constraints is enough and no chain is rebuilt.
            _layout.DiscardConstraints();
        }

        public void Show(IMenuItem selectingItem)
        {
            throw new InvalidOperationException("Not supported");
        }

        public void Show()
        {
            if (CanShow == false)
            {
                return;
            }
            // Subscribing here, paired with the unsubscribe in Hide, keeps outside-click handling
            // active only while the menu is open.
            _globalEvents.GlobalMouseDown += globalEvents_GlobalMouseDown;
            IsVisible = true;
        }

        public event EventHandler<HideEventArgs> MenuHide;

        public void Hide()
        {
            if (_globalEvents != null)
            {
                _globalEvents.GlobalMouseDown -= globalEvents_GlobalMouseDown;
            }
            IsVisible = false;
            // Relies on _rootPane having been cached by an earlier read of CanShow.
            _rootPane?.RemoveTopMostControl(this);
        }

        public IReadOnlyList<IMenuItem> Items => Controls.Cast<IMenuItem>().ToList();

        public bool CanShow
        {
            get
            {
                // Each read refreshes _rootPane as a side effect; showing requires the menu to be
                // hidden and to sit under a root pane.
                _rootPane = GetRootPane() as IRootPane;
                return !IsVisible && _rootPane != null;
            }
        }

        public event EventHandler ItemsChanged
        {
            add { }
            remove { }
        }

        #endregion

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();
            // Reapplies the style sizes to items already present, because addItem copies them only
            // when an item is added.
            foreach (IMenuItem item in Controls)
            {
                item.HoverStateMinimumSize = Style.HoverStateItemMinimumSize;
                item.NormalStateMinimumSize = Style.NormalStateItemMinimumSize;
            }
            MinimumSize = Style.HoverStateItemMinimumSize;
        }

        protected override Size GetPreferredSize(Size proposedSize)
        {
            proposedSize = ApplySizeConstraints(proposedSize);

            // Example: layout reports 100x60, items prefer widths 80 and 120, padding is 4 on each
            // side: width widens to 120, plus padding gives 128x68, then it is clipped to the
            // constrained proposal; Prepend(0) lets Max return 0 for an empty menu.
            Size result = _layout.GetPreferredLayoutSize(this);
            int maxItemWith = Controls.Select(t => t.PreferredSize.Width).Prepend(0).Max();
            if (maxItemWith > result.Width)
            {
                result.Width = maxItemWith;
            }
            return LayoutUtils.IntersectSizes(result + Padding.Size, proposedSize);
        }

        public Size MeasureMaximumSize(int maxDisplayItemCount, Size rootPaneSize)
        {
            // Entries are never scrolled here, so the whole menu is measured, clipped to the root pane.
            return LayoutUtils.IntersectSizes(PreferredSize, rootPaneSize);
        }

        private void setConstraints()
        {
            _layout.DiscardConstraints();

            // With three items: item0's top sits at the menu top, item1's top at item0's bottom,
            // item2's top at item1's bottom, and each item's left and right edges are pinned to
            // the menu's edges.
            for (var i = 0; i < Controls.Count; i++)
            {
                if (i == 0)
                {
                    _layout.SetConstraint(Edge.Top, Controls[i], 0, Edge.Top, this);
                }
                else
                {
                    _layout.SetConstraint(Edge.Top, Controls[i], 0, Edge.Bottom, Controls[i - 1]);
                }
                _layout.SetConstraint(Edge.Left, Controls[i], 0, Edge.Left, this);
                _layout.SetConstraint(Edge.Right, Controls[i], 0, Edge.Right, this);
            }

            InvalidateLayout();
        }

        private void globalEvents_GlobalMouseDown(object sender, GlobalMouseEventArgs e)
        {
            // A mouse-down outside the menu and its owner closes it; the owner toggles the menu itself.
            if (e.ControlWithMouse == null || !(e.ControlWithMouse.IsAncestor(this, true) || (Owner is IMouseSupport owner && e.ControlWithMouse.IsAncestor(owner, true))))
            {
                Hide();
            }
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            base.ProcessMouseDown(e);
            // As a popup does, the menu keeps presses from passing through to controls below it.
            e.Trapped = true;
        }

        private void item_Click(object sender, EventArgs e)
        {
            // Items whose IsNotCloseOnClick is true keep the menu open; by default these are the
            // items that have a submenu.
            if ((sender as DropDownMenuItem).IsNotCloseOnClick == false)
            {
                Hide();
            }
        }
    }
}
