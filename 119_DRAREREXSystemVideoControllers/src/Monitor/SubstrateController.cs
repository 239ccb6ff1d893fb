/*
 * Keeps a substrate overlay in a video monitor view positioned around whichever control is
 * selected in the channel container, and starts a drag-and-drop when the overlay's swap window is
 * pressed. The constructor attaches handlers to the view, and selecting a control also attaches
 * handlers to that control and, for a channel view, to its video channel. Every handler ends in
 * setActiveSubstrate, which picks a part by monitoring mode and channel, or in
 * setSubstrateVisibilityAndBounds, which recomputes visibility and the overlay rectangle. The
 * three mutable fields hold the selection state that both paths read.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public class SubstrateController : IDisposable
    {
        /// <summary>
        /// Non-null only while the selected control is an IVideoChannelView; it is looked up
        /// through the view's ChannelCollection and drives which part is chosen and how the bounds
        /// are measured.
        /// </summary>
        private IVideoChannel _videoChannel;
        private ISelectableControl _selectableControl;
        private readonly ISubstrate _substrate;
        private readonly IVideoMonitorView _view;
        /// <summary>
        /// The part of _substrate that is currently activated; it is deactivated before any
        /// replacement is chosen.
        /// </summary>
        private IBaseCustomSubstrate _activeSubstrate;
        private readonly SubstrateToolBarsController _substrateController;

        public SubstrateController(IVideoMonitorView view)
        {
            _view = view;
            _substrate = _view.Substrate;
            _substrateController = new SubstrateToolBarsController(view);

            subscribeToView();
            // Nothing is selected yet, so the visibility rule hides the overlay, but a part that
            // supports the current mode with a null channel is still activated.
            setActiveSubstrate();
        }

        #region IDisposable Members

        public void Dispose()
        {
            unsubscribeFromView();
        }

        #endregion

        private void unsubscribeFromView()
        {
            _substrate.EditingModeSubstrate.SwapWindowMouseDown -= substrate_MouseDown;
            _view.ChannelContainer.LayoutChanged -= view_LayoutChanged;
            _view.ChannelContainer.SelectedControlChanged -= view_SelectedControlChanged;
            _view.ChannelContainer.ControlVisibleBoundsChanged -= view_ChannelContainer_ControlVisibleBoundsChanged;
            _view.MonitoringModeChanged -= view_MonitoringModeChanged;
        }

        private void subscribeToView()
        {
            _substrate.EditingModeSubstrate.SwapWindowMouseDown += substrate_MouseDown;
            _view.ChannelContainer.LayoutChanged += view_LayoutChanged;
            _view.ChannelContainer.SelectedControlChanged += view_SelectedControlChanged;
            _view.ChannelContainer.ControlVisibleBoundsChanged += view_ChannelContainer_ControlVisibleBoundsChanged;
            _view.MonitoringModeChanged += view_MonitoringModeChanged;
        }

        void view_ChannelContainer_ControlVisibleBoundsChanged(object sender, DataEventArgs<ISelectableControl> e)
        {
            // Notifications with no control attached are ignored.
            if (e.Data != null) setSubstrateVisibilityAndBounds();
        }

        /// <summary>
        /// A channel takes priority over a plain control: for a channel its camera is dragged,
        /// otherwise the control itself. When nothing is selected, Trapped is left unchanged.
        /// </summary>
        void substrate_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            if (_videoChannel != null)
            {
                _videoChannel.View.DoDragDrop(_videoChannel.Camera);
                e.Trapped = true;
            }
            else if (_selectableControl != null)
            {
                _selectableControl.DoDragDrop(_selectableControl);
                e.Trapped = true;
            }
        }

        private void view_MonitoringModeChanged(object sender, EventArgs e)
        {
            updateVisibleSubstrate();
        }

        private void view_SelectedControlChanged(object sender, EventArgs e)
        {
            updateVisibleSubstrate();
        }
        
        private void updateVisibleSubstrate()
        {
            // The overlay is hidden first, so a part from the previous mode or selection does not
            // stay on screen while the new one is chosen.
            _substrate.HideAll();
            setSelectableControl(_view.ChannelContainer.SelectedControl);
        }

        private void setSelectableControl(ISelectableControl control)
        {
            if (_selectableControl != control)
            {
                if (_selectableControl != null)
                {
                    unsubscribeFrom(_selectableControl);
                    // This must run before _videoChannel is cleared, because it reads that field
                    // to find the handlers to detach.
                    unsubscribeFromSelectedChannel();
                    
                    _videoChannel = null;
                    _selectableControl = null;
                    _substrateController.SetControl(null);
                }

                if (control != null)
                {
                    _selectableControl = control;
                    subscribeTo(_selectableControl);
                    _substrateController.SetControl(_selectableControl);

                    var channelView = _selectableControl as IVideoChannelView;
                    if (channelView != null)
                    {
                        _videoChannel = _view.ChannelCollection.GetChannelBy(channelView);
                        subscribeToSelectedChannel();
                    }
                }
            }

            // Runs whether or not the selection changed.
            setActiveSubstrate();
        }

        private void setActiveSubstrate()
        {
            if (_activeSubstrate != null)
                _activeSubstrate.Deactivate();

            // _selectableControl and _videoChannel must already reflect the new selection, because
            // the part is chosen by mode and channel and then activated with both.
            _activeSubstrate = getActiveSubstrate();

            if (_activeSubstrate != null)
            {
                _activeSubstrate.IsVisible = true;
                _activeSubstrate.Activate(_selectableControl, _videoChannel);
            }

            // May pass null when no part supports the current mode.
            _substrate.SetActiveSubstrate(_activeSubstrate);
            setSubstrateVisibilityAndBounds();
        }

        private void unsubscribeFromSelectedChannel()
        {
            if (_videoChannel == null) return;

            _videoChannel.StateController.StateChanged -= videoChannel_StateChanged;
            _videoChannel.View.VideoFrame.SizeChanged -= videoFrame_SizeChanged;
        }

        private void subscribeToSelectedChannel()
        {
            if (_videoChannel == null) return;

            _videoChannel.StateController.StateChanged += videoChannel_StateChanged;
            _videoChannel.View.VideoFrame.SizeChanged += videoFrame_SizeChanged;
        }

        private void videoFrame_SizeChanged(object sender, EventArgs e)
        {
            setSubstrateVisibilityAndBounds();
        }

        void videoChannel_StateChanged(object sender, EventArgs e)
        {
            // A state change of the channel can make a different part supported, so the choice is
            // redone from a hidden overlay.
            _substrate.HideAll();
            setActiveSubstrate();
        }

        private void unsubscribeFrom(ISelectableControl control)
        {
            control.LocationChanged -= handleControlChanges;
            control.SizeChanged    -= handleControlChanges;
            control.VisibleChanged -= handleControlChanges;
        }

        private void subscribeTo(ISelectableControl control)
        {
            control.LocationChanged += handleControlChanges;
            control.SizeChanged    += handleControlChanges;
            control.VisibleChanged += handleControlChanges;
        }

        private void handleControlChanges(object sender, EventArgs e)
        {
            setSubstrateVisibilityAndBounds();
        }

        private void setSubstrateVisibilityAndBounds()
        {
            setSubstrateVisibility();

            // The measured size is the channel's video frame if one is known, else the control's
            // client area, replaced by the frame size when the control is a channel view. It stays
            // empty when nothing is selected.
            var size = Size.Empty;
            if (_videoChannel != null)
            {
                size = _videoChannel.View.VideoFrame.Bounds.Size;
            }
            else if (_selectableControl != null)
            {
                size = _selectableControl.ClientSize;
                var view = _selectableControl as IVideoChannelView;
                if (view != null)
                {
                    size = view.VideoFrame.Bounds.Size;
                }
            }

            // In search mode the overlay runs from the video frame's top-left, minus padding, to
            // the container's bottom-right. Example: frame at (100,40) in container coordinates,
            // padding 5 on all sides, container 800x600 gives x=95, y=35, width 705, height 565.
            if (_videoChannel != null && _view.IsSearchingOn)
            {
                var padding = _substrate.GetControlPadding();
                var location = _videoChannel.View.ClientPointToRoot(_videoChannel.View.VideoFrame.Location);
                location = _view.ChannelContainer.RootPointToClient(location);
                var x = location.X - padding.Left;
                var y = location.Y - padding.Top;
                var width = _view.ChannelContainer.Width - x;
                var height = _view.ChannelContainer.Height - y;

                _substrate.Bounds = new Rectangle(x, y, width, height);
            }
            else
            if (size != Size.Empty && _activeSubstrate != null && _selectableControl != null)
            {
                // Normally the overlay is the measured size grown by the active part's padding and
                // placed at the control's origin. Example: origin (200,100), size 320x240, padding
                // 10 on all sides, frame offset 20 gives (190,90,340,280).
                var globalLocation = _selectableControl.ClientPointToParent(new Point(0, 0));
                var padding = _activeSubstrate.GetControlPadding();
                
                var x = globalLocation.X - padding.Left;
                var y = globalLocation.Y - padding.Top;
                var width = size.Width + padding.Horizontal;
                var height = size.Height + padding.Vertical + (_videoChannel == null ? 0 : _videoChannel.View.VideoFrame.Location.Y);

                var isNotEditingMode = _activeSubstrate is IEditingModeSubstrate == false;
                var linkedWindowVisible = _selectableControl is IVideoChannelView linkedWindow &&
                                          linkedWindow.Alignment != LinkedAlignment.None;

                // Linked channel windows in a non-editing part get one overlay spanning the whole
                // linked group instead of just the selected window.
                if (isNotEditingMode && linkedWindowVisible)
                {
                    // for bottom sub correction
                    if ((_selectableControl as IVideoChannelView).BottomChannels.Any()) 
                        width -= padding.Horizontal;

                    //calculate size by left window width
                    IVideoChannelView window = _selectableControl as IVideoChannelView;

                    // Follows only the first left neighbour at each step; x moves to the leftmost
                    // window and each neighbour's width is added.
                    while (window.LeftChannels.Any())
                    {
                        window = _view.ChannelContainer.GetControlBy(window.LeftChannels.First()) as IVideoChannelView;
                        globalLocation = window.ClientPointToParent(new Point(0, 0));
                        x = globalLocation.X - padding.Left;
                        width += window.Width;
                    }

                    //calculate size by right window width
                    window = _selectableControl as IVideoChannelView;

                    // Right neighbours widen the overlay but leave x unchanged.
                    while (window.RightChannels.Any())
                    {
                        window = _view.ChannelContainer.GetControlBy(window.RightChannels.First()) as IVideoChannelView;
                        width += window.Width;
                    }

                    //calclate size by top windows height
                    window = _selectableControl as IVideoChannelView;

                    // The top chain is walked only to find the topmost window; heights are not
                    // summed.
                    while (window.TopChannels.Any())
                    {
                        window = _view.ChannelContainer.GetControlBy(window.TopChannels.First()) as IVideoChannelView;
                    }

                    globalLocation = window.ClientPointToParent(new Point(0, 0));
                    // y is taken from the topmost window, and the bottom walk below starts from
                    // that window, not from the selected one.
                    y = globalLocation.Y - padding.Top;

                    //calclate size by bottom windows height
                    while (window.BottomChannels.Any())
                    {
                        window = _view.ChannelContainer.GetControlBy(window.BottomChannels.First()) as IVideoChannelView;
                    }
                    
                    globalLocation = window.ClientPointToParent(new Point(0, 0));
                    // Height spans from the topmost window's top to the bottommost window's
                    // bottom, plus padding. Example: y=95 from top 100 with padding 5, bottom
                    // window at y=340 with height 240, vertical padding 10 gives
                    // 340-95+240+10=495.
                    height = globalLocation.Y - y + window.Height + padding.Vertical;
                }

                _substrate.Bounds = new Rectangle(x, y, width, height);
            }
        }

        private IBaseCustomSubstrate getActiveSubstrate()
        {
            // The first part in Parts that supports the mode and channel wins, so the order of
            // Parts sets priority.
            foreach (var sub in _substrate.Parts)
            {
                if (sub.IsModeSupported(_view.MonitoringMode, _videoChannel))
                    return sub;
            }
            return null;
        }

        private void setSubstrateVisibility()
        {
            // The overlay is shown only with an active part and a visible selected control, and it
            // is hidden while the view reports the mouse as idle.
            _substrate.IsVisible = _activeSubstrate != null &&
                                   _selectableControl != null &&
                                   _selectableControl.IsVisible &&
                                   _view.IsMouseIdle == false;
        }

        private void view_LayoutChanged(object sender, DataEventArgs<Framework.UI.Contracts.LayoutManager.IXKratorLayout> e)
        {
            // Any layout change can move the selected control, so the bounds are recomputed.
            setSubstrateVisibilityAndBounds();
        }
    }
}
