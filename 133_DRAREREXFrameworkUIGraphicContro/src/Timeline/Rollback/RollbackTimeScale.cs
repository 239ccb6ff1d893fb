/*
 * Maintains a vertical time scale that turns its time Range into a list of tick marks (TimePoints)
 * and lets the user shift the range by dragging. Changing Range, DefaultRangeSpan,
 * NumberOfSmallTimePoints, the alert time or the client size rebuilds TimePoints through
 * updateTimePoints. That method also recomputes _pointInterval, the pixel height of one
 * PointIntervalTime step. The drag handler reads _pointInterval to turn pixels back into ticks.
 * The renderer draws the control after the base drawing. When an alert time is set, big ticks line
 * up with it and are labelled with their seconds from it.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Rollback
{
    public class RollbackTimeScale : AbstractTimeScale, IRollbackTimeScale
    {
        private TimeRange _range;
        private readonly IRollbackTimeScaleRenderer _renderer;
        private TimeSpan _defaultRangeSpan;
        private int _numberOfSmallTimePoints;
        /// <summary>
        /// Pixels per PointIntervalTime step, set only by updateTimePoints; stays 0 until the first
        /// rebuild with a nonzero height.
        /// </summary>
        private int _pointInterval;
        /// <summary>
        /// Null means no alert: ticks start at Range.Begin and carry no labels.
        /// </summary>
        private DateTime? _alertDateTime;

        public RollbackTimeScale(IRollbackTimeScaleRenderer renderer, string skinId, IGraphicControlLayerFactory layerFactory)
            : base(renderer, skinId, layerFactory)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");

            Style = new RollbackTimeScaleStyle();
            TimePoints = new List<KeyValuePair<float, KeyValuePair<bool, string>>>();
            PossibleLayers = new List<IGraphicControlLayer> { layerFactory.GetTopLayer() };

            // CursorTime must be set before setDefaultRangeValue, which skips the default range
            // while it equals DateTime.MinValue.
            CursorTime = DateTime.Now;
            _alertDateTime = null;
            // The span and small-tick count go straight to the fields, so their setters' rebuilds
            // do not run during construction.
            _defaultRangeSpan = new TimeSpan(0, 1, 0);
            PointIntervalTime = new TimeSpan(0, 0, 10);
            _numberOfSmallTimePoints = 2;
            setDefaultRangeValue();
            ToolTipInfo.Text = "RollbackTimeScale";
        }

        public bool IsCurrentAlertTimeAvailable { get { return _alertDateTime.HasValue; } }

        public float CurrentAlertTimeOffset
        {
            get
            {
                if (IsCurrentAlertTimeAvailable)
                {
                    return this.GetScaleOffsetForTime(_alertDateTime.Value);
                }
                throw new InvalidOperationException("Can not get alert time offset because alert time is not available.");
            }
        }

        public IRollbackTimeScaleStyle Style { get; set; }

        public TimeSpan DefaultRangeSpan 
        {
            get { return _defaultRangeSpan; }
            set
            {
                _defaultRangeSpan = value;
                updateTimePoints();
            }
        }

        public int NumberOfSmallTimePoints
        {
            get { return _numberOfSmallTimePoints; }
            set
            {
                _numberOfSmallTimePoints = value;
                updateTimePoints();
            }
        }

        public override TimeRange Range
        {
            get { return _range; }
            set
            {
                // Equal values are ignored, so there is no rebuild or event. Points are rebuilt
                // before OnRangeChanged, so handlers see the new TimePoints.
                if (!_range.Equals(value))
                {
                    var previous = _range;
                    _range = value;
                    updateTimePoints();
                    OnRangeChanged(previous);
                }
            }
        }

        public IList<KeyValuePair<float, KeyValuePair<bool, string>>> TimePoints { get; private set; }

        public void SetAlertDateTime(DateTime alertTime)
        {
            // Compares against the nullable field, so the first call always differs from null and
            // triggers a rebuild.
            if (alertTime != _alertDateTime)
            {
                _alertDateTime = alertTime;
                updateTimePoints();
            }
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);
            _renderer.Draw(this);
        }

        protected override void OnSkinApplied()
        {
            setDefaultRangeValue();
            base.OnSkinApplied();
        }

        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            base.ProcessMouseMove(e);

            if (e.Button == MouseButtons.Left && MouseMode == MouseMode.Drag)
            {
                // Moving the pointer up gives a positive delta and shifts the range later. With a
                // 10 s interval drawn 50 px tall, a 5 px move gives 10 s * 5 / 50 = 1 s.
                var delta = LastMousePoint - e.Y;
                if (delta != 0)
                {
                    float correction = (float)PointIntervalTime.Ticks * (float)delta / _pointInterval;
                    var timeDelta = new TimeSpan((long)correction);

                    Range = new TimeRange(Range.Begin + timeDelta, Range.End + timeDelta);

                    // Storing the new Y makes the next move event shift only by its own increment.
                    LastMousePoint = e.Y;
                }
                e.Trapped = true;
            }
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            base.ProcessMouseDown(e);
            // Every mouse down is trapped, whatever the button.
            e.Trapped = true;
        }

        protected override void OnClientSizeChanged()
        {
            // ScaleBounds must match the new client area before updateTimePoints divides its
            // height.
            ScaleBounds = ClientRectangle;
            updateTimePoints();
            base.OnClientSizeChanged();
        }

        private void setDefaultRangeValue()
        {
            // Writes _range directly, so neither updateTimePoints nor OnRangeChanged runs here.
            if (DefaultRangeSpan.Ticks != 0 &&
                CursorTime != DateTime.MinValue)
            {
                _range = TimeRange.OneThirdToEnd(DefaultRangeSpan, CursorTime);
            }
        }

        private void updateTimePoints()
        {
            // Skipped while the control has no height or the interval is zero, which leaves
            // TimePoints and _pointInterval unchanged.
            if (ClientSize.Height == 0 || PointIntervalTime.Ticks == 0)
            {
                return;
            }

            // A 300 px scale showing 60 s at 10 s steps gives 300 / 6 = 50 px per step. Math.Max
            // keeps the divisor at least 1 when the range is shorter than one step.
            _pointInterval = ScaleBounds.Height / Math.Max(1, (int)(Range.Span.Ticks / PointIntervalTime.Ticks));

            TimePoints.Clear();
            // With the defaults, 10 s / 2 gives a small tick every 5 s.
            long smallPointIntervalInTicks = PointIntervalTime.Ticks / NumberOfSmallTimePoints;
            long timeLeftCount = 0;

            var startIntervalDate = Range.Begin;
            if (IsCurrentAlertTimeAvailable)
            {
                // Finds the first alert-aligned big tick after Range.Begin, and division truncates
                // toward zero. If Begin is 25 s after the alert, the count is 2, raised to 3, so
                // the start is 30 s after the alert. If Begin is 25 s before, the count is -2 with
                // no increment, so the start is 20 s before.
                timeLeftCount = (Range.Begin.Ticks - _alertDateTime.Value.Ticks) / PointIntervalTime.Ticks;

                if (timeLeftCount >= 0)
                {
                    timeLeftCount++;
                }

                startIntervalDate = new DateTime(_alertDateTime.Value.Ticks + timeLeftCount * PointIntervalTime.Ticks);
            }

            // Fills the gap between startIntervalDate and Range.Begin with small ticks.
            addNewSmallPointsForInterval(startIntervalDate, Range.Begin, smallPointIntervalInTicks);

            var time = startIntervalDate;
            while (time < Range.End)
            {
                // A big tick falls where time is a whole number of intervals from the start. Each
                // big tick also gets a small tick at the same offset below.
                if ((startIntervalDate.Ticks - time.Ticks) % PointIntervalTime.Ticks == 0)
                {
                    string s = string.Empty;
                    if (IsCurrentAlertTimeAvailable)
                    {
                        // The label is the seconds from the alert: a count of 3 with 10 s steps
                        // gives "30" and a count of -2 gives "-20". The tick at the alert itself
                        // stays unlabelled.
                        s = (timeLeftCount * PointIntervalTime.TotalSeconds).ToString();
                        if(timeLeftCount == 0)
                        {
                            s = string.Empty;
                        }
                    }

                    addNewTimePoint(time, true, s);
                    timeLeftCount++;
                }
                addNewTimePoint(time, false, string.Empty);

                time = time.AddTicks(smallPointIntervalInTicks);
            }
        }

        private void addNewSmallPointsForInterval(DateTime startIntervalDate, DateTime endIntervalDate, long smallPointIntervalInTicks)
        {
            // Walks backwards from the start in small steps. A start 5 s after Begin with 5 s
            // steps adds one tick at Begin, and a gap shorter than one step adds none.
            long bigPointIntervalTicks = startIntervalDate.Ticks - endIntervalDate.Ticks;
            long smallPointCount = bigPointIntervalTicks / smallPointIntervalInTicks;

            var time = startIntervalDate;
            for (int i = 0; i < smallPointCount; i++)
            {
                time = time.AddTicks(-smallPointIntervalInTicks);
                addNewTimePoint(time, false, string.Empty);
            }
        }

        private void addNewTimePoint(DateTime time, bool isBigPoint, string text)
        {
            // Each entry pairs the scale offset of the time with a big-tick flag and the label
            // text.
            var offset = this.GetScaleOffsetForTime(time);
            TimePoints.Add(new KeyValuePair<float, KeyValuePair<bool, string>>(offset, new KeyValuePair<bool, string>(isBigPoint, text)));
        }
    }
}
