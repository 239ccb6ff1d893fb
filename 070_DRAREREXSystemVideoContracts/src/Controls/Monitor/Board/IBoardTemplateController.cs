/*
 * Declares a disposable controller for named board templates kept per board type, with events for
 * updated template parameters and removed templates.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  public interface IBoardTemplateController : IDisposable
  {
    event DataEventHandler<IBoardParams> TemplateParamsUpdated;
    /// <summary>
    /// The pair carries the board type and the template name, the same two values RemoveTemplate
    /// takes.
    /// </summary>
    event DataEventHandler<Pair<BoardType, string>> TemplateRemoved;

    IEnumerable<string> GetAvailableBoardTemplates(BoardType boardType);
    IBoardParams UpdateBoardParams(BoardType boardType, IBoardParams boardParams);

    void UpdateBoardTemplate(BoardType boardType, IBoardParams boardParams);

    void RemoveTemplate(BoardType boardType, string templateName);
  }
}
