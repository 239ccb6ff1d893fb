using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using Newtonsoft.Json;

namespace DRAREREX.BusinessLayer.LogicalObjects.BoardParams
{
    /// <summary>
    /// Written from its callers (FullBoardSettings, 119's StatusBoardController, 128's StatusBoardBuilder): the selected
    /// filters of the server's message are the servers shown on the board.
    /// </summary>
    [Serializable]
    public class StatusBoardParams : BoardParams, IStatusBoardParams
    {
        public bool ShowOnlyProblemServers { get; private set; }
        public IEnumerable<string> SelectedServerList { get; private set; }
        public string DefaultServer { get; private set; }

        public override BoardType BoardType => BoardType.StatusBoard;

        public StatusBoardParams()
            : this(false, string.Empty, new List<string>(), false, string.Empty)
        { }

        [JsonConstructor]
        public StatusBoardParams(bool hidePanel, string name, IEnumerable<string> selectedServerList, bool showOnlyProblemServers, string defaultServer)
        {
            HidePanel = hidePanel;
            Name = name;
            SelectedServerList = selectedServerList?.ToList() ?? new List<string>();
            ShowOnlyProblemServers = showOnlyProblemServers;
            DefaultServer = defaultServer;
        }
    }
}
