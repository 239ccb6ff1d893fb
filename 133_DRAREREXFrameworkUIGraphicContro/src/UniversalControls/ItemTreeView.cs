/*
 * Builds a tree by making every node a TreeItem whose child list is filled recursively from the
 * description's Items. It forwards expand events as ItemExpanded. Auto-sizing is gated by a flag:
 * forceAutoSize sets it on this tree and every enclosing ItemTreeView, and ProcessAutoSize only
 * runs when the flag is set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class ItemTreeView : ItemListView
	{
		#region constructors

		public ItemTreeView(bool isChild = false, string backgroundImage = "Button.ItemsBackground")
			: base(isChild, backgroundImage)
		{
		}

		#endregion

		#region Events

		[SuppressMessage("ReSharper", "EventNeverSubscribedTo.Global")]
		public event EventHandler ItemExpanded;

		#endregion

		protected override ListItem CreateNewInstance(IItem itemDescription)
		{
			// Ignores any constructor set through SetItemConstructor. IsChild is passed on to each
			// node.
			return new TreeItem(IsChild)
			{
				AutoSize = true
			};
		}

		protected override void SetupItem(ListItem listItem, IItem itemDescription)
		{
			base.SetupItem(listItem, itemDescription);

			if (listItem is TreeItem treeItem)
			{
				treeItem.Expanded += treeItem_Expanded;
				treeItem.SizeChanged += treeItem_SizeChanged;
				treeItem.VisibleChanged += treeItem_VisibleChanged;

				// If the node's Items is an ItemListView, it is filled through CreateItems using
				// only the ItemDescription children, and other IItem types are dropped. Otherwise
				// all the children are added as they are.
				if (!itemDescription.Items.IsNullOrEmpty())
				{
					if (listItem.Items is ItemListView ItemListView_listItem)
						// source of items should contain children which have Texts specified
						ItemListView_listItem.CreateItems(itemDescription.Items.OfType<ItemDescription>());
					else
						listItem.Items?.AddRange(itemDescription.Items);
				}
			}
			
		}

		// Perform immediate autosize if this Container was an immediate parent of the destroyed item
		protected override void OnControlRemoved(ControlEventArgs e)
		{
			forceAutoSize();

			base.OnControlRemoved(e);
		}

		#region private

		private bool _needAutoSize = true;

		/// <summary>
		/// The base autosize runs once after each forceAutoSize. The flag is cleared before the
		/// base call, so further calls do nothing until the next change.
		/// </summary>
		protected override void ProcessAutoSize()
		{
			if (!_needAutoSize)
				return;

			_needAutoSize = false;

			base.ProcessAutoSize();
		}

		// So as to not mess with the process of the destroyed/created item's child, perform autosize as soon as possible
		protected override void OnControlAdded(ControlEventArgs e)
		{
			forceAutoSize();

			base.OnControlAdded(e);
		}

		private void treeItem_Expanded(object sender, EventArgs e)
		{
			ItemExpanded.Call(sender);
		}

		private void treeItem_SizeChanged(object sender, EventArgs e)
		{
			forceAutoSize();
		}

		private void treeItem_VisibleChanged(object sender, EventArgs e)
		{
			forceAutoSize();
		}

		/// <summary>
		/// Marks this tree and then recurses upward through each TreeItem hosted in an
		/// ItemTreeView, so every enclosing tree re-sizes as well.
		/// </summary>
		private void forceAutoSize()
		{
			_needAutoSize = true;
			if (Parent is TreeItem item && item.Parent is ItemTreeView tree)
				tree.forceAutoSize();
		}

		#endregion
	}
}
