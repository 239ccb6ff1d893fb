/*
 * Gives drag-over handlers the dragged items, the item under the pointer and the drag arguments.
 * That last type resolves to System.Windows.Forms.DragEventArgs, not the graphic-controls class of
 * the same name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
	public class ItemDragOverEventArgs : EventArgs
	{
		public IEnumerable<IDisplayableObject> DraggingItems { get; }
		public IDisplayableObject HoveringItem { get; }
		public DragEventArgs EventArgs { get; private set; }
				
		public ItemDragOverEventArgs(IEnumerable<IDisplayableObject> draggingItems, IDisplayableObject hoveringItem, DragEventArgs eventArgs)
		{
			DraggingItems = draggingItems;
			HoveringItem = hoveringItem;
			EventArgs = eventArgs;
		}	
	}
}
