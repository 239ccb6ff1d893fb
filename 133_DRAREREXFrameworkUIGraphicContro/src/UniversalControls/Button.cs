/*
 * Draws a push, checkable or radio button from nine-state background and icon images plus any
 * number of text labels. updateState picks an image state from pressed or hover (0–2) plus a group
 * offset from checked or indeterminate (0, 3, 6). Labels are kept in LabelParams entries whose
 * text areas are built lazily in CheckAreas and dropped by invalidateLabel when text or style
 * changes; ValidateLayout then places them and the icon. Mouse down and up drive IsPressed, and
 * releasing toggles IsChecked on checkable buttons. IsChecked raises a cancelable CheckedChanging,
 * keeps radio siblings exclusive and switches label 0 between a bold and its default style.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Utility;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

#pragma warning disable 1591 // Missing XML comment for publicly visible type or member

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	[DebuggerDisplay("{" + nameof(debuggerDisplay) + ",nq}")]
	public class Button : UniversalWidget
	{
		/// <summary>
		/// Order is the state index: group offset (0 plain, 3 checked, 6 indeterminate) plus 0
		/// normal, 1 pressed or 2 hover, so checked and hovered gives 3 + 2 = 5, "checked_hover".
		/// </summary>
		private static readonly string[] STATES = {"normal", "pressed", "hover", "checked_normal", "checked_pressed", "checked_hover", "indeterminate_normal", "indeterminate_pressed", "indeterminate_hover"};
		private static readonly TextStyle DEFAULT_TEXT_STYLE = new TextStyle {FontParams = new FontParams(Fonts.THEME_DEFAULT, Color.Black), Alignment = Layouts.Alignment.CENTER};

		private bool _isPressed;
		private bool _isChecked;
		private bool _isCheckedIndeterminate;

		private IRectangularArea _icon;
		private List<LabelParams> _labels;
		private readonly bool _isMultiline;
		private readonly bool _highlightCheckItem;
		[Browsable(false)]
		protected bool IsMultiline
		{
			get
			{
				return _isMultiline;
			}
		}

		private bool _isSelectable = true;
		/// <summary>
		/// When true, a disabled button always shows state 0, whatever its pressed, hover or
		/// checked flags.
		/// </summary>
		public bool ShouldResetOnDisable { get; set; } = true;

		[SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
		public Button(string backgroundImageName = "Button.Color.grayBTN", bool stretch = false, bool tiled = false, bool isMultiline = false, bool highlightCheckItem = true)
		{
			_isMultiline = isMultiline;
			_highlightCheckItem = highlightCheckItem;

			IconAlignment = Layouts.Alignment.CENTER;
			SetBackgroundImage(backgroundImageName, stretch, tiled);
		}

		public event EventHandler Click;

		public event DataEventHandler<(bool isChecked, CancelEventArgs args)> CheckedChanging;

		public event EventHandler CheckedChanged;

		public void SetBackgroundImage(string imageName, bool stretch = false, bool tiled = false)
		{
			BackgroundImage = new WidgetResourceMultiStateImage(imageName, STATES, stretch, tiled);

			Size minSize = BackgroundImage.MinSize;
			// When the image has a minimum size, the button starts at it, and a dimension is also
			// capped there if the image's summed size equals its minimum in that dimension; e.g.
			// min 20x24 with sum 60x24 fixes height at 24 and keeps the existing maximum width.
			if (!minSize.IsEmpty)
			{
				Size = minSize;
				MinimumSize = minSize;
				Size sumSize = BackgroundImage.SumSize;
				MaximumSize = new Size(
					sumSize.Width == minSize.Width ? minSize.Width : MaximumSize.Width,
					sumSize.Height == minSize.Height ? minSize.Height : MaximumSize.Height);
			}

			updateEnabled();
		}

		[Browsable(false)]
		public IWidgetImage IconImage { get; private set; }

		public void SetIcon(string imageName, Layouts.Alignment alignment = null)
		{
			SetIconDirect(new WidgetResourceMultiStateImage(imageName, STATES), alignment);
		}

		public void SetIconDirect(IWidgetImage iconImage, Layouts.Alignment alignment = null)
		{
			// Drops every area, the icon area and all label text areas so the next CheckAreas
			// rebuilds them around the new icon.
			ClearAreas();
			_icon = null;
			_labels?.Where(l => l != null).ForEach(l => l.TextArea = null);
			IconImage = iconImage;
			// An icon without a minimum size is treated as a square as tall as the button; the
			// minimum size only grows to fit it.
			Size size = IconImage.MinSize != Size.Empty ? IconImage.MinSize : new Size(Height, Height);
			MinimumSize = Vertex.Max(size, MinimumSize);
			if (alignment != null)
			{
				IconAlignment = alignment;
			}

			updateEnabled();
		}

		[Browsable(false)]
		public Layouts.Alignment IconAlignment { get; protected set; }

		/// <summary>
		///     Признак курсора над элементом
		///     В событийном обмене между графическими элементами элемент сам автоматически устанавливает себе этот признак
		///     Неизвестно, где и как переопределяется данное свойство
		/// </summary>
		public override bool IsUnderMouse
		{
			get => base.IsUnderMouse;

			set
			{
				if (base.IsUnderMouse != value)
				{
					base.IsUnderMouse = value;
					updateState();
				}
			}
		}

		[Browsable(false)]
		public bool IsPressed
		{
			get => _isPressed;

			set
			{
				if (_isPressed != value)
				{
					_isPressed = value;
					// Only the release toggles the check state, and only for checkable buttons; a
					// press alone changes just the drawn state.
					if (!_isPressed && IsCheckable)
					{
						IsChecked = !IsChecked;
					}

					updateState();
				}
			}
		}

		[Browsable(false)]
		public bool IsSelectable
		{
			get => _isSelectable;

			set
			{
				if (_isSelectable != value)
				{
					_isSelectable = value;
					updateState();
				}
			}
		}

		[Browsable(false)]
		public bool IsChecked
		{
			get => _isChecked;

			set
			{
				if (_isChecked == value)
				{
					return;
				}

				bool prevIsChecked = _isChecked;
				var args = new CancelEventArgs();
				// Handlers receive the proposed value and can cancel; a cancel leaves the state as
				// it was and raises no CheckedChanged.
				this.Call(CheckedChanging, (value, args));
				if (args.Cancel)
				{
					return;
				}
				if (IsRadioButton)
				{
					Button siblingChecked = checkedSibling;
					bool siblingExists = siblingChecked != null;
					// A checked radio button with no other checked sibling refuses to uncheck, so
					// a group keeps one checked item; checking one unchecks its sibling through
					// the sibling's own setter, which raises that sibling's events too.
					if (!siblingExists && !value)
					{
						return;
					}

					_isChecked = value;
					if (value && siblingExists)
					{
						siblingChecked.IsChecked = false;
					}
				}
				else
				{
					_isChecked = value;
				}

				//26026 если контрол сам нажат и становится нажатым, то не выделяем жирным(общая ТП и журнал)
				//и при монтиковании для отображения важных сообщений журнала важные сообщения не выделяем жирным
				if (_highlightCheckItem)//27587 для file manager, т.к. кнопка лево/право имеет другой цвет и скейл
				{
					if (_isChecked)
					{
						// Pins the current style as the default when none is recorded yet, so the
						// bold style set next is not taken as the default.
						getLabel(0).DefaultTextStyle = getLabel(0).DefaultTextStyle;
						SetTextStyle(new TextStyle(Fonts.LABEL_TEXT), defaultStyle: null);
					}

					if (prevIsChecked)
					{
						// Restores the style the label had before checking, taken from
						// DefaultTextStyle, which is recorded no later than the first check.
						SetTextStyle(getLabel(0).DefaultTextStyle, defaultStyle: null);
					}
				}

				CallHelper.Call(CheckedChanged, this);
				updateState();
			}
		}

		[Browsable(false)]
		public bool IsCheckedIndeterminate
		{
			get => _isCheckedIndeterminate;

			set
			{
				// No equality check, so every assignment refreshes the drawn state.
				_isCheckedIndeterminate = value;
				updateState();
			}
		}

		/// <summary>
		/// Only Button children of the same parent that are radio buttons and checked count;
		/// without a parent there is no sibling.
		/// </summary>
		[Browsable(false)]
		private Button checkedSibling => Parent?.Controls.OfType<Button>().FirstOrDefault(x => x != this && x.IsRadioButton && x.IsChecked);

		[Browsable(false)]
		public bool IsCheckable { get; set; }

		[Browsable(false)]
		public bool IsRadioButton { get; set; }

		[Browsable(false)]
		public string Text
		{
			get => GetText(0);
			set => SetText(value);
		}

		public string GetText(int index)
		{
			return getLabel(index).Text;
		}

		public void SetText(string text, int index = 0, Layouts.Alignment alignment = null, FontParams fontParams = null, Padding? margin = null)
		{
			LabelParams label = getLabel(index);

			// A text change discards the label's text area so it is rebuilt with the new text.
			if (label.Text != text)
			{
				label.Text = text;
				invalidateLabel(label);
			}

			// Not forced, so a call without font, alignment or margin leaves the style untouched;
			// otherwise the given parts are merged with the current style.
			setTextStyle(new TextStyle(fontParams, alignment, margin), label, defaultStyle: null);
		}

		[Browsable(false)]
		public TextStyle GetTextStyle(int index = 0)
		{
			return getLabel(index).TextStyle;
		}

		[SuppressMessage("ReSharper", "NotResolvedInText")]
		public void SetTextStyle(TextStyle style, int index = 0, TextStyle defaultStyle = null)
		{
			// Null or empty styles are ignored here; anything else is applied through the forced
			// path.
			if (style == null || style.IsEmpty)
			{
				return;
			}

			LabelParams label = getLabel(index);
			setTextStyle(style, label, defaultStyle: defaultStyle, force: true);
		}

		private void setTextStyle(TextStyle style, LabelParams label, TextStyle defaultStyle = null, bool force = false)
		{
			if (!force && (style == null || style.IsEmpty))
			{
				return;
			}

			if (defaultStyle != null)
			{
				label.DefaultTextStyle = defaultStyle;
			}

			// Assigning the merged style also records it as the label's default when none is
			// recorded yet.
			label.TextStyle = TextStyle.Merge(style, label.TextStyle);
			invalidateLabel(label);
		}

		private void invalidateLabel(LabelParams label)
		{
			// The area is removed before disposal, and Invalidate leads CheckAreas to build a
			// fresh one with the current text and font.
			Areas.Remove(label.TextArea);
			if (label.TextArea != null)
			{
				label.TextArea.Dispose();
				label.TextArea = null;
			}

			Invalidate();
		}

		private LabelParams getLabel(int index)
		{
			if (_labels == null)
			{
				_labels = new List<LabelParams>();
			}

			// Pads the list with nulls so any index is valid; e.g. getLabel(2) on an empty list
			// adds three slots and creates only label 2, and null slots are skipped elsewhere.
			while (_labels.Count <= index)
			{
				_labels.Add(null);
			}

			return _labels[index] ?? (_labels[index] = new LabelParams(TextureManager, this));
		}

		[Browsable(false)]
		public int LabelsCount => _labels.Count;

		protected override void OnEnabledChanged()
		{
			base.OnEnabledChanged();
			updateEnabled();
		}

		private void updateEnabled()
		{
			if (IsDisposed)
			{
				return;
			}
			// A disabled button is tinted white at DisabledAlpha transparency, an enabled one with
			// opaque white.
			Color color = IsEnabled ? Color.White : Color.FromArgb(DisabledAlpha, Color.White);

			if (Background != null)
			{
				Background.Images.Color = color;
			}

			if (_icon != null && !_icon.Images.CurrentImage.IsEmpty)
			{
				_icon.Images.Color = color;
			}

			updateState();
			Areas.Where(o => o is ITextArea).ForEach(oo => (oo as ITextArea).Disable = !IsEnabled);
		}

		private void updateState()
		{
			if (IsDisposed)
			{
				return;
			}
			// Pressed wins over hover; e.g. pressed while indeterminate gives 1 + 6 = 7.
			int state = (IsPressed ? 1 : (IsHovered ? 2 : 0)) + stateOffset();
			if (ShouldResetOnDisable && !IsEnabled)
			{
				state = 0;
			}

			setState(Background?.Images, state);
			setState(_icon?.Images, state);
			Invalidate();
		}

		private void setState(IWidgetImage images, int state)
		{
			if (IsDisposed)
			{
				return;
			}
			if (images != null)
			{
				// An image with fewer states than the index falls back to the unchecked group, so
				// a three-state image asked for state 5 shows state 2.
				images.SetState(state >= images.StatesCount ? state - stateOffset() : state);
			}
		}

		private int stateOffset()
		{
			return IsChecked ? 3 : (IsCheckedIndeterminate ? 6 : 0);
		}

		protected override void CheckAreas(IGraphics graphics)
		{
			// Comparing area counts before and after reveals whether any label or icon area was
			// just created, which is when tint and layout are refreshed.
			int areasCountBefore = Areas.Count;
			base.CheckAreas(graphics);

			_labels?.ForEach(label =>
			{
				if (label != null && label.TextArea == null)
				{
					label.TextArea = graphics.CreateArea<ITextArea>();
					label.TextArea.FontParams = label.TextStyle.FontParams;
					label.TextArea.Text = label.Text;
					label.TextArea.MultiLine = _isMultiline;
					Areas.Add(label.TextArea);
					updateBounds(label);
				}
			});

			if (IconImage != null && _icon == null)
			{
				_icon = graphics.CreateArea<IRectangularArea>();
				_icon.Images = IconImage;
				_icon.Bounds = iconBounds;
				Areas.Add(_icon);
			}

			if (Areas.Count != areasCountBefore)
			{
				updateEnabled();
				InvalidateLayout();
			}
		}

		public override void ValidateLayout()
		{
			base.ValidateLayout();
			_labels?.ForEach(updateBounds);
			if (_icon != null)
			{
				_icon.Bounds = iconBounds;
			}
		}

		private RectangleF iconBounds
		{
			get
			{
				RectangleF rect = LayoutRect;
				Box result = new Box();

				if ((IconAlignment == Layouts.Alignment.CENTER) && (_labels != null))
				{
					// Only when every label is centered (or empty) is the icon shifted
					// horizontally by the union of the text bounds' left edge minus the box's
					// Second.X; with no text areas that left edge is taken as 0.
					if (_labels.All(l => l == null || l.TextStyle.Alignment == Layouts.Alignment.CENTER))
					{
						IEnumerable<RectangleF> textRects = _labels.Where(l => l?.TextArea != null).Select(l => l.TextArea.Bounds);
						float x = textRects.Any() ? textRects.Aggregate(RectangleF.Union).X : 0;
						result = getIconBounds(rect, IconAlignment);
						result.First.Set(result.First + new Vertex(x - result.Second.X, 0));
						return result;
					}
				}
				result = getIconBounds(rect, IconAlignment);
				return result;
			}
		}

		private Box getIconBounds(RectangleF layoutRect, Layouts.Alignment alignment)
		{
			// An icon image without a minimum size gets a square of button height minus 8 with 4
			// pixels left padding, e.g. 16x16 on a 24-pixel button.
			return _icon.Images.MinSize != Size.Empty
				? Layouts.LayoutUtils.GetBounds(layoutRect, _icon.Images.MinSize, alignment).Rounded
				: Layouts.LayoutUtils.GetBounds(layoutRect, new Size(Height - 8, Height - 8), alignment, new Padding(4, 0, 0, 0)).Rounded;
		}

		private void updateBounds(LabelParams label)
		{
			if (label?.TextArea != null)
			{
				//26526
				Vertex textSize = _isMultiline
					? (Vertex) textBounds.Size
					: label.GetSize();
				
				label.TextArea.Bounds = Layouts.LayoutUtils.GetBounds(textBounds, textSize, label.TextStyle.Alignment, label.TextStyle.GetMargin()).Rounded;
			}
		}

		private RectangleF textBounds
		{
			get
			{
				RectangleF rect = LayoutRect;

				if (IconImage != null)
				{
					Size iconSize = IconImage.MinSize != Size.Empty ? IconImage.MinSize : new Size(Height, Height);
					// Near (value 0) or Center icon alignment reserves the icon width on the left,
					// Far on the right; any other alignment leaves the full rectangle to the text.
					if ((int) IconAlignment[0] == 0 || IconAlignment[0] == global::System.Drawing.StringAlignment.Center)
					{
						return RectangleF.FromLTRB(rect.Left + iconSize.Width, rect.Top, rect.Right, rect.Bottom);
					}
					if (IconAlignment[0] == global::System.Drawing.StringAlignment.Far)
					{
						return RectangleF.FromLTRB(rect.Left, rect.Top, rect.Right - iconSize.Width, rect.Bottom);
					}
				}

				return rect;
			}
		}

		protected override void OnMouseMove(ChainedMouseEventArgs e)
		{
			base.OnMouseMove(e);
			e.Trapped = true;
		}

		protected override void OnMouseDown(ChainedMouseEventArgs e)
		{
			// Capture is taken before base handling and released on mouse up, and pressing is set
			// after base handling so the redraw reflects it.
			Capture = true;
			base.OnMouseDown(e);
			IsPressed = true;
			e.Trapped = true;
		}

		protected override void OnMouseUp(ChainedMouseEventArgs e)
		{
			base.OnMouseUp(e);
			Capture = false;
			IsPressed = false;
			e.Trapped = true;
		}

		protected override void OnMouseClick(ChainedMouseEventArgs e)
		{
			base.OnMouseClick(e);
			Click?.Invoke(this, e);
			e.Trapped = true;
		}

		protected override void ProcessAutoSize()
		{
			// Auto-size only raises the floor; the current size is left to the layout.
			MinimumSize = GetPreferredSize(Size.Empty);
		}

		/// <summary>
		/// Width is the first label's measured size plus padding and margin, plus the icon width
		/// (or Height when it has none); with no text or icon it is the background's minimum width
		/// or Height. E.g. text 50 plus margins 10 plus icon 16 gives 76, capped at
		/// MaximumSize.Width.
		/// </summary>
		protected override Size GetPreferredSize(Size proposedSize)
		{
			var label = getLabel(0);
			Vertex v = new Vertex();

			if (!label.Text.IsNullOrEmpty())
			{
				var l = label.GetSize();
				var margin = Padding + label.TextStyle.GetMargin();
				v = l + (Vertex) margin.Size;
			}

			if (IconImage != null)
			{
				v += new Vertex(IconImage.MinSize.Width > 0 ? IconImage.MinSize.Width : Height, 0);
			}else if (v == Vertex.ZERO)
			{
				v += new Vertex(BackgroundImage.MinSize.Width > 0 ? BackgroundImage.MinSize.Width : Height, 0);
			}

			int BtnTextHeight = 0;

			if ((IconImage != null) && (IconImage.MinSize.Height > 0))
			{
				BtnTextHeight = IconImage.MinSize.Height;
			}
			else
			{
				BtnTextHeight = MinimumSize.Height;
			}

			// Only multiline buttons grow in height to the wrapped text; single-line ones keep
			// their minimum height.
			var bminH = _isMultiline
				? Math.Max(v.Y.Round(), BtnTextHeight)
				: MinimumSize.Height;

			return new Size(Math.Min(v.X.Round(), MaximumSize.Width), bminH);
		}

		private Size getMultilineConstraint()
		{
			// An empty constraint makes GetSize measure the text unwrapped.
			if (Width <= 0)
			{
				return Size.Empty;
			}

			int collWidth = Width - Padding.Horizontal;
			if (IconImage != null)
			{
				if (IconImage.MinSize.Width > 0)
				{
					collWidth -= IconImage.MinSize.Width;
				}
			}

			// Width never drops below 1, and the unbounded height lets word wrap take as many
			// lines as the text needs.
			return new Size(Math.Max(collWidth, 1), int.MaxValue);
		}

		public override HelpText HelpText
		{
			get
			{
				var result = base.HelpText;

				result.AddValue("IsHovered", IsHovered);
				result.AddValue("IsPressed", IsPressed);
				result.AddValue("IsChecked", IsChecked);
				result.AddValue("IsSelectable", IsSelectable);
				result.AddValue("IsCheckable", IsCheckable);
				result.AddValue("IsRadioButton", IsRadioButton);
				result.AddValue("Text", Text);
				result.AddValue(nameof(IconImage)+"."+nameof(IconImage.CurrentImage)+"."+"ImagesCommonName", 
					IconImage?.CurrentImage?.Name);

				List<string> labels = new List<string>();
				for (int i = 0; i < LabelsCount; i++)
				{
					// GetText fills any null label slot with a new, empty label.
					labels.Add(GetText(i));
				}
				result.AddValue("_labels text", labels);

				return result;
			}
		}

		public override string UIAName => Text;
		private string debuggerDisplay => Text ?? "";

		private class LabelParams
		{
			private readonly Button _button;
			private readonly ITextureManager _textureManager;
			private string _text;
			/// <summary>
			/// Every label starts from the shared default style: centered, black theme-default
			/// font.
			/// </summary>
			private TextStyle _textStyle = DEFAULT_TEXT_STYLE;
			private TextStyle _defaultTextStyle;
			public ITextArea TextArea;
			private Vertex _size = Vertex.ZERO;

			public LabelParams(ITextureManager textureManager, Button button)
			{
				_textureManager = textureManager;
				_button = button;
			}

			public string Text
			{
				get => _text;
				set
				{
					if (_text == value)
					{
						return;
					}

					_text = value;
					invalidateSize();
				}
			}

			public TextStyle TextStyle
			{
				get => _textStyle;
				set
				{
					if (_textStyle == value)
					{
						return;
					}

					_textStyle = value;
					// The first style assigned after construction becomes the default, and later
					// assignments leave it as is unless DefaultTextStyle is set directly.
					if (_defaultTextStyle == null)
					{
						_defaultTextStyle = _textStyle;
					}
					invalidateSize();
				}
			}

			public TextStyle DefaultTextStyle
			{
				// With no recorded default, the current style stands in.
				get => _defaultTextStyle ?? _textStyle;
				set => _defaultTextStyle = value;
			}

			public Vertex GetSize()
			{
				// Single-line sizes are cached until text or style changes; multiline sizes are
				// always remeasured because the wrap width follows the button's current Width.
				if (!_button._isMultiline && _size != Vertex.ZERO)
				{
					return _size;
				}

				Size size;
				if (_button._isMultiline)
				{
					//26526
					Size constraint = _button.getMultilineConstraint();
					if (constraint.IsEmpty)
					{
						size = _textureManager.MeasureText(Text, TextStyle.FontParams.ThemeFont, TextFormatFlags.Default);
						_size = (Vertex)size + new Vertex(2, 2);
					}
					else
					{
						// Wrapped measuring uses the WinForms TextRenderer with the GDI font, and
						// the label takes the full constraint width with the measured height, each
						// plus 2 pixels.
						size = TextRenderer.MeasureText(Text, TextStyle.FontParams.Font, constraint, TextFormatFlags.WordBreak);
						_size = new Vertex(constraint.Width, size.Height) + new Vertex(2, 2);
					}
				}
				else
				{
					size = _textureManager.MeasureText(Text, TextStyle.FontParams.ThemeFont, TextFormatFlags.Default);
					_size = (Vertex) size + new Vertex(2, 2);
				}

				return _size;
			}

			private void invalidateSize()
			{
				_size = Vertex.ZERO;
			}
		}
	}
}
