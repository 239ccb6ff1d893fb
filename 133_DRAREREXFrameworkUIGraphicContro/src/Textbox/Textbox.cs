/*
 * Implements a single-line textbox that stores its text together with a parallel list of measured
 * pixel widths, one entry per character, and shows only the run of characters that fits the inner
 * label. Editing methods change _text and _charWidth in step, move the caret index, then call
 * UpdateVisibleText, which recomputes the visible window, the label text and the caret and
 * selection x positions. Arrow keys rebuild the window only when the caret leaves it; otherwise
 * they shift the caret x by the widths crossed. Skin and size changes of the label re-measure the
 * characters and redraw.
 */
using System.Globalization;
using System.Windows.Forms.VisualStyles;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using System;
using System.Drawing;
using DRAREREX.Framework.Utility;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.Textbox
{
    /// <summary>
    /// Represents textbox graphic control
    /// </summary>
    public class Textbox : BaseTextbox, ITextbox
    {
        public Textbox(string skinId, IGraphicControlsFactory factory, ITextboxRenderer renderer, string skinTextId)
            : base(skinId, factory, renderer, skinTextId)
        {
            // CaretPosition is the index of the character left of the caret, so -1 places the
            // caret before the first character.
            _text = string.Empty;
            CaretPosition = -1;
            SelectionStart = -1;
            Style = new TextboxStyle();
            // Must stay a SpringLayout, because setConstraintsOnWindowText casts Layout to
            // SpringLayout.
            Layout = new SpringLayout();
            WindowTextStartPosition = 0;
            WindowTextCount = 0;
            IsFocusable = true;

            // Character widths depend on the label's skin, so a new skin means re-measuring every
            // character.
            TextLabel.SkinApplied += windowText_SkinApplied;
            TextLabel.ClientSizeChanged += windowText_ClientSizeChanged;
        } 

        public override string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null is treated as empty, and setting the same text again does nothing.
                var val = string.IsNullOrEmpty(value) ? string.Empty : value;
                if (_text != val)
                {
                    clear();

                    // InsertStringToText returns false when nothing was inserted and then raises
                    // no TextChanged, so it is raised here to report that the old text was
                    // cleared.
                    if (!InsertStringToText(val))
                    {
                        OnTextChanged();
                    }

                    UpdateVisibleText();
                }
            }
        }

        public string WindowText
        {
            get { return TextLabel.VisibleText; }
            private set { TextLabel.Text = value; }
        }

        #region BaseTextbox overriden methods

        public override Rectangle[] GetSelectionBounds()
        {
            // One rectangle spanning the full height between the selection x and the caret x; null
            // when nothing is selected.
            return IsTextSelected() 
                ? new[] { new Rectangle(XSelectionStart, 0, XCaretPosition - XSelectionStart, ClientRectangle.Height) } 
                : null;
        }

        #endregion

        #region BaseTextbox protected virtual method overriden

        /// <summary>
        /// When Control-Key is pressed then place cursor on previous word else down on 1 char
        /// </summary>
        protected override void ProcessLeftKey()
        {
            // The offset is added to the caret index: -1 moves one character left.
            var del = KeyboardHelper.IsControlKeyPressed ? FindLastLeftCharBeforeSpace() : -1;
            var oldCaretPosition = CaretPosition;

            UpdateCaretPosition(CaretPosition + del, true);

            // The caret moved left of the first visible character, so the window must scroll;
            // UpdateVisibleText moves WindowTextStartPosition to CaretPosition + 1.
            if ((WindowTextStartPosition > 0) && (CaretPosition + 1 < WindowTextStartPosition))
            {
                UpdateVisibleText();
                return;
            }

            simpleXCaretPositionUpdate(oldCaretPosition);
        }

        /// <summary>
        /// When Control-Key is pressed then place cursor on next word else up on 1 char
        /// </summary>
        protected override void ProcessRightKey()
        {
            var add = KeyboardHelper.IsControlKeyPressed ? FindFirstRightCharAfterSpace() : 1;
            var oldCaretPosition = CaretPosition;

            UpdateCaretPosition(CaretPosition + add, true);

            // Scroll only when characters are hidden past the window's right end and the caret
            // reached that end.
            if ((WindowTextCount + WindowTextStartPosition < Text.Length) && (CaretPosition >= WindowTextCount + WindowTextStartPosition))
            {
                UpdateVisibleText();
                return;
            }

            simpleXCaretPositionUpdate(oldCaretPosition);
        }

        /// <summary>
        /// On skin applied set constraints on windowtext
        /// </summary>
        private void windowText_SkinApplied(object sender, EventArgs e)
        {
            setConstraintsOnWindowText();
            recalculatePositions();
            UpdateVisibleText();
        }

        /// <summary>
        /// On client size changed update visible text
        /// </summary>
        private void windowText_ClientSizeChanged(object sender, EventArgs e)
        {
            UpdateVisibleText();
        }

        /// <summary>
        /// Recalculate symbol positions
        /// </summary>
        private void recalculatePositions()
        {
            // Rebuilds the width list from scratch so it again has exactly one entry per character
            // of _text.
            _charWidth.Clear();
            foreach (var ch in _text)
            {
                _charWidth.Add(TextLabel.GetRequiredWidth(ch.ToString(CultureInfo.CurrentCulture)));
            }
        }

        /// <summary>
        ///  set constraints on windowtext
        /// </summary>
        private void setConstraintsOnWindowText()
        {
            var springLayout = (SpringLayout)Layout;
            // Old constraints are removed first so that reapplying a skin does not stack them; the
            // label is then stretched over the whole textbox.
            springLayout.RemoveLayoutControl(TextLabel);
            springLayout.SetConstraint(Edge.Left, TextLabel, 0, Edge.Left, this);
            springLayout.SetConstraint(Edge.Right, TextLabel, 0, Edge.Right, this);
            springLayout.SetConstraint(Edge.Top, TextLabel, 0, Edge.Top, this);
            springLayout.SetConstraint(Edge.Bottom, TextLabel, 0, Edge.Bottom, this);
            
            InvalidateLayout();
        }

        /// <summary>
        /// Delete selected text or delete 1 char at left
        /// </summary>
        protected override void ProcessBackSpaceKey()
        {
            if (DeleteSelection()) return;

            // CaretPosition >= 0 means a character exists left of the caret; it is removed from
            // the text and width list together.
            if (CaretPosition >= 0)
            {
                _text = _text.Remove(CaretPosition, 1);
                _charWidth.RemoveAt(CaretPosition);
                UpdateCaretPosition(CaretPosition - 1, false);
                // Shifting the window left by one keeps the same characters in view after the text
                // shortens.
                if (WindowTextStartPosition > 0) WindowTextStartPosition -= 1;
                UpdateVisibleText();
                OnTextChanged();
            }
        }

        /// <summary>
        /// Delete selected text or delete 1 char at right
        /// </summary>
        protected override void ProcessDelKey()
        {
            if (DeleteSelection()) return;

            // Removes the character right of the caret, if any; the caret index does not change.
            if (CaretPosition < Text.Length - 1)
            {
                _text = _text.Remove(CaretPosition + 1, 1);
                _charWidth.RemoveAt(CaretPosition + 1);
                UpdateVisibleText();
                OnTextChanged();
            }
        }

        /// <summary>
        /// Updates visible text
        /// </summary>
        protected override void UpdateVisibleText()
        {
            // With no label width or no characters nothing can be shown, so the label is emptied
            // once and the caret goes to the start x.
            if ((TextLabel.ClientSize.Width <= 0) || (_charWidth.Count <= 0))
            {
                if (WindowText != string.Empty)
                {
                    WindowText = string.Empty;
                    updateXCaretPosition(GetStartXPosition(), 0, 0);
                }

                return;
            }

            if (CaretPosition + 1 < WindowTextStartPosition)
            {
                WindowTextStartPosition = CaretPosition + 1;
            }

            var currentWidth = 0;
            WindowTextCount = 0;

            var xSelectStart = 0;
            // Walks back from the caret character, summing widths that fit the label; the first
            // character that does not fit moves the window start just after it, which keeps the
            // caret visible. For widths of 5, start 0, caret 3 and SelectionStart 1, xSelectStart
            // becomes 10 at i = 2 and 20 - 10 = 10 after the loop, the x offset just after
            // character 1.
            for (var i = CaretPosition; i >= WindowTextStartPosition; i--)
            {
                if (currentWidth + _charWidth[i] < TextLabel.Width)
                {
                    WindowTextCount++;
                    currentWidth += _charWidth[i];
                    if (i == SelectionStart + 1)
                    {
                        xSelectStart = currentWidth;
                    }
                }
                else
                {
                    WindowTextStartPosition = i + 1;
                    break;
                }
            }

            xSelectStart = currentWidth - xSelectStart;
                
            // x of the caret: the left offset plus the width of the visible characters up to the
            // caret.
            var maxPos = GetStartXPosition() + currentWidth;

            // Fills the space left of the window with characters after the caret; a selection end
            // on this side gets its x from the running width.
            for (var i = CaretPosition + 1; (i < Text.Length) && (currentWidth + _charWidth[i] < TextLabel.Width); i++)
            {
                WindowTextCount++;
                currentWidth += _charWidth[i];
                if (i == SelectionStart)
                {
                    xSelectStart = currentWidth;
                }
            }

            // When at least two characters remain beyond the window, one more is added to the
            // label text so a partly visible character is drawn.
            WindowText = WindowTextStartPosition + WindowTextCount < _text.Length - 1 
                ? _text.Substring(WindowTextStartPosition, WindowTextCount + 1) 
                : _text.Substring(WindowTextStartPosition, WindowTextCount);

            updateXCaretPosition(maxPos, xSelectStart, currentWidth);

            Invalidate();
        }

        /// <summary>
        /// Inserts symbol in current caret position
        /// </summary>
        protected override void InsertCharToText(char ch)
        {
            // Typing replaces a selection, and the length limit is checked only after the
            // selection is gone.
            DeleteSelection();
            
            if (IsMaxTextLengthReached)
            {
                return;
            }

            if (IsCaretOnTextEnd)
            {
                _charWidth.Add(TextLabel.GetRequiredWidth(ch.ToString(CultureInfo.CurrentCulture)));
                _text += ch;
            }
            else
            {
                _charWidth.Insert(CaretPosition + 1, TextLabel.GetRequiredWidth(ch.ToString(CultureInfo.CurrentCulture)));
                _text = _text.Insert(CaretPosition + 1, ch.ToString(CultureInfo.CurrentCulture));
            }

            UpdateCaretPosition(CaretPosition + 1, false);
            UpdateVisibleText();
            OnTextChanged();
        }

        /// <summary>
        /// Deletes selected text
        /// </summary>
        protected override bool DeleteSelection()
        {
            if (IsTextSelected())
            {
                var selectionStart = SelectionStart;
                var selectionLength = SelectionLength;

                // The text and width list are shortened by the same range, and the caret is placed
                // just before the removed range.
                _text = _text.Remove(selectionStart, selectionLength);
                _charWidth.RemoveRange(selectionStart, selectionLength);

                UpdateCaretPosition(selectionStart - 1, false);
                UpdateVisibleText();
                OnTextChanged();
                
                // True tells callers the key already deleted something, so they skip their own
                // single-character delete.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Updates caret position on mouse click
        ///  isStart - if true then update start of selection else stop of selection
        /// </summary>
        /// <param name="e"></param>
        /// <param name="isStart"></param>
        protected override void UpdateCaretPositionOnClick(MouseEventArgs e, bool isStart)
        {
            var x = e.X - Padding.Left;

            XCaretPosition = GetStartXPosition(); 

            if ((_charWidth.Count > 0) && (_charWidth.Count >= WindowTextStartPosition + WindowTextCount))
            {
                int i;
                // Stops at the first visible character whose midpoint lies right of the click, and
                // places the caret before it. With widths of 8 and a click at x = 10: 10 is not
                // below 4, x becomes 8; 10 is below 12, so the caret index is 0 at x 8.
                for (i = WindowTextStartPosition; i < WindowTextStartPosition + WindowTextCount; i++)
                {
                    if (x < XCaretPosition + _charWidth[i] / 2)
                    {
                        break;
                    }
                    XCaretPosition += _charWidth[i];
                }
                
                UpdateCaretPosition(i - 1, true);
                // With Shift held the selection anchor stays put, so the click extends the
                // selection.
                if (isStart && (!KeyboardHelper.IsShiftKeyPressed))
                {
                    XSelectionStart = XCaretPosition;
                }
 
                Invalidate();
            }

            CaretLocation = new Pair<Point, Point>(new Point(XCaretPosition, 0), new Point(XCaretPosition, ClientSize.Height));
        }

        /// <summary>
        /// Updates current,select and caret start position.
        /// </summary>
        private void updateXCaretPosition(int currentPos, int xSelectStart, int maxPos)
        {
            XCaretPosition = currentPos;

            if (!IsTextSelected())
            {
                // The selection x is clamped: 0 if the selection start scrolled off the left, the
                // full visible width if it lies past the right edge.
                XSelectionStart = XCaretPosition;
            }
            else if (SelectionStart < WindowTextStartPosition)
            {
                XSelectionStart = 0;
            }
            else if (SelectionStart >= WindowTextStartPosition + WindowTextCount)
            {
                XSelectionStart = maxPos;
            }
            else
            {
                XSelectionStart = xSelectStart;
            }

            CaretLocation = new Pair<Point, Point>(new Point(XCaretPosition, 0), new Point(XCaretPosition, ClientSize.Height));
        }

        private void simpleXCaretPositionUpdate(int oldCaretPosition)
        {
            if (CaretPosition != oldCaretPosition)
            {
                if (CaretPosition - oldCaretPosition > 0)
                {
                    // Moving right adds the widths of the characters old+1 through new; moving
                    // left subtracts the widths of new+1 through old.
                    for (var i = oldCaretPosition + 1; i <= CaretPosition; i++)
                    {
                        XCaretPosition += _charWidth[i];
                    }
                }
                else
                {
                    for (var i = CaretPosition + 1; i <= oldCaretPosition; i++)
                    {
                        XCaretPosition -= _charWidth[i];
                    }
                }

                if (!IsTextSelected())
                {
                    XSelectionStart = XCaretPosition;
                }

                CaretLocation = new Pair<Point, Point>(new Point(XCaretPosition, 0), new Point(XCaretPosition, ClientSize.Height));
                Invalidate();
            }
        }

        protected override int GetStartXPosition()
        {
            var startSelectPos = 0;

            if (TextLabel.Style.TextAlign == HorizontalAlign.Center)
            {
                // Centered text starts after half the free space: a 100-pixel label with 60 pixels
                // of text gives 20.
                startSelectPos = (int)Math.Round((TextLabel.ClientSize.Width - TextLabel.GetRequiredWidth(_text)) / 2f);
            }

            return startSelectPos;
        }

        protected override bool InsertStringToText(string text)
        {
            DeleteSelection();

            text = AdjustStringByMaxTextLength(text);
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // A caret at or past the last character means appending; otherwise widths and
            // characters go in right after the caret.
            if (CaretPosition >= _text.Length - 1)
            {
                foreach (var ch in text)
                {
                    _charWidth.Add(TextLabel.GetRequiredWidth(ch.ToString(CultureInfo.CurrentCulture)));
                }

                _text += text;
            }
            else
            {
                var i = 1;
                foreach (var ch in text)
                {
                    _charWidth.Insert(CaretPosition + i, TextLabel.GetRequiredWidth(ch.ToString(CultureInfo.CurrentCulture)));
                    i++;
                }

                _text = _text.Insert(CaretPosition + 1, text);
            }

            // The caret ends after the last inserted character.
            UpdateCaretPosition(CaretPosition + text.Length, false);
            UpdateVisibleText();
            OnTextChanged();

            return true;
        }

        #endregion

        private void clear()
        {
            _text = string.Empty;
            _charWidth.Clear();
            WindowTextStartPosition = 0;
            // Resets without raising TextChanged; callers decide whether to report the change.
            UpdateCaretPosition(-1, false);
        }
    }
}
