using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Factories.Contracts;

namespace DRAREREX.System.Video.Factories.BoardFactory
{
    /// <summary>
    /// Abstract board controller builder
    /// </summary>
    /// <typeparam name="TBoardParams"> Type of board params </typeparam>
    public abstract class AbstractBoardBuilder<TBoardParams> : AbstractBoardBuilder, IBoardControllerBuilder
        where TBoardParams : IBoardParams, new()
    {
        #region Fields

        /// <summary>
        /// Shared with derived builders, which pass them on to the board controllers they create.
        /// </summary>
        protected readonly IVideoMonitorView View;
        protected readonly IVideoControlsFactory VideoFactory;
        /// <summary>
        /// The single board type this builder answers for in IsSupported(BoardType).
        /// </summary>
        private readonly BoardType _type;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Create board builder
        /// </summary>
        /// <param name="view"> Video monitor </param>
        /// <param name="factory"> Controls factory </param>
        /// <param name="type"> Board type </param>
        protected AbstractBoardBuilder(IVideoMonitorView view, IVideoControlsFactory factory, BoardType type)
        {
            // Both are checked at construction so a derived Create never receives a null view or
            // factory.
            View = Guard.ArgumentNotNull(view, nameof(view));
            VideoFactory = Guard.ArgumentNotNull(factory, nameof(factory));

            _type = type;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Is input board settings supported by builder
        /// </summary>
        /// <param name="boardSettings"> Board settings </param>
        /// <returns> Is message supported </returns>
        public bool IsSupported(IFullBoardSettings boardSettings)
        {
            // Matches on the runtime type of the parameters, so parameters of a derived type also
            // match.
            return boardSettings.BoardParams is TBoardParams;
        }

        /// <summary>
        /// Is input board type supported by builder
        /// </summary>
        /// <param name="type"> Board type </param>
        /// <returns> Is message supported </returns>
        public bool IsSupported(BoardType type)
        {
            // Each builder supports exactly one BoardType, fixed by its derived class.
            return type == _type;
        }

        /// <summary>
        /// Create empty board controller
        /// </summary>
        /// <returns> Board that not associated with BL yet </returns>
        public IBoardController Create()
        {
            // The new() constraint on TBoardParams allows default parameters to be built here; the
            // result is the same as calling Create with those settings.
            return Create(new FullBoardSettings(new TBoardParams()));
        }

        /// <summary>
        /// Create board controller on defined settings
        /// </summary>
        /// <param name="boardSettings"> Board settings </param>
        /// <returns> Board controller </returns>
        public abstract IBoardController Create(IFullBoardSettings boardSettings);

        #endregion Methods
    }
}
