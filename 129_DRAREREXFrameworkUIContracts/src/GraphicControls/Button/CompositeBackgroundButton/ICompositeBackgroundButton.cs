using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton
{
	/// <summary>
	/// Represents <see cref="ISimpleButton"/> with set of <see cref="ICompositeBackgroundImage"/>s.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface ICompositeBackgroundButton : IImageButton, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Represents style for <see cref="ICompositeBackgroundButton"/>.
		/// </summary>
		ICompositeBackgroundButtonStyle CompositeBackgroundButtonStyle { get; }
	}
}
