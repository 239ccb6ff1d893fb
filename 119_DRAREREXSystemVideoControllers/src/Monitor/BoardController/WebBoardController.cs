/*
 * Puts a web board and its editor on a monitor, passing the board's object clicks and double
 * clicks to the base controller and pausing the board's visibility updates while the monitor
 * zooms. Parameters come in through ApplyBoardParams, which fills both board and editor, and go
 * out through BoardParams, built from the editor's current fields. Events are wired only when a
 * board container is present, and Dispose unwires them under the same condition.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.Zoom;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController
{
    public class WebBoardController : AbstractBoardController
    {
        #region Fields

        private readonly IWebBoardEditor _editor;
        private readonly IWebBoard _board;

        #endregion

        #region Init

        public WebBoardController(IBoardParams param, IVideoMonitorView monitorView, IBoardContainer container, IWebBoard board, IWebBoardEditor editor)
            : base(param, monitorView, container)
        {
            _board = board;
            _editor = editor;
            // Without a container, no click or zoom handlers are attached.
            if (BoardContainer != null)
            {
                _board.Click += board_HtmlObjectClicked;
                _board.DoubleClick += board_HtmlObjectDoubleClicked;

                MonitorView.MonitorZoomController.ZoomProcessStarted += monitorZoomController_ZoomProcessStarted;
                MonitorView.MonitorZoomController.ZoomProcessFinished += monitorZoomController_ZoomProcessFinished;
            }
            // Board and editor are both handed over as content after the wiring.
            SetContent(board, editor);
        }

        public override void Dispose()
        {
            // Mirrors the constructor's condition so only handlers that were attached get removed;
            // base disposal runs last.
            if (BoardContainer != null)
            {
                _board.Click -= board_HtmlObjectClicked;
                _board.DoubleClick -= board_HtmlObjectDoubleClicked;

                MonitorView.MonitorZoomController.ZoomProcessStarted -= monitorZoomController_ZoomProcessStarted;
                MonitorView.MonitorZoomController.ZoomProcessFinished -= monitorZoomController_ZoomProcessFinished;
            }

            base.Dispose();
        }

        #endregion

        #region Properties

        protected override IBoardParams BoardParams
        {
            get
            {
                // A new params object is built from the editor on each read, so values edited
                // there but not yet applied are included.
                return new WebBoardParams(_editor.HidePanel, _editor.BoardName, _editor.UrlAddress, _editor.Engine, _editor.ScriptPath);
            }
        }

        #endregion

        protected override void ApplyBoardParams(IBoardParams boardParams)
        {
            // Template updates come first so that both the base and the board see the adjusted
            // params.
            boardParams = TemplateController.UpdateBoardParams(BoardType, boardParams);

            base.ApplyBoardParams(boardParams);

            _editor.BoardName = boardParams.Name;

            // The title defaults to the localized editor title and is replaced by the params' name
            // when they are web params with a non-empty name.
            _board.BoardTitle = StringResources.WebBoardEditor_Title;

            if (boardParams is IWebBoardParams p)
            {
                // Each value is written to both board and editor so the two stay equal.
                _board.UrlAddress = _editor.UrlAddress = p.UrlAddress;
                _board.ScriptPath = _editor.ScriptPath = p.ScriptPath;

                if (!string.IsNullOrEmpty(p.Name))
                {
                    _editor.BoardName = p.Name;
                    _board.BoardTitle = p.Name;
                }
            }
        }

        private void monitorZoomController_ZoomProcessStarted(object o, DataEventArgs<ZoomStep> e)
        {
            _board.SuspendVisibilityUpdate(true);
        }

        private void monitorZoomController_ZoomProcessFinished(object o, DataEventArgs<ZoomStep> e)
        {
            // The board gets the new monitor bounds before visibility updates resume, so those
            // updates use the rectangle after the zoom.
            _board.SetMonitorRect(MonitorView.Bounds);
            _board.SuspendVisibilityUpdate(false);
        }

        #region Web board events

        private void board_HtmlObjectClicked(object sender, DataEventArgs<string> e)
        {
            OnObjectClicked(e.Data);
        }

        private void board_HtmlObjectDoubleClicked(object sender, DataEventArgs<string> e)
        {
            OnObjectDoubleClicked(e.Data);
        }

        #endregion
    }
}
