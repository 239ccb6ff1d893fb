/*
 * Draws a horizontal two-color gradient over its area and lets the parent show through, for a
 * fade-out overlay on top of other content. The ColorFrom and ColorTo properties store the ends in
 * a DrawerColors instance and trigger a repaint. Background changes on the control or its parent
 * also repaint the affected area, so the overlay stays in step with what lies behind it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers.RemoteFileAppearancce
{
    public class TextFadeOutControl : Control
    {
        private DrawerColors _gradientColors;

        public TextFadeOutControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Opaque stops the control from painting its own background first, leaving what is
            // under it visible where the gradient colors are transparent.
            SetStyle(ControlStyles.Opaque, true);
            BackColor = Color.Transparent;
            _gradientColors = new DrawerColors {Gradient = LinearGradientMode.Horizontal};
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= 0x20; // WS_EX_TRANSPARENT
                return createParams;
            }
        }


        public Color ColorFrom
        {
            get { return _gradientColors.GradientColorFrom; }
            set
            {
                _gradientColors.GradientColorFrom = value;
                Invalidate();
            }
        }

        public Color ColorTo
        {
            get { return _gradientColors.GradientColorTo; }
            set
            {
                _gradientColors.GradientColorTo = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The brush is rebuilt on each paint from the current client rectangle, so resizing
            // needs no cached state; it is disposed right after filling.
            using (
                var brush = new LinearGradientBrush(ClientRectangle, ColorFrom, ColorTo, _gradientColors.Gradient)
                )
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            // With a transparent control, what shows through is painted by the parent, so the
            // parent must redraw the area under the control's bounds and its child controls.
            if (Parent != null)
            {
                Parent.Invalidate(Bounds, true);
            }

            base.OnBackColorChanged(e);
        }

        protected override void OnParentBackColorChanged(EventArgs e)
        {
            Invalidate();

            base.OnParentBackColorChanged(e);
        }
    }
}
