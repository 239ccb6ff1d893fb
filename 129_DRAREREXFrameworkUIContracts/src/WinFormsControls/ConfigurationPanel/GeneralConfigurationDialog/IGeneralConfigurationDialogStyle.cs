namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog
{
	/// <summary>
	/// Style of the general configuration dialog; it carries no settings of its own.
	/// </summary>
	public interface IGeneralConfigurationDialogStyle
	{
	}
}
