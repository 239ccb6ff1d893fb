namespace DRAREREX.Framework.UI.OEM
{

	/// <summary>
	/// Layout offsets for the license wizard login page. Each read returns
	/// OemValue&lt;int&gt;.UseDefaultValue, so no override is set here.
	/// </summary>
	public static class OemLicenseWizard
	{
		// vertical shift on license wizard login page fields from center
		public static OemValue<int> VerticalShift => OemValue<int>.UseDefaultValue;

		// negative offset from base y coordinate for first input field on login page
		public static OemValue<int> LoginPageNegativeOffsent => OemValue<int>.UseDefaultValue;
	}
}
