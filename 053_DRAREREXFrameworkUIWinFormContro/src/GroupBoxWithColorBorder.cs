/*
 * GroupBox that draws its own one-pixel border in BorderColor and its caption in ForeColor,
 * leaving a gap in the top edge where the caption sits. The Text and Font setters measure the
 * caption into _textSize, and OnPaint uses that size to place the gap and the top edge's height.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls
{
  public class GroupBoxWithColorBorder : GroupBox
  {
    const int TEXT_LEFT_PADDING = 6;

    public Color BorderColor { get; set; }

    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        base.Text = value;
        updateTextSize();
      }
    }

    public override Font Font
    {
      get
      {
        return base.Font;
      }
      set
      {
        base.Font = value;
        updateTextSize();
      }
    }

    public GroupBoxWithColorBorder()
    {
      BorderColor = Color.Black;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      using (var borderPen = new Pen(BorderColor))
      {
        // The top edge runs through the caption's vertical middle. For example, a caption 40 wide
        // and 14 high gives y 7 and leaves the edge open from x 6 to 47.
        var y = _textSize.Height / 2.0f;
        var textRight = TEXT_LEFT_PADDING + _textSize.Width;

        e.Graphics.DrawLine(borderPen, 0, y, TEXT_LEFT_PADDING, y);
        e.Graphics.DrawLine(borderPen, textRight + 1, y, Width, y);
        
        e.Graphics.DrawLine(borderPen, Width - 1, y, Width - 1, Height - 1);
        e.Graphics.DrawLine(borderPen, Width - 1, Height - 1, 0, Height - 1);
        e.Graphics.DrawLine(borderPen, 0, Height - 1, 0, y);
      }

      using (var foreColorBrush = new SolidBrush(ForeColor))
      {
        // The caption starts 2 pixels past where the left segment of the top edge ends.
        e.Graphics.DrawString(Text, Font, foreColorBrush, TEXT_LEFT_PADDING + 2, 0);
      }
    }

    /// <summary>
    /// Stays zero until Text or Font is assigned through the overrides above.
    /// </summary>
    SizeF _textSize;

    void updateTextSize()
    {
      using (var graphics = CreateGraphics())
      {
        _textSize = graphics.MeasureString(Text, Font);
      }
    }
  }
}
