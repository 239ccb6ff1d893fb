using System.Drawing;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog
{
	/// <summary>
	/// Style of the permissions configuration dialog.
	/// </summary>
	public interface IPermissionsConfigurationDialogStyle
	{
		Size RoleGroupBoxSize { get; set; }

		ThemeFont HeaderTextFont { get; set; }
	}
}
