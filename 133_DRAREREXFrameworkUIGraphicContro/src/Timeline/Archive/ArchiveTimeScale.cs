/*
 * Vertical time scale for the video archive that maps a time range onto its height, builds tick
 * points and shift-rotation background bands, and lets the user pan and zoom. Every change of
 * Range goes through its setter, which keeps the span between one minute and 365 days, applies the
 * optional RangeCorrector, rebuilds points and bands and raises the range-changed notification.
 * Drags, the wheel, ChangeRangeScale and a frame-timer auto-scroll started by ShiftScale turn
 * pixel deltas into time using the pixels-per-point value found by updateTimePoints.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
    /// <summary>
    /// Представляет шкалу времени для видеоархива.
    /// </summary>
    public class ArchiveTimeScale : AbstractTimeScale, IArchiveTimeScale
    {
        /// <summary>
        /// Уникальный идентификатор стиля времени для лейбла даты и времени временной шкалы.
        /// </summary>
        public const string DATE_TIME_MODULE_SLIDER_LABEL_SKIN_ID = "{588D9E04-CCAA-49dd-B091-3FE37D438870}";

        /// <summary>
        /// Отступ от верхнего края шкалы полосу смены до первой опорной точки.
        /// </summary>
        private const int SCALE_POINTS_TOP_OFFSET = 10;

        /// <summary>
        /// Шаг времени перемотки колесиком мыши.
        /// </summary>
        private const int MOUSE_WHEEL_STEP = 25;

        /// <summary>
        /// Limits for the span of Range: the setter widens shorter spans and cuts longer ones, and
        /// zooming rejects results at or beyond them.
        /// </summary>
        private readonly TimeSpan _minRange = new TimeSpan(0, 1, 0);
        private readonly TimeSpan _maxRange = new TimeSpan(365, 0, 0, 0);
        private readonly IArchiveTimeScaleRenderer _renderer;

        private TimeRange _range;
        /// <summary>
        /// Pixels between labeled points, from integer division in updateTimePoints; it stays zero
        /// until an interval fits, and while it is zero, pixel-to-time conversion gives no shift.
        /// </summary>
        private int _pointInterval;

        private readonly IFrameTimer _frameTimer;
        private readonly IGlobalEvents _globalEvents;

        /// <summary>
        /// Pixels of travel applied on each frame-timer tick during auto-scroll; set by ShiftScale
        /// and reset by a global mouse-up.
        /// </summary>
        private int _shiftDelta;

        /// <summary>
        /// Replaced as a whole by a fully built dictionary, never edited in place, so readers see
        /// either the old set of points or the new one.
        /// </summary>
        private volatile IDictionary<float, string> _timePoints;

        /// <inheritdoc/>
        public ITimelineRangeCorrector RangeCorrector { get; set; }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ArchiveTimeScale(IArchiveTimeScaleRenderer renderer,
            IGraphicControlsFactory controlsFactory,
            string skinId)
            : base(renderer, skinId, controlsFactory.LayerFactory)
        {
            Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));

            _renderer = Guard.ArgumentNotNull(renderer, nameof(renderer));
            BackgroundSegmentCollection = new List<ScaleBackgroundSegment>();

            Style = new ArchiveTimeScaleStyle();
            Layout = new SpringLayout();
            _timePoints = new ConcurrentDictionary<float, string>();
            _range = TimeRange.Empty;

            _frameTimer = ServiceLocator.GetInstance<IFrameTimer>();
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            _globalEvents.GlobalMouseUp += globalEvents_GlobalMouseUp;
        }

        /// <summary>
        /// Освобождает ресурсы.
        /// </summary>
        public override void Dispose()
        {
            _globalEvents.GlobalMouseUp -= globalEvents_GlobalMouseUp;
            _frameTimer.Elapsed -= frameTimer_Elapsed;
            base.Dispose();
        }

        #region IArchiveTimeScale members

        /// <inheritdoc/>
        public IArchiveTimeScaleStyle Style { get; set; }

        /// <inheritdoc/>
        public override TimeRange Range
        {
            get
            {
                return _range;
            }

            set
            {
                // An equal value is ignored, with no rebuild and no notification.
                if (!_range.Equals(value))
                {
                    var previousRange = _range;

                    if (value.Span < _minRange)
                    {
                        // Short spans grow evenly on both sides: a 20 s span is 40 s short, so 20
                        // s is added before and after, giving 60 s. Begin and end are clamped
                        // first, so subtracting or adding the delta cannot pass DateTime.MinValue
                        // or MaxValue.
                        var delta = new TimeSpan((_minRange - value.Span).Ticks / 2);
                        var begin = new DateTime(Math.Max(value.Begin.Ticks, (DateTime.MinValue + delta).Ticks));
                        var end = new DateTime(Math.Min(value.End.Ticks, (DateTime.MaxValue - delta).Ticks));

                        value = new TimeRange(begin - delta, end + delta);
                    }
                    else if (value.Span > _maxRange)
                    {
                        // Long spans keep their Begin and lose the part beyond 365 days.
                        value = new TimeRange(value.Begin, value.Begin + _maxRange);
                    }

                    _range = RangeCorrector?.CorrectRange(value) ?? value;

                    // Points and bands are rebuilt before the notification, so range-change
                    // handlers see a scale that already matches the new range.
                    updateTimePoints();
                    updateBackground();
                    invalidateControl();

                    OnRangeChanged(previousRange);
                }
            }
        }

        /// <inheritdoc/>
        public override ShiftRotation ShiftRotation
        {
            get
            {
                return base.ShiftRotation;
            }

            set
            {
                base.ShiftRotation = value;
                // Bands depend on the rotation and are rebuilt; time points do not depend on it.
                updateBackground();
            }
        }

        /// <inheritdoc/>
        public IDictionary<float, string> TimePoints
        {
            get
            {
                return _timePoints;
            }
        }

        /// <inheritdoc/>
        public IList<ScaleBackgroundSegment> BackgroundSegmentCollection { get; }

        /// <inheritdoc/>
        public override void ChangeRangeScale(int shiftY, int changeByPointY)
        {
            if (shiftY != 0)
            {
                changeRangeScale(getTimeScaleShiftByMouseShift(shiftY), getTimeForZoomAbout(changeByPointY));
            }
        }

        #endregion IArchiveTimeScale members

        #region Overrides methods

        /// <inheritdoc/>
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // Points are built on draw if none exist yet; if no interval fits the range, this
            // retry happens on every draw.
            if (TimePoints.Count == 0)
            {
                updateTimePoints();
            }

            base.OnDraw(graphics, selector);
            _renderer.Draw(this);
        }

        /// <inheritdoc/>
        protected override void OnDrawBackground(IGraphics graphics)
        {
            base.OnDrawBackground(graphics);
            _renderer.DrawBackground(this);
        }

        #endregion Overrides methods

        #region Mouse methods

        /// <inheritdoc/>
        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            base.ProcessMouseMove(e);

            if (e.Button != global::System.Windows.Forms.MouseButtons.None && MouseMode == MouseMode.Drag)
            {
                // Moving the mouse up gives a positive delta. A left drag pans by the matching
                // time; a right drag zooms about the time under the point where the button went
                // down.
                var delta = LastMousePoint - e.Y;

                if (delta != 0)
                {
                    var shiftDelta = getTimeScaleShiftByMouseShift(delta);

                    switch (e.Button)
                    {
                        case global::System.Windows.Forms.MouseButtons.Left:
                            moveRange(shiftDelta);
                            break;
                        case global::System.Windows.Forms.MouseButtons.Right:
                            changeRangeScale(shiftDelta, getTimeForZoomAbout(LastMouseDownPoint));
                            break;
                    }

                    // The stored point advances only when the pointer moved, so each delta is
                    // measured from the last position that was handled.
                    LastMousePoint = e.Y;
                }
            }

            e.Trapped = true;
        }

        private void globalEvents_GlobalMouseUp(object sender, GlobalMouseEventArgs e)
        {
            // A mouse-up anywhere raises this, so releasing the button outside the scale still
            // stops auto-scroll.
            _frameTimer.Elapsed -= frameTimer_Elapsed;
            _shiftDelta = 0;
        }

        private void frameTimer_Elapsed(object sender, EventArgs e)
        {
            // Each tick moves the range by the time worth _shiftDelta pixels, until ShiftScale(0),
            // a mouse-up or Dispose detaches the handler.
            moveRange(getTimeScaleShiftByMouseShift(_shiftDelta));
        }

        /// <inheritdoc/>
        public override void ShiftScale(int delta)
        {
            // Detaching first keeps at most one subscription; a zero delta only stops scrolling.
            _frameTimer.Elapsed -= frameTimer_Elapsed;
            _shiftDelta = delta;

            if (delta != 0)
            {
                _frameTimer.Elapsed += frameTimer_Elapsed;
            }
        }

        /// <inheritdoc/>
        public override void ProcessMouseWheel(ChainedMouseEventArgs e)
        {
            base.ProcessMouseWheel(e);

            // Each wheel event counts as 25 px in the direction of its sign, whatever its
            // magnitude.
            var delta = MOUSE_WHEEL_STEP * Math.Sign(e.Delta);

            if (delta != 0)
            {
                var shiftDelta = getTimeScaleShiftByMouseShift(delta);

                if (KeyboardHelper.IsControlKeyPressed)
                {
                    // With Ctrl held, the wheel pans by the negated shift instead of zooming about
                    // the pointer's time.
                    moveRange(-shiftDelta);
                }
                else
                {
                    changeRangeScale(shiftDelta, getTimeForZoomAbout(e.Y));
                }
            }

            e.Trapped = true;
        }

        #endregion Mouse methods

        #region Event handles

        /// <inheritdoc/>
        protected override void OnClientSizeChanged()
        {
            updateScaleBounds();
            invalidateControl();

            base.OnClientSizeChanged();
        }

        /// <inheritdoc/>
        protected override void OnSkinApplied()
        {
            updateTimePoints();
            _renderer.InvalidateStyle();

            base.OnSkinApplied();
        }

        #endregion Event handles

        #region Private methods

        private TimeSpan getTimeScaleShiftByMouseShift(int mouseShift)
        {
            // Converts pixels to time through the current pixels per point: with 60 px per 1 h
            // point, 30 px gives 30 min. Divides by _pointInterval; while it is zero, before time
            // points have been built, no shift is produced.
            if (_pointInterval == 0)
            {
                return TimeSpan.Zero;
            }

            return new TimeSpan((long)(PointIntervalTime.Ticks * (float)mouseShift / _pointInterval));
        }

        private DateTime getTimeForZoomAbout(int posY)
        {
            var timeline = Parent as ArchiveTimeline;
            // Inside the parent timeline's slider the zoom anchors on CursorTime; elsewhere, or
            // when the parent is not an ArchiveTimeline, it anchors on the time at that Y offset.
            var inSlider = timeline != null && posY >= timeline.Slider.Location.Y && posY <= timeline.Slider.Location.Y + timeline.Slider.Height;

            if (!inSlider)
            {
                return GetTimeForOffset(posY);
            }

            return CursorTime;
        }

        private void moveRange(TimeSpan shiftDelta)
        {
            var newRange = new TimeRange(Range.Begin + shiftDelta, Range.End + shiftDelta);

            // A pan that would begin before the corrector's minimum date is dropped, not shortened
            // to that date.
            if (RangeCorrector == null || newRange.Begin >= RangeCorrector.MinDate())
            {
                Range = newRange;
            }
        }

        private void changeRangeScale(TimeSpan shiftDelta, DateTime relativeScaleTime)
        {
            // Zoom keeps the anchor at the same relative position. Range 0–10 h, anchor 4 h, shift
            // 1 h: 6 h lie after the anchor, so the end moves in by 0.6 × 2 × 1 h = 1.2 h and the
            // begin by 0.4 × 2 × 1 h = 0.8 h, giving 0.8–8.8 h with the anchor still 40 % down. A
            // positive shift narrows the range and a negative one widens it; an anchor at End
            // gives no zoom.
            var timeSpan = Range.End - relativeScaleTime;

            if (timeSpan.Ticks == 0 || Range.Span.Ticks == 0)
            {
                return;
            }

            var segment = new TimeSpan((long)((float)timeSpan.Ticks / (float)Range.Span.Ticks * shiftDelta.Ticks * 2.0f));
            var end = new TimeSpan((long)(((Range.Span - timeSpan).Ticks / (float)Range.Span.Ticks) * shiftDelta.Ticks * 2.0f));

            var begin = Range.Begin.Add(end);
            var finish = Range.End.Subtract(segment);

            // A result that is inverted, or whose span is not strictly between the limits, is
            // discarded and Range stays as it was.
            if (begin < finish)
            {
                var newRange = new TimeRange(begin, finish);
                if (newRange.Span > _minRange && newRange.Span < _maxRange)
                {
                    Range = newRange;
                }
            }
        }

        private void updateScaleBounds()
        {
            // Point and band offsets depend on the scale height, so both are rebuilt after the
            // bounds change.
            ScaleBounds = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);

            updateTimePoints();
            updateBackground();
        }

        private void updateBackground()
        {
            _renderer.InvalidateTrackCache();

            BackgroundSegmentCollection.Clear();

            var begin = Range.Begin;

            // No rotation, or a begin at DateTime.MinValue, leaves the band list empty.
            if (ShiftRotation == null || begin == DateTime.MinValue)
            {
                return;
            }

            // Over 864000 seconds, ten days, the whole range is a single Light band with shift
            // number -1.
            if (Range.Span.TotalSeconds > 864000)
            {
                addBackgroundSegment(begin, Range.End, ScaleBackgroundType.Light, -1);
                return;
            }

            // The first band runs from the range begin to the end of the shift that contains it,
            // computed from the rotation start without passing DateTime.MaxValue and then clipped
            // at the range end.
            var shiftNumber = getNumberOfShiftRotation(begin);
            var end = ShiftRotation.BeginningTime.AddTicks(Math.Min(DateTime.MaxValue.Ticks - ShiftRotation.BeginningTime.Ticks, ShiftRotation.ShiftLength.Ticks * shiftNumber));

            if (end > Range.End)
            {
                end = Range.End;
            }

            // Shift ids cycle through 1..ShiftCountPerDay. Example: rotation from 08:00, 12 h
            // shifts, two per day, range from 21:00 the same day: 13 h in gives shift 2, ending at
            // 08:00 the next day with id 2; the next band wraps to id 1.
            var shiftId = (int)((shiftNumber - 1) % ShiftRotation.ShiftCountPerDay) + 1;
            // Odd shift numbers start as Dark and even ones as Light, and each following band
            // flips the type.
            var type = isLightSegment(shiftNumber) ? ScaleBackgroundType.Dark : ScaleBackgroundType.Light;

            addBackgroundSegment(begin, end, type, shiftId);

            for (var currentEnd = end; currentEnd < Range.End;)
            {
                shiftId++;
                if (shiftId > ShiftRotation.ShiftCountPerDay)
                {
                    shiftId = 1;
                }

                begin = currentEnd;
                // Later bands are one shift long each, and the last one is cut at the range end.
                end = begin + ShiftRotation.ShiftLength;

                if (end > Range.End)
                {
                    end = Range.End;
                }

                type = type == ScaleBackgroundType.Light ?
                    ScaleBackgroundType.Dark : ScaleBackgroundType.Light;

                addBackgroundSegment(begin, end, type, shiftId);

                currentEnd = end;
            }

            invalidateControl();
        }

        private void addBackgroundSegment(DateTime startTime, DateTime endTime, ScaleBackgroundType type, int shiftNumber)
        {
            var top = (int)Math.Round(this.GetScaleOffsetForTime(startTime));
            var bottom = (int)Math.Round(this.GetScaleOffsetForTime(endTime));

            top = top < ScaleBounds.Top ? ScaleBounds.Top : top;
            bottom = bottom < ScaleBounds.Top ? ScaleBounds.Top : bottom;

            var rect = new Rectangle(ScaleBounds.Left, top, ScaleBounds.Width, bottom - top);

            BackgroundSegmentCollection.Add(new ScaleBackgroundSegment(rect, type, shiftNumber));
        }

        private long getNumberOfShiftRotation(DateTime time)
        {
            var baseTime = ShiftRotation.BeginningTime;
            var interval = ShiftRotation.ShiftLength;

            var snappedTimeSpan = time - baseTime;
            // The quotient counts whole shifts since the rotation start. Adding one makes the
            // result 1-based, and a time exactly on a boundary belongs to the shift that starts
            // there. Before the start, remainders are negative or zero: with 12 h shifts, -3 h
            // gives 0 and -15 h gives -1.
            var shiftRotationNumber = Math.DivRem(snappedTimeSpan.Ticks, interval.Ticks, out var timeSpanRemainder);

            if (timeSpanRemainder >= 0)
            {
                shiftRotationNumber++;
            }

            return shiftRotationNumber;
        }

        private static bool isLightSegment(long shiftNumber)
        {
            return shiftNumber % 2 != 0;
        }

        private void updateTimePoints()
        {
            // Takes the first allowable interval that gives between 1 and MaxPointCount points
            // over the range; if none does, the previous points and pixel interval remain.
            foreach (var interval in AllowableTimePointIntervals.Values)
            {
                var pointCount = (int)(Range.Span.Ticks / interval.Ticks);

                if (pointCount == 0 || pointCount > MaxPointCount)
                {
                    continue;
                }

                var newTimePoints = new ConcurrentDictionary<float, string>();

                _pointInterval = ScaleBounds.Height / pointCount;
                PointIntervalTime = interval;

                // Minor points fall every quarter interval, on multiples of that step counted from
                // DateTime tick zero, starting at the first multiple strictly after Range.Begin.
                // With 1 h points and a begin of 10:07, the first is 10:15, and only 11:00, 12:00
                // and so on carry a label.
                var timeMinStep = PointIntervalTime.Ticks / 4;
                var actualScalePointTime = new DateTime((Range.Begin.Ticks / timeMinStep + 1) * timeMinStep);

                while (actualScalePointTime < Range.End)
                {
                    var addTimeMarker = (actualScalePointTime.Ticks % PointIntervalTime.Ticks) == 0;
                    addNewTimePoint(newTimePoints, actualScalePointTime, addTimeMarker);
                    actualScalePointTime = actualScalePointTime.AddTicks(timeMinStep);
                }

                _timePoints = newTimePoints;
                break;
            }

            invalidateControl();
        }

        private void addNewTimePoint(IDictionary<float, string> target, DateTime time, bool withText)
        {
            var description = string.Empty;

            if (withText)
            {
                // Intervals of a day or more are labeled with the date, shorter ones with the
                // time.
                description = PointIntervalTime.TotalDays >= 1 ? time.GetShortDatePreview() : time.GetLongTimePreview();
            }

            var offset = this.GetScaleOffsetForTime(time);

            // Labeled points closer than 10 px to the scale top are left out; unlabeled ones are
            // always kept.
            if (!withText || offset > ScaleBounds.Top + SCALE_POINTS_TOP_OFFSET)
            {
                target.Add(offset, description);
            }
        }

        private void invalidateControl()
        {
            Invalidate();
        }

        #endregion Private methods

        #region IUIAHelpTextSupport implementation

        /// <inheritdoc/>
        public override HelpText HelpText
        {
            get
            {
                // Exposes the points, two style values and the background bands as help text for
                // UI automation.
                var helpText = base.HelpText;
                helpText.AddValue(nameof(TimePoints), TimePoints);

                var styleHelpText = new HelpText();
                styleHelpText.AddValue("ScaleTitleTopOffset", Style.ScaleTitleTopOffset);
                styleHelpText.AddValue("ScaleTitleHeight", Style.ScaleTitleHeight);
                helpText.AddValue(nameof(Style), styleHelpText);

                helpText.AddValue(nameof(BackgroundSegmentCollection), BackgroundSegmentCollection);
                return helpText;
            }
        }

        #endregion IUIAHelpTextSupport implementation
    }
}
