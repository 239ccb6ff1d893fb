/*
 * Limits the list view's child controls to item panels: Add throws ArgumentException for any
 * control that is not a VirtualListViewItem.
 */
using System;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ListView
{
    class VirtualListViewControlCollection : Control.ControlCollection
    {
        public VirtualListViewControlCollection(Control owner) : base(owner)
        {
        }

        public override void Add(Control value)
        {
            if (!(value is VirtualListViewItem))
            {
                throw new ArgumentException("value");
            }
            base.Add(value);
        }
    }
}
