/*
 * Declares a controller whose only member is an event carrying the selected board type.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController
{
    public interface IBoardSelectorController
    {
        event DataEventHandler<BoardType> BoardSelected;
    }
}
