/*
 * Pairs a board's parameters with the view state the board opens in.
 */
namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    public interface IFullBoardSettings
    {
        IBoardParams BoardParams { get; set; }
        BoardViewState DefaultBoardViewState { get; set; }
    }
}
