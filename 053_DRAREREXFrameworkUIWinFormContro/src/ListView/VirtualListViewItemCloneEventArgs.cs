/*
 * Event data for copying a list item: Source is fixed, and a handler can supply the copy in Target
 * and set Handled.
 */
using System;


namespace DRAREREX.Framework.UI.WinFormControls.ListView
{
    public class VirtualListViewItemCloneEventArgs : EventArgs
    {
        public VirtualListViewItemCloneEventArgs(VirtualListViewItem source)
        {
            Source = source;
        }

        public bool Handled { get; set; }

        public VirtualListViewItem Source { get; private set; }

        public VirtualListViewItem Target { get; set; }
    }
}
