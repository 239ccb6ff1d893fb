namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView
{
	/// <summary>
	/// Progress bar that writes its percentage over the bar.
	/// </summary>
	public interface IProgressBarWithText
	{
		/// <summary>
		/// 0..100; the text follows the value set here.
		/// </summary>
		int ProgressValue { get; set; }

		/// <summary>
		/// Sets the value to 0 and hides the text until ProgressValue is set again.
		/// </summary>
		void ResetProgressValue();
	}
}
