/*
 * Internal TextBox placed at y = -50, above its parent's visible area, enabled and editable but
 * out of the tab order, so it can hold focus unseen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls
{
  internal class FocusReleaserControl : System.Windows.Forms.TextBox
  {
    public FocusReleaserControl()
    {
      TabStop = false;
      Visible = true;
      Enabled = true;
      ReadOnly = false;
      Size = new Size(100, 30);
      Location = new System.Drawing.Point(0, -50);
      Name = "058B047D-D650-4124-995D-F41AA0AF054";
      TextChanged += onTextChanged;
    }

    private void onTextChanged(object sender, EventArgs e)
    {
      // Typing an eleventh character clears the text; the resulting TextChanged sees Length 0 and
      // stops.
      if (Text.Length > 10)
      {
        Text = string.Empty;
      }
    }
  }
}
