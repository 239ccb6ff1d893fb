namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton
{
	/// <summary>
	/// Represents style for <see cref="ICompositeBackgroundButton"/>.
	/// </summary>
	public interface ICompositeBackgroundButtonStyle
	{
		/// <summary>
		/// Background for button in normal state.
		/// </summary>
		ICompositeBackgroundImage NormalBackgroundImage { get; }

		/// <summary>
		/// Background for button in disabled state.
		/// </summary>
		ICompositeBackgroundImage DisabledBackgroundImage { get; }

		/// <summary>
		/// Background for button in pressed state.
		/// </summary>
		ICompositeBackgroundImage PressedBackgroundImage { get; }

		/// <summary>
		/// Background for button in hovered state.
		/// </summary>
		ICompositeBackgroundImage HoveredBackgroundImage { get; }

		/// <summary>
		/// Background for button in checked state.
		/// </summary>
		ICompositeBackgroundImage CheckedBackgroundImage { get; }

		/// <summary>
		/// Background for button in checked and hovered state.
		/// </summary>
		ICompositeBackgroundImage CheckedHoveredBackgroundImage { get; }
	}
}
