namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// Represents parameters for event board instance.
    /// </summary>
    public interface IEventBoardParams : IBoardParams 
    {
        /// <summary>
        /// Applies event filters strictly.
        /// </summary>
        bool StrictFilteringFlag { get; }
    }
}
