using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// Represents parameters for status board instance.
    /// </summary>
    public interface IStatusBoardParams : IBoardParams
    {
        /// <summary>
        /// When true, servers without problems are hidden.
        /// </summary>
        bool ShowOnlyProblemServers { get; }
        /// <summary>
        /// Servers shown on the board.
        /// </summary>
        IEnumerable<string> SelectedServerList { get; }
        /// <summary>
        /// Point to the selected server.
        /// </summary>
        string DefaultServer { get; }
    }
}
