using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.CustomScrollBar
{
    /// <summary>
    /// A flat scroll bar drawn by the control itself (track and thumb); its controllers keep it in step with the
    /// native scroll state of the control it stands beside.
    /// </summary>
    public class CustomScrollBar : UserControl
    {
        private int _minimum;
        private int _maximum = 100;
        private int _value;
        private int _dragOffset = -1;

        public CustomScrollBar()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            Width = ScrollbarSize;
        }

        public event ScrollEventHandler Scroll;

        public Orientation BarOrientation { get; set; } = Orientation.Vertical;

        public int SmallChange { get; set; } = 1;

        public int LargeChange { get; set; } = 10;

        /// <summary>
        /// Into how many steps one wheel notch divides the bar's range.
        /// </summary>
        public int MouseWheelBarPartitions { get; set; } = 10;

        /// <summary>
        /// Thickness of the bar across its orientation.
        /// </summary>
        public int ScrollbarSize => SystemInformation.VerticalScrollBarWidth;

        public int Minimum
        {
            get => _minimum;
            set { _minimum = value; if (_maximum < value) _maximum = value; Value = _value; }
        }

        public int Maximum
        {
            get => _maximum;
            set { _maximum = value; if (_minimum > value) _minimum = value; Value = _value; }
        }

        public int Value
        {
            get => _value;
            set { _value = Math.Max(_minimum, Math.Min(_maximum, value)); Invalidate(); }
        }

        private int length => BarOrientation == Orientation.Vertical ? Height : Width;

        private int thumbLength
        {
            get
            {
                var range = _maximum - _minimum + LargeChange;
                return range <= 0 ? length : Math.Max(10, length * LargeChange / range);
            }
        }

        private int thumbPosition => _maximum == _minimum ? 0 : (length - thumbLength) * (_value - _minimum) / (_maximum - _minimum);

        private Rectangle thumbRectangle => BarOrientation == Orientation.Vertical
            ? new Rectangle(1, thumbPosition, Width - 2, thumbLength)
            : new Rectangle(thumbPosition, 1, thumbLength, Height - 2);

        private void scrollTo(int value, ScrollEventType type)
        {
            var old = _value;
            Value = value;
            Scroll?.Invoke(this, new ScrollEventArgs(type, old, _value,
                BarOrientation == Orientation.Vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            using (var brush = new SolidBrush(ForeColor))
                e.Graphics.FillRectangle(brush, thumbRectangle);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            var at = BarOrientation == Orientation.Vertical ? e.Y : e.X;
            if (thumbRectangle.Contains(e.Location))
                _dragOffset = at - thumbPosition;
            else
                scrollTo(_value + (at < thumbPosition ? -LargeChange : LargeChange), at < thumbPosition ? ScrollEventType.LargeDecrement : ScrollEventType.LargeIncrement);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragOffset < 0 || length <= thumbLength) return;
            var at = (BarOrientation == Orientation.Vertical ? e.Y : e.X) - _dragOffset;
            scrollTo(_minimum + at * (_maximum - _minimum) / (length - thumbLength), ScrollEventType.ThumbTrack);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragOffset = -1;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            var step = Math.Max(1, (_maximum - _minimum) / Math.Max(1, MouseWheelBarPartitions));
            scrollTo(_value - Math.Sign(e.Delta) * step, e.Delta > 0 ? ScrollEventType.SmallDecrement : ScrollEventType.SmallIncrement);
        }
    }
}
