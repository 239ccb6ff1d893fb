/*
 * Declares a status board header with a style, text, a severity state and a back button event.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  public interface IStatusBoardHeader : IWidget
  {
    IStatusBoardHeaderStyle Style { get; set; }
    event EventHandler BackButtonClicked;
    string Text { get; set; }
    StatusSeverity CurrentState { get; set; }
  }

  /// <summary>
  /// Gives the header its red, yellow and green status colours.
  /// </summary>
  public interface IStatusBoardHeaderStyle
  {
    Color RedStatusColor { get; }
    Color YellowStatusColor { get; }
    Color GreenStatusColor { get; }
  }
}
