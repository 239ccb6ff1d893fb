using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button
{
	/// <summary>
	/// Represents button with style <see cref="SimpleButtonStyle"/>.
	/// NOTE : Using <see cref="IUIAProviderSupport.SupportedPattern"/> you can set one of "InvokePattern", "ButtonPattern" or "GridItemPattern" patterns.
	/// NOTE : Using <see cref="IUIAProviderSupport.UIAProviderLocation"/> you can define if provider is container (<see cref="ControlUtility.UIAProviderLocation.CONTAINER"/>) or not (<see cref="ControlUtility.UIAProviderLocation.CONTAINED"/>)
	/// </summary>
	public interface ISimpleButton : IWidget, ILayoutItem, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport, IMouseEvents
	{
        /// <summary>
        /// Selects whether the button text is drawn with label styling in preference to the
        /// button's own style; the interface alone does not define which label style is used.
        /// </summary>
        bool PreferLabelStyle { get; set; }

		/// <summary>
		/// Reapplies the current style to the button after state or style properties change.
		/// Passing false skips the immediate repaint, which helps when several changes are batched
		/// and one invalidation should follow at the end.
		/// </summary>
		void UpdateAppearance(bool invalidate = true);

		/// <summary>
		/// Hides the Guid inherited from the base interfaces so that ISimpleButton exposes its own
		/// settable identifier. Callers holding the button through a base interface reach that
		/// interface's member, not this one, so both must agree on the value.
		/// </summary>
		new Guid Guid { get; set; }
        /// <summary>
		/// Defines whether the button represent usual or close form button.
		/// </summary>
		bool IsCloseButton { get; set; }

		/// <summary>
		/// Indicates whether the button is read only
		/// </summary>
		bool IsReadOnly { get; set; }

		/// <summary>
		/// Indicates whether the button is hovered by mouse.
		/// </summary>
		bool IsHovered { get; set; }

		/// <summary>
		/// Indicates whether the button is focused.
		/// </summary>
		bool IsFocused { get; set; }

		/// <summary>
		/// Indicates whether the button is pressed.
		/// </summary>
		bool IsPressed { get; }

		/// <summary>
		/// Indicates whether the button is checked.
		/// </summary>
		bool IsChecked { get; }

		/// <summary>
		/// Specifies the text associated with the button.
		/// </summary>
		string Text { get; set; }

		/// <summary>
		/// Defines the button state.
		/// </summary>
		ButtonState State { get; set; }

		/// <summary>
		/// Defines text rotation within button.
		/// </summary>
		RotateType TextRotateType { get; set; }

		/// <summary>
		/// Occurs when the button is clicked.
		/// </summary>
		event EventHandler Click;

		/// <summary>
		/// Occurs when the button state is changed.
		/// </summary>
		event EventHandler StateChanged;

		/// <summary>
		/// Occurs when the text label is clicked with mouse.
		/// </summary>
		event EventHandler<ChainedMouseEventArgs> TextLabelMouseClick;

		/// <summary>
		/// Represents style for all button states.
		/// </summary>
		ISimpleButtonStyle SimpleButtonStyle { get; set; }

		/// <summary>
		/// Changes the color of the button text
		/// </summary>
		/// <param name="color">The color to use to render the button text</param>
		void SetLabelColor(Color color);

		/// <summary>
		/// Sets the check state by raising the <see cref="ToggleButton.IToggleButton.CheckedChanged"/> event.
		/// </summary>
		/// <param name="check">True if the control should be shown checked</param>
		/// <remarks>This is a hack to bypass the default Winforms implementation of event checked.  Winforms checked events are only raised when the click event fires.
		/// There are times when you want to set a control to a checked state and have that change cascade down to other controls.
		/// </remarks>
		void SetCheck(bool check);

		/// <summary>
		/// Generate a click event for the button, simulating what happens when the user clicks the button
		/// with the mouse.
		/// </summary>
		void PerformClick();
	}
}
