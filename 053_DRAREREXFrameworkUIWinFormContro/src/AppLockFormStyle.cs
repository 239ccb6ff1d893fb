/*
 * Serializable settings bag that AppLockForm reads in its constructor to size, color and set fonts
 * on its buttons and labels.
 */
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.WinFormControls
{
  [System.Serializable]
  public class AppLockFormStyle : IAppLockFormStyle
  {
    public Size ConnectButtonSize { get; set; }

    public Size CancelButtonSize { get; set; }

    public Color ButtonBackColor { get; set; }

    public Color ButtonForeColor { get; set; }

    public FlatStyle ButtonFlatStyle { get; set; }

    public Color ForeColor { get; set; }

    /// <summary>
    /// Used for every text control except the user-name value label, which uses
    /// UserNameValueLabelFont.
    /// </summary>
    public ThemeFont MainFont { get; set; }

    public ThemeFont UserNameValueLabelFont { get; set; }
  }
}
