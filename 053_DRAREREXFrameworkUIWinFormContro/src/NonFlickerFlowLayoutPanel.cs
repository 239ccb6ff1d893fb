/*
 * FlowLayoutPanel that paints only in WM_PAINT, draws itself and double-buffers, which together
 * reduce flicker during repaints.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls
{
  public class NonFlickerFlowLayoutPanel : FlowLayoutPanel
  {
    public NonFlickerFlowLayoutPanel()
    {
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.UserPaint, true);
      this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
    }
  }
}
