namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
	/// <summary>
	/// Property grid of a device node.
	/// </summary>
	public interface IDeviceNodeControl : IGridControl
	{
	}
}
