using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.Component
{
    /// <summary> Convert text into image </summary>
    public static class TextToBitmapConverter
    {
        /// <summary> SD204-9968 logger </summary>
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext("TextToBitmapConverter");
        /// <summary>
        /// Default bitmap will be return if there was en error while generation the texture
        /// </summary>
        private static readonly BitmapWrapper DEFAULT_BITMAP = new BitmapWrapper(new Bitmap(1, 1), false);

        /// <summary> Note: increase that value when needed </summary>
        private const int MAX_TEXT_HEIGHT = 10000;

        /// <summary> Convert text into image </summary>
        /// <param name="text">Text</param>
        /// <param name="textSize">Text size</param>
        /// <param name="font">Text font</param>
        /// <param name="color">Text color</param>
        /// <param name="backgroundColor">Background color</param>
        /// <param name="flags">Text flags</param>
        /// <param name="dynamicTextSize">Dynamically change text size while text not fit in text size</param>
        /// <param name="forceGDIPlus">Use GDI Plus instead Windows Forms</param>
        /// <returns>Bitmap</returns>
        public static BitmapWrapper Convert(string name, string text, Size textSize, Font font, Color color, Color backgroundColor,
            TextFormatFlags flags = TextFormatFlags.EndEllipsis, bool dynamicTextSize = false, bool forceGDIPlus = false)
        {
            // A zero width or height gives the shared 1x1 bitmap, since Bitmap cannot be built
            // with a zero dimension.
            if (textSize.Width == 0 || textSize.Height == 0)
            {
                Log.Error($"Zero size for text '{text}'");
                // Every failure returns this same shared instance, created with false, while new
                // results are created with true.
                return DEFAULT_BITMAP;
            }

            Bitmap bitmap = null;
            try
            {
                // The height is limited to MAX_TEXT_HEIGHT, but the width is used as given.
                int textHeight = textSize.Height.FitToInterval(0, MAX_TEXT_HEIGHT);
                bitmap = new Bitmap(textSize.Width, textHeight);
                
                draw(bitmap, text, textSize, font, color, backgroundColor, flags, dynamicTextSize, forceGDIPlus);

                return new BitmapWrapper(name, bitmap, true);
            }
            catch(ArgumentException e)
            {
                // The partly built bitmap is released before the shared fallback is returned; only
                // ArgumentException is caught, so other exceptions still reach the caller.
                bitmap?.Dispose();
                Log.Error(e, "Can't convert text to bitmap");
                return DEFAULT_BITMAP;
            }
        }

        private static void draw(Bitmap bmp, string text, Size textSize, Font font, Color color, Color backgroundColor,
        TextFormatFlags flags, bool dynamicTextSize, bool forceGDIPlus)
        {
            var graphics = Graphics.FromImage(bmp);

            // Width is measured with the engine GDIPlusPreferred picks, even when forceGDIPlus
            // later draws with GDI+, so the fitted size and the drawn text can disagree.
            float measure(Font f)
            {
                if(GDIPlusPreferred)
                    return graphics.MeasureString(text, f).Width;

                return TextRenderer.MeasureText(graphics, text, f).Width;
            }

            try
            {
                Font newFont = null;
                // The font shrinks one unit at a time while the text is too wide, and stops before
                // the size reaches 5 or below: a 12 pt font can go down to 5 but not to 4. Only
                // the width is checked, never the height.
                while (dynamicTextSize && font.Size - 1 > 4 && measure(font) > textSize.Width)
                {
                    // Only fonts made inside this loop are disposed; the caller's font is never
                    // disposed here.
                    newFont?.Dispose();
                    newFont = new Font(font.FontFamily, font.Size - 1, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
                    font = newFont;
                }

                // The background is cleared after the font is fitted and before drawing, and the
                // drawing rectangle is the whole bitmap, whose height may have been clamped.
                graphics.Clear(backgroundColor);
                graphics.TextRenderingHint = TextRenderingHint;

                Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);

                DrawTextOnRect(text, rect, RectangleF.Empty, null, flags, font, color, graphics, 
                    GDIPlusPreferred || forceGDIPlus);

                newFont?.Dispose();
            }
            finally
            {
                graphics?.Dispose();
            }
        }

        /// <summary> Use the GDI+ to render text by default</summary>
        public static bool GDIPlusPreferred => PortabilityUtils.IsRunUnderUnix || GlobalizationUtils.IsHebrew();

        /// <summary>
        /// Unix gets single-bit grid-fitted text and other platforms get anti-aliasing; draw and
        /// Measure both set this hint, so sizes match the rendering.
        /// </summary>
        public static TextRenderingHint TextRenderingHint => PortabilityUtils.IsRunUnderUnix ? TextRenderingHint.SingleBitPerPixelGridFit : TextRenderingHint.AntiAlias;

        public static void DrawTextOnRect(
            string text, Rectangle rect, RectangleF rectf, StringFormat format, TextFormatFlags flags,
            Font font, Color color, Graphics graphics, bool useGDIPlus)
        {
            // GDI drawing uses rectf, rounded, when it is not empty; GDI+ receives both rectangles
            // and chooses the same way.
            var rectangle = rectf.IsEmpty ? rect : Rectangle.Round(rectf);

            if (useGDIPlus)
            {
                try
                {
                    drawTextGDIPlus(text, rect, rectf, format, flags, font, color, graphics);
                }
                catch(ArgumentException)
                {
                    // put a default values, like in TextRenderer when using GDI
                    TextRenderer.DrawText(graphics, text, font, rectangle, color, Color.Transparent, getTextRendererFormatFlags(text, flags, format));
                }
            }
            else
            {
                // do it with fallback GDI+
                // GDI+ doesn't render correctly few languages, we previously used it to avoid such cases
                // GDI has ultimate rendering problems, also it does not support perfectly scaling algorithms on show
                try
                {
                    TextRenderer.DrawText(graphics, text, font, rectangle, color, Color.Transparent,
                        getTextRendererFormatFlags(text, flags, format));
                }
                catch(ArgumentException)
                {
                    // When GDI fails the text is drawn with GDI+ instead; a failure in GDI+ here
                    // is not caught.
                    drawTextGDIPlus(text, rect, rectf, format, flags, font, color, graphics);
                }
            }
        }

        private static TextFormatFlags getTextRendererFormatFlags(string text, TextFormatFlags flags,
            StringFormat format)
        {
            // With no StringFormat the caller's flags are passed through unchanged.
            if (format == null)
                return flags; // flags provided directly if no string format form GDI+

            // We should keep this transformation between TextRenderer and GDI+ until we have a new Bitmap Picture type and we use a brush for drawing
            var textRendererFormatFlags = (text?.Contains("\r\n") == true ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine) |
                                          (format.Trimming == StringTrimming.EllipsisCharacter ? TextFormatFlags.EndEllipsis : 0);
            // Near alignment maps to Default, which TextRenderer treats as left and top.
            var horizontalFlags = format.Alignment == StringAlignment.Center
                ? TextFormatFlags.HorizontalCenter
                : format.Alignment == StringAlignment.Far
                    ? TextFormatFlags.Right
                    : TextFormatFlags.Default;

            var verticalFlags = format.LineAlignment == StringAlignment.Center
                ? TextFormatFlags.VerticalCenter
                : format.LineAlignment == StringAlignment.Far
                    ? TextFormatFlags.Bottom
                    : TextFormatFlags.Default;

            return textRendererFormatFlags | horizontalFlags | verticalFlags;
        }

        private static void drawTextGDIPlus(string text, Rectangle rect, RectangleF rectf, StringFormat format, 
            TextFormatFlags flags, Font font, Color color, Graphics graphics)
        {
            var currentFormat = format;
            // The format built here mirrors the flag mapping in Measure, so drawing and measuring
            // wrap and trim alike.
            if (format == null)
            {
                // Note: For perfect conversion, we should take the same defaults as  TextRenderer
                currentFormat = new StringFormat
                {
                    Alignment = flags.HasFlag(TextFormatFlags.HorizontalCenter) ? StringAlignment.Center : flags.HasFlag(TextFormatFlags.Right) ? StringAlignment.Far : StringAlignment.Near,
                    LineAlignment = flags.HasFlag(TextFormatFlags.VerticalCenter) ? StringAlignment.Center : flags.HasFlag(TextFormatFlags.Bottom) ? StringAlignment.Far : StringAlignment.Near,
                    Trimming = flags.HasFlag(TextFormatFlags.EndEllipsis) ? StringTrimming.EllipsisCharacter : StringTrimming.None,
                    FormatFlags = StringFormatFlags.MeasureTrailingSpaces | (flags.HasFlag(TextFormatFlags.SingleLine) ? StringFormatFlags.NoWrap : 0x0)
                };
            }
            
            using (var brush = new SolidBrush(color))
            {
                graphics.DrawString(text, font, brush, rectf.IsEmpty ? rect : rectf, currentFormat);

                // Only a format created here is disposed; a format passed in belongs to the
                // caller.
                if (format == null)
                    currentFormat.Dispose();
            }
        }

        public static Size Measure(string text, Font font, TextFormatFlags flags)
        {
            // With no limit given the maximum is int.MaxValue in both dimensions, so wrapping is
            // bounded only by the flags.
            return Measure(text, font, flags, new Size(int.MaxValue, int.MaxValue));
        }
     
        public static Size Measure(string text, Font font, TextFormatFlags flags, Size maxSize, bool forceGDIPlus = false)
        {
            Guard.ArgumentNotNull(font, "font");

            // Null or empty text gives Size.Empty without touching GDI; a null font is rejected
            // first by the guard.
            if(text.IsNullOrEmpty())
                return Size.Empty;

            Size result = Size.Empty;
            try
            {
                if (CallHelper.InvokeRequired)
                    Guard.LogAndFailWithTimeout("Access to Bitmap from non-UI thread. \n StackTrace= {0}", Environment.StackTrace);


                // Every measurement uses one shared 1x1 bitmap for its Graphics, so measuring
                // belongs on the UI thread, which the check above enforces.
                using (var graphics = Graphics.FromImage(_replacementBitmap))
                {
                    graphics.TextRenderingHint = TextRenderingHint;

                    // GDI+ measures only when forced, or when GDI+ is preferred on Windows (the
                    // Hebrew case); on Unix GDIPlusPreferred is always true, yet measuring there
                    // goes to TextRenderer unless forceGDIPlus is set.
                    if (forceGDIPlus || (GDIPlusPreferred && !PortabilityUtils.IsRunUnderUnix))
                    {
                        var alignment = flags.HasFlag(TextFormatFlags.HorizontalCenter) ? StringAlignment.Center : flags.HasFlag(TextFormatFlags.Right) ? StringAlignment.Far : StringAlignment.Near;
                        var trimming = flags.HasFlag(TextFormatFlags.EndEllipsis) ? StringTrimming.EllipsisCharacter : StringTrimming.None;
                        var lineAlignment = flags.HasFlag(TextFormatFlags.VerticalCenter) ? StringAlignment.Center : flags.HasFlag(TextFormatFlags.Bottom) ? StringAlignment.Far : StringAlignment.Near;

                        using (var currentFormat = new StringFormat()
                            {
                                Alignment = alignment, Trimming = trimming, LineAlignment = lineAlignment,
                                FormatFlags = StringFormatFlags.MeasureTrailingSpaces | (flags.HasFlag(TextFormatFlags.SingleLine) ? StringFormatFlags.NoWrap : 0x0)
                            })
                        {
                            string[] lines = text?.Split(new[] {"\r\n", "\n", "\r"}, StringSplitOptions.None) ?? new string[] {};
                            var fontLinesCount = lines.Length;

                            var sizeOut = graphics.MeasureString(text, font, maxSize, currentFormat).ToSize();

                            // New Gdi+ versions do not respect sizes of Hebrew/Arabic text e.g. "test\r\n" - causes an difference in measured text sizes
                            // Gdi+ will be very soon supported only under Unix and in the past, it worked well under Windows
                            // The problem with size measuring is concerning only "\r\n" texts
                            // If we detect, it's multi-line text (<>include new lines<>), than override measurements with the assumption that size depends on fonts height
                            if (PortabilityUtils.IsRunUnderUnix && fontLinesCount > 1)
                            {
                                // first, overriding dimensions with height, recalculated with more lines
                                int fontBasedHeight = font.Height * fontLinesCount;
                                // The height only grows: with font.Height 15 and 3 lines the
                                // result is at least 45, and a larger measured height is kept.
                                if (fontBasedHeight > sizeOut.Height)
                                    sizeOut = new Size(sizeOut.Width, fontBasedHeight);

                                // second we need to take into accounf that eache line can have different width
                                // findy the maximum width among each lines 
                                int newWidth = sizeOut.Width;
                                // Empty lines are skipped because they add height but no width;
                                // each other line is measured on its own and the widest one,
                                // rounded up, wins.
                                foreach (var line in lines)
                                    if (!string.IsNullOrEmpty(line))
                                    {
                                        float w = graphics.MeasureString(line, font, maxSize, currentFormat).Width;
                                        if (w > newWidth) // only increasing is possible
                                            newWidth = (int) Math.Ceiling(w);
                                    }

                                if (newWidth > sizeOut.Width)
                                    sizeOut = new Size(newWidth, sizeOut.Height);
                            }

                            // One pixel is added to both dimensions of every GDI+ result, so "ab"
                            // measured as 20x15 is reported as 21x16; the TextRenderer path gets
                            // no such padding.
                            result = Size.Add(sizeOut, _defaultSize);
                        }
                    }
                    else
                    {
                        result = TextRenderer.MeasureText(graphics, text, font, maxSize, flags);
                    }
                }
            }
            catch(ArgumentException e)
            {
                // On a measuring failure the result stays Size.Empty rather than the exception
                // reaching the caller.
                Log.Error(e, "Can't measure text");
            }

            return result;
        }

        private static readonly Bitmap _replacementBitmap = new Bitmap(1, 1);
        private static readonly Size _defaultSize = new Size(1, 1);
    }
}
