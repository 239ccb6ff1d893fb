using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// What a board cell shows; numbers are fixed for stored layouts.
    /// </summary>
    [Serializable]
    public enum BoardViewState
    {
        /// <summary>
        /// Explicit values so saved settings keep their meaning if members move.
        /// </summary>
        ImageOnly   = 0,
        TextOnly    = 1,
        ImageAndText = 2,
        /// <summary>
        /// Shows move controls instead of content.
        /// </summary>
        MoveButtons = 3
    }
}
