/*
 * Puts an EquipmentBoard on a monitor and passes board parameters between it and the base
 * controller. While the board is in edit mode, parameters are read from the board itself;
 * otherwise the ones the controller was built with are reported.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controls.Monitor.Board;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    public class EquipmentBoardController : AbstractBoardController
    {
        #region Fields

        private readonly EquipmentBoard _board;

        #endregion

        #region Init

        public EquipmentBoardController(IEquipmentBoardParams p, IVideoMonitorView monitorView, IBoardContainer boardContainer)
            : base(p, monitorView, boardContainer)
        {
            _board = new EquipmentBoard(MonitorView);
            // The board is set as content with no editor.
            SetContent(_board, null);
        }

        #endregion

        protected override IBoardParams BoardParams
        {
            get
            {
                // While editing, the board's own values win, so edits not yet applied are what
                // callers read.
                if (_board.EditMode)
                {
                    var boardParams = _board.GetBoardParams();

                    return boardParams;
                }

                return InitParams;

            }
        }

        protected override void ApplyBoardParams(IBoardParams boardParams)
        {
            base.ApplyBoardParams(boardParams);

            // The returned task is not awaited; it is passed to
            // CallHelper.AddTaskExceptionLogging. Params of another kind reach the board as null
            // through the as cast.
            CallHelper.AddTaskExceptionLogging(_board.ApplyBoardParams(boardParams as IEquipmentBoardParams));
        }
    }
}
