namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Button.AnimatedButton
{
	/// <summary>
	/// Represents style for <see cref="IAlertButton"/>.
	/// </summary>
	public interface IAlertButtonStyle
	{
		///<summary>
		/// Style for the button in recording state
		/// </summary>
		ISimpleButtonStyle RecordStyle { get; }

		///<summary>
		/// Style for the button in disabled state
		/// </summary>
		ISimpleButtonStyle DisabledStyle { get; }

		///<summary>
		/// Style for the button in rollback state
		/// </summary>
		ISimpleButtonStyle RollbackStyle { get; }
	}
}
