namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton
{
	/// <summary>
	/// Represents toggle button with state-dependent <see cref="SimpleButtonStyle"/>.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface ISimpleToggleButton : IToggleButton, ISimpleButton
	{
		/// <summary>
		/// Represents style for toggle off state
		/// </summary>
		ISimpleButtonStyle ToggleOffButtonStyle { get; set; }

		/// <summary>
		/// Represents style for toggle on state
		/// </summary>
		ISimpleButtonStyle ToggleOnButtonStyle { get; set; }
	}
}
