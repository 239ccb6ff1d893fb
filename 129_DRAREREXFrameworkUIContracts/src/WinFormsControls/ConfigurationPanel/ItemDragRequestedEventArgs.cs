/*
 * Event data listing the items to drag, with a settable IsOperationAvailable flag that handlers
 * can write back to whoever raised the event.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
  public class ItemDragRequestedEventArgs : EventArgs
  {
    #region ctor

    public ItemDragRequestedEventArgs(IEnumerable<IDisplayableObject> items)
    {
      Items = items;
    }
    #endregion

    #region properties

    public IEnumerable<IDisplayableObject> Items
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
