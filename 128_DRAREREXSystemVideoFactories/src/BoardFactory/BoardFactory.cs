/*
 * Picks a board controller builder for a board type or for saved board settings, and lets it
 * create the controller. The constructor stores the view and model, then builds a fixed list of
 * seven builders that all share the same view and controls factory. Only the message builder also
 * gets the model. Both Create overloads scan that list in order and use the first builder whose
 * IsSupported accepts the input, so list order settles any overlap. If no builder matches, null is
 * returned instead of a controller.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Factories.BoardFactory
{
    public class BoardFactory : IBoardFactory
    {
        #region Fields

        private IList<IBoardControllerBuilder> _builders;
        private readonly IVideoMonitorView _view;
        private readonly IVideoMonitorModelProxy _model;

        #endregion

        #region Constructors

        public BoardFactory(IVideoMonitorView view, IVideoControlsFactory factory, IVideoMonitorModelProxy model)
        {
            _view = Guard.ArgumentNotNull(view, "view");
            _model = Guard.ArgumentNotNull(model, "model");

            // This runs after _view and _model are assigned because the builders below read those
            // fields.
            initializeBuilders(factory);
        }
        #endregion

        #region Implementation of IBoardFactory
        public IBoardController Create(BoardType boardType)
        {
            var builder = _builders.FirstOrDefault(b => b.IsSupported(boardType));
            return builder == null ? null : builder.Create();
        }

        public IBoardController Create(IFullBoardSettings boardSettings)
        {
            var builder = _builders.FirstOrDefault(b => b.IsSupported(boardSettings));
            return builder == null ? null : builder.Create(boardSettings);
        }
        #endregion

        #region Initialize Builders

        private void initializeBuilders(IVideoControlsFactory factory)
        {
            _builders = new IBoardControllerBuilder[]
                {
                    new AlarmBoardBuilder(_view, factory),
                    new CounterBoardBuilder(_view, factory),
                    new EventBoardBuilder(_view, factory),
                    new StatusBoardBuilder(_view, factory),
                    new MessageBoardBuilder(_model, _view, factory),
                    new WebBoardBuilder(_view, factory),
                    new EquipmentBoardBuilder(_view, factory)
                };
        }

        #endregion  Initialize Builders
    }
}
