/*
 * Renders a text string into Bounds on a WinFormsGraphics target. It takes one of two paths: an
 * outlined GraphicsPath when the font parameters carry an outline color, otherwise the text
 * converter with WinForms format flags built from MultiLine and Alignment.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using WF = System.Windows.Forms;	// ADAPT: Disambiguate with System.Drawing.

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class TextArea : ITextArea
    {
        public FontParams FontParams { get; set; }

        public string Text { get; set; }
        public RectangleF Bounds { get; set; }
        public bool MultiLine { get; set; }
        public StringAlignment Alignment { get; set; }
        public bool Disable { get; set; }

        /// <summary>
        /// Disabled text always uses DarkGray, regardless of the font's color.
        /// </summary>
        private Color TextColor => Disable ? Color.DarkGray : FontParams.Color;

        public void Draw(IGraphics graphics)
        {
            // Null or empty text draws nothing.
            if (String.IsNullOrEmpty(Text))
                return;

            if (graphics is WinFormsGraphics context)
                try
                {
                    // ADAPT: Namespace clash between System.Drawing and System.Windows.Forms.
                    //
                    // No need to convert to Bitmap for rendering font -> Draw directly to Target graphics.
                    Graphics backingGraphics = context.Graphics;

                    // ADAPT: Rely on 2020's internal TextRenderingHint logic.
                    backingGraphics.TextRenderingHint = TextToBitmapConverterGDI.TextRenderingHint;

                    // The rounded rectangle is used only by the outline path; the flag path passes
                    // the float Bounds.
                    Rectangle r = Rectangle.Round(Bounds);
                    if (FontParams.OutlineColor.HasValue)
                    {
                        drawOutlinedText(backingGraphics, r);
                    }
                    else
                    {
                        // The Preserve flags keep the clip and translation set by WinFormsGraphics
                        // in effect. For example, with Center and single-line text the flags
                        // become SingleLine | HorizontalCenter | EndEllipsis plus both Preserve
                        // flags.
                        WF.TextFormatFlags tff = WF.TextFormatFlags.PreserveGraphicsClipping
                                              | WF.TextFormatFlags.PreserveGraphicsTranslateTransform
                                              | WF.TextFormatFlags.EndEllipsis
                                              | (MultiLine ? WF.TextFormatFlags.WordBreak : WF.TextFormatFlags.SingleLine)
                                              | (Alignment == StringAlignment.Far ? WF.TextFormatFlags.Right : (Alignment == StringAlignment.Center ? WF.TextFormatFlags.HorizontalCenter : WF.TextFormatFlags.Left));

                        // GDI+ is used when either the font parameters or the converter request
                        // it.
                        TextToBitmapConverterGDI.DrawTextOnRect(Text, Rectangle.Empty, Bounds, null, tff,
                            FontParams.Font, TextColor, backingGraphics, FontParams.UseGdiPlus || TextToBitmapConverterGDI.GDIPlusPreferred);
                    }
                }
                catch (Exception e)
                {
                    Guard.LogAndFailWithTimeout($"[{nameof(TextArea)}]: Draw error occurred. Source:{e.Source}, message:{e.Message}");
                }
        }

        /// <summary>
        /// Uses a default StringFormat, so MultiLine, Alignment and ellipsis are not applied on
        /// this path. It also uses ThemeFont rather than FontParams.Font.
        /// </summary>
        private void drawOutlinedText(Graphics g, Rectangle rect)
        {
            // The smoothing mode stays set on the caller's Graphics after this returns.
            g.SmoothingMode = SmoothingMode.HighQuality;
            using (var graphicsPath = new GraphicsPath())
            using (var pen = new Pen(FontParams.OutlineColor.Value, 2) { LineJoin = LineJoin.Round })
            using (var format = new StringFormat())
            using (var brush = new SolidBrush(TextColor))
            {
                graphicsPath.AddString(Text, FontParams.ThemeFont.FontFamily, (int)FontParams.ThemeFont.FontStyle, FontParams.ThemeFont.FontSize, rect, format);
                // Stroke first, then fill. The 2px pen is centered on the glyph edge, so the fill
                // covers its inner half and leaves about 1px of outline outside.
                g.DrawPath(pen, graphicsPath);
                g.FillPath(brush, graphicsPath);
            }
        }

        /// <summary>
        /// The area owns no GDI objects; the font comes from FontParams.
        /// </summary>
        public void Dispose()
        {
            // No resources to Dispose -> Do nothing
        }
    }
}
