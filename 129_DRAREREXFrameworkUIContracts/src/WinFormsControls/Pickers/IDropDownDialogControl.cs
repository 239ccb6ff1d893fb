using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers
{
	/// <summary>
	/// Drop-down that hosts an editor control with OK and Cancel buttons.
	/// </summary>
	public interface IDropDownDialogControl : IWinFormsControl
	{
		/// <summary>
		/// Enables the OK button.
		/// </summary>
		bool AllowDialogResultOk { set; }

		/// <summary>
		/// Raised with the result (OK or Cancel) when the drop-down closes.
		/// </summary>
		event EventHandler<CloseEventArgs> Closed;

		/// <summary>
		/// Closes the drop-down as if OK or Cancel were pressed; other results are ignored.
		/// </summary>
		void Close(DialogResult dialogResult);
	}
}
