namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ProgrammingDialog
{
	/// <summary>
	/// Style of the programming dialog; it carries no settings of its own.
	/// </summary>
	public interface IProgrammingDialogStyle
	{
	}
}
