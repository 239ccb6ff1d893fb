using System.ComponentModel;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers
{
	/// <summary>
	/// Content of a drop-down picker: the host reads and sets the value, shows errors on it and
	/// keeps its state between openings; Validating lets the host refuse a chosen value.
	/// </summary>
	public interface IDropDownUI
	{
		object GetSelectedValue();

		void SetSelectedValue(object value);

		void SetError(string error);

		/// <summary>
		/// State to hand back to RestoreState when the drop-down opens again; may be null.
		/// </summary>
		object SaveState();

		void RestoreState(object state);

		event CancelEventHandler Validating;

		/// <summary>
		/// Raised when the drop-down is done: OK takes its selected value, Cancel leaves the value.
		/// </summary>
		event global::System.EventHandler<DRAREREX.Framework.UI.Utility.PropertyGridCustomization.CloseEventArgs> Closed;
	}
}
