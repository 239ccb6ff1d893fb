using DRAREREX.Framework.Utility.CustomUIA;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton
{
	/// <summary>
	/// Represents toggle button.
	/// </summary>
	public interface IToggleButton : ISimpleButton, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Indicates whether button in on state or of state.
		/// </summary>
		bool IsToggleOn { get; set; }

		/// <summary>
		/// Toggle zone size.
		/// </summary>
		Size ToggleImageSize { get; }

		/// <summary>
		/// Toggle zone align within parent container.
		/// </summary>
		ContentAlignment ToggleImageAlign { get; }

		/// <summary>
		/// Toggle zone indent within parent container.
		/// </summary>
		Size ToggleImageIndent { get; }

		///<summary>
		/// Raised when the checked state of a toggle button is changed
		/// </summary>
		event EventHandler CheckedChanged;

	}
}
