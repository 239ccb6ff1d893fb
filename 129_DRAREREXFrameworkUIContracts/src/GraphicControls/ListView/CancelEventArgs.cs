using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ListView
{
  /// <summary>
  /// Handlers set IsCanceled to stop the selection change.
  /// </summary>
  public class CancelEventArgs : EventArgs
  {
    #region properties

    /// <summary>
    /// The property is used for understanding whether a subscriber of an event has cancelled an operation.
    /// </summary>
    public bool IsCanceled
    {
      get;
      set;
    }

    /// <summary>
    /// Gets an index of item that was hovered by mouse pointer before an user is trying to select another item.
    /// </summary>
    public int LastHoveredIndex
    {
      get;
      private set;
    }
    #endregion

    #region ctor
    
    public CancelEventArgs(int lastHoveredIndex)
    {
      LastHoveredIndex = lastHoveredIndex;
    }
    #endregion
  }
}
