namespace DRAREREX.Framework.UI.OEM
{
	/// <summary>
	/// An OEM's own licence-status text for the management console, shown for a demo licence instead of the
	/// service's status. This build carries no OEM customization, so it is empty.
	/// </summary>
	public static class ManagementConsoleLicenseStatusOemCustomization
	{
		public static string Customization => string.Empty;
	}
}
