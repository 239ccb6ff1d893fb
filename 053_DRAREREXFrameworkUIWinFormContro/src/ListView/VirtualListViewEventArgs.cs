/*
 * Event data for the list view's item events: the base type carries the affected panel, the bind
 * type adds the Editable flag, and the creating type lets a handler supply the Content placed into
 * a new panel.
 */
using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ListView
{
    public class VirtualListViewItemEventArgs : EventArgs
    {
        public VirtualListViewItemEventArgs(VirtualListViewItem item)
        {
            Item = item;
        }
        public VirtualListViewItem Item { get; private set; }
    }

    public class VirtualListViewItemBindEventArgs : VirtualListViewItemEventArgs
    {
        public VirtualListViewItemBindEventArgs(VirtualListViewItem item, bool editable)
            : base(item)
        {
            Editable = editable;
        }

        public bool Editable { get; private set; }
    }

    public class VirtualListViewItemCreatingEventArgs : EventArgs
    {
        public Control Content { get; set; }
    }
}
