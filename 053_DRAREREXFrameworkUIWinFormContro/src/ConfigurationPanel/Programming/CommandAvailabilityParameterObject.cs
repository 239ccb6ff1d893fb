/*
 * Holds one flag saying whether removal is allowed, plus a static default whose flag is false.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.Programming
{
	public struct CommandAvailabilityParameterObject
	{
		public static readonly CommandAvailabilityParameterObject AllDisabled;

		public bool IsRemoveAllowed { get; set; }
	}
}
