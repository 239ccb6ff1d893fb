/*
 * Builds a controller for a message board. The constructor gives the monitor view, the controls
 * factory and the message-board type to the base builder and keeps the model proxy. Each Create
 * call asks the factory for a new container, a message board bound to that model and an editor,
 * then wraps them with the board's params in a MessageBoardController.
 */
#region DRAREREX

using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Model;

using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Factories.Contracts;

#endregion

namespace DRAREREX.System.Video.Factories.BoardFactory
{
    public class MessageBoardBuilder : AbstractBoardBuilder<MessageBoardParams>
    {
        /// <summary>
        /// Model proxy kept only so that each message board created in Create gets it.
        /// </summary>
        private readonly IVideoMonitorModelProxy _model;

		public const string CONTAINER_SKIN_ID = "{4F4F2172-D308-4D93-9585-4EE62F02D614}";

        public MessageBoardBuilder(IVideoMonitorModelProxy model, IVideoMonitorView monitorView, IVideoControlsFactory factory)
            :
        base(monitorView, factory, BusinessLayer.Contracts.LogicalObjects.BoardParams.BoardType.MessageBoard)
        {
            _model = model;
        }

        public override IBoardController Create(IFullBoardSettings boardSettings)
        {
            var container = VideoFactory.CreateBoardContainer(CONTAINER_SKIN_ID, NAME_LABEL_SKIN_ID);
            return new MessageBoardController(boardSettings.BoardParams, View, container, VideoFactory.CreateMessageBoard(_model), VideoFactory.CreateMessageBoardEditor());
        }
    }
}
