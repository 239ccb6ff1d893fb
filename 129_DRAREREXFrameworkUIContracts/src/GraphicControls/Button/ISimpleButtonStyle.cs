using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button
{
	/// <summary>
	/// Represents style for <see cref="ISimpleButton"/> and its descendants like <see cref="ToggleButton.ISimpleToggleButton"/>, <see cref="CompositeBackgroundButton.ICompositeBackgroundButton"/> and etc.
	/// </summary>
	public interface ISimpleButtonStyle
	{
		/// <summary>
		/// Image for button in normal state.
		/// </summary>
		string NormalBackgroundImage { get; set; }

		/// <summary>
		/// Image for button in pressed state.
		/// </summary>
		string PressedBackgroundImage { get; set; }

		/// <summary>
		/// Image for button in hovered state.
		/// </summary>
		string HoveredBackgroundImage { get; set; }

		/// <summary>
		/// Image for button in disabled state.
		/// </summary>
		string DisabledBackgroundImage { get; set; }

		/// <summary>
		/// Image for button in checked state.
		/// </summary>
		string CheckedBackgroundImage { get; set; }

		/// <summary>
		/// Image for button in checked and hovered state.
		/// </summary>
		string CheckedHoveredBackgroundImage { get; set; }

		/// <summary>
		/// Alpha for button background image depending on state.
		/// </summary>
		ControlStateStyleAlpha BackgroundAlpha { get; set; }

		/// <summary>
		/// Defines whether to draw rectangle that represent that button 
		/// is focused or not.
		/// </summary>
		bool ShowFocusCues { get; set; }

		/// <summary>
		/// Defines text content location within button.
		/// </summary>
		ContentAlignment TextAlign { get; set; }

		/// <summary>
		/// Represents style for <see cref="ISimpleButton.Label"/> == (null and <see cref="ISimpleButtonStyle.TextAlign"/> != ContentAlignment.NoAlign) 
		/// and <see cref="ISimpleButton.PressedLabel"/> == null and <see cref="ISimpleButton.State"/> == <see cref="ButtonState.UITouched"/> and <see cref="ISimpleButton.IsPressed"/> == (true or false).
		/// </summary>
		ILabelStyle NormalLabelStyle { get; set; }

		/// <summary>
		/// Represents style for <see cref="ISimpleButton.Label"/> == (null and <see cref="ISimpleButtonStyle.TextAlign"/> != ContentAlignment.NoAlign) 
		/// and <see cref="ISimpleButton.PressedLabel"/> == null and <see cref="ISimpleButton.State"/> != <see cref="ButtonState.UITouched"/> and <see cref="ISimpleButton.IsPressed"/> == (true or false).
		/// </summary>
		ILabelStyle HoveredLabelStyle { get; set; }

		/// <summary>
		/// Represents style for <see cref="ISimpleButton.Label"/> != (null and <see cref="ISimpleButtonStyle.TextAlign"/> != ContentAlignment.NoAlign) 
		/// or <see cref="ISimpleButton.PressedLabel"/> != null and <see cref="ISimpleButton.IsPressed"/> == true.
		/// </summary>
		ILabelStyle PressedLabelStyle { get; set; }

		/// <summary>
		/// Represents style for <see cref="ISimpleButton.Label"/> == (null and <see cref="ISimpleButtonStyle.TextAlign"/> != ContentAlignment.NoAlign) 
		/// and <see cref="ISimpleButton.PressedLabel"/> == null and <see cref="ISimpleButton.IsReadOnly"/> == true.
		/// </summary>
		ILabelStyle DisabledLabelStyle { get; set; }

		/// <summary>
		/// Defines margin for <see cref="SimpleButton.Label"/>.
		/// </summary>
		Padding TextMargin { get; set; }

		/// <summary>
		/// Defines button margin within parent <see cref="UI.Contracts.GraphicControls.Widget.IParentWidget"/> or parent <see cref="LayoutManager.ILayoutableContainer"/>
		/// </summary>
		Padding Margin { get; set; }

		/// <summary>
		/// Makes a deep copy of this <see cref="ISimpleButtonStyle"/>.
		/// </summary>
		/// <returns>Deep copy of this <see cref="ISimpleButtonStyle"/>.</returns>
		ISimpleButtonStyle Clone();
	}
}
