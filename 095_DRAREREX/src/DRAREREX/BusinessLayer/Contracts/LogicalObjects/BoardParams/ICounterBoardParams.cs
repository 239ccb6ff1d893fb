using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// Represents information about the applied filters within the Counter board.
    /// </summary>
    public interface ICounterBoardParams : IBoardParams
    {
        /// <summary>
        /// Multiplier for the counted value.
        /// </summary>
        int Factor { get; set; }
        /// <summary>
        /// Period over which counts are averaged.
        /// </summary>
        AveragingIntervalType AveragingIntervalType { get; set; }
    }
}
