/*
 * Base for a vertical timeline widget whose scale maps Y offsets to times and whose slider marks
 * the cursor time. Presses, drags and wheel turns on the track area or the slider change the scale
 * or drag state. They raise CursorTimeChangeRequested rather than moving the cursor; SetCursorTime
 * is what moves it, and it then scrolls the range toward the new time. ProcessPrepareScene runs
 * per frame: it throttles drag-driven scrolling to once per 500 ms and repaints about once a
 * second while the current time is visible. Slider and Scale are dereferenced without null checks,
 * so a derived class must assign both before layout, mouse or cursor calls reach them.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline
{
    public abstract class AbstractTimeline<T> : Widget.Widget, ITimeline<T> where T : class, ITimeScale
    {
        /// <summary>
        /// UTC time of the last throttled scroll. MinValue lets the first drag frame scroll at
        /// once.
        /// </summary>
        private DateTime _lastScrollRangeCall = DateTime.MinValue;
        private Rectangle _tracksArea;
        /// <summary>
        /// Set on a left press on the slider and cleared on its release. While set, range changes
        /// and frames keep re-requesting the time under the mouse.
        /// </summary>
        private bool _isScrollingBySliderDrag = false;
        /// <summary>
        /// Y of the last left press on the track area, or -1 when none is pending. It is the anchor
        /// passed to ChangeRangeScale and the reference for telling a click from a drag on release.
        /// </summary>
        private int _lastMouseDownPoint;
        /// <summary>
        /// Y seen at the previous processed move, so each move passes only the incremental offset.
        /// </summary>
        private int _lastMousePoint;
        private T _scale;
        private ISlider _slider;
        /// <summary>
        /// Fraction of the range span used as the scroll margin; a 10 hour span gives a 1 hour
        /// margin.
        /// </summary>
        private const float PartOfScrollArea = 0.1f;
        private const int ScrollRangeThrottling = 500;
        /// <summary>
        /// Pixel tolerance within which a press and release still count as a click.
        /// </summary>
        protected const int TRACK_WIDTH = 10;
        private DateTime _lastInvalidateTime = DateTime.MinValue;
        private const int DelayBeforeInvalidateInMilliseconds = 1000;
        public abstract float CursorOffset { get; }
        protected abstract float SliderYOffset { get; }

        protected MouseMode MouseMode;
        public DateTime ScrollingTime { get; set; }
        public Point CurrentMouseLocation { get; set; }

        public event KeyValueDataEventHandler<DateTime, bool> CursorTimeChangeRequested;
        public event EventHandler RangeChanged;
        public event EventHandler TracksAreaBoundsChanged;
        public event EventHandler SliderLocationChanged;

        /// <summary>
        /// Delegates to the scale, so an assignment comes back through scale_RangeChanged.
        /// </summary>
        public TimeRange Range
        {
            get { return Scale.Range; }
            set { Scale.Range = value; }
        }

        public Rectangle TracksAreaBounds
        {
            get { return _tracksArea; }
            // Raises TracksAreaBoundsChanged on every assignment, even when the value is
            // unchanged.
            protected set
            {
                _tracksArea = value;
                onTrackAreaBoundsChanged();
            }
        }

        public float CurrentDateTimeOffset
        {
            get { return Scale.GetScaleOffsetForTime(DateTime.Now); }
        }

        public virtual DateTime CursorTime
        {
            get { return Scale.CursorTime; }
            // The slider is repositioned only after the scale and slider hold the new time.
            protected set
            {
                Scale.CursorTime = value;
                Slider.SetDateTime(CursorTime);
                UpdateSliderLocationAndVisibility();
            }
        }

        /// <summary>
        /// Time represented by one pixel of track height; a 1 hour span over 360 px gives 10 s. A
        /// zero height falls back to 1 s, which avoids dividing by zero.
        /// </summary>
        public TimeSpan TimeScalePrecision
        {
            get
            {
                if (TracksAreaBounds.Height != 0)
                {
                    return new TimeSpan(Range.Span.Ticks / TracksAreaBounds.Height);
                }
                return new TimeSpan(0, 0, 1);
            }
        }

        public ISlider Slider
        {
            get { return _slider; }
            // Moves all six handlers from the old slider to the new one; assigning the same slider
            // does nothing.
            protected set
            {
                if (_slider == value)
                {
                    return;
                }
                if (_slider != null)
                {
                    _slider.MouseMove -= slider_MouseMove;
                    _slider.MouseDown -= slider_MouseDown;
                    _slider.MouseUp -= slider_MouseUp;
                    _slider.MouseEnter -= slider_MouseEnter;
                    _slider.MouseWheel -= slider_MouseWheel;
                    _slider.LocationChanged -= slider_LocationChanged;
                }
                _slider = value;
                _slider.MouseMove += slider_MouseMove;
                _slider.MouseDown += slider_MouseDown;
                _slider.MouseUp += slider_MouseUp;
                _slider.MouseEnter += slider_MouseEnter;
                _slider.MouseWheel += slider_MouseWheel;
                _slider.LocationChanged += slider_LocationChanged;
            }
        }

        public T Scale
        {
            get { return _scale; }
            // The outgoing scale is unsubscribed and disposed here, so the timeline owns whatever
            // scale it is given.
            protected set
            {
                if (_scale == value)
                {
                    return;
                }
                if (_scale != null)
                {
                    _scale.RangeChanged -= scale_RangeChanged;
                    _scale.ScaleBoundsChanged -= scale_ScaleBoundsChanged;
                    _scale.Dispose();
                }
                _scale = value;
                _scale.RangeChanged += scale_RangeChanged;
                _scale.ScaleBoundsChanged += scale_ScaleBoundsChanged;
            }
        }

        public IGraphicControlsFactory Factory { get; }

        protected AbstractTimeline(string skinId, IBaseTimelineRenderer renderer, IGraphicControlsFactory factory)
            : base(skinId, renderer, factory.LayerFactory)
        {
            Factory = factory.ArgumentNotNull(nameof(factory));
            renderer.ArgumentNotNull(nameof(renderer));
            ClippingState = true;
            // -1 marks that no track-area press is pending, so moves before any press do not
            // rescale.
            _lastMouseDownPoint = -1;
        }

        public void SetCursorTime(DateTime newCursorTime, bool isItFinal = false)
        {
            // Ignored when the time is unchanged, or when a final update arrives while the slider
            // is captured, so an ongoing drag is not overridden. ScrollingTime then follows the
            // cursor so scrollRange can bring it into view.
            if (isItFinal && Slider.Capture || CursorTime == newCursorTime)
            {
                return;
            }
            Scale.IsItFinal = isItFinal; 
            CursorTime = newCursorTime;
            ScrollingTime = Scale.CursorTime;
            scrollRange();
            UpdateSliderLocationAndVisibility();
        }

        protected override void PerformLayout()
        {
            UpdateSliderLocationAndVisibility();
            base.PerformLayout();
        }

        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            // A left release counts as a click when the press Y lies within TRACK_WIDTH of the
            // last move Y. For example, a press at 100 and a last move at 105 give 95 < 100 < 115,
            // a click. The requested time comes from the release Y.
            if (e.Button == MouseButtons.Left && _lastMouseDownPoint > _lastMousePoint - TRACK_WIDTH &&
                _lastMouseDownPoint < _lastMousePoint + TRACK_WIDTH)
            {
                DateTime dateTime = GetCorrectCursorDateTime(e.Y);
                OnCursorTimeChangeRequested(dateTime);
            }

            _lastMouseDownPoint = -1;
            processMouseUp();
            e.Trapped = true;
            base.ProcessMouseUp(e);
        }

        /// <summary>
        /// Same cleanup as ProcessMouseUp but never requests a cursor change.
        /// </summary>
        public void ProcessMouseUpNoChangeCursor(ChainedMouseEventArgs e)
        {
            _lastMouseDownPoint = -1;
            processMouseUp();
            e.Trapped = true;
            base.ProcessMouseUp(e);
        }


        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _lastMouseDownPoint = _lastMousePoint = e.Y;
            }

            // Convert.ToInt32 rounds the corrected offset to the nearest integer, with halves
            // going to the even value.
            var cursorTime = CorrectCursorTimeOffset(e.Y);

            CurrentMouseLocation = new Point(e.X, Convert.ToInt32(cursorTime));
            Capture = true;
            e.Trapped = true;
            base.ProcessMouseDown(e);
        }

        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (_lastMouseDownPoint >= 0)
                {
                    // Passes the offset since the previous move plus the press anchor. A move from
                    // 100 to 90 passes 10.
                    Scale.ChangeRangeScale(_lastMousePoint - e.Y, _lastMouseDownPoint);
                    _lastMousePoint = e.Y;
                    if (Capture)
                    {
                        MouseMode = MouseMode.Drag;
                        this.SetCursor(Cursors.Hand);
                    }
                }
            }

            CurrentMouseLocation = e.Location;
            e.Trapped = true;
            base.ProcessMouseMove(e);
        }

        public override void ProcessMouseLeave()
        {
            this.SetCursor(Cursors.Default);
            base.ProcessMouseLeave();
        }

        protected virtual DateTime CorrectChangePositionWithPrecise(DateTime time)
        {
            return time;
        }

        protected override void ProcessPrepareScene()
        {
            // Runs while the timeline or the slider holds capture and a drag is under way.
            if (Capture || Slider.Capture)
            {
                if (MouseMode == MouseMode.Drag)
                {
                    TimeSpan timeElapsed = DateTime.UtcNow - _lastScrollRangeCall;
                    // A negative elapsed time, as after a clock change, also lets the scroll run
                    // rather than stalling.
                    if (timeElapsed.TotalMilliseconds >= ScrollRangeThrottling || timeElapsed.TotalMilliseconds < 0)
                    {
                        if (_isScrollingBySliderDrag)
                        {
                            // The time under the mouse is requested as a drag update. It also
                            // becomes ScrollingTime, so scrollRange keeps pulling the range toward
                            // it even when the mouse sits past an edge.
                            DateTime dateTime = Scale.GetTimeForOffset(CurrentMouseLocation.Y);
                            OnCursorTimeChangeRequested(dateTime, true);
                            ScrollingTime = dateTime; // В этот дате время НЕ всегда соотв. точке дейстаительной позиции мыши
                        }
                        scrollRange();
                        _lastScrollRangeCall = DateTime.UtcNow;
                    }
                }
            }

            // The current-time marker needs periodic repaints. Math.Abs keeps this running if the
            // clock moves backwards, and repaints happen only while the local current time is in
            // range.
            if (Math.Abs((DateTime.UtcNow - _lastInvalidateTime).TotalMilliseconds) >= DelayBeforeInvalidateInMilliseconds)
            {
                if (Range.IsInRange(DateTime.Now))
                {
                    Invalidate();
                    _lastInvalidateTime = DateTime.UtcNow;
                }
            }

            base.ProcessPrepareScene();
        }

        protected void InvalidateControl()
        {
            Invalidate();
        }

        protected virtual float CorrectCursorTimeOffset(float cursorTime) { return cursorTime; }
        protected virtual DateTime GetCorrectCursorDateTime(float cursorTime) { return Scale.GetTimeForOffset(cursorTime); }

        public bool IsPointAssociateWithTime(DateTime time, int point)
        {
            DateTime dateTimeForPoint = Scale.GetTimeForOffset(point);
            // Matches within five pixels' worth of time; with 10 s per pixel the tolerance is 50
            // s.
            return Math.Abs((time - dateTimeForPoint).Ticks) <= TimeScalePrecision.Ticks * 5;
        }

        protected void UpdateSliderLocationAndVisibility()
        {
            if (Range.IsInRange(CursorTime))
            {
                // The slider's top is set so that its marker lines up with the cursor offset,
                // rounded to whole pixels; X is kept.
                float y = CursorOffset - SliderYOffset;
                Slider.Location = new Point(Slider.Location.X, (int)Math.Round(y));
                Slider.IsVisible = true;
            }
            else
            {
                Slider.IsVisible = false;
            }
        }

        protected virtual void OnScaleRangeChanged(EventArgs e)
        {
            RangeChanged.Call(this);
        }

        /// <summary>
        /// Shared end of every press: clears drag mode, restores the cursor and releases both
        /// captures.
        /// </summary>
        private void processMouseUp()
        {
            MouseMode = MouseMode.Normal;
            this.SetCursor(Cursors.Default);
            Slider.Capture = false;
            Capture = false;
        }

        private void scale_RangeChanged(object sender, EventArgs e)
        {
            // During a slider drag the mouse Y stays put while the range moves, so the time under
            // it changes and is re-requested.
            if (_isScrollingBySliderDrag) // это нужно для того, чтобы при изменении диапазона времени таймлайна смещалось время курсора
            {
                OnCursorTimeChangeRequested(Scale.GetTimeForOffset(CurrentMouseLocation.Y), true);
            }
            UpdateSliderLocationAndVisibility();
            OnScaleRangeChanged(e);
        }

        private void scale_ScaleBoundsChanged(object sender, EventArgs e)
        {
            UpdateSliderLocationAndVisibility();
        }

        private void slider_MouseEnter(object sender, EventArgs e)
        {
            this.SetCursor(Cursors.Hand);
        }

        private void slider_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // Slider events arrive in slider coordinates and are mapped into the timeline's before
            // any use. A left press starts a slider drag; a right press is forwarded to the scale.
            Point localMousePosition = Slider.ClientPointToParent(e.Location);
            e = new ChainedMouseEventArgs(e.Button, e.Clicks, localMousePosition.X, localMousePosition.Y, e.Delta);
            if (e.Button == MouseButtons.Left)
            {
                _isScrollingBySliderDrag = true;
                this.SetCursor(Cursors.Hand);
            }
            else if (e.Button == MouseButtons.Right)
            {
                Scale.ProcessMouseDown(e);
            }
        }

        private void slider_MouseWheel(object sender, ChainedMouseEventArgs e)
        {
            // Wheel turns over the slider reach the scale as if made over the timeline.
            Point localMousePosition = Slider.ClientPointToParent(e.Location);
            Scale.ProcessMouseWheel(new ChainedMouseEventArgs(e.Button, e.Clicks, localMousePosition.X, localMousePosition.Y, e.Delta));
        }

        private void slider_MouseUp(object sender, MouseEventArgs e)
        {
            _isScrollingBySliderDrag = false;

            // Drag mode is read before processMouseUp resets it. After a drag, the release point
            // is requested as a non-drag, final change.
            var wasDrag = MouseMode == MouseMode.Drag;
            OnSliderMouseClick(wasDrag);

            if (wasDrag)
            {
                Point localMousePosition = Slider.ClientPointToParent(e.Location);
                DateTime dateTime = Scale.GetTimeForOffset(localMousePosition.Y);
                OnCursorTimeChangeRequested(dateTime);
            }

            processMouseUp();
        }

        private void slider_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point localMousePosition = Slider.ClientPointToParent(e.Location);
                if (Slider.Capture)
                {
                    MouseMode = MouseMode.Drag;
                }
                if (_isScrollingBySliderDrag)
                {
                    DateTime dateTime = Scale.GetTimeForOffset(localMousePosition.Y);
                    // When the mouse maps exactly to a range end, the scale is shifted by 6 in
                    // that direction, so holding the slider at an edge keeps the timeline moving.
                    if (dateTime == Scale.Range.End)
                    {
                        Scale.ShiftScale(6);
                    }
                    else if (dateTime == Scale.Range.Begin)
                    {
                        Scale.ShiftScale(-6);
                    }
                    else
                    {
                        Scale.ShiftScale(0); // чтобы двигался ползунок под курсором, чтобы выходил за пределы таймлайна
                    }
                    

                    OnCursorTimeChangeRequested(dateTime, true);
                }
                CurrentMouseLocation = localMousePosition;
            }
        }

        private void slider_LocationChanged(object sender, EventArgs e)
        {
            OnSliderLocationChanged();
        }

        protected virtual void OnSliderLocationChanged()
        {
            SliderLocationChanged.Call(this);
        }

        protected virtual void OnSliderMouseClick(bool wasDrag = false) { }

        protected void OnCursorTimeChangeRequested(DateTime requestedCursorTime, bool byDrag = false)
        {
            // Derived classes can snap the requested time through CorrectChangePositionWithPrecise
            // before handlers see it.
            CursorTimeChangeRequested.Call(this, CorrectChangePositionWithPrecise(requestedCursorTime), byDrag);
        }

		private void scrollRange()
        {
            // Scrolls only when ScrollingTime lies outside the range. Range 10:00–20:00 gives a 1
            // h margin. A time of 09:30 yields 08:30–18:30; 21:00 yields 12:00–22:00. The span is
            // preserved, and the target ends up one margin inside an edge.
            if (!checkScrollValid())
                return;

            TimeSpan scrollDelta = getScrollDelta();

            try
            {
                if (ScrollingTime - Range.Begin <= scrollDelta)
                {
                    DateTime begin = ScrollingTime - scrollDelta;
                    DateTime end = begin + Range.Span;
                    Range = new TimeRange(begin, end);
                }
                else if (Range.End - ScrollingTime <= scrollDelta)
                {
                    DateTime end = ScrollingTime + scrollDelta;
                    DateTime begin = end - Range.Span;
                    Range = new TimeRange(begin, end);
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                // The exception is logged with the values involved and rethrown unchanged.
                Log.Info(e, $"scrollRange, argumentOutOfRangeException catch caught, ScrollingTime = {ScrollingTime}, scrollDelta = {scrollDelta}, Range = {Range}");
                throw;
            }
        }

        private bool checkScrollValid()
        {
            // Blocks scrolling for an empty range, an unset end or scrolling time, and scrolling
            // times so near DateTime.MinValue that subtracting the margin or span would underflow.
            // It also blocks it when the time is already visible.
            if ((this.Range == TimeRange.Empty) || 
                (this.Range.End == DateTime.MinValue) || 
                (this.ScrollingTime == DateTime.MinValue) ||
                ((new DateTime(getScrollDelta().Ticks) > this.ScrollingTime)) ||
                this.Range.Span.Ticks > (this.ScrollingTime + getScrollDelta()).Ticks ||
                this.Range.IsInRange(this.ScrollingTime))
            {
                return false;
            }
            return true;
        }

        private TimeSpan getScrollDelta()
        {
            // Ten percent of the span in ticks, truncated toward zero by the cast.
            return new TimeSpan((long)(Range.Span.Ticks * PartOfScrollArea));
        }

        private void onTrackAreaBoundsChanged()
        {
            TracksAreaBoundsChanged.Call(this);
        }
    }
}
