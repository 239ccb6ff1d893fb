/*
 * Builds the controller for a stub board: Create asks the factory for a board container, a base
 * board and a base board editor, then passes them with the board params and the view to a new
 * StubBoardController.
 */
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Factories.BoardFactory
{
    public class StubBoardBuilder : AbstractBoardBuilder<StubBoardParams>
    {
        /// <summary>
        /// Skin id that Create passes to the factory for the board's container.
        /// </summary>
        public const string CONTAINER_SKIN_ID = "{BC117580-A2B7-4EEB-9E03-1A6106945542}";

        /// <summary>
        /// Hands the view and factory to the base builder and ties this builder to the Stub board
        /// type.
        /// </summary>
        public StubBoardBuilder(IVideoMonitorView monitorView, IVideoControlsFactory factory)
            : base(monitorView, factory, BusinessLayer.Contracts.LogicalObjects.BoardParams.BoardType.Stub)
        {
        }

        #region IBoardBuilder members
        public override IBoardController Create(BusinessLayer.Contracts.LogicalObjects.BoardParams.IFullBoardSettings boardSettings)
        {
            IBoardContainer container = VideoFactory.CreateBoardContainer(CONTAINER_SKIN_ID, NAME_LABEL_SKIN_ID);
            IBaseBoard baseBoard = VideoFactory.CreateBaseBoard();
            IBaseBoardEditor boardController = VideoFactory.CreateBaseBoardEditor();

            // Only the BoardParams part of the full settings reaches the controller.
            return new StubBoardController(boardSettings.BoardParams, View, container, baseBoard, boardController);
        }
        #endregion
    }
}
