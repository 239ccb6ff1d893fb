/*
 * Board that hosts an embedded web browser control, or a centred error image when the created
 * browser reports itself empty. Setting UrlAddress loads a local file as HTML or navigates to a
 * URL, and shows any exception text in a label instead. Browser visibility is recomputed from four
 * inputs: suspension, the allow-content flag, open drop-downs and the monitor rectangle. It is
 * recomputed whenever one of these or the board size changes, and the browser shows only when the
 * board lies wholly inside that rectangle.
 */
using System;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls;
    using DRAREREX.Framework.UI.GraphicControls;
    using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using IO = global::System.IO;
    using DRAREREX.Framework.Utility.CustomUIA;

    public class WebBoard : BaseBoard, IWebBoard
    {
        private const string ERROR_IMAGE_SKIN_ID = "{E2A846B6-D4DB-4EEC-A5F2-8A116708FE4C}";

        private readonly IWinFormsControlAdapter<IWebBrowserControl> _webControlAdapter;
        /// <summary>
        /// Shows the exception text when a URL assignment fails; a successful assignment hides it.
        /// </summary>
        private readonly Label _message = new Label(null);

        private bool _isVisibilityUpdateSuspended;
        private bool _isAllowContentVisible = true;
        private bool _isAnyDropDownVisible;
        /// <summary>
        /// Root coordinates the board must fit inside for the browser to show. The empty default
        /// lets only a zero-size board at the root origin pass.
        /// </summary>
        private Rectangle _monitorRect;

        /// <summary>
        /// Resolved through the adapter on every access, not cached.
        /// </summary>
        private IWebBrowserControl _browser { get { return _webControlAdapter.Adaptee.Control.As<IWebBrowserControl>(); } }

        public WebBoard(IGraphicControlRenderer renderer, IUIControlsFactory factory, WebEngine engine)
			: base(renderer, factory)
		{
            BoardTitle = StringResources.WebBoardEditor_Title;
            
			Controls.Add(_message);
			SpringLayout.SetConstraint(Edge.Left, _message, 10, Edge.Left, this);
			SpringLayout.SetConstraint(Edge.Right, _message, -10, Edge.Right, this);
			SpringLayout.SetConstraint(Edge.Top, _message, 10, Edge.Top, this);

            // The adapter starts hidden and stays hidden until updateVisibility or a URL
            // assignment shows it.
            _webControlAdapter = factory.CreateWinFormsControlAdapter(factory.CreateWebBrowserControl(engine));
            _webControlAdapter.IsVisible = false;
            // When the browser is empty the adapter is never added to Controls; only the error
            // image is.
            if (!_browser.IsEmpty)
            {
                Controls.Add(_webControlAdapter);
                SpringLayout.SetConstraint(Edge.Top, _webControlAdapter, 1, Edge.Top, this);
                SpringLayout.SetConstraint(Edge.Bottom, _webControlAdapter, -8, Edge.Bottom, this);
                SpringLayout.SetConstraint(Edge.Left, _webControlAdapter, 8, Edge.Left, this);
                SpringLayout.SetConstraint(Edge.Right, _webControlAdapter, -8, Edge.Right, this);
            }
            else
            {
                var image = factory.CreateImageBox(ERROR_IMAGE_SKIN_ID);
                Controls.Add(image);
                SpringLayout.SetConstraint(Edge.HorizontalCenter, image, 0, Edge.HorizontalCenter, this);
                SpringLayout.SetConstraint(Edge.VerticalCenter, image, 0, Edge.VerticalCenter, this);
            }
		}

        /// <summary>
        /// Both events forward straight to the adaptee, so subscribers get its string data
        /// directly.
        /// </summary>
        public event DataEventHandler<string> Click { add { _webControlAdapter.Adaptee.Click += value; } remove { _webControlAdapter.Adaptee.Click -= value; } }

        public event DataEventHandler<string> DoubleClick { add { _webControlAdapter.Adaptee.DoubleClick += value; } remove { _webControlAdapter.Adaptee.DoubleClick -= value; } }
        
        public void AnyDropDownVisible(bool visible)
        {
            _isAnyDropDownVisible = visible;
            updateVisibility();
        }

        public void SetMonitorRect(Rectangle rect)
        {
            _monitorRect = rect;
            updateVisibility();
        }

        public void NavigateBack()
        {
            _webControlAdapter.Adaptee.NavigateBack();
        }

        public void NavigateForward()
        {
            _webControlAdapter.Adaptee.NavigateForward();
        }

        public void AllowContentVisible(bool show)
        {
            _isAllowContentVisible = show;
            updateVisibility();
        }

        /// <summary>
        /// While suspended, every visibility recompute is skipped; resuming runs one to catch up
        /// with changes made in the meantime.
        /// </summary>
        public void SuspendVisibilityUpdate(bool suspend)
        {
            _isVisibilityUpdateSuspended = suspend;
            if (!suspend) updateVisibility();
        }

        public override IEnumerable<BoardViewState> GetAllowedBoardViewStates()
        {
            // A fresh empty list on each call, so this board offers no view states.
            return new List<BoardViewState>();
        }

        public string ScriptPath { set { _browser.ScriptPath = value; } }

        public string UrlAddress
        {
            set
            {
                // An empty string leaves the current page untouched.
                if (value != string.Empty)
                {
                    try
                    {
                        if (value.StartsWith("file://"))
                        {
                            _browser.Html = IO.File.ReadAllText(value.Substring(7));
                        }
                        else if (value.StartsWith("http://") || value.StartsWith("https://"))
                        {
                            _browser.Url = new Uri(value);
                        }
                        else
                        {
                            _browser.Url = new Uri("http://" + value);
                        }
                        // Shows the browser only when the visibility rules allow it. The monitor
                        // area is set only when a zoom finishes, so until then it is not checked.
                        if (_monitorRect.IsEmpty && !_isVisibilityUpdateSuspended)
                            _webControlAdapter.IsVisible = _isAllowContentVisible && !_isAnyDropDownVisible;
                        else
                            updateVisibility();
                        _message.IsVisible = false;

                    }
                    catch (Exception exception)
                    {
                        // On failure the browser is hidden and the exception's message is shown in
                        // its place.
                        _webControlAdapter.IsVisible = false;
                        _message.IsVisible = true;
                        _message.Text = exception.Message;
                    }
                }
            }
        }

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            // Size is part of the containment test, so a resize can show or hide the browser.
            updateVisibility();
        }

        /// <summary>
        /// Example: with a monitor rect of 800×600 at (0,0) and the board's origin at root
        /// (100,50), a 400×300 board ends at (500,350) and is shown; at 750 wide it reaches 850 and
        /// is hidden.
        /// </summary>
        private void updateVisibility()
        {
            if (!_isVisibilityUpdateSuspended)
            {
                var isVisible = false;
                if (!_browser.IsEmpty && _isAllowContentVisible && !_isAnyDropDownVisible)
                {
                    var position = this.ClientPointToRoot(new Point(0, 0));
                    isVisible = position.X >= _monitorRect.X &&
                        position.Y >= _monitorRect.Top &&
                        position.X + Width <= _monitorRect.Right &&
                        position.Y + Height <= _monitorRect.Bottom;
                }
                _webControlAdapter.IsVisible = isVisible;
            }
        }
	}
}
