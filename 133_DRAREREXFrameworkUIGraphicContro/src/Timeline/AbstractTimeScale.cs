/*
 * Maps between times in a TimeRange and vertical pixel offsets inside ScaleBounds for a timeline
 * scale widget, with later times lower down. Subclasses supply Range and may override
 * ChangeRangeScale and ShiftScale, which do nothing here. Pressing the mouse records the press Y,
 * enters Drag mode and captures the mouse. Releasing returns to Normal mode. Assigning ScaleBounds
 * raises ScaleBoundsChanged, and subclasses raise RangeChanged through OnRangeChanged.
 */
namespace DRAREREX.Framework.UI.GraphicControls.Timeline
{
    using global::System;
    using global::System.Drawing;
    using global::System.Windows.Forms;
    using BaseUtils;
    using BusinessLayer.Contracts.Configuration;
    using Contracts.Factories;
    using Contracts.GraphicControls;
    using Contracts.GraphicControls.Timeline;
    using Contracts.LayoutManager;
    using Framework.Utility;
    using Framework.Utility.CustomUIA;
    using Widget;

    public abstract class AbstractTimeScale : Widget, ITimeScale
    {
        /// <summary>
        /// Smallest pixel gap between scale points. It is the default for PointsIntervalMin, which
        /// MaxPointCount divides by.
        /// </summary>
        private const Int32 DEFAULT_MIN_POSITION_INTERVAL = 20;

        protected Int32 LastMousePoint;
        protected Int32 LastMouseDownPoint;
        protected MouseMode MouseMode;

        private Rectangle _scaleBounds;
        private DateTime _cursor;

        public abstract TimeRange Range { get; set; }

        protected AbstractTimeScale(IGraphicControlRenderer renderer, String skinId, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            PointsIntervalMin = DEFAULT_MIN_POSITION_INTERVAL;
            IsFocusable = true;
            Cursor = Cursors.Hand;
        }

        public event DataEventHandler<TimeRange> RangeChanged;
        public event EventHandler ScaleBoundsChanged;

        public DateTime GetTimeForOffset(Single offset)
        {
            // An empty or inverted scale has no pixels to map, so every offset maps to the start
            // of the range.
            if (ScaleBounds.Height <= 0)
            {
                return Range.Begin;
            }

            // Offsets are relative to the scale's top edge. For example, with Top 10, Height 100
            // and a one-hour range, offset 60 gives temp 50, which is half the height and so 30
            // minutes after Begin.
            Single temp = offset - ScaleBounds.Top;

            TimeSpan timeTo = new TimeSpan((Int64)(Range.Span.Ticks * (temp / ScaleBounds.Height)));

            // Offsets above or below the scale would give times outside the range, so the result
            // is clamped to Begin..End.
            return MathHelper.FitToInterval(Range.Begin.Add(timeTo), Range.Begin, Range.End);
        }

        public Single GetScaleOffsetForTime(DateTime time)
        {
            return GetScaleOffsetForTime(time, Range, ScaleBounds);
        }
        public static Single GetScaleOffsetForTime(DateTime time, TimeRange range, Rectangle scaleBounds)
        {
            // DateTime.MaxValue is checked before the span test, so it gets this fixed offset even
            // when the range is empty.
            if (time == DateTime.MaxValue)
            {
                return 100000f;
            }

            if (range.Span.Ticks == 0)
            {
                return 0;
            }

            // Measures upward from the bottom edge by the time's share of the span before End. For
            // example, with Bottom 110, Height 100 and a one-hour range, a time 15 minutes before
            // End gives 110 - 25 = 85.
            return (Single)scaleBounds.Bottom - (Single)(range.End.Ticks - time.Ticks) /
                        (Single)range.Span.Ticks * (Single)scaleBounds.Height;
        }

        public static Single GetScaleDistanceForDuration(TimeSpan duration, TimeRange range, Rectangle scaleBounds)
        {
            Int64 rangeSpan = range.Span.Ticks;
            if (rangeSpan > 0)
            {
                // Scales the duration by pixels per tick. For example, Height 100 and a one-hour
                // span make 15 minutes map to 25 pixels. A zero or negative span returns 0.
                return (Single)scaleBounds.Height * duration.Ticks / rangeSpan;
            }

            return 0;
        }

        public Boolean IsItFinal { get; set; }

        public DateTime CursorTime
        {
            get
            {
                return _cursor;
            }

            set
            {
                // The setter only stores the value and raises no event.
                if (_cursor != value)
                {
                    _cursor = value;
                }
            }
        }

        public virtual ShiftRotation ShiftRotation { get; set; }

        public virtual TimeSpan PointIntervalTime { get; set; }

        public Int32 PointsIntervalMin { get; set; }

        public Rectangle ScaleBounds
        {
            get
            {
                return _scaleBounds;
            }
            set
            {
                // Every assignment raises ScaleBoundsChanged, even when the new rectangle equals
                // the old one.
                _scaleBounds = value;
                onScaleBoundsChanged();
            }
        }
        public Int32 MaxPointCount
        {
            get
            {
                // Integer division, so a partial interval is dropped. For example, Height 250 with
                // a minimum of 20 gives 12. PointsIntervalMin must be nonzero.
                return ScaleBounds.Height / PointsIntervalMin;
            }
        }

        public virtual void ChangeRangeScale(Int32 shiftY, Int32 changeByPointY)
        {

        }

        public virtual void ShiftScale(Int32 delta)
        {

        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            base.ProcessMouseDown(e);

            // Both fields start at the press point. LastMousePoint can then track later moves
            // while LastMouseDownPoint keeps where the drag began.
            LastMousePoint = e.Y;
            LastMouseDownPoint = e.Y;
            MouseMode = MouseMode.Drag;
            // Capture keeps mouse events coming to this widget while the button is held, even
            // outside its bounds.
            Capture = true;

            // Marks the event as handled by this widget.
            e.Trapped = true;
        }

        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            base.ProcessMouseUp(e);

            MouseMode = MouseMode.Normal;
            Capture = false;

            e.Trapped = true;
        }

        protected void OnRangeChanged(TimeRange oldRange)
        {
            RangeChanged.Call(this, oldRange);
        }

        private void onScaleBoundsChanged()
        {
            ScaleBoundsChanged.Call(this);
        }

        public override HelpText HelpText
        {
            get
            {
                HelpText helpText = base.HelpText;

                helpText.AddValue("IsItFinal", IsItFinal);
                helpText.AddValue("CursorTime", CursorTime);
                helpText.AddValue("ShiftRotation", ShiftRotation);
                helpText.AddValue("PointIntervalTime", PointIntervalTime);
                helpText.AddValue("PointsIntervalMin", PointsIntervalMin);
                helpText.AddValue("Range", Range);
                helpText.AddValue("ScaleBounds", ScaleBounds);
                helpText.AddValue("MaxPointCount", MaxPointCount);

                return helpText;
            }
        }
    }
}
