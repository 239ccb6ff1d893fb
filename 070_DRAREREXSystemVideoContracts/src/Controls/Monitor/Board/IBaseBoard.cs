using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  /// <summary>
  /// Base contract for every dashboard panel; a panel is a widget that can switch between view
  /// states and carries a user-visible title.
  /// </summary>
  public interface IBaseBoard : IWidget
  {
    /// <summary>
    /// Set while a panel is filling its content, so callers can tell a partially loaded panel from
    /// a finished one.
    /// </summary>
    bool IsLoadingInProgress { get; set; }

    bool AllowClose { get; }

    string BoardTitle { get; set; }

    /// <summary>
    /// Current Viewstate to show
    /// </summary>
    BoardViewState ViewState { get; set; }

    event DataEventHandler<BoardViewState> ViewStateChanged;
    event EventHandler BoardTitleChanged;
    /// <summary>
    /// Callers should pick a state from GetAllowedBoardViewStates, since not every panel supports
    /// every view state.
    /// </summary>
    void SwitchState(BoardViewState newState);

    /// <summary>
    /// Returns list of ViewStates which are supported by current Board and should be availale for user to switch
    /// </summary>
    /// <returns></returns>
    IEnumerable<BoardViewState> GetAllowedBoardViewStates();

    /// <summary>
    /// Minimal size to show buttons on board
    /// </summary>
    Size MinimalSizeToShowButtons { get; }
  }
}
