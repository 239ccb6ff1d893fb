namespace DRAREREX.Framework.UI.Controllers
{
    using global::System.Linq;

    using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.PanelSelector;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Portability;
    using DRAREREX.System.Video.Contracts.Controllers.Monitor.BoardController;

    /// <summary>
    /// Контроллер выбора панели.
    /// </summary>
    public partial class BoardSelectorController : IBoardSelectorController
    {
        /// <summary>
        /// Конструктор.
        /// </summary>
        public BoardSelectorController(IBoardSelectorView view)
        {
            // Thumbnails are built in the constructor, so the view must be set before that call.
            _view = Guard.ArgumentNotNull(view, nameof(view));

            initPanelThumbnails();
        }

        /// <summary>
        /// Выбрана доска/панель.
        /// </summary>
        public event DataEventHandler<BoardType> BoardSelected
        {
            // Subscriptions go straight to the view; this controller keeps no handler list of its
            // own.
            add
            {
                _view.BoardSelected += value;
            }

            remove
            {
                _view.BoardSelected -= value;
            }
        }

        /// <summary>
        /// Hands the view every board type once; the view skips types it has no thumbnail for.
        /// </summary>
        private void initPanelThumbnails()
        {
            _view.InitPanelThumbnails(global::System.Enum.GetValues(typeof(BoardType)).Cast<BoardType>().Distinct().ToList());
        }

        #region Fields

        private readonly IBoardSelectorView _view;

        #endregion
    }
}
