namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// Represents parameters for message board instance.
    /// </summary>
    public interface IMessageBoardParams : IBoardParams
    {
        /// <summary>
        /// Rules for which messages appear.
        /// </summary>
        MessageBoardRulesParams Rules { get; }
    }
}
