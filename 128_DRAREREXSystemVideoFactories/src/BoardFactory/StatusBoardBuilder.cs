/*
 * Builds a controller for a status board. Create gets a container, a status board with a localized
 * title and an editor from the controls factory. It puts the board and the editor into the
 * settings' default view state, then hands them to a new StatusBoardController with the params,
 * the monitor view and the factory itself.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Factories.BoardFactory
{
    public class StatusBoardBuilder : AbstractBoardBuilder<StatusBoardParams>
    {
		public const string CONTAINER_SKIN_ID = "{F6D65AE0-FC60-45E8-951C-A13B6F550E6F}";

        public const string STATUS_BOARD_SKIN_ID = "{8BA095DC-494E-4C42-8632-9013B7637F12}";

        public StatusBoardBuilder(IVideoMonitorView monitorView, IVideoControlsFactory factory)
            :
        base(monitorView, factory, BusinessLayer.Contracts.LogicalObjects.BoardParams.BoardType.StatusBoard)
        {
        }

        public override IBoardController Create(IFullBoardSettings boardSettings)
        {
            // With an as cast, params that are not IStatusBoardParams become null and are passed
            // on to the controller as null.
            var settings = boardSettings.BoardParams as IStatusBoardParams;

            var container = VideoFactory.CreateBoardContainer(CONTAINER_SKIN_ID, NAME_LABEL_SKIN_ID);
            var statusBard = VideoFactory.CreateStatusBoard(STATUS_BOARD_SKIN_ID);
            statusBard.BoardTitle = StringResources.StatusBoardEditor_Title;
            var editPanel = VideoFactory.CreateStatusBoardEditor();

            // The board and its editor start in the same view state before the controller takes
            // them over.
            statusBard.SwitchState(boardSettings.DefaultBoardViewState);
            editPanel.SwitchState(boardSettings.DefaultBoardViewState);

            return new StatusBoardController(settings, View, container, statusBard, editPanel, VideoFactory);
        }
    }
}
