/*
 * Renders text into bitmaps and measures text, choosing per call between GDI drawing through
 * TextRenderer and GDI+ drawing through Graphics.DrawString. Convert allocates a bitmap of the
 * requested size, and draw optionally shrinks the font until the text fits, then hands off to
 * DrawTextOnRect. DrawTextOnRect tries one engine and, on ArgumentException, repeats the call with
 * the other. Korean text on the GDI side goes through drawTextGDI, which renders a mask and
 * recolors it into a layer that is transparent outside the glyphs. Measure picks its engine by a
 * similar rule, and ArgumentException failures become a log entry plus a shared 1x1 bitmap or
 * Size.Empty.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using System.Drawing.Imaging;
using System.Drawing.Text;

using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.Framework.UI.Component
{
    public static class TextToBitmapConverterGDI
    {
        /// <summary>
        /// Upper bound given to FitToInterval for the bitmap height in Convert; the width gets no
        /// such bound.
        /// </summary>
        private const int MAX_TEXT_HEIGHT = 10000;
        /// <summary>
        /// Shared 1x1 fallback returned both for zero sizes and for ArgumentException failures, so
        /// every such caller receives this same instance; it is built with false, where successful
        /// results pass true.
        /// </summary>
        private static readonly BitmapWrapper DEFAULT_BITMAP = new BitmapWrapper(new Bitmap(1, 1), false);

        private static readonly ILogger _log = Log.WithContext(nameof(TextToBitmapConverterGDI));

        /// <summary>
        /// Returns a wrapper around a new bitmap of textSize with the text drawn according to
        /// flags; dynamicTextSize lets the font shrink to fit the width, and forceGDIPlus makes
        /// GDI+ the first engine tried.
        /// </summary>
        public static BitmapWrapper Convert(string name, string text, Size textSize, Font font, global::System.Drawing.Color color, global::System.Drawing.Color backgroundColor, TextFormatFlags flags = TextFormatFlags.EndEllipsis, bool dynamicTextSize = false, bool forceGDIPlus = false)
        {
            // Only exact zeros are caught here; a negative width reaches the Bitmap constructor,
            // which throws ArgumentException and lands in the catch below with the same fallback
            // result.
            if( textSize.Width == 0 || textSize.Height == 0 )
            {
                _log.Error($"Zero size for text '{text}'");

                return DEFAULT_BITMAP;
            }

            Bitmap bmp = null;
            try
            {
                var height = textSize.Height.FitToInterval(0, MAX_TEXT_HEIGHT);
                bmp = new Bitmap(textSize.Width, height);
                draw(bmp, text, textSize, font, color, backgroundColor, flags, dynamicTextSize, forceGDIPlus);
                return new BitmapWrapper(name, bmp, true);
            }
            catch(ArgumentException e)
            {
                // bmp is still null if the constructor itself threw; if draw threw, the partly
                // drawn bitmap is released before the shared fallback is returned.
                bmp?.Dispose();
                _log.Error(e, "Can't convert text to bitmap");
                return DEFAULT_BITMAP;
            }
        }

        /// <summary>
        /// Shared surface on which Measure creates a Graphics; it only supplies a context for
        /// measuring, so its 1x1 size does not limit results.
        /// </summary>
        private static readonly Bitmap _replacementBitmap = new Bitmap(1, 1);
        /// <summary>
        /// Added to every GDI+ measurement in Measure, growing it by one pixel in each dimension.
        /// </summary>
        private static readonly Size _defaultSize = new Size(1, 1);

        /// <summary>
        /// Draws onto bmp in place; the caller keeps ownership of bmp and font, while any fonts
        /// created during shrinking are disposed here.
        /// </summary>
        private static void draw(Bitmap bmp, string text, Size textSize, Font font, global::System.Drawing.Color color, global::System.Drawing.Color backgroundColor, TextFormatFlags flags, bool dynamicTextSize, bool forceGDIPlus)
        {
            var graphics = Graphics.FromImage(bmp);

            // Width of the text as the chosen engine lays it out; the choice follows
            // GDIPlusPreferred only, not forceGDIPlus.
            float measure(Font f)
            {
                if(!GDIPlusPreferred) return TextRenderer.MeasureText(graphics, text, f).Width;
                return graphics.MeasureString(text, f).Width;
            }

            try
            {
                Font nextFont = null;

                if( dynamicTextSize )
                {
                    // Steps the size down by one unit while the text is too wide, stopping once
                    // the next size would be 4 or less. Example: size 8 with text that never fits
                    // goes 8, 7, 6, 5 and stops, since 5-1 is not above 4; the text is then drawn
                    // at 5 even if it still overflows.
                    while( font.Size-1 > 4 && measure(font) > textSize.Width )
                    {
                        // Each smaller font replaces the one made on the previous pass; the
                        // caller's font is never disposed, because nextFont is null on the first
                        // pass.
                        nextFont?.Dispose();
                        nextFont = new Font
                            ( font.FontFamily
                            , font.Size - 1
                            , font.Style
                            , font.Unit
                            , font.GdiCharSet
                            , font.GdiVerticalFont
                            );
                        font = nextFont;
                    }
                }

                // The background color fills the whole bitmap, and text is then drawn without its
                // own background, so this color shows between glyphs.
                graphics.Clear(backgroundColor);
                graphics.TextRenderingHint = TextRenderingHint;
                var textBorder = new Rectangle(0, 0, bmp.Width, bmp.Height);

                // An empty rectf and a null format make DrawTextOnRect use the full bitmap
                // rectangle and take layout from flags alone.
                DrawTextOnRect(text, textBorder, RectangleF.Empty, null, flags, font, color, graphics, GDIPlusPreferred || forceGDIPlus);

                nextFont?.Dispose();
            }
            finally
            {
                graphics?.Dispose();
            }
        }

        /// <summary>
        /// True on Unix and when GlobalizationUtils reports Hebrew or Arabic; it steers which
        /// engine measures and draws.
        /// </summary>
        public static bool GDIPlusPreferred => PortabilityUtils.IsRunUnderUnix || GlobalizationUtils.IsHebrew() || GlobalizationUtils.IsArabic();
        /// <summary>
        /// Unix gets one-bit, grid-fitted glyphs with no antialiasing; elsewhere text is
        /// antialiased.
        /// </summary>
        public static TextRenderingHint TextRenderingHint => PortabilityUtils.IsRunUnderUnix ? TextRenderingHint.SingleBitPerPixelGridFit : TextRenderingHint.AntiAlias;

        /// <summary>
        /// Draws text into rectf when it is non-empty, otherwise into rect. A given format
        /// overrides the alignment and trimming in flags for both engines. The first engine to
        /// throw ArgumentException hands the same inputs to the other, and an exception from that
        /// second attempt propagates to the caller.
        /// </summary>
        public static void DrawTextOnRect(string text, Rectangle rect, RectangleF rectf, StringFormat format, TextFormatFlags flags, Font font, global::System.Drawing.Color color, Graphics graphics, bool useGDIPlus)
        {
            // TextRenderer takes integer rectangles, so a float rectangle is rounded here, while
            // the GDI+ path still gets the unrounded rectf.
            var textBorder = rectf.IsEmpty ? rect : Rectangle.Round(rectf);

            if( useGDIPlus )
            {
                try
                {
                    drawTextGDIPlus(text, rect, rectf, format, flags, font, color, graphics);
                }
                catch
                       (
                            ArgumentException
                       )
                {
                    // GDI fallback: Korean text goes through the mask-based drawTextGDI, other
                    // text straight to TextRenderer.
                    if(GlobalizationUtils.IsKorean()) drawTextGDI(text, textBorder, font, color, getTextRendererFormatFlags(text, flags, format), graphics);
                    else TextRenderer.DrawText(graphics, text, font, textBorder, color, global::System.Drawing.Color.Transparent, getTextRendererFormatFlags(text, flags, format));
                }
            }
            else
            {
                try
                {
                    // факты: небольшой текст в TextRenderer ровно рисовать не умеет,
                    // в DrawString - умеет, Screen Contents в некоторых случаях помогает
                    // а в случае корейского или китайского текста - DrawString вообще
                    // его не рисует, но по крайней мере пишет \0
                    if(GlobalizationUtils.IsKorean()) drawTextGDI(text, textBorder, font, color, getTextRendererFormatFlags(text, flags, format), graphics);
                    else TextRenderer.DrawText(graphics, text, font, textBorder, color, global::System.Drawing.Color.Transparent, getTextRendererFormatFlags(text, flags, format));
                }
                catch
                       (
                            ArgumentException
                       )
                {
                    // If TextRenderer or drawTextGDI rejects the arguments, GDI+ receives the same
                    // inputs.
                    drawTextGDIPlus(text, rect, rectf, format, flags, font, color, graphics);
                }
            }
        }

        /// <summary>
        /// Draws text in textColor onto targetGraphics at bounds by rendering an intensity mask and
        /// turning it into a colored layer whose alpha follows glyph coverage, so only glyphs, not
        /// a background, land on the target.
        /// </summary>
        private static void drawTextGDI(string text, Rectangle bounds, Font font, global::System.Drawing.Color textColor, TextFormatFlags flags, Graphics targetGraphics)
        {
            // A zero or negative side would make the Bitmap constructor throw, so nothing is
            // drawn.
            if( bounds.Width <= 0 || bounds.Height <= 0 )
                // вырожденный случай
                return;

            using( Bitmap textBmp = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppArgb) )
            {
                using( Graphics g = Graphics.FromImage(textBmp) )
                {
                    // With a black background and white text, every color channel holds glyph
                    // coverage: 0 outside glyphs, 255 inside them, and values in between on
                    // smoothed edges.
                    g.Clear(global::System.Drawing.Color.Black);

                    Rectangle rect = new Rectangle(0, 0, bounds.Width, bounds.Height);
                    TextRenderer.DrawText(g, text, font, rect, global::System.Drawing.Color.White, global::System.Drawing.Color.Black, flags);
                }

                BitmapData textBmpData = textBmp.LockBits(new Rectangle(0, 0, textBmp.Width, textBmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

                // Total byte count including any row padding; Math.Abs covers bitmaps stored
                // bottom-up with a negative stride.
                int size = Math.Abs(textBmpData.Stride) * textBmp.Height;

                byte[] textBmpBytes = new byte[size];

                Marshal.Copy(textBmpData.Scan0, textBmpBytes, 0, size);

                byte r = textColor.R;
                byte g2 = textColor.G;
                byte b = textColor.B;

                // 32bpp ARGB is laid out in memory as B, G, R, A, so byte i is blue, which equals
                // coverage here. Example: a background pixel becomes textColor with alpha 0, a
                // glyph pixel becomes textColor with alpha 255, and an edge pixel with blue 128
                // gets alpha 128. The alpha of textColor itself is not used.
                for( int i = 0; i < size; i += 4 )
                {
                    byte a = textBmpBytes[i];

                    textBmpBytes[i] = ( byte )b;
                    textBmpBytes[i + 1] = ( byte )g2;
                    textBmpBytes[i + 2] = ( byte )r;
                    textBmpBytes[i + 3] = ( byte )a;

                }

                Marshal.Copy(textBmpBytes, 0, textBmpData.Scan0, size);

                textBmp.UnlockBits(textBmpData);

                // Drawn at native size at the bounds origin, so the layer lines up pixel for pixel
                // with the target area.
                targetGraphics.DrawImageUnscaled(textBmp, bounds.X, bounds.Y);
            }
        }

        /// <summary>
        /// Converts a GDI+ StringFormat into TextRenderer flags; without a format, the given flags
        /// pass through unchanged.
        /// </summary>
        private static TextFormatFlags getTextRendererFormatFlags(string text, TextFormatFlags flags, StringFormat format)
        {
            if(format == null) return flags;

            // Of the original flags only WordBreak survives; otherwise line breaks in the text
            // decide. Example: "a\nb" yields WordBreak, while "ab" without WordBreak yields
            // SingleLine.
            var multlineFormat =
                  (flags.HasFlag(TextFormatFlags.WordBreak) || (text != null && (text.Contains("\r\n") || text.Contains("\n") || text.Contains("\r"))))
                                                                ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine;

            var textTrimming = format.Trimming == StringTrimming.EllipsisCharacter
                ? TextFormatFlags.EndEllipsis : 0;

            // Near maps to Default, which is zero and gives left alignment; the line alignment
            // below maps Near to top in the same way.
            var textAlignment =
                format.Alignment == StringAlignment.Center ? TextFormatFlags.HorizontalCenter :
                format.Alignment == StringAlignment.Far    ? TextFormatFlags.Right         :
                                                             TextFormatFlags.Default;

            var textLineAlignment =
                format.LineAlignment == StringAlignment.Center ? TextFormatFlags.VerticalCenter :
                format.LineAlignment == StringAlignment.Far    ? TextFormatFlags.Bottom          :
                                                                 TextFormatFlags.Default;

            // Example: flags Right|WordBreak with a format of Center alignment, Far line alignment
            // and EllipsisCharacter trimming gives WordBreak|HorizontalCenter|Bottom|EndEllipsis,
            // so Right from flags is dropped.
            return multlineFormat | textTrimming | textAlignment | textLineAlignment;
        }

        private static void drawTextGDIPlus(string text, Rectangle rect, RectangleF rectf, StringFormat format, TextFormatFlags flags, Font font, global::System.Drawing.Color color, Graphics graphics)
        {
            // A caller's format is used as given and left undisposed; only a format built here
            // from flags is disposed after drawing.
            var szF = format;

            if( format == null )
            {
                szF = new StringFormat();

                // HorizontalCenter is tested before Right, so centering wins when both are set;
                // VerticalCenter likewise wins over Bottom.
                szF.Alignment =
                    flags.HasFlag(TextFormatFlags.HorizontalCenter) ? StringAlignment.Center :
                    flags.HasFlag(TextFormatFlags.Right)            ? StringAlignment.Far    :
                                                                      StringAlignment.Near;
                szF.LineAlignment =
                    flags.HasFlag(TextFormatFlags.VerticalCenter) ? StringAlignment.Center :
                    flags.HasFlag(TextFormatFlags.Bottom)         ? StringAlignment.Far    :
                                                                    StringAlignment.Near;
                szF.Trimming =
                    flags.HasFlag(TextFormatFlags.EndEllipsis) ? StringTrimming.EllipsisCharacter :
                                                                 StringTrimming.None;

                // Trailing spaces count toward layout, and SingleLine becomes NoWrap so GDI+ does
                // not wrap at the rectangle edge.
                szF.FormatFlags =
                      StringFormatFlags.MeasureTrailingSpaces
                    | (flags.HasFlag(TextFormatFlags.SingleLine) ? StringFormatFlags.NoWrap : 0);
            }

            using( SolidBrush brush = new SolidBrush(color) )
            {
                graphics.DrawString(text, font, brush, rectf.IsEmpty ? rect : rectf, szF);

                if(format == null)
                    szF.Dispose();
            }   
        }


        /// <summary>
        /// Measures with effectively unbounded space and the default engine choice.
        /// </summary>
        public static Size Measure(string text, Font font, TextFormatFlags flags)
        {
            return Measure(text, font, flags, new Size(Int32.MaxValue, Int32.MaxValue), false);
        }

        /// <summary>
        /// Returns the pixel size the text needs within maxSize. It uses the GDI+ path when forced
        /// or when GDIPlusPreferred holds off Unix, and TextRenderer.MeasureText with flags
        /// otherwise. Null or empty text gives Size.Empty, and so does a caught ArgumentException,
        /// after it is logged.
        /// </summary>
        public static Size Measure(string text, Font font, TextFormatFlags flags, Size maxSize, bool forceGDIPlus = false)
        {
            Guard.ArgumentNotNull(font, nameof(font));

            if( text.IsNullOrEmpty() )
                return Size.Empty;

            var size = Size.Empty;

            try
            {
                // Calls from a thread other than the UI thread are reported through
                // Guard.LogAndFailWithTimeout; the Graphics below is created on the shared
                // _replacementBitmap.
                if( CallHelper.InvokeRequired )
                {
                    Guard.LogAndFailWithTimeout("Access to Bitmap from non-UI thread. \n StackTrace= {0}", Environment.StackTrace);
                }
                using( Graphics graphics = Graphics.FromImage(_replacementBitmap) )
                {
                    graphics.TextRenderingHint = TextRenderingHint;

                    // On Unix GDIPlusPreferred is always true, yet this branch runs there only
                    // with forceGDIPlus; otherwise Unix measures with TextRenderer.
                    if( forceGDIPlus || ( GDIPlusPreferred && !PortabilityUtils.IsRunUnderUnix ) )
                    {
                        // Same flag-to-StringFormat mapping as in drawTextGDIPlus, so the measured
                        // size follows the layout GDI+ drawing would use.
                        var alignment =
                            flags.HasFlag(TextFormatFlags.HorizontalCenter) ? StringAlignment.Center :
                            flags.HasFlag(TextFormatFlags.Right)            ? StringAlignment.Far    :
                                                                              StringAlignment.Near;

                        var lineAlignment =
                            flags.HasFlag(TextFormatFlags.VerticalCenter) ? StringAlignment.Center :
                            flags.HasFlag(TextFormatFlags.Bottom)         ? StringAlignment.Far    :
                                                                            StringAlignment.Near;

                        var trimming =
                            flags.HasFlag(TextFormatFlags.EndEllipsis) ? StringTrimming.EllipsisCharacter :
                                                                         StringTrimming.None;

                        using( StringFormat szF = new StringFormat() )
                        {
                            szF.Alignment = alignment;
                            szF.Trimming = trimming;
                            szF.LineAlignment = lineAlignment;

                            szF.FormatFlags =
                                  StringFormatFlags.MeasureTrailingSpaces
                                | (flags.HasFlag(TextFormatFlags.SingleLine) ? StringFormatFlags.NoWrap : 0);

                            // text is non-empty here, so the split always runs; "\r\n" is listed
                            // first so it counts as a single break.
                            string[] textLines = text?.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None) ?? Array.Empty<string>();
                            int linesCount = textLines.Length;

                            SizeF bounds = graphics.MeasureString(text, font, maxSize, szF);
                            // ToSize truncates fractions, so for example 40.7 by 14.2 becomes 40
                            // by 14.
                            Size mesuredTextSize = bounds.ToSize();

                            // Multi-line correction applied only on Unix: height is raised to at
                            // least font.Height per line, and width to the widest single line.
                            // Example: three lines with font.Height 15 give a height of at least
                            // 45.
                            if( PortabilityUtils.IsRunUnderUnix && linesCount > 1 )
                            {
                                int boundesHeight = font.Height * linesCount;
                                if(boundesHeight > mesuredTextSize.Height)
                                    mesuredTextSize = new Size(mesuredTextSize.Width, boundesHeight);

                                int maxTextWidth = mesuredTextSize.Width;

                                foreach( string textLine in textLines )
                                {
                                    // Empty lines are skipped for width but still counted in
                                    // linesCount, so blank lines still add height.
                                    if(string.IsNullOrEmpty(textLine)) continue;

                                    SizeF boundesLine = graphics.MeasureString(textLine, font, maxSize, szF);

                                    if( boundesLine.Width > maxTextWidth )
                                    {
                                        // Rounded up so the widest line is not cut short by
                                        // truncation.
                                        maxTextWidth = (int)Math.Ceiling( boundesLine.Width );
                                    }
                                }

                                if( maxTextWidth > mesuredTextSize.Width )
                                {
                                    mesuredTextSize = new Size( maxTextWidth, mesuredTextSize.Height );
                                }
                            }

                            // Adds one pixel in each direction, so for example 40 by 14 becomes 41
                            // by 15.
                            size = Size.Add( mesuredTextSize, _defaultSize );
                        }
                    }
                    else
                        size = TextRenderer.MeasureText( graphics, text, font, maxSize, flags );
                }
            }
            catch( ArgumentException e )
            {
                _log.Error(e, "Can't measure text");
            }

            return size;
        }
    }
}
