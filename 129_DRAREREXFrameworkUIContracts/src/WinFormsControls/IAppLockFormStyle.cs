/*
 * The settable look of the application lock form: the sizes of its connect and cancel buttons,
 * button colors and flat style, the text color, and the main and user name value fonts.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
	public interface IAppLockFormStyle
	{
		Size ConnectButtonSize { get; set; }
		Size CancelButtonSize { get; set; }

		Color ButtonBackColor { get; set; }
		Color ButtonForeColor { get; set; }
		FlatStyle ButtonFlatStyle { get; set; }

		Color ForeColor { get; set; }

		ThemeFont MainFont { get; set; }
		ThemeFont UserNameValueLabelFont { get; set; }
	}
}
