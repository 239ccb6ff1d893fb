/*
 * A ProgressBar that draws itself: a dark border, a fill whose width is proportional to Value, and
 * a centred bold "N%" label. Callers set progress through ProgressValue, which checks the 0..100
 * range, rebuilds the label text and invalidates so OnPaint redraws. ResetProgressValue clears
 * both the value and the text, so only the empty border is painted. The label follows
 * ProgressValue only: writing Value directly leaves the previous text on screen.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;

namespace DRAREREX.Framework.UI.WinFormControls.CustomProgressBar
{
  public partial class ProgressBarWithText : ProgressBar, IProgressBarWithText
  {
    public const int MIN_VALUE = 0;
    private const int MAX_VALUE = 100;
    private const string PROGRESS_BAR_TEXT_TEMPLATE = "{0}%";

    public bool FillGradient { get; set; }

    /// <summary>
    /// Default fill colour, applied in the constructor. It is also the bottom colour of the
    /// gradient when FillGradient is on.
    /// </summary>
    private readonly Color PROGRESS_BAR_DEFUALT_FORE_COLOR = Color.FromArgb(58, 163, 255);
    /// <summary>
    /// Label text. It stays null until ProgressValue is first set and again after
    /// ResetProgressValue; while it is null or empty, drawText paints nothing.
    /// </summary>
    private string _text;

    public ProgressBarWithText()
    {
      InitializeComponent();

      Minimum = MIN_VALUE;
      Maximum = MAX_VALUE;

      // UserPaint makes WinForms call OnPaint instead of letting the native progress bar draw. The
      // other two flags paint everything in WM_PAINT through a back buffer to avoid flicker.
      // UpdateStyles applies the flags to the existing window.
      SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      UpdateStyles();

      FillGradient = true;
      ForeColor = PROGRESS_BAR_DEFUALT_FORE_COLOR;
    }

    /// <summary>
    /// Resets the custom progress bar implementation
    /// </summary>
    public void ResetProgressValue()
    {
      Value = 0;
      _text = null;
      Invalidate();
    }

    /// <summary>
    /// Gets ,sets the axiliary progress bar progress
    /// </summary>
    public int ProgressValue
    {
      get { return Value; }
      set
      {
        // Guard checks the value against MIN_VALUE..MAX_VALUE inclusive before it is assigned. The
        // text and repaint below only follow a value that passed the check.
        Value = Guard.ArgumentInRangeInclusive(value, nameof(value), MIN_VALUE, MAX_VALUE);
        setText();
        Invalidate();
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      drawHorizontalBar(e.Graphics);
      drawText(e.Graphics);
    }

    private void setText()
    {
      _text = string.Format(PROGRESS_BAR_TEXT_TEMPLATE, Value);
    }

    private void drawHorizontalBar(Graphics graphics)
    {
      ControlPaint.DrawBorder(graphics, ClientRectangle, SystemColors.ControlDarkDark, ButtonBorderStyle.Solid);

      // At zero no fill is drawn, which also avoids a zero-width rectangle and a brush that would
      // serve no purpose.
      if (Value > MIN_VALUE)
      {
        float left = 1f;
        float top = 1f;
        // The float cast avoids integer division. For example, ClientSize.Width 150 leaves 148
        // inner pixels, and 148 / 100 * 40 gives a 59.2-pixel fill at 40%.
        float width = (float)(ClientSize.Width - 2) / Maximum * Value;
        float height = ClientSize.Height - 2;

        Brush brush;

        if (FillGradient)
        {
          // A vertical gradient across the full control Height, from BackColor at the top to
          // ForeColor at the bottom.
          brush = new LinearGradientBrush(new Point(0, 0), new Point(0, Height), BackColor, ForeColor);
        }
        else
        {
          brush = new SolidBrush(ForeColor);
        }

        graphics.FillRectangle(brush, left, top, width, height);
        brush.Dispose();
      }
    }

    private void drawText(Graphics graphics)
    {
      if (string.IsNullOrEmpty(_text))
      {
        return;
      }

      using (Font font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold))
      using (StringFormat stringFormat = new StringFormat(StringFormatFlags.NoClip))
      {
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Center;

        // The text is centred over the whole client area, so it stays in place whatever the fill
        // width is.
        graphics.DrawString(_text, font, Brushes.Black, ClientRectangle, stringFormat);
      }
    }
  }
}
