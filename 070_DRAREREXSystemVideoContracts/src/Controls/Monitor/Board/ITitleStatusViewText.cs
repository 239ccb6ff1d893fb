/*
 * Declares the sortable title of a status view. Clicking a title reports it together with its sort
 * direction, and SetStatusInfo sets the titles, the selected one and the order in one call.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  public interface ITitleStatusViewText : IStatusViewText, IBoardSelectableView
  {
    /// <summary>
    /// for <string, bool> : string - Selected title. bool - indicates IsAscendingOrder sort.
    /// </summary>
    event DataEventHandler<Pair<string, bool>> TitleClicked;

    string SelectedTitle { get; }
    int UsefulWidth { get; }
    bool IsAscendingOrder { get; }

    void Clear();

    void SetStatusInfo(IEnumerable<string> info, string selectedTitle, bool isAscendingOrder);
  }
}
