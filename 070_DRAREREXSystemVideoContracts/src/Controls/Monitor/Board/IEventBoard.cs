/*
 * Declares an event board, a scrolling board with scroll-up and more-events buttons and an event
 * for performed scrolls.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  public interface IEventBoard : IScrollBoard
  {
    ISimpleButton ScrollUpButton { get; }
    ISimpleButton MoreEventsButton { get; }
    event EventHandler ScrollPerformed;
    void SetMoreEventButtonsVisibility(bool shouldBeVisible);
  }
}
