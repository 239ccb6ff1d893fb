/*
 * Keeps the perimeter navigation button horizontally centred in the video channel view and turns
 * left-button drags on it into horizontal moves for a dewarp controller. The position is
 * recomputed when the view is built, when its client size changes and when the alert preview shows
 * or hides, and it is never placed left of the alert control's right edge. A drag runs MouseDown,
 * then MouseMove, then MouseUp: MouseDown starts capture, each MouseMove sends the X change since
 * the previous event, and MouseUp ends capture. SetDewarpController must be called before a drag
 * starts, because MouseMove sends its moves to that controller.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using Framework.BaseUtils;
    using Framework.UI.Contracts.GraphicControls.Button;
    using Framework.UI.Contracts.GraphicControls.VideoChannel;
    using Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
    using Framework.Utility;

    public class PerimeterNavigationController : Contracts.GraphicControls.IPerimeterNavigationController
    {
        /// <summary>
        /// Scales the pointer's horizontal change before it is passed to the dewarp controller, so
        /// a 7-pixel drag becomes a 14-pixel move.
        /// </summary>
        private const int DRAG_SPEED_MULTIPLIER = 2;
        /// <summary>
        /// Fraction of the view width where the button's centre is placed; 0.5 puts it at the
        /// middle.
        /// </summary>
        private const float NAVIGATION_RELATIVE_POSITION = 0.5f;

        private readonly IVideoChannelElementsView _view;
        private readonly ISimpleButton _perimeterNavigationControl;

        /// <summary>
        /// Pointer position at the previous MouseDown or MouseMove during a drag; each move is
        /// measured from here.
        /// </summary>
        private Point _lastMouseDownPosition = Point.Empty;

        private bool isMouseCaptured;
        private IDewarpController _dewarpController;

        /// <summary>
        /// The control the button must not overlap: the alert preview while it is visible,
        /// otherwise the alert button.
        /// </summary>
        private Contracts.GraphicControls.IGraphicControl leftControl
        {
            get
            {
                Contracts.GraphicControls.IGraphicControl result = _view.AlertButton;
                if (_view.AlertPreview.IsVisible)
                {
                    result = _view.AlertPreview;
                }

                return result;
            }
        }

        private int availableScrollSpace => _view.Width;
        /// <summary>
        /// Smallest X the button may take, so it starts no further left than the right edge of the
        /// current left control.
        /// </summary>
        private int leftScrollPosition => leftControl.Bounds.Right;

        public PerimeterNavigationController(IVideoChannelElementsView view)
        {
            _view = Guard.ArgumentNotNull(view, nameof(view));
            _perimeterNavigationControl = _view.PerimeterNavigation;
            subscribeControl();
            subscribeView();
            // Places the button once at construction, since the size and visibility events only
            // fire on later changes.
            updateControlPosition();
        }

        public void SetDewarpController(IDewarpController dewarpController)
        {
            _dewarpController = dewarpController;
        }

        #region IDisposable

        public void Dispose()
        {
            unsubscribeView();
            unsubscribeControl();
        }

        #endregion

        public void SetNavigationVisibility(bool isVisible)
        {
            _perimeterNavigationControl.IsVisible = isVisible;
        }

        #region View

        private void unsubscribeView()
        {
            // Unsubscribes the same two handlers that subscribeView added, so the view no longer
            // calls back into this controller after Dispose.
            _view.ClientSizeChanged -= view_ClientSizeChanged;
            _view.AlertPreview.VisibleChanged -= alertPreview_VisibleChanged;
        }

        private void subscribeView()
        {
            _view.ClientSizeChanged += view_ClientSizeChanged;
            _view.AlertPreview.VisibleChanged += alertPreview_VisibleChanged;
        }

        private void alertPreview_VisibleChanged(object sender, EventArgs e)
        {
            updateControlPosition();
        }

        private void view_ClientSizeChanged(object sender, EventArgs e)
        {
            updateControlPosition();
        }

        #endregion

        #region Control

        private void unsubscribeControl()
        {
            if (_perimeterNavigationControl == null)
            {
                return;
            }

            _perimeterNavigationControl.MouseDown -= perimeterNavigationControl_MouseDown;
            _perimeterNavigationControl.MouseUp -= perimeterNavigationControl_MouseUp;
            _perimeterNavigationControl.MouseMove -= perimeterNavigationControl_MouseMove;
        }

        private void subscribeControl()
        {
            if (_perimeterNavigationControl == null)
            {
                return;
            }

            _perimeterNavigationControl.MouseDown += perimeterNavigationControl_MouseDown;
            _perimeterNavigationControl.MouseUp += perimeterNavigationControl_MouseUp;
            _perimeterNavigationControl.MouseMove += perimeterNavigationControl_MouseMove;
        }

        /// <summary>
        /// Ends the drag on any button release, not only the left one.
        /// </summary>
        private void perimeterNavigationControl_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            isMouseCaptured = false;
            _lastMouseDownPosition = Point.Empty;
        }

        private void perimeterNavigationControl_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // Only the left button starts a drag; other buttons leave the capture state unchanged.
            if (e.Button == MouseButtons.Left)
            {
                e.Trapped = true;
                isMouseCaptured = true;
                _lastMouseDownPosition = e.Location;
            }
        }

        private void perimeterNavigationControl_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            if (!isMouseCaptured)
            {
                return;
            }

            // The change is relative to the previous event, not to the press point: going from X
            // 100 to X 107 gives a delta of 7 and a move of (14, 0).
            var delta = e.Location.X - _lastMouseDownPosition.X;

            _dewarpController.ExecuteMove(new Point(delta * DRAG_SPEED_MULTIPLIER, 0));

            // Moving the reference point forward keeps each move incremental, so the same distance
            // is not sent twice.
            _lastMouseDownPosition = e.Location;
        }

        #endregion

        private void updateControlPosition()
        {
            // Centres the button on the view, for example a view 800 wide and a button 40 wide
            // give 400 - 20 = 380; Convert.ToInt32 rounds halves to even, so a width of 801 gives
            // 400.
            var screen = Convert.ToInt32(NAVIGATION_RELATIVE_POSITION * availableScrollSpace) - _perimeterNavigationControl.Width / 2;
            // Clamps to the left control: with the 380 above and an alert control ending at 420,
            // the button is moved to 420.
            if (screen < leftScrollPosition)
            {
                screen = leftScrollPosition;
            }
            
            _perimeterNavigationControl.Location = new Point(screen, _perimeterNavigationControl.Location.Y);
        }
    }
}
