/*
 * Combines a multi-line TextBox and a vertical ScrollBar in a two-column TableLayout and keeps
 * them in step. When text lines are updated, the code decides whether the bar is shown and sets
 * its range. Text shift changes move the bar, and bar moves shift the text. The bar value is
 * always the negated vertical text shift.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

/// <summary>
/// Multi-line text box with a vertical scroll bar shown when the text does not fit.
/// </summary>
public class MultilineTextBox : UniversalWidget {
    private readonly TextBox _textBox;
    private readonly ScrollBar _scrollBar;

    public MultilineTextBox(bool useSystemFont = true, bool useTextBoxBox = true) {
        _textBox = new TextBox(useSystemFont, useTextBoxBox);
        _textBox.MultiLine = true;
        _textBox.Name = "_textBox";
        _textBox.TextChanged += boxBody_TextChanged;
        _textBox.TextLinesUpdated += boxBody_TextLinesUpdated;
        _textBox.TextShiftChanged += boxBody_TextShiftChanged;

        _scrollBar = new ScrollBar(false);
        // The range stays empty until the first line update measures the text.
        _scrollBar.Max = 0d;
        _scrollBar.InvertAxis = true;
        _scrollBar.Name = "_scrollBar";
        _scrollBar.ValueChanged += scrollBody_PositionChanged;

        var layout = new TableLayout();
        layout.Add(_textBox, 0, 0, null);
        layout.Add(_scrollBar, 1, 0, null);
        Layout = layout;

        FocusEventReceivers.Add(_scrollBar);
        FocusEventReceivers.Add(_textBox);
    }

    public event EventHandler TextChanged;

    public string Text {
        get => _textBox.Text;
        set => _textBox.Text = value;
    }

    public Size GetFullTextAreaSize() => _textBox.GetFullTextAreaSize();

    private void boxBody_TextChanged(object sender, EventArgs e) {
        CallHelper.Call(this, TextChanged);
    }

    private void boxBody_TextShiftChanged(object sender, EventArgs e) {
        if (_scrollBar.IsVisible) {
            // A text shift of -30 puts the bar at 30. When the bar is hidden it is left unchanged.
            _scrollBar.Value = -_textBox.CurrentTextShift.Y;
        }
    }

    private void boxBody_TextLinesUpdated(object sender, EventArgs e) {
        // Example: a last line at 250 in a 200-high area gives an overflow of 50, so the bar runs
        // up to 50 and moves one text line per increment.
        float overflowHeight = _textBox.GetMaxTextPositionY() - _textBox.AvailableTextArea.Height;
        if (overflowHeight > 0f) {
            _scrollBar.IsVisible = true;
            _scrollBar.Max = overflowHeight;
            _scrollBar.Value = -_textBox.CurrentTextShift.Y;
            _scrollBar.Increment = _textBox.TextLineHeight;
            return;
        }

        _scrollBar.IsVisible = false;
        // When all the text fits, the shift is reset so no lines stay scrolled out of view.
        _textBox.CurrentTextShift = new Point(0, 0);
    }

    private void scrollBody_PositionChanged(object sender, EventArgs e) {
        // The bar value is truncated to whole pixels and the horizontal shift is kept. The layout
        // is then invalidated so the text is placed again.
        _textBox.CurrentTextShift = new Point(_textBox.CurrentTextShift.X, -(int)_scrollBar.Value);
        _textBox.InvalidateLayout();
    }

    public override HelpText HelpText {
        get {
            var helpText = base.HelpText;
            helpText.AddValue("Text", Text, false);
            return helpText;
        }
    }

    public override string UIAName => Text;
}
