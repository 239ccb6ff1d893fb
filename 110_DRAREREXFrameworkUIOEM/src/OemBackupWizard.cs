namespace DRAREREX.Framework.UI.OEM
{

	/// <summary>
	/// Layout offsets for the backup wizard login page, mirroring OemLicenseWizard. Each read
	/// returns UseDefaultValue, so no override is set.
	/// </summary>
	public static class OemBackupWizard
	{
		// vertical shift on backup wizard login page fields from center
		public static OemValue<int> VerticalShift => OemValue<int>.UseDefaultValue;

		// negative offset from base y coordinate for first input field on login page
		public static OemValue<int> LoginPageNegativeOffsent => OemValue<int>.UseDefaultValue;
	}
}
