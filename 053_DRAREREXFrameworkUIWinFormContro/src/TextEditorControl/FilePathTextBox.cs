/*
 * A read-only, borderless text box that takes its parent's background colour. While it is not
 * focused, it paints a 10-pixel fade over its right edge after each native paint, so text running
 * past the edge fades into the background. The fade colours are rebuilt from BackColor whenever
 * BackColor changes, and BackColor follows the parent when the control is attached and when the
 * parent's colour changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ColorProgressBar;

namespace DRAREREX.Framework.UI.WinFormControls.TextEditorControl
{
  [InvariantAppeareranceControl]
  public class FilePathTextBox : TextEditorControl, IFilePathTextBox
  {
    private const int FADE_OUT_LENGTH = 10;
    private const int WM_PAINT = 0x0f;

    /// <summary>
    /// Holds the fade's from and to colours and its horizontal direction. setGradientColors keeps
    /// it in step with BackColor.
    /// </summary>
    private DrawerColors _gradientColors;


    #region Construction & Destruction

    public FilePathTextBox()
    {
      ReadOnly = true;
      BorderStyle = BorderStyle.None;
      // The field is created before setGradientColors runs. The null check there covers any
      // OnBackColorChanged call that arrives before this line.
      _gradientColors = new DrawerColors { Gradient = LinearGradientMode.Horizontal };
      setGradientColors();
    }

    #endregion //Construction & Destruction

    #region Overrides

    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);
      if (Parent != null)
      {
        BackColor = Parent.BackColor;
      }
    }

    protected override void OnBackColorChanged(EventArgs e)
    {
      base.OnBackColorChanged(e);
      setGradientColors();
    }

    protected override void WndProc(ref Message m)
    {
      // The native text box paints first, and the fade is drawn on top afterwards; drawn earlier,
      // it would be overwritten. With focus, the fade is skipped so the caret end of the text
      // stays readable.
      base.WndProc(ref m);

      if (m.Msg == WM_PAINT && !Focused)
      {
        using (Graphics g = Graphics.FromHwnd(Handle))
        {
          // For example, a 200-pixel-wide client area gives a fade strip from x 190 to 200 over
          // the full Height.
          Rectangle gradientArea = new Rectangle(ClientRectangle.Right - FADE_OUT_LENGTH, 0, FADE_OUT_LENGTH, Height);

          using (Brush gradientBrush = new LinearGradientBrush(gradientArea, _gradientColors.GradientColorFrom, _gradientColors.GradientColorTo,
            _gradientColors.Gradient))
          {
            g.FillRectangle(gradientBrush, gradientArea);
          }
        }
      }
    }

    protected override void OnParentBackColorChanged(EventArgs e)
    {
      base.OnParentBackColorChanged(e);
      BackColor = Parent.BackColor;
    }

    private void setGradientColors()
    {
      if (_gradientColors != null)
      {
        // The fade runs from a faint tint (alpha 50) on the left to solid BackColor (alpha 255) at
        // the right edge, which hides the last pixels of text.
        _gradientColors.GradientColorFrom = Color.FromArgb(50, BackColor);
        _gradientColors.GradientColorTo = Color.FromArgb(255, BackColor);
      }
    }

    #endregion //Overrides
  }
}
