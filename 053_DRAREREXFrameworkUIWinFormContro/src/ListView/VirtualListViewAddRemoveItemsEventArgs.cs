/*
 * Event data naming a run of list items by the index of its first item and the number of items,
 * both fixed at construction.
 */
using System;


namespace DRAREREX.Framework.UI.WinFormControls.ListView
{
    public class VirtualListViewAddRemoveItemsEventArgs : EventArgs
    {
        public VirtualListViewAddRemoveItemsEventArgs(int index, int count)
        {
            ItemIndex = index;
            ItemCount = count;
        }

        public int ItemCount { get; private set; }

        public int ItemIndex { get; private set; }
    }
}
