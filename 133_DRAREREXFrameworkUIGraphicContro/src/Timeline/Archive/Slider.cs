/*
 * A draggable slider button for the archive timeline that can show two text labels, filled either
 * from one DateTime or from a TimeRange. The labels are created only when isDateTimeVisible is
 * set; otherwise they stay null, so every method that touches them checks that flag first. A
 * SpringLayout positions the labels, and its constraints are rebuilt each time a skin is applied,
 * using LeftTimeOffset as the left margin. Filling the labels may widen the slider to fit the
 * text, but never narrows it. Press and release toggle Capture and mark the chained event as
 * trapped.
 */
using System;
using System.Drawing;
using System.Threading;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Archive
{
    public class Slider : CompositeBackgroundButton, ISlider
    {
        private const int VERTICAL_CENTER_OFFSET_LABELS = 3;

        private readonly ILabel _timeLabel;
        private readonly ILabel _dateLabel;

        private int _leftTimeOffset;
        private readonly SpringLayout _layout;
        private readonly bool _isDateTimeVisible;

        public Slider(
            string skinId,
            IGraphicControlsFactory controlsFactory,
            IImageButtonRenderer renderer,
            bool isDateTimeVisible,
            string dateModuleSkinId,
            string timeModuleSkinId
            ) : base(skinId, controlsFactory, renderer)
        {
            Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            
            _layout = new SpringLayout();
            Layout = _layout;
            _isDateTimeVisible = isDateTimeVisible;

            if (_isDateTimeVisible)
            {
                // Both labels are added as child controls with IsEnabled turned off.
                _timeLabel = controlsFactory.CreateLabel(timeModuleSkinId);
                _timeLabel.IsEnabled = false;
                Controls.Add(_timeLabel);
                
                _dateLabel = controlsFactory.CreateLabel(dateModuleSkinId);
                _dateLabel.IsEnabled = false;
                Controls.Add(_dateLabel);
            }
        }

        /// <summary>
        /// Sets the labels' left margin and enters the width calculation on each Set call. The
        /// layout constraints read it only in setLabelsConstraint, so a change reaches the layout
        /// at the next skin application.
        /// </summary>
        public int LeftTimeOffset
        {
            get { return _leftTimeOffset; }
            set { _leftTimeOffset = value; }
        }

        public void SetDateTime(DateTime dateTime)
        {
            if (_isDateTimeVisible)
            {
                // The current thread's culture supplies the formats: the long time pattern goes to
                // the time label and the short date pattern to the date label.
                var culture = Thread.CurrentThread.CurrentCulture;
                _timeLabel.Text = dateTime.ToString(culture.DateTimeFormat.LongTimePattern, culture.DateTimeFormat);
                _dateLabel.Text = dateTime.ToString(culture.DateTimeFormat.ShortDatePattern, culture.DateTimeFormat);

                _dateLabel.Size = _dateLabel.GetRequiredSize(_dateLabel.Text);
                _timeLabel.Size = _timeLabel.GetRequiredSize(_timeLabel.Text);

                // The width needed is the wider label plus the left margin. For example, with a
                // date label 60 wide, a time label 70 wide and an offset of 12, minWidth is 82.
                // Size changes only when the current width is below that.
                var minWidth =
                    Math.Max(_dateLabel.Size.Width, _timeLabel.Size.Width) +
                    _leftTimeOffset;

                if (Size.Width < minWidth)
                {
                    Size = new Size(
                        minWidth,
                        Size.Height);
                }
            }
        }

        public void SetTimeRange(TimeRange timeRange)
        {
            if (_isDateTimeVisible)
            {
                var culture = Thread.CurrentThread.CurrentCulture;
                // Both labels use the long time pattern here: the range's Begin goes into the time
                // label and its End into the date label.
                _timeLabel.Text = timeRange.Begin.ToString(culture.DateTimeFormat.LongTimePattern, culture.DateTimeFormat);
                _dateLabel.Text = timeRange.End.ToString(culture.DateTimeFormat.LongTimePattern, culture.DateTimeFormat);

                _dateLabel.Size = _dateLabel.GetRequiredSize(_dateLabel.Text);
                _timeLabel.Size = _timeLabel.GetRequiredSize(_timeLabel.Text);

                var minWidth =
                    Math.Max(_dateLabel.Size.Width, _timeLabel.Size.Width) +
                    _leftTimeOffset;

                if (Size.Width < minWidth)
                {
                    Size = new Size(
                        minWidth,
                        Size.Height);
                }
            }
        }

        #region Overrides of CompositeBackgroundButton

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            // Capture is set before the base handler runs, and the event is marked trapped.
            Capture = true;
            e.Trapped = true;

            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            Capture = false;
            e.Trapped = true;

            base.OnMouseUp(e);
        }

        protected override void OnSkinApplied()
        {
            // The skin's minimum size is used only when no size has been set yet and the style
            // provides a nonempty minimum for its normal background image.
            if(Size == Size.Empty &&
                CompositeBackgroundButtonStyle != null &&
                CompositeBackgroundButtonStyle.NormalBackgroundImage.MinimumSize != Size.Empty)
            {
                Size = CompositeBackgroundButtonStyle.NormalBackgroundImage.MinimumSize;
            }

            // Constraints are set before the base skin handling runs.
            setLabelsConstraint();
            base.OnSkinApplied();
        }

        #endregion

        private void setLabelsConstraint()
        {
            if(!_isDateTimeVisible)
            {
                return;
            }

            // Existing constraints are discarded before new ones are added, so each skin
            // application starts from a fresh set.
            _layout.DiscardConstraints();

            // Each label spans from LeftTimeOffset to the slider's right edge. The time label is
            // tied by its top edge and the date label by its bottom edge to the vertical centre,
            // with offsets of opposite sign.
            _layout.SetConstraint(Edge.LEFT, _timeLabel, LeftTimeOffset, Edge.LEFT, this);
            _layout.SetConstraint(Edge.RIGHT, _timeLabel, 0, Edge.RIGHT, this);
            _layout.SetConstraint(Edge.TOP, _timeLabel, -VERTICAL_CENTER_OFFSET_LABELS, Edge.VERTICAL_CENTER, this);

            _layout.SetConstraint(Edge.LEFT, _dateLabel, LeftTimeOffset, Edge.LEFT, this);
            _layout.SetConstraint(Edge.RIGHT, _dateLabel, 0, Edge.RIGHT, this);
            _layout.SetConstraint(Edge.BOTTOM, _dateLabel, VERTICAL_CENTER_OFFSET_LABELS, Edge.VERTICAL_CENTER, this);
        }
    }
}
