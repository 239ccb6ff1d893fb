/*
 * Carries two settable style values for the dialog, a box size and a theme font, with no
 * validation or defaults of its own.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.Utility.Theme;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PermissionsConfigurationDialog
{
	[Serializable]
	public class PermissionsConfigurationDialogStyle : IPermissionsConfigurationDialogStyle
	{
		/// <summary>
		/// Unless set, this is Size.Empty, meaning zero width and height.
		/// </summary>
		public Size RoleGroupBoxSize
		{
			get;
			set;
		}

		public ThemeFont HeaderTextFont
		{
			get;
			set;
		}
	}
}
