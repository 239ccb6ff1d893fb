namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	/// <summary>
	/// Style of the archive configuration dialog; it carries no settings of its own.
	/// </summary>
	public partial interface IArchiveConfigurationDialogStyle
	{
	}
}
