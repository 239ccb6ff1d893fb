/*
 * Two concrete builders that turn board settings into board controllers, one board type each. The
 * base class matches settings by the params type and by the BoardType given here, and its
 * parameterless Create passes fresh default params into the Create overridden here. Each Create
 * asks the shared controls factory for a board container made with the builder's container skin id
 * and a name label skin id, then passes it with the monitor view into a new controller. The alarm
 * builder also creates a scrolling alarm board and an editor, and gives the controller the factory
 * itself.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.Alarm;
using DRAREREX.System.Video.Controls.Monitor.Board;
using DRAREREX.System.Video.Controls.Monitor.Board.Alarm;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Factories.BoardFactory
{
    #region EquipmentBoardBuilder

    /// <summary>
    /// Equipment board controller builder
    /// </summary>
    public class EquipmentBoardBuilder : AbstractBoardBuilder<EquipmentBoardParams>
    {
        #region Constants

        public const string CONTAINER_SKIN_ID = "{8B24C9AC-1C7C-4AD8-8373-05739C43F465}";

        #endregion Constants

        #region Constructors

        public EquipmentBoardBuilder(IVideoMonitorView monitorView, IVideoControlsFactory factory)
            : base(monitorView, factory, BoardType.Equipment)
        {
        }

        #endregion Constructors

        #region Methods

        public override IBoardController Create(IFullBoardSettings boardSettings)
        {
            // The params are cast with "as", so settings whose params are not
            // IEquipmentBoardParams give the controller null; IsSupported(IFullBoardSettings) is
            // the check that keeps settings and builder matched.
            return new EquipmentBoardController(
                boardSettings.BoardParams as IEquipmentBoardParams,
                View,
                VideoFactory.CreateBoardContainer(CONTAINER_SKIN_ID, NAME_LABEL_SKIN_ID));
        }

        #endregion Methods
    }

    #endregion EquipmentBoardBuilder

    #region AlarmBoardBuilder

    /// <summary>
    /// Alarm board controller builder
    /// </summary>
    public class AlarmBoardBuilder : AbstractBoardBuilder<AlarmBoardParams>
    {
        #region Constants

        public const string CONTAINER_SKIN_ID = "{2DD78F39-B83F-495E-86EB-8D13A44F9A3E}";
        public const string SCROLL_BOARD_SKIN_ID = "{74B58EC0-B180-48B6-ACB1-3FEDA38523E7}";

        #endregion Constants

        #region Public

        /// <summary>
        /// Create builder
        /// </summary>
        public AlarmBoardBuilder(IVideoMonitorView monitorView, IVideoControlsFactory factory)
            : base(monitorView, factory, BoardType.AlarmBoard)
        {
        }

        public override IBoardController Create(IFullBoardSettings boardSettings)
        {
            // As with the equipment builder, params of another type become null here rather than
            // throwing.
            var p = boardSettings.BoardParams as IAlarmBoardParams;

            var boardContainer = VideoFactory.CreateBoardContainer(CONTAINER_SKIN_ID, NAME_LABEL_SKIN_ID);

            var board = VideoFactory.CreateAlarmBoard(SCROLL_BOARD_SKIN_ID);

            // The localized title is set on the board before the controller receives it.
            board.BoardTitle = StringResources.AlarmBoardEditor_Title;

            var editor = VideoFactory.CreateAlarmBoardEditor();

            // The controller also receives the same controls factory this builder uses.
            return new AlarmBoardController(p, View, boardContainer, board, editor, VideoFactory);
        }

        #endregion Public
    }

    #endregion AlarmBoardBuilder
}
