/*
 * Holds drop data fixed at construction: the dragged items and the item they were dropped on, both
 * stored as given without null checks.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
	public class ItemDroppedEventArgs : EventArgs
	{
		public IEnumerable<IDisplayableObject> DraggingItems { get; }
		public IDisplayableObject HoveringItem { get; }
				
		public ItemDroppedEventArgs(IEnumerable<IDisplayableObject> draggingItems, IDisplayableObject hoveringItem)
		{
			DraggingItems = draggingItems;
			HoveringItem = hoveringItem;					
		}		
	}
}
