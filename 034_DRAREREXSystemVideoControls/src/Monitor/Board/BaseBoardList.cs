/*
 * Shows a vertical list of items as one row control per item inside a single-column control panel
 * that fills the widget. Add, Remove and UpdateItemsList keep _listItemControls and the panel's
 * Controls in step, and each change restripes the rows through setListItemsOdd. A row asks for its
 * own removal through RemoveItemRequested. That path and Remove both end in removeListItem, which
 * detaches and disposes the row and then raises ItemRemoved. Row widths follow the panel's client
 * width and are set again on skin and size changes, while the height stays at ELEMENT_HEIGHT.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    public class BaseBoardList : Widget, IBaseBoardList
    {
        /// <summary>
        /// Fixed pixel height of every row and of the panel's control slot; the width always comes
        /// from the panel's client width.
        /// </summary>
        public const int ELEMENT_HEIGHT = 26;

        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly IControlPanel _panel;

        /// <summary>
        /// Row controls in display order; Items, Remove and striping iterate this list, not the
        /// panel's Controls.
        /// </summary>
        private readonly IList<BaseBoardListItem> _listItemControls = new List<BaseBoardListItem>();
        /// <summary>
        /// Builds a fresh list on each read, so changing the returned list does not add or remove
        /// rows.
        /// </summary>
        public IList<IItem> Items => _listItemControls.Select(item => item.Item).ToList();

        public BaseBoardList(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory) 
            : base(renderer, controlsFactory.LayerFactory)
        {
            _controlsFactory = controlsFactory;

            // The four constraints below pin the panel to every edge of this widget at zero
            // offset, so the panel always fills it.
            Layout = new SpringLayout();
            _panel = _controlsFactory.CreateControlPanel();
            _panel.IsMultipleColumnsSupported = false;
            _panel.SkinApplied += panel_SkinApplied;
            _panel.SizeChanged += panel_SizeChanged;

            // The same control size is set again after a skin is applied and at the end of
            // UpdateItemsList, because the client width can differ by then.
            _panel.ControlSize = new Size(_panel.ClientSize.Width, ELEMENT_HEIGHT);

            Controls.Add(_panel);

            ((SpringLayout)Layout).SetConstraint(Edge.Top, _panel, 0, Edge.Top, this);
            ((SpringLayout)Layout).SetConstraint(Edge.Right, _panel, 0, Edge.Right, this);
            ((SpringLayout)Layout).SetConstraint(Edge.Left, _panel, 0, Edge.Left, this);
            ((SpringLayout)Layout).SetConstraint(Edge.Bottom, _panel, 0, Edge.Bottom, this);
        }

        private void panel_SkinApplied(object sender, EventArgs e)
        {
            _panel.ControlSize = new Size(_panel.ClientSize.Width, ELEMENT_HEIGHT);
        }

        public event DataEventHandler<IItem> ItemRemoved;

        /// <summary>
        /// Detaches the removal handler before disposing each row so a disposed row cannot call
        /// back; unlike removeListItem, this raises no ItemRemoved.
        /// </summary>
        public void Clear()
        {
            foreach (var control in _listItemControls)
            {
                control.RemoveItemRequested -= listItemControl_RemoveItemRequested;
                control.Dispose();
            }
            _listItemControls.Clear();
            _panel.Controls.Clear();
        }

        public void Add(IItem item)
        {
            addListItem(item);
            setListItemsOdd();
        }

        public bool Remove(IItem item)
        {
            // Matches by reference; an item that no row holds returns false and raises nothing.
            var control = _listItemControls.FirstOrDefault(listItem => listItem.Item == item);
            return control != null ? removeListItem(control) : false;
        }

        /// <summary>
        /// Replaces the whole list: old rows are disposed without ItemRemoved events, then new rows
        /// are added in the enumeration's order and striped once at the end.
        /// </summary>
        public void UpdateItemsList(IEnumerable<IItem> itemList)
        {
            Clear();
            itemList.ForEach(addListItem);
            setListItemsOdd();
            _panel.ControlSize = new Size(_panel.ClientSize.Width, ELEMENT_HEIGHT);
        }

        /// <summary>
        /// Counts rows from 1, so the 2nd, 4th, 6th and later even rows get IsOdd true. The first
        /// row has counter 1 and remainder 1, giving false; the second has counter 2 and remainder
        /// 0, giving true.
        /// </summary>
        private void setListItemsOdd()
        {
            var counter = 0;
            foreach (var listItemControl in _listItemControls)
            {
                ++counter;
                int rest;
                Math.DivRem(counter, 2, out rest);
                listItemControl.IsOdd = rest == 0;
            }
        }

        private void addListItem(IItem item)
        {
            var itemControl = new BaseBoardListItem(item, _controlsFactory.CreateGraphicControlRenderer(), _controlsFactory);
            _listItemControls.Add(itemControl);
            _panel.Controls.Add(itemControl);
            // Sized after joining the panel, from the panel's current client width.
            itemControl.Size = new Size(_panel.ClientSize.Width, ELEMENT_HEIGHT);
            itemControl.RemoveItemRequested += listItemControl_RemoveItemRequested;
        }

        private void panel_SizeChanged(object sender, EventArgs e)
        {
            // Resizes every control in the panel to the new client width and keeps the fixed row
            // height.
            foreach (var control in _panel.Controls)
            {
                control.Size = new Size(_panel.ClientSize.Width, ELEMENT_HEIGHT);
            }
            // Hands the panel its visible area, with the Y coordinate taken as the negated panel
            // location.
            _panel.ParentVisibleArea = new Rectangle(_panel.Location.X, -_panel.Location.Y, _panel.ClientSize.Width, _panel.ClientSize.Height);
        }

        private void listItemControl_RemoveItemRequested(object sender, DataEventArgs<IItem> e)
        {
            // The sender is the row that raised the request; the event data is not used.
            var listItem = sender.As<BaseBoardListItem>();
            removeListItem(listItem);
        }

        private bool removeListItem(BaseBoardListItem listItem)
        {
            // A row that is no longer in the list returns false here, so removing the same row a
            // second time does nothing.
            if (!_listItemControls.Remove(listItem))
            {
                return false;
            }
            _panel.Controls.Remove(listItem);
            var router = listItem.Item;
            listItem.RemoveItemRequested -= listItemControl_RemoveItemRequested;
            listItem.Dispose();

            // Restriping runs before ItemRemoved, so handlers already see the remaining rows with
            // their final parity.
            setListItemsOdd();

            // The event carries the row's item, which was read before the row was disposed.
            ItemRemoved.Call(this, router);

            return true;
        }
    }
}
