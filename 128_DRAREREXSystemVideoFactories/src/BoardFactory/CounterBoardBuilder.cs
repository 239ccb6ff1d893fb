/*
 * Builds counter-board controllers, registered for BoardType.Counter through the base constructor.
 * Create wraps a new counter board and its editor in a container that uses the counter-specific
 * container and name-label skins. It then passes the settings' board params and the shared view to
 * CounterBoardController.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Factories.BoardFactory
{
    public class CounterBoardBuilder : AbstractBoardBuilder<CounterBoardParams>
    {
        #region Constants

        public const string COUNTER_BOARD_NAME_LABEL_SKIN_ID = "{315E25D2-6DC6-4C23-B236-CFC444554961}";
        public const string CONTAINER_SKIN_ID = "{DD77F8A9-75B6-460A-86FB-4B24F0ACD5B0}";

        #endregion

        #region Constructors

        public CounterBoardBuilder(IVideoMonitorView monitorView, IVideoControlsFactory factory)
          : base(monitorView, factory, BoardType.Counter)
        {

        }

        #endregion

        public override IBoardController Create(IFullBoardSettings boardSettings)
        {
            // This uses its own label skin, not the shared NAME_LABEL_SKIN_ID that the event and
            // web builders use.
            var container = VideoFactory.CreateBoardContainer(CONTAINER_SKIN_ID, COUNTER_BOARD_NAME_LABEL_SKIN_ID);
            return new CounterBoardController(boardSettings.BoardParams, View, container, VideoFactory.CreateCounterBoard(), VideoFactory.CreateCounterBoardEditor());
        }
    }
}
