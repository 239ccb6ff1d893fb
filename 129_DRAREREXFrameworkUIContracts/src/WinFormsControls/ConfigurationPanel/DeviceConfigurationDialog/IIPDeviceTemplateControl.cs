namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
	/// <summary>
	/// Property grid of an IP device template, with the auto-detection buttons.
	/// </summary>
	public interface IIPDeviceTemplateControl : IGridControl
	{
	}
}
