using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;

namespace DRAREREX.System.Video.Factories.Contracts
{
    /// <summary>
    /// Builds the board controllers of one board type (declared nowhere; written from 128's board builders and
    /// the BoardFactory that asks each in turn).
    /// </summary>
    public interface IBoardControllerBuilder
    {
        bool IsSupported(IFullBoardSettings boardSettings);

        bool IsSupported(BoardType type);

        IBoardController Create();

        IBoardController Create(IFullBoardSettings boardSettings);
    }
}
