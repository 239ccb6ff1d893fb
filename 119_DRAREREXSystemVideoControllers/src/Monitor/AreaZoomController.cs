/*
 * Turns left-button presses, drags and wheel turns on the selected video channel, and on every
 * channel linked to it, into a zoom rectangle kept in the area-zoom view. It then raises
 * ZoomToAreaRequested with that rectangle and the camera or stitching model to zoom. Start hooks
 * monitor events and adopts the selected channel; setChannel gathers the linked group and hooks
 * mouse and size handlers on each member; Stop undoes all of it. The view's Center and CornerPoint
 * hold the rectangle in root coordinates, while _wasMouseDown and _isMove carry gesture state from
 * MouseDown through MouseMove to MouseUp.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using System.Windows.Forms;
using System.Linq;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public class AreaZoomController : IAreaZoomController
    {
        #region Fileds

        /// <summary>
        /// Smallest allowed width and height, in root pixels, of the zoom rectangle;
        /// checkAreaBounds flags anything smaller as an incorrect zoom value.
        /// </summary>
        private const int MIN_AREA_WIDTH = 20;

        /// <summary>
        /// Upper limit for each side of the zoomed area as a fraction of the frame, so a rectangle
        /// up to 150% of the picture is still sent; wider or taller areas are dropped in
        /// onZoomToAreaRequested.
        /// </summary>
        private const double MAX_ZOOM_AREA_PERCENT = 1.5;

        private IVideoMonitorView _videoMonitorView;
        private readonly ITelemetryAreaZoomView _view;
        private IVideoChannel _channel;
        /// <summary>
        /// True only between an accepted left MouseDown and the next MouseUp; _isMove tells whether
        /// that press drags the existing rectangle rather than drawing a new one.
        /// </summary>
        private bool _wasMouseDown;
        private bool _isMove;
        /// <summary>
        /// Views of the selected channel plus all channels linked to it; every member has the mouse
        /// and size handlers attached, and membership decides whether a newly selected channel
        /// needs a rebuild.
        /// </summary>
        private readonly List<IVideoChannelView> _channelsViews = new List<IVideoChannelView>();
        /// <summary>
        /// Cell index of the message board linked to any view in the group, or -1 when none is; it
        /// switches zoomed-area display on and replaces the channel aspect ratio with the board's.
        /// </summary>
        private int _linkedMessageBoard = -1;

        #endregion

        #region Ctor

        /// <param name="view">must presents a real Ui control that must compleately relayed here</param>
        public AreaZoomController(ITelemetryAreaZoomView view)
        {
            _view = Guard.ArgumentNotNull(view, "view");
            // The zoom value starts out marked incorrect, so onZoomToAreaRequested sends nothing
            // before a valid rectangle is drawn.
            _view.IsEnabled = false;
            _view.IsZoomValueIncorrect = true;
        }

        #endregion

        #region IAreaZoomController Members

        public event EventHandler<ZoomToAreaRequestedEventArgs> ZoomToAreaRequested;
        public event DataEventHandler<PointF> PointMoveCommandRequested
        {
            add { }
            remove { }
        }

        public void Start(IVideoMonitorView videoMonitorView)
        {
            _videoMonitorView = videoMonitorView;
            // Handlers are attached before the selected channel is adopted, so later selection
            // changes also go through setChannel.
            _videoMonitorView.ChannelsCleared += videoMonitorView_ChannelsCleared;
            subscribeToChannelCollectionEvents();
            setChannel(_videoMonitorView.ChannelCollection.SelectedChannel);
        }

        /// <summary>
        /// Returns at once if Start was never called; otherwise clears the rectangle, detaches the
        /// handlers Start and setChannel attached, and forgets the channel group so a later Start
        /// rebuilds it.
        /// </summary>
        public void Stop()
        {
            if (_videoMonitorView == null)
            {
                return;
            }
            _videoMonitorView.ChannelsCleared -= videoMonitorView_ChannelsCleared;
            setZoomCenter(Point.Empty);
            unsubscribeFromChannelCollectionEvents();
            unsubscribeFromChannelEvents();
            _channelsViews.Clear();
            _channel = null;
            setChannel(null);
            _videoMonitorView = null;
        }

        #endregion

        #region Private

        /// <summary>
        /// Clearing the channels drops the current rectangle and moves the center to the origin.
        /// </summary>
        private void videoMonitorView_ChannelsCleared(object sender, EventArgs e)
        {
            setZoomCenter(Point.Empty);
        }

        private bool isChannelContentReceived()
        {
            return _channel != null && _channel.IsContentReceived;
        }

        /// <summary>
        /// Ignores null and the current channel. A channel whose view is already in the group just
        /// becomes current, keeping the group and its handlers; any other channel replaces the
        /// group: the old rectangle is reset, handlers are detached, and the group is rebuilt from
        /// the channel's cell and its linked cells.
        /// </summary>
        private void setChannel(IVideoChannel channel)
        {
            if (channel == null || channel == _channel)
            {
                return;
            }
            if (_channelsViews.Contains(channel.View))
            {
                _channel = channel;
                return;
            }
            if (_channelsViews.Any())
            {
                _view.ResetArea();
                unsubscribeFromChannelEvents();
                _channel = null;
                _channelsViews.Clear();
            }
            _channel = channel;
            // Seeds the walk with the new channel's own cell index so it is part of the group and
            // is not walked into again.
            var alreadyIn = new List<int> { _videoMonitorView.ChannelContainer.GetIndex(_channel.View) };
            getAllViews(_channel.View, alreadyIn).ForEach(o => _channelsViews.Add(_videoMonitorView.GetChannelByCellIndex(o).View));
            var viewWithLink = _channelsViews.FirstOrDefault(o => o.LinkedMessageBoard != -1);
            _linkedMessageBoard = viewWithLink != null ? viewWithLink.LinkedMessageBoard : -1;
            // Zoomed-area display is turned on for every view only when some view has a linked
            // message board, and off otherwise.
            _channelsViews.ForEach(o => o.Elements.View.IsShowZoomedAreaEnabled = _linkedMessageBoard != -1);
            subscribeToChannelEvents();
        }

        /// <summary>
        /// Returns alreadyIn plus the cell indices of all channels reachable through Left, Right,
        /// Top and Bottom links, without duplicates; a view whose LeftChannels is null counts as
        /// unlinked. Indices in the caller's list are not walked into, which ends cycles: with cell
        /// 0 linked to 1 and 1 back to 0, the call with [0] adds 1, recurses into 1 with [0,1],
        /// finds only 0, and returns [0,1].
        /// </summary>
        private IEnumerable<int> getAllViews(IVideoChannelView view, List<int> alreadyIn)
        {
            var retList = new List<int>();
            retList.AddRange(alreadyIn);

            if (view.LeftChannels == null)
            {
                return retList;
            }

            var linkedChannels = view.LeftChannels.Concat(view.RightChannels).Concat(view.TopChannels).Concat(view.BottomChannels).ToList();

            retList.AddRange(linkedChannels);

            foreach (var channel in linkedChannels.Except(alreadyIn))
            {
                var linkedChannelView = _videoMonitorView.GetChannelByCellIndex(channel).View;
                retList.AddRange(getAllViews(linkedChannelView, retList));
            }
            return retList.Distinct();
        }

        /// <summary>
        /// Leaves the conversion of the pixel rectangle into stitched-picture coordinates to the
        /// stitching model; an empty rectangle stays empty.
        /// </summary>
        private RectangleF getZoomedArea(IVideoStitching videoStitching)
        {
            var zoomedArea = _view.GetZoomedArea();
            if (zoomedArea.IsEmpty)
            {
                return RectangleF.Empty;
            }
            return videoStitching.CalcZoomedArea(zoomedArea);
        }

        /// <summary>
        /// Normalizes the pixel rectangle against the current channel's video rectangle in root
        /// coordinates: with the video at (100,50) sized 400x300, the pixel rectangle
        /// (200,125,100,75) becomes (0.25,0.25,0.25,0.25). Width and height are 0 when the video
        /// has no size.
        /// </summary>
        private RectangleF getZoomedArea()
        {
            var zoomedAreaPixels = _view.GetZoomedArea();
            if (zoomedAreaPixels.IsEmpty || _channel == null)
            {
                return RectangleF.Empty;
            }
            var drawingArea = _channel.View.VideoFrame.DrawingArea.GetVideoRectangle();
            var origin = _channel.View.VideoFrame.ClientPointToRoot(drawingArea.Location);
            var x = ((float)zoomedAreaPixels.X - origin.X) / drawingArea.Width;
            var y = ((float)zoomedAreaPixels.Y - origin.Y) / drawingArea.Height;
            var width = drawingArea.Width > 0 ? (float)zoomedAreaPixels.Width / drawingArea.Width : 0f;
            var height = drawingArea.Height > 0 ? (float)zoomedAreaPixels.Height / drawingArea.Height : 0f;
            return new RectangleF(x, y, width, height);
        }

        private void subscribeToChannelCollectionEvents()
        {
            _videoMonitorView.ChannelCollection.SelectedChannelChanged += channelCollection_SelectedChannelChanged;
        }

        private void subscribeToChannelEvents()
        {
            _channelsViews.ForEach(o =>
            {
                o.LocationChanged += channelView_SizeOrLocationChanged;
                o.ClientSizeChanged += channelView_SizeOrLocationChanged;
                o.Elements.View.MouseDown += channel_MouseDown;
                o.Elements.View.MouseUp += channel_MouseUp;
                o.Elements.View.MouseMove += channel_MouseMove;
                o.Elements.View.MouseWheel += channel_MouseWheel;
            });
        }

        private void unsubscribeFromChannelCollectionEvents()
        {
            _videoMonitorView.ChannelCollection.SelectedChannelChanged -= channelCollection_SelectedChannelChanged;
        }

        private void unsubscribeFromChannelEvents()
        {
            _channelsViews.ForEach(o =>
            {
                o.LocationChanged -= channelView_SizeOrLocationChanged;
                o.ClientSizeChanged -= channelView_SizeOrLocationChanged;
                o.Elements.View.MouseDown -= channel_MouseDown;
                o.Elements.View.MouseUp -= channel_MouseUp;
                o.Elements.View.MouseMove -= channel_MouseMove;
                o.Elements.View.MouseWheel -= channel_MouseWheel;
            });
        }

        /// <summary>
        /// Grows the rectangle spanned by center and mouse on its short side until it matches the
        /// aspect ratio, placing the adjusted edge at center plus half the new size. With ratio
        /// 16/9, width 160 and height 40, 160 &gt; 40 * 1.78, so height becomes 90 and the corner's
        /// y is center.Y + 45.
        /// </summary>
        private Point getCornerPoint(IVideoChannelElementsView view, Point center, Point mouseLocation)
        {
            var rect = VideoHelper.GetRectangleByCenterAndCorner(center, mouseLocation);
            var x = rect.Right;
            var y = rect.Bottom;
            var width = rect.Width;
            var height = rect.Height;
            var channelAspectRatio = _channelsViews.First(o => o.Elements.View == view).CurrentAspectRatio;
            // A linked message board's client size sets the ratio in place of the channel's, so
            // the rectangle takes the board's shape.
            if (_linkedMessageBoard != -1)
            {
                var board = _videoMonitorView.ChannelContainer.GetControlBy(_linkedMessageBoard) as IBoardContainer;
                if (board != null && board.Board is IMessageBoard)
                {
                    var boardSize = board.Board.As<IMessageBoard>().ClientSize;
                    channelAspectRatio = (float)boardSize.Width / boardSize.Height;
                }
            }
            if (width > height * channelAspectRatio)
            {
                height = (int)(width / channelAspectRatio);
                y = center.Y + height / 2;
            }
            else
            {
                width = (int)(height * channelAspectRatio);
                x = center.X + width / 2;
            }
            return new Point(x, y);
        }

        /// <summary>
        /// Stores the aspect-corrected corner and marks the zoom incorrect when either side is
        /// under MIN_AREA_WIDTH, which blocks onZoomToAreaRequested.
        /// </summary>
        private void setCornerPointToView(IVideoChannelElementsView view, Point point)
        {
            var cornerPoint = getCornerPoint(view, _view.Center, point);
            _view.CornerPoint = cornerPoint;
            _view.IsZoomValueIncorrect = !checkAreaBounds(_view.Center, cornerPoint);
        }

        private static bool checkAreaBounds(Point center, Point cornerPoint)
        {
            var rect = VideoHelper.GetRectangleByCenterAndCorner(center, cornerPoint);
            return rect.Width >= MIN_AREA_WIDTH && rect.Height >= MIN_AREA_WIDTH;
        }
        #endregion

        #region EventHandlers

        private void channelCollection_SelectedChannelChanged(object sender, DataEventArgs<int> e)
        {
            setChannel(_videoMonitorView.ChannelCollection.SelectedChannel);
        }

        /// <summary>
        /// Ends a gesture. A drawn rectangle gets its corner fixed at the release point and is
        /// requested once; a dragged one was already requested during the moves. Without
        /// zoomed-area display the rectangle is cleared right after the request, so it shows only
        /// while drawing. _wasMouseDown is cleared for any button.
        /// </summary>
        private void channel_MouseUp(object sender, MouseEventArgs e)
        {
            if (_wasMouseDown && e.Button == MouseButtons.Left)
            {
                var channelView = sender as IVideoChannelElementsView;
                if (channelView != null)
                {
                    // Releases the capture taken in MouseMove.
                    channelView.Capture = false;
                    if (!_isMove)
                    {
                        setCornerPointToView(channelView, channelView.ClientPointToRoot(e.Location));
                        onZoomToAreaRequested(channelView);
                    }
                    if (!channelView.IsShowZoomedAreaEnabled)
                    {
                        _view.ResetArea();
                    }
                }
            }
            _wasMouseDown = false;
        }

        /// <summary>
        /// Acts only while the left button is held after an accepted MouseDown. Dragging shifts
        /// center and corner together and requests the zoom on every move; drawing only updates the
        /// corner. Capture keeps events coming when the pointer leaves the view.
        /// </summary>
        private void channel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_wasMouseDown || e.Button != MouseButtons.Left)
            {
                return;
            }
            var channelView = sender as IVideoChannelElementsView;
            if (_isMove)
            {
                // v is center minus mouse, so subtracting it moves the corner by the mouse's
                // offset from the old center: center (100,100), corner (150,130) and mouse
                // (110,105) give v (-10,-5) and corner (160,135).
                var v = new Size(_view.Center) - new Size(channelView.ClientPointToRoot(e.Location));
                _view.Center = channelView.ClientPointToRoot(e.Location);
                _view.CornerPoint -= v;
                _view.IsZoomValueIncorrect = !checkAreaBounds(_view.Center, _view.CornerPoint);
                onZoomToAreaRequested(channelView);
            }
            else
            {
                setCornerPointToView(channelView, channelView.ClientPointToRoot(e.Location));
            }
            if (!channelView.Capture)
            {
                channelView.Capture = true;
            }
        }

        /// <summary>
        /// Accepts a left press only when the channel has content and telemetry or stitched-video
        /// zoom is available; isChannelContentReceived runs first, so _channel is non-null for
        /// those checks. With a rectangle present, a press within 10 pixels of the center on both
        /// axes starts dragging it; any other press starts a new rectangle there.
        /// </summary>
        private void channel_MouseDown(object sender, MouseEventArgs e)
        {
            var channelView = sender as IVideoChannelElementsView;
            if (e.Button == MouseButtons.Left && isChannelContentReceived())
            {
                if (isTelemetryAreaZoomAvailable() || isStitchedVideoAreaZoomAvailable(channelView))
                {
                    if (_view.GetZoomedArea().IsEmpty || 
                        Math.Abs(_view.Center.X - channelView.ClientPointToRoot(e.Location).X) > 10 || 
                        Math.Abs(_view.Center.Y - channelView.ClientPointToRoot(e.Location).Y) > 10)
                    {
                        setZoomCenter(channelView.ClientPointToRoot(e.Location));
                    }
                    else
                    {
                        _isMove = true;
                    }
                    _wasMouseDown = true;
                }
            }
        }

        /// <summary>
        /// Drops the old rectangle, starts a new one at center, and leaves drag mode.
        /// </summary>
        private void setZoomCenter(Point center)
        {
            _view.ResetArea();
            _view.Center = center;
            _isMove = false;
        }

        /// <summary>
        /// Stitched zoom needs a connected or playing-back channel and a view showing zoomed areas,
        /// which setChannel enables only with a linked message board.
        /// </summary>
        private bool isStitchedVideoAreaZoomAvailable(IVideoChannelElementsView view)
        {
            return (_channel.State == VideoChannelStateType.CONNECTED || _channel.State == VideoChannelStateType.PLAYBACK) && view.IsShowZoomedAreaEnabled;
        }

        /// <summary>
        /// Telemetry zoom needs a live connection and a zoom controller that accepts area commands.
        /// </summary>
        private bool isTelemetryAreaZoomAvailable()
        {
            return _channel.State == VideoChannelStateType.CONNECTED && _channel.VideoZoomController.IsAreaZoomCommandAvailable();
        }

        /// <summary>
        /// Moves the corner of an existing rectangle 3 pixels vertically and 3 times the aspect
        /// ratio horizontally in the wheel's direction, then requests the zoom. With Delta 120 and
        /// ratio 1.5 the corner moves by (4,3), since 4.5 is truncated.
        /// </summary>
        private void channel_MouseWheel(object sender, MouseEventArgs e)
        {
            var view = sender as IVideoChannelElementsView;
            if (!_view.GetZoomedArea().IsEmpty)
            {
                var channelAspectRatio = _channelsViews.FirstOrDefault(o => o.Elements.View == view).CurrentAspectRatio;
                _view.CornerPoint += new Size((int)(3 * e.Delta / Math.Abs(e.Delta) * channelAspectRatio), 3 * e.Delta / Math.Abs(e.Delta));
                _view.IsZoomValueIncorrect = !checkAreaBounds(_view.Center, _view.CornerPoint);
                onZoomToAreaRequested(view);
            }
        }

        /// <summary>
        /// A moved or resized channel view invalidates the rectangle's root pixel coordinates, so
        /// it is dropped.
        /// </summary>
        private void channelView_SizeOrLocationChanged(object sender, EventArgs e)
        {
            _view.ResetArea();
        }

        #endregion

        /// <summary>
        /// Skips degenerate or too small rectangles. The channel under the rectangle's center
        /// supplies camera and stitching model; if none is found, the sender's parent view and the
        /// current channel's camera are used. An initialized stitching model sets Camera to null.
        /// Any non-null stitching model converts the area; otherwise it is normalized against the
        /// current channel.
        /// </summary>
        private void onZoomToAreaRequested(IVideoChannelElementsView view)
        {
            if (_view.CornerPoint == _view.Center || _view.IsZoomValueIncorrect)
            {
                return;
            }
            var centerPoint = _videoMonitorView.ChannelContainer.RootPointToClient(_view.Center);
            var channelEl = _videoMonitorView.ChannelContainer.SelectableControls.FirstOrDefault(o => o.ContainsPoint(centerPoint)) as IVideoChannelView;
            var channel = channelEl ?? view.Parent as IVideoChannelView;
            var zoomedCamera = channelEl == null ? _channel.Camera : _videoMonitorView.ChannelCollection.GetChannelBy(channelEl).Camera;
            var videoStitching = channel.VideoFrame.StitchingModel.VideoStitching;
            if (videoStitching != null && videoStitching.IsInitialized)
            {
                zoomedCamera = null;
            }
            var zoomedArea = videoStitching != null ? getZoomedArea(videoStitching) : getZoomedArea();
            // Empty areas and areas larger than MAX_ZOOM_AREA_PERCENT of the frame on either side
            // are not sent.
            if (zoomedArea.IsEmpty || zoomedArea.Width > MAX_ZOOM_AREA_PERCENT || zoomedArea.Height > MAX_ZOOM_AREA_PERCENT)
            {
                return;
            }
            var e = new ZoomToAreaRequestedEventArgs
            {
                LinkedMessageBoard = _linkedMessageBoard,
                Camera = zoomedCamera,
                ZoomedArea = zoomedArea,
                VideoStitching = videoStitching
            };
            CallHelper.Call(ZoomToAreaRequested, this, e);
        }
    }
}
