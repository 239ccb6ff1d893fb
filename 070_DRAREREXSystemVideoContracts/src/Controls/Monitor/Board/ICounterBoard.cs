/*
 * Declares a counter board that shows a chart and raises requests for previous, next or
 * current-time data.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  public interface ICounterBoard : IBaseBoard
  {
    event EventHandler PreviousDataRequest;
    event EventHandler NextDataRequest;
    event EventHandler GotoCurrentTimeRequest;
    ICounterBoardChart Chart { get; }
    bool IsNextDataButtonsEnable { get; set; }
  }
}
