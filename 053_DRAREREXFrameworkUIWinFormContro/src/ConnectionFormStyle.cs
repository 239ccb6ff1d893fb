using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.WinFormControls {
	/// <summary>
	/// Defines а visual style of <see cref="ConnectionForm"/> instances.
	/// </summary>
	[System.Serializable]
	public class ConnectionFormStyle : IConnectionFormStyle {
		/// <summary>
		/// Gets or sets a size of "Connect" button.
		/// </summary>
		public Size ConnectButtonSize { get; set; }
		/// <summary>
		/// Gets or sets a size of "Cancel" button.
		/// </summary>
		public Size CancelButtonSize { get; set; }
		/// <summary>
		/// Gets or sets a size of "Restart" button.
		/// </summary>
		public Size RestartChoiceButtonSize { get; set; }
		/// <summary>
		/// Gets or sets a background color of a button.
		/// </summary>
		public Color ButtonBackColor { get; set; }
		/// <summary>
		/// Gets or sets a foreground color of a button.
		/// </summary>
		public Color ButtonForeColor { get; set; }
		/// <summary>
		/// Gets or sets a flat style of a button.
		/// </summary>
		public FlatStyle ButtonFlatStyle { get; set; }
		/// <summary>
		/// Gets or sets a shift value of a button text in the vertical direction.
		/// </summary>
		public int ButtonTextVerticalShift { get; set; }
		/// <summary>
		/// Gets or sets a foreground color.
		/// </summary>
		public Color ForeColor { get; set; }
		/// <summary>
		/// Gets or sets the image file name of the "Restart" button.
		/// </summary>
		public string RestartChoiceButtonBitmap { get; set; }
		/// <summary>
		/// Gets or sets a default form font.
		/// </summary>
		public ThemeFont FormFont { get; set; }
		/// <summary>
		/// Gets or sets a font of controls on the main tab.
		/// </summary>
		public ThemeFont MainFont { get; set; }
		/// <summary>
		/// Gets or sets a font of controls on the password changing tabs.
		/// </summary>
		public ThemeFont PasswordFont { get; set; }
		/// <summary>
		/// Gets or sets a font of input hint labels.
		/// </summary>
		public ThemeFont HintFont { get; set; }
		/// <summary>
		/// Gets or sets a font of password requirements labels.
		/// </summary>
		public ThemeFont PasswordRequirementsFont { get; set; }
	}
}
