/*
 * Supplies the minimum password length as an OemValue<int> left at UseDefaultValue.
 */
namespace DRAREREX.Framework.UI.OEM
{
	public static class OemPasswordPolicy
	{
		public static OemValue<int> MinPasswordLength => OemValue<int>.UseDefaultValue;
	}
}
