/*
 * Hands dragged displayable items to handlers, which report through IsOperationAvailable, starting
 * false, whether the operation may proceed.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
	public class ItemDragEventArgs : EventArgs
	{
		public IEnumerable<IDisplayableObject> Items { get; }
		public bool IsOperationAvailable
		{
			get;
			set;
		}

		public ItemDragEventArgs(IEnumerable<IDisplayableObject> items)
		{
			Items = items;
		}
	}
}
