/*
 * Raises MouseSingleClick for a left click only after the system double-click time has passed
 * without a double-click, so single and double clicks can be told apart. A qualifying click stores
 * its point and a deadline, and the deadline is checked on each PrepareSceneExecuted event of the
 * animation view. When allowed, the observer switches that view's animation on while a click is
 * pending and off once it clears. A double-click, a move or a resize of the view cancels the
 * pending click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls
{
    public class MouseSingleClickObserver
    {
        /// <summary>
        /// A click counts only if the release lies less than 2 pixels from the press on each axis,
        /// meaning an offset of 0 or 1.
        /// </summary>
        private const int POINT_CLICK_DELTA = 2;
        
        private IGraphicControl _view;
        private IGraphicControl _animationView;

        private bool _isAnimationStateChangingAllowed;
        /// <summary>
        /// DateTime.MinValue means no click is pending.
        /// </summary>
        private DateTime _waitDoubleClickTill = DateTime.MinValue;
        private Point _lastMouseClickPoint;
        private bool _wasMouseDown;
        private Point _mouseDownLocation;

        public void Start(IGraphicControl view, IGraphicControl animationView, bool animationStateChangingAllow)
        {
            // Stopping first drops any earlier subscriptions, so Start can be called again without
            // handlers firing twice.
            Stop();

            _view = Guard.ArgumentNotNull(view, nameof(view));
            _animationView = Guard.ArgumentNotNull(animationView, nameof(view));
            _isAnimationStateChangingAllowed = animationStateChangingAllow;
            subscribeToViewEvents();
        }

        public void Stop()
        {
            // Cleared before unsubscribing because setDoubleClickWaitingTill needs _animationView
            // still set to switch its animation off.
            setDoubleClickWaitingTill(false);
            unsubscribeFromViewEvents();
        }

        private void subscribeToViewEvents()
        {
            _view.LocationChanged += view_SizeOrLocationChanged;
            _view.ClientSizeChanged += view_SizeOrLocationChanged;
            _view.MouseDown += view_MouseDown;
            _view.MouseUp += view_MouseUp;
            _view.MouseClick += view_MouseClick;
            _view.MouseDoubleClick += view_MouseDoubleClick;
            _animationView.PrepareSceneExecuted += animationView_PrepareSceneExecuted;
        }

        private void unsubscribeFromViewEvents()
        {
            if (_view != null)
            {
                _view.LocationChanged -= view_SizeOrLocationChanged;
                _view.ClientSizeChanged -= view_SizeOrLocationChanged;
                _view.MouseDown -= view_MouseDown;
                _view.MouseUp -= view_MouseUp;
                _view.MouseClick -= view_MouseClick;
                _view.MouseDoubleClick -= view_MouseDoubleClick;
                _view = null;
            }

            if (_animationView != null)
            {
                _animationView.PrepareSceneExecuted -= animationView_PrepareSceneExecuted;
                _animationView = null;
            }
        }

        private void view_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                _wasMouseDown = false;
        }

        private void view_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _wasMouseDown = true;
                _mouseDownLocation = e.Location;
            }
        }

        private void view_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            // Needs _wasMouseDown, which a left press sets and a left release clears, plus the
            // press-to-release distance check.
            if (e.Button == MouseButtons.Left && _wasMouseDown && 
                Math.Abs(_mouseDownLocation.X - e.Location.X) < POINT_CLICK_DELTA &&
                Math.Abs(_mouseDownLocation.Y - e.Location.Y) < POINT_CLICK_DELTA)
            {
                _lastMouseClickPoint = e.Location;
                setDoubleClickWaitingTill(true);
            }
        }

        private void view_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                setDoubleClickWaitingTill(false);
            }
        }

        private void view_SizeOrLocationChanged(object sender, EventArgs e)
        {
            setDoubleClickWaitingTill(false);
        }

        private void animationView_PrepareSceneExecuted(object sender, EventArgs e)
        {
            // Polled on every scene preparation. Once the deadline passes with no double-click,
            // the pending state is cleared before the event is raised, so the click is reported
            // once.
            if (_waitDoubleClickTill != DateTime.MinValue)
            {
                if (DateTime.Now > _waitDoubleClickTill)
                {
                    setDoubleClickWaitingTill(false);
                    onMouseSingleClick(_lastMouseClickPoint);
                }
            }
        }

        private void setDoubleClickWaitingTill(bool setNow)
        {
            if (_isAnimationStateChangingAllowed && _animationView != null)
            {
                _animationView.IsAnimationActive = setNow;
            }
            // The deadline comes from the system double-click time; for example, 500 ms sets it
            // 500 ms from now.
            _waitDoubleClickTill = setNow ? DateTime.Now.AddMilliseconds(SystemInformation.DoubleClickTime) : DateTime.MinValue;
        }

        public event DataEventHandler<Point> MouseSingleClick;

        private void onMouseSingleClick(Point mousePoint)
        {
            CallHelper.Call(MouseSingleClick, this, mousePoint);
        }
    }
}
