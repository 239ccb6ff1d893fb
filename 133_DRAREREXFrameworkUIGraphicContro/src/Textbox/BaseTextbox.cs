/*
 * Implements an editable text box widget on top of a label that displays the text. The base class
 * keeps the text string, a list of per-character pixel widths, an integer caret and a selection
 * anchor. Key and mouse handlers move the caret, edit the text and keep the width list in step.
 * Row and pixel helpers split the label's visible text on Environment.NewLine to map caret indexes
 * to rows, columns and pixel points for the caret and selection rectangles. Subclasses supply
 * character and string insertion, click-to-caret mapping and visible-window scrolling.
 * ProcessPrepareScene toggles a blink flag that the renderer receives when drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Textbox;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.Textbox
{
    public abstract class BaseTextbox : Widget.Widget, ITextbox
    {
        #region constructor

        public BaseTextbox(string skinId, IGraphicControlsFactory factory, ITextboxRenderer renderer, string labelSkinId)
            : base(skinId, renderer, factory.LayerFactory)
        {
            // The renderer is used in OnDraw and Dispose without further null checks, so it is
            // validated here.
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");

            Layout = new SpringLayout();
            IsFocusable = true;
            
            TextLabel = factory.CreateLabel(labelSkinId);
            TextLabel.IsEnabled = false;
            TextLabel.SkinApplied += textLabel_SkinApplied;

            // Starts the caret at the label's origin before any text exists; its base point is one
            // text row lower.
            setCaretLocationByTopPoint(Point.Empty);
            Controls.Add(TextLabel);

            _caretLastBlinkTimer = DateTime.Now;
        }
        #endregion

        #region Properties

        /// <summary>
        /// First text index shown in the scrolled window and the number of characters shown.
        /// Subclasses maintain these in UpdateVisibleText, and mouse dragging reads them to decide
        /// whether it can scroll further.
        /// </summary>
        protected int WindowTextStartPosition { get; set; }
        protected int WindowTextCount { get; set; }
        #endregion

        #region constants

        private const int CARET_BLINK_INTERVAL = 500;

        #endregion

        #region private members

        private ITextboxRenderer _renderer;

        /// <summary>
        /// Time of the last caret blink toggle, compared against CARET_BLINK_INTERVAL in
        /// ProcessPrepareScene.
        /// </summary>
        private DateTime _caretLastBlinkTimer;
        /// <summary>
        /// Selection anchor, using the same index convention as CaretPosition. Text is selected
        /// whenever it differs from the caret.
        /// </summary>
        private int _selectionStart;
        private bool _showCaret = true;
        #endregion

        #region protected

        protected ILabel TextLabel;
        protected string _text = String.Empty;
        /// <summary>
        /// Index of the character just before the caret, so -1 means before the first character.
        /// GetCorrectCharPosition keeps it within -1 to Text.Length - 1.
        /// </summary>
        protected int CaretPosition;

        /// <summary>
        /// Set in ProcessKeyDown when a key was consumed, so the KeyPress that follows does not
        /// also insert a character. ProcessKeyPressed resets it.
        /// </summary>
        protected bool IsKeyHandled;

        /// <summary>
        /// One measured pixel width per character of _text, kept index-aligned with it. The row
        /// helpers treat a zero entry as the first character of a two-character line break. Any
        /// code that edits _text must add or remove entries at the same indexes.
        /// </summary>
        protected readonly List<int> _charWidth = new List<int>();

        #endregion

        #region override properties

        public Pair<Point, Point> CaretLocation { get; protected set; }

        public string SelectedText
        {
            // Example: text "hello", anchor -1, caret 2 gives SelectionStart 0 and SelectionLength
            // 3, so this returns "hel".
            get { return Text.Substring(SelectionStart, SelectionLength); }
        }

        public int XCaretPosition { get; protected set; }

        public int XSelectionStart { get; protected set; }

        #endregion

        #region override properties

        public virtual string Text
        {
            get { return _text; }
            // Only a changed value resets the caret to before the first character, clears the
            // selection and rebuilds the width list. This setter does not call OnTextChanged.
            set
            {
                if (_text != value)
                {
                    SetText(value);
                    UpdateCaretPosition(-1, false);
                    recalcCharWidthArray();
                }
            }
        }


        public ITextboxStyle Style { get; set; }

        #endregion

        #region override methods

        public void SelectText()
        {
            // Putting the anchor before the first character and the caret at the end selects all
            // text. The length setter reads SelectionStart, so the anchor has to be set first.
            SelectionStart = -1;
            SelectionLength = TextLabel.Text.Length;
            UpdateVisibleText();
        }

        #endregion

        #region override properties

        public int SelectionStart
        {
            // Adding one turns the lower of anchor and caret from "character before" into the
            // index of the first selected character.
            get { return Math.Min(_selectionStart, CaretPosition) + 1; }
            set { _selectionStart = GetCorrectCharPosition(value); }
        }

        public int SelectionLength
        {
            get { return Math.Abs(_selectionStart - CaretPosition); }
            // The caret is placed at the first selected index plus the length, then clamped.
            // Because the getter takes the minimum with the current caret, the result depends on
            // the caret's value before this call.
            set { CaretPosition = GetCorrectCharPosition(SelectionStart + value); }
        }

        public Size TextCharMaxSize
        {
            // Size of a wide sample glyph. Its height serves as the height of one text row
            // throughout the class.
            get { return TextLabel.GetRequiredSize("W"); }
        }

        public virtual Size GetFullTextAreaSize(bool userText = false)
        {
            return TextLabel.GetRequiredSize(_text);
        }

        #endregion

        #region events

        public event DataEventHandler<string> EnterFinished;
        public event DataEventHandler<string> TextChanged;
        #endregion

        #region protected methods

        private void textLabel_SkinApplied(object sender, EventArgs e)
        {
            // Removes the label's text padding, so the first character sits at the label's left
            // edge, where the summed widths in _charWidth start.
            TextLabel.Style.TextFormat = TextFormatFlags.NoPadding;
        }

        /// <summary>
        /// 	Get start point for text string
        /// </summary>
        protected virtual int GetStartXPosition()
        {
            return 0;
        }

        protected override void ProcessPrepareScene()
        {
            // Flips caret visibility at most once per CARET_BLINK_INTERVAL milliseconds.
            // Invalidate requests a redraw so the renderer sees the new flag.
            DateTime time = DateTime.Now;
            if ((time - _caretLastBlinkTimer).TotalMilliseconds > CARET_BLINK_INTERVAL)
            {
                _showCaret = !_showCaret;
                _caretLastBlinkTimer = time;
                Invalidate();
            }
            base.ProcessPrepareScene();
        }

        #endregion

        #region override methods

        public override void Dispose()
        {
            // The renderer is disposed before the base widget.
            _renderer.Dispose();
            base.Dispose();
        }

        public virtual Rectangle[] GetSelectionBounds()
        {
            if (!IsTextSelected())
            {
                return null;
            }

            // The two points are pixel offsets inside the label's text, so the label's top is
            // added to each Y below.
            Point startPosition = GetPixelCaretPositionFor(SelectionStart);
            Point oneAfterEndPosition = GetPixelCaretPositionFor(SelectionStart + SelectionLength);
            List<Rectangle> rectangles = new List<Rectangle>();
            int locationTextLabel = TextLabel.Location.Y;
            if (startPosition.Y == oneAfterEndPosition.Y)
            {
                rectangles.Add(new Rectangle(startPosition.X, startPosition.Y + locationTextLabel, oneAfterEndPosition.X - startPosition.X, TextRowHeight));
            }
            else
            {
                // For a multi-row selection, this first rectangle runs from the start point to the
                // right edge of the client area.
                rectangles.Add(new Rectangle(startPosition.X, startPosition.Y + locationTextLabel, Width - startPosition.X - Padding.Horizontal, TextRowHeight));
                // The last row is covered from its left edge up to the end point.
                rectangles.Add(new Rectangle(0, oneAfterEndPosition.Y + locationTextLabel, oneAfterEndPosition.X, TextRowHeight));

                // Full-width block for any rows in between. Example: with a row height of 10,
                // start at Y 0 and end at Y 30, the block covers Y 10 to 30, which is rows one and
                // two.
                if (oneAfterEndPosition.Y - startPosition.Y > TextRowHeight)
                {
                    rectangles.Add(new Rectangle(0, startPosition.Y + TextRowHeight + locationTextLabel, Width - Padding.Horizontal, oneAfterEndPosition.Y - startPosition.Y - TextRowHeight));
                } 
            }

            return rectangles.ToArray();
        }

        public override bool ProcessKeyDown(KeyEventArgs e)
        {
            // Assumes the key is consumed. Branches that ignore the key clear the flag again.
            IsKeyHandled = true;
            switch (e.KeyCode)
            {
                case Keys.Back:
                {
                    ProcessBackSpaceKey();
                    break;
                }
                case Keys.Return:
                {
                    ProcessEnterPressed();
                    break;
                }
                case Keys.Up:
                {
                    ProcessUpKey();
                    break;
                }
                case Keys.Down:
                {
                    ProcessDownKey();
                    break;
                }
                case Keys.Left:
                {
                    ProcessLeftKey();
                    break;
                }
                case Keys.Right:
                {
                    ProcessRightKey();
                    break;
                }
                case Keys.Delete:
                {
                    ProcessDelKey();
                    break;
                }
                case Keys.Escape:
                {
                    OnEnterFinished();
                    break;
                }
                // Page Up and Home both move to before the first character. With Shift held, the
                // anchor stays and the move extends the selection.
                case Keys.Prior:
                case Keys.Home:
                {
                    UpdateCaretPosition(-1, true);
                    UpdateVisibleText();
                    break;
                }
                case Keys.End:
                case Keys.Next:
                {
                    UpdateCaretPosition(Text.Length - 1, true);
                    UpdateVisibleText();
                    break;
                }
                case Keys.C:
                {
                    if (KeyboardHelper.IsControlKeyPressed)
                    {
                        clipboardCopyToBuffer();
                        break;
                    }
                    IsKeyHandled = false;
                    break;
                }
                case Keys.V:
                {
                    if (KeyboardHelper.IsControlKeyPressed)
                    {
                        clipboardPasteFromBuffer();
                        break;
                    }
                    IsKeyHandled = false;
                    break;
                }
                case Keys.X:
                {
                    if (KeyboardHelper.IsControlKeyPressed)
                    {
                        clipboardCutAndCopyToBuffer();
                        break;
                    }
                    IsKeyHandled = false;
                    break;
                }
                case Keys.Insert:
                {
                    if (KeyboardHelper.IsControlKeyPressed)
                    {
                        clipboardCopyToBuffer();
                        break;
                    }
                    if (KeyboardHelper.IsShiftKeyPressed)
                    {
                        clipboardPasteFromBuffer();
                        break;
                    }
                    IsKeyHandled = false;
                    break;
                }
                case Keys.A:
                {
                    if (KeyboardHelper.IsControlKeyPressed)
                    {
                        selectAll();
                        break;
                    }
                    IsKeyHandled = false;
                    break;
                }
                default:
                {
                    IsKeyHandled = false;
                    break;
                }
            }

            // Letter, digit and whitespace key codes are also marked handled. Their text arrives
            // through ProcessKeyPressed.
            e.Handled = e.Handled || IsKeyHandled || Char.IsLetterOrDigit((char)e.KeyCode) || Char.IsWhiteSpace((char)e.KeyCode);
            return base.ProcessKeyDown(e);
        }

        public override bool ProcessKeyPressed(KeyPressEventArgs e)
        {
            // Keys already consumed in ProcessKeyDown and control characters such as backspace or
            // enter insert nothing. Clearing the flag here lets the next key start fresh.
            if ((IsKeyHandled) || (Char.IsControl(e.KeyChar)))
            {
                e.Handled = true;
                IsKeyHandled = false;
                return base.ProcessKeyPressed(e);
            }

            InsertCharToText(e.KeyChar);

            return base.ProcessKeyPressed(e);
        }

        protected bool IsMaxTextLengthReached
        {
            // A MaxCharCount of zero or less means no limit.
            get { return Style != null && Style.MaxCharCount > 0 && _text.Length >= Style.MaxCharCount; }
        }

        protected string AdjustStringByMaxTextLength(string str)
        {
            if (Style != null && Style.MaxCharCount > 0)
            {
                // Keeps only as much of str as still fits. Example: max 10, current length 8, str
                // "abcde" returns "ab". A full or overfull box returns an empty string.
                int charCount = Math.Min(Style.MaxCharCount - _text.Length, str.Length);
                return charCount <= 0 ? string.Empty : str.Substring(0, charCount);
            }
            return str;
        }

        /// <summary>
        /// Subclasses insert at the caret and must keep _charWidth aligned with _text.
        /// </summary>
        protected abstract void InsertCharToText(char ch);
        protected abstract bool InsertStringToText(string textToInsert);

        protected int TextRowHeight
        {
            get { return TextCharMaxSize.Height; }
        }

        protected virtual void ProcessEnterPressed()
        {
            OnEnterFinished();
        }

        protected virtual void ProcessUpKey()
        {
            int currentRowNumber;
            int currentPositionNumber;
            // The first out argument receives the row number despite the local's name, so this
            // moves one row up and keeps the column.
            GetCurrentCaretPosition(out currentPositionNumber, out currentRowNumber);

            SetCaretPositionTo(currentPositionNumber - 1, currentRowNumber);
        }

        protected virtual void ProcessDownKey()
        {
            int rowNumber;
            int positionNumber;
            GetCurrentCaretPosition(out rowNumber, out positionNumber);

            SetCaretPositionTo(rowNumber + 1, positionNumber);
        }

        protected virtual void ProcessLeftKey()
        {
            // With Ctrl held, the caret jumps to the start of the word; otherwise it moves one
            // character left.
            int delta = KeyboardHelper.IsControlKeyPressed ? FindLastLeftCharBeforeSpace() : -1;
            UpdateCaretPosition(CaretPosition + delta, true);
        }

        protected virtual void ProcessRightKey()
        {
            int delta = KeyboardHelper.IsControlKeyPressed ? FindFirstRightCharAfterSpace() : 1;
            UpdateCaretPosition(CaretPosition + delta, true);
        }

        protected virtual void ProcessBackSpaceKey()
        {
            // A selection is deleted as a whole. Otherwise nothing happens when the caret is
            // before the first character.
            if (DeleteSelection() || CaretPosition < 0)
            {
                return;
            }

            // The caret rests on the second character of a line break, because '\r' is skipped, so
            // both break characters are removed. Example: "ab\r\ncd" with caret 3 becomes "abcd"
            // with caret 1.
            if (_charWidth[CaretPosition] == 0)
            {
                SetText(_text.Remove(CaretPosition - 1, 2));
                _charWidth.RemoveRange(CaretPosition - 1, 2);
                UpdateCaretPosition(CaretPosition - 2, false);
            }
            else
            {
                SetText(_text.Remove(CaretPosition, 1));
                _charWidth.RemoveAt(CaretPosition);
                UpdateCaretPosition(CaretPosition - 1, false);
            }

            // Deleting shrinks the text, so the scrolled window moves back one character when it
            // can.
            if (WindowTextStartPosition > 0)
            {
                WindowTextStartPosition -= 1;
            }

            UpdateVisibleText();
            OnTextChanged();
        }

        protected virtual void ProcessDelKey()
        {
            // With the caret at the end there is no character after it to delete.
            if (DeleteSelection() || CaretPosition >= Text.Length - 1)
            {
                return;
            }

            // A zero width after the caret marks a line break, so both of its characters go.
            if (_charWidth[CaretPosition + 1] == 0)
            {
                SetText(_text.Remove(CaretPosition + 1, 2));
                _charWidth.RemoveRange(CaretPosition + 1, 2);
            }
            else
            {
                SetText(_text.Remove(CaretPosition + 1, 1));
                _charWidth.RemoveAt(CaretPosition + 1);
            }

            UpdateVisibleText();
            OnTextChanged();
        }

        protected virtual void UpdateCaretPosition(int newPosition, bool canSelect)
        {
            // The direction of the move tells the '\r' skip below which way to step.
            int sign = Math.Sign(newPosition - CaretPosition);
            int allowedPosition = getAllowedCaretPosition(newPosition, sign);

            CaretPosition = GetCorrectCharPosition(allowedPosition);

            // Selection is kept only when the caller allows it and a mouse drag is active or Shift
            // is held. Otherwise the anchor follows the caret and the selection collapses.
            if (!canSelect || (!Capture && !KeyboardHelper.IsShiftKeyPressed))
            {
                _selectionStart = CaretPosition;
            }
        }

        private int getAllowedCaretPosition(int newPosition, int delta)
        {
            var result = newPosition;
            // Steps past '\r' so the caret never sits between '\r' and '\n'. Example: in
            // "ab\r\ncd", moving right from 1 to 2 lands on 3, and moving left from 3 to 2 lands
            // on 1.
            while (result > -1 && result < _text.Length - 1 && _text[result] == '\r')
            {
                result += delta;
            }
            return result;
        }

        /// <summary>
        /// Base does nothing. Subclasses recompute the visible window here after caret or selection
        /// changes.
        /// </summary>
        protected virtual void UpdateVisibleText()
        {
        }

        protected int FindLastLeftCharBeforeSpace()
        {
            if (_text == String.Empty)
            {
                return -1;
            }

            int delta = 0;
            bool foundNonSpace = false;
            // First skips separators left of the caret, then walks through the word until the next
            // separator or the text start. Example: "foo bar" with caret 6 returns -3, so the
            // caret goes to 3, just before "bar".
            for (; (CaretPosition + delta) >= 0 && (!foundNonSpace || !Char.IsSeparator(_text, CaretPosition + delta)); delta--)
            {
                if (!foundNonSpace && !Char.IsSeparator(_text, CaretPosition + delta))
                {
                    foundNonSpace = true;
                }
            }

            return delta;
        }

        protected int FindFirstRightSpace()
        {
            if (_text == String.Empty)
            {
                return -1;
            }
            int delta;
            // Walks right until a separator or the end, then steps back one. The result is the
            // offset of the last character of the word. Example: "foo bar" with caret -1 returns 3
            // - 1 = 2.
            for (delta = 1;
                 (CaretPosition + delta) < _text.Length && !Char.IsSeparator(_text, CaretPosition + delta);
                 delta++)
            {
            }

            delta--;
            return delta;
        }

        protected int FindFirstRightCharAfterSpace()
        {
            if (_text == String.Empty)
            {
                return -1;
            }

            int delta = 1;
            bool foundNonSpace = false;
            // First walks right to a separator, then through the separators to the next word.
            // Example: "foo bar" with caret -1 stops at offset 5, which becomes 4 after the
            // decrement, so the caret moves to 3, just before "bar". Without a separator the caret
            // reaches the end.
            for (; (CaretPosition + delta) < _text.Length && (!foundNonSpace || Char.IsSeparator(_text, CaretPosition + delta)); delta++)
            {
                if (!foundNonSpace && Char.IsSeparator(_text, CaretPosition + delta))
                {
                    foundNonSpace = true;
                }
            }

            delta--;
            return delta;
        }

        public void SelectWord()
        {
            int delta = FindLastLeftCharBeforeSpace();
            // Example: "foo bar" with caret 5 gives delta -2 and anchor 3. FindFirstRightSpace
            // returns 1, so the length is 2 and the caret becomes 4 + 2 = 6, which selects "bar".
            SelectionStart = delta + CaretPosition;
            SelectionLength = FindFirstRightSpace() - delta - 1;
            UpdateVisibleText();
        }

        protected void GetCaretPositionFor(int caretPosition, out int rowNum, out int positionNum)
        {
            rowNum = 0;
            positionNum = 0;
            string[] visibleTextList = TextLabel.VisibleText.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            int charIndex = 0;
            // The loop stops on the row that holds the caret. The comparison uses caretPosition +
            // 1 because the caret counts the character before it.
            while (visibleTextList.Length > rowNum && (charIndex + visibleTextList[rowNum].Length) < (caretPosition + 1))
            {
                charIndex += visibleTextList[rowNum].Length;
                rowNum = rowNum + 1;
                // Rows come from splitting on Environment.NewLine, which drops the two separator
                // characters, so a zero-width entry at the row boundary means charIndex has to skip them
                // to stay aligned with _text.
                if (_charWidth[charIndex] == 0)
                {
                    charIndex += 2;
                }
            }

            // Column is the number of characters before the caret on that row. Example:
            // "ab\r\ncde" with caret 5 gives row 1, column 2, which SetCaretPositionTo maps back
            // to 5.
            positionNum = (caretPosition + 1) - charIndex;
        }

        /// <summary>
        /// Takes a character index, not a caret index. The result is the pixel X within the row,
        /// from summing _charWidth, and the top Y of the row.
        /// </summary>
        protected Point GetPixelCaretPositionFor(int caretPosition)
        {
            string[] visibleTextList = TextLabel.VisibleText.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            int charIndex = 0;
            int rowNum = 0;
            int width = 0;
            int height = 0;

            while (visibleTextList.Length > rowNum && (charIndex + visibleTextList[rowNum].Length) < caretPosition)
            {
                charIndex += visibleTextList[rowNum].Length;
                height += TextRowHeight;
                rowNum++;

                if (_charWidth[charIndex] == 0)
                {
                    charIndex += 2;
                }
            }

            while (charIndex < caretPosition)
            {
                width += _charWidth[charIndex];
                charIndex++;
            }
            return new Point(width, height);
        }

        protected void GetCurrentCaretPosition(out int rowNum, out int positionNum)
        {
            GetCaretPositionFor(CaretPosition, out rowNum, out positionNum);
        }

        protected void SetCaretPositionTo(int rowNum, int positionNum)
        {
            string[] visibleTextList = TextLabel.VisibleText.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // Clamps the row into the existing rows, so moving up from the first row or down from
            // the last row stays on that row.
            if (visibleTextList.Length-1 < rowNum)
            {
                rowNum = visibleTextList.Length-1;
            }
            if (rowNum == -1)
            {
                rowNum = 0;
            }

            int caretPosition = 0;
            for (int row = 0; row < rowNum; row++)
            {
                caretPosition += visibleTextList[row].Length;       
                // Skips the two line-break characters between rows so the index stays aligned with
                // _text.
                if (_charWidth[caretPosition] == 0)
                {
                    caretPosition += 2;
                }
            }

            // A column past the row's end snaps to the row's end.
            if (positionNum > visibleTextList[rowNum].Length)
            {
                positionNum = visibleTextList[rowNum].Length;
            }
            caretPosition += positionNum;

            // Subtracting one converts the count of characters before the caret into the caret's
            // index convention.
            UpdateCaretPosition(caretPosition-1, true);
        }

        protected void SetCaretLocation(int rowNumber, int symbolPosition)
        {
            int rowNum = 0;
            int charIndex = 0;
            string[] visibleTextList = TextLabel.VisibleText.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            // The row is derived from symbolPosition alone. The rowNum + 1 bound stops on the last
            // row, so the indexing below stays in range.
            while (visibleTextList.Length > rowNum + 1 && (charIndex + visibleTextList[rowNum].Length) < symbolPosition)
            {
                charIndex += visibleTextList[rowNum].Length;
                rowNum++;

                if (_charWidth[charIndex] == 0)
                {
                    charIndex += 2;
                }
            }

            int positionNum = symbolPosition - charIndex;

            if (positionNum > visibleTextList[rowNum].Length)
            {
                positionNum = visibleTextList[rowNum].Length;
            }

            int pixelWidth = 0;
            // Caret X is the sum of the widths of the characters before it on its row.
            for (int i = 0; i < positionNum; i++)
            {
                pixelWidth += _charWidth[charIndex + i];
            }

            // Define top point for the caret
            var topPoint = new Point(pixelWidth, rowNum * TextRowHeight + TextLabel.Location.Y);
            setCaretLocationByTopPoint(topPoint);
        }

        protected void OnEnterFinished()
        {
            // The handler is copied to a local so a concurrent unsubscribe cannot null it between
            // the check and the call.
            var handles = EnterFinished;
            if (handles != null)
            {
                handles(this, new DataEventArgs<string>(Text));
            }
        }

        protected virtual void OnTextChanged()
        {
            var handles = TextChanged;
            if (handles != null)
            {
                handles(this, new DataEventArgs<string>(Text));
            }
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            if (Style != null)
            {
                // Style may be set only after construction, so the background is applied only when
                // a style exists.
                CompositeBackgroundImage = Style.NormalBackgroundImage;
            }
        }

        public override void ProcessMouseEnter()
        {
            Cursor = Cursors.IBeam;

            base.ProcessMouseEnter();
        }

        public override void ProcessMouseLeave()
        {
            Cursor = Cursors.Default;

            base.ProcessMouseLeave();
        }

        protected override void OnMouseDoubleClick(ChainedMouseEventArgs e)
        {       
            if (e.Button == MouseButtons.Left)
            {
                // Double-click with the left button selects the word around the caret.
                SelectWord();
            }
            
            // Marks the event as trapped so it is treated as handled by this widget.
            e.Trapped = true;
            base.OnMouseDoubleClick(e);
        }

        protected override void OnGotFocus()
        {
            IsAnimationActive = true;
            base.OnGotFocus();
        }

        protected override void OnLostFocus()
        {
            IsAnimationActive = false;
            base.OnLostFocus();
        }

        public override void ProcessLostFocus()
        {
            // Losing focus ends the edit just like Enter or Escape, and the background returns to
            // normal.
            OnEnterFinished();
            if (Style != null)
            {
                CompositeBackgroundImage = Style.NormalBackgroundImage;
            }
            base.ProcessLostFocus();
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            if (!IsEnabled)
            {
                return;
            }

            // The first click focuses the box and switches to the focused background.
            if (!IsFocusOwner)
            {
                RequestFocus();
                if (Style != null)
                {
                    CompositeBackgroundImage = Style.FocusedBackgroundImage;
                }
            }

            if (TextLabel.Bounds.Contains(e.Location) && e.Button == MouseButtons.Left)
            { 
                // Setting Capture makes later mouse moves extend the selection, because
                // UpdateCaretPosition keeps the anchor while Capture is set.
                UpdateCaretPositionOnClick(e, true);
                Capture = true;
            }

            e.Trapped = true;
            base.ProcessMouseDown(e);
        }

        public override void ProcessMouseMove(ChainedMouseEventArgs e)
        {
            if (Capture)
            {
                // Dragging past the left padding scrolls one character at a time, but only when
                // earlier text is hidden.
                if (e.X <= Padding.Left && WindowTextStartPosition > 0)
                {
                    UpdateCaretPosition(CaretPosition - 1, true);
                    UpdateVisibleText();
                }
                else  if (e.X >= Padding.Left+ClientSize.Width && WindowTextCount + WindowTextStartPosition < Text.Length)
                {
                    UpdateCaretPosition(CaretPosition + 1, true);
                    UpdateVisibleText();
                }
                else
                {
                    UpdateCaretPositionOnClick(e, false);
                }
            }

            e.Trapped = true;
            base.ProcessMouseMove(e);
        }

        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            if (Capture)
            {
                // Releasing the mouse ends drag selection.
                Capture = false;
            }

            e.Trapped = true;
            base.ProcessMouseUp(e);
        }

        protected abstract void UpdateCaretPositionOnClick(MouseEventArgs e, bool isStart);

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
           _renderer.Draw(this, _showCaret);

            base.OnDraw(graphics, selector);
        }

        #endregion

        #region private (methods)

        protected bool IsCaretOnTextEnd
        {
            // True when the caret is after the last character, which includes empty text, where
            // both sides equal -1.
            get { return CaretPosition >= Text.Length - 1; }
        }

        private void clipboardCopyToBuffer()
        {
            if (!String.IsNullOrEmpty(SelectedText))
            {
                // Copying with no selection leaves the clipboard unchanged.
                Clipboard.SetText(SelectedText);
            }
        }

        private void clipboardPasteFromBuffer()
        {
            if (Clipboard.ContainsText())
            {
                string stringFromClipboard = Clipboard.GetText();
                // Pasted text goes through the subclass insertion, the same path as typed strings.
                InsertStringToText(stringFromClipboard);
            }
        }

        private void clipboardCutAndCopyToBuffer()
        {
            // Copies before deleting, because DeleteSelection collapses the selection.
            clipboardCopyToBuffer();
            DeleteSelection();
        }


        private void selectAll()
        {
            UpdateCaretPosition(Text.Length - 1, true);
            SelectionStart = -1;
            UpdateVisibleText();
        }

        protected int GetCorrectCharPosition(int value)
        {
            // Clamps to the caret range -1 to Text.Length - 1. With empty text both bounds are -1.
            if (value >= Text.Length - 1)
            {
                return Text.Length - 1;
            }
            return value < -1 ? -1 : value;
        }

        private void setCaretLocationByTopPoint(Point topPoint)
        {
            // Define base point
            var basePoint = new Point(topPoint.X, topPoint.Y + TextRowHeight);
            // Create pair with points
            CaretLocation = new Pair<Point, Point>(topPoint, basePoint);
        }

        private void recalcCharWidthArray()
        {
            // Each character is measured on its own, giving the per-character widths that the
            // pixel helpers sum.
            _charWidth.Clear();
            foreach (var ch in _text)
            {
                _charWidth.Add(TextLabel.GetRequiredWidth(ch.ToString(CultureInfo.CurrentCulture)));
            }
        }


        #endregion

        #region protected methods

        protected virtual bool DeleteSelection()
        {
            if (IsTextSelected())
            {
                var start = SelectionStart;
                var length = SelectionLength;

                // Text and widths are removed over the same range to keep them aligned.
                SetText(_text.Remove(start, length));
                _charWidth.RemoveRange(start, length);
                // Puts the caret just before the removed range and collapses the selection.
                UpdateCaretPosition(start - 1, false);
                UpdateVisibleText();

                OnTextChanged();
                // Returning true tells Backspace and Delete that the key has already been handled.
                return true;
            }

            return false;
        }

        protected bool IsTextSelected()
        {
            return !(_selectionStart == CaretPosition);
        }

        protected void SetCaretLocationTo(int leftBorderOffsetPixel, int topBorderOffsetPixel)
        {
            // Unlike SetCaretLocation, this caret spans the full client height instead of one text
            // row.
            CaretLocation =
                new Pair<Point, Point>(new Point(leftBorderOffsetPixel, topBorderOffsetPixel),
                                       new Point(leftBorderOffsetPixel, topBorderOffsetPixel + ClientSize.Height));
        }

        #endregion

        protected void SetText(string newText)
        {
            _text = newText;
            // Updates both the field and the label, because the label's visible text drives every
            // row computation.
            TextLabel.Text = newText;
        }
    }
}
