using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// Represents parameters for board instance.
    /// </summary>
    public interface IBoardParams
    {
        /// <summary>
        /// Hides the board's control panel.
        /// </summary>
        bool HidePanel { get; set; }

        /// <summary>
        /// Opens the board's layout when an event the board shows comes in.
        /// </summary>
        bool OpenLayoutFlag { get; set; }

        /// <summary>
        /// Event filters applied to the board.
        /// </summary>
        IEnumerable<EventFilterQuery> EventQueries { get; }

        /// <summary>
        /// Board caption.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Read only; fixed by the params type.
        /// </summary>
        BoardType BoardType { get; }
        /// <summary>
        /// Compares by board content rather than by reference.
        /// </summary>
        bool Equals(IBoardParams other);
    }
}
