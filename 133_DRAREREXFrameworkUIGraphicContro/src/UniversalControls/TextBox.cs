/*
 * A custom-drawn editable text widget. It keeps the raw text, a display copy of it and a list of
 * TextLine entries made by word-wrapping that display copy. The display copy is masked with
 * bullets when UseSystemPasswordChar is set, and holds any IME composition text spliced in.
 * Keyboard, mouse and IME events move the caret and selection, or send edits through Insert, which
 * raises ValidateInput before SetText commits the result, rebuilds the lines and raises
 * TextChanged. Drawing is deferred: changes only set a dirty flag, and OnDraw repaints text,
 * selection, caret and composition underline into a separate drawing area, offset by _textShift so
 * the caret stays in view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using FontParams = DRAREREX.Framework.UI.Utility.FontParams;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class TextBox : UniversalWidget
	{
		// Events
		public event EventHandler<ValidateInputEventArgs> ValidateInput;
		public event EventHandler TextChanged;
		public event EventHandler TextShiftChanged;
		public event EventHandler TextLinesUpdated;

		/// <summary>
		/// Each line's Y is its bottom edge, (index + 1) × font height, so this is the bottom of
		/// the last line; for example, 3 lines at height 15 give 45. It returns 0 only while no
		/// lines exist.
		/// </summary>
		public int GetMaxTextPositionY()
		{
			if (_lines.Count > 0)
			{
				return _lines.Last().Y;
			}

			return 0;
		}

		public int TextLineHeight
		{
			get
			{
				if (_lines.Count > 0)
				{
					return _lines.First().Y;
				}

				return 0;
			}
		}

		public Point CurrentTextShift
		{
			get
			{
				return _textShift;
			}

			// Only repaints; unlike updateTextShift, this setter does not raise TextShiftChanged.
			set
			{
				if (_textShift == value)
				{
					return;
				}

				_textShift = value;
				invalidateTextArea();
			}
		}

		/// <summary>
		/// A handler may clear IsValid to reject an edit, or change InputText, which Insert applies
		/// instead of the typed text. ResultText shows the whole text with the original input and
		/// is not read back.
		/// </summary>
		public class ValidateInputEventArgs : EventArgs
		{
			public string InputText;
			public string ResultText;
			public bool IsValid = true;
		}

		private const char DEFAULT_PASSWORD_CHAR = '●';

		/// <summary>
		/// _text holds the committed text, where caret and selection indices point; _textToShow is
		/// what gets measured, wrapped and drawn.
		/// </summary>
		private string _text = string.Empty;
		private string _textToShow = string.Empty;
		private DRAREREX.Framework.UI.Utility.FontParams _fontParams = Styles.Fonts.EDITABLE_TEXT;
		private IDrawingArea _textArea;
		/// <summary>
		/// Dirty flag set by invalidateTextArea and cleared by OnDraw once the area is repainted.
		/// </summary>
		private bool _textAreaInvalid = true;
		private TextFormatFlags _formatFlags;
		private int _caretPos;
		private const double BLINK_INTERVAL = 0.5;
		private const int CARET_RIGHT_INDENT = 1;
		/// <summary>
		/// Offset added to every line coordinate; it scrolls the text by going negative when the
		/// caret moves past the right or bottom edge.
		/// </summary>
		private Point _textShift;
		private int _selectionStart;
		/// <summary>
		/// While true, the CaretPos setter keeps _selectionStart as the anchor instead of
		/// collapsing the selection onto the caret.
		/// </summary>
		private bool _selecting;
		private bool _caretVisible;
		private bool _multiLine;
		private bool _isRtl;
		private bool _readOnly;
		private Stopwatch _animationTimer;
		/// <summary>
		/// Each TextLine records its start index (CharPos) into the display text and its bottom Y.
		/// </summary>
		private readonly List<TextLine> _lines = new List<TextLine>();
		private string _placeholderText = string.Empty;
		/// <summary>
		/// IME text still being composed; it appears in _textToShow but not in _text until
		/// committed.
		/// </summary>
		private string _composingText;
		private readonly bool _isUseTextBox;

		/// <summary>
		/// The font defaults to EDITABLE_TEXT and switches to BLACK_TEXTBOX_TEXT when useSystemFont
		/// is set. Assigning ReadOnly sets the I-beam cursor.
		/// </summary>
		public TextBox(bool useSystemFont = true, bool useTextBoxBox = true)
		{
			if (useSystemFont)
			{
				_fontParams = Styles.Fonts.BLACK_TEXTBOX_TEXT;
			}

			MinimumSize = new Size(30, 0);

			_isUseTextBox = useTextBoxBox;
			if (_isUseTextBox)
			{
				this.SetImage("TextBox.Box");
			}

			IsFocusable = true;

			Padding = new Padding(4, 4, 4, 3);
			ReadOnly = false;
		}

		public RectangleF AvailableTextArea => LayoutRect;
		public bool ImeMode { get; private set; }

		/// <summary>
		/// Padding narrows the text bounds, so lines must be rewrapped when it changes.
		/// </summary>
		public override Padding Padding
		{
			set
			{
				base.Padding = value;
				updateLineStarts();
			}
		}

		public void SetImage(string imageName)
		{
			SetImage(this, imageName, _multiLine);
		}

		/// <summary>
		/// Single-line boxes get their height fixed to the background image's minimum height;
		/// multi-line boxes have their maximum size lifted so they can grow.
		/// </summary>
		public static void SetImage(UniversalWidget widget, string imageName, bool multiLine)
		{
			widget.BackgroundImage = new WidgetResourceMultiStateImage(imageName, STATES);
			if (!multiLine)
			{
				widget.FixedSize = new Size(0, widget.BackgroundImage.MinSize.Height);
			}
			else
			{
				widget.MaximumSize = LayoutUtils.MaxSize;
			}
		}

		public void SetFontParams(DRAREREX.Framework.UI.Utility.FontParams fontParams, TextFormatFlags formatFlags = TextFormatFlags.Default)
		{
			_fontParams = fontParams;
			_formatFlags = formatFlags;

			invalidateTextArea();
			ProcessAutoSize();
		}

		/// <summary>
		/// Keeps the drawing area equal to the client rectangle minus padding, repainting only when
		/// those bounds actually change.
		/// </summary>
		public override void ValidateLayout()
		{
			if (_textArea != null && _textArea.Bounds != textBounds)
			{
				_textArea.Bounds = textBounds;
				invalidateTextArea();
			}
			base.ValidateLayout();
		}

		public Size GetFullTextAreaSize()
		{
			return TextureManager.MeasureText(Text, _fontParams.ThemeFont, _formatFlags);
		}

		/// <summary>
		/// The size of the widest character ("W") in the box's font, as AutoSize measures it.
		/// </summary>
		public Size TextCharMaxSize => TextureManager.MeasureText("W", _fontParams.ThemeFont, _formatFlags);

		/// <summary>
		/// Null becomes empty and the caret returns to 0; this path does not raise ValidateInput.
		/// </summary>
		public string Text
		{
			get
			{
				return _text;
			}

			set
			{
				string text = value ?? string.Empty;

				SetText(text, 0);
			}
		}

		public string VisibleText => _textToShow;

		public string PlaceholderText
		{
			get
			{
				return _placeholderText;
			}

			set
			{
				if (_placeholderText == value)
				{
					return;
				}

				_placeholderText = value ?? string.Empty;

				invalidateTextArea();
			}
		}

		public bool UseSystemPasswordChar { get; set; }

		/// <summary>
		/// Turning multi-line on swaps in the MultiBox image. Because _multiLine is already true at
		/// that point, SetImage lifts the maximum size instead of fixing the height.
		/// </summary>
		public bool MultiLine
		{
			get
			{
				return _multiLine;
			}

			set
			{
				if (_multiLine != value)
				{
					_multiLine = value;

					if (_multiLine)
					{
						if (_isUseTextBox)
						{
							this.SetImage("TextBox.MultiBox");
						}
					}

					updateLineStarts();
				}
			}
		}

		public bool ReadOnly
		{
			get
			{
				return _readOnly;
			}

			set
			{
				_readOnly = value;
				this.SetCursor(_readOnly ? Cursors.Default : Cursors.IBeam);
			}
		}

		public void ResetText(string text)
		{
			SetText(text ?? string.Empty, 0);
		}

		/// <summary>
		/// Values are clamped to [0, text length]; for example, 7 on "abc" becomes 3. Outside a
		/// drag or shift-move, the selection anchor follows the caret, which empties the selection.
		/// Scrolling is updated only once the drawing area has non-empty bounds.
		/// </summary>
		public virtual int CaretPos
		{
			get
			{
				return _caretPos;
			}

			set
			{
				int newCaretPos = CorrectCharPos(value);
				int newSelectionStart = _selecting ? CorrectCharPos(_selectionStart) : newCaretPos;
				if (newCaretPos != _caretPos || newSelectionStart != _selectionStart)
				{
					_caretPos = newCaretPos;
					_selectionStart = newSelectionStart;

					if (_textArea?.Bounds.IsEmpty == false)
					{
						updateTextShift(_caretPos);
					}

					invalidateTextArea();
				}
			}
		}

		/// <summary>
		/// Sets the anchor to 0, then moves the caret to the end in selecting mode so the anchor
		/// survives. Always returns true, so Ctrl+A counts as handled.
		/// </summary>
		public bool SelectAll()
		{
			_selectionStart = 0;
			moveCaret(_text.Length, true);
			return true;
		}

		/// <summary>
		/// Splices fragment over [Begin, End); for example, "hello" with [1,3) and "X" gives "h" +
		/// "X" + "lo" = "hXlo". A Begin past the end keeps the whole text.
		/// </summary>
		public static string Replace(string text, NumberRange range, string fragment)
		{
			return (range.Begin < text.Length ? text.Substring(0, range.Begin) : text) + fragment + (range.End < text.Length ? text.Substring(range.End) : string.Empty);
		}

		/// <summary>
		/// Taking the larger of the full text's size and one "W" keeps an empty auto-sized box from
		/// shrinking to nothing.
		/// </summary>
		protected override void ProcessAutoSize()
		{
			if (AutoSize)
			{
				FixedSize = MathHelper.Max(GetFullTextAreaSize(), TextureManager.MeasureText("W", _fontParams.ThemeFont, _formatFlags)) + Padding.Size;
			}
		}

		protected override void CreateAreas(IGraphics graphics)
		{
			base.CreateAreas(graphics);

			_textArea = graphics.CreateArea<IDrawingArea>();
			Areas.Add(_textArea);

			updateEnabled();

			InvalidateLayout();
		}

		/// <summary>
		/// Client rectangle minus padding; for example, width 100 with 4 px left and right padding
		/// gives 92.
		/// </summary>
		private RectangleF textBounds
		{
			get
			{
				RectangleF cr = ClientRectangleF;
				Padding pad = Padding;
				return new RectangleF(cr.Left + pad.Left,
						cr.Top + pad.Top,
						cr.Width - pad.Horizontal,
						cr.Height - pad.Vertical);
			}
		}

		/// <summary>
		/// Carriage returns are stripped, so line breaks are always a single '\n'. The text is
		/// stored before CaretPos is assigned so the clamp uses the new length, and TextChanged
		/// fires last, after the caret has moved.
		/// </summary>
		protected void SetText(string text, int caretPos)
		{
			text = text.Replace("\r", "");

			bool changed = (text != _text);
			if (changed)
			{
				_composingText = string.Empty;
				_text = text;

				setTextToShow(_text);

				updateLineStarts();
				ProcessAutoSize();
			}

			CaretPos = caretPos;

			if (changed)
			{
				CallHelper.Call(this, TextChanged);
			}
		}

		/// <summary>
		/// Image state indices used by SetState: 0 normal, 1 focused, 2 disabled.
		/// </summary>
		private static readonly String[] STATES = { "normal", "focused", "disabled" };

		private static readonly SolidBrush _selectionBrush = new SolidBrush(Color.FromArgb(64, Color.Blue));
		private static readonly Pen _compositePen = new Pen(Color.Black, 2);

		/// <summary>
		/// Rebuilds _lines from _textToShow. Multi-line text is split into words and separators,
		/// each distinct character is measured once, and a word's width is the sum of its
		/// characters. With AutoSize the width limit is unbounded, so only '\n' starts a new line.
		/// </summary>
		private void updateLineStarts()
		{
			_lines.Clear();
			var characterHeight = _fontParams.Font.Height;

			if (_multiLine)
			{
				string splitRegex;
				// On the GDI+ path, Hangul syllables and jamo also count as break points, so
				// Korean text can wrap between any two of them.
				if (_fontParams.UseGdiPlus || TextToBitmapConverterGDI.GDIPlusPreferred)
				{
					splitRegex= "[\\n\\s\\p{IsHangulSyllables}\\p{IsHangulJamo}\\p{IsHangulCompatibilityJamo}]";
				}
				else
				{
					splitRegex = @"[\n\s]";
				}

				List<string> words = StringHelper.SplitAndKeepSeparators(_textToShow, splitRegex);
				Dictionary<char, Size> characterSizes = _textToShow.Distinct().ToDictionary(x => x, x => measure(x.ToString()));

				Size size = AutoSize ? new Size(int.MaxValue, int.MaxValue) : Size.Round(textBounds.Size);
				string prefix = null;
				int charPos = 0;
				int lineWidth = 0;
				StringBuilder line = new StringBuilder(200);

				for (int i = 0; i < words.Count; )
				{
					string word = prefix ?? words[i];
					prefix = null;
					var wordWidth = word.Sum(x => characterSizes[x].Width);

					// Trailing whitespace is allowed to hang past the edge. For example, with
					// width 100, a line at 90 and "ab " at 15, where the space is 5: 105 exceeds
					// 100, but 100 does not, so the word stays on the line.
					if (lineWidth + wordWidth > size.Width && lineWidth + wordWidth - getInvisibleEndingWidth(word, characterSizes) > size.Width)
					{
						// Continuous word so long that it does not fit in one line

						if (lineWidth == 0 && wordWidth > size.Width)
						{
							// A word wider than a whole empty line is cut character by character.
							// The j == 0 case takes at least one character, even one wider than
							// the box, so the loop always advances. The rest goes into prefix and
							// is tried next in place of words[i], which advances only once the
							// word is used up.
							for (int j = 0; j < word.Length; j++)
							{
								char c = word[j];
								var charWidth = characterSizes[c].Width;

								if (lineWidth + charWidth <= size.Width || j == 0)
								{
									line.Append(c);
									lineWidth += charWidth;
								}
								else
								{
									prefix = word.Substring(j, word.Length - j);
									break;
								}
							}

							if (prefix == null)
							{
								++i;
							}
						}

						// When the word did not fit on a non-empty line, the line is closed
						// without consuming the word, which is then tried again on a fresh line.
						var newLine = new TextLine { CharPos = charPos, Y = (_lines.Count * characterHeight) + characterHeight };
						newLine.SetText(line.ToString());
						_lines.Add(newLine);
						charPos += line.Length;
						lineWidth = 0;
						line.Clear();
					}
					else
					{
						line.Append(word);
						lineWidth += wordWidth;
						++i;

						// A line also ends after a word ending in '\n' and after the last word.
						if ((word != string.Empty && word.Last() == '\n') || i >= words.Count)
						{
							var newLine = new TextLine { CharPos = charPos, Y = (_lines.Count * characterHeight) + characterHeight };
							newLine.SetText(line.ToString());
							_lines.Add(newLine);
							charPos += line.Length;
							lineWidth = 0;
							line.Clear();
						}
					}
				}

				// Empty text, or text ending in '\n', gets an empty trailing line so the caret
				// after the final break has a line to sit on.
				if (_lines.Count == 0 || _lines.Last().Text.Last() == '\n')
				{
					var newLine = new TextLine { CharPos = charPos, Y = (_lines.Count * characterHeight) + characterHeight };
					_lines.Add(newLine);
				}
			}
			else
			{
				_lines.Add(new TextLine { Y = characterHeight });
				_lines[0].SetText(_textToShow);
			}

			// The first line's direction decides right-alignment in getDrawingFlags.
			_isRtl = _lines[0].StartsFromRTL;

			invalidateTextArea();
			CallHelper.Call(this, TextLinesUpdated);
		}

		/// <summary>
		/// Returns the width of trailing whitespace; for example, "word  " gives the width of its
		/// two spaces, and a word with none gives 0.
		/// </summary>
		private int getInvisibleEndingWidth(string word, Dictionary<char, Size> characterSizes)
		{
			int trimmedLength = word.TrimEnd().Length;
			if (word.Length != trimmedLength)
			{
				return word.Skip(trimmedLength).Sum(x => characterSizes[x].Width);
			}

			return 0;
		}

		private void invalidateTextArea()
		{
			_textAreaInvalid = true;

			Invalidate();
		}

		/// <summary>
		/// The text area is redrawn only while dirty; base.OnDraw runs every time.
		/// </summary>
		protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
		{
			if (_textAreaInvalid && _textArea != null)
			{
				_textAreaInvalid = false;

				using (Graphics g = _textArea.GetGraphics())
				{
					g.Clear(Color.Transparent);
					g.TextRenderingHint = TextToBitmapConverterGDI.TextRenderingHint;

					// We use text shift instead of TextRenderer.DrawText formatting to eliminate visual blinking of text
					string text = _textToShow;
					RectangleF textBounds = new RectangleF(_textShift.X, _textShift.Y, _textArea.Bounds.Width - _textShift.X, _textArea.Bounds.Height - _textShift.Y);

					bool useGdiPlus = _fontParams.UseGdiPlus || TextToBitmapConverterGDI.GDIPlusPreferred;

					TextFormatFlags flags = getDrawingFlags();

					if (_multiLine)
					{
						// Only visible lines are drawn, plus extra height for a partial one. With
						// line height 15 and shift.Y -40: startLine 2 and vertical offset -40 % 15
						// = -10; an area 60 high gives endLine 2 + 4 + 1 = 7, capped at the last
						// line.
						textBounds = new RectangleF(_textShift.X, _textShift.Y % TextLineHeight, _textArea.Bounds.Width, _textArea.Bounds.Height + (TextLineHeight * 2)); //draw extra line for partially visible text
						int startLine = Math.Abs(_textShift.Y) / TextLineHeight;
						int endLine = (int)(startLine + _textArea.Bounds.Height / TextLineHeight) + 1;
						if (endLine > _lines.Count - 1)
						{
							endLine = _lines.Count - 1;
						}

						int startCharPos = _lines[startLine].CharPos;
						int endCharPos = _lines[endLine].CharPos + _lines[endLine].Text.Length;

						text = _textToShow.Substring(startCharPos, endCharPos - startCharPos);
					}

					// The placeholder is drawn in the watermark font only when the text is empty,
					// the box is unfocused and a placeholder exists.
					if (!_text.IsNullOrEmpty() || IsFocusOwner || _placeholderText.IsNullOrEmpty())
					{
						TextToBitmapConverterGDI.DrawTextOnRect(text, Rectangle.Empty, textBounds, null, flags, _fontParams.Font, _fontParams.Color, g, useGdiPlus);
					}
					else
					{
						TextToBitmapConverterGDI.DrawTextOnRect(_placeholderText, Rectangle.Empty, textBounds, null, flags, Styles.Fonts.WATERMARK_TEXT.Font, Styles.Fonts.WATERMARK_TEXT.Color, g, useGdiPlus);
					}

					// The selection, caret and composition underline appear only while editable
					// and while the blink animation runs, which GetFocus starts.
					if (!ReadOnly && IsAnimationActive)
					{
						NumberRange selection = Selection;
						if (!selection.IsEmpty)
						{
							if (_multiLine)
							{
								int startLine = Math.Abs(_textShift.Y) / TextLineHeight;
								int endLine = (int)(startLine + _textArea.Bounds.Height / TextLineHeight) + 1;
								if (endLine > _lines.Count - 1)
								{
									endLine = _lines.Count - 1;
								}

								int startLn = getLineIndex(selection.Begin);
								int endLn = getLineIndex(selection.End);
								int firstLn = Math.Max(getLineIndex(selection.Begin), startLine);
								int lastLn = Math.Min(getLineIndex(selection.End), endLine);
								// Multi-line selections are filled one rectangle per visible line.
								// Points are line bottoms, so each rectangle spans from Y -
								// TextLineHeight; for lines before the last, the end is measured
								// on that line rather than at the next line's start.
								for (int ln = firstLn; ln <= lastLn; ++ln)
								{
									Point p1 = charPosToCoordinate(ln == startLn ? selection.Begin : lineStartPos(ln));
									Point p2 = charPosToCoordinate(ln == endLn ? selection.End : lineEndPos(ln), ln < endLn);
									g.FillRectangle(_selectionBrush, Math.Min(p1.X, p2.X), p1.Y - TextLineHeight, Math.Abs(p2.X - p1.X), TextLineHeight);
								}
							}
							else
							{
								Point p1 = charPosToCoordinate(selection.Begin);
								Point p2 = charPosToCoordinate(selection.End);

								g.FillRectangle(_selectionBrush, Math.Min(p1.X, p2.X), p1.Y - TextLineHeight, Math.Abs(p2.X - p1.X), TextLineHeight);
							}
						}

						if (_caretVisible)
						{
							Point p = charPosToCoordinate(CaretPos);
							g.DrawLine(Pens.Black, p.X, p.Y, p.X, p.Y - TextLineHeight);
						}
						// The underline runs from the caret across the composing text, whose
						// characters sit in the display text right after the caret.
						if (!string.IsNullOrEmpty(_composingText))
						{
							int compositStart = CaretPos;
							int compositEnd = CaretPos + _composingText.Length;
							var ln1 = getLineIndex(compositStart);
							var ln2 = getLineIndex(compositEnd);
							for (int ln = ln1; ln <= ln2; ++ln)
							{
								Point p1 = charPosToCoordinate(ln == ln1 ? compositStart : lineStartPos(ln));
								Point p2 = charPosToCoordinate(ln == ln2 ? compositEnd : lineEndPos(ln), ln < ln2);
								g.DrawLine(_compositePen, p1.X + 1, p1.Y, p2.X, p2.Y);
							}
						}
					}
				}
			}
			base.OnDraw(graphics, selector);
		}

		/// <summary>
		/// Multi-line adds word breaking and single-line forces one line, then the caller's flags
		/// are merged in. For RTL text, Right or HorizontalCenter are kept as given; otherwise
		/// Right is added so RTL text is right-aligned by default.
		/// </summary>
		private TextFormatFlags getDrawingFlags()
		{
			TextFormatFlags flags = TextFormatFlags.NoPrefix |
															TextFormatFlags.PreserveGraphicsClipping |
															TextFormatFlags.PreserveGraphicsTranslateTransform |
															TextFormatFlags.NoPadding;

			if (_multiLine)
			{
				flags |= TextFormatFlags.WordBreak | 
					TextFormatFlags.TextBoxControl | 
					TextFormatFlags.NoFullWidthCharacterBreak;
			}
			else
			{
				flags |= TextFormatFlags.SingleLine;
			}

			flags |= _formatFlags;
			if (_isRtl)
			{
				if (_formatFlags.HasFlag(TextFormatFlags.Right))
				{
					flags &= ~TextFormatFlags.Left;
				}
				else if (!_formatFlags.HasFlag(TextFormatFlags.HorizontalCenter))
				{
					flags |= TextFormatFlags.Right;
				}
			}

			return flags;
		}

		private int lineOffset(TextLine line, Func<string, int> measure)
		{
			TextFormatFlags flags = getDrawingFlags();
			if (flags.HasFlag(TextFormatFlags.HorizontalCenter) || flags.HasFlag(TextFormatFlags.Right))
			{
				int totalWidth = MathHelper.Round(_textArea.Bounds.Width) - 1;
				int textWidth = line.GetWidth(measure); //textWidth has to be smaller than widh, otherwise scrollable area is to short
				if (totalWidth > textWidth)
				{
					return (totalWidth - textWidth) / ((flags.HasFlag(TextFormatFlags.Right) ? 1 : 2));
				}
			}

			return 0;
		}

		/// <summary>
		/// X is the in-line measurement plus alignment offset plus scroll; Y is the line's bottom
		/// plus scroll. With endOfLine set, a position equal to a line's start is placed at the end
		/// of the previous line, as needed at wrap boundaries.
		/// </summary>
		private Point charPosToCoordinate(int charPos, bool endOfLine = false)
		{
			int ln = getLineIndex(charPos);
			if (endOfLine)
			{
				if (ln > 0 && charPos == lineStartPos(ln))
				{
					--ln;
				}
			}

			TextLine line = _lines[ln];
			Func<string, int> measure = s => this.measure(s).Width;
			return new Point(line.CharPosToCoord(charPos - line.CharPos, measure) + lineOffset(line, measure) + _textShift.X, line.Y + _textShift.Y);
		}

		/// <summary>
		/// The point's line is the first whose bottom Y is at or below it; points below all lines
		/// map to the last line.
		/// </summary>
		private int coordinateToCharPos(Point coordinate)
		{
			coordinate = new Point(coordinate.X - _textShift.X, coordinate.Y - _textShift.Y);

			int ln = _lines.Count - 1;
			for (int i = 0; i < _lines.Count - 1; i++)
			{
				if (coordinate.Y <= _lines[i].Y)
				{
					ln = i;
					break;
				}
			}

			TextLine line = _lines[ln];
			Func<string, int> measure = s => this.measure(s).Width;
			int lineStart = lineStartPos(ln);
			int charPos = line.CoordToCharPos(coordinate.X - lineOffset(line, measure), measure);
			// Clicking past the end of a wrapped line ending in whitespace puts the caret before
			// that space, so it stays on the clicked line; for example, "hello " gives 5, not 6.
			if (_multiLine && charPos > 0)
			{
				if (line.Text.Length == charPos)
				{
					if (line.Text.Last() != '\n')
					{
						if (line.Text.Length > line.Text.TrimEnd().Length)
						{
							charPos--;
						}
					}
				}
			}
			return lineStart + charPos;
		}

		private int lineStartPos(int line)
		{
			return _lines[line].CharPos;
		}

		/// <summary>
		/// The last line ends at the text length. Other lines end at the next line's start, or one
		/// before it with prevChar, so End lands before the break.
		/// </summary>
		private int lineEndPos(int line, bool prevChar = false)
		{
			return line >= _lines.Count - 1 ? _text.Length : (_lines[line + 1].CharPos - (prevChar ? 1 : 0));
		}

		/// <summary>
		/// Wrapped, non-auto-sized text is measured against the box bounds; everything else is
		/// measured against an unbounded size.
		/// </summary>
		private Size measure(string text)
		{
			return measure(text, _multiLine && !AutoSize ? Size.Round(textBounds.Size) : new Size(int.MaxValue, int.MaxValue));
		}

		private Size measure(string text, Size maxSize)
		{
			TextFormatFlags flags = getDrawingFlags();
			return TextureManager.MeasureText(text, _fontParams.ThemeFont, flags, maxSize);
		}

		private int getLineIndex(int charPos)
		{
			for (int ln = _lines.Count - 1; ln > 0; --ln)
			{
				if (lineStartPos(ln) <= charPos)
				{
					return ln;
				}
			}
			return 0;
		}

		/// <summary>
		/// Moves the caret point by whole line heights and hit-tests it. It returns false when the
		/// caret did not move, for example Up on the first line, so the key stays unhandled.
		/// </summary>
		private bool moveLines(int lines, bool selecting)
		{
			Point p = charPosToCoordinate(CaretPos);
			p = new Point(p.X, p.Y + (lines * TextLineHeight));
			int newPos = coordinateToCharPos(p);
			bool lineChanged = CaretPos != newPos;
			moveCaret(newPos, selecting);
			return lineChanged;
		}

		/// <summary>
		/// Ordered range between caret and anchor, whichever side the caret is on.
		/// </summary>
		protected virtual NumberRange Selection => new NumberRange(Math.Min(CaretPos, _selectionStart), Math.Max(CaretPos, _selectionStart));

		protected virtual NumberRange ReplacementRange => Selection;

		private string selectedText
		{
			get
			{
				NumberRange selection = Selection;
				return _text.Substring(selection.Begin, selection.Length);
			}
		}

		protected int CorrectCharPos(int charPos)
		{
			return charPos.FitToInterval(0, _text.Length);
		}

		/// <summary>
		/// State 1 shows the focused image; the caret blink starts only when editable.
		/// </summary>
		protected void GetFocus()
		{
			if (Background != null)
			{
				Background.Images.SetState(1);
			}

			if (!ReadOnly)
			{
				startAnimation();
			}

			invalidateTextArea();
			Invalidate();
		}

		protected void LostFocus()
		{
			if (Background != null)
			{
				Background.Images.SetState(0);
			}

			stopAnimation();
			invalidateTextArea();
		}

		protected override void OnGotFocus()
		{
			GetFocus();
			base.OnGotFocus();
		}

		protected override void OnLostFocus()
		{
			LostFocus();
			base.OnLostFocus();
		}

		protected override void OnEnabledChanged()
		{
			base.OnEnabledChanged();

			updateEnabled();
			Invalidate();
		}

		/// <summary>
		/// Alpha comes from BackgroundAlpha or DisabledAlpha; a disabled box uses state 2 whatever
		/// its focus.
		/// </summary>
		private void updateEnabled()
		{
			Color bgColor = Color.FromArgb((IsEnabled ? BackgroundAlpha : DisabledAlpha) , Color.White);

			if (Background != null)
			{
				Background.Images.Color = bgColor;
				Background.Images.SetState(IsEnabled ? (IsFocusOwner ? 1 : 0) : 2);
			}
		}

		private bool caretVisible
		{
			set
			{
				if (_caretVisible == value)
					return;

				_caretVisible = value;
				invalidateTextArea();
			}
		}

		private void startAnimation()
		{
			IsAnimationActive = true;
			_animationTimer = Stopwatch.StartNew();
			ProcessPrepareScene();
		}

		private void stopAnimation()
		{
			IsAnimationActive = false;
			_animationTimer = null;
			caretVisible = false;
		}

		/// <summary>
		/// The caret shows when elapsed / 0.5 s rounds to an even number: visible from 0 to 0.25 s,
		/// hidden until 0.75 s, visible until 1.25 s, and so on.
		/// </summary>
		protected override void ProcessPrepareScene()
		{
			if (_animationTimer != null)
			{
				caretVisible = (_animationTimer.Elapsed.TotalSeconds / BLINK_INTERVAL).Round() % 2 == 0;
			}
		}

		protected override void OnMouseDown(ChainedMouseEventArgs e)
		{
			if (!ReadOnly)
			{
				// The event location is shifted into text-area coordinates. The caret is set
				// before _selecting, so a click first collapses the selection and a drag then
				// extends from that point.
				CaretPos = coordinateToCharPos(e.Location - (Size)Point.Round(_textArea.Bounds.Location));
				Capture = true;
				_selecting = true;
			}

			e.Trapped = true;
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(ChainedMouseEventArgs e)
		{
			if (Capture)
			{
				// _selecting is still true from the mouse-down, so dragging keeps the anchor.
				CaretPos = coordinateToCharPos(e.Location - (Size)Point.Round(_textArea.Bounds.Location));
			}

			e.Trapped = true;
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(ChainedMouseEventArgs e)
		{
			Capture = false;
			_selecting = false;
			e.Trapped = true;
			base.OnMouseUp(e);
		}

		protected override void OnMouseDoubleClick(ChainedMouseEventArgs e)
		{
			SelectAll();
		}

		/// <summary>
		/// _selecting is set only for this one assignment, so Shift extends the selection and later
		/// assignments collapse it.
		/// </summary>
		private void moveCaret(int newPos, bool selecting)
		{
			_selecting = selecting;
			CaretPos = newPos;
			_selecting = false;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (!ReadOnly)
			{
				bool shift = e.Shift;
				bool ctrl = e.Control && !e.Alt;

				e.Handled = true;

				switch (e.KeyCode)
				{
					case Keys.Return:
						// In a single-line box Return is left unhandled.
						if (_multiLine)
						{
							insert("\n");
							if (_textShift.Y < 0 && AutoSize)
							{
								_textShift.Y = 0;
							}
						}

						e.Handled = _multiLine;

						break;
					case Keys.Left:
						moveCaret(CaretPos - 1, shift);
						break;
					case Keys.Right:
						moveCaret(CaretPos + 1, shift);
						break;
					case Keys.Up:
						e.Handled = moveLines(-1, shift);
						break;
					case Keys.Down:
						e.Handled = moveLines(1, shift);
						break;
					case Keys.Home:
						moveCaret(ctrl ? 0 : lineStartPos(getLineIndex(CaretPos)), shift);
						break;
					case Keys.End:
						moveCaret(ctrl ? _text.Length : lineEndPos(getLineIndex(CaretPos), true), shift);
						break;
					case Keys.Back:
						// Removes the character before the caret. At position 0 the range starts
						// at -1 and Insert rejects it, unless a selection exists and overrides the
						// range.
						Insert(new NumberRange(CaretPos - 1, CaretPos), string.Empty);
						break;
					case Keys.Delete:
						// Shift+Delete cuts the selection; otherwise the character after the caret
						// is deleted.
						e.Handled = (shift && copy(true)) || Insert(new NumberRange(CaretPos, CaretPos+1), string.Empty);
						break;
					case Keys.Insert:
						e.Handled = true;
						break;
					case Keys.A:
						e.Handled = ctrl && SelectAll();
						break;
					case Keys.C:
						e.Handled = ctrl && copy();
						break;
					case Keys.V:
						e.Handled = ctrl && paste();
						break;
					case Keys.X:
						e.Handled = ctrl && copy(true);
						break;
					default:
						e.Handled = false;
						break;
				}

				// Restarting the timer keeps the caret visible right after each key.
				if (_animationTimer != null)
				{
					startAnimation(); // same as resetting animation timer to start view-blinking
				}
			}

			base.OnKeyDown(e);
		}

		protected override void OnKeyPressed(KeyPressEventArgs e)
		{
			// Control characters are skipped, as is typing during a mouse drag.
			if (!ReadOnly && !char.IsControl(e.KeyChar) && !_selecting)
			{
				insert(new string(e.KeyChar, 1));
			}

			ImeMode = false;
			base.OnKeyPressed(e);
		}

		/// <summary>
		/// The replaced range is removed from _text through SetText, while the composition is
		/// spliced only into the display text at the caret. TextChanged fires again, and the view
		/// scrolls to the composition's end.
		/// </summary>
		protected override void OnImeSetComposition(ImeSetCompositionEventArgs e)
		{
			ImeMode = false;
			if (!ReadOnly && !_selecting)
			{
				NumberRange range = ReplacementRange;
				if (range.Begin >= 0 && range.End <= _text.Length)
				{
					ImeMode = true;
					string text = Replace(_text, range, "");
					SetText(text, range.Begin);
					_composingText = e.Text;
					text = Replace(_text, new NumberRange(range.Begin, range.Begin), e.Text);
					setTextToShow(text);

					CallHelper.Call(this, TextChanged);
					updateLineStarts();
					updateTextShift(_caretPos + _composingText.Length);
					invalidateTextArea();
				}
			}
			base.OnImeSetComposition(e);
		}

		/// <summary>
		/// Drops the composition from the display text, leaving only committed text.
		/// </summary>
		protected override void OnImeFinishCompositingText()
		{
			ImeMode = false;
			if (!ReadOnly)
			{
				ImeMode = true;
				setTextToShow(_text);
				_composingText = string.Empty;
				updateLineStarts();
				invalidateTextArea();
			}
			base.OnImeFinishCompositingText();
		}

		/// <summary>
		/// The mask has the same length as the text, so character indices match between the two
		/// strings.
		/// </summary>
		private void setTextToShow(string text)
		{
			_textToShow = UseSystemPasswordChar ? new string(DEFAULT_PASSWORD_CHAR, text.Length) : text;
		}

		/// <summary>
		/// Horizontally, a caret left of the area or past its right edge (minus 1) scrolls by the
		/// overshoot; for example, width 100 and caret X 130 give shift += 99 - 130 = -31.
		/// Otherwise, a scrolled text whose end fits is pulled back toward 0. Vertical scrolling
		/// works the same way on line tops.
		/// </summary>
		private void updateTextShift(int curPos)
		{
			Point caretPoint = charPosToCoordinate(curPos);
			Point lastCharPoint = charPosToCoordinate(_textToShow.Length);

			if (!_multiLine)
			{
				if (caretPoint.X < 0)
				{
					_textShift.X -= caretPoint.X;
				}
				else if (caretPoint.X > _textArea.Bounds.Width - CARET_RIGHT_INDENT)
				{
					_textShift.X += MathHelper.Round(_textArea.Bounds.Width - CARET_RIGHT_INDENT) - caretPoint.X;
				}
				else if (lastCharPoint.X < _textArea.Bounds.Width && _textShift.X < 0)
				{
					_textShift.X = Math.Min(0, _textShift.X + MathHelper.Round(_textArea.Bounds.Width) - lastCharPoint.X);
				}
			}

			// The snapshot is taken after the horizontal step, so TextShiftChanged reports only
			// vertical changes.
			Point positionBeforeUpdate = _textShift;
			if (!_multiLine)
			{
				_textShift.Y = 0;
			}
			else if (caretPoint.Y - TextLineHeight < 0)
			{
				_textShift.Y -= caretPoint.Y - TextLineHeight;
			}
			else if (caretPoint.Y > _textArea.Bounds.Height)
			{
				_textShift.Y += MathHelper.Round(_textArea.Bounds.Height - caretPoint.Y);
			}
			else if (lastCharPoint.Y < _textArea.Bounds.Height && _textShift.Y < 0)
			{
				_textShift.Y = Math.Min(0, _textShift.Y + MathHelper.Round(_textArea.Bounds.Height - lastCharPoint.Y));
			}

			if (_textShift != positionBeforeUpdate)
			{
				CallHelper.Call(this, TextShiftChanged);
			}
		}

		private void insert(string text)
		{
			Insert(ReplacementRange, text);
		}

		/// <summary>
		/// A non-empty selection replaces the given range, so Backspace and Delete remove the
		/// selection. The new caret is CaretPos + input length - max(CaretPos - Begin, 0). For
		/// example, with caret 5, anchor 2 and "X": 5 + 1 - 3 = 3, just after X; Backspace at 3
		/// gives 3 + 0 - 1 = 2.
		/// </summary>
		protected virtual bool Insert(NumberRange range, string text)
		{
			if (!ReplacementRange.IsEmpty)
			{
				range = ReplacementRange;
			}

			if (range.Begin >= 0 && range.End <= _text.Length)
			{
				string resultText = Replace(_text, range, text);

				ValidateInputEventArgs e = new ValidateInputEventArgs { InputText = text, ResultText = resultText };
				OnValidateInput(e);

				if (e.IsValid)
				{
					resultText = Replace(_text, range, e.InputText);
					
					SetText(resultText, CaretPos + e.InputText.Length - Math.Max(CaretPos - range.Begin, 0));
					return true;
				}
			}

			return false;
		}

		protected virtual void OnValidateInput(ValidateInputEventArgs e)
		{
			CallHelper.Call(ValidateInput, this, e);
		}

		protected override void OnSizeChanged()
		{
			updateLineStarts();
		}

		/// <summary>
		/// Masked text is never copied, and clipboard errors are ignored. With clearSelection, the
		/// empty insert deletes the selection. It always returns true, so the key counts as
		/// handled.
		/// </summary>
		private bool copy(bool clearSelection = false)
		{
			if (!UseSystemPasswordChar && !string.IsNullOrEmpty(selectedText))
			{
				try
				{
					Clipboard.SetText(selectedText);
				}
				catch { }
			}

			if (clearSelection)
			{
				insert(string.Empty);
			}

			return true;
		}

		private bool paste()
		{
			try
			{
				if (Clipboard.ContainsText())
				{
					// Pasted text passes through TextLine.CorrectLROText before being inserted at
					// the selection; clipboard errors are ignored.
					insert(TextLine.CorrectLROText(Clipboard.GetText()));
				}
			}
			catch { }
			
			return true;
		}

		/// <summary>
		/// Adds the text, selection and line mode to the widget's help values.
		/// </summary>
		public override HelpText HelpText
		{
			get
			{
				HelpText ht = base.HelpText;
				ht.AddValue("Text", Text, false);
				ht.AddValue("SelectedText", selectedText, false);
				ht.AddValue("MultiLine", MultiLine, false);
				return ht;
			}
		}

		/// <summary>
		/// The accessibility name is the committed text itself.
		/// </summary>
		public override String UIAName
		{
			get
			{
				return Text;
			}
		}
	}
}
