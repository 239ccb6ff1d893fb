using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	/// <summary>
	/// Text of the universal controls: one text area, laid out by its text style. With AutoSize on it
	/// takes the size of its text; with AutoSizeX off only its height follows the text (multi-line
	/// text then wraps to the width it is given).
	/// </summary>
	public class Label : UniversalWidget
	{
		private static readonly TextStyle DEFAULT_TEXT_STYLE = new TextStyle(Styles.Fonts.LABEL_TEXT, Alignment.LEFT);

		private string _text;
		private TextStyle _textStyle = DEFAULT_TEXT_STYLE;
		private bool _multiLine;
		private bool _autoSizeX = true;
		private ITextArea _textArea;

		public Label() : this(string.Empty)
		{
		}

		public Label(string text)
		{
			_text = text ?? string.Empty;
			AutoSize = true;
		}

		public string Text
		{
			get => _text;
			set
			{
				value = value ?? string.Empty;
				if (_text == value)
					return;

				_text = value;
				if (_textArea != null)
					_textArea.Text = value;
				textChanged();
			}
		}

		public bool MultiLine
		{
			get => _multiLine;
			set
			{
				if (_multiLine == value)
					return;

				_multiLine = value;
				if (_textArea != null)
					_textArea.MultiLine = value;
				textChanged();
			}
		}

		public bool AutoSizeX
		{
			get => _autoSizeX;
			set
			{
				if (_autoSizeX == value)
					return;

				_autoSizeX = value;
				textChanged();
			}
		}

		public TextStyle Style => _textStyle;

		/// <summary>
		/// Members the style leaves empty keep their current values.
		/// </summary>
		public void SetStyle(TextStyle style)
		{
			_textStyle = TextStyle.Merge(style, _textStyle);
			if (_textArea != null)
				_textArea.FontParams = _textStyle.FontParams;
			textChanged();
		}

		protected override void CheckAreas(IGraphics graphics)
		{
			base.CheckAreas(graphics);
			if (_textArea != null)
				return;

			_textArea = graphics.CreateArea<ITextArea>();
			_textArea.FontParams = _textStyle.FontParams;
			_textArea.Text = _text;
			_textArea.MultiLine = _multiLine;
			Areas.Add(_textArea);
			updateTextBounds();
		}

		public override void ValidateLayout()
		{
			base.ValidateLayout();
			updateTextBounds();
		}

		protected override void ProcessAutoSize()
		{
			Size size = GetPreferredSize(Size.Empty);
			if (_autoSizeX)
				FixedSize = size;
			else
				UpdateMinMaxSize(new Size(MinimumSize.Width, size.Height), new Size(MaximumSize.Width, size.Height));
		}

		protected override Size GetPreferredSize(Size proposedSize)
		{
			return (Size)(measureText() + (Vertex)(Padding + _textStyle.GetMargin()).Size);
		}

		private Vertex measureText()
		{
			if (string.IsNullOrEmpty(_text))
				return Vertex.ZERO;

			// Wrapped text is measured against the width left inside the padding and margin.
			int width = Width - (Padding + _textStyle.GetMargin()).Horizontal;
			Size size = _multiLine && !_autoSizeX && width > 0
				? TextRenderer.MeasureText(_text, _textStyle.FontParams.Font, new Size(width, 0), TextFormatFlags.WordBreak)
				: TextureManager.MeasureText(_text, _textStyle.FontParams.ThemeFont, TextFormatFlags.Default);
			// Two pixels on both axes, as the buttons measure their text.
			return (Vertex)size + new Vertex(2, 2);
		}

		private void updateTextBounds()
		{
			if (_textArea == null)
				return;

			Vertex textSize = _multiLine ? (Vertex)LayoutRect.Size : measureText();
			_textArea.Bounds = LayoutUtils.GetBounds(LayoutRect, textSize, _textStyle.Alignment, _textStyle.GetMargin()).Rounded;
		}

		private void textChanged()
		{
			if (AutoSize)
				ProcessAutoSize();
			InvalidateLayout();
		}
	}
}
