/*
 * Turns the base textbox into a multi-line editor: the text label is pinned to the left and right
 * edges, wraps and clips, and scrolls vertically by shifting its Y location one row at a time.
 * Enter inserts a line break, and every insert keeps the per-character width list _charWidth
 * aligned one-to-one with the text so a click can be mapped back to a character. Each caret update
 * ends in recalculateVisibleTextLocation, which grows the label to fit the wrapped text and shifts
 * it so the caret row stays inside the box.
 */
using System;
using System.Globalization;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.Textbox
{
    public class MultilineTextbox : BaseTextbox
    {
        #region consts

        public const string MULTILINETEXTBOX_LABEL_SKIN_ID = "{09E9F8A8-AA02-40CB-84DE-30696DDF2295}";

        #endregion consts

        /// <summary>
        /// Null if Layout is replaced by another layout type; the constructor sets a SpringLayout
        /// before setConstrains reads it.
        /// </summary>
        private SpringLayout springLayout { get { return Layout as SpringLayout; } }

        public MultilineTextbox(string skinId, IGraphicControlsFactory factory, ITextboxRenderer renderer, string labelSkinId) :
            base(skinId, factory, renderer, labelSkinId)
        {
            // Must precede setConstrains, which reaches the layout through springLayout.
            Layout = new SpringLayout();
            setConstrains();

            TextLabel.Location = new Point(0, 0);
            TextLabel.Size = Size;
            TextLabel.IsMultiLine = true;
            TextLabel.ClippingState = true;
        }

        #region overrides

        /// <summary>
        /// With userText the full text is measured against a width of int.MaxValue, so it is not
        /// wrapped; otherwise the visible text is wrapped at the control's width.
        /// </summary>
        public override Size GetFullTextAreaSize(bool userText = false)
        {
            var s = TextLabel.GetRequiredSize(
                userText ? TextLabel.Text : TextLabel.VisibleText,
                userText ? int.MaxValue : Width);

            return s;
        }

        #endregion

        #region private methods

        private void setConstrains()
        {
            springLayout
                .SetConstraint(Edge.Left, TextLabel, 0, Edge.Left, this);
            springLayout
                .SetConstraint(Edge.Right, TextLabel, 0, Edge.Right, this);
        }

        protected override void ProcessEnterPressed()
        {
            InsertStringToText(Environment.NewLine);
        }

        protected override void UpdateCaretPositionOnClick(global::System.Windows.Forms.MouseEventArgs e, bool isStart)
        {
            // Subtracting the label's Y undoes the scroll offset. Example: row height 20, label Y
            // -20, click at Y 15 gives row 1.
            int currentRow = (e.Y - TextLabel.Location.Y) / TextRowHeight;
            var texts = TextLabel.VisibleText.Split(new []{ Environment.NewLine }, StringSplitOptions.None);
            if (texts.Length == 0)
                return;
            // Clicks below the last line land on the last line.
            if (currentRow > texts.Length - 1)
                currentRow = texts.Length - 1;
            // Sums the lengths of the rows above to find the clicked row's first character; a zero
            // width at that index is taken as a line break and its two characters are skipped.
            // Example: rows "ab" and "cd", row 1: total 2, _charWidth[2] is 0, so 4.
            int totalLength = 0;
            for (int i = 0; i < currentRow; i++)
            {
                totalLength += texts[i].Length;
                if (_charWidth[totalLength] == 0)
                    totalLength += 2;
            }

            // Walks right from the row start, adding widths until the mouse is left of a
            // character's middle or a zero-width character ends the row. Example: widths 8 and 8,
            // mouseX 10: 10 < 4 fails and X becomes 8; 10 < 12 stops at the second character.
            int mouseX = e.X - Padding.Left;
            if(_charWidth.Count > 0)
            {
                XCaretPosition = 0;

                int caretPos;

                for (caretPos = totalLength; caretPos < Text.Length; caretPos++)
                {
                    if (_charWidth[caretPos] == 0 || mouseX < XCaretPosition + _charWidth[caretPos]/2)
                    {
                        break;
                    }
                    XCaretPosition += _charWidth[caretPos];
                }

                // CaretPosition holds the index of the character before the caret, hence minus
                // one; -1 means before the first character.
                UpdateCaretPosition(caretPos - 1, true);

                // Without Shift a click starts a new selection at the caret; with Shift the old
                // anchor is kept, so the selection extends.
                if (isStart && !KeyboardHelper.IsShiftKeyPressed)
                {
                    XSelectionStart = XCaretPosition;
                }

                Invalidate();
            }
        }

        protected override void UpdateCaretPosition(int newPosition, bool canSelect)
        {
            base.UpdateCaretPosition(newPosition, canSelect);
            SetCaretLocation(0, CaretPosition + 1);
            recalculateVisibleTextLocation();
        }

        protected override void InsertCharToText(char ch)
        {
            DeleteSelection();

            // The selection is already deleted when the length limit stops the insert.
            if (IsMaxTextLengthReached)
            {
                return;
            }

            addText(ch.ToString());
           
            UpdateCaretPosition(CaretPosition + 1, false);
            UpdateVisibleText();
            OnTextChanged();
        }

        protected override bool InsertStringToText(string textToInsert)
        {
            DeleteSelection();

            // The string is cut to fit the limit; if nothing remains, false is returned after the
            // selection was already removed.
            textToInsert = AdjustStringByMaxTextLength(textToInsert);

            if (string.IsNullOrEmpty(textToInsert))
                return false;

            addText(textToInsert);

            UpdateCaretPosition(CaretPosition + textToInsert.Length, false);
            UpdateVisibleText();
            OnTextChanged();
            return true;
        }

        private void addText(string textToInsert)
        {
            // Invariant: _charWidth holds one width per character of _text, each character
            // measured on its own in the current culture.
            if (IsCaretOnTextEnd)
            {
                foreach (var ch in textToInsert)
                {
                    _charWidth.Add(TextLabel.GetRequiredWidth(ch.ToString(CultureInfo.CurrentCulture)));
                }
                // Assigns the appended text to _text and passes it to SetText in one step.
                SetText(_text += textToInsert);
                return;
            }

            // Widths go in at CaretPosition+1, +2 and so on, matching the text inserted at
            // CaretPosition+1. Example: CaretPosition 2 and "xy" put widths at 3 and 4 and the
            // text at index 3.
            var i = 1;
            foreach (var ch in textToInsert)
            {
                _charWidth.Insert(CaretPosition + i, TextLabel.GetRequiredWidth(ch.ToString(CultureInfo.CurrentCulture)));
                i++;
            }

            SetText(_text.Insert(CaretPosition + 1, textToInsert));
        }

        private void recalculateVisibleTextLocation()
        {
            var requiredTextSize = TextLabel.GetRequiredSize(TextLabel.VisibleText, Width);

            // The label's height follows the wrapped text, so rows below the box exist to scroll
            // to.
            if (requiredTextSize.Height != TextLabel.Height)
            {
                TextLabel.Size = new Size(TextLabel.Width, requiredTextSize.Height);
            }

            int currentRow, positionOnCurrentRow;
            this.GetCurrentCaretPosition(out currentRow, out positionOnCurrentRow);

            var visibleTextY = TextLabel.Location.Y + currentRow * (TextRowHeight);

            // Scrolls at most one row per call: a caret row above the top moves the label down a
            // row, one past the bottom moves it up. Example: height 60, row height 20, label Y 0,
            // caret row 3: 60 + 20 > 60, so label Y becomes -20.
            if (visibleTextY < 0)
            {
                TextLabel.Location = new Point(TextLabel.Location.X, TextLabel.Location.Y + TextRowHeight);
            }

            if (visibleTextY + TextRowHeight > Height)
            {
                TextLabel.Location = new Point(TextLabel.Location.X, TextLabel.Location.Y - TextRowHeight);
            }

            // The caret is placed again because the label may just have moved.
            SetCaretLocation(0, CaretPosition + 1);
        }
        #endregion private methods
    }
}
