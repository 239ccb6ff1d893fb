/*
 * The look of the credentials change form: button sizes, colors and flat style and the text color
 * are read-only, while its four fonts can also be set.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls
{
	public interface IChangeCredentialsFormStyle
	{
		Size ApplyButtonSize { get; }
		Size CancelButtonSize { get; }

		Color ButtonBackColor { get; }
		Color ButtonForeColor { get; }
		FlatStyle ButtonFlatStyle { get; }

		Color ForeColor { get; }

		ThemeFont MainFont { get; set; }
		ThemeFont PasswordFont { get; set; }
		ThemeFont HintFont { get; set; }
		ThemeFont RequirementsFont { get; set; }
	}
}
