namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
	/// <summary>
	/// The licence mode the host's properties show follows its licence (HostViewTuner refreshes it when the licence
	/// status changes): the product type is read again and the grid's properties refilled.
	/// </summary>
	public partial class HostConfigurableObject
	{
		public void RefreshLicenseModeProperty()
		{
			setLicenseProductType();
			ResetDescriptorProperties(true);
		}
	}
}
