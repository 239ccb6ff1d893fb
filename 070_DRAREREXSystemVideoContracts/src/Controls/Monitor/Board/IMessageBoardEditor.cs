using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  /// <summary>
  /// Interface for Message board editor
  /// </summary>
  public interface IMessageBoardEditor : IBaseFilterBoardEditor
  {
    /// <summary>
    /// Rule params specific to message boards, edited alongside the shared filter settings.
    /// </summary>
    MessageBoardRulesParams Rules { get; set; }
  }
}
