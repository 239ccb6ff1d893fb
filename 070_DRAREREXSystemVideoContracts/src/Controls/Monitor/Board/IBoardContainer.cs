/*
 * Declares the selectable frame that hosts a board widget, with header buttons for frame
 * navigation and zoom, an event count kept as text, edit mode settings, and events asking to edit
 * or remove the board.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  public interface IBoardContainer : IWidget, ISelectableControl
  {
    event EventHandler RemoveBoardRequested;
    event EventHandler EditBoardRequested;
    string NumberOfEvents { get; set; }
    ISimpleButton ToPreviousFrame { get; set; }
    ISimpleButton ToNextFrame { get; set; }
    ISimpleButton ZoomInButton { get; }
    ISimpleButton ZoomOutButton { get; }
    IBaseBoard Board { get; set; }
    void SetEditModeAndAllowedHide(bool edit, bool allow);

    /// <summary>
    /// Updates sate of header depending on allowed state of board
    /// </summary>
    /// <param name="allowedStates"></param>
    void SetAllowedViewStates(IEnumerable<BoardViewState> allowedStates);
    /// <summary>
    /// Takes two boards, one for viewing and one for editing, both typed only as the base board
    /// contract.
    /// </summary>
    void InitBoard(IBaseBoard board, IBaseBoard boardEditor);
  }
}
