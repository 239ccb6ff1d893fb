/*
 * Text widget that measures itself through its renderer and, in multi-line mode, wraps its text
 * into VisibleText. Changes to Text, Style, RotateType or IsMultiLine all end in updateText. That
 * method rebuilds the visible text through getTextFor, splitToWords and
 * fitLongWordToMultilineString, resizes the widget or only invalidates it, and then tells the
 * renderer. While the label is hidden or has no parent, updateText only sets _textChanged.
 * testShouldRender replays the update when visibility or the parent changes. ConstantSize
 * suppresses resizing when non-empty text is replaced.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility.CustomUIA;
using DesignerAttributes = System.ComponentModel.DesignerSerializationVisibilityAttribute;
using DesignerAttributeType = System.ComponentModel.DesignerSerializationVisibility;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.Label
{
    public class Label : Widget.Widget, ILabel
    {
        #region Private fields

        /// <summary>
        /// Text as it is drawn: equal to _text in single-line mode, or with line breaks inserted in
        /// multi-line mode.
        /// </summary>
        private string _visibleText;

        private string _text;
        private bool _isMultiLine;

        private readonly ILabelRenderer _renderer;
        /// <summary>
        /// Default style built by the constructor; it is released when another style replaces it or
        /// when the label is disposed.
        /// </summary>
        private ILabelStyle _initialStyle;
        private ILabelStyle _style;
        /// <summary>
        /// Records that an update was skipped while the label could not render, so testShouldRender
        /// knows it must catch up.
        /// </summary>
        private bool _textChanged;
        /// <summary>
        /// Set while updateText assigns Size, so the client-size change this raises does not
        /// re-enter updateText.
        /// </summary>
        private bool _inUpdateText;
        private RotateType _rotateType;

        #endregion Private fields

        #region Constructor

        public Label(string skinId, ILabelRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            _initialStyle = new LabelStyle(ThemeManager.CurrentTheme);
            _style = _initialStyle;
            _renderer = Guard.ArgumentNotNull(renderer, nameof(renderer));
            _text = String.Empty;
            _visibleText = String.Empty;
            // Assigned through the property; _rotateType starts at its default value, so this runs
            // updateText only when RotateNone differs from that value.
            RotateType = RotateType.RotateNone;
        }

        #endregion Constructor

        #region ILabel Members
        
        #region Parameters

        public Size TextSize { get; set; }

        public RotateType RotateType
        {
            get => _rotateType;
            set
            {
                if (_rotateType == value)
                    return;

                _rotateType = value;
                updateText(true);
            }
        }

        public bool IsMultiLine
        {
            get => _isMultiLine;
            set
            {
                if (_isMultiLine == value)
                    return;

                _isMultiLine = value;
                updateText(true);
            }
        }

        [Themeable(false)]
        public String Text
        {
            get => _text;
            set
            {
                if (_text == value)
                    return;

                var wasTextEmpty = string.IsNullOrEmpty(_text);
                _text = value;
                // A resize is needed when the label had no text before or its size is not held
                // constant. With ConstantSize true, replacing non-empty text only schedules a
                // redraw.
                updateText(wasTextEmpty || ConstantSize == false);
            }
        }

		public bool ConstantSize { get; set; }

        public String VisibleText
        {
            get => _visibleText;
        }

        public ILabelStyle Style
        {
            get => _style;
            set
            {
                if(ReferenceEquals(_style, value))
                    return;

                if(ReferenceEquals(_style, _initialStyle))
                    destroyInitialStyle();

                // The label is remeasured only if a property that affects text size or layout
                // differs; a change of colour alone only invalidates. The fonts are compared with
                // != on the Font values.
                var sizeChanged = _style.IsFixedHeight != value.IsFixedHeight ||
                    _style.IsFixedWidth != value.IsFixedWidth ||
                    _style.OffsetBetweenStrings != value.OffsetBetweenStrings ||
                    _style.TextAlign != value.TextAlign ||
                    _style.TextFormat != value.TextFormat ||
                    _style.VerticalTextAlign != value.VerticalTextAlign ||
                    _style.FontParams.Font != value.FontParams.Font;

                _style = value;

                // The label keeps a reference to the assigned style, not a copy.
                updateText(sizeChanged);
            }
        }

        #endregion Parameters
        #endregion ILabel Members

        #region Widget Modifications

        public override void Dispose()
        {
            _renderer.Dispose();
            destroyInitialStyle();
            base.Dispose();
        }

        public override string ToString()
        {
            return "[Label] Text='" + Text + "'";
        }

        #endregion Widget Modifications

        #region Methods

        public Size GetRequiredSize(string text, Size maxSize)
        {
            return _renderer.Measure(this, text, maxSize);
        }

        public Size GetRequiredSize(string text)
        {
            // Int32.MaxValue in both dimensions lets the renderer measure without any limit.
            return GetRequiredSize(text, new Size(Int32.MaxValue, Int32.MaxValue));
        }

        public Size GetRequiredSize(string text, int maxWidth)
        {
            // The text is measured without any limit and only the width is clamped afterwards; the
            // height is not recomputed for the narrower width.
            var size = GetRequiredSize(text);
            if (size.Width > maxWidth)
                size.Width = maxWidth;
            return size;
        }

        public Int32 GetRequiredWidth(String text)
        {
            return GetRequiredSize(text).Width;
        }

        #endregion Methods

        #region IUIAControl Overrides
        public override HelpText HelpText
        {
            get
            {
                var helpText = base.HelpText;
                helpText.AddValue("Text", Text);
                return helpText;
            }
        }
        public override string UIAName
        {
            get { return Text; }
        }
        #endregion
        #region Event Handlers Overrides
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);
            // The base drawing runs first; the renderer then draws this label.
            _renderer.Draw(this);
        }

        protected override void OnClientSizeChanged()
        {
            // Any external resize re-wraps the text, because the wrap width depends on Width or
            // Height.
            if (!_inUpdateText)
                updateText();

            base.OnClientSizeChanged();
        }

        protected override void OnSkinApplied()
        {
            updateText();

            base.OnSkinApplied();
        }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            // Visibility and parent both feed shouldRender, so either change may release an update
            // that was deferred.
            testShouldRender();
        }

        protected override void OnParentChanged(IWidget prevParent)
        {
            base.OnParentChanged(prevParent);
            testShouldRender();
        }

        #endregion Event Handlers Overrides

        #region Location testing

        private void destroyInitialStyle()
        {
            _initialStyle = null;
        }

        private bool shouldRender
        {
            get => IsVisible && Parent != null;
        }

        #endregion Location testing

        #region Size calculation

        /// <summary>
        /// When sizeChanged is false, the layout is left alone and only a deferred invalidation is
        /// scheduled; the renderer is told either way.
        /// </summary>
        private void updateText(bool sizeChanged = true)
        {
            if (!shouldRender)
            {
                _textChanged = true;
                return;
            }

            _visibleText = getTextFor(_text, IsMultiLine);

            if (sizeChanged)
            {
                var oldSize = Size;
                _inUpdateText = true;

                // AutoSize takes the natural unlimited size plus padding and ignores the
                // fixed-size style flags.
                if (AutoSize)
                {
                    TextSize = GetRequiredSize(_visibleText, new Size(Int32.MaxValue, Int32.MaxValue));
                    Size = TextSize + Padding.Size;
                }
                else
                {
                    // The current width caps the measurement only for fixed-width or multi-line
                    // labels; other labels may grow as wide as their text.
                    int requestedWidth = _style.IsFixedWidth || IsMultiLine ? Width : Int32.MaxValue;
                    TextSize = GetRequiredSize(_visibleText, requestedWidth);
                    Size = new Size(calculateWidth(TextSize), calculateHeight(TextSize));
                }

                _inUpdateText = false;

                // A size change needs a layout pass for the parent; the same size needs only a
                // repaint.
                if (Size != oldSize)
                    InvalidateLayout();
                else
                    Invalidate();
            }
            else
            {
                InvalidateLater();
            }

            _renderer.Invalidate(sizeChanged);
        }

        /// <summary>
        /// Example: for text 14 high with a fixed-height style, a client height of 20 and padding
        /// of 2 top and 2 bottom, the result is 20 + 4 = 24. Without a fixed height it would be 14
        /// + 4 = 18.
        /// </summary>
        private int calculateHeight(Size textSize)
        {
            int newHeight = textSize.Height;
            if (_style.IsFixedHeight)
            {
                if (textSize.Height < ClientSize.Height)
                    newHeight = ClientSize.Height;
            }

            newHeight += (Padding.Top + Padding.Bottom);
            return newHeight;
        }

        private int calculateWidth(Size textSize)
        {
            int newWidth = textSize.Width;
            // A fixed width uses the current client width even if the text is wider or narrower.
            if (_style.IsFixedWidth)
                newWidth = ClientSize.Width;

            newWidth += (Padding.Left + Padding.Right);
            return  newWidth;
        }

        #endregion Size calculation

        #region VisibleText calculation

        /// <summary>
        /// Greedy word wrap. Each word is appended to the current result unless the combined
        /// measured width reaches the container size, in which case a line break comes first.
        /// Example with a container of 100: if "hello " measures 60 and "hello world " measures
        /// 110, the result becomes "hello " + NewLine + "world ".
        /// </summary>
        private string getTextFor(string text, bool isMultiline = true)
        {
            if (isMultiline == false)
                return text;

            // When rotated by 90 or 270 degrees, lines run along the height, so the height becomes
            // the line limit.
            int containerSize = RotateType == RotateType.Rotate90 || RotateType == RotateType.Rotate270 ? Height : Width;
            string result = String.Empty;

            var sourceStrings= splitToWords(text);

            for (int position=0; position < sourceStrings.Length; position++)
            {
                // Explicit line breaks from splitToWords are copied through as they are.
                if (sourceStrings[position] == Environment.NewLine)
                {
                    result += sourceStrings[position];
                    continue;
                }

                // check overflow of line with new word
                string lastWord = sourceStrings[position];
                if (GetRequiredWidth(result + lastWord) >= containerSize)
                {
                    // A word that alone fills the line cannot be moved to a new line whole, so it
                    // is split across lines.
                    if (GetRequiredWidth(lastWord) >= containerSize)
                    {
                        // A break is added only when the previous word ended with a space, that
                        // is, when the current line already holds text.
                        if (result.EndsWith(" "))
                            result += Environment.NewLine;
                        result = fitLongWordToMultilineString(lastWord, result);
                        continue;
                    }
                    
                    result += Environment.NewLine;
                }
                result += lastWord;                
            }
            return result;
        }

        private void testShouldRender()
        {
            if (_textChanged && shouldRender)
            {
                updateText();
                _textChanged = false;
            }
        }

        private string fitLongWordToMultilineString(string longWord, string destinationText)
        {
            // Lines run along the height when turned 90 or 270 degrees, as in getTextFor.
            int containerSize = RotateType == RotateType.Rotate90 || RotateType == RotateType.Rotate270 ? Height : Width;
            // With zero line length no split point can be found, so the word is appended whole.
            if (containerSize == 0)
                return destinationText + longWord;

            int requiredWidth = GetRequiredWidth(destinationText + longWord);
            if (requiredWidth <= containerSize)
                return destinationText + longWord;

            int requiredWidthForWord = 0;
            int position = 0;
            // Takes characters off the end of the word until the rest of the measured text fits.
            // Example: with a container of 100, no earlier text and 25 characters 10 wide each,
            // the loop stops after 16 characters (250 − 160 = 90 < 100). The first 9 characters
            // stay on this line, and the other 16 are passed on.
            while (requiredWidth - requiredWidthForWord >= containerSize)
            {
                requiredWidthForWord += GetRequiredWidth(longWord[longWord.Length - 1 - position].ToString());
                position++;
            }

            string currentLineText = longWord.Substring(0, longWord.Length - position);
            string restrResult = longWord.Substring(longWord.Length - position, position);

            // If the whole word had to be taken off, no characters fit on this line; the word is
            // appended whole, which also ends the recursion.
            if (restrResult == longWord)
                return destinationText + longWord;

            // The remainder starts on a new line and is split again against the same container
            // size.
            return fitLongWordToMultilineString(restrResult, destinationText + currentLineText + Environment.NewLine);
        }

        /// <summary>
        /// Splits on spaces and keeps a trailing space on each word so that concatenation restores
        /// the spacing. Pieces containing NewLine are broken into words and separate NewLine
        /// tokens, and empty pieces are dropped. Example: "ab cd" gives "ab " and "cd", because the
        /// last word is trimmed.
        /// </summary>
        private string[] splitToWords(string text)
        {
            var words = text.Split(' ');
            IList<string> newWords = new List<string>();
            foreach (var word in words)
            {
                if (word.Contains(Environment.NewLine))
                {
                    foreach (var splitWords in splitStringByNewLine(word))
                        if(splitWords != string.Empty)
                            newWords.Add(splitWords);
                }
                else
                    newWords.Add(word + " ");
            }

            if (newWords.Count > 0)
                newWords[newWords.Count - 1] = newWords[newWords.Count - 1].Trim();

            return newWords.ToArray();
        }

        /// <summary>
        /// Example: "ab" + NewLine + "cd" gives "ab", NewLine, "cd ". A NewLine token goes between
        /// each pair of parts, and the last part gets a space unless it is empty or a break.
        /// </summary>
        private string[] splitStringByNewLine(string text)
        {
            IList<string> newStrings = new List<string>();
            string[] splitStrings = text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

            for (int i = 0; i < splitStrings.Length; i++)
            {
                newStrings.Add(splitStrings[i]);
                if (splitStrings.Length > i + 1)
                    newStrings.Add(Environment.NewLine);
            }

            if (newStrings.Count > 0 && newStrings[newStrings.Count - 1] != Environment.NewLine && newStrings[newStrings.Count - 1] != String.Empty)
                newStrings[newStrings.Count - 1] = newStrings[newStrings.Count - 1] + " ";

            return newStrings.ToArray();
        }
        #endregion VisibleText calculation
    }
}
