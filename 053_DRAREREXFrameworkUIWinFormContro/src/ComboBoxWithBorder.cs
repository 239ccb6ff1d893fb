/*
 * ComboBox that paints a border over its full bounds after the native control finishes each
 * WM_PAINT, in a configurable color and ButtonBorderStyle.
 */
using System.Windows.Forms;
using System.Drawing;
namespace DRAREREX.Framework.UI.WinFormControls
{
  public class ComboBoxWithBorder : ComboBox
  {
    protected override void WndProc(ref Message m)
    {
      base.WndProc(ref m);

      // Drawing after base.WndProc puts the border on top of the native painting.
      if (m.Msg == WM_PAINT)
      {
        using (Graphics g = Graphics.FromHwnd(Handle))
        {
          var parentRect = new Rectangle(0, 0, Width, Height);
          ControlPaint.DrawBorder(g, parentRect, _borderColor, _borderStyle);
        }
      }
    }

    private Color _borderColor = Color.FromArgb(255, 100, 100, 100);

    public Color BorderColor
    {
      set
      {
        // Invalidate forces a repaint so the new value shows at once.
        _borderColor = value;
        Invalidate();
      }
      get { return _borderColor; }
    }

    private ButtonBorderStyle _borderStyle = ButtonBorderStyle.Solid;

    public ButtonBorderStyle BorderStyle
    {
      set
      {
        _borderStyle = value;
        Invalidate();
      }
      get { return _borderStyle; }
    }

    private static int WM_PAINT = 0x000F;
  }
}
