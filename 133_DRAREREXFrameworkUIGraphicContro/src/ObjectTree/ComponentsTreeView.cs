/*
 * Tree view that builds CameraTreeItem rows for items whose data is a camera adapter and
 * ComponentTreeItem rows for everything else. It then republishes each row's drag start,
 * cancellable check change and right click as events of the view. Rows are created in
 * CreateNewInstance and wired in SetupItem, so only ComponentTreeItem rows and their subclasses
 * raise the forwarded events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Views;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;

namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
	/// <summary>
	/// Carries the clicked tree node and the mouse position copied from the row's MouseEventArgs.
	/// </summary>
	public class NodeMouseRightClickEventArgs : EventArgs
	{
		public TreeItem Node { get; }

		public Point Location { get; }

		public NodeMouseRightClickEventArgs(TreeItem node, Point location)
		{
			Node = node;
			Location = location;
		}
	}

	public class ComponentsTreeView : CheckItemTreeView
	{
		/// <summary>
		/// Вызывается при перетаскивании элемента дерева.
		/// </summary>
		public event EventHandler ItemDragBegin;

		/// <summary>
		/// Происходит в результате события нажатия кнопки узла элемента с возможностью отмены.
		/// </summary>
		public event DataEventHandler<(bool Value, CancelEventArgs CancelArgs)> ItemButtonCheckedChanging;

		public event EventHandler<NodeMouseRightClickEventArgs> NodeMouseRightClick;

		public ComponentsTreeView(bool isChild = false, bool checkable = false, string image = "Button.CheckBox",
			string backgroundImage = "Button.ItemsBackground", bool isCheckboxAllowed = true) : base(isChild, checkable, image,
			backgroundImage, isCheckboxAllowed)
		{ }

		/// <summary>
		/// An item is checkable only when its description is an ItemDescription with Checkable set;
		/// other IItem implementations get false.
		/// </summary>
		protected override ListItem CreateNewInstance(IItem itemDescription)
		{
			return itemDescription.Data is ICameraAdapter
				? new CameraTreeItem(itemDescription, IsChild, itemDescription is ItemDescription asDescr && asDescr.Checkable, CheckIcon, Image, IsCheckboxAllowed)
				: new ComponentTreeItem(itemDescription, IsChild, itemDescription is ItemDescription descr && descr.Checkable, CheckIcon, Image, IsCheckboxAllowed);
		}

		protected override void SetupItem(ListItem listItem, IItem itemDescription)
		{
			base.SetupItem(listItem, itemDescription);
			if (listItem is ComponentTreeItem componentItem)
			{
				componentItem.DragBegin += componentItem_onItemDragBegin;
				componentItem.ButtonCheckedChanging += componentItem_ButtonCheckedChanging;
				componentItem.RightClick += componentItem_RightClick;
			}
		}

		private void componentItem_RightClick(object sender, MouseEventArgs e)
		{
			if (sender is TreeItem item)
			{
				// Senders that are not a TreeItem are ignored, and the click position is copied
				// from the row's mouse event into a Point.
				CallHelper.Call(this, NodeMouseRightClick, new NodeMouseRightClickEventArgs(item, new Point(e.X, e.Y)));
			}
		}

		private void componentItem_ButtonCheckedChanging(object sender, DataEventArgs<(bool Value, CancelEventArgs CancelArgs)> e)
		{
			// The original sender is passed on, and the tuple still holds the row's
			// CancelEventArgs, so subscribers to the view can cancel the row's check change.
			ItemButtonCheckedChanging.Call(sender, e.Data);
		}

		private void componentItem_onItemDragBegin(object sender, EventArgs e)
		{
			ItemDragBegin.Call(sender);
		}
	}
}
