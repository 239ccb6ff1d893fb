using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  /// <summary>
  /// List of board items shown as a graphic control; ItemRemoved reports each item taken out of the
  /// list.
  /// </summary>
  public interface IBaseBoardList : IGraphicControl
  {
    event DataEventHandler<IItem> ItemRemoved;

    /// <summary>
    /// List with boards
    /// </summary>
    IList<IItem> Items { get; }

    /// <summary>
    /// Adds element to list
    /// </summary>
    void Add(IItem item);

    /// <summary>
    /// Removes element from list
    /// </summary>
    bool Remove(IItem item);

    /// <summary>
    /// Removes all items from list
    /// </summary>
    void Clear();

    ///<summary>
    ///  Update with defined list of items
    ///</summary>
    void UpdateItemsList(IEnumerable<IItem> itemList);
  }
}
