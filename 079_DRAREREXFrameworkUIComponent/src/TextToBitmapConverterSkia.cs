using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Fonts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using SkiaSharp;
using Font = System.Drawing.Font;
using FontStyle = System.Drawing.FontStyle;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;
using Size = System.Drawing.Size;

namespace DRAREREX.Framework.UI.Component
{
	/// <summary> Text to bitmap converter using SkiaSharp.   </summary>
	public static class TextToBitmapConverterSkia
	{
		private static readonly BitmapWrapper _defaultBitmap = new BitmapWrapper(new Bitmap(DEFAULT_BITMAP_SIZE, DEFAULT_BITMAP_SIZE), false);

		private static readonly ILogger _log = Log.WithContext("TextToBitmapConverterSkia");

		private const int DEFAULT_BITMAP_SIZE = 1;
		private const int MIN_TEXT_HEIGHT = 0;
		private const int MAX_TEXT_HEIGHT = 10000;

		private const int BYTES_PER_PIXEL = 4;
		private const int BRIGHTNESS_THRESHOLD = 128;
		private const int DRAW_PASSES_DARK = 2;
		private const int DRAW_PASSES_NORMAL = 1;

		private const float DPI_WINDOWS = 96f;
		private const float POINTS_PER_INCH = 72f;
		private const float FONT_SCALE_X = 1f;

		private const float DECORATION_THICKNESS_RATIO = 0.06f;
		private const float UNDERLINE_DESCENT_RATIO = 0.5f;
		private const float STRIKEOUT_ASCENT_RATIO = 0.3f;

		private const float LUMA_R = 0.299f;
		private const float LUMA_G = 0.587f;
		private const float LUMA_B = 0.114f;

		private const string ELLIPSIS = "...";

		private const string LINE_BREAK_CRLF = "\r\n";
		private const string LINE_BREAK_LF = "\n";
		private const string LINE_BREAK_CR = "\r";

		private const string FONT_MODIFIER_CONDENSED = "Condensed";
		private const string FONT_MODIFIER_CONDENSED_SPACE = " Condensed";
		private const string FONT_MODIFIER_LIGHT = "Light";
		private const string FONT_MODIFIER_LIGHT_SPACE = " Light";
		private const string FONT_MODIFIER_THIN = "Thin";
		private const string FONT_MODIFIER_THIN_SPACE = " Thin";
		private const string FONT_MODIFIER_MEDIUM = "Medium";
		private const string FONT_MODIFIER_MEDIUM_SPACE = " Medium";
		private const string FONT_MODIFIER_BOLD = "Bold";
		private const string FONT_MODIFIER_BOLD_SPACE = " Bold";
		private const string FONT_MODIFIER_BLACK = "Black";
		private const string FONT_MODIFIER_BLACK_SPACE = " Black";

		private static readonly ConcurrentDictionary<string, SKTypeface> _typefaceCache = new ConcurrentDictionary<string, SKTypeface>();

		private static readonly string[] _lineBreakSeparators = { LINE_BREAK_CRLF, LINE_BREAK_LF, LINE_BREAK_CR };
		private static readonly char[] _lineBreakChars = { '\n', '\r' };
		private static readonly char[] _wordSeparators = { ' ', '\t' };
		private static readonly string[] _characterWrapCultures = { "zh", "ja", "th" };
		private static readonly ConcurrentDictionary<SKTypeface, ConcurrentDictionary<int, bool>> _glyphSupportCache
			= new ConcurrentDictionary<SKTypeface, ConcurrentDictionary<int, bool>>();

		private static readonly ConcurrentDictionary<int, SKTypeface> _systemTypefaceCache = new ConcurrentDictionary<int, SKTypeface>();

		/// <summary>
		/// Holds one SKFont per typeface for a single draw or measure, so each fallback font is
		/// created once and disposed together. It is not thread-safe and must not outlive the using
		/// block.
		/// </summary>
		private sealed class FallbackFonts : IDisposable
		{
			private readonly SKTypeface _primaryTypeface;
			private readonly SKTypeface _culturalTypeface;
			private readonly float _size;
			private readonly Dictionary<SKTypeface, SKFont> _fonts = new Dictionary<SKTypeface, SKFont>();

			public FallbackFonts(SKTypeface primaryTypeface, SKTypeface culturalTypeface, float size)
			{
				_primaryTypeface = primaryTypeface;
				_culturalTypeface = culturalTypeface;
				_size = size;
			}

			public SKFont Primary
			{
				get { return GetFont(_primaryTypeface); }
			}

			public SKFont Cultural
			{
				get { return GetFont(_culturalTypeface); }
			}

			public SKFont ForCodepoint(int codepoint)
			{
				return GetFont(ResolveTypeface(codepoint, _primaryTypeface, _culturalTypeface));
			}

			public void Dispose()
			{
				foreach (var font in _fonts.Values)
					font.Dispose();
				_fonts.Clear();
			}

			private SKFont GetFont(SKTypeface typeface)
			{
				SKFont font;
				if (!_fonts.TryGetValue(typeface, out font))
				{
					font = CreateOptimizedSKFont(typeface, _size);
					_fonts[typeface] = font;
				}

				return font;
			}
		}

		/// <summary>
		/// Converts a text to a <see cref="BitmapWrapper"/>.
		/// </summary>
		/// <param name="name">The name of the wrapped bitmap.</param>
		/// <param name="text">The text to be converted.</param>
		/// <param name="textSize">The text size.</param>
		/// <param name="font">The font.</param>
		/// <param name="color">The font color.</param>
		/// <param name="backgroundColor">The background color.</param>
		/// <param name="flags">The flags used in conversion.</param>
		/// <returns>The new <see cref="BitmapWrapper"/>.</returns>
		public static BitmapWrapper Convert(string name, string text, Size textSize, Font font, Color color, Color backgroundColor, TextFormatFlags flags = TextFormatFlags.EndEllipsis)
		{
			if (textSize.Width <= 0 || textSize.Height <= 0)
			{
				_log.Error("Zero size for text '" + text + "'");
				// The shared 1x1 default bitmap is returned both on error and for invalid sizes;
				// its wrapper is created with false, unlike the new bitmaps, which get true.
				return _defaultBitmap;
			}

			try
			{
				// The height is clamped to the range 0 to 10000 so a huge requested size cannot
				// allocate an enormous bitmap. Width is not clamped.
				var height = MathHelper.FitToInterval(textSize.Height, MIN_TEXT_HEIGHT, MAX_TEXT_HEIGHT);
				using (var skBitmap = DrawWithSkia(text, textSize.Width, height, font, color, backgroundColor, flags))
				{
					var bitmap = ToGdiBitmap(skBitmap);
					return new BitmapWrapper(name, bitmap, true);
				}
			}
			catch (Exception ex)
			{
				_log.Error(ex, "Can't convert text to bitmap using SkiaSharp");
				return _defaultBitmap;
			}
		}

		/// <summary>
		/// Draws a text over the rectangle of arbitrary floating-point location and size.
		/// </summary>
		/// <param name="text">The text to be converted.</param>
		/// <param name="rect">Rectangle to draw the text.</param>
		/// <param name="rectf">Float rectangle for text placement without rounding errors.</param>
		/// <param name="format">Text format.</param>
		/// <param name="flags">The flags used in conversion.</param>
		/// <param name="font">The font.</param>
		/// <param name="color">The font color.</param>
		/// <param name="graphics">Graphics to draw.</param>
		public static void DrawTextOnRect(string text, Rectangle rect, RectangleF rectf, StringFormat format,
			TextFormatFlags flags, Font font, Color color, Graphics graphics)
		{
			if (string.IsNullOrEmpty(text))
				return;

			// The float rectangle is preferred when given; it is rounded to whole pixels because
			// the bitmap is drawn unscaled.
			var textRect = rectf.IsEmpty ? rect : Rectangle.Round(rectf);
			if (textRect.Width <= 0 || textRect.Height <= 0)
				return;

			var mergedFlags = MergeFormatIntoFlags(text, flags, format);

			try
			{
				using (var skBitmap = DrawWithSkia(text, textRect.Width, textRect.Height, font, color, Color.Transparent, mergedFlags))
				using (var gdiBitmap = ToGdiBitmap(skBitmap))
				{
					var prevCompositingMode = graphics.CompositingMode;
					var prevInterpolationMode = graphics.InterpolationMode;
					var prevPixelOffsetMode = graphics.PixelOffsetMode;

					try
					{
						// NearestNeighbor with no pixel offset copies the prerendered pixels one
						// to one; the caller's settings are put back afterwards even if drawing
						// throws.
						graphics.CompositingMode = CompositingMode.SourceOver;
						graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
						graphics.PixelOffsetMode = PixelOffsetMode.None;
						graphics.DrawImageUnscaled(gdiBitmap, textRect.X, textRect.Y);
					}
					finally
					{
						graphics.CompositingMode = prevCompositingMode;
						graphics.InterpolationMode = prevInterpolationMode;
						graphics.PixelOffsetMode = prevPixelOffsetMode;
					}
				}
			}
			catch (Exception ex)
			{
				_log.Error(ex, "Failed to draw text '" + text + "' with font '" + font.Name + "'");
			}
		}

		/// <summary>
		/// Measures the specified text when drawn with the specified Font and formatted with the specified TextFormatFlags.
		/// </summary>
		/// <param name="text">The text to be measured.</param>
		/// <param name="font">The Font that defines the text format.</param>
		/// <param name="flags">The TextFormatFlags that specifies the text format of the string.</param>
		/// <param name="maxSize">The maximum width and height. If constrained the width limits the wrapping point and the height limits the maximum height of the measured text</param>
		/// <returns>The text size.</returns>
		public static Size Measure(string text, Font font, TextFormatFlags flags, Size maxSize)
		{
			if (string.IsNullOrEmpty(text))
				return Size.Empty;

			try
			{
				Guard.ArgumentNotNull(font, "font");

				var isUnix = PortabilityUtils.IsRunUnderUnix;
				var fontSize = GetSkiaFontSize(font);
				var primary = GetSkiaTypeface(font.Name, font.Style);
				var cultural = GetSkiaTypeface(FontResolver.GetFontNameByOs(CultureInfo.CurrentCulture.Name, isUnix), font.Style);

				using (var fonts = new FallbackFonts(primary, cultural, fontSize))
				{
					string[] lines;
					// An unbounded width (int.MaxValue) skips wrapping, so only explicit line
					// breaks create lines.
					if (flags.HasFlag(TextFormatFlags.WordBreak) && maxSize.Width < int.MaxValue)
						lines = WrapText(text, fonts, maxSize.Width).ToArray();
					else
						lines = text.Split(_lineBreakSeparators, StringSplitOptions.None);

					float maxLineWidth = 0;
					float totalHeight = 0;
					var lineHeight = Math.Max(fonts.Primary.Spacing, fonts.Cultural.Spacing);

					foreach (var line in lines)
					{
						if (!string.IsNullOrEmpty(line))
						{
							var width = MeasureTextWithFallback(line, fonts);
							if (width > maxLineWidth)
								maxLineWidth = width;
						}

						totalHeight += lineHeight;
					}

					// One pixel is added to each dimension to absorb rounding of fractional glyph
					// extents; the results are then clamped to maxSize.
					var textWidth = (int)Math.Ceiling(maxLineWidth) + 1;
					var textHeight = (int)Math.Ceiling(totalHeight) + 1;

					if (textWidth > maxSize.Width)
						textWidth = maxSize.Width;

					if (textHeight > maxSize.Height)
						textHeight = maxSize.Height;

					return new Size(textWidth, textHeight);
				}
			}
			catch (ArgumentNullException)
			{
				return Size.Empty;
			}
			catch (ArgumentException e)
			{
				_log.Error(e, "Can't measure text");
				return Size.Empty;
			}
		}

		/// <summary>
		/// Measures the specified text when drawn with the specified Font and formatted with the specified TextFormatFlags.
		/// </summary>
		/// <param name="text">The text to be measured.</param>
		/// <param name="font">The Font that defines the text format.</param>
		/// <param name="flags">The TextFormatFlags that specifies the text format of the string.</param>
		/// <returns>The text size.</returns>
		public static Size Measure(string text, Font font, TextFormatFlags flags)
		{
			return Measure(text, font, flags, new Size(int.MaxValue, int.MaxValue));
		}

		/// <summary>
		/// Merges a <see cref="StringFormat"/> into an existing set of <see cref="TextFormatFlags"/>.
		/// Existing flags take priority; alignment and trimming are only applied when not already set.
		/// </summary>
		private static TextFormatFlags MergeFormatIntoFlags(string text, TextFormatFlags flags, StringFormat format)
		{
			if (format == null)
				return flags;

			TextFormatFlags alignFlag;
			TextFormatFlags lineAlignFlag;

			// Alignment already present in flags wins; format alignment is only translated when
			// flags specify none.
			if (!flags.HasFlag(TextFormatFlags.HorizontalCenter) && !flags.HasFlag(TextFormatFlags.Right))
			{
				alignFlag = format.Alignment == StringAlignment.Center
					? TextFormatFlags.HorizontalCenter
					: format.Alignment == StringAlignment.Far
						? TextFormatFlags.Right
						: TextFormatFlags.Default;
			}
			else
			{
				alignFlag = TextFormatFlags.Default;
			}

			if (!flags.HasFlag(TextFormatFlags.VerticalCenter) && !flags.HasFlag(TextFormatFlags.Bottom))
			{
				lineAlignFlag = format.LineAlignment == StringAlignment.Center
					? TextFormatFlags.VerticalCenter
					: format.LineAlignment == StringAlignment.Far
						? TextFormatFlags.Bottom
						: TextFormatFlags.Default;
			}
			else
			{
				lineAlignFlag = TextFormatFlags.Default;
			}

			var trimFlag = format.Trimming == StringTrimming.EllipsisCharacter
				? TextFormatFlags.EndEllipsis
				: TextFormatFlags.Default;

			var isSingleLine = format.FormatFlags.HasFlag(StringFormatFlags.NoWrap)
							|| flags.HasFlag(TextFormatFlags.SingleLine);

			var hasLineBreak = text != null && text.IndexOfAny(_lineBreakChars) >= 0;
			// Text with explicit line breaks is routed through wrapping unless the format or flags
			// demand a single line, so each break produces its own line.
			var noWrap = !isSingleLine && (flags.HasFlag(TextFormatFlags.WordBreak) || hasLineBreak)
				? TextFormatFlags.WordBreak
				: TextFormatFlags.SingleLine;

			return flags | alignFlag | lineAlignFlag | trimFlag | noWrap;
		}

		/// <summary>
		/// Converts an <see cref="SKBitmap"/> (BGRA 8888) to a <see cref="Bitmap"/> (Format32bppArgb).
		/// </summary>
		private static Bitmap ToGdiBitmap(SKBitmap skBitmap)
		{
			var bitmap = new Bitmap(skBitmap.Width, skBitmap.Height, PixelFormat.Format32bppArgb);
			var bitmapData = bitmap.LockBits(
				new Rectangle(0, 0, skBitmap.Width, skBitmap.Height),
				ImageLockMode.WriteOnly,
				bitmap.PixelFormat);

			try
			{
				var sourcePixels = skBitmap.GetPixels();
				var sourceRowBytes = skBitmap.RowBytes;
				var destRowBytes = skBitmap.Width * BYTES_PER_PIXEL;
				var rowBuffer = new byte[destRowBytes];

				for (var y = 0; y < skBitmap.Height; y++)
				{
					// Skia's RowBytes and the GDI+ Stride can both include padding, so each row is
					// addressed by its own stride and only Width*4 bytes are copied. Both formats
					// store BGRA in memory with 8 bits per channel, so bytes are copied without
					// reordering; the premultiplied Skia colour channels are divided by alpha so
					// they suit the straight-alpha Format32bppArgb bitmap.
					var sourceRow = new IntPtr(sourcePixels.ToInt64() + y * sourceRowBytes);
					var destRow = new IntPtr(bitmapData.Scan0.ToInt64() + y * bitmapData.Stride);
					Marshal.Copy(sourceRow, rowBuffer, 0, destRowBytes);
					for (var i = 0; i < destRowBytes; i += BYTES_PER_PIXEL)
					{
						var alpha = rowBuffer[i + 3];
						if (alpha == 0 || alpha == byte.MaxValue)
							continue;
						for (var c = 0; c < 3; c++)
							rowBuffer[i + c] = (byte)Math.Min(byte.MaxValue, (rowBuffer[i + c] * byte.MaxValue + alpha / 2) / alpha);
					}
					Marshal.Copy(rowBuffer, 0, destRow, destRowBytes);
				}
			}
			finally
			{
				bitmap.UnlockBits(bitmapData);
			}

			return bitmap;
		}

		/// <summary>
		/// Draws text using SkiaSharp and returns the rendered <see cref="SKBitmap"/>.
		/// </summary>
		private static SKBitmap DrawWithSkia(string text, int width, int height, Font font, Color color, Color bgColor, TextFormatFlags flags)
		{
			var isUnix = PortabilityUtils.IsRunUnderUnix;
			var fontSize = GetSkiaFontSize(font);
			var primary = GetSkiaTypeface(font.Name, font.Style);
			var cultural = GetSkiaTypeface(FontResolver.GetFontNameByOs(CultureInfo.CurrentCulture.Name, isUnix), font.Style);

			using (var fonts = new FallbackFonts(primary, cultural, fontSize))
			{
				string[] lines;
				if (flags.HasFlag(TextFormatFlags.WordBreak))
				{
					lines = WrapText(text, fonts, width).ToArray();
				}
				else
				{
					lines = text.Split(_lineBreakSeparators, StringSplitOptions.None);
				}

				// The taller of the primary and cultural line spacings is used for every line so
				// fallback glyphs are not clipped against the next line. Measure uses the same
				// rule so both agree.
				var lineHeight = Math.Max(fonts.Primary.Spacing, fonts.Cultural.Spacing);
				var totalHeight = lines.Length * lineHeight;

				var startY = 0f;
				var primaryAscent = Math.Abs(fonts.Primary.Metrics.Ascent);
				var primaryDescent = fonts.Primary.Metrics.Descent;

				// startY is the first baseline, not the top of the text. Top alignment puts it one
				// ascent down; centring offsets by half the free space. Example: height 40, two
				// lines of spacing 15 and ascent 12 give (40-30)/2+12=17.
				if (flags.HasFlag(TextFormatFlags.VerticalCenter))
					startY = (height - totalHeight) / 2f + primaryAscent;
				else if (flags.HasFlag(TextFormatFlags.Bottom))
					startY = height - totalHeight + primaryAscent - primaryDescent;
				else
					startY = primaryAscent;

				// Ensure text baseline is not above the first line's ascent
				startY = Math.Max(startY, primaryAscent);

				// Colours whose luma (weights 0.299/0.587/0.114) is below 128 are drawn twice so
				// the antialiased edges build up more coverage; GetPassAlpha lowers the per-pass
				// alpha so the combined result still matches the requested alpha.
				var passes = (LUMA_R * color.R + LUMA_G * color.G + LUMA_B * color.B < BRIGHTNESS_THRESHOLD) ? DRAW_PASSES_DARK : DRAW_PASSES_NORMAL;

				using (var paint = new SKPaint
				{
					Color = new SKColor(color.R, color.G, color.B, GetPassAlpha(color.A, passes)),
					IsAntialias = true,
					Style = SKPaintStyle.Fill
				})
				{
					SKBitmap result = null;
					try
					{
						// The bitmap is released in finally unless ownership has moved to the
						// caller through output; result is cleared just before returning so the
						// finally leaves it alone.
						result = new SKBitmap(new SKImageInfo(width, height, SKColorType.Bgra8888, SKAlphaType.Premul));

						using (var canvas = new SKCanvas(result))
						{
							canvas.Clear(new SKColor(bgColor.R, bgColor.G, bgColor.B, bgColor.A));

							var currentY = startY;

							foreach (var line in lines)
							{
								if (string.IsNullOrEmpty(line))
								{
									currentY += lineHeight;
									continue;
								}

								var renderLine = line;
								var lineWidth = MeasureTextWithFallback(renderLine, fonts);

								if (flags.HasFlag(TextFormatFlags.EndEllipsis))
								{
									if (lineWidth > width)
									{
										renderLine = TrimToWidthWithEllipsis(renderLine, fonts, width);
										lineWidth = MeasureTextWithFallback(renderLine, fonts);
									}
								}

								var startX = 0f;
								if (flags.HasFlag(TextFormatFlags.HorizontalCenter))
									startX = (width - lineWidth) / 2f;
								else if (flags.HasFlag(TextFormatFlags.Right))
									startX = width - lineWidth;

								// Rounding the origin to whole pixels keeps glyphs sharp and stops
								// the extra draw passes from differing by subpixel offsets.
								var snappedX = (float)Math.Round(startX);
								var snappedY = (float)Math.Round(currentY);

								for (var p = 0; p < passes; p++)
								{
									DrawTextWithFallback(canvas, renderLine, snappedX, snappedY, fonts, paint);
									DrawTextDecorations(canvas, font.Style, snappedX, snappedY, lineWidth, fonts.Primary, paint);
								}

								currentY += lineHeight;
							}

							var output = result;
							result = null;
							return output;
						}
					}
					finally
					{
						result?.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Splits text into wrapped lines without exceeding maxWidth, using the resolved fallback font metrics.
		/// </summary>
		private static List<string> WrapText(string text, FallbackFonts fonts, float maxWidth)
		{
			var lines = new List<string>();
			var paragraphs = text.Split(_lineBreakSeparators, StringSplitOptions.None);
			var characterWrap = IsCharacterWrapCulture();

			foreach (var paragraph in paragraphs)
			{
				// Empty paragraphs become empty lines so blank lines keep their height in both
				// measuring and drawing.
				if (string.IsNullOrEmpty(paragraph))
				{
					lines.Add(string.Empty);
					continue;
				}

				var words = paragraph.Split(_wordSeparators);
				var current = new StringBuilder();
				var currentWidth = 0f;

				for (var i = 0; i < words.Length; i++)
				{
					var word = words[i];
					// Words are rejoined with a single space whatever separator split them, so
					// tabs and repeated spaces become single spaces (empty words still add their
					// space). The space is measured together with the word so the line width
					// includes it.
					var prefix = i > 0 ? " " : string.Empty;
					var width = MeasureTextWithFallback(prefix + word, fonts);

					if (currentWidth + width <= maxWidth)
					{
						current.Append(prefix).Append(word);
						currentWidth += width;
						continue;
					}

					if (current.Length > 0)
					{
						lines.Add(current.ToString());
						current.Clear();
						currentWidth = 0f;
					}

					var wordWidth = MeasureTextWithFallback(word, fonts);
					// Outside Chinese, Japanese and Thai cultures an overlong word is kept whole
					// on its own line and may run past maxWidth; the caller's ellipsis or clipping
					// handles the overflow.
					if (wordWidth <= maxWidth || !characterWrap)
					{
						current.Append(word);
						currentWidth = wordWidth;
					}
					else
					{
						var remainder = BreakWordIntoLines(word, fonts, maxWidth, lines);
						current.Append(remainder);
						currentWidth = MeasureTextWithFallback(remainder, fonts);
					}
				}

				if (current.Length > 0)
					lines.Add(current.ToString());
			}

			return lines;
		}

		private static byte GetPassAlpha(byte alpha, int passes)
		{
			if (passes <= 1 || alpha == 255 || alpha == 0)
				return alpha;

			var normalized = alpha / 255d;
			// With n passes at per-pass alpha a, the accumulated coverage is 1-(1-a)^n, so a =
			// 1-(1-A)^(1/n) gives the requested alpha A after all passes. Example: A=128 (0.502),
			// n=2 gives 1-sqrt(0.498)≈0.294, about 75 per pass. Opaque and fully transparent
			// colours are returned unchanged because overdraw cannot change them.
			return (byte)Math.Round((1d - Math.Pow(1d - normalized, 1d / passes)) * byte.MaxValue);
		}

		private static float GetSkiaFontSize(Font font)
		{
			// Point sizes are converted to pixels at 96 DPI, so 9pt becomes 12px. Other units are
			// passed through unchanged.
			if (font.Unit == GraphicsUnit.Point)
				return font.Size * (DPI_WINDOWS / POINTS_PER_INCH);

			return font.Size;
		}

		private static SKFont CreateOptimizedSKFont(SKTypeface typeface, float size)
		{
			return new SKFont(typeface, size, FONT_SCALE_X, 0f)
			{
				// Edging
				// Subpixel antialiased text may have color fringes around the letters, which may be undesirable on images that will have transparency.
				// If the target draws to a surface with no alpha, or with no other items under the text, using PixelGeometry should be acceptable.
				// If color fringes are not acceptable then use a more conservative approach with SKFontEdging.Antialias.
				Edging = SKFontEdging.Antialias,

				// Subpixel positioning allows the text to be at non-integer points,
				// allowing the engine to account for fonts not aligning directly to pixel boundaries.
				Subpixel = true,

				// Linear metrics are more precise for subpixel positioning,
				// turn off to get an acceptable character placement when characters are compressed horizontally or a rounder such mapping when expanded.
				LinearMetrics = false,

				//-- Glyph caching
				// Hinting will distort the rendering to align with the pixel grid without antialiasing.
				// Not antialiasing will make your glyphs cache faster because only mask is used.
				// If you want to be able to animate the text with subpixel positioning and need compact glyph caching then use SKFontEdging.Alias and set Hinting to SKFontHinting.Slight.
				Hinting = SKFontHinting.Slight,

				ScaleX = FONT_SCALE_X
			};
		}

		private static SKTypeface GetSkiaTypeface(string familyName, FontStyle style)
		{
			// The cache key combines the requested name and style, so the same family with
			// different style flags resolves separately. Failed lookups are cached as their
			// fallback typeface too.
			var cacheKey = string.Format("{0}_{1}", familyName, style);
			SKTypeface cachedTypeface;
			if (_typefaceCache.TryGetValue(cacheKey, out cachedTypeface))
				return cachedTypeface;

			var skStyle = SKFontStyleWeight.Normal;
			var skWidth = SKFontStyleWidth.Normal;
			var skSlant = style.HasFlag(FontStyle.Italic) ? SKFontStyleSlant.Italic : SKFontStyleSlant.Upright;
			bool hasWeightModifier = false;

			var cleanName = familyName;

			// Extract Width and Weight modifiers
			// Skia typically splits "Arial Light" into Family "Arial", Weight Light
			if (cleanName.IndexOf(FONT_MODIFIER_CONDENSED, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				skWidth = SKFontStyleWidth.Condensed;
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_CONDENSED_SPACE, string.Empty, RegexOptions.IgnoreCase);
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_CONDENSED, string.Empty, RegexOptions.IgnoreCase).Trim();
			}

			if (cleanName.IndexOf(FONT_MODIFIER_LIGHT, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				skStyle = SKFontStyleWeight.Light;
				hasWeightModifier = true;
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_LIGHT_SPACE, string.Empty, RegexOptions.IgnoreCase);
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_LIGHT, string.Empty, RegexOptions.IgnoreCase).Trim();
			}
			else if (cleanName.IndexOf(FONT_MODIFIER_THIN, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				skStyle = SKFontStyleWeight.Thin;
				hasWeightModifier = true;
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_THIN_SPACE, string.Empty, RegexOptions.IgnoreCase);
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_THIN, string.Empty, RegexOptions.IgnoreCase).Trim();
			}
			else if (cleanName.IndexOf(FONT_MODIFIER_MEDIUM, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				skStyle = SKFontStyleWeight.Medium;
				hasWeightModifier = true;
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_MEDIUM_SPACE, string.Empty, RegexOptions.IgnoreCase);
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_MEDIUM, string.Empty, RegexOptions.IgnoreCase).Trim();
			}
			else if (cleanName.IndexOf(FONT_MODIFIER_BOLD, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				skStyle = SKFontStyleWeight.Bold;
				hasWeightModifier = true;
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_BOLD_SPACE, string.Empty, RegexOptions.IgnoreCase);
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_BOLD, string.Empty, RegexOptions.IgnoreCase).Trim();
			}
			else if (cleanName.IndexOf(FONT_MODIFIER_BLACK, StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				skStyle = SKFontStyleWeight.Black;
				hasWeightModifier = true;
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_BLACK_SPACE, string.Empty, RegexOptions.IgnoreCase);
				cleanName = Regex.Replace(cleanName, FONT_MODIFIER_BLACK, string.Empty, RegexOptions.IgnoreCase).Trim();
			}

			// Use SemiBold weight when the style requires bold and
			// the font name didn't already set a weight.
			if (!hasWeightModifier && style.HasFlag(FontStyle.Bold))
				skStyle = SKFontStyleWeight.SemiBold;

			var style_skia = new SKFontStyle(skStyle, skWidth, skSlant);
			var typeface = SKTypeface.FromFamilyName(cleanName, style_skia);

			// If the requested family is missing (e.g. "Arial Light" fails), fallback to the OS default font for the current culture
			if (typeface == null || !typeface.FamilyName.Equals(cleanName, StringComparison.InvariantCultureIgnoreCase))
			{
				var isUnix = PortabilityUtils.IsRunUnderUnix;
				var currentOSFont = FontResolver.GetFontNameByOs(CultureInfo.CurrentCulture.Name, isUnix);
				if (!string.IsNullOrEmpty(currentOSFont) && currentOSFont != familyName)
				{
					typeface = SKTypeface.FromFamilyName(currentOSFont, style_skia);
				}
			}

			if (typeface == null)
				typeface = SKTypeface.Default;

			_typefaceCache[cacheKey] = typeface;
			return typeface;
		}

		/// <summary>
		/// Checks glyph support using a cache instead of typeface.ContainsGlyph
		/// because this method uses a lower level access and provides better performance compared to ContainsGlyph.
		/// </summary>
		private static bool HasGlyphFast(SKTypeface typeface, int codepoint)
		{
			var cache = _glyphSupportCache.GetOrAdd(typeface, _ => new ConcurrentDictionary<int, bool>());
			// A glyph id of 0 means the typeface has no glyph for that codepoint. Results are
			// cached per typeface for the process lifetime.
			return cache.GetOrAdd(codepoint, cp => typeface.GetGlyph(cp) != 0);
		}

		/// <summary>
		/// Extracts the current Unicode codepoint from a string at the specified index,
		/// handling surrogate pairs for characters outside the Basic Multilingual Plane (BMP).
		/// </summary>
		private static int GetCodepointAt(string text, int index, out int charCount)
		{
			var c = text[index];
			if (char.IsHighSurrogate(c) && index + 1 < text.Length && char.IsLowSurrogate(text[index + 1]))
			{
				charCount = 2;
				return char.ConvertToUtf32(c, text[index + 1]);
			}

			charCount = 1;
			return c;
		}

		private static bool IsCharacterWrapCulture()
		{
			var cultureName = CultureInfo.CurrentCulture.Name;

			foreach (var culture in _characterWrapCultures)
			{
				// Matches the bare language ("zh") or any regional variant ("zh-TW"), but not a
				// different language that merely shares the prefix.
				if (string.Equals(cultureName, culture, StringComparison.InvariantCultureIgnoreCase) ||
					cultureName.StartsWith(culture + "-", StringComparison.InvariantCultureIgnoreCase))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Wraps a single word that is too long to fit within maxWidth by adding complete lines
		/// to <paramref name="result"/> and returning the remaining fragment.
		/// Always advances by at least one UTF-32 codepoint to guarantee forward progress.
		/// </summary>
		private static string BreakWordIntoLines(string word, FallbackFonts fonts, float maxWidth, List<string> result)
		{
			for (var remaining = word; ;)
			{
				var fitCount = FindLongestFittingPrefix(remaining, fonts, maxWidth, 0f);
				// Forces progress of one whole codepoint when nothing fits, so a single glyph
				// wider than maxWidth still occupies its own line instead of looping forever.
				if (fitCount == 0)
					GetCodepointAt(remaining, 0, out fitCount);
				// The last fragment that fits is returned rather than added, so WrapText can
				// append following words to it on the same line.
				if (fitCount >= remaining.Length)
					return remaining;
				result.Add(remaining.Substring(0, fitCount));
				remaining = remaining.Substring(fitCount);
			}
		}

		private static string TrimToWidthWithEllipsis(string text, FallbackFonts fonts, float width)
		{
			var ellipsisWidth = MeasureTextWithFallback(ELLIPSIS, fonts);
			var fitCount = FindLongestFittingPrefix(text, fonts, width, ellipsisWidth);
			return text.Substring(0, fitCount) + ELLIPSIS;
		}

		private static int FindLongestFittingPrefix(string text, FallbackFonts fonts, float width, float reservedWidth)
		{
			// Binary search over UTF-16 lengths, assuming width grows with prefix length. Each
			// probe is snapped back to a codepoint start, so fitCount never splits a surrogate
			// pair. On failure hi moves below the snapped index, not below mid, because the
			// snapped prefix is the one that was measured. The result is 0 when not even one
			// character fits alongside reservedWidth.
			int lo = 0, hi = text.Length, fitCount = 0;
			while (lo <= hi)
			{
				var mid = (lo + hi) / 2;
				var snapped = SnapToCodepointStart(text, mid);
				if (MeasureTextWithFallback(text.Substring(0, snapped), fonts) + reservedWidth <= width)
				{
					fitCount = snapped;
					lo = mid + 1;
				}
				else
				{
					hi = snapped - 1;
				}
			}
			return fitCount;
		}

		/// <summary>
		/// Ensures a character index does not split a UTF-16 surrogate pair.
		/// If <paramref name="index"/> lands on a low surrogate, it is moved back one position
		/// to include the preceding high surrogate, keeping the pair together.
		/// </summary>
		private static int SnapToCodepointStart(string text, int index)
		{
			// An index at 0 or at the string end needs no snapping, and both are valid Substring
			// lengths.
			return index > 0 && index < text.Length && char.IsLowSurrogate(text[index])
				? index - 1
				: index;
		}

		private static SKTypeface ResolveTypeface(int codepoint, SKTypeface primary, SKTypeface cultural)
		{
			if (HasGlyphFast(primary, codepoint))
				return primary;

			if (HasGlyphFast(cultural, codepoint))
				return cultural;

			// The system match is cached per codepoint only, and falls back to the primary
			// typeface when no installed font matches. The first primary seen is therefore reused
			// for that codepoint whatever primary is passed later.
			return _systemTypefaceCache.GetOrAdd(codepoint, cp =>
			{
				var matched = SKFontManager.Default.MatchCharacter(cp);
				return matched ?? primary;
			});
		}

		/// <summary>
		/// Measures text width grouping consecutive chars with the same typeface for accurate cross-box spacing.
		/// </summary>
		private static float MeasureTextWithFallback(string text, FallbackFonts fonts)
		{
			if (string.IsNullOrEmpty(text)) return 0f;

			float totalWidth = 0;
			var currentRun = new StringBuilder(text.Length);

			var charCount2 = 0;
			var cp2 = GetCodepointAt(text, 0, out charCount2);
			var lastFont = fonts.ForCodepoint(cp2);

			// i advances by the codepoint's char count (the loop adds one more), so surrogate
			// pairs stay together in one run. Each run is measured with a single font so kerning
			// inside the run matches what DrawTextWithFallback draws.
			for (var i = 0; i < text.Length; i++)
			{
				var cp = GetCodepointAt(text, i, out var charCount);
				var f = fonts.ForCodepoint(cp);

				// Starting lastFont at the first codepoint's font means the first iteration never
				// flushes an empty run.
				if (f != lastFont && currentRun.Length > 0)
				{
					totalWidth += lastFont.MeasureText(currentRun.ToString());
					currentRun.Clear();
					lastFont = f;
				}

				currentRun.Append(text, i, charCount);
				i += charCount - 1;
			}

			if (currentRun.Length > 0)
				totalWidth += lastFont.MeasureText(currentRun.ToString());

			return totalWidth;
		}

		/// <summary>
		/// Draws text applying consecutive character grouping AND horizontal position tracking.
		/// </summary>
		private static void DrawTextWithFallback(SKCanvas canvas, string text, float x, float y, FallbackFonts fonts, SKPaint paint)
		{
			if (string.IsNullOrEmpty(text)) return;

			var currentRun = new StringBuilder(text.Length);

			var charCount3 = 0;
			var cp3 = GetCodepointAt(text, 0, out charCount3);
			var lastFont = fonts.ForCodepoint(cp3);
			var currentX = x;

			for (var i = 0; i < text.Length; i++)
			{
				var cp = GetCodepointAt(text, i, out var charCount);
				var f = fonts.ForCodepoint(cp);

				if (f != lastFont && currentRun.Length > 0)
				{
					var str = currentRun.ToString();
					// Each run is drawn at the baseline y and advanced by its measured width, so
					// the total advance equals MeasureTextWithFallback for the same string and
					// alignment stays consistent.
					canvas.DrawText(str, currentX, y, lastFont, paint);
					currentX += lastFont.MeasureText(str);

					currentRun.Clear();
					lastFont = f;
				}

				currentRun.Append(text, i, charCount);
				i += charCount - 1;
			}

			if (currentRun.Length > 0)
			{
				canvas.DrawText(currentRun.ToString(), currentX, y, lastFont, paint);
			}
		}

		private static void DrawTextDecorations(SKCanvas canvas, FontStyle style, float x, float y, float width,
			SKFont font, SKPaint paint)
		{
			var underline = style.HasFlag(FontStyle.Underline);
			var strikeout = style.HasFlag(FontStyle.Strikeout);

			if (width <= 0f || (!underline && !strikeout))
				return;

			var metrics = font.Metrics;
			var thickness = font.Size * DECORATION_THICKNESS_RATIO;

			if (underline)
			{
				// Skia reports these offsets relative to the baseline, positive downward. When the
				// font omits them, the underline sits half a descent below the baseline and the
				// strikeout sits 30% of the (negative) ascent above it, both at 6% of the font
				// size thick.
				var underlinePosition = metrics.UnderlinePosition ?? metrics.Descent * UNDERLINE_DESCENT_RATIO;
				canvas.DrawRect(x, y + underlinePosition, width, metrics.UnderlineThickness ?? thickness, paint);
			}

			if (strikeout)
			{
				var strikeoutPosition = metrics.StrikeoutPosition ?? metrics.Ascent * STRIKEOUT_ASCENT_RATIO;
				canvas.DrawRect(x, y + strikeoutPosition, width, metrics.StrikeoutThickness ?? thickness, paint);
			}
		}
	}
}
