/*
 * Paints a 0–100 progress bar whose fill is delegated to a pluggable IDrawer. SetValue stores a
 * range-checked byte and invalidates the control. OnPaint then lets the drawer paint, centres Text
 * in white over the fill and draws a dark border last, so the border sits on top. The drawer can
 * call GetProgressArea and GetControlArea to learn where to paint, and it is disposed together
 * with the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.WinFormControls.ColorProgressBar
{
    public sealed class ColorProgressBar : Control, IColorProgressBar
    {
        public const byte MAX_CONTROL_VALUE = 100;
        public const byte MIN_CONTROL_VALUE = 0;

        private byte _value;

        private IDrawer _drawer;


        public ColorProgressBar() : this(new DefaultDrawer())
        {
        }

        public ColorProgressBar(IDrawer drawer)
        {
            this.Drawer = drawer;
            // Double buffering avoids flicker from the repaint that every SetValue triggers.
            this.DoubleBuffered = true;
        }

        public IDrawer Drawer
        {
            get { return _drawer; }
            set
            {
                Guard.ArgumentNotNull(value, "brushSelector");
                _drawer = value;
            }
        }

        public void SetValue(byte value)
        {
            _value = Guard.ArgumentInRangeInclusive(value, "value", MIN_CONTROL_VALUE, MAX_CONTROL_VALUE);
            Invalidate();
        }

        public byte GetValue()
        {
            return _value;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // In the designer only the base painting runs, so no drawer code executes there.
            if (DesignMode)
            {
                base.OnPaint(e);
                return;
            }
            this.Drawer.Draw(e.Graphics, this);
            drawText(e.Graphics);
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }

        protected override void Dispose(bool disposing)
        {
            this.Drawer.Dispose();
            base.Dispose(disposing);
        }

        private void drawText(Graphics graphics)
        {
            if (Text == string.Empty)
            {
                return;
            }

            StringFormat stringFormat = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            graphics.DrawString(Text, this.Font, Brushes.White, ClientRectangle, stringFormat);
        }


        public Rectangle GetProgressArea()
        {
            // The arithmetic is integer. With Width 250 and value 40, 250*40/100 gives 100 pixels.
            // In right-to-left layout the fill then starts at 250-100 = 150, so it grows from the
            // right edge.
            int progressAreaWidth = Convert.ToInt32(Width * _value / 100);
            int progressStartPoint = RightToLeft == RightToLeft.No ? 0 : ClientRectangle.Width - progressAreaWidth;

            // At value 0 an empty rectangle is returned rather than a zero-width one.
            if (_value != 0)
                return new Rectangle(progressStartPoint, 0, progressAreaWidth, ClientRectangle.Height);
            return Rectangle.Empty;
        }


        public Rectangle GetControlArea()
        {
            return ClientRectangle;
        }
    }
}
