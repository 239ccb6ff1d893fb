/*
 * Declares a status board, a scrolling board with an optional header that has text and a severity
 * state, a sortable title, a footer panel and a back button event.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  public interface IStatusBoard : IScrollBoard
  {
    event EventHandler BackButtonClicked;
    bool ShowHeader { get; set; }
    string HeaderText { get; set; }
    ITitleStatusViewText Title { get; }
    StatusSeverity HeaderState { get; set; }
    IStatusFooterPanel FooterPanel { get; }
    IEnumerable<IGraphicControl> ScrollableControls { get; }
  }
}
