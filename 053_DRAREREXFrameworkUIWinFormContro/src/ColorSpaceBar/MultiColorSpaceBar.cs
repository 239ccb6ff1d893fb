/*
 * Paints a bordered bar split into coloured segments, each a percent of the padded width. When
 * IsGradient is set it paints a fixed blue-violet to yellow gradient instead and ignores the
 * segments. AddItem and Clear change the segment list and request a repaint; setting IsGradient
 * does not, so a change to it appears on the next repaint.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using LinearGradientBrush = System.Drawing.Drawing2D.LinearGradientBrush;

namespace DRAREREX.Framework.UI.WinFormControls.ColorSpaceBar
{
    public sealed class MultiColorSpaceBar : ThemeableUserControl
    {
        /// <summary>
        /// Each pair holds a segment's percent in First and its colour in Second, in drawing order
        /// from left to right.
        /// </summary>
        private readonly IList<Pair<int, Color>> _items;

        public bool IsGradient { get; set; }

        public MultiColorSpaceBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            Padding = new Padding(2);
            BackColor = Color.White;
            _items = new List<Pair<int, Color>>();
        }

        public void AddItem(int percent, Color color)
        {
            // An item that would push the total above 100 is dropped without notice; the total may
            // still end below 100, which leaves the right part unfilled.
            if (_items.Sum(item => item.First) + percent > 100)
                return;
            _items.Add(new Pair<int, Color>(percent, color));
            Invalidate();
        }

        public void Clear()
        {
            _items.Clear();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (IsGradient)
                drawGradient(e.Graphics);
            else
                drawItems(e.Graphics);

            using (var pen = new Pen(WinFormControlAppearanceSetter.Style.BorderColor))
            {
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                // base.OnPaint runs after the bar and border are drawn, so Paint handlers draw on
                // top of them.
                base.OnPaint(e);
            }
        }

        private void drawItems(Graphics graphics)
        {
            float x = Padding.Left;
            float height = Height - Padding.Vertical;
            // Example: a Width of 204 with the default 2-pixel padding gives 2 pixels per percent,
            // so a 30 percent item is 60 pixels wide.
            float oneOfHundredPercentWidth = (Width - Padding.Horizontal) / 100f;

            for (int i = 0; i < _items.Count; i++)
            {
                float itemWidth = oneOfHundredPercentWidth * _items[i].First;
                // The last segment is one pixel narrower so that its outline stays inside the
                // padded area.
                if (i == _items.Count - 1)
                    itemWidth -= 1;
                using (var brush = new SolidBrush(_items[i].Second))
                {
                    graphics.FillRectangle(brush, x, Padding.Top, itemWidth, height);
                    using (var pen = new Pen(WinFormControlAppearanceSetter.Style.BorderColor))
                    {
                        graphics.DrawRectangle(pen, x, Padding.Top, itemWidth, height - 1);
                        x += itemWidth;
                    }
                }
            }
        }

        private void drawGradient(Graphics graphics)
        {
            float width = Width - Padding.Horizontal;
            float height = Height - Padding.Vertical;

            // The gradient spans the whole client rectangle, while only the padded area is filled.
            using (var brush = new LinearGradientBrush(ClientRectangle, Color.BlueViolet, Color.Yellow, LinearGradientMode.Horizontal))
            {
                graphics.FillRectangle(brush, Padding.Left, Padding.Top, width, height);
            }
        }
    }
}
