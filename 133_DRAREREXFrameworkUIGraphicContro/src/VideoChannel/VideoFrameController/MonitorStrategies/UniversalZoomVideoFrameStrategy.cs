/*
 * Routes zoom, drag, move and query calls to one of two IZoomFrameStrategy instances: an optional
 * panomorph one and a digital one, picked by SetCurrentZoomStrategy. Between Start and Stop it
 * listens to both strategies. On a bounds change it re-reads the active strategy's zoom and sizes
 * and raises CurrentZoomChanged or CurrentVideoSizeChanged only on a real change, then
 * VideoBoundsChanged. Repeated mouse zoom steps near one root point reuse the same video point. It
 * also turns detector rectangles from metadata into an instant area zoom. SetCurrentZoomStrategy
 * must run before any forwarding member, since _currentZoomStrategy starts null.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies
{
    public class UniversalZoomVideoFrameStrategy : IUniversalZoomStrategy
    {
        /// <summary>
        /// Per-axis tolerance, in root-point units, within which consecutive mouse root points
        /// count as the same zoom gesture.
        /// </summary>
        private const int MOUSE_ZOOM_JITTER = 10;
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<UniversalZoomVideoFrameStrategy>();

        private bool _isStarted;

        private readonly AnimationZoomStrategy _animationStrategy;

        private readonly IZoomFrameStrategy _panomorphZoomStrategy;
        private readonly IZoomFrameStrategy _digitalZoomStrategy;

        /// <summary>
        /// Last zoom value announced through CurrentZoomChanged. It starts at 0, so the first
        /// bounds change with a non-zero zoom raises the event.
        /// </summary>
        private float _currentVideoZoom;
        private Size _currentVideoSize;
        private Size _requiredVideoSize;

        /// <summary>
        /// _lastMousePoint and _zoomedPoint form the zoom-gesture memory: the last root point and
        /// the relative video point it was mapped to. Drags, moves and StopAnimation reset both to
        /// empty.
        /// </summary>
        private Point _lastMousePoint;
        private PointF _zoomedPoint;

        private IZoomFrameStrategy _currentZoomStrategy;

        /// <summary>
        /// The panomorph strategy is used only when panomorph is started and that strategy exists;
        /// in every other case the digital one is used. ZoomStepsChanged is raised on every call,
        /// because the new strategy may offer different steps.
        /// </summary>
        public void SetCurrentZoomStrategy(bool isPanomorphStarted)
        {
            _currentZoomStrategy = isPanomorphStarted && _panomorphZoomStrategy != null
                ? _panomorphZoomStrategy
                : _digitalZoomStrategy;

            onZoomStepsChanged();
        }

        /// <summary>
        /// Unit rectangle in relative video coordinates. Area zooms are clipped to it before being
        /// forwarded.
        /// </summary>
        private readonly RectangleF _maxAreaZoomBounds = new RectangleF(0, 0, 1, 1);

        public UniversalZoomVideoFrameStrategy(
            IZoomFrameStrategy panomorphZoomStrategy,
            IZoomFrameStrategy digitalZoomStrategy,
            AnimationZoomStrategy animationStrategy)
        {
            // Only the animation strategy is null-checked. The panomorph strategy may be null and
            // is tested wherever it is used, while the digital strategy is used without a check.
            _animationStrategy = Guard.ArgumentNotNull(animationStrategy, nameof(animationStrategy));

            _digitalZoomStrategy = digitalZoomStrategy;
            _panomorphZoomStrategy = panomorphZoomStrategy;

            _currentVideoZoom = 0f;
            _currentVideoSize = Size.Empty;

            _lastMousePoint = Point.Empty;
            _zoomedPoint = PointF.Empty;
        }

        public float CurrentZoomValue => _currentZoomStrategy.CurrentZoomValue;

        public int AutoTrackingDelay => _currentZoomStrategy.AutoTrackingDelay;

        public float FinalZoomValue => _currentZoomStrategy.FinalZoomValue;

        public DigitalZoomParameters CurrentZoomParameters => _currentZoomStrategy.CurrentZoomParameters;

        public RectangleF CurrentZoomBounds => _currentZoomStrategy.CurrentZoomBounds;

        public Size ZoomedVideoSize => _currentZoomStrategy.ZoomedVideoSize;

        public Size RequiredVideoSize => _currentZoomStrategy.RequiredVideoSize;

        public bool IsZoomed()
        {
            return _currentZoomStrategy.IsZoomed();
        }

        public event EventHandler ZoomStepsChanged;
        public event EventHandler CurrentZoomChanged;
        public event EventHandler CurrentVideoSizeChanged;
        public event EventHandler VideoBoundsChanged;

        public void StopAnimation()
        {
            _lastMousePoint = Point.Empty;
            _zoomedPoint = PointF.Empty;

            _animationStrategy.StopAnimation();
        }

        public void ExecuteZoomParameters(DigitalZoomParameters zoomParameters, bool instant)
        {
            _currentZoomStrategy.ExecuteZoomParameters(zoomParameters, instant);
        }

        /// <summary>
        /// Example: the previous root point is (100,100). A new root point (105,92) differs by at
        /// most 10 on each axis, so the remembered _zoomedPoint is reused and the animation keeps
        /// zooming at the same video point. A new root point (120,100) differs by 20, so zoomPoint
        /// is mapped afresh. _lastMousePoint is updated either way, so a pointer drifting in small
        /// steps keeps the old point.
        /// </summary>
        public void ExecuteZoom(float zoomValue, Point? zoomPoint = null, Point? rootPoint = null)
        {
            PointF? zoomPointRelativeVideo = null;
            if (rootPoint.HasValue)
            {
                if (Math.Abs(rootPoint.Value.X - _lastMousePoint.X) <= MOUSE_ZOOM_JITTER
                    && Math.Abs(rootPoint.Value.Y - _lastMousePoint.Y) <= MOUSE_ZOOM_JITTER)
                {
                    // this is a zoom animation stage, we need to keep the same point
                    zoomPointRelativeVideo = _zoomedPoint;
                }

                _lastMousePoint = rootPoint.Value;
            }

            // Maps zoomPoint only when no remembered point was reused, and stores the result for
            // the next steps. If the mapping returns null, the stored point is kept and the zoom
            // runs without a point.
            if (zoomPoint.HasValue && zoomPointRelativeVideo == null)
            {
                zoomPointRelativeVideo = _currentZoomStrategy.GetRelativeInputPointByOutput(zoomPoint);
                if (zoomPointRelativeVideo.HasValue)
                {
                    _zoomedPoint = zoomPointRelativeVideo.Value;
                }
            }

            _currentZoomStrategy.ExecuteZoom(zoomValue, zoomPointRelativeVideo);
        }

        /// <summary>
        /// The point here is already relative to the video, so the gesture memory is neither used
        /// nor changed.
        /// </summary>
        public void ExecuteZoom(float zoomValue, PointF? zoomPoint = null)
        {
            _currentZoomStrategy.ExecuteZoom(zoomValue, zoomPoint);
        }

        public void ExecuteDrag(Point newLocation, Point oldLocation)
        {
            _lastMousePoint = Point.Empty;
            _zoomedPoint = Point.Empty;

            _currentZoomStrategy.ExecuteDrag(newLocation, oldLocation);
        }

        public bool ExecuteMoveToPoint(Point location, bool resetZoom = false)
        {
            _lastMousePoint = Point.Empty;
            _zoomedPoint = PointF.Empty;

            return _currentZoomStrategy.ExecuteMoveToPoint(location, resetZoom);
        }

        public bool ExecuteMoveToPoint(PointF location)
        {
            _lastMousePoint = Point.Empty;
            _zoomedPoint = PointF.Empty;

            return _currentZoomStrategy.ExecuteMoveToPoint(location);
        }

        public void ExecuteAreaZoom(RectangleF areaBounds, bool instant)
        {
            // RectangleF is a struct, so Intersect clips only this local copy. For example,
            // (0.8,0.8,0.4,0.4) becomes (0.8,0.8,0.2,0.2), and an area with no overlap becomes
            // empty.
            areaBounds.Intersect(_maxAreaZoomBounds);

            _currentZoomStrategy.ExecuteAreaZoom(areaBounds, instant);
        }

        public void ExecuteAreaZoomByInputVideo(RectangleF areaBounds, bool instant)
        {
            areaBounds.Intersect(_maxAreaZoomBounds);

            _currentZoomStrategy.ExecuteAreaZoomByInputVideo(areaBounds, instant);
        }

        public void ExecuteZoomInstant(float zoom)
        {
            _currentZoomStrategy.ExecuteZoomInstant(zoom);
        }

        public float GetEquilibratedZoomValue()
        {
            return _currentZoomStrategy.GetEquilibratedZoomValue();
        }

        public RectangleF GetEquilibratedZoomBounds()
        {
            return _currentZoomStrategy.GetEquilibratedZoomBounds();
        }

        public PointF? GetRelativeInputPointByOutput(Point? outputPoint)
        {
            return _currentZoomStrategy.GetRelativeInputPointByOutput(outputPoint);
        }

        /// <summary>
        /// Both strategies get the same handlers. Events from the inactive strategy therefore also
        /// run them, but the handlers read only the active strategy.
        /// </summary>
        public void Start()
        {
            if (_panomorphZoomStrategy != null)
            {
                _panomorphZoomStrategy.Start();

                _panomorphZoomStrategy.VideoBoundsChanged += zoomStrategy_VideoBoundsChanged;
                _panomorphZoomStrategy.ZoomStepsChanged += zoomStrategy_ZoomStepsChanged;
            }

            _digitalZoomStrategy.Start();

            _digitalZoomStrategy.VideoBoundsChanged += zoomStrategy_VideoBoundsChanged;
            _digitalZoomStrategy.ZoomStepsChanged += zoomStrategy_ZoomStepsChanged;

            _isStarted = true;
        }

        /// <summary>
        /// Unsubscribes before stopping each strategy, the reverse of Start's order. It returns
        /// early if Start has not run.
        /// </summary>
        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }

            if (_panomorphZoomStrategy != null)
            {
                _panomorphZoomStrategy.VideoBoundsChanged -= zoomStrategy_VideoBoundsChanged;
                _panomorphZoomStrategy.ZoomStepsChanged -= zoomStrategy_ZoomStepsChanged;

                _panomorphZoomStrategy.Stop();
            }

            _digitalZoomStrategy.VideoBoundsChanged -= zoomStrategy_VideoBoundsChanged;
            _digitalZoomStrategy.ZoomStepsChanged -= zoomStrategy_ZoomStepsChanged;

            _digitalZoomStrategy.Stop();

            _isStarted = false;
        }

        public IEnumerable<float> GetZoomSteps()
        {
            return _currentZoomStrategy.GetZoomSteps();
        }

        public void ChangeViewSize(Size aspectSize, Size clientSize, Size maxSize)
        {
            _currentZoomStrategy.ChangeViewSize(aspectSize, clientSize, maxSize);
        }

        /// <summary>
        /// Zooms instantly to detected objects. Rectangles with zero width or height are discarded,
        /// and the smallest remaining one by area is chosen. Example: with boundsMultiplier 3,
        /// multiplier = 1.2. A 0.1×0.05 rectangle gives offsets 0.12 and 0.06, both below 1, so the
        /// side is 0.12. With maxZoom 10, the minimum side is 0.1, so 0.12 stays. A 0.12 square
        /// centred on the rectangle is then shifted inside the frame. If either offset reaches 1,
        /// bounds over all rectangles are used instead.
        /// </summary>
        public void SetZoomPositionByBounds(IVideoDataMetadata metadata, int boundsMultiplier, int maxZoom)
        {
            ICollection<DRAREREX.BusinessLayer.Contracts.RectangleMetadata> rectangles = metadata.DetectorRectangleCollection;
            if (!rectangles.Any())
            {
                return;
            }

            List<RectangleF> rectRanges = rectangles
                .Select(rectangle => rectangle.Rectangle)
                .Where(rec => rec.Width > 0 && rec.Height > 0)
                .ToList();


            if (!rectRanges.Any())
            {
                return;
            }

            RectangleF minimalSizeRect = rectRanges.OrderBy(rec => rec.Width * rec.Height).First();

            float multiplier = 1f + ((boundsMultiplier - 1) * 0.1f);

            float offsetX = minimalSizeRect.Width * multiplier;
            float offsetY = minimalSizeRect.Height * multiplier;

            if (offsetX < 1f && offsetY < 1f)
            {
                // The larger scaled side becomes the side of a square, so the whole scaled
                // rectangle fits inside it.
                float width = Math.Max(offsetX, offsetY);

                // Sets a lower limit on the area size: a side smaller than 1/maxZoom is raised to
                // it.
                float minSize = 1f / maxZoom;

                if (width < minSize)
                {
                    width = minSize;
                }

                PointF rectCenter = VideoHelper.GetCenterPointOfRectangleF(minimalSizeRect);

                var area = new RectangleF(rectCenter.X - (width / 2), rectCenter.Y - (width / 2), width, width);


                ExecuteAreaZoomByInputVideo(keepBoundsInsideFrame(area), true);
                return;
            }

            // Bounds covering every kept rectangle come from VideoDetectionHelper. A result with
            // no width or height is logged and ignored.
            RectangleF bounds = VideoDetectionHelper.GetMaxBoundsForObjects(rectRanges, boundsMultiplier, maxZoom);

            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                Log.Debug("setPreviewZoomPositionByBounds - empty bounds");
                return;
            }

            ExecuteAreaZoomByInputVideo(bounds, true);
        }

        /// <summary>
        /// Shifts the rectangle, without resizing it, so it lies inside the unit frame. A side of 1
        /// or more returns the full frame. Example: (0.95,-0.05,0.1,0.1) becomes (0.9,0,0.1,0.1).
        /// </summary>
        private static RectangleF keepBoundsInsideFrame(RectangleF bounds)
        {
            if (bounds.Width >= 1 || bounds.Height >= 1)
            {
                return new RectangleF(0, 0, 1, 1);
            }

            float x = bounds.X;
            float y = bounds.Y;

            if (x < 0)
            {
                x = 0;
            }
            else if (x + bounds.Width > 1)
            {
                x = 1f - bounds.Width;
            }

            if (y < 0)
            {
                y = 0;
            }
            else if (y + bounds.Height > 1)
            {
                y = 1f - bounds.Height;
            }

            return new RectangleF(x, y, bounds.Width, bounds.Height);
        }

        /// <summary>
        /// MathHelper.FloatEqual is called with a precision argument of 4, so near-equal values do
        /// not raise CurrentZoomChanged.
        /// </summary>
        private void checkZoomChanged(float newZoom)
        {
            if (!MathHelper.FloatEqual(newZoom, _currentVideoZoom, 4))
            {
                _currentVideoZoom = newZoom;

                onCurrentZoomChanged();
            }
        }

        /// <summary>
        /// Both sizes are stored together, and a change in either one raises a single
        /// CurrentVideoSizeChanged.
        /// </summary>
        private void checkVideoSizeChanged(Size newSize, Size newRequiredVideoSize)
        {
            if (newSize != _currentVideoSize || newRequiredVideoSize != _requiredVideoSize)
            {
                _currentVideoSize = newSize;
                _requiredVideoSize = newRequiredVideoSize;

                onCurrentVideoSizeChanged();
            }
        }

        /// <summary>
        /// The sender is ignored and values are read from the active strategy. Zoom is checked
        /// before size, and VideoBoundsChanged is raised last, so its listeners see updated zoom
        /// and size state.
        /// </summary>
        private void zoomStrategy_VideoBoundsChanged(object sender, EventArgs e)
        {
            checkZoomChanged(_currentZoomStrategy.CurrentZoomValue);

            checkVideoSizeChanged(_currentZoomStrategy.ZoomedVideoSize, _currentZoomStrategy.RequiredVideoSize);

            onVideoBoundsChanged();
        }

        private void zoomStrategy_ZoomStepsChanged(object sender, EventArgs e)
        {
            onZoomStepsChanged();
        }

        private void onVideoBoundsChanged()
        {
            CallHelper.Call(VideoBoundsChanged, this);
        }

        private void onCurrentZoomChanged()
        {
            CallHelper.Call(CurrentZoomChanged, this);
        }

        private void onCurrentVideoSizeChanged()
        {
            CallHelper.Call(CurrentVideoSizeChanged, this);
        }

        private void onZoomStepsChanged()
        {
            CallHelper.Call(ZoomStepsChanged, this);
        }
    }
}
