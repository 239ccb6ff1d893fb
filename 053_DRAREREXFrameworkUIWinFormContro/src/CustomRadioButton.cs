/*
 * Gives a radio button a bitmap look once NormalImage is set; without it, both painting and hover
 * tracking use the standard radio button. The mouse handlers keep hover and pressed flags and
 * invalidate the control. OnPaint then picks CheckedImage, PressedImage, HoverImage or
 * NormalImage, with a null choice falling back to NormalImage. The parent's background is drawn
 * into the control's area first, the bitmap is positioned by CheckAlign, and the text is drawn by
 * TextToBitmapConverterGDI beside it. The text uses a StringFormat built from TextAlign and
 * disposed after each paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class CustomRadioButton : RadioButton, ICustomRadioButton, IManualColoring
    {
        /// <summary>
        /// True while the pointer is inside the NormalImage-sized rectangle at the client origin;
        /// enter and leave reset it.
        /// </summary>
        private bool _hovered;
        /// <summary>
        /// True while the left button is held during a mouse move.
        /// </summary>
        private bool _pressed;

        /// <summary>
        /// A non-null NormalImage turns on custom painting and serves as the fallback for any null
        /// state bitmap.
        /// </summary>
        public Bitmap NormalImage { get; set; }

        public Bitmap HoverImage { get; set; }

        public Bitmap PressedImage { get; set; }

        public Bitmap CheckedImage { get; set; }

        public bool ManualColoring { get; set; }

        /// <summary>
        /// The transform is moved by minus the control's Left and Top so the parent draws the
        /// region this control covers into local coordinates. At Left 5, Top 40, parent point (5,
        /// 40) becomes local (0, 0). With no parent, the client area is filled with the system
        /// control colour instead.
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
                        // The clip rectangle is in parent coordinates and limits the parent's
                        // drawing to this control's footprint.
                        pe.Graphics.SetClip(originalRect);
                        InvokePaintBackground(Parent, pe);
                        InvokePaint(Parent, pe);
                    }
                }
                finally
                {
                    // The finally block undoes the shift even if parent painting throws, so the
                    // bitmap and text are drawn in the control's own coordinates.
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
            // The using block disposes the StringFormat at the end of each paint.
            using (StringFormat stringFormat = getStringFormat())
            {
                // Priority is checked, then pressed, then hovered, then normal. A state whose
                // bitmap is null falls back to NormalImage.
                Bitmap btn = Checked ? CheckedImage :
                                            _pressed ? PressedImage :
                                                _hovered ? HoverImage :
                                                            NormalImage;
                btn = btn ?? NormalImage;

                // Background first; drawing it later would hide the bitmap and text.
                paintParentBackground(e);

                // The measured text width lets the right-aligned cases put the glyph directly left
                // of the text.
                Size textSize = e.Graphics.MeasureString(Text, Font).ToSize();
                Rectangle bitmapLayout = new Rectangle(0, 0, btn.Width, btn.Height);
                // Left empty here and assigned only after the bitmap is drawn.
                Rectangle textBound = Rectangle.Empty;
                switch (CheckAlign)
                {
                    case ContentAlignment.TopCenter:
                        {
                            // A width of 120 and a NormalImage 16 high give X = 60 - 8 = 52.
                            bitmapLayout.X = Width / 2 - NormalImage.Size.Height / 2;
                            break;
                        }
                    case ContentAlignment.TopRight:
                        {
                            // A width of 150, text 70 wide and an image 16 wide give X = 64.
                            bitmapLayout.X = Width - textSize.Width - NormalImage.Size.Width;
                            break;
                        }
                    case ContentAlignment.MiddleLeft:
                        {
                            // A height of 24 and a 16-pixel image give Y = 12 - 8 = 4.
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
                            // A height of 24 and a 16-pixel image give Y = 8, so the bitmap sits
                            // on the bottom edge.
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
                e.Graphics.DrawImage(btn, bitmapLayout);

                // The text band starts 3 pixels past the bitmap's width whatever CheckAlign chose.
                // A 13-pixel bitmap in a 90-wide control gives X 16, width 74.
                textBound = new Rectangle((btn.Width + 3), 0, (Width - btn.Width - 3), Height);
                TextToBitmapConverterGDI.DrawTextOnRect(Text, textBound, RectangleF.Empty, stringFormat, TextFormatFlags.Default, Font, ForeColor, e.Graphics,
                                                            TextToBitmapConverterGDI.GDIPlusPreferred);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (NormalImage != null)
            {
                // Hover is tested against a fixed rectangle at the client origin, not against
                // where the bitmap was drawn.
                _hovered = new Rectangle(ClientRectangle.Location, NormalImage.Size).Contains(e.Location);
                // Pressed is set only by a left button held while moving.
                _pressed = e.Button.HasFlag(MouseButtons.Left);
                Invalidate();
            }

            base.OnMouseMove(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // Entering clears both flags so the normal or checked bitmap is shown until the next
            // move.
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
            StringFormat result = new StringFormat();
            // Center is the starting horizontal alignment. Each of the nine ContentAlignment cases
            // then sets the vertical part as LineAlignment and the horizontal part as Alignment.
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
            return result;
        }
    }
}
