/*
 * Board controller that wraps a board and an editor supplied by the caller. Its board parameters
 * are read back from the editor's panel flag and name. Applied parameters push their name into the
 * editor and the board title.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    public class StubBoardController : AbstractBoardController
    {
        public StubBoardController(IBoardParams param, IVideoMonitorView monitorView, IBoardContainer container, IBaseBoard board, IBaseBoardEditor editor)
            : base(param, monitorView, container)
        {
            _board = board;
            _editor = editor;
            // The supplied board and editor become the controller's content as soon as it is
            // built.
            SetContent(board, editor);
        }

        protected override IBoardParams BoardParams
        {
            // A new parameter object is built on every read, so it reflects the editor's current
            // values.
            get { return new StubBoardParams(_editor.HidePanel, _editor.BoardName); }
        }

        protected override void ApplyBoardParams(IBoardParams boardParams)
        {
            // The incoming parameters are first passed through the template controller for this
            // board type, and only the result is applied.
            boardParams = TemplateController.UpdateBoardParams(BoardType, boardParams);
            base.ApplyBoardParams(boardParams);

            _editor.BoardName = boardParams.Name;
            IBoardParams stubParams = boardParams;
            // The title changes only for a non-empty name; an empty name still reaches the editor
            // through the assignment above.
            if (stubParams != null && !string.IsNullOrEmpty(stubParams.Name))
            {
                _editor.BoardName = stubParams.Name;
                _board.BoardTitle = stubParams.Name;
            }
        }

        private IBaseBoardEditor _editor;
        private IBaseBoard _board;
    }
}
