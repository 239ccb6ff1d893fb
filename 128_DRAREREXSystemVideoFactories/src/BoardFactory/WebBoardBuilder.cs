/*
 * Builds web-board controllers for BoardType.Web. Create reads the board params as IWebBoardParams
 * to choose the engine for a new web board. It then passes those params, the view, a container
 * with the shared name-label skin, the board and a new editor to WebBoardController.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Factories.BoardFactory
{
    public class WebBoardBuilder : AbstractBoardBuilder<WebBoardParams>
    {
        #region Constants
        public const string CONTAINER_SKIN_ID = "{BC117580-A2B7-4EEB-9E03-1A6106945542}";
        #endregion

        #region Constructors

        public WebBoardBuilder(IVideoMonitorView monitorView, IVideoControlsFactory factory)
            : base(monitorView, factory, BoardType.Web)
        {

        }

        #endregion

        public override IBoardController Create(IFullBoardSettings boardSettings)
        {
            var boardParams = boardSettings.BoardParams as IWebBoardParams;
            var container = VideoFactory.CreateBoardContainer(CONTAINER_SKIN_ID, NAME_LABEL_SKIN_ID);
            // If the params are null or are not IWebBoardParams, the cast yields null and the
            // board falls back to WebEngine.Default.
            var board = VideoFactory.CreateWebBoard(boardParams == null ? WebEngine.Default : boardParams.Engine);
            var boardEditor = VideoFactory.CreateWebBoardEditor();
            // This passes the cast result, so the controller receives null whenever the cast in
            // Create failed.
            return new WebBoardController(boardParams, View, container, board, boardEditor);
        }
    }
}
