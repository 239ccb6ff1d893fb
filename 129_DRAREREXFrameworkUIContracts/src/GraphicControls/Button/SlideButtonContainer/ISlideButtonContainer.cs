using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.CustomUIA;
using System;
using System.Windows.Forms.VisualStyles;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.SlideButtonContainer
{
	/// <summary>
	/// Represents <see cref="IWidget"/> with <see cref="ISlideButton"/> only, alignment set by <see cref="Vertical"/>.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface ISlideButtonContainer : IWidget, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Title of <see cref="ISlideButton"/>
		/// </summary>
		string ButtonText { get; set; }

		/// <summary>
		/// Title shown over <see cref="ButtonText"/> (the buttons' tool-tip title)
		/// </summary>
		string TitleText { get; set; }

		/// <summary>
		/// Gets or sets the horizontal/vertical alignment mode for <see cref="ISlideButtonContainer"/>
		/// </summary>
		VerticalAlignment Alignment { get; set; }

		/// <summary>
		/// Occurs when <see cref="ISlideButton"/> is clicked.
		/// </summary>
		new event EventHandler Click;

		/// <summary>
		/// Occurs when <see cref="ISlideButton"/> Maximaze/Minimize button is clicked.
		/// </summary>
		event EventHandler MaxClick;

		/// <summary>
		/// Occurs when <see cref="ISlideButton"/> Minimaze/Minimize button is clicked.
		/// </summary>
		event EventHandler MinClick;
	}
}
