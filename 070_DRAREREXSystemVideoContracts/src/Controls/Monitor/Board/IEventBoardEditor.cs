/*
 * Adds a strict filtering flag to the filter board editor contract.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  public interface IEventBoardEditor : IBaseFilterBoardEditor
  {
    bool StrictFilteringFlag { get; set; }
  }
}
