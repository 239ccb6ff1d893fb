using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.CustomUIA;
using System.Windows.Forms.VisualStyles;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButton
{
	/// <summary>
	/// Represents <see cref="ISimpleButton"/> with <see cref="ISlideButtonStyle"/> that allow to include <see cref="ILabel"/>s for text and more two <see cref="ISimpleButton"/>s for control maximize and minimize.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>) 	
	/// </summary>
	public interface ISlideButton : ISimpleButton, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Represents text displayed on the button view
		/// </summary>
		string TitleText { get; set; }

		/// <summary>
		/// Represents height of title zone for Vertical Orientation
		/// </summary>
		int TitleHeight { get; }

		/// <summary>
		/// Represents button zones alignment depending on <see cref="VerticalAlignment"/>.
		/// </summary>
		VerticalAlignment ButtonAlignment { get; set; }
	}
}
