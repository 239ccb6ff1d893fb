/*
 * Gives a checkbox a bitmap look once NormalImage is set; without it, painting and hover tracking
 * fall back to the standard checkbox. Mouse move, enter and leave update two flags and invalidate
 * the control, so OnPaint chooses the bitmap again from the check state and those flags. Each
 * paint first draws the parent's background and content into the control's area, so transparent
 * parts of the bitmap show what lies behind. It then places the bitmap according to CheckAlign.
 * The text is drawn to the right of the bitmap with a StringFormat built from TextAlign,
 * AutoEllipsis and LineBreak.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class CustomCheckBox : CheckBox, ICustomCheckBox, IManualColoring
    {
        /// <summary>
        /// Set while the pointer lies inside a NormalImage-sized rectangle at the client origin,
        /// and cleared on enter and leave.
        /// </summary>
        private bool _hovered;
        /// <summary>
        /// Set while the left button is held during a mouse move over the control.
        /// </summary>
        private bool _pressed;

        /// <summary>
        /// A non-null NormalImage switches on custom painting, and it is also the bitmap used
        /// whenever the chosen state's bitmap is null.
        /// </summary>
        public Bitmap NormalImage { get; set; }

        public Bitmap HoverImage { get; set; }

        public Bitmap PressedImage { get; set; }

        public Bitmap CheckedImage { get; set; }

        public Bitmap IndeterminateImage { get; set; }

        public bool ManualColoring { get; set; }

        /// <summary>
        /// When false, getStringFormat adds NoWrap, so the text stays on one line instead of
        /// wrapping.
        /// </summary>
        public bool LineBreak { get; set; } = true;

        /// <summary>
        /// Shifts the origin into parent coordinates so the parent paints the patch this control
        /// covers. For a control at Left 10, Top 20 the transform is (-10, -20), so parent point
        /// (10, 20) lands on local (0, 0). With no parent, the client area is filled with the
        /// system control colour.
        /// </summary>
        private void paintParentBackground(PaintEventArgs e)
        {
            if (Parent != null)
            {
                Rectangle originalRect = new Rectangle(Left, Top, Width, Height);
                e.Graphics.TranslateTransform(-originalRect.X, -originalRect.Y);
                try
                {
                    using (PaintEventArgs pe = new PaintEventArgs(e.Graphics, originalRect))
                    {
                        // The clip is in parent coordinates, so the parent's painting is limited
                        // to the rectangle under this control.
                        pe.Graphics.SetClip(originalRect);
                        InvokePaintBackground(Parent, pe);
                        InvokePaint(Parent, pe);
                    }
                }
                finally
                {
                    // Runs in finally so the transform is restored even if the parent's painting
                    // throws, keeping later drawing in the control's own coordinates.
                    e.Graphics.TranslateTransform(originalRect.X, originalRect.Y);
                }
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (NormalImage == null)
            {
                base.OnPaint(e);
                return;
            }

            StringFormat stringFormat = getStringFormat();
            // Checked wins, then indeterminate, then pressed, then hovered. A null bitmap for the
            // chosen state falls back to NormalImage.
            Bitmap btn = CheckState == CheckState.Checked ? CheckedImage :
                                            CheckState == CheckState.Indeterminate ? IndeterminateImage :
                                                _pressed ? PressedImage :
                                                    _hovered ? HoverImage :
                                                                NormalImage;
            btn = btn ?? NormalImage;

            // The background must come first, or it would cover the bitmap and text drawn next.
            paintParentBackground(e);

            // The text width places the glyph just left of the text for the right-aligned cases.
            Size textSize = e.Graphics.MeasureString(Text, Font).ToSize();
            // Starts at (0, 0), which is the position kept for TopLeft and for any value the
            // switch does not list.
            Rectangle bitmapLayout = new Rectangle(0, 0, btn.Width, btn.Height);
            switch (CheckAlign)
            {
                case ContentAlignment.TopCenter:
                    {
                        // A width of 100 and a 16-pixel-high NormalImage give X = 50 - 8 = 42.
                        bitmapLayout.X = Width / 2 - NormalImage.Size.Height / 2;
                        break;
                    }
                case ContentAlignment.TopRight:
                    {
                        // A width of 200, text 80 wide and an image 16 wide give X = 200 - 80 - 16
                        // = 104.
                        bitmapLayout.X = Width - textSize.Width - NormalImage.Size.Width;
                        break;
                    }
                case ContentAlignment.MiddleLeft:
                    {
                        // A height of 30 and a 16-pixel image give Y = 15 - 8 = 7.
                        bitmapLayout.Y = Height / 2 - NormalImage.Size.Height / 2;
                        break;
                    }
                case ContentAlignment.MiddleCenter:
                    {
                        bitmapLayout.X = Width / 2 - NormalImage.Size.Height / 2;
                        bitmapLayout.Y = Height / 2 - NormalImage.Size.Height / 2;
                        break;
                    }
                case ContentAlignment.MiddleRight:
                    {
                        bitmapLayout.X = Width - textSize.Width - NormalImage.Size.Width;
                        bitmapLayout.Y = Height / 2 - NormalImage.Size.Height / 2;
                        break;
                    }
                case ContentAlignment.BottomLeft:
                    {
                        // A height of 30 and a 16-pixel image give Y = 14, so the bitmap's bottom
                        // meets the control's bottom.
                        bitmapLayout.Y = Height - NormalImage.Size.Height;
                        break;
                    }
                case ContentAlignment.BottomCenter:
                    {
                        bitmapLayout.X = Width / 2 - NormalImage.Size.Height / 2;
                        bitmapLayout.Y = Height - NormalImage.Size.Height;
                        break;
                    }
                case ContentAlignment.BottomRight:
                    {
                        bitmapLayout.X = Width - textSize.Width - NormalImage.Size.Width;
                        bitmapLayout.Y = Height - NormalImage.Size.Height;
                        break;
                    }
                default:
                    break;
            }
            // Whatever CheckAlign chose, the text is then drawn in the band from the bitmap's
            // width plus 3. A 16-pixel bitmap in a 100-wide control gives a text rectangle at X
            // 19, 81 wide.
            e.Graphics.DrawImage(btn, bitmapLayout);

            // draw text
           e.Graphics.DrawString(Text, Font, new SolidBrush(ForeColor),
                                                new RectangleF((btn.Width + 3), 0, (Width - btn.Width - 3), Height),
                                                    stringFormat);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (NormalImage != null)
            {
                // The hover area is fixed at the client origin with NormalImage's size, wherever
                // CheckAlign placed the bitmap.
                _hovered = new Rectangle(ClientRectangle.Location, NormalImage.Size).Contains(e.Location);
                // Only a left button held while moving sets this, so a click without movement
                // leaves it false.
                _pressed = e.Button.HasFlag(MouseButtons.Left);
                Invalidate();
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Both flags are cleared on entry so that no hover or pressed bitmap is left from an
            // earlier pass.
            _hovered = _pressed = false;
            Invalidate();

            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _hovered = _pressed = false;
            Invalidate();

            base.OnMouseLeave(e);
        }

        private StringFormat getStringFormat()
        {
            // Alignment starts at Center. The nine cases then map each ContentAlignment's vertical
            // part to LineAlignment and its horizontal part to Alignment.
            StringFormat result = new StringFormat();
            result.Alignment = StringAlignment.Center;
            switch (TextAlign)
            {
                case ContentAlignment.BottomLeft:
                    result.LineAlignment = StringAlignment.Far;
                    result.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.MiddleLeft:
                    result.LineAlignment = StringAlignment.Center;
                    result.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.TopLeft:
                    result.LineAlignment = StringAlignment.Near;
                    result.Alignment = StringAlignment.Near;
                    break;
                case ContentAlignment.BottomCenter:
                    result.LineAlignment = StringAlignment.Far;
                    result.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.MiddleCenter:
                    result.LineAlignment = StringAlignment.Center;
                    result.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.TopCenter:
                    result.LineAlignment = StringAlignment.Near;
                    result.Alignment = StringAlignment.Center;
                    break;
                case ContentAlignment.BottomRight:
                    result.LineAlignment = StringAlignment.Far;
                    result.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.MiddleRight:
                    result.LineAlignment = StringAlignment.Center;
                    result.Alignment = StringAlignment.Far;
                    break;
                case ContentAlignment.TopRight:
                    result.LineAlignment = StringAlignment.Near;
                    result.Alignment = StringAlignment.Far;
                    break;
            }

            // With AutoEllipsis set, text that overflows the rectangle is cut with an ellipsis
            // character.
            if (AutoEllipsis)
            {
                result.Trimming = StringTrimming.EllipsisCharacter;
            }
            if (!LineBreak)
            {
                result.FormatFlags |= StringFormatFlags.NoWrap;
            }

            return result;
        }
    }
}
