/*
 * Event data for a drop: the dragged items, the item under the pointer and the underlying WinForms
 * DragEventArgs. It also carries a settable IsOperationAvailable flag that handlers write back to
 * whoever raised the event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
  public class ItemDropRequestedEventArgs : EventArgs
  {
    #region ctor

    public ItemDropRequestedEventArgs(IEnumerable<IDisplayableObject> draggingItems, IDisplayableObject hoveringItem, DragEventArgs eventArgs)
    {
      DraggingItems = draggingItems;
      HoveringItem = hoveringItem;
      // Inside this class, EventArgs names the property holding the WinForms drag data, not the
      // EventArgs base type.
      EventArgs = eventArgs;
    }
    #endregion

    #region properties

    public IEnumerable<IDisplayableObject> DraggingItems
    {
      get;
      private set;
    }

    public IDisplayableObject HoveringItem
    {
      get;
      private set;
    }

    public DragEventArgs EventArgs
    {
      get;
      private set;
    }

    public bool IsOperationAvailable
    {
      get;
      set;
    }
    #endregion
  }
}
