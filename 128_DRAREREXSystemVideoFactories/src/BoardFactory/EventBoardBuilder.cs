/*
 * Builds event-board controllers. Create makes a container from the event container skin and the
 * shared name-label skin, a scrolling event board with its own separate skin, and a new editor. It
 * hands all of them to EventBoardController, together with the settings' board params, the view
 * and the controls factory.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Factories.BoardFactory
{
    public class EventBoardBuilder : AbstractBoardBuilder<EventBoardParams>
    {
        #region Constants
        public const string CONTAINER_SKIN_ID = "{987BBE12-A166-470C-B3EA-3ABDDDE7FAEA}";
        public const string EVENT_SCROLL_BOARD_SKIN_ID = "{3D3BA267-FE21-4EEF-AFB1-3D7DE38FEB30}";
        #endregion Constants

        #region Constructors

        /// <summary>
        /// Registers for BoardType.EventBoard. Requests for that value reach this builder through
        /// BoardFactory.
        /// </summary>
        public EventBoardBuilder(IVideoMonitorView monitorView, IVideoControlsFactory factory)
            : base(monitorView, factory, BoardType.EventBoard)
        {

        }

        #endregion

        public override IBoardController Create(IFullBoardSettings boardSettings)
        {
            var container = VideoFactory.CreateBoardContainer(CONTAINER_SKIN_ID, NAME_LABEL_SKIN_ID);
            var board = VideoFactory.CreateEventBoard(EVENT_SCROLL_BOARD_SKIN_ID);
            // Unlike the counter and web builders, this one also passes VideoFactory itself to the
            // controller, along with the controls already built.
            return new EventBoardController(boardSettings.BoardParams, View, container, board, VideoFactory.CreateEventBoardEditor(), VideoFactory);
        }
    }
}
