namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
	/// <summary>
	/// Property grid with preview of an input/output device channel.
	/// </summary>
	public interface IIoDeviceChannelControl : IGridWithPreview
	{
	}
}
