/*
 * Declares the status board editor, where servers are picked from an available list and the board
 * can show only problem servers.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.Monitor.Board
{
  public interface IStatusBoardEditor : IBaseBoardEditor
  {
    event DataEventHandler<string> ServersAddRequested;
    event DataEventHandler<string> ServerRemoved;
    event DataEventHandler<string> ServerFilterRequestChanged;

    bool ShowOnlyProblemServers { get; set; }
    /// <summary>
    /// Takes the available and the selected servers as two sequences of string pairs, plus a
    /// selectFirst flag.
    /// </summary>
    void SetServerList(IEnumerable<Tuple<string, string>> availableServers,
                       IEnumerable<Tuple<string, string>> selectedServers, bool selectFirst);
  }
}
