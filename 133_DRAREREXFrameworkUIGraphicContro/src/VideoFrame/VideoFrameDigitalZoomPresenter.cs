/*
 * Maps a rectangular view window, kept in video-relative coordinates from 0 to 1, onto a frame's
 * pixel size so that video can be zoomed digitally and panned. Each zoom, area-zoom, move and
 * view-size change computes a new window, clamps it inside the unit square and passes it through
 * applyClientRelativeWindow; the window setter then recomputes the zoomed video size and offset,
 * invalidates the frame and raises SizeAndPositionChanged. Requests that arrive before the view
 * has a size or before the frame has content are stored in a ZoomParametersSaver and replayed
 * later from ChangeViewSize or from the content-received handler. Initialize must run first,
 * because almost every path reads _frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

using MathHelper = DRAREREX.Framework.Utility.MathHelper;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// Zoom is the reciprocal of the window's side, so a window 0.5 wide shows half the video at
    /// zoom 2.
    /// </summary>
    public class VideoFrameDigitalZoomPresenter : IVideoFrameDigitalZoomPresenter, IDisposable
    {
        /// <summary>
        /// GetAnimationDurationForZooming scales this so that a change of 1 in the window side
        /// (zoom 1 to infinity) costs the whole interval.
        /// </summary>
        const int ANIMATION_TIME_FOR_FULL_ZOOMING_INTERVAL = 745;     // Animation ticks
        /// <summary>
        /// Base term added before scaling, so even a tiny zoom change lasts at least 0.2 * 745 =
        /// 149 ticks.
        /// </summary>
        const float ZOOM_ANIMATION_SMOOTH = 0.2f;

        /// <summary>
        /// Must stay ascending: the constructor takes the first entry as the minimum zoom (1) and
        /// the last as the maximum zoom (8).
        /// </summary>
        readonly IList<float> _zoomSteps = new float[] { 1, 1.25f, 1.5f, 1.75f, 2, 2.25f, 2.5f, 3, 3.5f, 4, 5, 6, 8 };

        readonly float _minZoom;
        readonly float _maxZoom;

        /// <summary>
        /// Visible part of the video as fractions of its width and height; (0, 0, 1, 1) means
        /// unzoomed.
        /// </summary>
        RectangleF _clientRelWindow;
        /// <summary>
        /// Assigned together with _clientRelWindow in applyClientRelativeWindow and
        /// initializeFlags; FinalZoomValue reads it.
        /// </summary>
        RectangleF _finalClientRelWindow;
        IVideoContentReceiver _frame;
        readonly ZoomParametersSaver _zoomParametersSaver;
        /// <summary>
        /// Guards against subscribing to ContentReceivedChanged more than once while an area zoom
        /// is pending.
        /// </summary>
        bool _frameContentUpdatedWait;

        Size _viewAspectSize;
        Size _viewClientSize;
        Size _viewMaxSize;
        /// <summary>
        /// Per-axis ratio of the aspect view size to the maximum view size. For example, aspect
        /// 400x300 and maximum 800x300 give (0.5, 1). Zoom windows are widened by these ratios.
        /// </summary>
        SizeF _equilibriumSize;

        /// <summary>
        /// The three view sizes fall back to the frame's current client size while unset, so
        /// IsEmpty checks on them are true only if the frame itself has no size.
        /// </summary>
        Size viewAspectSize
        {
            get
            {
                if (!_viewAspectSize.IsEmpty)
                    return _viewAspectSize;

                return _frame.ClientSize;
            }
            set => _viewAspectSize = value;
        }

        Size viewClientSize
        {
            get
            {
                if (!_viewClientSize.IsEmpty)
                    return _viewClientSize;

                return _frame.ClientSize;
            }
            set => _viewClientSize = value;
        }

        Size viewMaxSize
        {
          get
            {
                if (!_viewMaxSize.IsEmpty)
                    return _viewMaxSize;

                return _frame.ClientSize;
            }
          set => _viewMaxSize = value;
        }

        public VideoFrameDigitalZoomPresenter()
        {
            _zoomParametersSaver = new ZoomParametersSaver();
            _frameContentUpdatedWait = false;


            // Because the steps are ascending, these give 1 and 8, the bounds that adjustZoom and
            // getNewZoomedWindowByBounds enforce.
            _minZoom = _zoomSteps[0];
            _maxZoom = _zoomSteps[_zoomSteps.Count - 1];
        }

        public void Initialize(IVideoContentReceiver frame)
        {
            _frame = Guard.ArgumentNotNull(frame, "BorderedVideoFrame");
            // A client resize only recomputes pixel size and position, without raising
            // SizeAndPositionChanged.
            _frame.ClientSizeChanged += frame_ClientSizeChanged;

            initializeFlags();

            ExecuteZoom(adjustZoom(CurrentZoomValue));
        }

        public void Dispose()
        {
            // Removing a handler that was never added has no effect on a C# event, so this is
            // harmless when no area zoom was waiting.
            _frame.ClientSizeChanged -= frame_ClientSizeChanged;
            _frame.ContentReceivedChanged -= frame_ContentReceivedChanged;
        }

        public event KeyValueDataEventHandler<Size, Rectangle> SizeAndPositionChanged;

        public DigitalZoomParameters CurrentZoomParameters
        {
            // Encodes the current view as its center point plus its zoom, the same form that
            // ExecuteZoomParameters accepts.
            get => new DigitalZoomParameters(VideoHelper.GetCenterPointOfRectangleF(ClientRelativeWindow), CurrentZoomValue);
        }

        public void ExecuteZoomParameters(DigitalZoomParameters zoomParameters, bool useRelativeMouseZoom = false)
        {
            // With no view size the window cannot be mapped to pixels, so the request is stored
            // and checkDefaultZoom replays it after ChangeViewSize supplies a size.
            if (viewClientSize.IsEmpty)
            {
                _zoomParametersSaver.SaveDefaultZoom(zoomParameters);
                return;
            }

            // In this path ZoomPoint is treated as a point relative to the zoomed video. It is
            // turned into client pixels so that the point stays fixed while the scale changes.
            if (useRelativeMouseZoom)
            {
                Point absMousePoint = getAbsoluteClientPointByInput(zoomParameters.ZoomPoint);
                RectangleF zoomedWindow = getNewZoomedWindowByAbsClientPoint(adjustZoom(zoomParameters.ZoomValue), absMousePoint);

                applyClientRelativeWindow(zoomedWindow);
                return;
            }


            // The center is first pulled away from the edges so that the window fits without being
            // clipped and losing its requested size.
            ExecuteZoomByCenterPoint(adjustZoom(zoomParameters.ZoomValue), adjustZoomCenter(zoomParameters.ZoomPoint, zoomParameters.ZoomValue));
        }

        /// <summary>
        /// Moves the center so that a window of 1/zoomValue, widened by the equilibrium ratios,
        /// stays inside 0..1. For example, at zoom 2 with equilibrium 1 the half-size is 0.25, so X
        /// = 0.1 becomes 0.25 and X = 0.9 becomes 0.75.
        /// </summary>
        PointF adjustZoomCenter(PointF zoomPoint, float zoomValue)
        {
            float eqW = getEquilibratedWidth(1 / zoomValue) / 2;
            float eqH = getEquilibratedHeight(1 / zoomValue) / 2;

            var newZoomPoint = zoomPoint;

            if (newZoomPoint.X - eqW < 0)
            {
                newZoomPoint.X = eqW;
            }
            else if ((newZoomPoint.X + eqW) > 1)
            {
                newZoomPoint.X = 1 - eqW;
            }

            if (newZoomPoint.Y - eqH < 0)
            {
                newZoomPoint.Y = eqH;
            }
            else if ((newZoomPoint.Y + eqH) > 1)
            {
                newZoomPoint.Y = 1 - eqH;
            }

            return newZoomPoint;
        }

        public Point ZoomedWindowPosition { get; private set; }
        public Size ZoomedVideoSize { get; private set; }

        public RectangleF ClientRelativeWindow
        {
            get => _clientRelWindow;
            private set
            {
                // Assigning an equal rectangle does nothing, so no redraw or event happens.
                // ChangeViewSize relies on this and forces updateZoomedWindow itself in that case.
                if (value != _clientRelWindow)
                {
                    _clientRelWindow = value;
                    updateZoomedWindow(isZoomChanged: true);
                }
            }
        }

        /// <summary>
        /// Scales the window about its center by the equilibrium ratios and clips it to the video.
        /// For example, window (0.25, 0.25, 0.5, 0.5) with ratios (0.5, 1) gives (0.375, 0.25,
        /// 0.25, 0.5).
        /// </summary>
        public RectangleF GetDisequilibriumClientRelativeWindow
        {
            get
            {
                var center = VideoHelper.GetCenterPointOfRectangleF(_clientRelWindow);
                var x = center.X - _clientRelWindow.Width * _equilibriumSize.Width / 2;
                var y = center.Y - _clientRelWindow.Height * _equilibriumSize.Height / 2;
                var width = _clientRelWindow.Width * _equilibriumSize.Width;
                var height = _clientRelWindow.Height * _equilibriumSize.Height;

                return adjustBounds(new RectangleF(x, y, width, height));
            }
        }

        /// <summary>
        /// The larger reciprocal wins, so window 0.5 x 0.25 reports zoom max(2, 4) = 4.
        /// </summary>
        public float CurrentZoomValue => Math.Max((1 / ClientRelativeWindow.Width), (1 / ClientRelativeWindow.Height));

        public float FinalZoomValue => Math.Max((1 / _finalClientRelWindow.Width), (1 / _finalClientRelWindow.Height));

        public void NotifyAboutSizeAndPosition()
        {
            CallHelper.Call(SizeAndPositionChanged, this, viewAspectSize, new Rectangle(ZoomedWindowPosition, ZoomedVideoSize));
        }

        /// <summary>
        /// Returns the zoom at which the narrower equilibrium axis is filled. Ratios (0.5, 1) give
        /// 2, and a zero ratio falls back to 1.
        /// </summary>
        public float GetEquilibratedZoomValue()
        {
            float minWidthOrHeight = Math.Min(_equilibriumSize.Width, _equilibriumSize.Height);

            if (!MathHelper.FloatEqual(minWidthOrHeight, 0))
                return (1 / minWidthOrHeight);

            return 1;
        }

        public RectangleF GetEquilibratedZoomBounds()
        {
            // A zero ratio would give a degenerate rectangle, so the full video is returned
            // instead.
            if (MathHelper.FloatEqual(_equilibriumSize.Width, 0) || MathHelper.FloatEqual(_equilibriumSize.Height, 0))
                return new RectangleF(0, 0, 1, 1);

            return new RectangleF((1 - _equilibriumSize.Height) / 2, (1 - _equilibriumSize.Width) / 2, _equilibriumSize.Height, _equilibriumSize.Width);
        }

        /// <summary>
        /// An empty client size is ignored, so sizes stay unchanged until a real layout arrives.
        /// </summary>
        public void ChangeViewSize(Size newViewAspectSize, Size newViewClientSize, Size newViewMaxSize)
        {
            if (newViewClientSize.IsEmpty)
                return;

            // The old aspect size must be read before assignment, because the change test below
            // compares against it.
            Size oldSize = viewAspectSize;
            viewAspectSize = newViewAspectSize;
            viewClientSize = newViewClientSize;

            // A change counts when the aspect size differs or when the height/width ratio of the
            // maximum size differs. The ratio test is skipped if either width is 0, which avoids
            // dividing by zero. It has to run before viewMaxSize is overwritten.
            bool isViewMaxSizeChanged = oldSize != viewAspectSize || viewMaxSize.Width != 0 && newViewMaxSize.Width != 0 && !MathHelper.FloatEqual((float)viewMaxSize.Height / viewMaxSize.Width, (float)newViewMaxSize.Height / newViewMaxSize.Width);

            viewMaxSize = newViewMaxSize;

            // Each axis falls back to 1 when the maximum size is zero or negative, which means no
            // widening.
            _equilibriumSize.Width = viewMaxSize.Width > 0 ? ((float)viewAspectSize.Width / viewMaxSize.Width) : 1;
            _equilibriumSize.Height = viewMaxSize.Height > 0 ? ((float)viewAspectSize.Height / viewMaxSize.Height) : 1;

            // Runs after the sizes are known, so a zoom stored while the view was empty can now be
            // applied.
            checkDefaultZoom();

            // Re-fits the window at its current center and zoom so that it matches the new
            // equilibrium ratios.
            if (isViewMaxSizeChanged)
            {
                var oldWindow = ClientRelativeWindow;
                applyClientRelativeWindow(correctClientRelativeWindow());

                // If the re-fit produced the same rectangle, the setter did not fire. The pixel
                // size must still be recomputed for the new aspect size.
                if (oldWindow == ClientRelativeWindow && oldSize != viewAspectSize)
                    updateZoomedWindow(true);
            }
        }

        /// <summary>
        /// For example, zooming from 1 to 2 gives (0.2 + |1 - 0.5|) * 745 = 521.5.
        /// </summary>
        public float GetAnimationDurationForZooming(float oldZoom, float newZoom) => (ZOOM_ANIMATION_SMOOTH + Math.Abs(1 / oldZoom - 1 / newZoom)) * ANIMATION_TIME_FOR_FULL_ZOOMING_INTERVAL;

        /// <summary>
        /// Get input(scaled) system model converted point related to zoomed widow position
        /// </summary>
        public PointF? GetRelativeInputPointByOutput(Point? outputPoint)
        {
            // Converts a pixel offset into a video fraction inside the window, then adds the
            // window origin to get a video-relative coordinate. A null input gives null.
            if (outputPoint != null)
                return getClientRelPointByAbs(outputPoint.Value) + new SizeF(ClientRelativeWindow.Location);

            return null;
        }

        /// <summary>
        /// Inverse of updateZoomedWindow: it recovers the window from the pixel offset and zoomed
        /// size, so position (-400, -300) with size 1600x1200 and aspect 800x600 gives (0.25, 0.25,
        /// 0.5, 0.5).
        /// </summary>
        public RectangleF GetCurrentSizeAndPosition()
        {
            return new RectangleF(
                -(float)ZoomedWindowPosition.X / ZoomedVideoSize.Width,
                -(float)ZoomedWindowPosition.Y / ZoomedVideoSize.Height,
                (float)viewAspectSize.Width / ZoomedVideoSize.Width,
                (float)viewAspectSize.Height / ZoomedVideoSize.Height);
        }

        #region Zoom methods

        /// <summary>
        /// Relative point times zoomed size, plus the (negative or zero) zoomed offset, gives the
        /// point in client pixels.
        /// </summary>
        Point getAbsoluteClientPointByInput(PointF outputPoint)
        {
            int absX = (int)(ZoomedVideoSize.Width * outputPoint.X) + ZoomedWindowPosition.X;
            int absY = (int)(ZoomedVideoSize.Height * outputPoint.Y) + ZoomedWindowPosition.Y;

            return new Point(absX, absY);
        }

        public void ExecuteZoom(float newZoom)
        {
            if (viewClientSize.IsEmpty)
                return;

            // Returning here skips recomputation and avoids raising an event when the zoom is
            // unchanged.
            if (MathHelper.FloatEqual(newZoom, CurrentZoomValue))
                return;


            // Goes through the mouse-relative path, so the point supplied by DefaultZoom is kept
            // fixed on screen.
            ExecuteZoomParameters(DigitalZoomParameters.DefaultZoom(newZoom), true);
        }

        public void ExecuteAreaZoom(RectangleF maxBounds)
        {
            // Without content the area is stored and replayed by frame_ContentReceivedChanged. A
            // later call before that replaces the stored area.
            if (!_frame.IsContentReceived)
            {
                _zoomParametersSaver.SaveAreaZoom(maxBounds);

                if (!_frameContentUpdatedWait)
                {
                    _frameContentUpdatedWait = true;
                    _frame.ContentReceivedChanged += frame_ContentReceivedChanged;
                }

                return;
            }

            if (viewClientSize.IsEmpty)
                return;

            // The area is clipped to the video first, so bounds that are partly outside still zoom
            // on the visible part.
            var zoomedWindow = getNewZoomedWindowByBounds(adjustBounds(maxBounds));
            applyClientRelativeWindow(zoomedWindow);
        }

        public void ExecuteZoomByCenterPoint(float zoomValue, PointF zoomPoint)
        {
            if (viewClientSize.IsEmpty)
                return;

            var zoomedWindow = getNewZoomedWindowByCenterAndValue(zoomPoint, zoomValue);

            applyClientRelativeWindow(zoomedWindow);
        }

        public void ExecuteMove(Point newLocation, Point oldLocation)
        {
            if (viewClientSize.IsEmpty)
                return;

            // The delta is negated because dragging the picture right must move the window left.
            // For example, +100 px on an 800 px client with window width 0.5 moves X by -0.0625.
            int deltaX = -(newLocation.X - oldLocation.X);
            int deltaY = -(newLocation.Y - oldLocation.Y);

            // Only the window position is clamped, so a drag can never change the zoom.
            var diffClientRel = getClientRelPointByAbs(new Point(deltaX, deltaY));
            var zoomedWindow = adjustZoomedWindow(ClientRelativeWindow.X + diffClientRel.X, ClientRelativeWindow.Y + diffClientRel.Y, ClientRelativeWindow.Width, ClientRelativeWindow.Height);

            applyClientRelativeWindow(zoomedWindow);
        }
        #endregion

        #region Event handlers

        void frame_ClientSizeChanged(object sender, EventArgs e) => updateZoomedWindow(false);

        void frame_ContentReceivedChanged(object sender, EventArgs e)
        {
            // Stays subscribed while there is no view size, so the next content change tries
            // again.
            if (viewClientSize.IsEmpty)
                return;

            // Unsubscribes before replaying, because ExecuteAreaZoom subscribes again if content
            // is still missing.
            _frame.ContentReceivedChanged -= frame_ContentReceivedChanged;
            _frameContentUpdatedWait = false;

            checkAreaZoom();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Takes a window side (1/zoom) and divides it by the equilibrium ratio, capped at 1. With
        /// ratio 0.5, 0.25 becomes 0.5, and 0.6 becomes 1.
        /// </summary>
        float getEquilibratedWidth(float newZoom) => (newZoom > _equilibriumSize.Width) ? 1 : newZoom / _equilibriumSize.Width;

        float getEquilibratedHeight(float newZoom) => ((newZoom > _equilibriumSize.Height) ? 1 : newZoom / _equilibriumSize.Height);

        void checkDefaultZoom()
        {
            // The call with false is used only as a test for a stored zoom; the call with true
            // supplies the parameters that are executed.
            if (_zoomParametersSaver.Ready && _zoomParametersSaver.GetDefaultZoomAndClear(false) != null)
            {
                ExecuteZoomParameters(_zoomParametersSaver.GetDefaultZoomAndClear(true));
            }
        }

        /// <summary>
        /// Same peek-then-take pattern as checkDefaultZoom, with an empty rectangle meaning no area
        /// is stored.
        /// </summary>
        void checkAreaZoom()
        {
            if (_zoomParametersSaver.Ready && !_zoomParametersSaver.GetAreaZoomAndClear(false).IsEmpty)
                ExecuteAreaZoom(_zoomParametersSaver.GetAreaZoomAndClear(true));
        }

        /// <summary>
        /// Sets the final window and the current window to the same value; the current setter
        /// triggers recomputation when the value differs.
        /// </summary>
        void applyClientRelativeWindow(RectangleF newClientRelativeWindow)
        {
            _finalClientRelWindow = ClientRelativeWindow = newClientRelativeWindow;
        }

        /// <summary>
        /// Clips a rectangle to the unit square. A rectangle with a non-positive side, or one lying
        /// wholly outside on either axis, becomes the full video.
        /// </summary>
        static RectangleF adjustBounds(RectangleF bounds)
        {
            // return full image if one of image's size sides are empty or zero or it out of presents bounds
            if (bounds.Width <= 0.0F || bounds.Height <= 0.0F)
                return new RectangleF(0, 0, 1, 1);

            // An overhang is trimmed rather than shifted. For example, X = -0.2 with width 0.5
            // becomes X = 0 with width 0.3, and X = 0.8 with width 0.5 keeps X and gets width 0.2.
            if (bounds.X + bounds.Width <= 0.0F || bounds.X >= 1.0F)
                return new RectangleF(0, 0, 1, 1);

            // correct bounds if its sides exceed image sides boundaries
            if (bounds.X < 0)
            {
                bounds.Width += bounds.X;
                bounds.X = 0.0F;
            }

            if (bounds.X + bounds.Width > 1)
            {
                bounds.Width = 1 - bounds.X;
            }

            // The vertical check comes after horizontal trimming, so a rectangle outside
            // vertically still resets to the full video.
            if (bounds.Y + bounds.Height <= 0.0F || bounds.Y >= 1.0F)
                return new RectangleF(0, 0, 1, 1);

            if (bounds.Y < 0)
            {
                bounds.Height += bounds.Y;

                bounds.Y = 0.0F;
            }

            if (bounds.Y + bounds.Height > 1)
            {
                bounds.Height = 1 - bounds.Y;
            }

            return bounds;
        }

        /// <summary>
        /// Clamps to the step range, so 10 becomes 8 and 0.5 becomes 1. Values in between need not
        /// match a step.
        /// </summary>
        float adjustZoom(float zoomValue)
        {
            if (zoomValue > _maxZoom)
                return _maxZoom;

            if (zoomValue < _minZoom)
                return _minZoom;

            return zoomValue;
        }

        /// <summary>
        /// Converts the relative window into pixels. Window (0.25, 0.25, 0.5, 0.5) on an 800x600
        /// aspect view gives zoom 2, video size 1600x1200 and offset (-400, -300).
        /// </summary>
        void updateZoomedWindow(bool isZoomChanged)
        {
            if (viewClientSize.IsEmpty)
                return;

            var viewZoom = CurrentZoomValue;

            ZoomedVideoSize = new Size((int)Math.Round(viewZoom * viewAspectSize.Width), (int)Math.Round(viewZoom * viewAspectSize.Height));
            ZoomedWindowPosition = new Point(
                (int)-Math.Round(ClientRelativeWindow.X * ZoomedVideoSize.Width),
                (int)-Math.Round(ClientRelativeWindow.Y * ZoomedVideoSize.Height));

            _frame.Invalidate();

            // Only window changes raise SizeAndPositionChanged; client resizes just redraw.
            if (isZoomChanged)
                NotifyAboutSizeAndPosition();
        }

        public IEnumerable<float> GetZoomSteps()
        {
            return _zoomSteps;
        }

        #region Zoom methods

        /// <summary>
        /// Shifts the window back inside 0..1 without resizing it, so X = -0.1 becomes 0, and X =
        /// 0.8 with width 0.5 becomes 0.5.
        /// </summary>
        RectangleF adjustZoomedWindow(float clientRelX, float clientRelY, float clientRelWidth, float clientRelHeight)
        {
            var newClientRelWindow = new RectangleF(clientRelX, clientRelY, clientRelWidth, clientRelHeight);

            if (newClientRelWindow.X < 0)
            {
                newClientRelWindow.X = 0;
            }
            else if (newClientRelWindow.X + newClientRelWindow.Width > 1)
            {
                newClientRelWindow.X = 1 - newClientRelWindow.Width;
            }

            if (newClientRelWindow.Y < 0)
            {
                newClientRelWindow.Y = 0;
            }
            else if (newClientRelWindow.Y + newClientRelWindow.Height > 1)
            {
                newClientRelWindow.Y = 1 - newClientRelWindow.Height;
            }

            return newClientRelWindow;
        }

        /// <summary>
        /// Scales a client pixel offset by the window's relative size. For example, 200 px on an
        /// 800 px client with window width 0.5 gives 0.125.
        /// </summary>
        PointF getClientRelPointByAbs(Point clientAbsPoint)
        {
            PointF clientRelPoint = PointF.Empty;

            Size size = viewClientSize;

            // Zero pixel offsets and zero client sizes leave the coordinate at 0 instead of
            // dividing.
            if (viewAspectSize.Width > 0 && viewAspectSize.Height > 0)
            {
                if (clientAbsPoint.X != 0 && size.Width != 0)
                {
                    clientRelPoint.X = clientAbsPoint.X / (float)viewClientSize.Width * ClientRelativeWindow.Width;
                }

                if (clientAbsPoint.Y != 0 && size.Height != 0)
                {
                    clientRelPoint.Y = clientAbsPoint.Y / (float)viewClientSize.Height * ClientRelativeWindow.Height;
                }
            }

            return clientRelPoint;
        }

        /// <summary>
        /// Builds a window of 1/newZoom, widened per axis when the aspect view is smaller than the
        /// maximum view, and positions it so the video point under the cursor keeps its screen
        /// position.
        /// </summary>
        RectangleF getNewZoomedWindowByAbsClientPoint(float newZoom, Point clientAbsPoint)
        {
            float width = 1 / newZoom;
            float height = 1 / newZoom;

            if (viewAspectSize.Width < viewMaxSize.Width)
                width = getEquilibratedWidth(width);

            if (viewAspectSize.Height < viewMaxSize.Height)
                height = getEquilibratedHeight(height);

            // relative cursor position inside zoomed image
            var vector = getClientRelPointByAbs(new Point(clientAbsPoint.X, clientAbsPoint.Y));

            // temporary zoom relation
            var widthCut = width / ClientRelativeWindow.Width;
            // The ratio of the new side to the old side. The position shift below uses it so that
            // cursor offset times (1 - ratio) is compensated.
            var heightCut = height / ClientRelativeWindow.Height;

            // moving to emulate a constant offset point of relative cursor position inside zoomed image to change the scale
            float xNew = ClientRelativeWindow.X + vector.X * (1 - widthCut);
            // For example, for a full window with the cursor at the middle (offset 0.5) zooming to
            // 2, xNew = 0 + 0.5 * (1 - 0.5) = 0.25, which gives window 0.25..0.75, still centered
            // on the cursor.
            float yNew = ClientRelativeWindow.Y + vector.Y * (1 - heightCut);

            // Clamping may move the window at the edges, in which case the cursor point shifts.
            return adjustZoomedWindow(xNew, yNew, width, height);
        }

        /// <summary>
        /// Turns a requested area into a window no smaller than 1/_maxZoom (0.125) on a side,
        /// centered on the area's center.
        /// </summary>
        RectangleF getNewZoomedWindowByBounds(RectangleF maxBounds)
        {
            float width = Math.Max(1 / _maxZoom, maxBounds.Width);
            float height = Math.Max(1 / _maxZoom, maxBounds.Height);

            // An area at least as large as the video on both axes resets to the unzoomed view.
            if (width >= 1 && height >= 1)
                return new RectangleF(0, 0, 1, 1);

            // With a horizontal ratio below 1, both sides become the larger of the height and
            // width times the ratio. The second else-branch applies the same rule vertically.
            if (MathHelper.FloatCompare(_equilibriumSize.Width, 1) < 0)
            {
                float descaleHeight = width * _equilibriumSize.Width;

                height = width = (MathHelper.FloatCompare(height, descaleHeight) < 0) ? descaleHeight : height;
            }
            else if (MathHelper.FloatCompare(_equilibriumSize.Height, 1) < 0)
            {
                float descaleWidth = height * _equilibriumSize.Height;

                width = height = (MathHelper.FloatCompare(width, descaleWidth) < 0) ? descaleWidth : width;
            }
            else
                width = height = Math.Min(height, width);

            // Converts the square side into per-axis window sides using the equilibrium ratios.
            if (!viewMaxSize.IsEmpty)
            {
                width = getEquilibratedWidth(width);
                height = getEquilibratedHeight(height);
            }

            // For example, with ratios of 1, area (0.3, 0.4, 0.4, 0.2) has sides min(0.4, 0.2) =
            // 0.2 and center (0.5, 0.5), which gives window (0.4, 0.4, 0.2, 0.2), zoom 5.
            var center = VideoHelper.GetCenterPointOfRectangleF(maxBounds);

            float x = center.X - width / 2;
            float y = center.Y - height / 2;

            return adjustZoomedWindow(x, y, width, height);
        }


        /// <summary>
        /// Makes a square of side 1/zoomValue around the point, clips it, then fits it through the
        /// bounds logic. Center (0.5, 0.5) at zoom 2 gives (0.25, 0.25, 0.5, 0.5).
        /// </summary>
        RectangleF getNewZoomedWindowByCenterAndValue(PointF centerPoint, float zoomValue)
        {
            var size = 1 / zoomValue;
            var x = centerPoint.X - size / 2;
            var y = centerPoint.Y - size / 2;

            return getNewZoomedWindowByBounds(adjustBounds(new RectangleF(x, y, size, size)));
        }

        /// <summary>
        /// Rebuilds the current view, same center and zoom, under the current equilibrium ratios.
        /// </summary>
        RectangleF correctClientRelativeWindow()
        {
            var center = VideoHelper.GetCenterPointOfRectangleF(ClientRelativeWindow);
            return getNewZoomedWindowByCenterAndValue(center, CurrentZoomValue);
        }

        void initializeFlags()
        {
            // Clearing all three view sizes makes the properties follow the frame's client size
            // until ChangeViewSize sets them.
            viewClientSize = viewMaxSize = viewAspectSize = Size.Empty;
            _equilibriumSize = new SizeF(1, 1);

            _frame.IsFocusable = false;

            _clientRelWindow = _finalClientRelWindow = new RectangleF(0, 0, 1, 1);

            _frame.ClippingState = true;
        }

        #endregion

        #endregion
    }
}
