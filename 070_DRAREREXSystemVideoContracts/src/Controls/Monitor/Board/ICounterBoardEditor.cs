/*
 * Declares the counter board editor, which adds an averaging interval type and an integer factor,
 * each with its own change event.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  public interface ICounterBoardEditor : IBaseFilterBoardEditor
  {
    event EventHandler AveragingIntervalChanged;
    event EventHandler AveragingIntervalFactorChanged;
    AveragingIntervalType Interval { get; set; }
    int Factor { get; set; }
  }
}
