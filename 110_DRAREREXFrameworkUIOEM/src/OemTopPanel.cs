/*
 * Exposes the top panel height as an OemValue<int> left at UseDefaultValue.
 */
namespace DRAREREX.Framework.UI.OEM
{
	public static class OemTopPanel
	{
		public static OemValue<int> ToppanelHeight => OemValue<int>.UseDefaultValue;
	}
}
