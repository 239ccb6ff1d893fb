/*
 * Carries the buffered items and the selected item for a paste. Both must be non-null: the guard
 * calls reject null before either property is set.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
	public class PasteCameraGroupEventArgs : EventArgs
	{
		public IEnumerable<IDisplayableObject> BufferedItems { get; private set; }
		public IDisplayableObject SelectedItem { get; private set; }

		public PasteCameraGroupEventArgs(IEnumerable<IDisplayableObject> bufferedItems, IDisplayableObject selectedItem)
		{
			Guard.ArgumentNotNull(bufferedItems, nameof(bufferedItems));
			Guard.ArgumentNotNull(selectedItem, nameof(selectedItem));

			BufferedItems = bufferedItems;
			SelectedItem = selectedItem;
		}
	}
}
