using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;

namespace DRAREREX.System.Video.Factories.Contracts
{
    /// <summary>
    /// Creates a video monitor's board controllers (declared nowhere; written from 128's BoardFactory and the
    /// layout monitor controller that calls it). Null when no board of that type or settings can be built.
    /// </summary>
    public interface IBoardFactory
    {
        IBoardController Create(BoardType boardType);

        IBoardController Create(IFullBoardSettings boardSettings);
    }
}
